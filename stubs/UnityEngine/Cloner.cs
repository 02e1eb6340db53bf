// Instantiate as Unity does it: the whole hierarchy is copied; of a script what Unity serializes (public fields,
// arrays, lists and [Serializable] class values), of a built-in component all its state; references that point
// inside the copied hierarchy are pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			// A null original is logged as an error and gives null here, unlike Unity, which
			// throws an ArgumentException with this message.
			if (original == null) { Debug.LogError("The Object you want to instantiate is null."); return null; }
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (!Host.building && copy.activeInHierarchy) Host.WakeTree(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst.activeSelfValue = src.activeSelfValue;
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.SetParentRaw(parent);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = IsBuiltIn(c.GetType()) ? (Component)c.ShallowCopy() : (Component)Activator.CreateInstance(c.GetType());
				if (n is Renderer) ((Renderer)n).Copied();
				if (n is MonoBehaviour) { ((MonoBehaviour)n).awoken = false; ((MonoBehaviour)n).started = false; }
				dst.AttachComponent(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static bool IsBuiltIn (Type t) { return t.Assembly == typeof(Object).Assembly; }

		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool builtIn = IsBuiltIn(src.GetType());
			if (!builtIn && src is Behaviour) ((Behaviour)dst).enabledValue = ((Behaviour)src).enabledValue;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				// Script fields are copied only when public, so a private field marked
				// [SerializeField] is not carried over, unlike Unity, which serializes it.
				BindingFlags flags = BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | (builtIn ? BindingFlags.NonPublic : 0);
				foreach (FieldInfo f in t.GetFields(flags)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name == "gameObject") continue;
					object v = builtIn ? Remap(f.GetValue(src), map) : Copy(f.GetValue(src), f.FieldType, map);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		// Built-in state: kept, with references into the copied hierarchy pointed at the copy.
		static object Remap (object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			return v;
		}

		// A script's field as Unity serializes it.
		static object Copy (object v, Type type, Dictionary<Object, Object> map)
		{
			if (typeof(Object).IsAssignableFrom(type)) return Remap(v, map);
			// Every struct is copied as it is, unlike Unity, which serializes a custom struct only
			// when it is marked [Serializable].
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return v;
			if (v == null) return Skip;
			if (type.IsArray) {
				Array a = (Array)v;
				Array n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e = Copy(a.GetValue(i), type.GetElementType(), map);
					n.SetValue(e == Skip ? null : e, i);
				}
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) { object c = Copy(e, type.GetGenericArguments()[0], map); list.Add(c == Skip ? null : c); }
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null) {
				object n = Activator.CreateInstance(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					object e = Copy(f.GetValue(v), f.FieldType, map);
					if (e != Skip) f.SetValue(n, e);
				}
				return n;
			}
			return Skip;
		}
	}
}
