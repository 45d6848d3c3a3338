/*
 * Serializable damage degradation settings, with a hidden coefficient that starts at zero.
 */
using System;
using UnityEngine;

[System.Serializable]
public class damageDegradationType {
	public bool enabled;
	public float distance;
	public float value;
	[HideInInspector]
	public float  coefficient = 0;
}
