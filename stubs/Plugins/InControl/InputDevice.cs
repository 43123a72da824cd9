// Stand-in for the InControl plug-in (headless): a device and its controls. A test makes one with the constructor
// (stand-in) and attaches it with InputManager.AttachDevice; AnyButton is down while an action or bumper is, DPad
// follows the four DPad buttons, the sticks stay at rest. LastChangeTick is the frame of the last change.

namespace InControl
{
	public class InputDevice
	{
		public string Name { get; private set; }
		public string Meta { get; private set; }
		public bool IsKnown { get; private set; }
		public bool IsSupportedOnThisPlatform { get; private set; }

		public InputControl Action1 { get; } = new InputControl();
		public InputControl Action2 { get; } = new InputControl();
		public InputControl Action3 { get; } = new InputControl();
		public InputControl Action4 { get; } = new InputControl();
		public InputControl LeftBumper { get; } = new InputControl();
		public InputControl RightBumper { get; } = new InputControl();
		public InputControl DPadUp { get; } = new InputControl();
		public InputControl DPadDown { get; } = new InputControl();
		public InputControl DPadLeft { get; } = new InputControl();
		public InputControl DPadRight { get; } = new InputControl();
		public InputControl AnyButton { get; private set; }
		public TwoAxisInputControl DPad { get; private set; }
		public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
		public TwoAxisInputControl RightStick { get; } = new TwoAxisInputControl();

		public InputDevice(string name, bool isKnown = true)
		{
			Name = name;
			Meta = isKnown ? name : string.Empty;
			IsKnown = IsSupportedOnThisPlatform = isKnown;
			AnyButton = new InputControl(Action1, Action2, Action3, Action4, LeftBumper, RightBumper);
			DPad = new TwoAxisInputControl(DPadLeft, DPadRight, DPadDown, DPadUp);
		}

		public ulong LastChangeTick
		{
			get
			{
				int last = 0;
				foreach (InputControl control in new[] { Action1, Action2, Action3, Action4, LeftBumper, RightBumper, DPadUp, DPadDown, DPadLeft, DPadRight })
					if (control.changeFrame <= OneAxisInputControl.Frame)
						last = System.Math.Max(last, control.changeFrame);
				return (ulong)last;
			}
		}
	}
}
