// Stand-in for the Unity engine (UnityEngine.Transform), written from the game's calls.
// A real hierarchy: local position/rotation/scale composed through the parents into world
// position, rotation and lossyScale; children found by name or "a/b/c" path.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public partial class Transform : Component, IEnumerable
	{
		internal Vector3 localPos;
		internal Quaternion localRot;
		internal Vector3 localScl;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform()
		{
			localPos = new Vector3(0f, 0f, 0f);
			localRot = Quaternion.identity;
			localScl = new Vector3(1f, 1f, 1f);
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = Norm(value); }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Norm(Quaternion.Euler(value)); }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = Norm(parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>World scale, as the product of the local scales up the parents (rotation skew ignored, as in the engine).</summary>
		public Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null) return localScl;
				return Mul(parentTransform.lossyScale, localScl);
			}
		}

		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }

		// ---- hierarchy ----

		/// <summary>Setting the parent keeps the world position, rotation and (approximately) scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParentKeepWorld(value); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			// Out of range, this stub throws IndexOutOfRangeException, while Unity throws
			// UnityException with the same message, so a catch for UnityException never sees it
			// here.
			if (index < 0 || index >= children.Count)
				throw new IndexOutOfRangeException("Transform child out of bounds");
			return children[index];
		}

		/// <summary>A child by name, or a descendant by path "a/b/c" (inactive ones too).</summary>
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.owner.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		public IEnumerator GetEnumerator()
		{
			// The loop walks a copy of the child list taken when it starts, so a child that is
			// reparented or detached inside a foreach is still visited. Unity's enumerator reads
			// the live children by index, so the same changes can skip children there.
			return children.ToArray().GetEnumerator();
		}

		internal void SetParentKeepWorld(Transform newParent)
		{
			if (ReferenceEquals(newParent, parentTransform)) return;
			for (Transform t = newParent; t != null; t = t.parentTransform)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Transform.parent: a transform can't be the parent of its own parent");
					return;
				}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			Engine.ChangeActivation(owner, () =>
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = newParent;
				if (newParent != null) newParent.children.Add(this);
				position = worldPos;
				rotation = worldRot;
				localScl = newParent == null ? worldScale : Div(worldScale, newParent.lossyScale);
				Engine.ParentChanged(this);
			});
		}

		// ---- space conversions ----

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPos + localRot * Mul(localScl, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(localRot) * (inParent - localPos), localScl);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		// ---- motion ----

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position = position + translation;
			else position = position + TransformDirection(translation);
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRot = Norm(localRot * q);
			else
			{
				Quaternion r = rotation;
				rotation = r * (Quaternion.Inverse(r) * q * r);
			}
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Vector3 worldAxis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
			rotation = Quaternion.AngleAxis(angle, worldAxis) * rotation;
		}

		/// <summary>Turns the transform by angle degrees about the world axis through point.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>The engine's old two-argument form: turns about the world axis through the
		/// transform's own position; the angle is in radians, unlike the other overloads.</summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * 57.29578f, axis) * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, new Vector3(0f, 1f, 0f)); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.x == 0f && dir.y == 0f && dir.z == 0f) return;
			rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// ---- helpers ----

		// Kept at unit length, so that many small turns don't drift into a scale.
		static Quaternion Norm(Quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (n < 1e-6f) return Quaternion.identity;
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
