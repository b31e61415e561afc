// Part of the Unity engine stand-in: Object (null-equality of destroyed objects, Instantiate, Destroy) and the cloning of hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] string m_name = "";

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xn = (object)x == null || x.m_destroyed;
			bool yn = (object)y == null || y.m_destroyed;
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !(o == null); }
		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && m_destroyed;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return Cloner.CloneTree(go, null);
			if (original is Component c)
			{
				var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				Cloner.CloneTree(c.gameObject, map);
				return map[c];
			}
			// This is a shallow member copy, so arrays and other reference fields stay shared with
			// the original, unlike Unity, which copies an asset's serialized data.
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			GameObject owner = obj as GameObject ?? (obj as Component)?.gameObject;
			if (owner != null && !owner.InScene)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (!Host.destroyQueue.Contains(obj)) Host.destroyQueue.Add(obj);
		}

		// at once, not at the frame's end
		public static void DestroyImmediate(Object obj)
		{
			// There is no asset check here, unlike Unity, which refuses DestroyImmediate on an
			// asset unless destroying assets is allowed.
			if (obj == null) return;
			Host.destroyQueue.Remove(obj);
			Host.DestroyNow(obj);
			Host.Compact();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}
	}

	// Instantiate's copy of a hierarchy: objects, transforms, components and their serialized fields.
	static class Cloner
	{
		internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObject(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			Transform st = src.transform, rt = root.transform;
			rt.m_localPosition = st.position;
			rt.m_localRotation = st.rotation;
			rt.m_localScale = st.lossyScale;
			rt.m_hasHint = st.m_parent == null && st.m_hasHint;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in pairs)
				if (p.Value is MonoBehaviour mb) mb.TryAwake();
			return root;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			t.m_hasHint = st.m_hasHint;
			t.m_hint = st.m_hint;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (Component c in src.m_components.ToArray())
			{
				if (c is Transform || c.m_destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				go.Attach(copy, false);
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_children.ToArray())
				if (!child.m_destroyed) CloneObject(child.gameObject, t, map, pairs);
			return go;
		}

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool isEngine = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (isEngine)
					{
						if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue; // listeners added at run time are not copied
					}
					else if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		// The field types that Unity serializes (and so copies on Instantiate); other fields keep the new instance's initial value.
		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
			return IsCustomSerializable(t);
		}
		static bool IsElement(Type t) { return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t); }
		static bool IsCustomSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
				&& !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth));
				return list;
			}
			if (IsCustomSerializable(t) && depth < 10)
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(Declared))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType)) continue;
						f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
					}
				return copy;
			}
			return v; // engine structs and anything else: as it is
		}
	}
}
