/*
 * Binds keyboard keys to InControl controls, so menus and play read the keyboard through the same
 * device interface as a pad. Return, Escape, 9 and 0 go to the four actions, K and L to the
 * bumpers, and Space to Start. The arrows and WASD drive both the d-pad and the left stick.
 */
using InControl;
using UnityEngine;

// the keyboard and mouse device (the pad on joystick 1 is a device of its own); keys follow ButtonHelper's pairing
public class SpyChameleonProfile : UnityInputDeviceProfile
{
	public SpyChameleonProfile()
	{
		Name = "Keyboard and Mouse";
		// InControlUtils reads Action1 and Start as accept and as skip, and Action2 as skip.
		ButtonMappings = new InputControlMapping[] {
			map("Green", InputControlType.Action1, new UnityKeyCodeSource(KeyCode.Return)),
			map("Red", InputControlType.Action2, new UnityKeyCodeSource(KeyCode.Escape)),
			map("Blue", InputControlType.Action3, new UnityKeyCodeSource(KeyCode.Alpha9)),
			map("Yellow", InputControlType.Action4, new UnityKeyCodeSource(KeyCode.Alpha0)),
			map("LB", InputControlType.LeftBumper, new UnityKeyCodeSource(KeyCode.K)),
			map("RB", InputControlType.RightBumper, new UnityKeyCodeSource(KeyCode.L)),
			map("Start", InputControlType.Start, new UnityKeyCodeSource(KeyCode.Space)),
			map("Up", InputControlType.DPadUp, new UnityKeyCodeSource(KeyCode.UpArrow, KeyCode.W)),
			map("Down", InputControlType.DPadDown, new UnityKeyCodeSource(KeyCode.DownArrow, KeyCode.S)),
			map("Left", InputControlType.DPadLeft, new UnityKeyCodeSource(KeyCode.LeftArrow, KeyCode.A)),
			map("Right", InputControlType.DPadRight, new UnityKeyCodeSource(KeyCode.RightArrow, KeyCode.D))
		};
		// Each direction key drives one half of a stick axis. Down and Left are inverted so that
		// they push their axis negative. This lets the arrows and WASD pass the stick tests in
		// InControlUtils as well as the d-pad tests.
		AnalogMappings = new InputControlMapping[] {
			map("Move Up", InputControlType.LeftStickY, new UnityKeyCodeSource(KeyCode.UpArrow, KeyCode.W)),
			map("Move Down", InputControlType.LeftStickY, new UnityKeyCodeSource(KeyCode.DownArrow, KeyCode.S), true),
			map("Move Left", InputControlType.LeftStickX, new UnityKeyCodeSource(KeyCode.LeftArrow, KeyCode.A), true),
			map("Move Right", InputControlType.LeftStickX, new UnityKeyCodeSource(KeyCode.RightArrow, KeyCode.D))
		};
	}

	/// <summary>
	/// Builds one mapping. Only the analog mappings pass _bInvert.
	/// </summary>
	static InputControlMapping map(string _sHandle, InputControlType _iTarget, InputControlSource _oSource, bool _bInvert = false)
	{
		return new InputControlMapping { Handle = _sHandle, Target = _iTarget, Source = _oSource, Invert = _bInvert };
	}
}
