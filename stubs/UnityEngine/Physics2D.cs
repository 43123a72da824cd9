// Stand-in for the Unity engine (headless): plain 2D physics. Collider2D shapes are axis-aligned boxes and circles,
// Rigidbody2Ds move by velocity, forces and gravity in Physics2D.Step, a dynamic body stops against a non-trigger collider that it meets (no bounce,
// friction or rotation), and trigger/collision messages are sent when shapes start, keep or stop overlapping: to each collider's object and to the
// object of the Rigidbody2D it is attached to; a pair with no Rigidbody2D on either side sends nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1 }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		/// <summary>
		/// Internal here, so code outside the engine cannot read a hit's distance. In Unity,
		/// RaycastHit2D exposes distance publicly, along with normal and fraction, which this
		/// struct lacks.
		/// </summary>
		internal float distance;
	}

	public class Collision2D
	{
		/// <summary>
		/// Both are internal fields here, so game code cannot read them. Unity's Collision2D
		/// exposes collider and otherCollider publicly, along with contacts and relativeVelocity.
		/// As in Unity, collider is the other object's collider and otherCollider is the receiver's
		/// own.
		/// </summary>
		internal Collider2D collider, otherCollider;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		// The shape in world space: a box (center, half size) or, when radius >= 0, a circle.
		internal virtual void Shape(out Vector2 center, out Vector2 half, out float radius)
		{
			center = transform.TransformPoint(offset); half = Vector2.zero; radius = -1f;
		}

		public Bounds bounds
		{
			get
			{
				Shape(out Vector2 c, out Vector2 h, out float r);
				if (r >= 0f) h = new Vector2(r, r);
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f));
			}
		}

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			a.Shape(out Vector2 ca, out Vector2 ha, out float ra);
			b.Shape(out Vector2 cb, out Vector2 hb, out float rb);
			if (ra >= 0f && rb >= 0f) return (ca - cb).sqrMagnitude < (ra + rb) * (ra + rb);
			if (ra >= 0f) return BoxCircle(cb, hb, ca, ra);
			if (rb >= 0f) return BoxCircle(ca, ha, cb, rb);
			return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
		}

		internal static bool BoxCircle(Vector2 c, Vector2 h, Vector2 p, float r)
		{
			Vector2 q = new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
			return (q - p).sqrMagnitude <= r * r;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override void Shape(out Vector2 center, out Vector2 half, out float radius)
		{
			Vector3 s = transform.lossyScale;
			center = transform.TransformPoint(offset);
			// Only the scale enters the half size, and the transform's rotation is ignored. A
			// turned box therefore stays axis-aligned in world space, unlike Unity, where a
			// BoxCollider2D turns with its object.
			half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f;
			radius = -1f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override void Shape(out Vector2 center, out Vector2 half, out float r)
		{
			Vector3 s = transform.lossyScale;
			center = transform.TransformPoint(offset); half = Vector2.zero;
			r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	// Tested as the bounding box of its paths' points.
	public class PolygonCollider2D : Collider2D
	{
		Vector2[][] paths = new Vector2[0][];

		public void SetPath(int index, Vector2[] points)
		{
			Vector2[][] p = new Vector2[Math.Max(paths.Length, index + 1)][];
			Array.Copy(paths, p, paths.Length);
			p[index] = (Vector2[])points.Clone();
			paths = p;
		}

		internal override void Shape(out Vector2 center, out Vector2 half, out float radius)
		{
			base.Shape(out center, out half, out radius);
			bool any = false;
			Vector2 lo = center, hi = center;
			foreach (Vector2[] path in paths)
				foreach (Vector2 point in path ?? new Vector2[0])
				{
					Vector2 w = transform.TransformPoint(point + offset);
					if (!any) { lo = hi = w; any = true; }
					lo = new Vector2(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y)); hi = new Vector2(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y));
				}
			center = (lo + hi) * 0.5f; half = (hi - lo) * 0.5f;
		}
	}

	public class Rigidbody2D : Component
	{
		float rot;
		Vector2 force;
		float torque;
		Vector2? movePosition;
		float? moveRotation;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;
		public bool fixedAngle { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}

		// Degrees, not wrapped (as Unity); follows the transform when something else turned it.
		public float rotation
		{
			get { float z = transform.eulerAngles.z; if (Math.Abs(Mathf.DeltaAngle(z, rot)) > 1e-3f) rot = z; return rot; }
			set { rot = value; Vector3 e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; }
		}

		public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}

		// The body's inertia is taken as its mass.
		public void AddTorque(float t) => AddTorque(t, ForceMode2D.Force);
		public void AddTorque(float t, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) angularVelocity += t / mass;
			else torque += t;
		}

		public void MovePosition(Vector2 p) => movePosition = p;
		public void MoveRotation(float angle) => moveRotation = angle;

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity = (velocity + (Physics2D.gravity * gravityScale + force / mass) * dt) * (1f / (1f + dt * drag));
				angularVelocity = (angularVelocity + torque / mass * dt) * (1f / (1f + dt * angularDrag));
			}
			force = Vector2.zero; torque = 0f;
			// A kinematic body moves only by MovePosition and MoveRotation here: a velocity or
			// angularVelocity set on it never changes its position or rotation. In Unity, a
			// kinematic Rigidbody2D still moves by its velocity.
			if (movePosition.HasValue) { position = movePosition.Value; movePosition = null; }
			else if (!isKinematic && velocity != Vector2.zero) position += velocity * dt;
			if (moveRotation.HasValue) { rotation = moveRotation.Value; moveRotation = null; }
			else if (!isKinematic && !fixedAngle && angularVelocity != 0f) rotation += angularVelocity * dt;
		}
	}

	public static class Physics2D
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		/// <summary>
		/// Fixed and internal here, so scripts cannot read or change 2D gravity. In Unity,
		/// Physics2D.gravity is a public settable property. Physics.gravity above plays no part in
		/// this 2D step.
		/// </summary>
		internal static readonly Vector2 gravity = new Vector2(0f, -9.81f);
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		// The same pairs in the order they were found, so that the messages go out in an order that repeats from run to run.
		static List<(Collider2D, Collider2D)> contactOrder = new List<(Collider2D, Collider2D)>();

		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		static bool CircleHits(Collider2D c, Vector2 p, float r)
		{
			c.Shape(out Vector2 center, out Vector2 half, out float cr);
			return cr >= 0f ? (center - p).sqrMagnitude < (cr + r) * (cr + r) : Collider2D.BoxCircle(center, half, p, r);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D c in Colliders(layerMask)) if (CircleHits(c, point, radius)) hits.Add(c);
			return hits.ToArray();
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
		{
			int n = 0;
			foreach (Collider2D c in Colliders(layerMask)) if (n < results.Length && CircleHits(c, point, radius)) results[n++] = c;
			return n;
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
		{
			Vector2 c = (pointA + pointB) * 0.5f, h = new Vector2(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y)) * 0.5f;
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D col in Colliders(layerMask))
			{
				col.Shape(out Vector2 cc, out Vector2 ch, out float r);
				if (r >= 0f ? Collider2D.BoxCircle(c, h, cc, r) : Math.Abs(c.x - cc.x) <= h.x + ch.x && Math.Abs(c.y - cc.y) <= h.y + ch.y) hits.Add(col);
			}
			return hits.ToArray();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				c.Shape(out Vector2 center, out Vector2 half, out float r);
				float t = r >= 0f ? RayCircle(origin, d, center, r) : RayBox(origin, d, center, half);
				if (t <= distance) hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// Distance along the ray to the shape (0 when the origin is inside), +infinity when missed.
		static float RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			for (int i = 0; i < 2; i++)
			{
				float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = (i == 0 ? c.x - h.x : c.y - h.y), hi = (i == 0 ? c.x + h.x : c.y + h.y);
				if (Math.Abs(di) < 1e-12f) { if (oi < lo || oi > hi) return float.PositiveInfinity; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin <= tmax ? tmin : float.PositiveInfinity;
		}

		static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
		{
			Vector2 m = o - c;
			float b = m.x * d.x + m.y * d.y, k = m.sqrMagnitude - r * r;
			if (k <= 0f) return 0f;
			float disc = b * b - k;
			if (b > 0f || disc < 0f) return float.PositiveInfinity;
			return -b - (float)Math.Sqrt(disc);
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
				if (rb.simulated && rb.gameObject.activeInHierarchy) rb.Step(dt);

			List<Collider2D> all = new List<Collider2D>(Colliders(~0));
			HashSet<(Collider2D, Collider2D)> stopped = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in all)
			{
				Rigidbody2D body = a.GetComponentInParent<Rigidbody2D>();
				if (a.isTrigger || body == null || body.isKinematic || !body.simulated) continue;
				foreach (Collider2D b in all)
					if (!b.isTrigger && b.gameObject != a.gameObject && b.GetComponentInParent<Rigidbody2D>() != body && Collider2D.Overlap(a, b))
					{
						StopAgainst(body, a, b);
						stopped.Add((a, b)); stopped.Add((b, a));
					}
			}

			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> nowOrder = new List<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !(stopped.Contains((a, b)) || Collider2D.Overlap(a, b))) continue;
					Rigidbody2D ra = a.GetComponentInParent<Rigidbody2D>(), rb = b.GetComponentInParent<Rigidbody2D>();
					if (ra != null && ra == rb) continue;
					(Collider2D, Collider2D) key = contacts.Contains((b, a)) ? (b, a) : (a, b);
					if (now.Add(key)) nowOrder.Add(key);
					if (!contacts.Contains(key)) entered.Add(key);
				}
			List<(Collider2D, Collider2D)> exited = new List<(Collider2D, Collider2D)>();
			foreach ((Collider2D, Collider2D) key in contactOrder) if (!now.Contains(key)) exited.Add(key);
			List<(Collider2D, Collider2D)> stayed = nowOrder.FindAll(contacts.Contains);
			contacts = now;
			contactOrder = nowOrder;

			foreach ((Collider2D a, Collider2D b) in entered) Send(a, b, "OnTriggerEnter2D", "OnCollisionEnter2D");
			// Passing null as the collision message means a touching non-trigger pair gets no stay
			// message. OnCollisionStay2D is never sent here, unlike Unity, which sends it each
			// step while two colliders keep touching.
			foreach ((Collider2D a, Collider2D b) in stayed) Send(a, b, "OnTriggerStay2D", null);
			foreach ((Collider2D a, Collider2D b) in exited) Send(a, b, "OnTriggerExit2D", "OnCollisionExit2D");
		}

		/// <summary>Pushes the body's collider out of the other along the shorter way and drops its velocity into it.</summary>
		static void StopAgainst(Rigidbody2D body, Collider2D a, Collider2D b)
		{
			Bounds ba = a.bounds, bb = b.bounds;
			float dx = ba.center.x < bb.center.x ? bb.min.x - ba.max.x : bb.max.x - ba.min.x;
			float dy = ba.center.y < bb.center.y ? bb.min.y - ba.max.y : bb.max.y - ba.min.y;
			Vector2 v = body.velocity;
			if (Math.Abs(dy) <= Math.Abs(dx))
			{
				body.position += new Vector2(0f, dy);
				if (v.y * dy < 0f) v.y = 0f;
			}
			else
			{
				body.position += new Vector2(dx, 0f);
				if (v.x * dx < 0f) v.x = 0f;
			}
			body.velocity = v;
		}

		static void Send(Collider2D a, Collider2D b, string trigger, string collision)
		{
			bool isTrigger = a.isTrigger || b.isTrigger;
			if (!isTrigger && collision == null) return;
			if (a == null || b == null || (a.GetComponentInParent<Rigidbody2D>() == null && b.GetComponentInParent<Rigidbody2D>() == null)) return;
			foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
			{
				if (self == null || other == null || !self.gameObject.activeInHierarchy) continue;
				object arg = isTrigger ? other : new Collision2D { collider = other, otherCollider = self };
				Rigidbody2D body = self.GetComponentInParent<Rigidbody2D>();
				self.gameObject.SendMessage(isTrigger ? trigger : collision, arg, SendMessageOptions.DontRequireReceiver);
				if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy)
					body.gameObject.SendMessage(isTrigger ? trigger : collision, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void Reset() { contacts.Clear(); contactOrder.Clear(); }
	}
}
