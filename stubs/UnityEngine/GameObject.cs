// Stand-in for the Unity engine: GameObject.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal readonly Transform m_transform;
		internal bool m_active = true;
		string m_tag = "Untagged";

		public GameObject(string name) {
			m_name = name;
			Engine.objects.Add(this);
			m_transform = new Transform();
			Engine.Attach(this, m_transform);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here; Unity raises an error when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = m_transform; (object)t != null; t = t.m_parent)
					if (!t.go.m_active) return false;
				return true;
			}
		}

		public void SetActive(bool value) {
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.Add(this, typeof(T)); }

		public T GetComponent<T>() {
			foreach (Component c in comps)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in comps)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> list = new List<T>();
			Collect(m_transform, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list) {
			GameObject g = t.go;
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps)
				if (c is T) list.Add((T)(object)c);
			foreach (Transform k in t.kids) Collect(k, list);
		}

		/// <summary>
		/// A message with no receiver passes silently here, while Unity's default RequireReceiver
		/// option logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy) return;
			foreach (Component c in comps.ToArray())
				if (!c.destroyed) Engine.SendOne(c, methodName, value);
		}
	}
}
