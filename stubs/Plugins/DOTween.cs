// Replacement for the DOTween plug-in: the tween types, the static DOTween calls and the hidden component that runs the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
	using DG.Tweening.Core;

	/// <summary>
	/// Only four of DOTween's eases exist in this stub.
	/// </summary>
	public enum Ease { Linear, InCubic, OutQuad, InOutExpo }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D, TopDown2D }
	public enum RotateMode { Fast }
	public delegate void TweenCallback();

	public abstract class Tween
	{
		const float Eps = 1e-4f;
		internal object target, id;
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool started, paused, killed;
		internal Action begin;
		internal Action<float> apply;
		internal Path path;
		internal float? lookAhead;

		internal Tween() { }

		internal static T Make<T>(T t, object target, float duration, Action begin, Action<float> apply) where T : Tween
		{
			t.target = target; t.duration = duration; t.begin = begin; t.apply = apply;
			DOTweenRunner.Add(t);
			return t;
		}

		internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
		{
			float from = 0;
			return Make(new Tweener(), target, duration, () => from = get(), p => set(from * (1 - p) + end * p));
		}

		internal static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
		{
			Vector3 from = Vector3.zero;
			return Make(new Tweener(), target, duration, () => from = get(), p => set(from * (1 - p) + end * p));
		}

		internal void Begin()
		{
			started = true;
			begin();
		}

		internal void Step(float dt)
		{
			if (target is UnityEngine.Object o && o == null) {
				Stop(false);
				return;
			}
			if (paused)
				return;
			elapsed += dt;
			if (!started) {
				if (elapsed + Eps < delay)
					return;
				Begin();
			}
			float time = elapsed - delay;
			if (time + Eps < duration)
				apply(Eval(Math.Max(0, time) / duration));
			else
				Stop(true);
		}

		internal void Stop(bool complete)
		{
			if (killed)
				return;
			killed = true;
			DOTweenRunner.Remove(this);
			if (!complete)
				return;
			if (!started)
				Begin();
			apply(1);
			if (onComplete != null)
				onComplete();
		}

		float Eval(float p)
		{
			switch (ease) {
			case Ease.Linear: return p;
			case Ease.InCubic: return p * p * p;
			case Ease.InOutExpo: return p < 0.5f ? MathF.Pow(2, 20 * p - 10) / 2 : 1 - MathF.Pow(2, 10 - 20 * p) / 2;
			default: return p * (2 - p);
			}
		}
	}

	public class Tweener : Tween
	{
		internal Tweener() { }
	}

	public static class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			// The setter delegate's object becomes the tween's target here, so DOKill or Kill on
			// that object stops it; DOTween leaves the target of DOTween.To unset.
			return Tween.Float(setter.Target as UnityEngine.Object, duration, () => getter(), v => setter(v), endValue);
		}

		public static int KillAll(bool complete = false)
		{
			return DOTweenRunner.Kill(t => true, complete);
		}

		/// <summary>
		/// This stub has no complete argument, unlike DOTween's Kill, so matched tweens always stop
		/// without completing.
		/// </summary>
		public static int Kill(object targetOrId)
		{
			return DOTweenRunner.Kill(t => Is(t, targetOrId), false);
		}

		public static bool IsTweening(object targetOrId)
		{
			return DOTweenRunner.instance != null && DOTweenRunner.instance.tweens.Exists(t => Is(t, targetOrId));
		}

		static bool Is(Tween t, object targetOrId)
		{
			return Equals(t.id, targetOrId) || t.target == targetOrId;
		}
	}

	sealed class DOTweenRunner : MonoBehaviour
	{
		internal static DOTweenRunner instance;
		internal readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (instance == null)
				instance = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
			instance.tweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			if (instance != null)
				instance.tweens.Remove(t);
		}

		internal static int Kill(Predicate<Tween> match, bool complete)
		{
			if (instance == null)
				return 0;
			List<Tween> found = instance.tweens.FindAll(match);
			foreach (Tween t in found)
				t.Stop(complete);
			return found.Count;
		}

		// As DOTween's safe mode: a failing setter or callback kills its tween and is logged, the others go on.
		void Update()
		{
			foreach (Tween t in tweens.ToArray())
				if (!t.killed)
					try {
						t.Step(Time.deltaTime);
					} catch (Exception e) {
						t.Stop(false);
						Debug.LogError(e);
					}
		}
	}
}
