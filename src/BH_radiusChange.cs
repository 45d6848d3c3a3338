/*
 * Changes the SphereCollider radius at a constant rate from startRadius toward endRadius over time
 * seconds, then disables itself.
 */
using UnityEngine;

[System.Serializable]
public class BH_radiusChange : MonoBehaviour
{
	public float time=0;

	public float startRadius=0;

	public float endRadius=0;
	
	float speedChange=0;

	SphereCollider sphereCollider;

	public float mistake=0.001f;

	public void Start (){
		sphereCollider = gameObject.GetComponent(typeof(SphereCollider)) as SphereCollider;

		sphereCollider.radius=startRadius;

		// A zero duration is replaced by a tiny one so the division below stays finite.
		if(time==0) time=0.000001f;

		speedChange=(endRadius-startRadius)/time;

	}
	public void Update (){
		// Example: start 0, end 2 and time 4 give a rate of 0.5 per second, so changing stops once
		// the gap to 2 drops below 0.5.
		if(Mathf.Abs(sphereCollider.radius-endRadius)>=Mathf.Abs(speedChange)){
			
			sphereCollider.radius += speedChange*Time.deltaTime;
			if(sphereCollider.radius<0)sphereCollider.radius=0;			
		}else{
			this.enabled=false;
		}
	}
}
