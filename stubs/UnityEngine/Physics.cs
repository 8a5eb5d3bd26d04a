// Stand-in for Unity's physics types (Collider, BoxCollider, WheelCollider, Rigidbody, HingeJoint,
// JointLimits, RaycastHit, Collision, Physics): not the engine, only what this game calls.
// Nothing is simulated: bodies, wheels and joints only hold the values the code sets (a wheel's rpm
// follows its motion); the host moves bodies. Colliders are boxes in their object's space, tested by
// rays and, each fixed step, for overlaps that send OnTriggerEnter/OnTriggerExit/OnCollisionEnter.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The Rigidbody on this collider's object or on its nearest parent, else null.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				Transform t = transform;
				while (t != null)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
						return body;
					t = t.parent;
				}
				return null;
			}
		}

		/// <summary>The collider's box in its object's space (the base is a unit box).</summary>
		internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = new Vector3(0, 0, 0);
			size = new Vector3(1, 1, 1);
		}

		/// <summary>
		/// Casts the ray against this collider's box only. A ray that starts inside the box does not
		/// hit it (as in Unity).
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			float distance;
			Vector3 normal;
			if (!Physics.RayBox(this, ray.origin, ray.direction, maxDistance, out distance, out normal))
				return false;
			Vector3 dir = Physics.Normalize(ray.direction);
			hitInfo.point = ray.origin + dir * distance;
			hitInfo.normal = normal;
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = new Vector3(0, 0, 0);
		public Vector3 size = new Vector3(1, 1, 1);

		internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
		{
			boxCenter = center;
			boxSize = size;
		}
	}

	/// <summary>A wheel holds its values only, but its rpm follows how far it rolled along its forward
	/// in each fixed step (as the host moves the body); it is left out of Physics.Raycast and overlap events.</summary>
	public class WheelCollider : Collider
	{
		public Vector3 center = new Vector3(0, 0, 0);
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float steerAngle;
		public float motorTorque;
		public float brakeTorque;
		public float rpm;
		internal Vector3 lastPosition;
		internal bool tracked;

		internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
		{
			boxCenter = center;
			boxSize = new Vector3(radius * 2, radius * 2, radius * 2);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = new Vector3(0, 0, 0);
		public Vector3 angularVelocity = new Vector3(0, 0, 0);
		public bool isKinematic;
		public Vector3 centerOfMass = new Vector3(0, 0, 0);
	}

	public struct JointLimits
	{
		public float min;
		public float max;
	}

	public class HingeJoint : Component
	{
		public Vector3 axis = new Vector3(1, 0, 0);
		public Vector3 anchor = new Vector3(0, 0, 0);
		public JointLimits limits;
		public bool useLimits;
		public Rigidbody connectedBody;
		/// <summary>Not simulated: stays as the host sets it (default 0).</summary>
		public float angle;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		/// <summary>The other collider's rigidbody object, or the other collider's object when it has none.</summary>
		public GameObject gameObject;
		public Collider collider;

		public Collision(Collider other)
		{
			collider = other;
			Rigidbody body = other.attachedRigidbody;
			gameObject = body != null ? body.gameObject : other.gameObject;
		}
	}

	public static class Physics
	{
		/// <summary>Nearest hit over the enabled colliders of active objects (WheelColliders left out).</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float best = 0;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!Usable(c))
					continue;
				float distance;
				Vector3 normal;
				if (!RayBox(c, origin, direction, maxDistance, out distance, out normal))
					continue;
				if (!found || distance < best)
				{
					found = true;
					best = distance;
					hitInfo.point = origin + Normalize(direction) * distance;
					hitInfo.normal = normal;
					hitInfo.distance = distance;
					hitInfo.collider = c;
				}
			}
			return found;
		}

		// ---- overlap events -------------------------------------------------------------------

		class Pair
		{
			public Collider a;
			public Collider b;

			public Pair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}
		}

		class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair p, Pair q)
			{
				return (ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b))
					|| (ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a));
			}

			public int GetHashCode(Pair p)
			{
				return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
			}
		}

		static List<Pair> previousPairs = new List<Pair>();

		/// <summary>Forgets the remembered overlapping pairs (Engine.Reset).</summary>
		internal static void Reset()
		{
			previousPairs = new List<Pair>();
		}

		/// <summary>
		/// Called after each fixed step's FixedUpdate pass: sets each wheel's rpm from its motion, finds
		/// the overlapping pairs and sends the enter messages for new pairs, then OnTriggerExit for
		/// trigger pairs that stopped overlapping.
		/// </summary>
		internal static void FixedStep()
		{
			foreach (WheelCollider w in Object.FindObjectsOfType<WheelCollider>())
			{
				Vector3 position = w.transform.position;
				if (w.tracked && w.radius > 0f)
					w.rpm = Vector3.Dot(position - w.lastPosition, w.transform.forward) / (2f * Mathf.PI * w.radius) / Time.fixedDeltaTime * 60f;
				w.lastPosition = position;
				w.tracked = true;
			}

			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Box> boxes = new List<Box>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!Usable(c))
					continue;
				colliders.Add(c);
				bodies.Add(c.attachedRigidbody);
				boxes.Add(WorldBox(c));
			}

			List<Pair> current = new List<Pair>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Rigidbody bodyA = bodies[i];
					Rigidbody bodyB = bodies[j];
					if (bodyA == null && bodyB == null)
						continue;
					if (bodyA != null && ReferenceEquals(bodyA, bodyB))
						continue;
					if (Overlap(boxes[i], boxes[j]))
						current.Add(new Pair(colliders[i], colliders[j]));
				}
			}

			HashSet<Pair> previousSet = new HashSet<Pair>(previousPairs, new PairComparer());
			HashSet<Pair> currentSet = new HashSet<Pair>(current, new PairComparer());
			List<Pair> previous = previousPairs;
			previousPairs = current;

			foreach (Pair p in current)
			{
				if (previousSet.Contains(p))
					continue;
				if (p.a.isTrigger || p.b.isTrigger)
				{
					Send(p.a, "OnTriggerEnter", p.b);
					Send(p.b, "OnTriggerEnter", p.a);
				}
				else
				{
					Send(p.a, "OnCollisionEnter", new Collision(p.b));
					Send(p.b, "OnCollisionEnter", new Collision(p.a));
				}
			}

			foreach (Pair p in previous)
			{
				if (currentSet.Contains(p))
					continue;
				// A pair whose collider was destroyed, disabled or deactivated is forgotten silently.
				if (!Usable(p.a) || !Usable(p.b))
					continue;
				if (p.a.isTrigger || p.b.isTrigger)
				{
					Send(p.a, "OnTriggerExit", p.b);
					Send(p.b, "OnTriggerExit", p.a);
				}
			}
		}

		static bool Usable(Collider c)
		{
			return c != null && c.enabled && !(c is WheelCollider) && c.gameObject.activeInHierarchy;
		}

		/// <summary>Sends to the collider's own object and, if different, to its rigidbody's object.</summary>
		static void Send(Collider c, string method, object arg)
		{
			if (c == null)
				return;
			GameObject own = c.gameObject;
			if (own.activeInHierarchy)
				own.SendMessageToBehaviours(method, arg);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, own) && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessageToBehaviours(method, arg);
		}

		// ---- geometry ---------------------------------------------------------------------------

		/// <summary>An oriented box in world space: centre, three unit axes, half extents along them.</summary>
		struct Box
		{
			public Vector3 center;
			public Vector3 ax, ay, az;
			public float hx, hy, hz;
		}

		static Box WorldBox(Collider c)
		{
			Vector3 center, size;
			c.GetLocalBox(out center, out size);
			Transform t = c.transform;
			Box box = new Box();
			box.center = t.TransformPoint(center);
			// Each half-extent vector mapped through the transform carries rotation and scale.
			box.ax = Axis(t, center, new Vector3(size.x * 0.5f, 0, 0), box.center, t.right, out box.hx);
			box.ay = Axis(t, center, new Vector3(0, size.y * 0.5f, 0), box.center, t.up, out box.hy);
			box.az = Axis(t, center, new Vector3(0, 0, size.z * 0.5f), box.center, t.forward, out box.hz);
			return box;
		}

		static Vector3 Axis(Transform t, Vector3 localCenter, Vector3 half, Vector3 worldCenter, Vector3 fallback, out float extent)
		{
			Vector3 v = t.TransformPoint(localCenter + half) - worldCenter;
			extent = Length(v);
			if (extent < 1e-7f)
			{
				extent = 0;
				return Normalize(fallback);
			}
			return v * (1f / extent);
		}

		/// <summary>Separating-axis test for two oriented boxes (touching counts as apart).</summary>
		static bool Overlap(Box a, Box b)
		{
			Vector3 d = b.center - a.center;
			float ra = Length(new Vector3(a.hx, a.hy, a.hz));
			float rb = Length(new Vector3(b.hx, b.hy, b.hz));
			if (Dot(d, d) >= (ra + rb) * (ra + rb))
				return false;

			Vector3[] axesA = { a.ax, a.ay, a.az };
			Vector3[] axesB = { b.ax, b.ay, b.az };
			List<Vector3> axes = new List<Vector3>(15);
			axes.AddRange(axesA);
			axes.AddRange(axesB);
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Vector3 cross = Cross(axesA[i], axesB[j]);
					float len = Length(cross);
					// Parallel edges give no new axis; the face axes already cover them.
					if (len > 1e-5f)
						axes.Add(cross * (1f / len));
				}
			}
			foreach (Vector3 axis in axes)
			{
				float projA = a.hx * System.MathF.Abs(Dot(a.ax, axis)) + a.hy * System.MathF.Abs(Dot(a.ay, axis)) + a.hz * System.MathF.Abs(Dot(a.az, axis));
				float projB = b.hx * System.MathF.Abs(Dot(b.ax, axis)) + b.hy * System.MathF.Abs(Dot(b.ay, axis)) + b.hz * System.MathF.Abs(Dot(b.az, axis));
				if (System.MathF.Abs(Dot(d, axis)) >= projA + projB)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Ray against the collider's box in its object's space (slab test). The ray is mapped into
		/// local space as a point and a vector, so the ray parameter stays the world distance along
		/// the normalised direction. A ray starting inside the box misses.
		/// </summary>
		internal static bool RayBox(Collider c, Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = new Vector3(0, 0, 0);
			Vector3 dir = Normalize(direction);
			if (Dot(dir, dir) == 0)
				return false;
			Transform t = c.transform;
			Vector3 center, size;
			c.GetLocalBox(out center, out size);
			Vector3 o = t.InverseTransformPoint(origin) - center;
			Vector3 v = t.InverseTransformPoint(origin + dir) - t.InverseTransformPoint(origin);
			float[] os = { o.x, o.y, o.z };
			float[] vs = { v.x, v.y, v.z };
			float[] hs = { System.MathF.Abs(size.x) * 0.5f, System.MathF.Abs(size.y) * 0.5f, System.MathF.Abs(size.z) * 0.5f };

			float tNear = float.NegativeInfinity;
			float tFar = float.PositiveInfinity;
			int nearAxis = -1;
			float nearSign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (System.MathF.Abs(vs[i]) < 1e-12f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i])
						return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / vs[i];
				float t2 = (hs[i] - os[i]) / vs[i];
				// Entering through the face the ray meets first: the one facing against the ray.
				float sign = -1;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					nearAxis = i;
					nearSign = sign;
				}
				if (t2 < tFar)
					tFar = t2;
				if (tNear > tFar)
					return false;
			}
			if (nearAxis < 0 || tNear < 0 || tNear > maxDistance)
				return false;

			distance = tNear;
			Vector3 localNormal = new Vector3(nearAxis == 0 ? nearSign : 0, nearAxis == 1 ? nearSign : 0, nearAxis == 2 ? nearSign : 0);
			normal = Normalize(t.TransformDirection(localNormal));
			// A negative scale flips the face; the normal always faces back along the ray.
			if (Dot(normal, dir) > 0)
				normal = normal * -1f;
			return true;
		}

		internal static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		static float Length(Vector3 v)
		{
			return System.MathF.Sqrt(Dot(v, v));
		}

		internal static Vector3 Normalize(Vector3 v)
		{
			float len = Length(v);
			if (len < 1e-12f)
				return new Vector3(0, 0, 0);
			return v * (1f / len);
		}
	}
}
