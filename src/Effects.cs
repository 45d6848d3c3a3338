using System;
using UnityEngine;

/// <summary>
/// One effect an ammo (AmmoScript.effects) or a mob (PersonalEffects.effects) casts on a hit,
/// played by CastEffect. effect is the prefab in use: the owner's Start sets it to standartEffect
/// or childEffect by MainSettingsController.modeOfEffects, and sets rotation from rotationAngle.
/// </summary>
[Serializable]
public class Effects
{
	public Transform effect;

	public Transform standartEffect;

	public Transform childEffect;

	// Cast where the ammo is rather than at the hit point.
	public bool activateOnAmmoPlace;

	// The death effect replaces the mob's own death (LifeControl.deathReplaced).
	public bool isDeathEffect;

	// Seconds from the hit to the effect.
	public float delay;

	// The effect follows the object it was cast on.
	public bool attachToObject;

	// Added to the rotation of the hit, in degrees.
	public Vector3 rotationAngle;

	[HideInInspector]
	public Quaternion rotation = Quaternion.identity;
}
