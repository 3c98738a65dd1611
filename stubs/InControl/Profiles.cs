// Stand-in for InControl: device profiles, control mappings and their input sources.
using System;
using UnityEngine;

namespace InControl
{
	public interface InputControlSource
	{
		float GetValue(InputDevice inputDevice);
	}

	// 1 while any of the keys is held
	public class UnityKeyCodeSource : InputControlSource
	{
		readonly KeyCode[] keyCodes;
		public UnityKeyCodeSource(params KeyCode[] keyCodes) { this.keyCodes = keyCodes; }

		public float GetValue(InputDevice inputDevice)
		{
			foreach (KeyCode keyCode in keyCodes) if (Input.GetKey(keyCode)) return 1;
			return 0;
		}
	}

	// joystick 1's button N (KeyCode.Joystick1ButtonN)
	public class UnityButtonSource : InputControlSource
	{
		readonly int buttonId;
		public UnityButtonSource(int buttonId) { this.buttonId = buttonId; }

		public float GetValue(InputDevice inputDevice)
		{
			// Ignores the device and always reads joystick 1, where InControl reads the button on
			// the device's own joystick number.
			return Input.GetKey(KeyCode.Joystick1Button0 + buttonId) ? 1 : 0;
		}
	}

	// joystick 1's axis N, the Unity axis named "joystick 1 analog N"
	public class UnityAnalogSource : InputControlSource
	{
		readonly string axisName;
		public UnityAnalogSource(int analogId) { axisName = "joystick 1 analog " + analogId; }

		public float GetValue(InputDevice inputDevice)
		{
			// Joystick 1 here for every device, where InControl builds the axis name from the
			// device's own joystick number.
			return Input.GetAxisRaw(axisName);
		}
	}

	public class InputControlMapping
	{
		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
		public bool Invert;
	}

	public class UnityInputDeviceProfile
	{
		public string Name;
		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];
	}

	// a common pad on joystick 1 (Xbox 360 layout): A B X Y 0-3, LB RB 4-5, Back 6, Start 7, stick clicks 8-9; axes: left
	// stick 0-1, right stick 3-4 (their y is down as Unity reads it), d-pad 5-6, triggers 8-9
	public class Xbox360Profile : UnityInputDeviceProfile
	{
		public Xbox360Profile()
		{
			Name = "Xbox 360 Controller";
			InputControlType[] buttons = {
				InputControlType.Action1, InputControlType.Action2, InputControlType.Action3, InputControlType.Action4,
				InputControlType.LeftBumper, InputControlType.RightBumper, InputControlType.Back, InputControlType.Start,
				InputControlType.LeftStickButton, InputControlType.RightStickButton
			};
			ButtonMappings = new InputControlMapping[buttons.Length];
			for (int i = 0; i < buttons.Length; i++)
				ButtonMappings[i] = new InputControlMapping { Handle = buttons[i].ToString(), Target = buttons[i], Source = new UnityButtonSource(i) };
			AnalogMappings = new InputControlMapping[] {
				analog("Left Stick X", InputControlType.LeftStickX, 0, false), analog("Left Stick Y", InputControlType.LeftStickY, 1, true),
				analog("Right Stick X", InputControlType.RightStickX, 3, false), analog("Right Stick Y", InputControlType.RightStickY, 4, true),
				analog("DPad Right", InputControlType.DPadRight, 5, false), analog("DPad Left", InputControlType.DPadLeft, 5, true),
				analog("DPad Up", InputControlType.DPadUp, 6, false), analog("DPad Down", InputControlType.DPadDown, 6, true),
				analog("Left Trigger", InputControlType.LeftTrigger, 8, false), analog("Right Trigger", InputControlType.RightTrigger, 9, false)
			};
		}

		static InputControlMapping analog(string handle, InputControlType target, int analogId, bool invert)
		{
			return new InputControlMapping { Handle = handle, Target = target, Source = new UnityAnalogSource(analogId), Invert = invert };
		}
	}

	// a joystick nobody knows: buttons 0..19 on Button0..19, axes 0..9 on Analog0..9, until remapped
	[Serializable]
	public class UnknownDeviceProfile : UnityInputDeviceProfile
	{
		public UnknownDeviceProfile()
		{
			Name = "Unknown Device";
			ButtonMappings = new InputControlMapping[20];
			for (int i = 0; i < 20; i++)
				ButtonMappings[i] = new InputControlMapping { Handle = "Button " + i, Target = InputControlType.Button0 + i, Source = new UnityButtonSource(i) };
			AnalogMappings = new InputControlMapping[10];
			for (int i = 0; i < 10; i++)
				AnalogMappings[i] = new InputControlMapping { Handle = "Analog " + i, Target = InputControlType.Analog0 + i, Source = new UnityAnalogSource(i) };
		}
	}
}
