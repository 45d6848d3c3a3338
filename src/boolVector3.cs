/*
 * Serializable triple of booleans, one for each axis x, y and z.
 */
using System;
using UnityEngine;

[System.Serializable]
public class boolVector3 {
	public bool x;
	public bool y;
	public bool z;
	public boolVector3(bool X, bool Y, bool Z){
		x = X;
		y = Y;
		z = Z;
	}
}
