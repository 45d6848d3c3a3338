/*
 * Serializable settings holding two transforms, a shift vector and an enable flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class trainType {
	public bool         enabled;
	public Transform    @object;
	public Transform    shape;
	public Vector3      shift;
}
