using UnityEngine;

/// <summary>
/// One sound of an effect (AudioForEffects): its source and audio channel, with the same play
/// settings as AmmoSound. A negative index is filled in by the effect's users from the clip name.
/// </summary>
[System.Serializable]
public class EffectSound
{
	public AudioSource audio;
	public int index = -1;
	public float timer;
	public bool incrFlag = true;
	public bool decrFlag = true;
	public float changeVolumeTime;
	public PitchSettings pitchSettings;
	public AudioRolloffMode rollOffMode = AudioRolloffMode.Logarithmic;
	public bool controllableByChannels = true;

	[HideInInspector]
	public soundClass soundObject;
}
