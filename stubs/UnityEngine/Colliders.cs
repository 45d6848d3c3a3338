// Stand-in for the Unity engine: Collider, BoxCollider, SphereCollider, CharacterController and
// CollisionFlags, written from the game's calls. Each collider gives Physics its world shape from
// its own sizes and its transform (position, rotation, lossy scale).
using System;

namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public abstract class Collider : Component
	{
		bool enabledFlag = true;
		bool triggerFlag;

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger { get { return triggerFlag; } set { triggerFlag = value; } }

		/// <summary>The world axis-aligned box around the collider's shape.</summary>
		public Bounds bounds
		{
			get
			{
				Shapes.Aabb(GetShape(), out Vector3 min, out Vector3 max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		/// <summary>The Rigidbody on this object or the nearest ancestor that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb) return rb;
				}
				return null;
			}
		}

		internal abstract Shape GetShape();

		internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
	}

	public class BoxCollider : Collider
	{
		Vector3 centerValue = Vector3.zero;
		Vector3 sizeValue = Vector3.one;

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public Vector3 size { get { return sizeValue; } set { sizeValue = value; } }

		internal override Shape GetShape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector3 half = new Vector3(Math.Abs(sizeValue.x * s.x), Math.Abs(sizeValue.y * s.y), Math.Abs(sizeValue.z * s.z)) * 0.5f;
			return Shape.Box(t.TransformPoint(centerValue), t.right.normalized, t.up.normalized, t.forward.normalized, half);
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 centerValue = Vector3.zero;
		float radiusValue = 0.5f;

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public float radius { get { return radiusValue; } set { radiusValue = value; } }

		internal override Shape GetShape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			float r = Math.Abs(radiusValue) * Math.Max(Math.Abs(s.x), MaxAbs(s.y, s.z));
			Vector3 c = t.TransformPoint(centerValue);
			return Shape.Capsule(c, c, r);
		}
	}

	/// <summary>An upright capsule moved by Move: it goes where it is told, except that going
	/// down it stops on the top of a solid collider below it (and reports Below).</summary>
	public class CharacterController : Collider
	{
		Vector3 centerValue = Vector3.zero;
		float heightValue = 2f;
		float radiusValue = 0.5f;
		internal float stepOffset = 0.3f;

		public float height { get { return heightValue; } set { heightValue = value; } }
		public float radius { get { return radiusValue; } set { radiusValue = value; } }

		internal override Shape GetShape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			float r = Math.Abs(radiusValue) * MaxAbs(s.x, s.z);
			float h = Math.Abs(heightValue * s.y);
			float halfSegment = Math.Max(0f, h * 0.5f - r);
			Vector3 c = t.TransformPoint(centerValue);
			Vector3 up = new Vector3(0f, halfSegment, 0f);
			return Shape.Capsule(c - up, c + up, r);
		}

		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			Transform t = transform;
			Vector3 pos = t.position;
			pos.x += motion.x;
			pos.z += motion.z;
			t.position = pos;
			if (motion.y > 0f)
			{
				pos.y += motion.y;
				t.position = pos;
				return flags;
			}
			Shape s = GetShape();
			float bottom = Math.Min(s.p0.y, s.p1.y) - s.radius;
			Vector3 origin = new Vector3(s.center.x, bottom + stepOffset, s.center.z);
			float newBottom = bottom + motion.y;
			if (Physics.GroundBelow(this, origin, stepOffset - motion.y + 1e-3f, out float groundY) && groundY >= newBottom)
			{
				newBottom = groundY;
				flags |= CollisionFlags.Below;
			}
			pos.y += newBottom - bottom;
			t.position = pos;
			return flags;
		}
	}
}
