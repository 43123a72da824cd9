// Stand-in for the InControl plug-in (headless): two axes, each -1, 0 or 1 from a pair of buttons; without buttons
// (a stick with no gamepad) they stay at 0.

namespace InControl
{
	public class TwoAxisInputControl
	{
		readonly OneAxisInputControl left, right, down, up;

		public TwoAxisInputControl(OneAxisInputControl left = null, OneAxisInputControl right = null, OneAxisInputControl down = null, OneAxisInputControl up = null)
		{
			this.left = left;
			this.right = right;
			this.down = down;
			this.up = up;
		}

		static float Axis(OneAxisInputControl negative, OneAxisInputControl positive, int frame)
		{
			return negative == null ? 0f : (positive.StateAt(frame) ? 1f : 0f) - (negative.StateAt(frame) ? 1f : 0f);
		}

		public float X { get { return Axis(left, right, OneAxisInputControl.Frame); } }

		public float Y { get { return Axis(down, up, OneAxisInputControl.Frame); } }

		public bool HasChanged
		{
			get
			{
				int frame = OneAxisInputControl.Frame;
				return Axis(left, right, frame) != Axis(left, right, frame - 1) || Axis(down, up, frame) != Axis(down, up, frame - 1);
			}
		}
	}
}
