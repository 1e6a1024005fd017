// Stand-in for Unity's physics: rigid bodies moved by velocity and gravity, colliders as
// axis-aligned boxes (rotation ignored), bodies that use gravity pushed out of the others, and
// the collision and trigger messages. A body resting on another stops sliding (no friction model). Not a physics engine: just what the game's scripts rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate
	}

	public enum ForceMode
	{
		Force,
		Impulse
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Stored only: nothing here reads it, so it has no effect, while Unity uses it to smooth
		/// the drawn pose between physics steps.
		/// </summary>
		public RigidbodyInterpolation interpolation;
		Vector3 velocity_;

		public Vector3 velocity
		{
			get { return velocity_; }
			set { velocity_ = Free(value); }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// The velocity changes at once here, with Force scaled by Time.fixedDeltaTime; Unity
			// gathers added forces and applies them in the next physics step.
			velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
		}

		internal bool Frozen(int axis)
		{
			return ((int)constraints & (2 << axis)) != 0;
		}

		internal Vector3 Free(Vector3 v)
		{
			return new Vector3(Frozen(0) ? 0 : v.x, Frozen(1) ? 0 : v.y, Frozen(2) ? 0 : v.z);
		}
	}

	public struct ContactPoint
	{
		public Vector3 normal { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 min { get { return transform.position; } }
		internal virtual Vector3 max { get { return transform.position; } }

		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var b = t.GetComponent<Rigidbody>();
					if (b != null)
						return b;
				}
				return null;
			}
		}

		// The slab test against the box; a ray starting inside the box does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float enter = 0f, exit = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(ray.origin, i), d = Axis(ray.direction, i);
				float lo = Axis(min, i), hi = Axis(max, i);
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			if (enter > exit || enter <= 0f || enter > maxDistance)
				return false;
			hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(enter), distance = enter };
			return true;
		}

		internal static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 min { get { return Center - Half; } }
		internal override Vector3 max { get { return Center + Half; } }
		Vector3 Center { get { return transform.position + Vector3.Scale(center, transform.lossyScale); } }
		Vector3 Half { get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f; } }
	}

	public static class Physics
	{
		const float touchDistance = 0.01f;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> triggered = new HashSet<(Collider, Collider)>();

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Live())
			{
				RaycastHit hit;
				if (c.Raycast(ray, out hit, float.MaxValue))
					hits.Add(hit);
			}
			return hits.ToArray();
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			touching.Clear();
			triggered.Clear();
		}

		static List<Collider> Live()
		{
			var live = new List<Collider>();
			foreach (Component c in Engine.components)
				if (c is Collider collider && collider.enabled && c.go.activeInHierarchy)
					live.Add(collider);
			return live;
		}

		internal static void Step(float dt)
		{
			var velocities = new Dictionary<Rigidbody, Vector3>();
			foreach (Component c in Engine.components.ToArray())
				if (c is Rigidbody b && c.go.activeInHierarchy)
				{
					if (b.useGravity)
						b.velocity += gravity * dt;
					// Only position moves: bodies never turn here, so the FreezeRotation
					// constraints change nothing, whereas in Unity torque and contacts rotate
					// bodies.
					b.transform.position += b.velocity * dt;
					velocities[b] = b.velocity;
				}
			List<Collider> live = Live();
			var bodies = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in live)
				bodies[c] = c.body;
			foreach (Collider a in live)
				foreach (Collider b in live)
					if (a != b && !a.isTrigger && !b.isTrigger && bodies[a] != null && bodies[a].useGravity && bodies[a] != bodies[b])
						Push(a, b, bodies[a], bodies[b]);
			var now = new HashSet<(Collider, Collider)>();
			var overlapping = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody ba = bodies[a], bb = bodies[b];
					if ((ba == null && bb == null) || ba == bb)
						continue;
					float gap = Gap(a, b);
					if (a.isTrigger || b.isTrigger)
					{
						if (gap < 0f)
							overlapping.Add((a, b));
					}
					else if (gap <= touchDistance)
						now.Add((a, b));
				}
			// Only OnTriggerEnter is sent here, once for each new overlap; Unity also sends
			// OnTriggerStay while colliders overlap and OnTriggerExit when they part.
			foreach (var pair in overlapping)
				if (!triggered.Contains(pair))
				{
					Send(pair.Item1, "OnTriggerEnter", pair.Item2);
					Send(pair.Item2, "OnTriggerEnter", pair.Item1);
				}
			triggered = overlapping;
			foreach (var pair in now)
				Collide(pair.Item1, pair.Item2, touching.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter", velocities);
			foreach (var pair in touching)
				if (!now.Contains(pair))
					Collide(pair.Item1, pair.Item2, "OnCollisionExit", velocities);
			touching = now;
		}

		// The largest separation over the three axes: negative when the boxes overlap.
		static float Gap(Collider a, Collider b)
		{
			float gap = float.MinValue;
			for (int i = 0; i < 3; i++)
				gap = Mathf.Max(gap, Mathf.Max(Collider.Axis(b.min, i) - Collider.Axis(a.max, i), Collider.Axis(a.min, i) - Collider.Axis(b.max, i)));
			return gap;
		}

		// The axis of least overlap (or largest gap) and the side of a on it: +1 or -1.
		static int ContactAxis(Collider a, Collider b, Rigidbody body, out float depth, out float side)
		{
			int axis = -1;
			depth = float.MaxValue;
			side = 1f;
			for (int i = 0; i < 3; i++)
			{
				if (body != null && body.Frozen(i))
					continue;
				float overlap = Mathf.Min(Collider.Axis(a.max, i) - Collider.Axis(b.min, i), Collider.Axis(b.max, i) - Collider.Axis(a.min, i));
				if (overlap < depth)
				{
					depth = overlap;
					axis = i;
					side = Collider.Axis(a.min, i) + Collider.Axis(a.max, i) >= Collider.Axis(b.min, i) + Collider.Axis(b.max, i) ? 1f : -1f;
				}
			}
			return axis;
		}

		static void Push(Collider a, Collider b, Rigidbody body, Rigidbody other)
		{
			if (Gap(a, b) >= 0f)
				return;
			float depth, side;
			int axis = ContactAxis(a, b, body, out depth, out side);
			if (axis < 0)
				return;
			bool shared = other != null && other.useGravity && !other.Frozen(axis);
			Vector3 dir = Direction(axis) * side;
			Move(body, dir, shared ? depth * 0.5f : depth);
			if (shared)
				Move(other, -dir, depth * 0.5f);
			if (axis == 1 && side > 0f)
				Stick(body, other);
		}

		// A jelly that lands on something stops sliding: it keeps only the support's own motion.
		static void Stick(Rigidbody body, Rigidbody support)
		{
			Vector3 carried = support == null ? Vector3.zero : support.velocity;
			body.velocity = new Vector3(carried.x, body.velocity.y, carried.z);
		}

		static void Move(Rigidbody body, Vector3 dir, float distance)
		{
			body.transform.position += dir * distance;
			float into = Vector3.Dot(body.velocity, dir);
			if (into < 0f)
				body.velocity -= dir * into;
		}

		static Vector3 Direction(int axis)
		{
			return axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
		}

		static void Collide(Collider a, Collider b, string message, Dictionary<Rigidbody, Vector3> velocities)
		{
			Send(a, message, Collision(a, b, velocities));
			Send(b, message, Collision(b, a, velocities));
		}

		static Collision Collision(Collider receiver, Collider other, Dictionary<Rigidbody, Vector3> velocities)
		{
			float depth, side;
			int axis = ContactAxis(receiver, other, null, out depth, out side);
			Vector3 normal = Direction(axis) * side;
			Vector3 point = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float lo = Mathf.Max(Collider.Axis(receiver.min, i), Collider.Axis(other.min, i));
				float hi = Mathf.Min(Collider.Axis(receiver.max, i), Collider.Axis(other.max, i));
				float v = i == axis ? (side > 0 ? Collider.Axis(other.max, i) : Collider.Axis(other.min, i)) : (lo + hi) * 0.5f;
				point += Direction(i) * v;
			}
			return new Collision
			{
				collider = other,
				contacts = new[] { new ContactPoint { normal = normal, point = point } },
				relativeVelocity = Velocity(other, velocities) - Velocity(receiver, velocities)
			};
		}

		static Vector3 Velocity(Collider c, Dictionary<Rigidbody, Vector3> velocities)
		{
			Rigidbody body = c.body;
			Vector3 v;
			return body != null && velocities.TryGetValue(body, out v) ? v : Vector3.zero;
		}

		static void Send(Collider c, string message, object arg)
		{
			if (c.destroyed)
				return;
			c.go.SendMessage(message, arg);
			Rigidbody body = c.body;
			if (body != null && body.go != c.go)
				body.go.SendMessage(message, arg);
		}
	}
}
