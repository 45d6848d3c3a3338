/*
 * Makes a second straight move after TurnAmmo_1's duration. A coroutine waits that long and sets
 * the flag, after which Update moves the object by turnValue over the AdvanceAction time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TurnAmmo_2 : MonoBehaviour
{
	[HideInInspector]
	public float time;
	public AdvanceAction advanceActionScript;
	public Vector3 turnValue;
	Vector3 turnSpeed;
	[HideInInspector]
	public Vector3 startPosition;
	public TurnAmmo_1 turnAmmo_1;
	private bool fl=false;
	float disableTime=-1;

	public void OnEnable (){
		time=advanceActionScript.time;
		startPosition=transform.localPosition;
		turnSpeed=turnValue/time;
		// The end time adds both durations because moving begins only after the wait.
		disableTime=Time.time+turnAmmo_1.time+time;
		StartCoroutine(Wait());
	}
	public void Update (){
		if(fl==true){
			transform.Translate(turnSpeed*Time.deltaTime);
			if(Time.time >= disableTime)advanceActionScript.enabled=false;
		}
	}
	public IEnumerator Wait (){
		yield return new WaitForSeconds(turnAmmo_1.time);
		fl=true;
	}
}
