using System;
using UnityEngine;

/// <summary>
/// A shift of a point along chosen axes: shift is applied on the axes set in axis
/// (WeaponScript.personalCursorShift, the aim shift of a gun).
/// </summary>
[Serializable]
public class Vector3shift
{
	public Vector3boolean axis;

	public Vector3 shift;

	public Vector3shift(Vector3boolean axis, Vector3 shift)
	{
		this.axis = axis;
		this.shift = shift;
	}
}
