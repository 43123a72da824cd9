// Stand-in for the Unity engine (headless): the player loop and the driving API a host or a test uses
// (Reset, Frame, Run, Pause). Messages are found by name on the scripts at any access level. Scenes are not written: a test
// registers a builder for a scene's name (SceneBuilders), which makes that scene's objects when LoadLevel loads it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Message { internal MethodInfo method; internal bool takesArg; }

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, double at)> timedDestroys = new List<(Object, double)>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly Dictionary<(Type, string, bool), Message> messages = new Dictionary<(Type, string, bool), Message>();
		static readonly List<string> levels = new List<string>();
		static int fixedSteps;

		/// <summary>What makes a scene's objects when Application.LoadLevel loads it, by scene name; a scene with none is empty.</summary>
		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		/// <summary>While a builder runs, its objects do not wake (Awake, OnEnable) until the whole scene is there.</summary>
		internal static bool loading;

		/// <summary>Every line Debug.Log* wrote since Reset.</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool QuitRequested { get; internal set; }

		/// <summary>A fresh, empty world: every object is dropped without messages, time is at 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene) Kill(go);
			scene.Clear(); behaviours.Clear(); coroutines.Clear(); timedDestroys.Clear(); pendingDestroys.Clear(); Log.Clear();
			levels.Clear(); levels.Add("");
			SceneBuilders.Clear();
			loading = false;
			fixedSteps = 0;
			QuitRequested = false;
			Resources.Reset();
			Time.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Input.Reset();
			Physics2D.Reset();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>Runs frames for the given seconds (frames of 1/60 s, unscaled, so a paused game ends too), or until Application.Quit.</summary>
		public static void Run(float gameSeconds)
		{
			for (long frames = (long)Math.Round(gameSeconds * 60.0); frames > 0 && !QuitRequested; frames--) Frame();
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.realTime += Time.FrameSeconds;
			Time.gameTime += Time.frameDelta = Time.FrameSeconds * Time.timeScale;
			Input.NewFrame();
			foreach (MonoBehaviour mb in behaviours.Where(b => !b.started).OrderBy(ScriptOrder.Of).ToArray())
				if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.gameTime + 1e-9)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				fixedSteps++;
				Time.inFixedStep = true;
				try
				{
					SendToStarted("FixedUpdate");
					Physics2D.Step(Time.fixedDeltaTime);
					Resume(1);
				}
				finally { Time.inFixedStep = false; }
			}
			SendToStarted("Update");
			Resume(0);
			Animator.StepAll(Time.deltaTime);
			SendToStarted("LateUpdate");
			Renderer.RenderFrame();
			Resume(2);
			EndFrame();
		}

		static void SendToStarted(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed) Send(mb, name);
		}

		internal static void SendToAll(string name, object arg)
		{
			foreach (GameObject go in scene.ToArray()) go.Deliver(name, arg);
		}

		static void EndFrame()
		{
			for (int i = timedDestroys.Count - 1; i >= 0; i--)
				if (timedDestroys[i].at <= Time.gameTime + 1e-9) { pendingDestroys.Add(timedDestroys[i].obj); timedDestroys.RemoveAt(i); }
			while (pendingDestroys.Count > 0)
			{
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			if (Application.pendingLevel != null)
			{
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				foreach (GameObject go in scene.ToArray())
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				Application.loadedLevelName = level;
				Time.levelLoadTime = Time.gameTime;
				if (!levels.Contains(level)) levels.Add(level);
				if (SceneBuilders.TryGetValue(level, out Action build)) Build(build);
				SendToAll("OnLevelWasLoaded", levels.IndexOf(level));
			}
			scene.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Runs a scene's builder, then wakes its objects as Unity wakes a loaded scene: all of them present first, then Awake and
		/// OnEnable object by object in the script execution order (ScriptOrder), their serialized arrays, lists and strings never null.</summary>
		static void Build(Action build)
		{
			int known = behaviours.Count;
			loading = true;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { loading = false; }
			foreach (MonoBehaviour mb in behaviours.Skip(known)) Cloner.FillEmpty(mb, mb.GetType(), 0);
			foreach (MonoBehaviour mb in behaviours.ToArray().OrderBy(ScriptOrder.Of)) mb.Sync();
		}

		// ---- messages ----

		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			return FindMessage(type, name, withArg)?.method;
		}

		static Message FindMessage(Type type, string name, bool withArg)
		{
			if (messages.TryGetValue((type, name, withArg), out Message found)) return found;
			MethodInfo fallback = null;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (withArg ? 1 : 0)) { found = new Message { method = m, takesArg = withArg }; break; }
					if (n == 0 && fallback == null) fallback = m;
				}
			if (found == null && fallback != null) found = new Message { method = fallback };
			return messages[(type, name, withArg)] = found;
		}

		/// <summary>Calls a method by name; what it throws is logged, as Unity does.</summary>
		internal static object Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			Message m = FindMessage(mb.GetType(), name, withArg);
			if (m == null) return null;
			try { return m.method.Invoke(mb, m.takesArg ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		/// <summary>Calls a message by name; one that returns an IEnumerator runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			if (Call(mb, name, arg, withArg) is IEnumerator routine) StartRoutine(mb, routine, null);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null || !Object.Alive(mb)) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, routine = routine, methodName = name };
			mb.routines.Add(c);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (!Object.Alive(c.owner)) { c.Stop(); return; }
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.Stop();
				// A coroutine that waits for this one goes on at once, in the same frame.
				foreach (Coroutine waiting in coroutines.ToArray())
					if (!waiting.done && waiting.wait == c) Step(waiting);
				return;
			}
			object wait = c.routine.Current;
			c.frame = Time.frameCount;
			c.fixedStep = fixedSteps;
			c.child = null;
			if (wait is WaitForSeconds w) c.until = Time.current + w.seconds;
			else if (wait is IEnumerator inner) wait = c.child = StartRoutine(c.owner, inner, null);
			c.wait = wait;
		}

		/// <summary>Resumes the coroutines whose wait is over: phase 0 after Update, 1 after a fixed step (FixedUpdate, then physics), 2 at the end of the frame.</summary>
		static void Resume(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c, phase)) Step(c);
		}

		static bool Ready(Coroutine c, int phase)
		{
			object wait = c.wait;
			if (wait is WaitForFixedUpdate) return phase == 1 && fixedSteps > c.fixedStep;
			if (wait is WaitForEndOfFrame) return phase == 2;
			if (phase != 0) return false;
			if (wait is Coroutine inner) return inner.done;
			if (wait is WWW www) return www.isDone;
			return Time.frameCount > c.frame && (!(wait is WaitForSeconds) || Time.gameTime >= c.until - 1e-9);
		}

		// ---- destroy ----

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o) || o.dying) return;
			if (o.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
			o.dying = true;
			if (o is GameObject go)
			{
				GameObject[] all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
				MonoBehaviour[] scripts = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
				foreach (MonoBehaviour mb in scripts) Disable(mb);
				foreach (MonoBehaviour mb in scripts) if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				go.transform.parentTransform?.children.Remove(go.transform);
				foreach (GameObject g in all) Kill(g);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Disable(mb);
					if (mb.awoken) Send(mb, "OnDestroy");
					mb.StopAllCoroutines();
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.live || mb.destroyed) return;
			mb.live = false;
			Send(mb, "OnDisable");
		}

		/// <summary>Marks an object and its components destroyed, without messages.</summary>
		internal static void Kill(GameObject go)
		{
			go.destroyed = true;
			go.inScene = false;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
		}
	}
}
