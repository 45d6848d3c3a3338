using UnityEngine;

/// <summary>
/// A body part that shakes when its mob is hit (LifeControl.hitRotateObjects): it turns by a random
/// angle between minRotateAngle and maxRotateAngle about one of its availableAngles axes (the one
/// chosen is written to axis) over rotationHitTime seconds, then turns back.
/// </summary>
[System.Serializable]
public class HitRotateObject
{
	public GameObject @object;
	public float minRotateAngle;
	public float maxRotateAngle;
	public float rotationHitTime = 0.2f;
	public boolVector3 availableAngles = new boolVector3(false, false, false);
	public HitRotateSigns signs = new HitRotateSigns();
	[HideInInspector]
	public boolVector3 axis = new boolVector3(false, false, false);
}
