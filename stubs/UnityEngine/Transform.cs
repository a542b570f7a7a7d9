// Stand-in for the Unity engine: Transform (hierarchy and TRS, world = parent * local) and Space.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Unity's Space also has World; only Self exists here, and Rotate ignores relativeTo.
	/// </summary>
	public enum Space { Self }

	public class Transform : Component {
		internal Transform m_parent;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position {
			get { return (object)m_parent == null ? lp : m_parent.TransformPoint(lp); }
			set { lp = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)m_parent == null ? lr : m_parent.rotation * lr; }
			set { lr = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		/// <summary>
		/// Multiplies scales axis by axis, ignoring parent rotation, which Unity's lossyScale takes
		/// into account.
		/// </summary>
		public Vector3 lossyScale { get { return (object)m_parent == null ? ls : Vector3.Scale(m_parent.lossyScale, ls); } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return (object)m_parent == null ? v : m_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(lr) * (((object)m_parent == null ? p : m_parent.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent { get { return m_parent; } set { SetParent(value); } }

		public Transform root {
			get {
				Transform t = this;
				while ((object)t.m_parent != null) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		// Keeps the world position, rotation and scale, as Unity's SetParent(p) does.
		public void SetParent(Transform p) {
			if (ReferenceEquals(p, m_parent)) return;
			for (Transform t = p; (object)t != null; t = t.m_parent)
				if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor."); return; }
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if ((object)m_parent != null) m_parent.kids.Remove(this);
			m_parent = p;
			if ((object)p != null) p.kids.Add(this);
			position = wp;
			rotation = wr;
			if ((object)p == null) ls = ws;
			else {
				Vector3 s = p.lossyScale;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			if (was != go.activeInHierarchy) Engine.ActiveChanged(go, !was);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo) {
			lr = lr * Quaternion.AngleAxis(angle, axis);
		}
	}
}
