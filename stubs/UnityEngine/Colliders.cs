// Stand-in for the Unity engine: 2D colliders and the contact data handed to messages.
using System;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal abstract Vector2[] LocalShape();

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal Vector2[] WorldShape()
		{
			Vector2[] local = LocalShape();
			Vector3 p = transform.position, s = transform.lossyScale;
			double a = transform.rotation.eulerAngles.z * Math.PI / 180;
			float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			Vector2[] w = new Vector2[local.Length];
			for (int i = 0; i < local.Length; i++)
			{
				float x = (local[i].x + offset.x) * s.x, y = (local[i].y + offset.y) * s.y;
				w[i] = new Vector2(p.x + cos * x - sin * y, p.y + sin * x + cos * y);
			}
			return w;
		}

		internal Physics2D.Box WorldBox()
		{
			Vector2[] w = WorldShape();
			Physics2D.Box b = new Physics2D.Box { xMin = w[0].x, xMax = w[0].x, yMin = w[0].y, yMax = w[0].y };
			foreach (Vector2 v in w)
			{
				b.xMin = Math.Min(b.xMin, v.x); b.xMax = Math.Max(b.xMax, v.x);
				b.yMin = Math.Min(b.yMin, v.y); b.yMax = Math.Max(b.yMax, v.y);
			}
			return b;
		}

		public Bounds bounds
		{
			get
			{
				Physics2D.Box b = WorldBox();
				// Only the box's centre goes into the Bounds; Unity's Collider2D.bounds also
				// carries the collider's size.
				return new Bounds(new Vector3((b.xMin + b.xMax) / 2, (b.yMin + b.yMax) / 2, transform.position.z));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			return DistanceTo(point) <= 1e-4f;
		}

		// 0 inside the shape, else the distance from its outline.
		internal float DistanceTo(Vector2 p)
		{
			Vector2[] w = WorldShape();
			bool inside = false;
			float best = float.MaxValue;
			for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
			{
				Vector2 a = w[i], b = w[j];
				if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
				float dx = b.x - a.x, dy = b.y - a.y, len = dx * dx + dy * dy;
				float t = len > 0 ? Math.Clamp(((p.x - a.x) * dx + (p.y - a.y) * dy) / len, 0, 1) : 0;
				float ex = a.x + t * dx - p.x, ey = a.y + t * dy - p.y;
				best = Math.Min(best, (float)Math.Sqrt(ex * ex + ey * ey));
			}
			return inside ? 0 : best;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2[] LocalShape()
		{
			float x = size.x / 2, y = size.y / 2;
			return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		internal override Vector2[] LocalShape() { return points; }
	}

	/// <summary>
	/// Only the other collider is reported here, while Unity's Collision2D also gives contacts,
	/// relative velocity and the other rigidbody.
	/// </summary>
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
	}

	/// <summary>
	/// Only the collider and its transform are given; Unity's hit also reports point, normal,
	/// distance and fraction.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
