/*
 * Plays a one-time slow-motion effect. After pause seconds, Time.timeScale is lowered in steps
 * until it reaches timeScaleOnExtremum. It holds there for pauseAferSlowTime and is then raised
 * back to 1.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TimeEditor : MonoBehaviour
{
	public float pause;

	public float slowDownSpeed;

	public float pauseAferSlowTime;

	public float timeScaleOnExtremum;

	public float speedUpSpeed;

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(this.pause);
		while (true)
		{
			// Each 0.1 s step removes a tenth of slowDownSpeed, so a value of 2 gives 1, 0.8, 0.6
			// and onward to the extremum. The clamp keeps the scale within 0..1.
			Time.timeScale -= this.slowDownSpeed / 10f;
			Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);
			yield return base.StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(0.1f));
			if (Time.timeScale <= this.timeScaleOnExtremum)
			{
				break;
			}
		}
		yield return base.StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(this.pauseAferSlowTime));
		while (true)
		{
			Time.timeScale += this.speedUpSpeed / 10f;
			Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);
			yield return base.StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(0.1f));
			if (Time.timeScale >= 1f)
			{
				Time.timeScale = 1f;
				break;
			}
		}
		yield break;
	}

	public virtual void Main()
	{
	}
}
