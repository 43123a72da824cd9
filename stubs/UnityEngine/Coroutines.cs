// Stand-in for the Unity engine (headless): coroutines and what they may yield. Engine resumes them in
// the player loop: null and unknown values next frame, WaitForSeconds on game time, WaitForFixedUpdate
// after a fixed step, WaitForEndOfFrame at the end of the frame, a Coroutine or a nested IEnumerator as soon as
// it has ended, a WWW when it is done.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int frame, fixedStep;
		internal double until;
		internal Coroutine child; // a nested IEnumerator it waits for (stopped with it)

		internal void Stop()
		{
			done = true;
			owner.routines.Remove(this);
			child?.Stop();
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }
}
