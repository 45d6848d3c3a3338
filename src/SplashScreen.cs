/*
 * Waits secondsBeforeLoading seconds after waking, then starts an asynchronous load of the scene
 * GPTC names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


[System.Serializable]
public class SplashScreen : MonoBehaviour 
{
	public GPTypeController GPTC;
	public float secondsBeforeLoading;
	
	void Awake()
	{
		// The coroutine is started by string name, so renaming Splash breaks this call.
		StartCoroutine ("Splash");
	}
	
	public IEnumerator Splash()
	{
		yield return new WaitForSeconds(secondsBeforeLoading);
		
		AsyncOperation newSceneAsync = Application.LoadLevelAsync(GPTC.targetLoadScene);
	}
}
