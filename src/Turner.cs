/*
 * Randomly orients its object on Awake, choosing one of eight orientations.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class Turner : MonoBehaviour
{
	public virtual void Awake()
	{
		// Integer Range excludes its max, so x becomes 0 or 180 and y becomes 0, 90, 180 or 270.
		int rotOX = UnityEngine.Random.Range(0, 2);
		int rotOXAngle = 180 * rotOX;
		Vector3 angles = this.transform.localEulerAngles;
		angles.x = (float)rotOXAngle;
		this.transform.localEulerAngles = angles;
		int rotOY = UnityEngine.Random.Range(0, 4);
		int rotOYAngle = 90 * rotOY;
		angles = this.transform.localEulerAngles;
		angles.y = (float)rotOYAngle;
		this.transform.localEulerAngles = angles;
	}

	public virtual void Main()
	{
	}
}
