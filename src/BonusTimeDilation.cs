/*
 * Slow-motion bonus that sets the global slowing flag, drops Time.timeScale to 0.3 and, when
 * tiltShift is on, enables the main camera's TiltShift effect and ramps its smoothness from 20
 * down to the registry's camSmoothness. Pick runs smoothSmooth to completion, waits, then starts
 * DestroyGO. DestroyGO ramps smoothness back up, disables the effect, removes the feedback
 * particles and restores time scale 1. OnDestroy repeats that restore, so time and camera reset
 * even if the object is destroyed mid-effect. With activePerkMode set, the object is not destroyed
 * when the effect ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusTimeDilation : MonoBehaviour {

	public bool activePerkMode;
	public float activityTime;

	public GameObject feedbackParticlesGO;
	private GameObject feedbackParticlesInst;

	public bool activateTrigger;

	private PlayerScript playerScript;

	public float smothness;

	public bool tiltShift;

	public BonusTimeDilation()
	{
		tiltShift = true;
	}

	public void Start()
	{
		Vector3 pos = transform.position;
		pos.y += 1;
		transform.position = pos;
	}

	public IEnumerator Pick()
	{
		MainSettingsController.slowing = true;
		Transform player = GameObject.FindWithTag("Player").transform;
		playerScript = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));

		Destroy((BonusBahaviourLifetime)GetComponent(typeof(BonusBahaviourLifetime)));
		Destroy((BonusBehaviourRotation)GetComponent(typeof(BonusBehaviourRotation)));
		if(gameObject.renderer)
			Destroy (gameObject.renderer);

		if(feedbackParticlesGO)
		{
			print ("feedbackParticlesInst");
			feedbackParticlesInst = (GameObject)Instantiate(feedbackParticlesGO, player.position, player.rotation);
			feedbackParticlesInst.transform.parent = player;
		}

		yield return StartCoroutine(smoothSmooth());

		// WaitForSeconds counts scaled time, so multiplying by the current scale keeps the real
		// duration near activityTime. For example, with activityTime 10 at scale 0.3 it waits 3
		// scaled seconds, which is 10 real seconds.
		yield return new WaitForSeconds(activityTime * Time.timeScale);

		StartCoroutine(DestroyGO());
	}

	public IEnumerator smoothSmooth()
	{
		print ("smoothSmooth "+ tiltShift);

		Time.timeScale = 0.3f;
		playerScript.curTimeScale = 0.3f;

		if(tiltShift)
		{
			TiltShift ts;
			try
			{
				print ("smoothSmooth try");
				GameObject cam = GameObject.FindWithTag("MainCamera").gameObject;
				ts = (TiltShift)cam.GetComponent(typeof(TiltShift));
				if(ts)
				{
					print ("smoothSmooth try smothness = MainMenuSettings.registry.camSmoothness;");
					ts.enabled = true;
					smothness = MainSettingsController.registry.camSmoothness;
				}
			}
			catch (System.Exception)
			{
				print("!!!!!!");
				// If the lookup throws or the camera has no TiltShift, the coroutine ends here
				// with the time scale already lowered.
				yield break;
			}
			
			if(!ts)
				yield break;

			ts.smoothness = 20;

			GUIScript gui = MainSettingsController.registry.gui;
			
			// Each step lowers smoothness by 0.8, so a target of 5 takes 19 steps and ends at 4.8.
			// The assignment after the loop snaps it to exactly 5.
			while(ts.smoothness > smothness)
			{
				ts.smoothness -= 0.8f;
				print("smoothnes fade in "+ ts.smoothness);
				yield return new WaitForSeconds(0.001f);
			}

			ts.smoothness = smothness;
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		// Pick starts from the trigger only when activateTrigger is set, and the sphere collider
		// is removed first so a second touch cannot restart it.
		if (activateTrigger && col.gameObject.CompareTag("Player"))
		{
			Destroy(GetComponent<SphereCollider>());
			StartCoroutine(Pick());
		}
	}

	public IEnumerator DestroyGO()
	{
		TiltShift ts = null;

		if(tiltShift)
		{
			GameObject cam = GameObject.FindWithTag("MainCamera").gameObject;

			try
			{
				ts = (TiltShift)cam.GetComponent(typeof(TiltShift));
			}
			catch (System.Exception) 
			{
				if(!activePerkMode)
					Destroy (gameObject);
			}

			if(ts)
			{
				GUIScript gui = MainSettingsController.registry.gui;
				// Fade out steps by 0.4, half the fade-in step, so it takes about twice as many
				// iterations.
				while(ts.smoothness < 20)
				{
					ts.smoothness += 0.4f;
					yield return StartCoroutine(gui.WaitForPauseSeconds(0.001f));
					print("smothnes fade out "+ ts.smoothness);
				}
				
				ts.smoothness = smothness;
				ts.enabled = false;
			}
		}
		
		if(feedbackParticlesInst)
		{
			print ("DestroyGO feedbackParticlesInst");
			Destroy(feedbackParticlesInst);
		}

		playerScript.curTimeScale = 1;
		Time.timeScale = 1;

		if(!activePerkMode)
			Destroy (gameObject);
	}

	/// <summary>
	/// Runs on every destruction, including the Destroy calls in DestroyGO, and is the only place
	/// in this file that clears the slowing flag.
	/// </summary>
	public void OnDestroy()
	{
		GameObject cam = GameObject.FindWithTag("MainCamera").gameObject;
			TiltShift ts = (TiltShift)cam.GetComponent(typeof(TiltShift));
		
		try
		{
			if(ts)
			{
				ts.smoothness = smothness;
				ts.enabled = false;
			}
		}
		catch (System.Exception){}

		MainSettingsController.slowing = false;
		Time.timeScale = 1;
		if(playerScript)
			playerScript.curTimeScale = 1;
		if(feedbackParticlesInst)
			Destroy(feedbackParticlesInst);
	}
}
