// Stand-in for the Unity engine: Physics, RaycastHit, Collision, ContactPoint, written from the
// game's calls. Queries compute against the live scene's enabled colliders on active objects by
// their shapes (spheres, oriented boxes, capsules); Simulate moves rigidbodies by their velocity
// and sends the trigger and collision messages as pairs begin, keep and cease to overlap.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		/// <summary>
		/// Unlike Unity's RaycastHit, which has a public distance property, this stub stores the
		/// distance along the ray here but gives no way to read it.
		/// </summary>
		internal float m_Distance;
		internal Collider m_Collider;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
		public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		/// <summary>
		/// Unity's ContactPoint exposes this field as thisCollider, but this stub keeps it
		/// internal, so the receiver can only read the other collider.
		/// </summary>
		internal Collider m_This;
		internal Collider m_Other;

		public Vector3 point { get { return m_Point; } }
		/// <summary>Points from the other collider towards this one.</summary>
		public Vector3 normal { get { return m_Normal; } }
		public Collider otherCollider { get { return m_Other; } }
	}

	/// <summary>What a collision message tells the receiver about the other side.</summary>
	public class Collision
	{
		internal Collider m_Other;
		internal ContactPoint[] m_Contacts;

		public Collider collider { get { return m_Other; } }
		public GameObject gameObject { get { return m_Other == null ? null : m_Other.gameObject; } }
		public Transform transform { get { return m_Other == null ? null : m_Other.transform; } }
		public Rigidbody rigidbody { get { return m_Other == null ? null : m_Other.attachedRigidbody; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public sealed class Physics
	{
		/// <summary>
		/// Unity has these two masks as public constants on Physics, but here they are internal.
		/// They are used only as default layer masks: every layer but layer 2, and every layer.
		/// </summary>
		internal const int DefaultRaycastLayers = ~(1 << 2);
		internal const int AllLayers = -1;

		static Vector3 gravityValue = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity { get { return gravityValue; } set { gravityValue = value; } }

		// Pairs overlapping after the last step, with whether it is a trigger contact.
		static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();
		static readonly HashSet<Pair> ignored = new HashSet<Pair>();

		internal static void Reset()
		{
			contacts.Clear();
			ignored.Clear();
			gravityValue = new Vector3(0f, -9.81f, 0f);
		}

		// ================= queries =================

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
			float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, origin, 0f, direction, distance, layerMask, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo,
			float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		/// <summary>Every collider the ray passes into, in no particular order (scene order here).</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction,
			float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return hits.ToArray();
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask)) continue;
				if (Shapes.Ray(c.GetShape(), origin, dir, 0f, out float t, out Vector3 n) && t <= distance)
					hits.Add(MakeHit(c, origin + dir * t, n, t));
			}
			return hits.ToArray();
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo,
			float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(point1, point2, radius, direction, distance, layerMask, out hitInfo);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction,
			float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(point1, point2, radius, direction, distance, layerMask, out RaycastHit hit);
		}

		/// <summary>Colliders touching or inside the sphere. As in the engine, this tests the
		/// colliders' bounding volumes (world axis-aligned boxes), not their exact shapes.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask)) continue;
				Shapes.Aabb(c.GetShape(), out Vector3 min, out Vector3 max);
				Vector3 q = Vector3.Max(min, Vector3.Min(max, position));
				if ((q - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>The two colliders no longer touch: no trigger or collision messages between them.</summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			// Unity has a third ignore argument that can turn the pairing back on. This stub only
			// adds pairs, and Reset is the only thing that empties the ignored set.
			if (collider1 == null || collider2 == null) return;
			Pair p = new Pair(collider1, collider2);
			ignored.Add(p);
			contacts.Remove(p);
		}

		internal static bool IsIgnored(Collider a, Collider b) { return ignored.Contains(new Pair(a, b)); }

		// A sphere of the radius swept along the segment point1-point2 (a ray when radius is 0):
		// the nearest collider it enters within distance. Colliders it overlaps at the start are skipped.
		static bool Cast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layerMask,
			out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return false;
			bool found = false;
			float best = float.PositiveInfinity;
			List<Vector3> samples = SegmentSamples(point1, point2, radius);
			Shape sweep = Shape.Capsule(point1, point2, radius);
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask)) continue;
				Shape s = c.GetShape();
				if (radius > 0f && Shapes.Overlap(s, sweep)) continue;
				foreach (Vector3 o in samples)
				{
					if (!Shapes.Ray(s, o, dir, radius, out float t, out Vector3 n)) continue;
					if (t > distance || t >= best) continue;
					best = t;
					found = true;
					hitInfo = MakeHit(c, o + dir * t - n * radius, n, t);
				}
			}
			return found;
		}

		static List<Vector3> SegmentSamples(Vector3 a, Vector3 b, float radius)
		{
			List<Vector3> list = new List<Vector3> { a };
			float len = (b - a).magnitude;
			if (len <= 1e-6f) return list;
			// Unity sweeps the capsule exactly, but this stub casts inflated rays from 1 to 33
			// points spaced along the segment. For example, a segment of length 2 with radius 0.5
			// gives ceil(2 / 0.5) = 4 steps, so 5 sample points. A thin collider that passes
			// between two samples near the capsule's surface can be missed, or reported a little
			// farther away, than in Unity. Past 32 steps the gaps grow with the segment's length.
			int n = radius > 0f ? (int)Math.Min(32, Math.Ceiling(len / radius)) : 1;
			if (n < 1) n = 1;
			for (int i = 1; i <= n; i++) list.Add(a + (b - a) * ((float)i / n));
			return list;
		}

		static RaycastHit MakeHit(Collider c, Vector3 point, Vector3 normal, float distance)
		{
			RaycastHit h = new RaycastHit();
			h.m_Collider = c;
			h.m_Point = point;
			h.m_Normal = normal;
			h.m_Distance = distance;
			return h;
		}

		static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		/// <summary>Enabled colliders on active scene objects, in scene order.</summary>
		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in Engine.AllObjects)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c is Collider col && !col.destroyed && col.enabled) list.Add(col);
			}
			return list;
		}

		// The highest top of a solid collider straight below origin within reach, for CharacterController.Move.
		internal static bool GroundBelow(CharacterController self, Vector3 origin, float reach, out float groundY)
		{
			groundY = 0f;
			bool found = false;
			float best = float.PositiveInfinity;
			Vector3 down = new Vector3(0f, -1f, 0f);
			foreach (Collider c in LiveColliders())
			{
				if (c.isTrigger || IsOwnPart(self.transform, c.transform) || IsIgnored(self, c)) continue;
				if (!Shapes.Ray(c.GetShape(), origin, down, 0f, out float t, out Vector3 n)) continue;
				if (t > reach || t >= best) continue;
				best = t;
				found = true;
				groundY = origin.y - t;
			}
			return found;
		}

		static bool IsOwnPart(Transform root, Transform t)
		{
			for (; t != null; t = t.parent)
				if (ReferenceEquals(t, root)) return true;
			return false;
		}

		// ================= the physics step =================

		/// <summary>One fixed step, called by Engine after FixedUpdate.</summary>
		internal static void Simulate()
		{
			float dt = Time.deltaTime;
			if (dt <= 0f) return;

			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject g in Engine.AllObjects)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c is Rigidbody rb && !rb.destroyed) bodies.Add(rb);
			}
			foreach (Rigidbody rb in bodies)
				if (!rb.destroyed) rb.Step(dt);

			List<Collider> cols = LiveColliders();
			Shape[] shapes = new Shape[cols.Count];
			Rigidbody[] attached = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				shapes[i] = cols[i].GetShape();
				attached[i] = cols[i].attachedRigidbody;
			}

			Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
			List<Pair> order = new List<Pair>();
			for (int i = 0; i < cols.Count; i++)
			{
				Collider a = cols[i];
				Rigidbody ra = attached[i];
				if (ra != null && !ra.detectCollisions) continue;
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider b = cols[j];
					Rigidbody rb = attached[j];
					if (rb != null && !rb.detectCollisions) continue;
					if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
					if (ra != null && ReferenceEquals(ra, rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger)
					{
						if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					}
					else if (!((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
					Pair p = new Pair(a, b);
					if (ignored.Contains(p)) continue;
					if (!Shapes.Overlap(shapes[i], shapes[j])) continue;
					now[p] = trigger;
					order.Add(p);
				}
			}

			Dictionary<Pair, bool> before = contacts;
			contacts = now;
			foreach (Pair p in order)
			{
				bool trigger = now[p];
				bool stay = before.TryGetValue(p, out bool wasTrigger) && wasTrigger == trigger;
				Send(p, trigger, stay ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<Pair, bool> kv in before)
			{
				if (now.ContainsKey(kv.Key)) continue;
				// Destroyed, disabled or deactivated colliders leave without a message.
				if (!Alive(kv.Key.a) || !Alive(kv.Key.b)) continue;
				Send(kv.Key, kv.Value, "Exit");
			}
		}

		static bool Alive(Collider c)
		{
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		static void Send(Pair p, bool trigger, string phase)
		{
			if (trigger)
			{
				SendTo(p.a, "OnTrigger" + phase, p.b);
				SendTo(p.b, "OnTrigger" + phase, p.a);
			}
			else
			{
				bool exit = phase == "Exit";
				SendTo(p.a, "OnCollision" + phase, MakeCollision(p.a, p.b, exit));
				SendTo(p.b, "OnCollision" + phase, MakeCollision(p.b, p.a, exit));
			}
		}

		static void SendTo(Collider self, string message, object arg)
		{
			if (!self) return;
			GameObject go = self.gameObject;
			if (go) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb && !ReferenceEquals(rb.gameObject, go))
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static Collision MakeCollision(Collider self, Collider other, bool exit)
		{
			Collision c = new Collision();
			c.m_Other = other;
			if (exit || !self || !other)
			{
				c.m_Contacts = new ContactPoint[0];
				return c;
			}
			Shape s = self.GetShape(), o = other.GetShape();
			Shapes.ClosestCore(s, o, out Vector3 ps, out Vector3 po);
			Vector3 normal = ps - po;
			if (normal.sqrMagnitude < 1e-10f) normal = s.center - o.center;
			if (normal.sqrMagnitude < 1e-10f) normal = new Vector3(0f, 1f, 0f);
			normal = normal.normalized;
			ContactPoint cp = new ContactPoint();
			cp.m_Point = po + normal * o.radius;
			cp.m_Normal = normal;
			cp.m_This = self;
			cp.m_Other = other;
			// Each Enter or Stay collision here carries exactly one contact, placed on the other
			// collider's surface along the line between the two nearest core points. Unity can
			// report several contact points for one collision.
			c.m_Contacts = new ContactPoint[] { cp };
			return c;
		}

		// An unordered pair of colliders, compared by reference.
		internal struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;

			public Pair(Collider x, Collider y)
			{
				if (x.GetInstanceID() <= y.GetInstanceID()) { a = x; b = y; }
				else { a = y; b = x; }
			}

			public bool Equals(Pair other) { return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b); }
			public override bool Equals(object obj) { return obj is Pair p && Equals(p); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b); }
		}
	}

	// ================= shapes =================

	internal enum ShapeKind { Capsule, Box }

	/// <summary>A collider's world shape: a capsule (segment p0-p1 and radius; a sphere when
	/// p0 == p1) or an oriented box (center, unit axes, half extents).</summary>
	internal struct Shape
	{
		public ShapeKind kind;
		public Vector3 center;
		public Vector3 p0, p1;
		public float radius;
		public Vector3 ax, ay, az;
		public Vector3 half;

		public static Shape Capsule(Vector3 p0, Vector3 p1, float radius)
		{
			Shape s = new Shape();
			s.kind = ShapeKind.Capsule;
			s.p0 = p0;
			s.p1 = p1;
			s.center = (p0 + p1) * 0.5f;
			s.radius = radius;
			return s;
		}

		public static Shape Box(Vector3 center, Vector3 ax, Vector3 ay, Vector3 az, Vector3 half)
		{
			Shape s = new Shape();
			s.kind = ShapeKind.Box;
			s.center = center;
			s.ax = ax;
			s.ay = ay;
			s.az = az;
			s.half = half;
			return s;
		}
	}

	internal static class Shapes
	{
		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static void Aabb(Shape s, out Vector3 min, out Vector3 max)
		{
			if (s.kind == ShapeKind.Capsule)
			{
				Vector3 r = new Vector3(s.radius, s.radius, s.radius);
				min = Vector3.Min(s.p0, s.p1) - r;
				max = Vector3.Max(s.p0, s.p1) + r;
				return;
			}
			Vector3 e = new Vector3(
				Math.Abs(s.ax.x) * s.half.x + Math.Abs(s.ay.x) * s.half.y + Math.Abs(s.az.x) * s.half.z,
				Math.Abs(s.ax.y) * s.half.x + Math.Abs(s.ay.y) * s.half.y + Math.Abs(s.az.y) * s.half.z,
				Math.Abs(s.ax.z) * s.half.x + Math.Abs(s.ay.z) * s.half.y + Math.Abs(s.az.z) * s.half.z);
			min = s.center - e;
			max = s.center + e;
		}

		public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len2 = Dot(ab, ab);
			if (len2 < 1e-12f) return a;
			float t = Dot(p - a, ab) / len2;
			if (t < 0f) t = 0f; else if (t > 1f) t = 1f;
			return a + ab * t;
		}

		static Vector3 ClosestOnBox(Shape s, Vector3 p)
		{
			Vector3 d = p - s.center;
			float x = Clamp(Dot(d, s.ax), s.half.x);
			float y = Clamp(Dot(d, s.ay), s.half.y);
			float z = Clamp(Dot(d, s.az), s.half.z);
			return s.center + s.ax * x + s.ay * y + s.az * z;
		}

		static float Clamp(float v, float h) { return v < -h ? -h : (v > h ? h : v); }

		/// <summary>The point of the shape's core (segment, or the solid box) nearest to p.</summary>
		public static Vector3 ClosestOnCore(Shape s, Vector3 p)
		{
			return s.kind == ShapeKind.Capsule ? ClosestOnSegment(s.p0, s.p1, p) : ClosestOnBox(s, p);
		}

		static float CoreRadius(Shape s) { return s.kind == ShapeKind.Capsule ? s.radius : 0f; }

		/// <summary>Nearest points of the two cores, by alternating projection (exact for points
		/// and segments against anything convex after convergence).</summary>
		public static void ClosestCore(Shape a, Shape b, out Vector3 pa, out Vector3 pb)
		{
			if (a.kind == ShapeKind.Capsule && b.kind == ShapeKind.Capsule)
			{
				SegmentSegment(a.p0, a.p1, b.p0, b.p1, out pa, out pb);
				return;
			}
			pa = ClosestOnCore(a, b.center);
			pb = ClosestOnCore(b, pa);
			for (int i = 0; i < 48; i++)
			{
				Vector3 na = ClosestOnCore(a, pb);
				Vector3 nb = ClosestOnCore(b, na);
				bool settled = (na - pa).sqrMagnitude < 1e-12f && (nb - pb).sqrMagnitude < 1e-12f;
				pa = na;
				pb = nb;
				if (settled) break;
			}
		}

		static void SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Dot(d1, d1), e = Dot(d2, d2), f = Dot(d2, r);
			float s, t;
			if (a <= 1e-12f && e <= 1e-12f) { c1 = p1; c2 = p2; return; }
			if (a <= 1e-12f) { s = 0f; t = Math.Max(0f, Math.Min(1f, f / e)); }
			else
			{
				float c = Dot(d1, r);
				if (e <= 1e-12f) { t = 0f; s = Math.Max(0f, Math.Min(1f, -c / a)); }
				else
				{
					float b = Dot(d1, d2);
					float denom = a * e - b * b;
					s = denom > 1e-12f ? Math.Max(0f, Math.Min(1f, (b * f - c * e) / denom)) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Math.Max(0f, Math.Min(1f, -c / a)); }
					else if (t > 1f) { t = 1f; s = Math.Max(0f, Math.Min(1f, (b - c) / a)); }
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		public static bool Overlap(Shape a, Shape b)
		{
			if (a.kind == ShapeKind.Box && b.kind == ShapeKind.Box) return BoxBox(a, b);
			ClosestCore(a, b, out Vector3 pa, out Vector3 pb);
			float r = CoreRadius(a) + CoreRadius(b) + 1e-4f;
			return (pa - pb).sqrMagnitude <= r * r;
		}

		// Separating-axis test of two oriented boxes.
		static bool BoxBox(Shape a, Shape b)
		{
			Vector3[] A = { a.ax, a.ay, a.az };
			Vector3[] B = { b.ax, b.ay, b.az };
			float[] ea = { a.half.x, a.half.y, a.half.z };
			float[] eb = { b.half.x, b.half.y, b.half.z };
			float[,] R = new float[3, 3], AbsR = new float[3, 3];
			Vector3 d = b.center - a.center;
			float[] t = { Dot(d, A[0]), Dot(d, A[1]), Dot(d, A[2]) };
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
				{
					R[i, j] = Dot(A[i], B[j]);
					AbsR[i, j] = Math.Abs(R[i, j]) + 1e-6f;
				}
			for (int i = 0; i < 3; i++)
			{
				float rb = eb[0] * AbsR[i, 0] + eb[1] * AbsR[i, 1] + eb[2] * AbsR[i, 2];
				if (Math.Abs(t[i]) > ea[i] + rb) return false;
			}
			for (int j = 0; j < 3; j++)
			{
				float ra = ea[0] * AbsR[0, j] + ea[1] * AbsR[1, j] + ea[2] * AbsR[2, j];
				if (Math.Abs(t[0] * R[0, j] + t[1] * R[1, j] + t[2] * R[2, j]) > ra + eb[j]) return false;
			}
			for (int i = 0; i < 3; i++)
			{
				int i1 = (i + 1) % 3, i2 = (i + 2) % 3;
				for (int j = 0; j < 3; j++)
				{
					int j1 = (j + 1) % 3, j2 = (j + 2) % 3;
					float ra = ea[i1] * AbsR[i2, j] + ea[i2] * AbsR[i1, j];
					float rb = eb[j1] * AbsR[i, j2] + eb[j2] * AbsR[i, j1];
					float dist = Math.Abs(t[i2] * R[i1, j] - t[i1] * R[i2, j]);
					if (dist > ra + rb) return false;
				}
			}
			return true;
		}

		/// <summary>Where a ray (unit direction) enters the shape grown by inflate. A ray that starts
		/// inside the shape hits nothing, as in the engine.</summary>
		public static bool Ray(Shape s, Vector3 o, Vector3 d, float inflate, out float t, out Vector3 normal)
		{
			if (s.kind == ShapeKind.Box) return RayBox(s, o, d, inflate, out t, out normal);
			return RayCapsule(s.p0, s.p1, s.radius + inflate, o, d, out t, out normal);
		}

		static bool RayBox(Shape s, Vector3 o, Vector3 d, float inflate, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = new Vector3(0f, 1f, 0f);
			Vector3 rel = o - s.center;
			Vector3[] axes = { s.ax, s.ay, s.az };
			float[] h = { s.half.x + inflate, s.half.y + inflate, s.half.z + inflate };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int hitAxis = -1;
			float hitSign = 1f;
			for (int i = 0; i < 3; i++)
			{
				float oi = Dot(rel, axes[i]);
				float di = Dot(d, axes[i]);
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < -h[i] || oi > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - oi) / di, t2 = (h[i] - oi) / di;
				float sign = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
				if (t1 > tmin) { tmin = t1; hitAxis = i; hitSign = sign; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (hitAxis < 0 || tmin < 0f) return false;
			t = tmin;
			normal = axes[hitAxis] * hitSign;
			return true;
		}

		static bool RayCapsule(Vector3 pa, Vector3 pb, float r, Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = new Vector3(0f, 1f, 0f);
			if ((o - ClosestOnSegment(pa, pb, o)).sqrMagnitude <= r * r) return false;
			float best = float.PositiveInfinity;
			if (RaySphere(pa, r, o, d, out float ts) && ts < best) best = ts;
			if (RaySphere(pb, r, o, d, out ts) && ts < best) best = ts;
			Vector3 ba = pb - pa, oa = o - pa;
			float baba = Dot(ba, ba);
			if (baba > 1e-12f)
			{
				float bard = Dot(ba, d), baoa = Dot(ba, oa), rdoa = Dot(d, oa), oaoa = Dot(oa, oa);
				float a = baba - bard * bard;
				float b = baba * rdoa - baoa * bard;
				float c = baba * oaoa - baoa * baoa - r * r * baba;
				float disc = b * b - a * c;
				if (a > 1e-9f && disc >= 0f)
				{
					float tc = (-b - (float)Math.Sqrt(disc)) / a;
					float y = baoa + tc * bard;
					if (tc >= 0f && y >= 0f && y <= baba && tc < best) best = tc;
				}
			}
			if (float.IsPositiveInfinity(best)) return false;
			t = best;
			Vector3 p = o + d * t;
			Vector3 n = p - ClosestOnSegment(pa, pb, p);
			normal = n.sqrMagnitude > 1e-12f ? n.normalized : -d;
			return true;
		}

		static bool RaySphere(Vector3 c, float r, Vector3 o, Vector3 d, out float t)
		{
			t = 0f;
			Vector3 oc = o - c;
			float b = Dot(oc, d);
			float cc = Dot(oc, oc) - r * r;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - (float)Math.Sqrt(disc);
			return t >= 0f;
		}
	}
}
