/*
 * Runs a two-stage countdown. After timer seconds it starts the bang sound and queues the bang
 * animation. After a further timerBeforeAnimation seconds it stops both sounds and deals 1000
 * damage. The idle sound starts in Start. Each sound goes through the shared CastSound coroutines
 * and is skipped when its audio source is unset.
 */
using UnityEngine;

[System.Serializable]
public class TimeBomb : MonoBehaviour
{
	public float timer = 0;
	public float timerBeforeAnimation = 0;
	public string bangAnimationName = "bang";
	public soundClass idleSound;
	public soundClass bangSound;
	CastSound castSound;

	public void Start (){
		
		castSound = MainSettingsController.registry.audioManager.castSound;
		if(idleSound.audioSource != null){
			// Marking each sound stopped and initiated prepares it for the CastSound Play and Stop
			// calls.
			idleSound.status = soundStatus.Stopped;
			idleSound.initiated = true;
			castSound.StartCoroutine(castSound.Play(idleSound));
		}
		if(bangSound.audioSource != null){
			bangSound.status = soundStatus.Stopped;
			bangSound.initiated = true;
		}
		
		Invoke("AnimBeforeBang", timer);
	}
	public void AnimBeforeBang (){
		if(bangSound.audioSource != null) castSound.StartCoroutine(castSound.Play(bangSound));
		animation.PlayQueued(bangAnimationName);
		Invoke("BangByTimer", timerBeforeAnimation);
		
	}
	public void BangByTimer (){
		if(bangSound.audioSource != null) castSound.StartCoroutine(castSound.Stop(bangSound));
		if(idleSound.audioSource != null) castSound.StartCoroutine(castSound.Stop(idleSound));
		LifeControl lifeControl = null;
		lifeControl = gameObject.GetComponent("LifeControl") as LifeControl;
		if(lifeControl){
			// Before the damage, the death replacement list is cut down to the single self-kill
			// entry; a LifeControl takes priority over a PlayerScript.
			lifeControl.deathReplacement=new DeathObject[]{lifeControl.deathReplacementKillSelf,};
			lifeControl.ApplyDamage(1000);
			return;
		}else{
			PlayerScript playerScript = null;
			playerScript = gameObject.GetComponent("PlayerScript") as PlayerScript;
			if(playerScript){
				playerScript.ApplyDamage(1000);
			}
		}
	}
}
