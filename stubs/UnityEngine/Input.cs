// Stand-in for Unity: Input (keyboard, mouse, axes, touches fed by the host; buttons the host declares), KeyCode, Touch, TouchPhase.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> s_aHeld = new HashSet<KeyCode>(), s_aDown = new HashSet<KeyCode>(), s_aUp = new HashSet<KeyCode>();
		static Dictionary<string, KeyCode[]> s_dButtons = new Dictionary<string, KeyCode[]>();
		static bool[] s_abMouse = new bool[3], s_abMouseDown = new bool[3], s_abMouseUp = new bool[3];
		static Dictionary<string, float> s_dAxes = new Dictionary<string, float>();
		static Vector3 s_vMouse;

		public static bool GetKey(KeyCode key) { return s_aHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_aDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_aUp.Contains(key); }
		public static bool GetMouseButton(int button) { return s_abMouse[button]; }
		public static bool GetMouseButtonDown(int button) { return s_abMouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_abMouseUp[button]; }
		public static Vector3 mousePosition { get { return s_vMouse; } }
		// a project input-manager button: down when one of its keys went down
		public static bool GetButtonDown(string buttonName)
		{
			KeyCode[] keys;
			// A name never given to SetButtonKeys gives false here, while Unity throws an
			// ArgumentException for a button that is not set up.
			return s_dButtons.TryGetValue(buttonName, out keys) && Array.Exists(keys, GetKeyDown);
		}
		static Touch[] s_aoTouches = new Touch[0];
		public static Touch[] touches { get { return s_aoTouches; } }

		// no project axes: an axis reads what the host set, else 0
		public static float GetAxis(string axisName)
		{
			float f;
			// An axis that was never set reads 0 here, while Unity throws an ArgumentException for
			// an axis missing from the input settings.
			s_dAxes.TryGetValue(axisName, out f);
			return f;
		}
		/// <summary>
		/// There is no smoothing: this returns the same host value as GetAxis, while Unity's
		/// GetAxis eases keyboard axes toward their target and only GetAxisRaw reads them
		/// unfiltered.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		// host side: a change made before a frame shows as Down/Up during that frame; Mouse0..2 are the mouse buttons too
		public static void SetKey(KeyCode key, bool down)
		{
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) SetMouseButton(key - KeyCode.Mouse0, down);
			if (down ? s_aHeld.Add(key) : s_aHeld.Remove(key)) (down ? s_aDown : s_aUp).Add(key);
		}
		public static void SetMouseButton(int button, bool down)
		{
			if (s_abMouse[button] == down) return;
			s_abMouse[button] = down;
			(down ? s_abMouseDown : s_abMouseUp)[button] = true;
		}
		public static void SetMousePosition(Vector3 position) { s_vMouse = position; }
		public static void SetAxis(string axisName, float value) { s_dAxes[axisName] = value; }
		public static void SetTouches(params Touch[] aoTouches) { s_aoTouches = aoTouches; }
		// host side: a project input-manager button (in Unity, a project setting) and the keys it is bound to
		public static void SetButtonKeys(string buttonName, params KeyCode[] keys) { s_dButtons[buttonName] = keys; }

		internal static void endFrame()
		{
			s_aDown.Clear();
			s_aUp.Clear();
			Array.Clear(s_abMouseDown, 0, 3);
			Array.Clear(s_abMouseUp, 0, 3);
		}

		internal static void reset()
		{
			endFrame();
			s_aHeld.Clear();
			Array.Clear(s_abMouse, 0, 3);
			s_dAxes.Clear();
			s_vMouse = Vector3.zero;
			s_aoTouches = new Touch[0];
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
		AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6,
		Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13,
		Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
		Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6,
		Joystick2Button7, Joystick2Button8, Joystick2Button9, Joystick2Button10, Joystick2Button11, Joystick2Button12, Joystick2Button13,
		Joystick2Button14, Joystick2Button15, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
		Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button6,
		Joystick3Button7, Joystick3Button8, Joystick3Button9, Joystick3Button10, Joystick3Button11, Joystick3Button12, Joystick3Button13,
		Joystick3Button14, Joystick3Button15, Joystick3Button16, Joystick3Button17, Joystick3Button18, Joystick3Button19,
		Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button6,
		Joystick4Button7, Joystick4Button8, Joystick4Button9, Joystick4Button10, Joystick4Button11, Joystick4Button12, Joystick4Button13,
		Joystick4Button14, Joystick4Button15, Joystick4Button16, Joystick4Button17, Joystick4Button18, Joystick4Button19,
	}
}
