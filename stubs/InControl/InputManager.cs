// Stand-in for InControl: the manager that updates the attached devices and tracks the active one.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		static InputDevice activeDevice;
		static ulong tick;

		public static ReadOnlyCollection<InputDevice> Devices { get { return devices.AsReadOnly(); } }

		// the attached device that last had input, else the first
		public static InputDevice ActiveDevice { get { return activeDevice ?? (devices.Count > 0 ? devices[0] : InputDevice.Null); } }

		// the pad plugged in on joystick 1 is a known one (Xbox 360 layout): attached with its built-in profile
		public static void Setup()
		{
			devices.Clear();
			activeDevice = null;
			// Always attaches this device, plugged in or not, where InControl matches the
			// joysticks it finds.
			AttachDevice(new UnityInputDevice(new Xbox360Profile()));
		}

		public static void AttachDevice(InputDevice inputDevice)
		{
			devices.Add(inputDevice);
		}

		public static void Update()
		{
			tick++;
			foreach (InputDevice device in devices) device.Update(tick);
			if (activeDevice != null && activeDevice.LastChangeTick == tick) return;
			InputDevice changed = devices.Find(d => d.LastChangeTick == tick);
			if (changed != null) activeDevice = changed;
		}
	}
}
