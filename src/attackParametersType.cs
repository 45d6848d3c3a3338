/*
 * Serializable group of an attack's damage, force and distance values.
 */
using UnityEngine;

[System.Serializable]
public class attackParametersType {
	public float damage;
	public float force;
	public float distance;
}
