/*
 * On Start, picks one RandSound entry at random, loads its clip and settings into the AudioSource,
 * wraps them in a soundClass and has the shared CastSound play it. On disable, it asks CastSound
 * to stop that same object. MainSettingsController's registry supplies CastSound and the
 * randomizer.
 */
using UnityEngine;

[System.Serializable]
public class RandSound
{
	public AudioClip clip;
	public int index = -1;
	public float timer;
	public bool incrFlag;
	public bool decrFlag;
	public float changeVolumeTime;
	public PitchSettings pitchSettings;
	public AudioRolloffMode rollOffMode = AudioRolloffMode.Logarithmic;
}

[System.Serializable]
public class RandomSoundOnAwake : MonoBehaviour
{
	public RandSound[] soundArray;
	public AudioSource source;
	public int priority = 40;
	private CastSound castSound;
	private MainSettingsController mainSettingsControllerScr;
	private soundClass soundObject;
	
	public virtual void Start ()
	{
		mainSettingsControllerScr = MainSettingsController.registry.msc;
		castSound = MainSettingsController.registry.audioManager.castSound;
		
		int rand = MainSettingsController.registry.Randomize(0,soundArray.Length - 1);
		source.priority = priority;
		source.clip = soundArray[rand].clip;
		
		soundObject = new soundClass(source,soundArray[rand].index,soundArray[rand].timer,soundArray[rand].incrFlag,
		soundArray[rand].decrFlag,soundArray[rand].changeVolumeTime,soundArray[rand].pitchSettings,soundArray[rand].rollOffMode,false);
		
		// The coroutine runs on castSound rather than on this component.
		castSound.StartCoroutine(castSound.Play(soundObject));
	}
	
	public virtual void OnDisable ()
	{	
		// Both fields are set only in Start, so nothing is stopped if Start never ran.
		if(castSound != null && soundObject != null)
		{
			soundObject.decreaseVolume = false;
			castSound.StartCoroutine(castSound.Stop(soundObject));
		}
	}
}
