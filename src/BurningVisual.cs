/*
 * Fades a legacy particle emitter over destroyTimer seconds, then stops the effect's sound and
 * destroys the object. Start copies the emitter's starting values into private fields when an
 * emitter is attached. Fade is a coroutine: each frame it shrinks every parameter flagged in
 * burnParametersForDecrease by its own value times deltaTime, so each one decays roughly
 * exponentially. ResetBurn and Fade both act on the AudioForEffects component on the same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BurningVisual : MonoBehaviour
{
	/// <summary>
	/// Flags choosing which emitter values Fade decays; Fade reads it whenever an emitter is
	/// attached.
	/// </summary>
	public BurnParametersForCheck burnParametersForDecrease;
	/// <summary>
	/// Length of the fade in seconds; the object is destroyed once this much time has passed.
	/// </summary>
	public float destroyTimer = 1.7f;
	float minEnergyDecrStep = 0.07f;
	float maxEnergyDecrStep = 0.21f;
	float minSizeDecrStep = 0.5f;
	float maxSizeDecrStep = 0.8f;
	Vector3 rndVelocityDecrStep = new Vector3(4.2f, 6.3f, 4.2f);
	Vector3 localVelocityDecrStep = new Vector3(0, 5.7f, 0);

	public virtual void Start()
	{
		// With no emitter attached, the fields keep their initial values.
		if (particleEmitter)
		{
			minEnergyDecrStep = particleEmitter.minEnergy;
			maxEnergyDecrStep = particleEmitter.maxEnergy;
			minSizeDecrStep = particleEmitter.minSize;
			minSizeDecrStep = particleEmitter.minSize;
			rndVelocityDecrStep = particleEmitter.rndVelocity;
			localVelocityDecrStep = particleEmitter.localVelocity;
		}
	}

	public virtual void ResetBurn()
	{
		// Only the sound is restarted; emitter values already reduced by Fade stay reduced.
		AudioForEffects afe = gameObject.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
		if (afe) afe.ResetSound();
	}

	public virtual IEnumerator Fade()
	{
		if (particleEmitter)
		{
			float timePassed = 0;
			while (timePassed < destroyTimer)
			{
				// Yielding first means the first reduction happens on the next frame, and
				// timePassed counts real elapsed time.
				yield return null;
				timePassed += Time.deltaTime;

				if (burnParametersForDecrease.energy)
				{
					// Each frame multiplies the value by (1 - deltaTime); at 50 fps that is 0.98
					// per frame, about 0.18 of the start value after 1.7 s. A frame longer than
					// one second would make it negative.
					particleEmitter.minEnergy -= particleEmitter.minEnergy * Time.deltaTime;
					particleEmitter.maxEnergy -= particleEmitter.maxEnergy * Time.deltaTime;
				}

				if (burnParametersForDecrease.size)
				{
					particleEmitter.minSize -= particleEmitter.minSize * Time.deltaTime;
					particleEmitter.maxSize -= particleEmitter.maxSize * Time.deltaTime;
				}

				if (burnParametersForDecrease.rndVelocity.x)
				{
					// rndVelocity is a Vector3 struct returned by a property, so one component is
					// changed on a copy and the whole vector is assigned back.
					float d = particleEmitter.rndVelocity.x - particleEmitter.rndVelocity.x * Time.deltaTime;
					var a = particleEmitter.rndVelocity;
					a.x = d;
					particleEmitter.rndVelocity = a;
				}

				if (burnParametersForDecrease.rndVelocity.y)
				{
					float d = particleEmitter.rndVelocity.y - particleEmitter.rndVelocity.y * Time.deltaTime;
					var a = particleEmitter.rndVelocity;
					a.y = d;
					particleEmitter.rndVelocity = a;
				}

				if (burnParametersForDecrease.rndVelocity.z)
				{
					float d = particleEmitter.rndVelocity.z - particleEmitter.rndVelocity.z * Time.deltaTime;
					var a = particleEmitter.rndVelocity;
					a.z = d;
					particleEmitter.rndVelocity = a;
				}

				if (burnParametersForDecrease.localVelocity.x)
				{
					float d = particleEmitter.localVelocity.x - particleEmitter.localVelocity.x * Time.deltaTime;
					var a = particleEmitter.localVelocity;
					a.x = d;
					particleEmitter.localVelocity = a;
				}

				if (burnParametersForDecrease.localVelocity.y)
				{
					float d = particleEmitter.localVelocity.y - particleEmitter.localVelocity.y * Time.deltaTime;
					var a = particleEmitter.localVelocity;
					a.y = d;
					particleEmitter.localVelocity = a;
				}

				if (burnParametersForDecrease.localVelocity.z)
				{
					float d = particleEmitter.localVelocity.z - particleEmitter.localVelocity.z * Time.deltaTime;
					var a = particleEmitter.localVelocity;
					a.z = d;
					particleEmitter.localVelocity = a;
				}
			}
		}

		// Also reached at once when no emitter is attached, so the object is destroyed without
		// fading.
		AudioForEffects afe = gameObject.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
		if (afe) afe.StopSound();
		UnityEngine.Object.Destroy(gameObject);
	}
}
