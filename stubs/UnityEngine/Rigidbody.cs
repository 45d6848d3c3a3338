// Stand-in for the Unity engine: Rigidbody, ConstantForce and ForceMode, written from the game's
// calls. No rigid-body dynamics beyond this: forces change the velocities at once, and each physics
// step (Physics.Simulate) applies gravity, the ConstantForce, drag, and moves and turns the body.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		Vector3 velocityValue = Vector3.zero;
		internal Vector3 angularVelocity = Vector3.zero;
		float massValue = 1f;
		internal float drag;
		float angularDragValue = 0.05f;
		bool gravityFlag = true;
		bool kinematicFlag;
		bool freezeRotationFlag;
		bool detectCollisionsFlag = true;

		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; } }
		public float mass { get { return massValue; } set { massValue = value; } }
		public float angularDrag { get { return angularDragValue; } set { angularDragValue = value; } }
		public bool useGravity { get { return gravityFlag; } set { gravityFlag = value; } }
		public bool isKinematic { get { return kinematicFlag; } set { kinematicFlag = value; } }
		public bool freezeRotation { get { return freezeRotationFlag; } set { freezeRotationFlag = value; } }
		public bool detectCollisions { get { return detectCollisionsFlag; } set { detectCollisionsFlag = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (kinematicFlag) return;
			velocityValue += Change(force, mode);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddRelativeForce(new Vector3(x, y, z), mode);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			AddTorque(transform.TransformDirection(torque), mode);
		}

		/// <summary>The force pushes the body and turns it about its position by the lever arm.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		public void WakeUp() { }

		internal void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (kinematicFlag) return;
			angularVelocity += Change(torque, mode);
		}

		// Velocity change from a force in the given mode (the turning inertia is taken as the mass).
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			float m = massValue > 0f ? massValue : 1f;
			switch (mode)
			{
				case ForceMode.Impulse: return f / m;
				case ForceMode.VelocityChange: return f;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				default: return f / m * Time.fixedDeltaTime;
			}
		}

		internal void Step(float dt)
		{
			if (kinematicFlag) return;
			ConstantForce cf = GetComponent<ConstantForce>();
			if (cf && cf.enabled)
				angularVelocity += transform.TransformDirection(cf.relativeTorque) / (massValue > 0f ? massValue : 1f) * dt;
			if (gravityFlag) velocityValue += Physics.gravity * dt;
			if (drag > 0f) velocityValue *= Math.Max(0f, 1f - drag * dt);
			if (angularDragValue > 0f) angularVelocity *= Math.Max(0f, 1f - angularDragValue * dt);
			Transform t = transform;
			t.position = t.position + velocityValue * dt;
			if (!freezeRotationFlag && angularVelocity.sqrMagnitude > 1e-12f)
			{
				float degrees = angularVelocity.magnitude * dt * (float)(180.0 / Math.PI);
				t.rotation = Quaternion.AngleAxis(degrees, angularVelocity.normalized) * t.rotation;
			}
		}
	}

	public class ConstantForce : Behaviour
	{
		Vector3 relativeTorqueValue = Vector3.zero;

		/// <summary>Torque in the body's own axes, applied every physics step.</summary>
		public Vector3 relativeTorque { get { return relativeTorqueValue; } set { relativeTorqueValue = value; } }
	}
}
