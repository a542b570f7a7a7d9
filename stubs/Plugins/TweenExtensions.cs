// Replacement for the DOTween plug-in: the chained settings and the controls on stored tweens.
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.id = id;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		// Turns the target (about z) to face the path point lookAhead further on.
		public static Tweener SetLookAt(this Tweener t, float lookAhead)
		{
			t.lookAhead = lookAhead;
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null)
				t.Stop(complete);
		}

		// Tolerates a null tween, as DOTween does.
		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null)
				t.paused = true;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			t.paused = false;
			return t;
		}

		public static void ForceInit(this Tween t)
		{
			if (!t.started)
				t.Begin();
		}

		public static Vector3 PathGetPoint(this Tween t, float pathPercentage)
		{
			return t.path.GetPoint(pathPercentage);
		}
	}
}
