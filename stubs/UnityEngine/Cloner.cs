// Stand-in for the Unity engine (headless): what Object.Instantiate does. A GameObject is cloned with its
// children; each component's fields are copied as Unity serializes them (a script's public and [SerializeField]
// fields, the engine's own components whole), references into the cloned hierarchy point to the clones,
// [Serializable] plain classes, arrays and lists are copied deep, other objects are shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.isAsset = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
			root.name = source.name + "(Clone)";
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			foreach (GameObject go in map.Values.OfType<GameObject>())
			{
				go.inScene = true;
				go.isAsset = false;
				Engine.scene.Add(go);
				foreach (Component c in go.components)
				{
					c.isAsset = false;
					if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
				}
			}
			root.Refresh();
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
			go.SetActiveQuietly(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				Transform t = CopyTree(child.gameObject, map).transform;
				t.parentTransform = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}

		/// <summary>Copies the instance fields declared below the engine's base classes that Unity serializes: public or [SerializeField] (any field
		/// of the engine's own types), not [NonSerialized], not readonly, of a type Unity keeps. The others keep the values the constructor gave.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly)
						&& !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Kept(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		/// <summary>As Unity deserializes a script: a serialized array, list or string left null comes out empty, a [Serializable] plain class
		/// comes out made, in the script and in the plain classes that its arrays and lists hold (to Unity's depth of 7).</summary>
		internal static void FillEmpty(object target, Type type, int depth)
		{
			if (type.Assembly == typeof(Object).Assembly) return;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Kept(f.FieldType)) continue;
					Type ft = f.FieldType;
					object value = f.GetValue(target);
					if (value == null)
					{
						if (ft == typeof(string)) value = "";
						else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
						else if (ft.IsGenericType) value = Activator.CreateInstance(ft);
						else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType && depth < 7) value = Activator.CreateInstance(ft, true);
						else continue;
						f.SetValue(target, value);
					}
					if (depth < 7 && value is IList items)
						foreach (object item in items)
							if (item != null && !(item is Object) && !item.GetType().IsValueType && !(item is string)) FillEmpty(item, item.GetType(), depth + 1);
					if (!ft.IsValueType && !ft.IsArray && !ft.IsGenericType && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && depth < 7)
						FillEmpty(value, ft, depth + 1);
				}
		}

		/// <summary>The types Unity serializes: primitives, strings, enums, engine objects and structs, [Serializable] classes, arrays and lists of these.</summary>
		internal static bool Kept(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Kept(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Kept(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (depth >= 10) return value;
			object nested = t.IsValueType ? RuntimeHelpers.GetObjectValue(value) : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				nested = Activator.CreateInstance(t, true);
			CopyFields(value, nested, t, map, depth + 1);
			return nested;
		}
	}
}
