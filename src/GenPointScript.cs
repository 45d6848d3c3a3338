/*
 * Keeps a count of generators using a shared particle effect, showing the effect when any is in
 * use and hiding it when the count returns to zero.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GenPointScript : MonoBehaviour
{
	public int generatorsInUse;

	public GameObject particles;

	public virtual void SetParticlesEnable(bool state)
	{
		if (state)
		{
			particles.SetActiveRecursively(true);
			generatorsInUse++;
		}
		else
		{
			generatorsInUse--;
			// The clamp keeps extra disables from driving the count below zero; two enables and
			// one disable leave 1, so the particles stay on.
			generatorsInUse = (int) Mathf.Clamp(generatorsInUse, (float) 0, float.PositiveInfinity);
			if (generatorsInUse == 0) particles.SetActiveRecursively(false);
		}
	}

	public virtual void Main()
	{
	}
}
