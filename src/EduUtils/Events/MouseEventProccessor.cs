using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Events
{
	// Hit-tests the pointer each frame and raises the mouse events on the object under it.
	public class MouseEventProccessor : MonoBehaviour
	{
		static MouseEventProccessor instance;

		public static MouseEventProccessor Instance { get { ensure(); return instance; } }

		// Made on first use, and again after its object was destroyed.
		internal static void ensure()
		{
			if (instance == null)
				instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
		}

		public bool captureMouseMouveEvents;

		GameObject pressed, over;

		void Update()
		{
			if (Input.GetMouseButtonDown(0)) {
				pressed = over = hit();
				raise(pressed, MouseEventType.DOWN);
				raise(pressed, MouseEventType.PRESSED);
			}
			else if (Input.GetMouseButton(0) && captureMouseMouveEvents) {
				GameObject now = hit();
				if (over != null && over != now)
					raise(over, MouseEventType.EXIT);
				over = now;
				raise(now, MouseEventType.PRESSED);
			}
			if (Input.GetMouseButtonUp(0)) {
				GameObject now = hit();
				raise(pressed, MouseEventType.UP);
				if (pressed != null && pressed == now)
					raise(pressed, MouseEventType.CLICK);
				pressed = over = null;
			}
		}

		// The object holding mouse event components whose collider contains the pointer: the one
		// nearest the camera, the one made last among equals. A collider without such components
		// counts for its nearest ancestor that has them.
		GameObject hit()
		{
			Camera cam = Camera.main;
			if (cam == null)
				return null;
			GameObject best = null;
			Collider2D bestCollider = null;
			foreach (Collider2D c in Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(Input.mousePosition))) {
				GameObject holder = holderOf(c.transform);
				if (holder == null)
					continue;
				if (bestCollider == null || c.transform.position.z < bestCollider.transform.position.z
					|| (c.transform.position.z == bestCollider.transform.position.z && c.gameObject.GetInstanceID() > bestCollider.gameObject.GetInstanceID())) {
					best = holder;
					bestCollider = c;
				}
			}
			return best;
		}

		static GameObject holderOf(Transform t)
		{
			for (; t != null; t = t.parent)
				if (targets(t.gameObject).Count > 0)
					return t.gameObject;
			return null;
		}

		static List<IMouseEventTarget> targets(GameObject go)
		{
			List<IMouseEventTarget> list = new List<IMouseEventTarget>();
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
				if (m is IMouseEventTarget)
					list.Add((IMouseEventTarget)m);
			return list;
		}

		static void raise(GameObject go, MouseEventType type)
		{
			if (go == null)
				return;
			foreach (IMouseEventTarget t in targets(go))
				t.raise(type);
		}
	}
}
