/*
 * Shows two kinds of help panel: a background panel that hides itself after a set time, and a
 * pause panel that pauses the game through the pause GUI until the player presses OK. Both blocks
 * start hidden in Awake. ShowBGHelp is a coroutine and must be run with StartCoroutine.
 * ShowPauseHelp sets helpPauseOn, which makes OnGUI draw the OK button that undoes the pause.
 */
using UnityEngine;
using System.Collections;

public class HelpGUI : MonoBehaviour{
	public bool showHelp = true;
	
	public GameObject helpBGBlock;
	public GameObject BGTextGO;
	public GameObject BGAdditionalTexture;
	
	public GameObject helpPauseBlock;
	public GameObject PauseTextGO;
	public GameObject pauseAdditionalTexture;
	private GamePauseGUI PauseScr;
	public bool helpPauseOn;

	public void Awake(){
		helpBGBlock.SetActiveRecursively(false);
		helpPauseBlock.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Only the hiding waits for showTime; when calls overlap, each one hides the shared block when
	/// its own timer ends.
	/// </summary>
	public IEnumerator ShowBGHelp(string textString, Texture2D additionalImage, float showTime){
		helpBGBlock.SetActiveRecursively(true);
		if (additionalImage)
			BGAdditionalTexture.guiTexture.texture = additionalImage;
		else
			BGAdditionalTexture.SetActiveRecursively(true);

		BGTextGO.guiText.text = textString;
		
		yield return new WaitForSeconds(showTime);
		
		helpBGBlock.SetActiveRecursively(false);
	}
	
	
	public void ShowPauseHelp(string textString, Texture2D additionalImage, bool showImages){
		
		if (showImages){
			helpPauseBlock.SetActiveRecursively(true);
				
				if (additionalImage)
					pauseAdditionalTexture.guiTexture.texture = additionalImage;
				else
					BGAdditionalTexture.SetActiveRecursively(true);
		}
		else
			PauseTextGO.active = true;
		
		PauseTextGO.guiText.text = textString;
		
		// The pause GUI is looked up on each call, and PauseScr is kept so OnGUI can end the same
		// pause.
		GameObject pauseGO = GameObject.Find("GamePauseGUI(Clone)");
		PauseScr = (GamePauseGUI)pauseGO.GetComponent(typeof(GamePauseGUI));
		PauseScr.SetPause(true, false);
		helpPauseOn = true;
		PauseScr.HelpPause = true;
	}
	

	public void ShowProjectionHelp(string textString, Texture2D additionalImage, float showTime){
		
	}
	
	public void FadeOut(){
	}

	public void OnGUI(){
		// Clearing HelpPause together with helpPauseOn keeps the pause GUI and this button in
		// step.
		if (helpPauseOn )
			if (GUI.Button(new Rect(200, 330, 150, 30), "OK!")){
				PauseScr.SetPause(false, false);
				helpPauseBlock.SetActiveRecursively(false);
				helpPauseOn = false;
				PauseScr.HelpPause = false;
			}
	}
}
