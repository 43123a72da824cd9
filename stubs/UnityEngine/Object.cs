// Stand-in for the Unity engine (headless): UnityEngine.Object, the base of every engine object
// (name, == null once destroyed, Destroy, Find, Instantiate).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		internal bool isAsset, dying;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value ?? ""; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			return la && lb ? ReferenceEquals(a, b) : la == lb;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			if (t > 0f) Engine.timedDestroys.Add((obj, Time.current + t));
			else if (!Engine.pendingDestroys.Contains(obj)) Engine.pendingDestroys.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object gets the flag too, while Unity applies DontDestroyOnLoad only to root
			// objects and logs a warning for others.
			if (go != null) go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.scene)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return ArrayOf(type, found);
		}

		/// <summary>The objects in an array of the asked type, as Unity returns them (so it casts to T[]).</summary>
		internal static Object[] ArrayOf(Type type, List<Object> objects)
		{
			Array array = Array.CreateInstance(type, objects.Count);
			for (int i = 0; i < objects.Count; i++) array.SetValue(objects[i], i);
			return (Object[])array;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}
}
