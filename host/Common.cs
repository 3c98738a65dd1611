/*
 * Builds the pieces every scene shares through the Build and Engine helpers: a placeholder
 * pointing at a base-systems prefab, a state manager, game states, GUI elements and the event
 * pairs that wire them together. The base-systems prefab is built once, between Engine.BeginAssets
 * and Engine.EndAssets, and cached in a static field until reset clears it, so each later scene
 * reuses it. element adds a collider, an optional label and, through selectAnims and anim, the
 * scale animations. onCall, onChange and onDirection each append one activator pair to the
 * element's GUIEventHolder through pair.
 */
using UnityEngine;

namespace SpyChameleonHost
{
// Makers every scene uses: base systems, state manager, states, GUI elements and their event wiring.
public static class Common
{
	/// <summary>
	/// Cached base-systems prefab, null until the first baseSystems call after reset.
	/// </summary>
	static GameObject s_oBaseSystems;

	/// <summary>
	/// GameHost.start calls this after Engine.Reset, so the next baseSystems call builds a new
	/// prefab in the fresh world instead of keeping one from the old world.
	/// </summary>
	public static void reset()
	{
		s_oBaseSystems = null;
	}

	/// <summary>
	/// Two keys at times 0 and 1, so the curve spans normalized time; for example, curve(1f, 1.1f)
	/// starts at 1 and ends at 1.1.
	/// </summary>
	public static AnimationCurve curve(float _fFrom, float _fTo)
	{
		AnimationCurve oCurve = new AnimationCurve();
		oCurve.AddKey(new Keyframe(0f, _fFrom));
		oCurve.AddKey(new Keyframe(1f, _fTo));
		return oCurve;
	}

	// an Animation whose clips (the first is its default clip) last _fLength seconds
	public static Animation animation(GameObject _oObject, float _fLength, params string[] _asClips)
	{
		Animation oAnimation = _oObject.AddComponent<Animation>();
		foreach (string sClip in _asClips) {
			AnimationClip oClip = new AnimationClip();
			oClip.name = sClip;
			// A flat curve at 0 from time 0 to _fLength only serves to give the clip its length.
			AnimationCurve oCurve = new AnimationCurve();
			oCurve.AddKey(new Keyframe(0f, 0f));
			oCurve.AddKey(new Keyframe(_fLength, 0f));
			oClip.SetCurve("", typeof(Transform), "localPosition.x", oCurve);
			// The first clip becomes the default clip and is not also passed to AddClip; each
			// later clip is added under its own name.
			if (oAnimation.clip == null) oAnimation.clip = oClip;
			else oAnimation.AddClip(oClip, sClip);
		}
		return oAnimation;
	}

	// blank placeholder art
	public static Material material(string _sName)
	{
		return Resources.Load<Material>(_sName);
	}

	// the scene's BaseGamePlaceholder; its prefab "-baseSystems" is built once as an asset
	public static BaseGamePlaceholder baseSystems()
	{
		if (s_oBaseSystems == null) s_oBaseSystems = baseSystemsPrefab();
		// Each call makes a new placeholder in the current scene, and every placeholder points at
		// the same cached prefab.
		GameObject oPlaceholder = Build.obj("BaseGamePlaceholder");
		return Build.add<BaseGamePlaceholder>(oPlaceholder, o => o.m_oBaseGamePrefab = s_oBaseSystems);
	}

