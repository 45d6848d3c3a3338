/*
 * Fades this object's Light to zero and then destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HighlightLight : MonoBehaviour
{
	/// <summary>
	/// Runs only when started as a coroutine; each frame it lowers intensity by Time.deltaTime, so
	/// about one unit per second, and an intensity of 2 takes about 2 seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator TurnOffLight()
	{
		Light liLight = ((Light) ((Component) this).gameObject.GetComponent(typeof(Light)));
		float lightIntensity = liLight.intensity;
		MonoBehaviour.print(lightIntensity);
		while (lightIntensity > 0)
		{
			yield return null;
			lightIntensity -= Time.deltaTime;
			liLight.intensity = lightIntensity;
		}
		UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
	}

	public virtual void Main()
	{
	}
}
