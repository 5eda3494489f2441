// Stand-in for the Unity engine's serialiser, as far as Instantiate and a new component need it:
// a copy of a hierarchy takes every serialised field (value fields, strings, arrays, Lists,
// [Serializable] class instances), with references inside the copied hierarchy pointing at their
// copies; and no serialised field of a collection or [Serializable] class type is left null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	internal static class Serializer
	{
		/// <summary>
		/// Values nested deeper than this are copied as null and left unfilled in this stub, while
		/// Unity's serialiser stops at a depth of 10.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source.transform, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			foreach (Object o in map.Values) if (o is Component c) FillNulls(c);
			// The root copy is always made active here, even when copied from an inactive prefab,
			// unlike Unity, whose clone keeps the active state of its source.
			copy.SetActive(true);
			return map[original];
		}

		static GameObject CopyTree(Transform from, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(from.name);
			g.active_self = false;
			g.tag = from.go.tag;
			map[from.go] = g;
			map[from] = g.transform;
			if (parent != null) { g.transform.parent_t = parent; parent.children.Add(g.transform); }
			g.transform.local_position = from.local_position;
			g.transform.local_rotation = from.local_rotation;
			g.transform.local_scale = from.local_scale;
			foreach (Component c in from.go.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in from.children) CopyTree(child, g.transform, map);
			if (parent != null) g.active_self = from.go.active_self;
			return g;
		}

		static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || Serialised(f)) yield return f;
		}

		static bool Serialised(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			// The engine's own components keep all their state; the game's keep what Unity serialises.
			bool all = from.GetType().Assembly == engine;
			foreach (FieldInfo f in Fields(from.GetType(), all))
			{
				if (f.DeclaringType == typeof(MonoBehaviour)) continue;
				object v = f.GetValue(from);
				if (all || v == null || Copyable(f.FieldType)) f.SetValue(to, Clone(v, map, depth));
			}
		}

		static bool Copyable(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || IsList(t) || IsSerializableClass(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Clone(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > MaxDepth) return null;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Clone(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (IsList(t))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Clone(e, map, depth + 1));
				return n;
			}
			if (IsSerializableClass(t))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}

		/// <summary>Gives every null serialised collection or [Serializable] class field an empty one.</summary>
		internal static void FillNulls(object target, int depth = 0)
		{
			if (target == null || depth > MaxDepth || target.GetType().Assembly == engine) return;
			foreach (FieldInfo f in Fields(target.GetType(), false))
			{
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (t.IsArray || IsList(t))
				{
					if (v == null) f.SetValue(target, v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
					Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					if (IsSerializableClass(element)) foreach (object e in (IList)v) FillNulls(e, depth + 1);
				}
				else if (IsSerializableClass(t) && depth < MaxDepth)
				{
					if (v == null) f.SetValue(target, v = Activator.CreateInstance(t, true));
					FillNulls(v, depth + 1);
				}
			}
		}
	}
}
