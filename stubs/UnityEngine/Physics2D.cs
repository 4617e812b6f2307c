// Stand-in for Unity's 2D physics: box, circle and edge colliders, a circle body that moves each
// fixed step and bounces off boxes and edges, OnCollisionEnter2D on first touch
// (none for a collider disabled by then), and LinecastAll.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// none
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		public abstract bool OverlapPoint(Vector2 p);
		/// <summary>The nearest point of the collider to p and the extra radius it has there.</summary>
		internal abstract Vector2 Closest(Vector2 p, out float radius);
		public abstract Bounds bounds { get; }
		internal float Scale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// The box takes no rotation or offset, unlike Unity's BoxCollider2D, which turns
				// with its transform and honours its offset.
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
		public override bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }
		internal override Vector2 Closest(Vector2 p, out float radius)
		{
			radius = 0f;
			Bounds b = bounds;
			return new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { float r = radius * Scale; return new Bounds(transform.position, new Vector3(2 * r, 2 * r, 0)); } }
		public override bool OverlapPoint(Vector2 p) { return Vector2.Distance(p, transform.position) <= radius * Scale; }
		internal override Vector2 Closest(Vector2 p, out float r)
		{
			r = 0f;
			Vector2 c = transform.position;
			Vector2 d = p - c;
			return d.magnitude <= radius * Scale ? p : c + d.normalized * radius * Scale;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = { Vector2.zero, Vector2.zero };
		public float edgeRadius { get; set; }
		Vector2[] World { get { return points.Select(p => (Vector2)transform.TransformPoint(p)).ToArray(); } }
		/// <summary>World bounds of the points, grown by the edge radius.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector2[] w = World;
				Bounds b = new Bounds(w[0], Vector3.zero);
				foreach (Vector2 p in w) b.Encapsulate(p);
				b.size += new Vector3(2 * edgeRadius, 2 * edgeRadius, 0f);
				return b;
			}
		}
		public override bool OverlapPoint(Vector2 p) { float r; return Vector2.Distance(Closest(p, out r), p) <= r; }
		internal override Vector2 Closest(Vector2 p, out float radius)
		{
			radius = edgeRadius;
			Vector2[] w = World;
			Vector2 best = w[0];
			for (int i = 0; i + 1 < w.Length; i++)
			{
				Vector2 a = w[i], ab = w[i + 1] - a;
				float len = Vector2.Dot(ab, ab);
				float t = len <= 0f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / len);
				Vector2 q = a + ab * t;
				if (Vector2.Distance(q, p) < Vector2.Distance(best, p)) best = q;
			}
			return best;
		}
	}

	/// <summary>A 3D collider; only its enabled flag is used.</summary>
	public class BoxCollider : Behaviour { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		internal readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics2D
	{
		/// <summary>Every enabled collider the segment crosses, nearest first.</summary>
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			float length = Vector2.Distance(start, end);
			int samples = Math.Max(2, (int)(length / 0.01f));
			foreach (Collider2D c in Engine.All<Collider2D>())
			{
				float t = c is BoxCollider2D box ? Entry(box.bounds, start, end) : -1f;
				// Colliders other than boxes are found by sampling the segment about every 0.01
				// units. An edge with no edgeRadius is almost never hit, and the hit point is only
				// as exact as the spacing, where Unity computes exact hits.
				for (int i = 0; !(c is BoxCollider2D) && i <= samples; i++)
					if (c.OverlapPoint(start + (end - start) * ((float)i / samples))) { t = (float)i / samples; break; }
				if (t >= 0f) hits.Add(new RaycastHit2D { collider = c, point = start + (end - start) * t, distance = t * length });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>Where along start..end (0..1) the segment enters the box, or -1.</summary>
		static float Entry(Bounds b, Vector2 p, Vector2 q)
		{
			float lo = 0f, hi = 1f;
			float[] from = { p.x, p.y }, d = { q.x - p.x, q.y - p.y }, min = { b.min.x, b.min.y }, max = { b.max.x, b.max.y };
			for (int axis = 0; axis < 2; axis++)
			{
				if (Math.Abs(d[axis]) < 1e-7f)
				{
					if (from[axis] < min[axis] || from[axis] > max[axis]) return -1f;
					continue;
				}
				float t1 = (min[axis] - from[axis]) / d[axis], t2 = (max[axis] - from[axis]) / d[axis];
				lo = Math.Max(lo, Math.Min(t1, t2));
				hi = Math.Min(hi, Math.Max(t1, t2));
				if (lo > hi) return -1f;
			}
			return lo;
		}

		/// <summary>Moves each body's circle by its velocity and bounces it off boxes and edges.</summary>
		internal static void Step(float dt)
		{
			// Circles are left out as obstacles, so two bodies never collide with each other as
			// they would in Unity.
			Collider2D[] colliders = Engine.All<Collider2D>().Where(c => !(c is CircleCollider2D)).ToArray();
			foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
			{
				CircleCollider2D circle = body.GetComponent<CircleCollider2D>();
				if (circle == null || !circle.enabled) continue;
				float r = circle.radius * circle.Scale;
				float dist = body.velocity.magnitude * dt;
				int steps = Math.Max(1, (int)Math.Ceiling(dist / Math.Max(1e-3f, r * 0.5f)));
				HashSet<Collider2D> now = new HashSet<Collider2D>();
				for (int s = 0; s < steps; s++)
				{
					body.transform.position += (Vector3)(body.velocity * (dt / steps));
					foreach (Collider2D c in colliders)
					{
						if (c.gameObject == body.gameObject || !c.enabled) continue;
						Vector2 center = body.transform.position;
						Vector2 q = c.Closest(center, out float extra);
						Vector2 d = center - q;
						float reach = r + extra;
						if (d.magnitude >= reach) continue;
						Vector2 n = d.magnitude > 1e-5f ? d.normalized : -body.velocity.normalized;
						Vector3 pos = body.transform.position;
						Vector2 pushed = q + n * reach;
						body.transform.position = new Vector3(pushed.x, pushed.y, pos.z);
						float dot = Vector2.Dot(body.velocity, n);
						// The velocity is mirrored in full and no gravity is applied, where Unity
						// defaults to no bounce and a gravity scale of 1.
						if (dot < 0f) body.velocity -= n * (2f * dot);
						now.Add(c);
					}
				}
				foreach (Collider2D c in now)
				{
					// A collider disabled by an earlier contact's message collides with nothing.
					if (body.touching.Contains(c) || !c.enabled) continue;
					c.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = body.gameObject });
					body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = c.gameObject });
				}
				body.touching.Clear();
				body.touching.UnionWith(now);
			}
		}
	}
}
