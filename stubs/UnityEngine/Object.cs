// Stand-in for the Unity engine: Object (names, ids, Unity's null, Instantiate, Destroy, FindObjectsOfType).
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		internal string m_name = "";

		public string name {
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.m_name : m_name; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.m_name = value; else m_name = value; }
		}

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) {
			Object o = other as Object;
			if ((object)o == null && other != null && !(other is Object)) return false;
			return Same(this, o);
		}

		public override int GetHashCode() { return id; }

		static bool Same(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn && ((object)a == null || (object)b == null || ReferenceEquals(a, b));
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static T Instantiate<T>(T original) where T : Object { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Cloner.Clone(original, true, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			if (typeof(T) == typeof(GameObject)) {
				foreach (GameObject g in Engine.objects)
					if (!g.destroyed && g.activeInHierarchy) found.Add((T)(Object)g);
			} else {
				foreach (Component c in Engine.components) {
					T t = c as T;
					if (t != null && !c.destroyed && c.go.activeInHierarchy) found.Add(t);
				}
			}
			return found.ToArray();
		}
	}
}
