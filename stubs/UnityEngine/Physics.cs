// Stand-in for the game engine's 2D physics, boxes only: gravity, forces, landing on top of solid
// boxes, trigger enter and exit, and line casts against layers. No rotation, friction or joints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		bool kinematic;

		/// <summary>Out of the physics' control: gravity and landing leave it, and it stops when made so.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set { if (value) velocity = new Vector2(); kinematic = value; }
		}
		public float mass = 1;
		public float gravityScale = 1;

		/// <summary>A force for one physics step.</summary>
		public void AddForce(Vector2 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual Bounds worldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;

		internal override Bounds worldBounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y),
					new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y)));
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		/// <summary>The project's layer names, by number; the host names its own.</summary>
		public static readonly string[] names = new string[32];

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { gravity = new Vector2(0, -9.81f); touching.Clear(); }

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		static List<Collider2D> LiveColliders()
		{
			return PlayerLoop.Components().OfType<Collider2D>().Where(PlayerLoop.Live).ToList();
		}

		/// <summary>Moves the bodies, lands them on solid boxes and sends trigger enter and exit.</summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			var colliders = LiveColliders();
			foreach (var rb in PlayerLoop.Components().OfType<Rigidbody2D>().Where(PlayerLoop.Live).ToList())
			{
				if (!rb.isKinematic) rb.velocity = rb.velocity + gravity * (rb.gravityScale * dt);
				rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
				if (!rb.isKinematic) Land(rb, colliders, rb.velocity.y * dt);
			}

			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (var a in colliders)
			{
				var body = a.attachedRigidbody;
				if (body == null) continue;
				foreach (var b in colliders)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger) || b.attachedRigidbody == body) continue;
					if (!Overlap(a.worldBounds, b.worldBounds)) continue;
					now.Add(a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a));
				}
			}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter2D");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
				if (!pair.Item1.destroyed && !pair.Item2.destroyed) Tell(pair, "OnTriggerExit2D");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Tell((Collider2D, Collider2D) pair, string message)
		{
			pair.Item1.gameObject.SendMessage(message, pair.Item2);
			pair.Item2.gameObject.SendMessage(message, pair.Item1);
		}

		/// <summary>A body whose solid box crossed the top of a solid box this step stands on it.</summary>
		static void Land(Rigidbody2D rb, List<Collider2D> colliders, float dy)
		{
			foreach (var own in colliders.Where(c => !c.isTrigger && c.gameObject == rb.gameObject))
			{
				Bounds mine = own.worldBounds;
				float bottom = mine.min.y, before = bottom - dy, best = float.NaN;
				foreach (var other in colliders)
				{
					if (other.isTrigger || other.attachedRigidbody != null) continue;
					Bounds b = other.worldBounds;
					if (mine.min.x >= b.max.x || b.min.x >= mine.max.x) continue;
					if (before >= b.max.y - 0.05f && bottom < b.max.y && !(best >= b.max.y)) best = b.max.y;
				}
				if (float.IsNaN(best)) continue;
				rb.transform.position = rb.transform.position + new Vector3(0, best - bottom);
				if (rb.velocity.y < 0) rb.velocity = new Vector2(rb.velocity.x, 0);
				return;
			}
		}

		/// <summary>The nearest box on the mask's layers that the segment from start to end crosses.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			var hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (var c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.worldBounds;
				float t0 = 0, t1 = 1;
				if (!Clip(start.x, end.x - start.x, b.min.x, b.max.x, ref t0, ref t1)) continue;
				if (!Clip(start.y, end.y - start.y, b.min.y, b.max.y, ref t0, ref t1)) continue;
				if (t0 < nearest) { nearest = t0; hit.collider = c; hit.point = start + (end - start) * t0; }
			}
			return hit;
		}

		static bool Clip(float from, float delta, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(delta) < 1e-6f) return from >= min && from <= max;
			float a = (min - from) / delta, b = (max - from) / delta;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
	}
}
