// Stand-in for the Unity engine: plain 2D physics (gravity, push-out on world AABBs, trigger/collision messages, queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		internal struct Box { public float xMin, xMax, yMin, yMax; }

		struct Pair { public Collider2D a, b; public bool trigger; }

		const float Skin = 1e-4f, Touch = 0.01f;
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		static List<Pair> pairs = new List<Pair>();

		internal static void Reset()
		{
			pairs.Clear();
		}

		// A live collider with its body and world AABB; the box of a collider with a body is refreshed after moves.
		class Shape { public Collider2D c; public Rigidbody2D rb; public Box box; }

		static List<Collider2D> Live()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled) list.Add(c);
			return list;
		}

		internal static void Step(float dt)
		{
			List<Shape> live = new List<Shape>();
			foreach (Collider2D c in Live()) live.Add(new Shape { c = c, rb = c.attachedRigidbody, box = c.WorldBox() });
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
			{
				// A body carried by a parent turned off the axes (AABBs would not hold) just follows its parent.
				if (rb.bodyType == RigidbodyType2D.Static || Turned(rb.transform.parent)) { rb.moving = false; continue; }
				Vector3 start = rb.transform.position, p = start;
				if (rb.moving)
				{
					p.x = rb.moveTarget.x; p.y = rb.moveTarget.y;
					rb.moving = false;
				}
				else
				{
					if (rb.bodyType == RigidbodyType2D.Dynamic)
						rb.velocity = new Vector2(rb.velocity.x + gravity.x * rb.gravityScale * dt, rb.velocity.y + gravity.y * rb.gravityScale * dt);
					p.x += rb.velocity.x * dt; p.y += rb.velocity.y * dt;
				}
				rb.transform.position = p;
				Refresh(live);
				// Only dynamic bodies are pushed out of overlaps, using axis-aligned boxes; unlike
				// Unity's solver, there is no rotation, friction or bounce.
				if (rb.bodyType == RigidbodyType2D.Dynamic) PushOut(rb, start, live);
			}
			SendContacts(live);
		}

		static bool Turned(Transform t)
		{
			float a = t != null ? t.rotation.eulerAngles.z % 90 : 0;
			return a > 0.01f && a < 89.99f;
		}

		static void Refresh(List<Shape> live)
		{
			foreach (Shape s in live) if (s.rb != null) s.box = s.c.WorldBox();
		}

		static bool Within(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		static void Move(Rigidbody2D rb, float dx, float dy)
		{
			Vector3 p = rb.transform.position;
			p.x += dx; p.y += dy;
			rb.transform.position = p;
			Vector2 v = rb.velocity;
			if (dx * v.x < 0) v.x = 0;
			if (dy * v.y < 0) v.y = 0;
			rb.velocity = v;
		}

		// Pushes a dynamic body out of the solid colliders of others, the largest overlap first, along the axis
		// it came in by (else the shortest). Two dynamic bodies share a sideways push; the upper one rests on the lower.
		static void PushOut(Rigidbody2D rb, Vector3 start, List<Shape> live)
		{
			for (int iter = 0; iter < 8; iter++)
			{
				float bestArea = 0, mx = 0, my = 0;
				Rigidbody2D other = null;
				Vector3 p = rb.transform.position;
				float bx = start.x - p.x, by = start.y - p.y;
				foreach (Shape own in live)
				{
					if (own.c.isTrigger || own.rb != rb) continue;
					Box a = own.box;
					foreach (Shape o in live)
					{
						if (o.c.isTrigger || Within(o.c.transform, rb.transform)) continue;
						Box b = o.box;
						float ox = Math.Min(a.xMax, b.xMax) - Math.Max(a.xMin, b.xMin), oy = Math.Min(a.yMax, b.yMax) - Math.Max(a.yMin, b.yMin);
						if (ox <= Skin || oy <= Skin || ox * oy <= bestArea) continue;
						bool wasX = Math.Min(a.xMax + bx, b.xMax) - Math.Max(a.xMin + bx, b.xMin) > Skin;
						bool wasY = Math.Min(a.yMax + by, b.yMax) - Math.Max(a.yMin + by, b.yMin) > Skin;
						bool alongY = wasX != wasY ? wasX : oy < ox;
						float dx = 0, dy = 0;
						if (alongY) dy = a.yMin + a.yMax < b.yMin + b.yMax ? -oy : oy;
						else dx = a.xMin + a.xMax < b.xMin + b.xMax ? -ox : ox;
						bool dyn = o.rb != null && o.rb.bodyType == RigidbodyType2D.Dynamic;
						if (dyn && dy < 0) continue;
						bestArea = ox * oy; mx = dx; my = dy;
						other = dyn && dx != 0 ? o.rb : null;
					}
				}
				if (bestArea == 0) return;
				if (other != null)
				{
					Move(rb, mx / 2, 0);
					Move(other, -mx / 2, 0);
				}
				else Move(rb, mx, my);
				Refresh(live);
			}
		}

		static bool Overlaps(Box a, Box b, float tolerance)
		{
			return Math.Min(a.xMax, b.xMax) - Math.Max(a.xMin, b.xMin) > -tolerance && Math.Min(a.yMax, b.yMax) - Math.Max(a.yMin, b.yMin) > -tolerance;
		}

		static void SendContacts(List<Shape> live)
		{
			List<Pair> now = new List<Pair>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Shape a = live[i], b = live[j];
					// Any two colliders on different bodies, or one with a body and one without,
					// are tested, so kinematic and static bodies also get OnCollision messages
					// from each other, which Unity by default sends only when a dynamic body is
					// involved.
					if (a.rb == null && b.rb == null || a.rb == b.rb) continue;
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					if (Overlaps(a.box, b.box, trigger ? 0 : Touch)) now.Add(new Pair { a = a.c, b = b.c, trigger = trigger });
				}
			List<Pair> before = pairs;
			pairs = now;
			foreach (Pair p in before)
				if (!Has(now, p)) Send(p, "Exit");
			foreach (Pair p in now)
				if (!Has(before, p)) Send(p, "Enter");
		}

		static bool Has(List<Pair> list, Pair p)
		{
			foreach (Pair q in list)
				if (ReferenceEquals(q.a, p.a) && ReferenceEquals(q.b, p.b) && q.trigger == p.trigger) return true;
			return false;
		}

		static void Send(Pair p, string phase)
		{
			Send(p.a, p.b, p.trigger, phase);
			Send(p.b, p.a, p.trigger, phase);
		}

		static void Send(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (self == null || self.gameObject == null || !self.gameObject.activeInHierarchy) return;
			object arg = trigger ? (object)other : new Collision2D { collider = other };
			string name = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			self.gameObject.SendMessage(name, arg);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(name, arg);
		}

		static List<Collider2D> Hits(Vector2 point, float radius)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D c in Live())
				if (c.DistanceTo(point) <= radius + 1e-4f) hits.Add(c);
			return hits;
		}

		// Among several, the one nearest the camera (lowest z), the one made last among equals.
		static Collider2D Front(List<Collider2D> hits)
		{
			Collider2D best = null;
			foreach (Collider2D c in hits)
				if (best == null || c.transform.position.z <= best.transform.position.z) best = c;
			return best;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Hits(point, 0).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Hits(point, radius).ToArray();
		}

		// Only called with a zero direction, which tests the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// The direction is ignored: only colliders containing the origin count, and the front
			// one is picked by lowest z, while Unity casts a ray along the direction and returns
			// the first collider it meets.
			return new RaycastHit2D { collider = Front(Hits(origin, 0)) };
		}
	}
}
