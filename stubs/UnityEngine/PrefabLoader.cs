// Stand-in for the Unity engine (headless): reads a prefab file (Resources/<path>.json) into an inactive
// template GameObject outside the scene. Form: name, tag, layer, active, localPosition, localEulerAngles,
// localScale, components [{type, enabled, fields}], children. A field value {"ref": "A/B"} is the object
// at that path inside the prefab, {"asset": "path"} is Resources.Load(path, field type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	static class PrefabLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject Read(string file, string path)
		{
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
			var fields = new List<(Component, JsonElement)>();
			GameObject root = Build(doc.RootElement, null, fields);
			Resources.prefabs[path] = root;
			foreach ((Component c, JsonElement values) in fields)
				foreach (JsonProperty p in values.EnumerateObject())
					try { Set(c, c.GetType(), p.Name, p.Value, root); }
					catch (Exception e) { Debug.LogError("Prefab " + path + ": " + c.GetType().Name + "." + p.Name + ": " + e.Message); }
			foreach (Component c in root.GetComponentsInChildren<Component>(true))
				if (c is MonoBehaviour) Cloner.FillEmpty(c, c.GetType(), 0);
			return root;
		}

		static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fields)
		{
			var go = new GameObject(Str(e, "name") ?? "GameObject", false);
			if (Str(e, "tag") is string tag) go.tag = tag;
			if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
			if (e.TryGetProperty("active", out JsonElement active)) go.SetActiveQuietly(active.GetBoolean());
			Transform t = go.transform;
			if (e.TryGetProperty("localPosition", out JsonElement pos)) t.localPosition = (Vector3)Convert(pos, typeof(Vector3), null);
			if (e.TryGetProperty("localEulerAngles", out JsonElement rot)) t.localEulerAngles = (Vector3)Convert(rot, typeof(Vector3), null);
			if (e.TryGetProperty("localScale", out JsonElement scale)) t.localScale = (Vector3)Convert(scale, typeof(Vector3), null);
			if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			if (e.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement ce in components.EnumerateArray())
				{
					Type type = FindType(Str(ce, "type"));
					Component c = type == typeof(Transform) ? t : (Component)Activator.CreateInstance(type, true);
					if (c != t) go.Attach(c);
					if (ce.TryGetProperty("enabled", out JsonElement enabled) && c is Behaviour b) b.enabled = enabled.GetBoolean();
					if (ce.TryGetProperty("fields", out JsonElement values)) fields.Add((c, values));
				}
			foreach (Component c in go.components.ToArray())
				foreach (RequireComponent req in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
					if (go.GetComponent(req.type) == null) go.Attach((Component)Activator.CreateInstance(req.type, true));
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Build(child, t, fields);
			return go;
		}

		static string Str(JsonElement e, string name) { return e.TryGetProperty(name, out JsonElement v) ? v.GetString() : null; }

		static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type type)) return type;
			type = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies.Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null);
			return types[name] = type ?? throw new InvalidOperationException("Prefab: no component type " + name);
		}

		static void Set(object target, Type type, string name, JsonElement value, GameObject root)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
				PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
			}
			throw new MissingMemberException(type.Name, name);
		}

		static object Convert(JsonElement value, Type type, GameObject root)
		{
			switch (value.ValueKind)
			{
				case JsonValueKind.Null: return null;
				case JsonValueKind.True: case JsonValueKind.False: return value.GetBoolean();
				case JsonValueKind.String:
					return type.IsEnum ? Enum.Parse(type, value.GetString(), true) : value.GetString();
				case JsonValueKind.Number:
					return type.IsEnum ? Enum.ToObject(type, value.GetInt64()) : System.Convert.ChangeType(value.GetDouble(), type == typeof(object) ? typeof(double) : type, System.Globalization.CultureInfo.InvariantCulture);
				case JsonValueKind.Array:
					JsonElement[] items = value.EnumerateArray().ToArray();
					if (type.IsArray)
					{
						Array array = Array.CreateInstance(type.GetElementType(), items.Length);
						for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType(), root), i);
						return array;
					}
					if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
					{
						var list = (IList)Activator.CreateInstance(type);
						foreach (JsonElement item in items) list.Add(Convert(item, type.GetGenericArguments()[0], root));
						return list;
					}
					ConstructorInfo ctor = type.GetConstructors().First(c => c.GetParameters().Length == items.Length && c.GetParameters().All(p => p.ParameterType.IsPrimitive));
					return ctor.Invoke(ctor.GetParameters().Select((p, i) => Convert(items[i], p.ParameterType, root)).ToArray());
				default:
					if (value.TryGetProperty("ref", out JsonElement r))
					{
						Transform t = r.GetString() == "" ? root.transform : root.transform.Find(r.GetString()) ?? throw new InvalidOperationException("no object at " + r.GetString());
						return type == typeof(GameObject) ? t.gameObject : type == typeof(Transform) ? t : (object)t.gameObject.GetComponent(type);
					}
					if (value.TryGetProperty("asset", out JsonElement asset)) return Resources.Load(asset.GetString(), type);
					object nested = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
					foreach (JsonProperty p in value.EnumerateObject()) Set(nested, type, p.Name, p.Value, root);
					return nested;
			}
		}
	}
}
