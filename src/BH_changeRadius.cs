/*
 * Grows or shrinks objectToCorrect at a fixed rate for a timed window after enabling. Each frame
 * it also rescales the light range and the selected emitter ranges by the object's world x-scale
 * relative to initScale. OnEnable resets the scale and the effects to their base values. Reaching
 * the size limit or the end of the time disables the AdvanceAction script.
 */
using UnityEngine;

[System.Serializable]
public class BH_changeRadius : MonoBehaviour
{
	public GameObject objectToCorrect;
	public BH_changeRadius bh_changeRadius;
	public float time=0;
	public AdvanceAction advanceActionScript;
	private float disableTime=-1;
	public bool increaseOn=true;
	public Vector3 stepPerSecond=Vector3.one;
	private int growing_coef=1;
	public float minObjectScale;
	public float maxObjectScale=1;
	public Light pointLight;
	public ParticleEmitter emitter;
	public float measureMinSize=0.25F;
	public float measureMaxSize=0.5F;
	public float measureMinEmission=45;
	public float measureMaxEmission=65;
	public float measureMinEnergy=1;
	public float measureMaxEnergy=1;
	public float measureLightRange=1;
	public Vector3 initScale=Vector3.one;
	public bool changeSize;
	public bool changeEmission;
	public bool changeEnergy;
	public void OnEnable (){
		// Enabling and disabling are copied onto the linked component, so chained instances start
		// and stop together.
		if(bh_changeRadius) bh_changeRadius.enabled=true;
		// When an AdvanceAction is set, its time replaces the inspector value, and scaling runs
		// until Time.time reaches disableTime.
		if(advanceActionScript) time=advanceActionScript.time;
		disableTime=Time.time+time;
		objectToCorrect.transform.localScale=initScale;
		if(pointLight)pointLight.range=measureLightRange;
		if(emitter){
			emitter.emit=true;
			if(changeSize){
				emitter.minSize=measureMinSize;
				emitter.maxSize=measureMaxSize;
			}
			if(changeEmission){
				emitter.minEmission=measureMinEmission;
				emitter.maxEmission=measureMaxEmission;
			}
			if(changeEnergy){
				emitter.minEnergy=measureMinEnergy;
				emitter.maxEnergy=measureMaxEnergy;
			}
		}
		if(increaseOn)growing_coef=1;
		else growing_coef=-1;
	}
	public void OnDisable (){
		if(emitter)emitter.emit=false;
		if(bh_changeRadius) bh_changeRadius.enabled=false;
	}
	public void Update (){
		if(stepPerSecond!=Vector3.zero){
			if(increaseOn){
				// The limit test reads only the world x-scale, so a scaled parent changes when it
				// fires; with no AdvanceAction this component disables itself instead.
				if(objectToCorrect.transform.lossyScale.x>maxObjectScale){
					if(advanceActionScript)advanceActionScript.enabled=false; else enabled=false;
				}
			}else {
				if(objectToCorrect.transform.lossyScale.x<minObjectScale){
					if(advanceActionScript)advanceActionScript.enabled=false; else enabled=false;
				}
			}
		}
		if(disableTime!=-1){
			if(Time.time<disableTime)
				objectToCorrect.transform.localScale+=growing_coef*stepPerSecond*Time.deltaTime; 
			else{
				if(advanceActionScript)advanceActionScript.enabled=false;
			}
		}
		// Example: initScale.x 1, a step of 0.5 per second, and 2 seconds of growth under an
		// unscaled parent give a lossy x of 2, so coef is 2 and doubles the light range and each
		// enabled emitter range.
		float coef=objectToCorrect.transform.lossyScale.x/initScale.x;
		
		if(pointLight)pointLight.range=measureLightRange*coef;
		if(emitter){
			if(changeSize){
				emitter.minSize=measureMinSize*coef;
				emitter.maxSize=measureMaxSize*coef;
			}
			if(changeEmission){
				emitter.minEmission=measureMinEmission*coef;
				emitter.maxEmission=measureMaxEmission*coef;
			}
			if(changeEnergy){
				emitter.minEnergy=measureMinEnergy*coef;
				emitter.maxEnergy=measureMaxEnergy*coef;
			}
		}
	}
}