	static GameObject baseSystemsPrefab()
	{
		// Everything built until EndAssets below belongs to the "-baseSystems" prefab.
		Engine.BeginAssets();
		GameObject oBase = Build.obj("-baseSystems", null, null, "baseSystems");
		Transform tBase = oBase.transform;
		Build.add<DontDestroyOnLoad>(oBase);
		Build.add<DataManager>(Build.obj("DataManager", tBase), o => {
			o.m_sDefaultSaveName = "spychameleon.sav";
			o.fixedData = new FixedData();
			// Every level gets the same target times: 20 s to beat and 13 s for a speed run.
			foreach (LevelInfo oInfo in o.fixedData.m_aoLevelInfos) {
				oInfo.m_fTimeToBeat = 20f;
				oInfo.m_fSpeedRunTime = 13f;
			}
		});
		Build.add<GlobalData>(Build.obj("GlobalData", tBase), o => {
			o.m_oAchievedColor = Color.white;
			o.m_oNotAchievedColor = new Color(0.2f, 0.2f, 0.2f, 1f);
			o.m_oNotAchievedColorLighter = new Color(0.5f, 0.5f, 0.5f, 1f);
		});
		Build.add<AudioManager>(Build.obj("AudioManager", tBase));
		Build.add<SceneManager>(Build.obj("SceneManager", tBase));

		GameObject oFade = Build.obj("FadeManager", tBase);
		GameObject oQuad = Build.obj("fadeQuad", oFade.transform);
		MeshRenderer oQuadRenderer = Build.add<MeshRenderer>(oQuad, o => { o.material = material("fade"); o.enabled = false; });
		Build.add<MeshFilter>(oQuad);
		Build.add<FadeManager>(oFade, o => {
			o.m_oQuadRenderer = oQuadRenderer;
			o.m_oTexture = Resources.Load<Texture>("black");
			o.m_oLoadingTexture = Resources.Load<Texture>("loading");
			o.m_oFadeInCurve = curve(0f, 1f);
			o.m_oFadeOutCurve = curve(0f, 1f);
			o.m_oLoadingMarkCurve = curve(0f, 1f);
		});

		GameObject oCameras = Build.obj("CameraManager", tBase);
		Camera oCamera = Build.add<Camera>(Build.obj("Camera", oCameras.transform), o => { o.fieldOfView = 40f; o.nearClipPlane = 0.3f; o.farClipPlane = 1000f; });
		// Placed far below the level at y -1000. An orthographic size of 540 gives a view 1080
		// units tall.
		Camera oCamera2D = Build.add<Camera>(Build.obj("Camera2D", oCameras.transform, new Vector3(0f, -1000f, -10f)), o => { o.orthographic = true; o.orthographicSize = 540f; o.nearClipPlane = 0.3f; o.farClipPlane = 100f; });
		Build.add<CameraManager>(oCameras, o => { o.m_oCamera = oCamera; o.m_oCamera2D = oCamera2D; });

		Build.add<GUIManager>(Build.obj("GUIManager", tBase), o => {
			o.m_oButtonGreen = material("buttonGreen"); o.m_oButtonRed = material("buttonRed"); o.m_oButtonBlue = material("buttonBlue");
			o.m_oButtonYellow = material("buttonYellow"); o.m_oButtonRB = material("buttonRB"); o.m_oButtonLB = material("buttonLB");
			o.m_oKeyEscape = material("keyEscape"); o.m_oKeyReturn = material("keyReturn"); o.m_oKeyNine = material("key9");
			o.m_oKeyZero = material("key0"); o.m_oKeyK = material("keyK"); o.m_oKeyL = material("keyL");
			o.m_oOrtographic = oCamera2D;
			// Mouse-over scales an element from 1 to 1.1, and the out curve returns it to 1.
			o.m_oMouseOverInCurve = curve(1f, 1.1f);
			o.m_oMouseOverOutCurve = curve(1.1f, 1f);
		});
		GameObject oAchievements = Build.obj("AchievementManager", tBase);
		// The popup fades its alpha from 1 to 0 over 3 s at constant scale, and m_bEnds is set.
		GUIAnimationSimple oPopup = Build.add<GUIAnimationSimple>(Build.obj("achievementPopup", oAchievements.transform), o => {
			o.m_oTexture = Resources.Load<Texture2D>("achievementUnlocked");
			o.m_vSize = new Vector2(0.3f, 0.1f);
			o.m_bEnds = true;
			o.m_fTime = 3f;
			o.m_oAlphaCurve = curve(1f, 0f);
			o.m_oScaleCurve = curve(1f, 1f);
		});
		Build.add<AchievementManager>(oAchievements, o => o.m_oUnlockPopup = oPopup);
		Engine.EndAssets();
		return oBase;
	}

