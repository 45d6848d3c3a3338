using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A projected decal (blood) that stays destroyTimer seconds, then fades out over destroyLength
/// seconds and is destroyed. MainSettingsController sets both timers by detail level.
/// </summary>
[Serializable]
public class ProjectorScript : MonoBehaviour
{
	public float destroyTimer = 10f;

	public float destroyLength = 2f;

	public virtual void SetTimers(float destroyTimer, float destroyLength)
	{
		this.destroyTimer = destroyTimer;
		this.destroyLength = destroyLength;
	}

	public virtual IEnumerator Start()
	{
		// The timers are read while they run, so a change of detail level applies at once.
		float lived = 0f;
		while (lived < destroyTimer)
		{
			yield return null;
			lived += Time.deltaTime;
		}
		Projector projector = GetComponent(typeof(Projector)) as Projector;
		if (projector && projector.material)
		{
			// The decal fades its own copy, since the material is shared by the other decals.
			Material material = new Material(projector.material);
			projector.material = material;
			Color color = material.color;
			float startAlpha = color.a;
			float faded = 0f;
			while (faded < destroyLength)
			{
				yield return null;
				faded += Time.deltaTime;
				color.a = startAlpha * Mathf.Clamp01(1f - faded / destroyLength);
				material.color = color;
			}
		}
		Destroy(gameObject);
	}
}
