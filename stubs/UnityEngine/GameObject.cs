// Stand-in for the Unity engine (headless): GameObject, a named, tagged holder of components in the scene
// hierarchy, with SetActive, lookups by name and tag, and SendMessage by method name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keepOnLoad;
		bool selfActive = true;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			isAsset = !inScene;
			tr = new Transform { owner = this };
			components.Add(tr);
			if (inScene) Engine.scene.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string can be set as a tag here, while Unity throws for a tag not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return inScene && ActiveInTree; } }
		internal bool ActiveInTree { get { return selfActive && (tr.parent == null || tr.parent.gameObject.ActiveInTree); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public bool CompareTag(string tag) { return this.tag == tag; }
		internal void SetActiveQuietly(bool value) { selfActive = value; }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Refresh();
		}

		/// <summary>Sends Awake/OnEnable/OnDisable through this object and its children after a change of state.</summary>
		internal void Refresh()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) mb.Sync();
			foreach (Transform child in tr.children.ToArray())
				child.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb) mb.Sync();
			return c;
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			c.isAsset = isAsset;
			components.Add(c);
			if (inScene && c is MonoBehaviour mb) Engine.behaviours.Add(mb);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !ActiveInTree) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in tr.children) child.gameObject.Collect(found, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
				if (t.gameObject.ActiveInTree && t.gameObject.GetComponent(typeof(T)) is T found) return found;
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver(string methodName, object value)
		{
			bool any = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && Alive(mb) && Engine.Find(mb.GetType(), methodName, value != null) != null)
					{
						Engine.Send(mb, methodName, value, value != null);
						any = true;
					}
			return any;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string rootName = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject go in Engine.scene)
				{
					if (go.tr.parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					Transform t = cut < 0 ? go.tr : go.tr.Find(path.Substring(cut + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that no active object carries, defined or not, gives null here and an empty array
		/// below, while Unity throws a UnityException for a tag not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.scene.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.scene.Where(go => go.tag == tag && go.activeInHierarchy).ToArray(); }
	}
}
