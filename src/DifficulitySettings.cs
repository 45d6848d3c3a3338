/*
 * Serializable record pairing a Difficulity value with coefficient fields: four default to 1 and
 * two to zero.
 */
using UnityEngine;

[System.Serializable]
public class DifficulitySettings
{
	public Difficulity difficulity;
	public float mobSpeedCoeff = 1;
	public float mobMaxSpeedCoef;
	public float playerHPCoeff = 1;
	public float playerSpeedCoeff = 1;
	public float playerDamageCoeff = 1;
	public float towersHPCoeff;
}
