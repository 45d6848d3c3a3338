using System;
using UnityEngine;

/// <summary>
/// Settings for the behind-the-object camera mode.
/// </summary>
[Serializable]
public class backCameraMovingMode
{
	//watched object
	public GameObject objectToWatch;
	/// <summary>
	/// Tag used to find the watched object.
	/// </summary>
	public string objectToWatchTag="Player";
	//point to track shift relatively to the object
	public Vector3 pointToWatchShift;
	//vector camera should be shifted on
	public Vector3 cameraPositionShift;
	//camera intensity
	public float minDistanceToWatchPoint;
	public float maxDistanceToWatchPoint;
	//max camera deviation angles
	public float minAngleY;
	/// <summary>
	/// Limits on camera deviation around Y.
	/// </summary>
	public float maxAngleY;
	//helps to count camera speed
	[HideInInspector]public Vector3 oldPosition = Vector3.zero;
}
