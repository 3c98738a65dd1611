/*
 * Runs the game without a window. start resets the engine, static singletons and host state,
 * registers a scene maker for each build index and starts at index 0. run turns one typed command
 * into input changes and 1/60 s frames. After each frame, the host reports a change of scene or
 * top state. screen prints each GUI director's selection path and the visible texts that changed.
 * The static fields keep what was last reported: scene, state, shown texts and mouse position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace SpyChameleonHost
{
// The host's part of a run: a fresh world with the scenes registered, frames of 1/60 s driven by typed commands,
// and what the screen shows (scene and state changes, the menu selection, visible texts).
public static class GameHost
{
	/// <summary>
	/// One frame of game time; "wait 1" advances 60 frames.
	/// </summary>
	public const float FRAME = 1f / 60f;
	/// <summary>
	/// Set by the quit command or by an engine quit request. Once true, run does nothing and
	/// returns false.
	/// </summary>
	public static bool m_bQuit;

	static TextWriter s_oOut;
	static int s_iScene;
	static GameState s_oState;
	/// <summary>
	/// Texts as of the last screen command, replaced as a whole on each call.
	/// </summary>
	static Dictionary<TextMesh, string> s_aoShown = new Dictionary<TextMesh, string>();
	static Vector3 s_vMouse;
	static readonly FieldInfo s_oStatesField = typeof(StateManager).GetField("m_aoGameStates", BindingFlags.Instance | BindingFlags.NonPublic);

	// starts the game afresh, as a new process would, at build index 0
	public static void start(TextWriter _oOut)
	{
		s_oOut = _oOut;
		Engine.Reset();
		StateManager.m_bBaseInitialization = false;
		// Clears every static "instance" field in the game's assembly so singletons from a
		// previous run don't survive. Open generic types are skipped because reflection cannot set
		// their fields.
		foreach (Type oType in typeof(StateManager).Assembly.GetTypes()) {
			FieldInfo oInstance = oType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (oInstance != null && !oType.ContainsGenericParameters) oInstance.SetValue(null, null);
		}
		Common.reset();
		m_bQuit = false;
		// -1 matches no build index, so the first frame with a state always prints.
		s_iScene = -1;
		s_oState = null;
		s_aoShown.Clear();
		s_vMouse = Vector3.zero;

		// the project's input-manager buttons: Green_N and Start_N are joystick N's buttons 0 (A) and 7 (Start)
		for (int i = 1; i <= 4; i++) {
			Input.SetButtonKeys("Green_" + i, (KeyCode)Enum.Parse(typeof(KeyCode), "Joystick" + i + "Button0"));
			Input.SetButtonKeys("Start_" + i, (KeyCode)Enum.Parse(typeof(KeyCode), "Joystick" + i + "Button7"));
		}
		Engine.RegisterScene(0, MenuScenes.logo);
		Engine.RegisterScene(Scenes.m_iMenuIndex, MenuScenes.menu);
		for (int i = 2; i <= 76; i++) {
			// A for loop shares one variable across iterations, so without this copy every lambda
			// would see the final value 77.
			int iBuildIndex = i;
			Engine.RegisterScene(iBuildIndex, () => LevelScene.build(iBuildIndex));
		}
		Engine.RegisterScene(78, MenuScenes.credits);
		Engine.Start(0);
	}

	// runs one command; false once the game has quit
	public static bool run(string _sCommandLine)
	{
		// A null separator splits on any whitespace.
		string[] asArgs = _sCommandLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (m_bQuit || asArgs.Length == 0) return !m_bQuit;
		switch (asArgs[0].ToLowerInvariant()) {
			case "press": {
				KeyCode[] aiKeys = asArgs.Skip(1).Select(key).ToArray();
				// One unknown key cancels the whole press; key has already printed why.
				if (aiKeys.Contains(KeyCode.None)) break;
				// Keys are down for one frame and up for the next, so the game sees both the press
				// and the release.
				foreach (KeyCode iKey in aiKeys) Input.SetKey(iKey, true);
				frame();
				foreach (KeyCode iKey in aiKeys) Input.SetKey(iKey, false);
				frame();
				break;
			}
			case "hold": {
				// Needs exactly a key and seconds. "hold right 0.5" holds for 30 frames, then
				// releases with one more frame.
				KeyCode iKey = asArgs.Length == 3 ? key(asArgs[1]) : KeyCode.None;
				if (iKey == KeyCode.None) break;
				Input.SetKey(iKey, true);
				frames(number(asArgs[2]));
				Input.SetKey(iKey, false);
				frame();
				break;
			}
			case "wait":
				frames(asArgs.Length == 2 ? number(asArgs[1]) : 0f);
				break;
			case "click": {
				// Without coordinates, the click lands at the last mouse position.
				Vector3 vMouse = asArgs.Length == 3 ? new Vector3(number(asArgs[1]), number(asArgs[2]), 0f) : s_vMouse;
				Input.SetMousePosition(vMouse);
				// The movement delta shows on the mouse axes for one frame and is then zeroed, so
				// the game sees the move before the button goes down.
				Input.SetAxis("mouse x", vMouse.x - s_vMouse.x);
				Input.SetAxis("mouse y", vMouse.y - s_vMouse.y);
				s_vMouse = vMouse;
				frame();
				Input.SetAxis("mouse x", 0f);
				Input.SetAxis("mouse y", 0f);
				Input.SetMouseButton(0, true);
				frame();
				Input.SetMouseButton(0, false);
				frame();
				break;
			}
			case "screen":
				screen();
				break;
			case "quit":
				m_bQuit = true;
				break;
			default:
				s_oOut.WriteLine("unknown command: " + _sCommandLine.Trim());
				break;
		}
		return !m_bQuit;
	}

	// KeyCode names, case-insensitive; a lone digit is the digit key above the letters, Up/Down/Left/Right the arrows
	static KeyCode key(string _sName)
	{
		KeyCode iKey;
		// A lone "5" becomes "Alpha5".
		if (_sName.Length == 1 && char.IsDigit(_sName[0])) _sName = "Alpha" + _sName;
		// A name starting with a digit is rejected, because Enum.TryParse would also accept
		// numeric strings like "42". "up" fails as a name and then matches "UpArrow".
		if (!char.IsDigit(_sName[0]) && (Enum.TryParse(_sName, true, out iKey) || Enum.TryParse(_sName + "Arrow", true, out iKey)) && iKey != KeyCode.None) return iKey;
		s_oOut.WriteLine("unknown key: " + _sName);
		return KeyCode.None;
	}

	static float number(string _sNumber)
	{
		float fNumber;
		// Invariant culture makes "0.5" parse the same way in any locale. A failure prints and
		// yields 0, so "wait x" runs no frames.
		if (float.TryParse(_sNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out fNumber)) return fNumber;
		s_oOut.WriteLine("not a number: " + _sNumber);
		return 0f;
	}

	static void frames(float _fSeconds)
	{
		// Rounded to whole frames: 0.5 s gives 30 frames, 0.01 s gives 1.
		int iFrames = (int)Math.Round(_fSeconds / FRAME);
		for (int i = 0; i < iFrames && !m_bQuit; i++) frame();
	}

	static void frame()
	{
		Engine.Frame(FRAME);
		if (Engine.QuitRequested) m_bQuit = true;
		GameState oState = currentState();
		// Prints when the loaded level or the top state object changes, even if the new state has
		// the same type as before.
		if (oState != null && (Application.loadedLevel != s_iScene || !ReferenceEquals(oState, s_oState))) {
			s_iScene = Application.loadedLevel;
			s_oState = oState;
			s_oOut.WriteLine("scene " + s_iScene + ": " + oState.GetType().Name);
		}
	}

	static GameState currentState()
	{
		StateManager oManager = (StateManager)UnityEngine.Object.FindObjectOfType(typeof(StateManager));
		if (oManager == null) return null;
		List<GameState> aoStates = (List<GameState>)s_oStatesField.GetValue(oManager);
		// The last entry of the manager's state list counts as the current state. No manager or an
		// empty list gives null.
		return aoStates.Count > 0 ? aoStates[aoStates.Count - 1] : null;
	}

	// the selection path of the current state's GUI director, then every visible text that changed since the last screen
	static void screen()
	{
		GameState oState = currentState();
		if (oState != null) {
			// Checks every instance field of the state's type and reports each GUIElement field
			// flagged as a director.
			foreach (FieldInfo oField in oState.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				GUIElement oDirector = typeof(GUIElement).IsAssignableFrom(oField.FieldType) ? oField.GetValue(oState) as GUIElement : null;
				if (oDirector == null || !oDirector.m_bDirector) continue;
				List<string> asPath = new List<string>();
				// Follows the chain of selected elements, capped at 10 steps so a cycle cannot
				// loop forever.
				for (GUIElement oElement = oDirector.m_oSelectedElement; oElement != null && asPath.Count < 10; oElement = oElement.m_oSelectedElement) {
					asPath.Add(oElement.name + (oElement.m_oMaterial != null ? " [" + oElement.m_oMaterial.name + "]" : ""));
				}
				if (asPath.Count > 0) s_oOut.WriteLine(oDirector.name + ": " + string.Join(" > ", asPath));
			}
		}

		List<TextMesh> aoVisible = ((TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))).Where(visible).ToList();
		Dictionary<TextMesh, string> aoShown = new Dictionary<TextMesh, string>();
		foreach (TextMesh oText in aoVisible) {
			string sLast;
			string sText = oText.text ?? "";
			// Prints a text when it differs from the last screen, or when it is newly seen and not
			// empty.
			if (s_aoShown.TryGetValue(oText, out sLast) ? sLast != sText : sText.Length > 0) {
				// When another visible text has the same name, the parent's name is prefixed, for
				// example "pause/timeToBeat" versus "levelCompleted/timeToBeat".
				bool bShared = aoVisible.Count(o => o.name == oText.name) > 1 && oText.transform.parent != null;
				s_oOut.WriteLine((bShared ? oText.transform.parent.name + "/" : "") + oText.name + ": " + sText.TrimEnd().Replace("\n", " | "));
			}
			aoShown[oText] = sText;
		}
		// Texts not visible now drop out, so one that reappears with the same non-empty text
		// prints again.
		s_aoShown = aoShown;
	}

	// rendered, not scaled to nothing, and inside the view of the 3D or the 2D camera
	static bool visible(TextMesh _oText)
	{
		Renderer oRenderer = _oText.GetComponent<Renderer>();
		// A disabled renderer or a zero x scale counts as hidden; the countdown's "off" animation
		// scales to 0.
		if ((oRenderer != null && !oRenderer.enabled) || _oText.transform.lossyScale.x == 0f) return false;
		CameraManager oCameras = (CameraManager)UnityEngine.Object.FindObjectOfType(typeof(CameraManager));
		// Without a CameraManager, every rendered text counts as visible.
		if (oCameras == null) return true;
		foreach (Camera oCamera in new[] { oCameras.m_oCamera, oCameras.m_oCamera2D }) {
			Vector3 vPoint = oCamera.WorldToViewportPoint(_oText.transform.position);
			// Counts as visible when it is in front of either camera (viewport z > 0) and inside
			// its 0..1 viewport square.
			if (vPoint.z > 0f && vPoint.x >= 0f && vPoint.x <= 1f && vPoint.y >= 0f && vPoint.y <= 1f) return true;
		}
		return false;
	}
}
}
