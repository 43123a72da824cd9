// Stand-in for the InControl plug-in (headless): a button; made of parts, it is down while any part is.
using System.Linq;

namespace InControl
{
	public class InputControl : OneAxisInputControl
	{
		readonly InputControl[] parts;

		public InputControl(params InputControl[] parts)
		{
			this.parts = parts;
		}

		internal override bool StateAt(int frame)
		{
			return parts.Length > 0 ? parts.Any(p => p.StateAt(frame)) : base.StateAt(frame);
		}
	}
}
