// Stand-in for the Unity engine: Input (keys and mouse set by EngineDriver; Down/Up last one frame).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		static Vector3 mouse;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return mouse; } }

		internal static void Set(KeyCode key, bool isDown) {
			if (isDown) {
				if (held.Add(key)) nextDown.Add(key);
			} else if (held.Remove(key)) nextUp.Add(key);
		}

		internal static void SetMouse(Vector3 screen) { mouse = screen; }

		internal static void NextFrame() {
			down.Clear(); up.Clear();
			down.UnionWith(nextDown); up.UnionWith(nextUp);
			nextDown.Clear(); nextUp.Clear();
		}

		internal static void Reset() {
			held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear();
			mouse = Vector3.zero;
		}
	}
}
