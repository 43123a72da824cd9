// Stand-in for the Unity engine (headless): Resources, loading by path under the Resources folder. A
// GameObject prefab is a JSON file (see PrefabLoader); art gets a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(string, Type), Object> art = new Dictionary<(string, Type), Object>();

		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject prefab = Prefab(path);
			if (prefab != null && (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(systemTypeInstance)))
				return systemTypeInstance.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(systemTypeInstance);
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract)
				return null;
			// Any other path yields a placeholder, cached per path and type, whereas Unity returns
			// null when nothing is stored at the path.
			if (!art.TryGetValue((path, systemTypeInstance), out Object asset))
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				asset.name = path.TrimEnd('/').Split('/').Last();
				asset.isAsset = true;
				art[(path, systemTypeInstance)] = asset;
			}
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return (T[])LoadAll(path, typeof(T)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = Path.Combine(Root, path);
			var found = new List<Object>();
			// Only JSON prefabs are listed, so a folder of art yields nothing here, unlike Unity.
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
				{
					Object o = Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file), systemTypeInstance);
					if (o is GameObject || o is Component) found.Add(o);
				}
			return Object.ArrayOf(systemTypeInstance, found);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		/// <summary>The template of the prefab at a path (inactive, outside the scene), loaded once; null if there is none.</summary>
		static GameObject Prefab(string path)
		{
			path = path.Trim('/');
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			string file = Path.Combine(Root, path + ".json");
			return File.Exists(file) ? PrefabLoader.Read(file, path) : prefabs[path] = null;
		}

		internal static void Reset()
		{
			foreach (GameObject go in prefabs.Values)
				if (go != null)
					foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) Engine.Kill(t.gameObject);
			prefabs.Clear();
			art.Clear();
		}
	}
}
