using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// On "LightManage": switches the scene's lights on and off, at once or fading their intensity
/// over fadeLong frames. sceneLightsOn is what the save keeps.
/// </summary>
[Serializable]
public class LightManage : MonoBehaviour
{
	// The scene's lights this manager drives; their intensities at load are their "on" values.
	public Light[] lights = new Light[0];

	public bool sceneLightsOn = true;

	// Frames a fade takes.
	public int fadeLong = 100;

	private float[] onIntensities;

	// Each fade takes a new number; an older fade stops when it sees it has been replaced.
	private int fadeNumber;

	public virtual void Awake()
	{
		onIntensities = new float[lights.Length];
		for (int i = 0; i < lights.Length; i++)
			onIntensities[i] = lights[i].intensity;
	}

	public virtual void TurnLight(bool on)
	{
		fadeNumber++;
		sceneLightsOn = on;
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].intensity = on ? onIntensities[i] : 0f;
			lights[i].enabled = on;
		}
	}

	public virtual void FadeLightOn()
	{
		sceneLightsOn = true;
		StartCoroutine(Fade(true));
	}

	public virtual void FadeLightOff()
	{
		sceneLightsOn = false;
		StartCoroutine(Fade(false));
	}

	/// <summary>
	/// Moves every light from its present intensity to its on value (or to 0) in fadeLong equal
	/// steps, one per frame. A light faded off is disabled at the end.
	/// </summary>
	public virtual IEnumerator Fade(bool on)
	{
		int number = ++fadeNumber;
		float[] from = new float[lights.Length];
		for (int i = 0; i < lights.Length; i++)
		{
			from[i] = lights[i].intensity;
			if (on) lights[i].enabled = true;
		}
		int steps = fadeLong > 0 ? fadeLong : 1;
		for (int step = 1; step <= steps; step++)
		{
			yield return null;
			if (number != fadeNumber) yield break;
			float t = (float)step / steps;
			for (int i = 0; i < lights.Length; i++)
			{
				float to = on ? onIntensities[i] : 0f;
				lights[i].intensity = from[i] + (to - from[i]) * t;
			}
		}
		if (!on)
			for (int i = 0; i < lights.Length; i++)
				lights[i].enabled = false;
	}
}
