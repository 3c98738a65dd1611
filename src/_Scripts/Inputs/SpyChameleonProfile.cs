using InControl;
using UnityEngine;

// keyboard and gamepad (joystick 1, Xbox 360 layout) in one device; keys follow ButtonHelper's pairing
public class SpyChameleonProfile : UnityInputDeviceProfile
{
	public SpyChameleonProfile()
	{
		Name = "Keyboard and Gamepad";
		ButtonMappings = new InputControlMapping[] {
			map("Green", InputControlType.Action1, new UnityKeyCodeSource(KeyCode.Return)), map("A", InputControlType.Action1, new UnityButtonSource(0)),
			map("Red", InputControlType.Action2, new UnityKeyCodeSource(KeyCode.Escape)), map("B", InputControlType.Action2, new UnityButtonSource(1)),
			map("Blue", InputControlType.Action3, new UnityKeyCodeSource(KeyCode.Alpha9)), map("X", InputControlType.Action3, new UnityButtonSource(2)),
			map("Yellow", InputControlType.Action4, new UnityKeyCodeSource(KeyCode.Alpha0)), map("Y", InputControlType.Action4, new UnityButtonSource(3)),
			map("LB", InputControlType.LeftBumper, new UnityKeyCodeSource(KeyCode.K)), map("LB", InputControlType.LeftBumper, new UnityButtonSource(4)),
			map("RB", InputControlType.RightBumper, new UnityKeyCodeSource(KeyCode.L)), map("RB", InputControlType.RightBumper, new UnityButtonSource(5)),
			map("Start", InputControlType.Start, new UnityKeyCodeSource(KeyCode.Space)), map("Start", InputControlType.Start, new UnityButtonSource(7)),
			map("Up", InputControlType.DPadUp, new UnityKeyCodeSource(KeyCode.UpArrow, KeyCode.W)),
			map("Down", InputControlType.DPadDown, new UnityKeyCodeSource(KeyCode.DownArrow, KeyCode.S)),
			map("Left", InputControlType.DPadLeft, new UnityKeyCodeSource(KeyCode.LeftArrow, KeyCode.A)),
			map("Right", InputControlType.DPadRight, new UnityKeyCodeSource(KeyCode.RightArrow, KeyCode.D))
		};
		AnalogMappings = new InputControlMapping[] {
			map("Left Stick X", InputControlType.LeftStickX, new UnityAnalogSource(0)),
			map("Left Stick Y", InputControlType.LeftStickY, new UnityAnalogSource(1), true),
			map("Right Stick X", InputControlType.RightStickX, new UnityAnalogSource(3)),
			map("Right Stick Y", InputControlType.RightStickY, new UnityAnalogSource(4), true),
			map("DPad Right", InputControlType.DPadRight, new UnityAnalogSource(5)),
			map("DPad Left", InputControlType.DPadLeft, new UnityAnalogSource(5), true),
			map("DPad Up", InputControlType.DPadUp, new UnityAnalogSource(6)),
			map("DPad Down", InputControlType.DPadDown, new UnityAnalogSource(6), true),
			map("Left Trigger", InputControlType.LeftTrigger, new UnityAnalogSource(8)),
			map("Right Trigger", InputControlType.RightTrigger, new UnityAnalogSource(9)),
			map("Move Up", InputControlType.LeftStickY, new UnityKeyCodeSource(KeyCode.UpArrow, KeyCode.W)),
			map("Move Down", InputControlType.LeftStickY, new UnityKeyCodeSource(KeyCode.DownArrow, KeyCode.S), true),
			map("Move Left", InputControlType.LeftStickX, new UnityKeyCodeSource(KeyCode.LeftArrow, KeyCode.A), true),
			map("Move Right", InputControlType.LeftStickX, new UnityKeyCodeSource(KeyCode.RightArrow, KeyCode.D))
		};
	}

	static InputControlMapping map(string _sHandle, InputControlType _iTarget, InputControlSource _oSource, bool _bInvert = false)
	{
		return new InputControlMapping { Handle = _sHandle, Target = _iTarget, Source = _oSource, Invert = _bInvert };
	}
}