	public static StateManager stateManager()
	{
		return Build.add<StateManager>(Build.obj("StateManager"));
	}

	// a state object named _sName, its application state set, with the StateInitializer when it is the scene's first state
	public static T state<T>(string _sName, eApplicationState _iState, bool _bFirst = false) where T : GameState
	{
		GameObject oState = Build.obj(_sName);
		T oGameState = Build.add<T>(oState, o => o.m_iApplicationState = _iState);
		// Only the scene's first state carries a StateInitializer.
		if (_bFirst) Build.add<StateInitializer>(oState);
		return oGameState;
	}

	// a selectable GUI element (quad with a box collider on the UI layer) and optionally a TextMesh child "label", with the selection animations when selectable
	public static GUIElement element(string _sName, Transform _oParent, Vector3 _vPosition, string _sText = null, bool _bSelectable = true)
	{
		return element<GUIElement>(_sName, _oParent, _vPosition, _sText, _bSelectable);
	}

	public static T element<T>(string _sName, Transform _oParent, Vector3 _vPosition, string _sText = null, bool _bSelectable = true) where T : GUIElement
	{
		GameObject oObject = Build.obj(_sName, _oParent, _vPosition, null, "UI");
		Build.add<MeshRenderer>(oObject);
		Build.add<MeshFilter>(oObject);
		// The 1 by 1 collider matches m_vSize of one, so clicks hit the element's unit quad.
		Build.box(oObject, new Vector3(1f, 1f, 0.1f));
		T oElement = Build.add<T>(oObject, o => { o.m_bEnableSelection = _bSelectable; o.m_vSize = Vector2.one; });
		if (_sText != null) Build.text("label", oObject.transform, _sText);
		// Only selectable elements get the idle/onSelect/selected/onUnselect animations.
		if (_bSelectable) selectAnims(oObject);
		return oElement;
	}

	// a GUI grouping element without representation (menu pages, director)
	public static GUIElement group(string _sName, Transform _oParent, Vector3 _vPosition, bool _bSelectable = true)
	{
		// A group has no renderer, collider or label, only the GUIElement.
		GameObject oObject = Build.obj(_sName, _oParent, _vPosition);
		return Build.add<GUIElement>(oObject, o => o.m_bEnableSelection = _bSelectable);
	}

	static GUIEventActivatorPair pair(GUIElement _oElement, eGUIEventActivator _iActivator, eGUIEventType _iType, eGUIEventSound _iSound)
	{
		// Reuses the element's holder when one exists, so all of an element's pairs end up in one
		// holder.
		GUIEventHolder oHolder = _oElement.GetComponent<GUIEventHolder>();
		if (oHolder == null) oHolder = _oElement.gameObject.AddComponent<GUIEventHolder>();
		GUIEventActivatorPair oPair = new GUIEventActivatorPair();
		oPair.m_iActivator = _iActivator;
		oPair.m_oEvent.m_iType = _iType;
		oPair.m_oEvent.m_iSound = _iSound;
		// m_aoPairs.Length is read directly, so the holder's array must not be null. The array
		// grows by one per call, keeps earlier pairs in order, and m_iPairs stays equal to its
		// length.
		GUIEventActivatorPair[] aoPairs = new GUIEventActivatorPair[oHolder.m_aoPairs.Length + 1];
		oHolder.m_aoPairs.CopyTo(aoPairs, 0);
		aoPairs[aoPairs.Length - 1] = oPair;
		oHolder.m_aoPairs = aoPairs;
		oHolder.m_iPairs = aoPairs.Length;
		return oPair;
	}

