using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Casts the hit effects of ammo (AmmoScript.StartEffects). It sits on the MainSettingsController
/// (MainSettingsController.castEffect), so an effect's delay runs on even when the ammo is gone.
/// Each coroutine waits the effect's delay, then instantiates the effect prefab turned by its
/// rotation; with attachToObject the effect is parented to the object it was cast on.
/// </summary>
[Serializable]
public class CastEffect : MonoBehaviour
{
	/// <summary>
	/// Casts the effect at point, turned as the hit, on objectInteractWith.
	/// </summary>
	public virtual IEnumerator StartEffectByDelayAtPoint(Effects effect, Vector3 point, Quaternion rotation, Transform objectInteractWith)
	{
		if (effect.delay > 0f)
		{
			yield return new WaitForSeconds(effect.delay);
		}
		Cast(effect, point, rotation, objectInteractWith);
	}

	/// <summary>
	/// Casts the effect where the ammo is when the delay is over, turned as the ammo. Nothing is
	/// cast if the ammo was destroyed meanwhile.
	/// </summary>
	public virtual IEnumerator StartEffectByTimerAtAmmoPosition(Effects effect, Transform ammo)
	{
		if (effect.delay > 0f)
		{
			yield return new WaitForSeconds(effect.delay);
		}
		if ((bool)ammo)
		{
			Cast(effect, ammo.position, ammo.rotation, ammo);
		}
	}

	/// <summary>
	/// Casts one of a mob's own effects (PersonalEffects) on the mob: at the hit point, or where
	/// the ammo is if the effect is cast on the ammo's place and the ammo still exists.
	/// </summary>
	public virtual IEnumerator StartPersonalMobEffectByDelayAtPoint(Effects effect, Vector3 point, Quaternion rotation, Transform mob, Transform ammo)
	{
		if (effect.delay > 0f)
		{
			yield return new WaitForSeconds(effect.delay);
		}
		if (effect.activateOnAmmoPlace && (bool)ammo)
		{
			Cast(effect, ammo.position, ammo.rotation, mob);
		}
		else
		{
			Cast(effect, point, rotation, mob);
		}
	}

	private void Cast(Effects effect, Vector3 point, Quaternion rotation, Transform objectInteractWith)
	{
		// An entry with no prefab for the current effects mode casts nothing.
		if (!effect.effect)
		{
			return;
		}
		Transform instance = Instantiate(effect.effect, point, rotation * effect.rotation) as Transform;
		if (effect.attachToObject && (bool)instance && (bool)objectInteractWith)
		{
			instance.parent = objectInteractWith;
		}
	}
}
