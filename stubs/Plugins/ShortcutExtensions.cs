// Replacement for the DOTween plug-in: the Transform and SpriteRenderer shortcuts and the kill by target.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored here and in the other shortcuts; DOTween rounds the tweened values
		/// to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tween.Vector(target, duration, () => target.position, v => target.position = v, endValue);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tween.Float(target, duration, () => target.position.x, x => { Vector3 v = target.position; v.x = x; target.position = v; }, endValue);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tween.Float(target, duration, () => target.position.y, y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tween.Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Tween.Float(target, duration, () => target.localPosition.x, x => { Vector3 v = target.localPosition; v.x = x; target.localPosition = v; }, endValue);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Tween.Float(target, duration, () => target.localPosition.y, y => { Vector3 v = target.localPosition; v.y = y; target.localPosition = v; }, endValue);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, duration, () => target.rotation, q => target.rotation = q, endValue);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return Rotate(target, duration, () => target.localRotation, q => target.localRotation = q, endValue);
		}

		public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			// The end quaternion is turned into Euler angles and each axis turns the short way,
			// unlike DOTween, which tweens the quaternion itself.
			return Rotate(target, duration, () => target.localRotation, q => target.localRotation = q, endValue.eulerAngles);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tween.Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Tween.Float(target, duration, () => target.localScale.x, x => { Vector3 v = target.localScale; v.x = x; target.localScale = v; }, endValue);
		}

		public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			// Returns a Tweener here, where DOTween returns a Sequence. Each arc lifts by
			// jumpPower * 4 * f * (1 - f): with 2 jumps at p = 0.25, f is 0.5 and the lift is
			// exactly jumpPower.
			return Jump(target, duration, () => target.position, v => target.position = v, endValue, jumpPower, numJumps);
		}

		public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			return Jump(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps);
		}

		/// <summary>
		/// pathMode is ignored here, while DOTween uses it to orient the target.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
		{
			Tweener t = new Tweener();
			return Tween.Make(t, target, duration, () => t.path = new Path(pathType, target.position, path, resolution), p => {
				Vector3 at = t.path.GetPoint(p);
				target.position = at;
				if (t.lookAhead == null)
					return;
				Vector3 ahead = t.path.GetPoint(Math.Min(1, p + t.lookAhead.Value)) - at;
				if (ahead.x != 0 || ahead.y != 0)
					target.rotation = Quaternion.Euler(0, 0, MathF.Atan2(ahead.y, ahead.x) * 180 / MathF.PI);
			});
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTweenRunner.Kill(t => t.target == (object)target, complete);
		}

		// Euler angles, each axis turning the short way round.
		static Tweener Rotate(Transform target, float duration, Func<Quaternion> get, Action<Quaternion> set, Vector3 end)
		{
			Vector3 from = Vector3.zero, by = Vector3.zero;
			return Tween.Make(new Tweener(), target, duration, () => {
				from = get().eulerAngles;
				by = new Vector3(Turn(end.x - from.x), Turn(end.y - from.y), Turn(end.z - from.z));
			}, p => {
				Vector3 e = from + by * p;
				set(Quaternion.Euler(e.x, e.y, e.z));
			});
		}

		static float Turn(float a)
		{
			a %= 360;
			return a > 180 ? a - 360 : a < -180 ? a + 360 : a;
		}

		// Straight from start to end, plus numJumps arcs of height jumpPower; lands exactly on the end.
		static Tweener Jump(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, float jumpPower, int numJumps)
		{
			int jumps = Math.Max(1, numJumps);
			Vector3 from = Vector3.zero;
			return Tween.Make(new Tweener(), target, duration, () => from = get(), p => {
				Vector3 v = from * (1 - p) + end * p;
				float f = p * jumps % 1;
				v.y += jumpPower * 4 * f * (1 - f);
				set(v);
			});
		}
	}

	public static class DOTweenModuleSprite
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Tween.Float(target, duration, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			Color from = endValue;
			return Tween.Make(new Tweener(), target, duration, () => from = target.color, p => target.color = new Color(from.r * (1 - p) + endValue.r * p, from.g * (1 - p) + endValue.g * p, from.b * (1 - p) + endValue.b * p, from.a * (1 - p) + endValue.a * p));
		}
	}
}
