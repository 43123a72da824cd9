// Stand-in for the Unity engine (headless): MonoBehaviour, the base of the scripts. Its messages (Awake,
// Start, Update...) are called by name by the player loop in Engine; coroutines run there too.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		/// <summary>Brings Awake/OnEnable/OnDisable in line with the object's state (Unity's activation rules).</summary>
		internal void Sync()
		{
			if (destroyed || owner == null || Engine.loading) return;
			bool active = owner.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake");
				if (destroyed) return;
				active = owner.activeInHierarchy;
			}
			bool want = active && enabled;
			if (want != live)
			{
				live = want;
				Engine.Send(this, want ? "OnEnable" : "OnDisable");
			}
			if (!owner.activeInHierarchy) StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (Engine.Call(this, methodName, value, value != null) is IEnumerator routine) return Engine.StartRoutine(this, routine, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(string methodName) { routines.FindAll(c => c.methodName == methodName).ForEach(c => c.Stop()); }
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }
	}
}
