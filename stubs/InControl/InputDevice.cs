// Stand-in for InControl: devices, their controls and control types.
using System;
using UnityEngine;

namespace InControl
{
	// sticks and AnalogN range -1..1, every other control 0..1
	public enum InputControlType
	{
		LeftStickX, LeftStickY, RightStickX, RightStickY,
		DPadUp, DPadDown, DPadLeft, DPadRight, LeftTrigger, RightTrigger, LeftBumper, RightBumper,
		Action1, Action2, Action3, Action4, Start, Back, LeftStickButton, RightStickButton,
		Button0, Button1, Button2, Button3, Button4, Button5, Button6, Button7, Button8, Button9,
		Button10, Button11, Button12, Button13, Button14, Button15, Button16, Button17, Button18, Button19,
		Analog0, Analog1, Analog2, Analog3, Analog4, Analog5, Analog6, Analog7, Analog8, Analog9
	}

	public class InputControl
	{
		public float Value { get; private set; }
		public float LastValue { get; private set; }
		public bool IsPressed { get { return Mathf.Abs(Value) > 0.5f; } }
		public bool WasPressed { get { return IsPressed && Mathf.Abs(LastValue) <= 0.5f; } }

		internal bool Set(float value)
		{
			LastValue = Value;
			Value = value;
			return Value != LastValue;
		}
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None");

		protected static readonly int controlCount = Enum.GetValues(typeof(InputControlType)).Length;
		readonly InputControl[] controls = new InputControl[controlCount];

		public string Name { get; protected set; }
		public ulong LastChangeTick { get; private set; }

		public InputDevice(string name)
		{
			Name = name;
			for (int i = 0; i < controlCount; i++) controls[i] = new InputControl();
		}

		public InputControl GetControl(InputControlType inputControlType) { return controls[(int)inputControlType]; }

		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
		public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
		public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
		public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
		public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
		public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
		public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
		public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
		public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
		public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
		public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }

		public Vector2 LeftStickVector { get { return new Vector2(GetControl(InputControlType.LeftStickX).Value, GetControl(InputControlType.LeftStickY).Value); } }
		public Vector2 DPadVector { get { return new Vector2(DPadRight.Value - DPadLeft.Value, DPadUp.Value - DPadDown.Value); } }

		// gives every control its new value (by type); a change marks the device as having had input
		internal void UpdateValues(float[] values, ulong updateTick)
		{
			bool changed = false;
			for (int i = 0; i < controlCount; i++) changed |= controls[i].Set(values[i]);
			if (changed) LastChangeTick = updateTick;
		}

		internal virtual void Update(ulong updateTick)
		{
			UpdateValues(new float[controlCount], updateTick);
		}

		internal static bool IsBipolar(InputControlType type)
		{
			return type <= InputControlType.RightStickY || type >= InputControlType.Analog0;
		}
	}

	// a device read from UnityEngine.Input through its profile's mappings
	public class UnityInputDevice : InputDevice
	{
		public UnityInputDeviceProfile Profile { get; private set; }

		public UnityInputDevice(UnityInputDeviceProfile profile) : base(profile.Name)
		{
			Profile = profile;
		}

		internal override void Update(ulong updateTick)
		{
			float[] values = new float[controlCount];
			foreach (InputControlMapping[] mappings in new[] { Profile.ButtonMappings, Profile.AnalogMappings })
			{
				foreach (InputControlMapping mapping in mappings)
				{
					float value = mapping.Source.GetValue(this);
					if (Mathf.Abs(value) < 0.2f) value = 0;
					if (mapping.Invert) value = -value;
					if (!IsBipolar(mapping.Target)) value = Mathf.Max(value, 0);
					int i = (int)mapping.Target;
					if (Mathf.Abs(value) > Mathf.Abs(values[i])) values[i] = value;
				}
			}
			UpdateValues(values, updateTick);
		}
	}
}
