/*
 * Plays a set of configured sounds through a CastSound component when an allowed object enters
 * this trigger. Awake adds the CastSound, and Start gives it the audio manager from the controller
 * registry. On entry, the other collider must match both the tag and the layer of one
 * objectsToInteract entry; then every sound entry is played.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SoundForTrigger
{
	public bool MovingDetector = true;
	
	public bool fl_active = true;
	
	/// <summary>
	/// Added to Time.time to give nextPlayTime after each play.
	/// </summary>
	public float deltaTime = 1.0f;
	public float nextPlayTime = -1.0f;
	
	public AudioSource audio;
	/// <summary>
	/// Passed to PlaySound as is; -1 is the initial value.
	/// </summary>
	public int id = -1;
	public float delayTime;
	public float timer;
	public float delayStop = 1.5f;
	public bool incrFlag = true;
	public bool decrFlag = true;
	public float minVolumeIncr;
	public float minVolumeDecr;
	public float stepVolumeIncrPerSecond = 5f;
	public float stepVolumeDecrPerSecond = 5f;
	public AudioRolloffMode rollOffMode = AudioRolloffMode.Logarithmic;
}

[System.Serializable]
public class SoundTrigger : MonoBehaviour
{
	public ObjectId[] objectsToInteract;
	public bool fl_chck = true;
	
	public CastSound castSound;
	
	public SoundForTrigger[] sound;
	
	public MainSettingsController mainSettingsControllerScr;
		
	public virtual void Awake()
	{
		GameObject mainSettingsController = GameObject.Find("MainSettingsController");
		mainSettingsControllerScr = mainSettingsController.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		castSound = this.gameObject.AddComponent(typeof(CastSound)) as CastSound;
	}
	
	public virtual void Start()
	{
		castSound.audioManager = MainSettingsController.registry.audioManager;
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Reset on every entry so a previous match does not carry over.
		fl_chck = false;
		foreach(var objectToInterac in objectsToInteract)
		{
			if((objectToInterac.tag == other.tag) && (objectToInterac.layer == other.gameObject.layer))
			{
				fl_chck = true;
				break;
			}
		}
		
		if(fl_chck)
		{
			foreach(var sn in sound)
			{
				// PlaySound is found by name at run time, so these twelve arguments must stay in
				// the order its parameters expect; the source's current volume is passed as a
				// value.
				UnityRuntimeServices.Invoke(castSound, "PlaySound", new object[] { sn.audio, sn.id, sn.incrFlag, sn.decrFlag, sn.minVolumeIncr, sn.minVolumeDecr, sn.audio.volume, sn.stepVolumeIncrPerSecond, sn.stepVolumeDecrPerSecond, sn.timer, sn.rollOffMode, sn.delayTime }, typeof(MonoBehaviour));
				sn.nextPlayTime = Time.time + sn.deltaTime;
			}
		}
	}
}
