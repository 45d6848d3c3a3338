using System;
using UnityEngine;

/// <summary>
/// Settings for the top-down camera mode; no angle limits here.
/// </summary>
[Serializable]
public class topCameraMovingMode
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
	/// <summary>
	/// Distance range the camera keeps to the watch point.
	/// </summary>
	public float maxDistanceToWatchPoint;
	//helps to count camera speed
	[HideInInspector]public Vector3 oldPosition = Vector3.zero;
}
