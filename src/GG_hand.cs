/*
 * Each frame after animation, forces the local rotation to the inspector angles, writing z, then
 * x, then y, one axis at a time.
 */
using UnityEngine;

[System.Serializable]
public class GG_hand : MonoBehaviour {
	
	public float xRotation;
	public float yRotation;
	public float zRotation;
	
	void LateUpdate () {

		var x = zRotation;
		var vectr = transform.localRotation;
		var angles = vectr.eulerAngles;
		angles.z = x;
		vectr.eulerAngles = angles;
		transform.localRotation = vectr;

		x = xRotation;
		vectr = transform.localRotation;
		angles = vectr.eulerAngles;
		angles.x = x;
		vectr.eulerAngles = angles;
		transform.localRotation = vectr;

		x = yRotation;
		vectr = transform.localRotation;
		angles = vectr.eulerAngles;
		angles.y = x;
		vectr.eulerAngles = angles;
		transform.localRotation = vectr;

	}
}
