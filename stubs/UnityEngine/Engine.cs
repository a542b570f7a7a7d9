// Stand-in for the Unity engine: the inner loop (messages by reflection, lifecycle, coroutines, Invoke, destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Call> invokes = new List<Call>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		const double Eps = 1e-5;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		class Call {
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool cancelled;
		}

		// The most derived method of that name (with at most one parameter if oneArg, preferring it).
		internal static MethodInfo Find(Type type, string name, bool oneArg) {
			MethodInfo found;
			if (methods.TryGetValue((type, name, oneArg), out found)) return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared)) {
					int n = m.Name == name ? m.GetParameters().Length : 2;
					if (n == 0 && found == null || n == 1 && oneArg) found = m;
				}
			methods[(type, name, oneArg)] = found;
			return found;
		}

		internal static object Run(object target, MethodInfo m, object[] args) {
			try {
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Debug.Write(Debug.Describe(e));
				return null;
			}
		}

		internal static void Send(Component c, string name) {
			MethodInfo m = Find(c.GetType(), name, false);
			// Any message that returns an enumerator becomes a coroutine, whatever its name; Unity
			// refuses this for Update, FixedUpdate and LateUpdate with an error.
			if (m != null) Coroutinise(c, Run(c, m, null));
		}

		internal static void SendOne(Component c, string name, object value) {
			MethodInfo m = Find(c.GetType(), name, true);
			if (m != null) Coroutinise(c, Run(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null));
		}

		static void Coroutinise(Component c, object result) {
			IEnumerator e = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (e != null && (object)mb != null) StartCoroutine(mb, e, null);
		}

		// Components and their lifecycle.
		internal static void Attach(GameObject go, Component c) {
			c.go = go;
			go.comps.Add(c);
			components.Add(c);
		}

		internal static Component Add(GameObject go, Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (!Cloner.IsEngine(type)) Cloner.FillNulls(c);
			if (go.activeInHierarchy) Activate(c);
			return c;
		}

		static bool IsEnabled(Component c) {
			Behaviour b = c as Behaviour;
			return (object)b == null || b.m_enabled;
		}

		static void Activate(Component c) {
			if (!c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
			}
			if (!c.live && !c.destroyed && IsEnabled(c) && c.go.activeInHierarchy) {
				c.live = true;
				Send(c, "OnEnable");
			}
		}

		static void Disable(Component c) {
			if (!c.live) return;
			c.live = false;
			Send(c, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b) {
			if (b.destroyed || !b.go.activeInHierarchy) return;
			if (b.m_enabled) Activate(b);
			else Disable(b);
		}

		internal static void ActiveChanged(GameObject g, bool active) {
			if (active) ActivateTree(g.m_transform);
			else DeactivateTree(g.m_transform);
		}

		static void ActivateTree(Transform t) {
			GameObject g = t.go;
			if (g.destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray())
				if (!c.destroyed && g.activeInHierarchy) Activate(c);
			foreach (Transform k in t.kids.ToArray()) ActivateTree(k);
		}

		static void DeactivateTree(Transform t) {
			foreach (Component c in t.go.comps.ToArray()) {
				Disable(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) StopCoroutines(mb, null);
			}
			foreach (Transform k in t.kids.ToArray()) DeactivateTree(k);
		}

		internal static void RunStarts() {
			foreach (Component c in components.ToArray())
				if (!c.started && c.live && !c.destroyed) {
					c.started = true;
					Send(c, "Start");
				}
		}

		internal static void Broadcast(string message) {
			foreach (Component c in components.ToArray())
				if (c.started && c.live && !c.destroyed) Send(c, message);
		}

		// Coroutines.
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!mb.go.activeInHierarchy) {
				Debug.Write("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string name) {
			MethodInfo m = Find(mb.GetType(), name, false);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.Write("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)Run(mb, m, null);
			return e == null ? null : StartCoroutine(mb, e, name);
		}

		static void Advance(Coroutine c) {
			if (c.done) return;
			bool more = false;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.Write(Debug.Describe(e));
			}
			if (c.done) return;
			if (!more) {
				c.done = true;
				if (c.waiters != null)
					foreach (Coroutine w in c.waiters)
						if (!w.done && w.waitOn == c) {
							w.waitOn = null;
							Advance(w);
						}
				return;
			}
			object y = c.routine.Current;
			c.yieldFrame = Time.frames;
			WaitForSeconds wait = y as WaitForSeconds;
			c.resumeAt = wait != null ? Time.now + wait.seconds : 0;
			IEnumerator inner = y as IEnumerator;
			if (inner != null) y = StartCoroutine(c.owner, inner, null);
			Coroutine child = y as Coroutine;
			if (child != null && !child.done) {
				c.waitOn = child;
				if (child.waiters == null) child.waiters = new List<Coroutine>();
				child.waiters.Add(c);
			}
		}

		internal static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.waitOn == null && c.yieldFrame != Time.frames && c.resumeAt <= Time.now + Eps) Advance(c);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which) {
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, mb) && (which == null || which(c))) c.done = true;
		}

		// Invoke and InvokeRepeating (rate < 0: once).
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) {
			invokes.Add(new Call { owner = mb, name = name, due = Time.now + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string name) {
			foreach (Call call in invokes)
				if (ReferenceEquals(call.owner, mb) && (name == null || call.name == name)) call.cancelled = true;
		}

		internal static void RunInvokes() {
			foreach (Call call in invokes.ToArray()) {
				if (call.cancelled || call.owner.destroyed) {
					call.cancelled = true;
					continue;
				}
				if (call.due > Time.now + Eps) continue;
				if (call.rate < 0) call.cancelled = true;
				else call.due = call.rate > 0 ? call.due + call.rate : Time.now + Eps * 2;
				MethodInfo m = Find(call.owner.GetType(), call.name, false);
				if (m == null) {
					Debug.Write("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.name + " couldn't be called.");
					call.cancelled = true;
				} else Run(call.owner, m, null);
			}
			invokes.RemoveAll(c => c.cancelled);
		}

		// Destruction.
		internal static void ProcessDestroys() {
			for (int pass = 0; pass < 100; pass++) {
				List<Object> ready = new List<Object>();
				destroyQueue.RemoveAll(e => {
					if (e.Value > Time.now + Eps) return false;
					ready.Add(e.Key);
					return true;
				});
				if (ready.Count == 0) break;
				foreach (Object o in ready) DestroyNow(o);
			}
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if ((object)g != null) {
				List<GameObject> all = new List<GameObject>();
				Subtree(g.m_transform, all);
				DeactivateTree(g.m_transform);
				foreach (GameObject x in all)
					foreach (Component c in x.comps.ToArray()) Kill(c);
				foreach (GameObject x in all) x.destroyed = true;
				Transform p = g.m_transform.m_parent;
				if ((object)p != null) p.kids.Remove(g.m_transform);
				g.m_transform.m_parent = null;
				return;
			}
			Component comp = o as Component;
			if ((object)comp == null) {
				o.destroyed = true;
			} else if (comp is Transform) {
				Debug.Write("Destroying the transform component is not allowed.");
			} else {
				Disable(comp);
				Kill(comp);
				comp.go.comps.Remove(comp);
			}
		}

		static void Subtree(Transform t, List<GameObject> all) {
			all.Add(t.go);
			foreach (Transform k in t.kids) Subtree(k, all);
		}

		static void Kill(Component c) {
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) {
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
			}
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static void Clear() {
			for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
				foreach (GameObject g in objects.ToArray()) {
					objects.Remove(g);
					if (!g.destroyed && (object)g.m_transform.m_parent == null) DestroyNow(g);
				}
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
		}
	}
}
