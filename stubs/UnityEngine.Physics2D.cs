// Stand-in for the Unity engine (not Unity's code): plain 2D physics. Colliders are boxes;
// each fixed step a body moves by its velocity, with gravity, stops on the top of a solid
// collider below it and against the side of a solid box without a body; trigger overlaps send
// OnTriggerEnter2D/OnTriggerExit2D; Raycast tests the boxes on the layer mask. Nothing more.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		internal Vector2 force;

		/// <summary>
		/// There is no mass, so Force mode adds force × dt to the velocity as if the mass were 1,
		/// and Impulse adds the vector directly. Unity divides both by the body's mass.
		/// </summary>
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += f;
			else force += f;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal virtual void Local(out Vector2 lo, out Vector2 hi) { lo = hi = Vector2.zero; }

		internal void Box(out Vector2 lo, out Vector2 hi)
		{
			Local(out lo, out hi);
			// The box is shifted by the object's position only. Unlike Unity, neither scale nor
			// rotation changes its size or angle.
			Vector2 p = (Vector2)transform.position + offset;
			lo += p; hi += p;
		}

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (var t = transform; t is not null; t = t.parentT)
				{
					var rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb is not null) return rb;
				}
				return null;
			}
		}

		internal bool Live => on && !destroyed && go.activeInHierarchy && !go.IsAsset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override void Local(out Vector2 lo, out Vector2 hi) { lo = -size / 2; hi = size / 2; }
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
		public float distance;
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider is not null;
	}

	[Serializable]
	public struct LayerMask
	{
		int mask;
		public static implicit operator int(LayerMask m) => m.mask;
		public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static HashSet<(Collider2D a, Collider2D b)> pairs = new HashSet<(Collider2D, Collider2D)>();

		class Body { public Collider2D c; public Vector2 lo, hi; public Rigidbody2D rb; }

		static List<Body> LiveColliders()
		{
			var list = new List<Body>();
			foreach (var go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy && !go.IsAsset)
					foreach (var comp in go.components)
						if (comp is Collider2D c && c.Live)
						{
							c.Box(out var lo, out var hi);
							list.Add(new Body { c = c, lo = lo, hi = hi, rb = c.attachedRigidbody });
						}
			return list;
		}

		// Ray against the boxes of solid colliders whose object's layer is in the mask.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var best = new RaycastHit2D { distance = float.PositiveInfinity };
			var d = direction.normalized;
			if (d == Vector2.zero) return default;
			foreach (var b in LiveColliders())
			{
				// Trigger colliders are always skipped, while Unity's raycasts hit triggers when
				// Physics2D.queriesHitTriggers is on, as it is by default.
				if (b.c.isTrigger || (layerMask & (1 << b.c.gameObject.layer)) == 0) continue;
				float tmin = 0f, tmax = distance;
				if (!Slab(origin.x, d.x, b.lo.x, b.hi.x, ref tmin, ref tmax) || !Slab(origin.y, d.y, b.lo.y, b.hi.y, ref tmin, ref tmax)) continue;
				if (tmin < best.distance) best = new RaycastHit2D { collider = b.c, distance = tmin, point = origin + d * tmin };
			}
			return best.collider is null ? default : best;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-8f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			return tmin <= tmax;
		}

		// One fixed step: move bodies, land them on solid ground, then track trigger overlaps.
		internal static void Simulate(float dt)
		{
			var cols = LiveColliders();
			foreach (var go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.IsAsset) continue;
				var rb = go.GetComponent<Rigidbody2D>();
				if (rb is null) continue;
				var v = rb.velocity;
				if (!rb.isKinematic) v += (rb.force + gravity * rb.gravityScale) * dt;
				rb.force = Vector2.zero;
				if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
				if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
				var step = v * dt;
				if (!rb.isKinematic && (step.y < 0 || step.x != 0))
				{
					var own = cols.Where(b => b.rb == rb && !b.c.isTrigger).ToList();
					Vector2 pos = rb.transform.position;
					Vector2 lo = own.Count > 0 ? new Vector2(own.Min(b => b.lo.x), own.Min(b => b.lo.y)) : pos;
					Vector2 hi = own.Count > 0 ? new Vector2(own.Max(b => b.hi.x), own.Max(b => b.hi.y)) : pos;
					if (step.y < 0)
					{
						float top = float.NegativeInfinity;
						foreach (var g in cols)
							if (!g.c.isTrigger && g.rb != rb && (g.rb is null || g.rb.isKinematic)
								&& lo.x + step.x < g.hi.x && hi.x + step.x > g.lo.x && lo.y >= g.hi.y - 0.05f && lo.y + step.y < g.hi.y)
								top = Math.Max(top, g.hi.y);
						if (!float.IsNegativeInfinity(top)) { step.y = top - lo.y; v.y = 0; }
					}
					// a solid box without a body (a wall, a door) stops a body moving into its side
					foreach (var g in cols)
						if (step.x != 0 && !g.c.isTrigger && g.rb is null && lo.y + step.y < g.hi.y - 0.05f && hi.y + step.y > g.lo.y + 0.05f
							&& (step.x > 0 ? hi.x <= g.lo.x + 0.05f && hi.x + step.x > g.lo.x : lo.x >= g.hi.x - 0.05f && lo.x + step.x < g.hi.x))
						{
							step.x = step.x > 0 ? g.lo.x - hi.x : g.hi.x - lo.x;
							v.x = 0;
						}
				}
				rb.velocity = v;
				rb.transform.position += (Vector3)step;
			}
			Triggers(LiveColliders());
		}

		static void Triggers(List<Body> cols)
		{
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Body a = cols[i], b = cols[j];
					if (!a.c.isTrigger && !b.c.isTrigger) continue;
					if (a.c.go == b.c.go || (a.rb is null && b.rb is null) || (a.rb is not null && a.rb == b.rb)) continue;
					if (a.lo.x < b.hi.x && b.lo.x < a.hi.x && a.lo.y < b.hi.y && b.lo.y < a.hi.y) now.Add((a.c, b.c));
				}
			var old = pairs;
			pairs = now;
			// Only enter and exit are sent, while Unity also sends OnTriggerStay2D on each step an
			// overlap lasts.
			foreach (var p in now.Where(p => !old.Contains(p)).ToList()) { Tell(p.Item1, p.Item2, Engine.OnTriggerEnter2D); Tell(p.Item2, p.Item1, Engine.OnTriggerEnter2D); }
			foreach (var p in old.Where(p => !now.Contains(p)).ToList()) { Tell(p.Item1, p.Item2, Engine.OnTriggerExit2D); Tell(p.Item2, p.Item1, Engine.OnTriggerExit2D); }
		}

		// The message goes to the scripts on the collider's object and, if different, on its body's object.
		static void Tell(Collider2D self, Collider2D other, int message)
		{
			var targets = new List<GameObject> { self.go };
			var rb = self.attachedRigidbody;
			if (rb is not null && rb.go != self.go) targets.Add(rb.go);
			foreach (var go in targets)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Send(mb, message, other);
		}
	}
}
