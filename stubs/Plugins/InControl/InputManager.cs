// Stand-in for the InControl plug-in (headless): no gamepad is attached. ActiveDevice is a device whose controls are
// never pressed and Devices is empty until a test calls AttachDevice (stand-in only), which raises OnDeviceAttached,
// makes the device active and raises OnActiveDeviceChanged; DetachDevice undoes it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public static class InputManager
	{
		static readonly InputDevice nullDevice = new InputDevice("None", false);
		static readonly List<InputDevice> devices = new List<InputDevice>();

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;
		public static event Action<InputDevice> OnActiveDeviceChanged;

		public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();

		public static InputDevice ActiveDevice { get; private set; } = nullDevice;

		public static void AttachDevice(InputDevice device)
		{
			devices.Add(device);
			if (OnDeviceAttached != null)
				OnDeviceAttached(device);
			SetActiveDevice(device);
		}

		public static void DetachDevice(InputDevice device)
		{
			devices.Remove(device);
			if (OnDeviceDetached != null)
				OnDeviceDetached(device);
			if (ActiveDevice == device)
				SetActiveDevice(devices.Count > 0 ? devices[devices.Count - 1] : nullDevice);
		}

		static void SetActiveDevice(InputDevice device)
		{
			ActiveDevice = device;
			if (OnActiveDeviceChanged != null)
				OnActiveDeviceChanged(device);
		}
	}
}
