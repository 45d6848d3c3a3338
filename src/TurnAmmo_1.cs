/*
 * Moves this object in local space by turnValue, spread evenly over the AdvanceAction time, then
 * disables that script.
 */
using UnityEngine;

[System.Serializable]
public class TurnAmmo_1 : MonoBehaviour
{
	[HideInInspector]
	public float time;
	public AdvanceAction advanceActionScript;
	public Vector3 turnValue;
	Vector3 turnSpeed;
	[HideInInspector]
	public Vector3 startPosition;
	float disableTime=-1;

	public void OnEnable (){
		time=advanceActionScript.time;
		startPosition=transform.localPosition;
		// Example: a turnValue of (0,2,0) over a time of 0.5 gives 4 units per second.
		turnSpeed=turnValue/time;
		disableTime=Time.time+time;
	}
	public void Update (){

		transform.Translate(turnSpeed*Time.deltaTime);
		if(Time.time >= disableTime)advanceActionScript.enabled=false;
	}
}
