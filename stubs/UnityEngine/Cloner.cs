// Stand-in for the Unity engine: Instantiate's copy of a hierarchy and the serialized-field rules it follows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	static class Cloner {
		const int MaxDepth = 10;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static T Clone<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component oc = original as Component;
			GameObject src = (object)oc != null ? oc.go : original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CopyObject(src.m_transform, null, map, pairs);
			root.m_active = false;
			for (int i = 0; i < pairs.Count; i += 2) {
				Component from = pairs[i], to = pairs[i + 1];
				Type t = from.GetType();
				Copy(from, to, t, map, 0);
				Behaviour b = from as Behaviour;
				if ((object)b != null) ((Behaviour)to).m_enabled = b.m_enabled;
				if (!IsEngine(t)) FillNulls(to);
			}
			Transform rt = root.m_transform, st = src.m_transform;
			rt.lp = place ? position : st.position;
			rt.lr = place ? rotation : st.rotation;
			root.m_name = src.m_name + "(Clone)";
			root.SetActive(src.m_active);
			return (T)map[original];
		}

		static GameObject CopyObject(Transform st, Transform parent, Dictionary<object, object> map, List<Component> pairs) {
			GameObject s = st.go, g = new GameObject(s.m_name);
			g.m_active = s.m_active;
			g.tag = s.tag;
			Transform t = g.m_transform;
			map[s] = g;
			map[st] = t;
			t.lp = st.lp;
			t.lr = st.lr;
			t.ls = st.ls;
			if ((object)parent != null) {
				t.m_parent = parent;
				parent.kids.Add(t);
			}
			foreach (Component c in s.comps) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Engine.Attach(g, n);
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform k in st.kids) CopyObject(k, t, map, pairs);
			return g;
		}

		// Fields Unity would serialize: public or [SerializeField], of a serializable type (engine components alike).
		static FieldInfo[] Fields(Type type) {
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType, true)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			found = list.ToArray();
			fieldCache[type] = found;
			return found;
		}

		static bool Serializable(Type t, bool container) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return container && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return container && Serializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType && IsEngine(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static void Copy(object from, object to, Type type, Dictionary<object, object> map, int depth) {
			foreach (FieldInfo f in Fields(type)) f.SetValue(to, Value(f.GetValue(from), map, depth));
		}

		static object Value(object v, Dictionary<object, object> map, int depth) {
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null) {
				object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && IsEngine(t)) return v;
			if (depth >= MaxDepth) return null;
			Array a = v as Array;
			if (a != null) {
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Value(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			IList list = v as IList;
			if (list != null) {
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in list) r.Add(Value(e, map, depth + 1));
				return r;
			}
			object copy = New(t);
			Copy(v, copy, t, map, depth + 1);
			return copy;
		}

		static object New(Type t) {
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// As Unity's scene loading: serialized strings, arrays, lists and [Serializable] objects are never null.
		internal static void FillNulls(object target) { Fill(target, 0); }

		static void Fill(object target, int depth) {
			if (depth >= MaxDepth) return;
			foreach (FieldInfo f in Fields(target.GetType())) {
				Type t = f.FieldType;
				if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t) || t.IsValueType && IsEngine(t)) continue;
				object v = f.GetValue(target);
				if (v == null) {
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else v = New(t);
					f.SetValue(target, v);
				}
				if (!t.IsArray && !(v is IList) && !(v is string)) {
					Fill(v, depth + 1);
					if (t.IsValueType) f.SetValue(target, v);
				}
			}
		}
	}
}
