/*
 * Turns all listed emitters on while enabled and off when disabled; with an AdvanceAction set, it
 * disables that script once the action's time has passed since enabling.
 */
using UnityEngine;

[System.Serializable]
public class BH_enableEmitTemporarily : MonoBehaviour
{
	[HideInInspector]
	public float time;
	public AdvanceAction advanceActionScript;
	private float disableTime=-1;
	public ParticleEmitter[] emitters;
	public void OnEnable (){
		if(advanceActionScript){
			time=advanceActionScript.time;
			disableTime=Time.time+time;
		}
		if(emitters!=null){
			foreach(var e in emitters)
				e.emit=true;
		}
	}
	public void OnDisable (){
		if(emitters!=null){
			foreach(var e in emitters)
				e.emit=false;
		}
	}
	public void Update (){
		// Without an AdvanceAction, disableTime stays -1 and this check never fires.
		if(disableTime!=-1 && Time.time >= disableTime)advanceActionScript.enabled=false;
	}
}
