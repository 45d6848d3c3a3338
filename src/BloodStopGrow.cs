/*
 * Stops particle growth 0.4 seconds after the object wakes by setting the particle animator's size
 * growth to zero.
 */
using UnityEngine;
using System.Collections;

public class BloodStopGrow : MonoBehaviour{
	
	public void Awake(){
		StartCoroutine(StopGrow());
	}
	
	public IEnumerator StopGrow(){
		yield return new WaitForSeconds(0.4f);
		
		((ParticleAnimator)gameObject.GetComponent(typeof(ParticleAnimator))).sizeGrow = 0;
	}
}
