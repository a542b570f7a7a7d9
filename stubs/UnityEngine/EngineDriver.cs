// Stand-in for the Unity engine: EngineDriver, the host's handle on the engine (frames, input, clearing the scene).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class EngineDriver {
		public static Action<string> LogHandler { get; set; }

		public static void Step() {
			Time.Advance();
			Input.NextFrame();
			Engine.RunStarts();
			Engine.Broadcast("FixedUpdate");
			try {
				Physics2D.Step(Time.Frame);
			} catch (Exception e) {
				Debug.Write(Debug.Describe(e));
			}
			Engine.RunStarts();
			Engine.Broadcast("Update");
			Engine.RunInvokes();
			Engine.RunCoroutines();
			Engine.Broadcast("LateUpdate");
			Engine.ProcessDestroys();
		}

		public static void Run(float seconds) {
			int frames = (int)Math.Ceiling(seconds / Time.Frame - 1e-3);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
		public static void SetMouseButton(int button, bool down) { Input.Set(KeyCode.Mouse0 + button, down); }
		public static void SetMousePosition(Vector3 screen) { Input.SetMouse(screen); }

		public static void Clear() {
			Engine.Clear();
			Time.Reset();
			Input.Reset();
			Physics2D.Reset();
			Random.InitState(Random.DefaultSeed);
		}

		public static IEnumerable<GameObject> RootObjects {
			get {
				List<GameObject> roots = new List<GameObject>();
				foreach (GameObject g in Engine.objects)
					if (!g.destroyed && (object)g.m_transform.m_parent == null) roots.Add(g);
				return roots;
			}
		}

		public static string AnimatorState(Animator a) { return (object)a == null ? null : a.currentState; }
	}
}
