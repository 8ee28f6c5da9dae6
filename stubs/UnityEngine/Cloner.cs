// Stand-in for Unity's Instantiate: clones a whole GameObject hierarchy and copies each
// component's serialized fields as Unity's serializer would (public and [SerializeField] fields;
// references into the cloned hierarchy point at the clones; [Serializable] classes, lists and
// arrays are deep-copied; everything else keeps the value the new instance was built with).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Material m = original as Material;
				if (m != null) return new Material(m) { name = m.name + "(Clone)" };
				// Any other Object that is neither a GameObject, a Component nor a Material comes
				// back as the same instance in this stub, unlike Unity, which returns a new copy.
				return original;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Engine.Hold();
			try
			{
				root = Copy(source, null, map, pairs);
				root.name = source.name + "(Clone)";
				root.transform.localPosition = position ?? source.transform.position;
				root.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			}
			finally { Engine.Release(); }
			Engine.Refresh(root);
			return map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeFlag = src.activeFlag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.SetParent(parent, false);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, dst.transform, map, pairs);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
			bool engineType = src.GetType().Assembly == typeof(Component).Assembly;
			for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (engineType) { f.SetValue(dst, EngineValue(f.GetValue(src))); continue; }
					if (Serialized(f)) f.SetValue(dst, Value(f.GetValue(src), f.FieldType, map));
				}
			Renderer r = dst as Renderer;
			if (r != null) r.instanced = false;
		}

		// The engine's own components copy every field; collections get their own copy.
		static object EngineValue(object v)
		{
			if (v is Array) return ((Array)v).Clone();
			if (v is IDictionary && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
			return v;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Value(object v, Type t, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : v;
			}
			if (t.IsArray)
			{
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), t.GetElementType(), map), i);
				return copy;
			}
			if (v is IList && t.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(Value(e, t.GetGenericArguments()[0], map));
				return list;
			}
			if (t.IsClass && t != typeof(string))
			{
				// Here the copy keeps the value's runtime type and nests with no depth limit,
				// unlike Unity's serializer, which copies such classes as the field's declared
				// type and stops nesting at a fixed depth.
				object copy = Activator.CreateInstance(v.GetType(), true);
				for (Type ty = v.GetType(); ty != null && ty != typeof(object); ty = ty.BaseType)
					foreach (FieldInfo f in ty.GetFields(Fields))
						if (Serialized(f)) f.SetValue(copy, Value(f.GetValue(v), f.FieldType, map));
				return copy;
			}
			return v;
		}

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			internal static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return o.instanceId; }
		}
	}
}
