using UnityEngine;

/// <summary>
/// A set of body parts spawned when a mob is torn apart at death (LifeControl.additiveParts): each
/// part gets the set's material and is scaled by scaleCoefficient.
/// </summary>
[System.Serializable]
public class AdditivePartsObjects
{
	public GameObject[] objects = new GameObject[0];
	public Material material;
	public float scaleCoefficient = 1;
}
