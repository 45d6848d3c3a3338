using System;
using UnityEngine;

/// <summary>
/// Settings for the camera used while placing a tower.
/// </summary>
[Serializable]
public class towerPlacingCameraMovingMode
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
	//camera moving speed
	public float movingSpeed;
	//object on ground
	public GameObject objectToDisable;
	/// <summary>
	/// Scale applied to camera rotation in this mode.
	/// </summary>
	public float angleRotationCoef=0.4f;
	//helps to count camera speed
	[HideInInspector]public Vector3 oldPosition = Vector3.zero;
	//object to place after showing
	public GameObject objectToInstantiate;
	/// <summary>
	/// Where objectToInstantiate is placed.
	/// </summary>
	public Transform instantiatePosition;
}
