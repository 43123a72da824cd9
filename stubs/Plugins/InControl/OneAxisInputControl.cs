// Stand-in for the InControl plug-in (headless): a control read as pressed or not. SetPressed (stand-in) takes effect
// from the next frame: WasPressed is true only in the frame it went down, HasChanged in the frame it changed.
// Frames are counted on unscaled time (the engine stand-in runs frames of 1/60 s of realtimeSinceStartup).
using UnityEngine;

namespace InControl
{
	public class OneAxisInputControl
	{
		bool before, after;
		internal int changeFrame;

		internal static int Frame { get { return Mathf.RoundToInt(Time.realtimeSinceStartup * 60f); } }

		internal virtual bool StateAt(int frame)
		{
			return frame >= changeFrame ? after : before;
		}

		public bool IsPressed { get { return StateAt(Frame); } }

		public bool HasChanged { get { return StateAt(Frame) != StateAt(Frame - 1); } }

		public bool WasPressed { get { return IsPressed && HasChanged; } }

		public void SetPressed(bool pressed)
		{
			before = StateAt(Frame);
			after = pressed;
			changeFrame = Frame + 1;
		}
	}
}
