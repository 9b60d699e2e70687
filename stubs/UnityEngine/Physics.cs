// Stand-in of the engine's physics, plain: box, sphere and capsule colliders and the character
// controller are shapes in world space, read from their transforms when asked. Raycasts return
// the nearest hit on the masked layers; each fixed step moves rigidbodies (gravity, drag, forces),
// pushes them out of solid colliders with their velocity reflected (two moving bodies trade
// momentum), and sends OnTriggerEnter, OnTriggerStay, OnTriggerExit and OnCollisionEnter for
// overlaps that begin, go on and end.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the engine's physics names, enum values and call shapes, but moves bodies by position
	/// alone and resolves contacts by pushing shapes apart, so timing, bounces and messages differ
	/// from the engine where noted below.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	// a collider's shape in world space: a segment swept by a radius, or an oriented box
	internal struct Shape
	{
		public bool bBox;
		public Vector3 a, b, center, half;
		public Quaternion rot;
		public float radius;
	}

	public class Collider : Component
	{
		bool bEnabled = true;
		public bool enabled { get { return bEnabled; } set { bEnabled = value; } }
		public bool isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.gameObject.rigidbody; if (r != null) return r; } return null; }
		}
		internal virtual Shape GetShape() { return new Shape(); }
		internal bool Live { get { return bEnabled && !bDestroyed && gameObject.active && !gameObject.bTemplate; } }
		protected float MaxScale(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			Collider o = (Collider)src;
			bEnabled = o.bEnabled; isTrigger = o.isTrigger; center = o.center;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Shape GetShape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape { bBox = true, center = transform.TransformPoint(center), rot = transform.rotation, half = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) * 0.5f };
		}
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); size = ((BoxCollider)src).size; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Shape GetShape()
		{
			Vector3 c = transform.TransformPoint(center);
			return new Shape { a = c, b = c, radius = radius * MaxScale(transform.lossyScale) };
		}
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); radius = ((SphereCollider)src).radius; }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Shape GetShape() { return Capsule(transform, center, radius, height, direction); }
		internal static Shape Capsule(Transform t, Vector3 center, float radius, float height, int direction)
		{
			Vector3 axis = Vector3.zero; axis[direction] = 1;
			Vector3 s = t.lossyScale;
			float r = radius * Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
			float h = Math.Max(0, height * Math.Abs(s[direction]) * 0.5f - r);
			Vector3 c = t.TransformPoint(center), d = t.rotation * axis * h;
			return new Shape { a = c - d, b = c + d, radius = r };
		}
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			CapsuleCollider o = (CapsuleCollider)src;
			radius = o.radius; height = o.height; direction = o.direction;
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f;
		internal override Shape GetShape() { return CapsuleCollider.Capsule(transform, center, radius, height, 1); }

		// moves, then is pushed out of the solid colliders it went into
		public CollisionFlags Move(Vector3 motion)
		{
			// Unlike the engine's controller, which sweeps its capsule, climbs steps and slopes
			// and calls OnControllerColliderHit, this one jumps by the whole motion and is then
			// pushed out, so a large motion can pass through thin colliders and no hit message is
			// sent.
			transform.position += motion;
			CollisionFlags flags = CollisionFlags.None;
			foreach (Collider other in Physics.Colliders())
			{
				if (other == this || other.isTrigger || other.transform.IsChildOf(transform) || Physics.Ignored(gameObject.layer, other.gameObject.layer)) continue;
				Vector3 n; float depth;
				if (!Physics.Overlap(GetShape(), other.GetShape(), out n, out depth)) continue;
				transform.position += n * depth;
				flags |= n.y > 0.7f ? CollisionFlags.Below : n.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
			}
			return flags;
		}
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			CharacterController o = (CharacterController)src;
			radius = o.radius; height = o.height;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f, drag, sleepVelocity = 0.14f;
		/// <summary>
		/// freezeRotation is stored and copied but changes nothing here, since no body is ever
		/// rotated.
		/// </summary>
		public bool useGravity = true, isKinematic, freezeRotation;
		bool bSleeping;
		Vector3 vForce;
		public void AddForce(Vector3 force, ForceMode mode)
		{
			bSleeping = false;
			switch (mode)
			{
				case ForceMode.Force: vForce += force / mass; break;
				case ForceMode.Acceleration: vForce += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		/// <summary>
		/// The engine treats a radius of zero as reaching any distance; here a body farther than
		/// the radius, or any body off the point when the radius is zero, gets no force.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if (dist > explosionRadius) return;
			Vector3 dir = dist < 1e-4f ? Vector3.up : d / dist;
			AddForce(dir * explosionForce * (1f - dist / explosionRadius), ForceMode.Force);
		}
		/// <summary>
		/// The engine moves the body to this position during the next physics step; here the
		/// transform is set at once.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void Sleep() { bSleeping = true; velocity = Vector3.zero; }
		public bool IsSleeping() { return bSleeping; }
		internal void WakeUp() { bSleeping = false; iSlowSteps = 0; }

		internal void Integrate(float dt)
		{
			if (isKinematic || bSleeping) { vForce = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += vForce * dt;
			vForce = Vector3.zero;
			velocity *= 1f / (1f + drag * dt);
			transform.position += velocity * dt;
		}
		internal void CheckSleep()
		{
			if (isKinematic || bSleeping) return;
			if (velocity.magnitude < sleepVelocity) { if (++iSlowSteps > 5) Sleep(); }
			else iSlowSteps = 0;
		}
		int iSlowSteps;
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			Rigidbody o = (Rigidbody)src;
			velocity = o.velocity; mass = o.mass; drag = o.drag; sleepVelocity = o.sleepVelocity;
			useGravity = o.useGravity; isKinematic = o.isKinematic; freezeRotation = o.freezeRotation;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<int> ignored = new HashSet<int>();
		static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int k = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) ignored.Add(k); else ignored.Remove(k);
		}
		internal static bool Ignored(int layer1, int layer2) { return ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }

		internal static List<Collider> Colliders()
		{
			List<Collider> l = new List<Collider>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.bActive) foreach (Component c in go.components) if (c is Collider && ((Collider)c).Live) l.Add((Collider)c);
			return l;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool bHit = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				// A ray starting inside a collider reports it at distance zero, where the engine's
				// raycast does not detect that collider at all.
				if (RayShape(ray, c.GetShape(), distance, out h) && (!bHit || h.distance < hitInfo.distance))
				{
					h.collider = c;
					hitInfo = h;
					bHit = true;
				}
			}
			return bHit;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -5); }

		static bool RayShape(Ray ray, Shape s, float maxDist, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (s.bBox)
			{
				Quaternion inv = Quaternion.Inverse(s.rot);
				Vector3 o = inv * (ray.origin - s.center), d = inv * ray.direction;
				float tMin = 0, tMax = maxDist; int axis = -1; float sign = 0;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > s.half[i]) return false; continue; }
					float t1 = (-s.half[i] - o[i]) / d[i], t2 = (s.half[i] - o[i]) / d[i];
					float sg = -1;
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sg = 1; }
					if (t1 > tMin) { tMin = t1; axis = i; sign = sg; }
					if (t2 < tMax) tMax = t2;
					if (tMin > tMax) return false;
				}
				Vector3 n = Vector3.zero;
				if (axis >= 0) n[axis] = sign; else n = -d;
				hit.distance = tMin; hit.point = ray.GetPoint(tMin); hit.normal = (s.rot * n).normalized;
				return true;
			}
			// segment swept by a radius: the sphere around the segment's point nearest the ray
			Vector3 p, q;
			ClosestSegments(ray.origin, ray.origin + ray.direction * maxDist, s.a, s.b, out p, out q);
			Vector3 oc = ray.origin - q;
			float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - s.radius * s.radius;
			float disc = bq * bq - cq;
			if (disc < 0) return false;
			float t = -bq - (float)Math.Sqrt(disc);
			if (t < 0) t = cq <= 0 ? 0 : -1;
			if (t < 0 || t > maxDist) return false;
			hit.distance = t; hit.point = ray.GetPoint(t); hit.normal = (hit.point - q).normalized;
			return true;
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			return l < 1e-10f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}
		static void ClosestSegments(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
			if (a < 1e-10f && e < 1e-10f) { c1 = p1; c2 = p2; return; }
			if (a < 1e-10f) { s = 0; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-10f) { t = 0; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-10f ? Mathf.Clamp01((b * f - c * e) / den) : 0;
					t = (b * s + f) / e;
					if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
					else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s; c2 = p2 + d2 * t;
		}
		static Vector3 ClampToBox(Shape box, Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(box.rot) * (p - box.center);
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], -box.half[i], box.half[i]);
			return box.center + box.rot * l;
		}

		// whether two shapes overlap; n points from b to a, depth is how far a must move along n
		internal static bool Overlap(Shape a, Shape b, out Vector3 n, out float depth)
		{
			n = Vector3.up; depth = 0;
			if (a.bBox && b.bBox) return BoxBox(a, b, out n, out depth);
			if (a.bBox) { bool r = Overlap(b, a, out n, out depth); n = -n; return r; }
			if (!b.bBox)
			{
				Vector3 p, q;
				ClosestSegments(a.a, a.b, b.a, b.b, out p, out q);
				float d = (p - q).magnitude;
				if (d >= a.radius + b.radius) return false;
				n = d > 1e-5f ? (p - q) / d : Vector3.up;
				depth = a.radius + b.radius - d;
				return true;
			}
			Vector3 pa = ClosestOnSegment(a.a, a.b, b.center), qb = ClampToBox(b, pa);
			pa = ClosestOnSegment(a.a, a.b, qb); qb = ClampToBox(b, pa);
			float dist = (pa - qb).magnitude;
			if (dist >= a.radius) return false;
			if (dist > 1e-5f) { n = (pa - qb) / dist; depth = a.radius - dist; return true; }
			// the segment's point is inside the box: out through the nearest face
			Vector3 l = Quaternion.Inverse(b.rot) * (pa - b.center);
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float pen = b.half[i] - Math.Abs(l[i]);
				if (pen < best) { best = pen; Vector3 ax = Vector3.zero; ax[i] = l[i] < 0 ? -1 : 1; n = b.rot * ax; }
			}
			depth = best + a.radius;
			return true;
		}

		static bool BoxBox(Shape a, Shape b, out Vector3 n, out float depth)
		{
			n = Vector3.up; depth = float.MaxValue;
			Vector3[] ua = { a.rot * Vector3.right, a.rot * Vector3.up, a.rot * Vector3.forward };
			Vector3[] ub = { b.rot * Vector3.right, b.rot * Vector3.up, b.rot * Vector3.forward };
			List<Vector3> axes = new List<Vector3>(ua);
			axes.AddRange(ub);
			foreach (Vector3 x in ua) foreach (Vector3 y in ub) { Vector3 c = Vector3.Cross(x, y); if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized); }
			Vector3 t = a.center - b.center;
			foreach (Vector3 ax in axes)
			{
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++) { ra += a.half[i] * Math.Abs(Vector3.Dot(ua[i], ax)); rb += b.half[i] * Math.Abs(Vector3.Dot(ub[i], ax)); }
				float dist = Vector3.Dot(t, ax), pen = ra + rb - Math.Abs(dist);
				if (pen <= 0) return false;
				if (pen < depth) { depth = pen; n = dist < 0 ? -ax : ax; }
			}
			return true;
		}

		/// <summary>
		/// Only enabled scripts get the message here, while the engine also sends trigger and
		/// collision messages to disabled scripts.
		/// </summary>
		static void Send(Component c, string message, object arg)
		{
			foreach (Component s in c.gameObject.components.ToArray())
				if (s is MonoBehaviour && !s.bDestroyed && ((MonoBehaviour)s).enabled) Engine.Call(s, message, arg);
		}

		// one fixed step
		internal static void Step(float dt)
		{
			// Only OnTriggerEnter, OnTriggerStay, OnTriggerExit and OnCollisionEnter are sent; the
			// engine's OnCollisionStay and OnCollisionExit never are.
			List<Collider> cols = Colliders();
			// each body once, however many colliders it holds
			HashSet<Rigidbody> bodies = new HashSet<Rigidbody>();
			foreach (Collider c in cols) if (c.attachedRigidbody != null) bodies.Add(c.attachedRigidbody);
			foreach (Rigidbody r in bodies) r.Integrate(dt);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<Action> events = new List<Action>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra != null && ra == rb) || Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
					Vector3 n; float depth;
					if (!Overlap(a.GetShape(), b.GetShape(), out n, out depth)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					bool bNew = !contacts.Contains(pair);
					// The engine raises trigger messages only when one of the two has a rigidbody;
					// here any overlapping pair with a trigger does, even two static colliders.
					if (a.isTrigger || b.isTrigger)
					{
						string msg = bNew ? "OnTriggerEnter" : "OnTriggerStay";
						events.Add(() => { Send(a, msg, b); Send(b, msg, a); });
						continue;
					}
					bool bDynA = ra != null && !ra.isKinematic, bDynB = rb != null && !rb.isKinematic;
					if (!bDynA && !bDynB) continue;
					Resolve(ra, bDynA, rb, bDynB, n, depth);
					if (bNew)
					{
						Vector3 point = a.transform.position - n * (depth * 0.5f);
						events.Add(() =>
						{
							Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = n } } });
							Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
						});
					}
				}
			foreach (KeyValuePair<Collider, Collider> old in contacts)
				if (!now.Contains(old) && (old.Key.isTrigger || old.Value.isTrigger))
				{
					Collider a = old.Key, b = old.Value;
					events.Add(() => { if (a) Send(a, "OnTriggerExit", b); if (b) Send(b, "OnTriggerExit", a); });
				}
			contacts = now;
			foreach (Rigidbody r in bodies) r.CheckSleep();
			foreach (Action e in events) e();
		}

		// pushes the moving bodies apart; one that meets a still collider has its velocity
		// reflected along the normal (a slow approach comes to rest instead)
		static void Resolve(Rigidbody ra, bool bDynA, Rigidbody rb, bool bDynB, Vector3 n, float depth)
		{
			float share = bDynA && bDynB ? 0.5f : 1f;
			if (bDynA) { ra.transform.position += n * depth * share; if (!bDynB) Reflect(ra, n); }
			if (bDynB) { rb.transform.position -= n * depth * share; if (!bDynA) Reflect(rb, -n); }
			if (bDynA && bDynB) Exchange(ra, rb, n);
		}
		// two moving bodies trade momentum along the normal by their masses, bouncing as a
		// reflection does; a sleeping one wakes
		static void Exchange(Rigidbody ra, Rigidbody rb, Vector3 n)
		{
			float vn = Vector3.Dot(ra.velocity - rb.velocity, n);
			if (vn >= 0) return;
			float j = -vn * (vn < -1f ? 2f : 1f) / (1f / ra.mass + 1f / rb.mass);
			ra.velocity += n * (j / ra.mass);
			rb.velocity -= n * (j / rb.mass);
			ra.WakeUp();
			rb.WakeUp();
		}
		static void Reflect(Rigidbody r, Vector3 n)
		{
			float vn = Vector3.Dot(r.velocity, n);
			if (vn >= 0) return;
			// With the engine's default material a body does not bounce; here an approach faster
			// than 1 unit per second is mirrored at full speed, and only a slower one is stopped
			// along the normal.
			r.velocity -= n * vn * (vn < -1f ? 2f : 1f);
		}
	}
}
