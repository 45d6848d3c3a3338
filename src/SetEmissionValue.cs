/*
 * Lowers this object's particle emission as the game state advances: starting min and max emission
 * are captured, then every 8 seconds both are scaled by one minus the current state index's
 * fraction of awc's last index.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SetEmissionValue : MonoBehaviour
{
	private float startMinEmission;
	private float startMaxEmission;
	private StatesFlow sf;

	public SetEmissionValue()
	{
	}

	public virtual IEnumerator Start()
	{
		startMinEmission = ((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).minEmission;
		startMaxEmission = ((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).maxEmission;
		yield return null;
		yield return null;
		sf = MainSettingsController.registry.statesFlow;
		InvokeRepeating("resetEmission", 0, 8);
	}

	public virtual void resetEmission()
	{
		float statesCount = sf.awc.Length - 1;
		float currentState = sf.currentStateIndex;
		// Example: 5 entries in awc and state 2 give 2/4 = 0.5, halving emission; the last state
		// gives zero.
		var normalCurSatete = currentState / statesCount;
		((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).minEmission = startMinEmission * (1 - normalCurSatete);
		((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).maxEmission = startMaxEmission * (1 - normalCurSatete);
	}
}
