// Stand-in for the engine's physics, written for this project from what the game's scripts call.
// Colliders are real shapes (oriented boxes, spheres, an upright box for a character controller);
// rays and sweeps are exact for them. There is no rotation, friction, bounce or mass: a rigidbody
// has mass 1, falls, and stops against what it meets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4,
		CollidedBelow = 4
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;

		/// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
					if (body) return body;
				}
				return null;
			}
		}

		/// <summary>The collider's world geometry as it stands now.</summary>
		internal abstract Shape Shape();

		internal bool Contains(Vector3 p) { return Shape().Contains(p); }

		/// <summary>The ray's first entry into this collider within distance; never when the collider holds the origin.</summary>
		internal bool Raycast(Vector3 origin, Vector3 direction, float distance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float t;
			Vector3 n;
			Vector3 d = direction.normalized;
			if (d == Vector3.zero || !Shape().Ray(origin, d, out t, out n) || t > distance) return false;
			hit.point = origin + d * t;
			hit.normal = n;
			hit.distance = t;
			hit.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Shape Shape()
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			return UnityEngine.Shape.Box(transform.TransformPoint(center), transform.rotation, s);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Shape Shape()
		{
			Vector3 s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return UnityEngine.Shape.Ball(transform.TransformPoint(center), radius * scale);
		}
	}

	/// <summary>An upright box, radius wide each way around its center and height tall, that moves only through Move.</summary>
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		public Vector3 center = Vector3.zero;
		public float stepOffset = 0.3f;
		public float skinWidth = 0.03f;
		Vector3 moveVelocity = Vector3.zero;
		Vector3 hitNormal;
		const float SlopeLimitCos = 0.7071f;

		/// <summary>The last move over the time it was made in.</summary>
		public Vector3 velocity { get { return moveVelocity; } }

		internal override Shape Shape()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
			return UnityEngine.Shape.Box(transform.TransformPoint(center), Quaternion.identity, new Vector3(r, height * Mathf.Abs(s.y) * 0.5f, r));
		}

		/// <summary>
		/// Lifts by the step offset, moves sideways sliding along what it meets, then moves down by
		/// the lift less the motion's own rise: so a ledge lower than the step is climbed, a higher
		/// one holds the move back, and a fall stops a skin width above the ground. A climb that
		/// lands on a slope steeper than 45 degrees is made again without the lift.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			var touched = new List<Collider>();
			CollisionFlags flags = Try(motion, stepOffset, touched);
			if ((flags & CollisionFlags.Below) != 0 && hitNormal.y < SlopeLimitCos && transform.position.y > start.y + Physics.Eps)
			{
				transform.position = start;
				touched.Clear();
				flags = Try(motion, 0, touched);
			}
			moveVelocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			foreach (Collider c in touched)
				if (c) Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit(c));
			return flags;
		}

		CollisionFlags Try(Vector3 motion, float step, List<Collider> touched)
		{
			CollisionFlags flags = CollisionFlags.None;
			Vector3 side = new Vector3(motion.x, 0, motion.z);
			float lift = side.sqrMagnitude > 0 && step > 0 ? Slide(Vector3.up * step, 1, CollisionFlags.None, ref flags, null).y : 0;
			Slide(side, 3, CollisionFlags.Sides, ref flags, touched);
			float down = motion.y - lift;
			hitNormal = Vector3.up;
			Slide(Vector3.up * down, 1, down < 0 ? CollisionFlags.Below : CollisionFlags.Above, ref flags, touched);
			return flags;
		}

		Vector3 Slide(Vector3 move, int tries, CollisionFlags flag, ref CollisionFlags flags, List<Collider> touched)
		{
			Vector3 moved = Vector3.zero;
			for (int i = 0; i < tries && move.sqrMagnitude > 1e-12f; i++)
			{
				Collider other;
				float t;
				Vector3 n;
				if (!Physics.Cast(this, Shape(), move, out other, out t, out n))
				{
					transform.position += move;
					moved += move;
					break;
				}
				float length = move.magnitude;
				Vector3 dir = move / length;
				// Stopping a skin width short along the surface normal, not along the move.
				float back = skinWidth / Mathf.Max(-Vector3.Dot(dir, n), 0.1f);
				// From a touching start this steps back out to the skin width.
				Vector3 step = dir * (t * length - back);
				transform.position += step;
				moved += step;
				flags |= flag;
				hitNormal = n;
				if (touched != null && !touched.Contains(other)) touched.Add(other);
				move -= step;
				if (flag == CollisionFlags.Sides)
				{
					// Sideways slides stay level, so a slope too steep to step onto is a wall.
					n.y = 0;
					if (n.sqrMagnitude < 1e-6f) break;
					n /= n.magnitude;
				}
				move -= n * Vector3.Dot(move, n);
			}
			return moved;
		}
	}

	public class ControllerColliderHit
	{
		Collider hit;

		internal ControllerColliderHit(Collider hit) { this.hit = hit; }

		public Collider collider { get { return hit; } }
		public Transform transform { get { return hit.transform; } }
	}

	/// <summary>What OnCollisionEnter receives; the scripts read none of it.</summary>
	public class Collision
	{
		internal Collider other;

		internal Collision(Collider other) { this.other = other; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		internal Vector3 force = Vector3.zero;
		internal bool sleeping;

		/// <summary>A force over the next physics step, on a mass of 1; it wakes a sleeping body.</summary>
		public void AddForce(Vector3 force)
		{
			if (isKinematic) return;
			this.force += force;
			sleeping = false;
		}

		public void Sleep()
		{
			velocity = Vector3.zero;
			force = Vector3.zero;
			sleeping = true;
		}
	}

	public static class Physics
	{
		internal const float Gravity = -9.81f;
		/// <summary>The engine's default mask: every layer but 2, "Ignore Raycast".</summary>
		internal const int DefaultRaycastLayers = ~(1 << 2);
		/// <summary>Shapes count as meeting only when one would go deeper than this into the other.</summary>
		internal const float Eps = 1e-4f;

		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		/// <summary>The nearest collider of an active scene object on the mask's layers along the ray; triggers count.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Live())
			{
				RaycastHit hit;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(origin, direction, distance, out hit)) continue;
				if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
				found = true;
			}
			return found;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
			{
				ignored.Add((collider1, collider2));
				ignored.Add((collider2, collider1));
			}
			else
			{
				ignored.Remove((collider1, collider2));
				ignored.Remove((collider2, collider1));
			}
		}

		/// <summary>The enabled colliders of the active scene objects.</summary>
		static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is Collider && c) list.Add((Collider)c);
			}
			return list;
		}

		static bool Under(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		/// <summary>
		/// Sweeps shape, the geometry of self, by move through the solid colliders that self does not
		/// ignore or hold as children: the first one met, the fraction t of the move at which it is
		/// touched, and its surface normal there, pointing back at self.
		/// </summary>
		internal static bool Cast(Collider self, Shape shape, Vector3 move, out Collider hit, out float t, out Vector3 normal)
		{
			hit = null;
			t = 2;
			normal = Vector3.zero;
			foreach (Collider c in Live())
			{
				if (c == self || c.isTrigger || ignored.Contains((self, c)) || Under(c.transform, self.transform)) continue;
				float ct;
				Vector3 cn;
				if (!UnityEngine.Shape.Sweep(shape, move, c.Shape(), out ct, out cn) || ct >= t) continue;
				hit = c;
				t = ct;
				normal = cn;
			}
			return hit != null;
		}

		/// <summary>
		/// One fixed step: each awake, non-kinematic rigidbody of an active object takes its forces and
		/// gravity, then moves, stopping and sliding against colliders; OnCollisionEnter goes to both
		/// objects when a body starts touching a collider.
		/// </summary>
		internal static void Step(float dt)
		{
			ignored.RemoveWhere(p => !p.Item1 || !p.Item2);
			var now = new HashSet<(Rigidbody, Collider)>();
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Rigidbody && c) bodies.Add((Rigidbody)c);
			var entered = new List<(Rigidbody, Collider, Collider)>();
			foreach (Rigidbody body in bodies)
			{
				if (!body || body.isKinematic || body.sleeping)
				{
					foreach (var pair in touching) if (pair.Item1 == body) now.Add(pair);
					continue;
				}
				body.velocity += body.force * dt;
				body.force = Vector3.zero;
				if (body.useGravity) body.velocity.y += Gravity * dt;
				Vector3 move = body.velocity * dt;
				Collider own = body.collider;
				for (int i = 0; i < 3 && move.sqrMagnitude > 1e-12f; i++)
				{
					Collider other;
					float t;
					Vector3 n;
					if (own == null || own.isTrigger || !Cast(own, own.Shape(), move, out other, out t, out n))
					{
						body.transform.position += move;
						break;
					}
					body.transform.position += move * t;
					if (now.Add((body, other)) && !touching.Contains((body, other))) entered.Add((body, own, other));
					body.velocity -= n * Mathf.Min(0, Vector3.Dot(body.velocity, n));
					move *= 1 - t;
					move -= n * Mathf.Min(0, Vector3.Dot(move, n));
				}
			}
			touching = now;
			foreach (var e in entered)
			{
				if (e.Item2 && e.Item3)
				{
					Engine.Send(e.Item1.gameObject, "OnCollisionEnter", new Collision(e.Item3));
					Engine.Send(e.Item3.gameObject, "OnCollisionEnter", new Collision(e.Item2));
				}
			}
		}
	}

	/// <summary>World geometry: an oriented box (center, three unit axes, half sizes) or a sphere (center, radius).</summary>
	internal sealed class Shape
	{
		internal Vector3 c;
		internal Vector3[] ax;
		internal float[] h;
		internal float r;

		bool sphere { get { return ax == null; } }

		internal static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			return new Shape
			{
				c = center,
				ax = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward },
				h = new[] { Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z) }
			};
		}

		internal static Shape Ball(Vector3 center, float radius) { return new Shape { c = center, r = Mathf.Abs(radius) }; }

		float Along(Vector3 p, int i) { return Vector3.Dot(p - c, ax[i]); }

		float Bound() { return sphere ? r : Mathf.Sqrt(h[0] * h[0] + h[1] * h[1] + h[2] * h[2]); }

		/// <summary>Half the box's length along a unit axis.</summary>
		float Extent(Vector3 axis)
		{
			return h[0] * Mathf.Abs(Vector3.Dot(ax[0], axis)) + h[1] * Mathf.Abs(Vector3.Dot(ax[1], axis)) + h[2] * Mathf.Abs(Vector3.Dot(ax[2], axis));
		}

		internal bool Contains(Vector3 p)
		{
			if (sphere) return (p - c).sqrMagnitude <= r * r;
			for (int i = 0; i < 3; i++) if (Mathf.Abs(Along(p, i)) > h[i]) return false;
			return true;
		}

		/// <summary>The box's nearest point to p; a sphere's center.</summary>
		Vector3 Closest(Vector3 p)
		{
			if (sphere) return c;
			Vector3 q = c;
			for (int i = 0; i < 3; i++) q += ax[i] * Mathf.Clamp(Along(p, i), -h[i], h[i]);
			return q;
		}

		/// <summary>The outward normal facing p: from the nearest point, or through the nearest face when p is inside.</summary>
		Vector3 Normal(Vector3 p)
		{
			Vector3 d = p - Closest(p);
			if (d.sqrMagnitude > 1e-12f) return d / d.magnitude;
			if (sphere) return Vector3.up;
			int face = 0;
			for (int i = 1; i < 3; i++) if (h[i] - Mathf.Abs(Along(p, i)) < h[face] - Mathf.Abs(Along(p, face))) face = i;
			return Along(p, face) < 0 ? -ax[face] : ax[face];
		}

		/// <summary>Entry distance t of a ray with unit direction d, and the normal there; none when the shape holds the origin.</summary>
		internal bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0;
			n = Vector3.zero;
			if (sphere)
			{
				Vector3 oc = o - c;
				float b = Vector3.Dot(oc, d), k = oc.sqrMagnitude - r * r, disc = b * b - k;
				if (k <= 0 || disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				n = (o + d * t - c) / r;
				return t >= Physics.Eps;
			}
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = Along(o, i), di = Vector3.Dot(d, ax[i]);
				if (Mathf.Abs(di) < 1e-9f)
				{
					if (Mathf.Abs(oi) > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - oi) / di, t2 = (h[i] - oi) / di;
				if (Mathf.Min(t1, t2) > enter)
				{
					enter = Mathf.Min(t1, t2);
					n = di > 0 ? -ax[i] : ax[i];
				}
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			t = enter;
			return enter <= exit && enter >= Physics.Eps;
		}

		/// <summary>
		/// Moves a by move against b, which stands still: whether a goes deeper than Eps into b, the
		/// fraction t of the move at which they first touch, and b's surface normal there, pointing
		/// at a. Shapes already in each other meet at 0 only if the move goes further in.
		/// </summary>
		internal static bool Sweep(Shape a, Vector3 move, Shape b, out float t, out Vector3 n)
		{
			t = 0;
			n = Vector3.zero;
			// Shapes whose bounding spheres never come near along the move cannot meet.
			Vector3 gap = b.c - a.c;
			float k = move.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(gap, move) / move.sqrMagnitude) : 0;
			if ((gap - move * k).magnitude > a.Bound() + b.Bound() + Physics.Eps) return false;
			if (!a.sphere && !b.sphere) return SweepBoxes(a, move, b, out t, out n);
			if (a.sphere) return SweepBall(a.c, a.r, move, b, out t, out n);
			bool hit = SweepBall(b.c, b.r, -move, a, out t, out n);
			n = -n;
			return hit;
		}

		/// <summary>Separating axes over time: on each axis the boxes overlap for an interval of the move; they meet where all intervals do.</summary>
		static bool SweepBoxes(Shape a, Vector3 move, Shape b, out float t, out Vector3 n)
		{
			t = 0;
			n = Vector3.zero;
			var axes = new List<Vector3>(a.ax);
			axes.AddRange(b.ax);
			foreach (Vector3 u in a.ax)
				foreach (Vector3 v in b.ax)
				{
					Vector3 w = Vector3.Cross(u, v);
					if (w.sqrMagnitude > 1e-6f) axes.Add(w / w.magnitude);
				}
			Vector3 gap = b.c - a.c;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity, touch = 0, least = float.PositiveInfinity;
			Vector3 leastNormal = Vector3.up;
			foreach (Vector3 axis in axes)
			{
				float reach = a.Extent(axis) + b.Extent(axis), dist = Vector3.Dot(gap, axis), speed = Vector3.Dot(move, axis);
				Vector3 side = dist > 0 ? -axis : axis;
				if (reach - Mathf.Abs(dist) < least)
				{
					least = reach - Mathf.Abs(dist);
					leastNormal = side;
				}
				// Along the axis a is deeper than Eps into b while |dist - speed * t| < reach - Eps.
				if (Mathf.Abs(speed) < 1e-9f)
				{
					if (Mathf.Abs(dist) >= reach - Physics.Eps) return false;
					continue;
				}
				float t1 = (dist - reach + Physics.Eps) / speed, t2 = (dist + reach - Physics.Eps) / speed;
				if (Mathf.Min(t1, t2) > enter)
				{
					enter = Mathf.Min(t1, t2);
					touch = enter - Physics.Eps / Mathf.Abs(speed);
					n = side;
				}
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			if (enter > exit || enter > 1 || exit < 0) return false;
			if (enter > 0)
			{
				t = Mathf.Max(0, touch);
				return true;
			}
			n = leastNormal;
			return Vector3.Dot(move, n) < 0;
		}

		/// <summary>
		/// A sphere of radius radius from p by move against b (a box, or a sphere whose radius adds
		/// on). The gap between them is convex along the move, so its lowest point is found by
		/// ternary search and the first touch before it by bisection.
		/// </summary>
		static bool SweepBall(Vector3 p, float radius, Vector3 move, Shape b, out float t, out Vector3 n)
		{
			if (b.sphere) radius += b.r;
			System.Func<float, float> gap = k => (p + move * k - b.Closest(p + move * k)).magnitude - radius;
			t = 0;
			n = b.Normal(p);
			if (gap(0) < -Physics.Eps) return Vector3.Dot(move, n) < 0;
			float lo = 0, hi = 1;
			for (int i = 0; i < 50; i++)
			{
				float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
				if (gap(m1) < gap(m2)) hi = m2;
				else lo = m1;
			}
			float lowest = (lo + hi) / 2;
			if (gap(lowest) >= -Physics.Eps) return false;
			lo = 0;
			hi = gap(0) <= 0 ? 0 : lowest;
			for (int i = 0; i < 40 && hi > 0; i++)
			{
				float mid = (lo + hi) / 2;
				if (gap(mid) <= 0) hi = mid;
				else lo = mid;
			}
			t = hi;
			n = b.Normal(p + move * t);
			return true;
		}
	}
}
