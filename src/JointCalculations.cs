using UnityEngine;

/// <summary>
/// Inverse kinematics for a chain of three joints with two bones (ShakeHands: shoulder, elbow,
/// hand).
/// </summary>
public static class JointCalculations
{
	/// <summary>
	/// Turns nodes[0] (the root joint) and nodes[1] (the middle joint) so that nodes[2] (the end)
	/// reaches target; a target out of reach is pointed at with the chain stretched as far as it
	/// goes. The bones keep their lengths, and the chain bends on the side it already bends to.
	/// nodes[1] must be a child of nodes[0], and nodes[2] of nodes[1].
	/// </summary>
	public static void ThreeNodesSolve(Transform[] nodes, Vector3 target)
	{
		Vector3 root = nodes[0].position;
		Vector3 upper = nodes[1].position - root;
		Vector3 lower = nodes[2].position - nodes[1].position;
		Vector3 toTarget = target - root;
		float upperLength = upper.magnitude;
		float lowerLength = lower.magnitude;
		float reach = toTarget.magnitude;
		// A bone of no length, or a target on the root joint, gives no direction to solve for.
		if (upperLength == 0f || lowerLength == 0f || reach == 0f)
		{
			return;
		}
		Vector3 direction = toTarget.normalized;
		// The reach is kept between the difference and the sum of the bones, where the triangle
		// of the two bones and the reach exists.
		reach = Mathf.Clamp(reach, Mathf.Abs(upperLength - lowerLength) + 0.0001f, upperLength + lowerLength - 0.0001f);
		// The bend side is the part of the upper bone square to the root-target line. A chain lying
		// on that line bends toward the root joint's up, or its right if up is on the line too.
		Vector3 bend = upper - direction * Dot(upper, direction);
		if (bend.sqrMagnitude < 1E-08f)
		{
			bend = nodes[0].up - direction * Dot(nodes[0].up, direction);
		}
		if (bend.sqrMagnitude < 1E-08f)
		{
			bend = nodes[0].right - direction * Dot(nodes[0].right, direction);
		}
		bend = bend.normalized;
		// Law of cosines: how far along the root-target line the middle joint lies, and how far
		// off it.
		float along = (upperLength * upperLength - lowerLength * lowerLength + reach * reach) / (2f * reach);
		float offSquared = upperLength * upperLength - along * along;
		float off = (offSquared > 0f) ? Mathf.Sqrt(offSquared) : 0f;
		Vector3 middle = root + direction * along + bend * off;
		nodes[0].rotation = Quaternion.FromToRotation(upper, middle - root) * nodes[0].rotation;
		Vector3 end = root + direction * reach;
		Vector3 middleNow = nodes[1].position;
		nodes[1].rotation = Quaternion.FromToRotation(nodes[2].position - middleNow, end - middleNow) * nodes[1].rotation;
	}

	private static float Dot(Vector3 a, Vector3 b)
	{
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}
}

// PowerUpButton.cs and PowerUpStore.cs were made from the editor's template and keep its
// "using AssemblyCSharp;", though nothing of theirs is in that namespace. Declaring it is enough
// for the directive to compile.
namespace AssemblyCSharp
{
}