	// _oElement, when _iActivator fires (Touched/Untouched: clicked), calls _oTarget's public method _sMethod
	public static void onCall(GUIElement _oElement, eGUIEventActivator _iActivator, Component _oTarget, string _sMethod, eGUIEventSound _iSound = eGUIEventSound.Accept)
	{
		GUIEventActivatorPair oPair = pair(_oElement, _iActivator, eGUIEventType.DoGameEvent, _iSound);
		// The game event names the target component and the method to call on it.
		oPair.m_oEvent.m_oGameEvent = new GameEvent { m_iType = eGameEvent.CallMethod, m_oComponent = _oTarget, m_sName = _sMethod };
	}

	// _oElement, when _iActivator fires, has its parent (ChangeSelected) or an ancestor (ChangeSelectedParent/2) select _oTo
	public static void onChange(GUIElement _oElement, eGUIEventActivator _iActivator, GUIElement _oTo, eGUIEventType _iType = eGUIEventType.ChangeSelected, eGUIEventSound _iSound = eGUIEventSound.Change)
	{
		pair(_oElement, _iActivator, _iType, _iSound).m_oEvent.m_oElement = _oTo;
	}

	// arrows/stick move to the nearest selectable sibling in that direction
	public static void onDirection(GUIElement _oElement)
	{
		// No target element is set. ChangeElementAuto picks the destination when a direction
		// fires.
		pair(_oElement, eGUIEventActivator.AnyDirection, eGUIEventType.ChangeElementAuto, eGUIEventSound.Change);
	}

	// a GUIAnimation named _sName on _oObject (with a GUIAnimator): scales from _fFrom to _fTo over _fDuration
	public static GUIAnimation anim(GameObject _oObject, string _sName, float _fFrom = 1f, float _fTo = 1f, float _fDuration = 0.2f, bool _bLoops = false, string _sPlayAtEnd = null)
	{
		// All animations on one object share a single GUIAnimator, added on first use.
		if (_oObject.GetComponent<GUIAnimator>() == null) _oObject.AddComponent<GUIAnimator>();
		return Build.add<GUIAnimation>(_oObject, o => {
			o.m_sName = _sName; o.m_fDuration = _fDuration; o.m_bLoops = _bLoops; o.m_sPlayAtEnd = _sPlayAtEnd;
			// Position and rotation stay flat at 0, and only x and y scale move. Z scale stays 1,
			// which suits flat GUI quads and text.
			o.m_oPositionX = curve(0f, 0f); o.m_oPositionY = curve(0f, 0f); o.m_oPositionZ = curve(0f, 0f);
			o.m_oRotationX = curve(0f, 0f); o.m_oRotationY = curve(0f, 0f); o.m_oRotationZ = curve(0f, 0f);
			o.m_oScaleX = curve(_fFrom, _fTo); o.m_oScaleY = curve(_fFrom, _fTo); o.m_oScaleZ = curve(1f, 1f);
		});
	}

	// the animations GUIElement plays on selection: idle, onSelect -> selected, onUnselect -> idle
	public static void selectAnims(GameObject _oObject)
	{
		// Example: onSelect scales 1 to 1.2 over 0.2 s, then plays "selected", which loops at 1.2.
		// onUnselect returns to 1 and then loops "idle".
		anim(_oObject, "idle", 1f, 1f, 1f, true);
		anim(_oObject, "onSelect", 1f, 1.2f, 0.2f, false, "selected");
		anim(_oObject, "selected", 1.2f, 1.2f, 1f, true);
		anim(_oObject, "onUnselect", 1.2f, 1f, 0.2f, false, "idle");
	}

	// a GameCamera (or subclass) whose transform is the camera pose: at _vPosition looking along +z
	public static T camera<T>(string _sName, Transform _oParent, Vector3 _vPosition) where T : GameCamera
	{
		GameObject oCamera = Build.obj(_sName, _oParent);
		// The world position is set after parenting, so _vPosition is a world position whatever
		// _oParent is.
		oCamera.transform.position = _vPosition;
		return Build.add<T>(oCamera);
	}
}
}
