using UnityEngine;

/// <summary>
/// Plays the sounds of an effect object (hit particles, explosions, fire) through CastSound while
/// the component is enabled. Disabling it fades them out, which is why TimerControl and
/// explosionDamage disable it just before they destroy the effect.
/// </summary>
[System.Serializable]
public class AudioForEffects : MonoBehaviour
{
	public EffectSound[] sound = new EffectSound[0];
	private CastSound castSound;
	private bool started;

	public virtual void Start()
	{
		castSound = MainSettingsController.registry.audioManager.castSound;
		started = true;
		PlaySound();
	}

	// The first start is left to Start, when the registry is sure to be set up.
	public virtual void OnEnable()
	{
		if (started)
			PlaySound();
	}

	public virtual void OnDisable()
	{
		StopSound();
	}

	/// <summary>
	/// Each sound gets a fresh soundClass and is played on the shared CastSound, so the play goes on
	/// even if this object is deactivated. A sound still playing is cut off first.
	/// </summary>
	public virtual void PlaySound()
	{
		foreach (EffectSound es in sound)
		{
			if (es.audio == null)
				continue;
			if (es.soundObject != null)
				es.soundObject.status = soundStatus.Stopped;
			es.soundObject = new soundClass(es.audio, es.index, es.timer, es.incrFlag, es.decrFlag,
				es.changeVolumeTime, es.pitchSettings, es.rollOffMode, false);
			es.soundObject.controllableByChannels = es.controllableByChannels;
			castSound.StartCoroutine(castSound.Play(es.soundObject));
		}
	}

	// Starts the sounds again from the beginning (a fire that is lit anew).
	public virtual void ResetSound()
	{
		if (castSound == null)
			return;
		PlaySound();
	}

	// Fades the sounds out (CastSound.Stop), or stops them at once where they have no fade.
	public virtual void StopSound()
	{
		if (castSound == null)
			return;
		foreach (EffectSound es in sound)
			if (es.soundObject != null)
				castSound.StartCoroutine(castSound.Stop(es.soundObject));
	}
}
