/*
 * Turns the camera toward this object and shows a help caption. Start localizes the caption and
 * sets the camera's show offset. Only if the level has been loaded longer than
 * timeToShowSinceLevelLoad does it wait pauseBeforeShow seconds and run ShowThisObject. That
 * coroutine slows time, has the camera look at the object, and draws the caption if home is set.
 * After the camera finishes and showTime passes, it sends the camera back and restores the
 * player's time scale. Update re-localizes when the language changes.
 */
using UnityEngine;
using System.Collections;

public class ShowMeHome : MonoBehaviour{
	public Localization localization;
	[HideInInspector]
	public string currentLang = string.Empty;
	
	public CameraScript camScr;
	public float timeToShowSinceLevelLoad = 2;
	
	public bool home;
	public string helpString = "Protect this home";
	public int indexInLang = 59;
	
	private bool showGUI;
	private GUIStyle textStyle;
	public float timescaleOnHelp = 0.1f;
	public float showTime = 5;
	public float pauseBeforeShow = 2;
	public bool exitByTime = true;
	public bool showOnDestroy = true;
	public Vector3 camShowCoordShift;
	public bool defaultCamShowCoordShift =true;
	
	public GUIScript GUI_Scr;
	public float guiScale;
	public float ololo = 1;

	public IEnumerator Start(){
		if (localization){
			// A negative indexInLang keeps the caption set in the inspector.
			if (indexInLang >= 0)
				helpString = localization.GetLangString(indexInLang);
			currentLang = localization.currentLang;
		}
		
		MainSettingsController msScr = GameObject.Find("MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;
			textStyle = msScr.textStyle;
			textStyle.alignment = TextAnchor.MiddleCenter;
		
		camScr = (CameraScript)GameObject.FindWithTag("MainCamera").GetComponent(typeof(CameraScript));
		if (defaultCamShowCoordShift)
			camShowCoordShift  = camScr.coordShift;
		camScr.showCoordShift = camShowCoordShift;
		
		if (Time.timeSinceLevelLoad > timeToShowSinceLevelLoad){
			yield return new WaitForSeconds(pauseBeforeShow);
			StartCoroutine(ShowThisObject( true ));
		}
		
		GUI_Scr = (GUIScript)GameObject.Find("GUI").GetComponent(typeof(GUIScript));

	}
	
	
	public IEnumerator ShowThisObject(bool showText){
		// The clamp keeps time running: a setting of 0 becomes 0.01 and 2 becomes 1.
		Time.timeScale =  Mathf.Clamp(timescaleOnHelp, 0.01f, 1);
		camScr.StartCoroutine(camScr.SetLookAt(false, gameObject.transform));
		showGUI = true;
		
		// Waits each frame until the camera clears showingObject, then waits showTime through the
		// GUI's WaitForPauseSeconds.
		while(camScr.showingObject)
			yield return null;
		
		yield return StartCoroutine( MainSettingsController.registry.gui.WaitForPauseSeconds(showTime) );
		showGUI = false;
		camScr.StartCoroutine(camScr.SetLookAt(true, gameObject.transform));
		
		MainSettingsController.registry.pauseScr.SetPause(false, false);
		
		PlayerScript playerScr = (PlayerScript)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerScript));
		Time.timeScale = playerScr.curTimeScale;
	}
	
	public void OnGUI(){
		if (showGUI && home && helpString != string.Empty){
			guiScale = GUI_Scr.guiScale;
			// The caption box sits near the bottom of the screen. Its horizontal offsets and its
			// distance from the bottom scale with guiScale, but its height does not.
			Rect helpPosition = new Rect(
									Screen.width/5.84233f * guiScale,
									Screen.height-Screen.height/6.289816f * guiScale,
									Screen.width-Screen.width/6.37678f * guiScale-Screen.width/8.076548f*2.2f * guiScale,
									Screen.height/7.028782f
									);
			GUI.Box(helpPosition, string.Empty);
			GUI.Label(
								helpPosition,
									helpString,
									textStyle);
		}
	}
	

	public void Update(){
		if (localization!=null && currentLang!=localization.currentLang){
			if (indexInLang >= 0)
				helpString = localization.GetLangString(indexInLang);
			currentLang = localization.currentLang;
		}
	}
	
	/// <summary>
	/// With showOnDestroy, the camera looks at where this object was; otherwise the caption is
	/// hidden, the camera is returned and the player's time scale restored.
	/// </summary>
	public void OnDestroy(){
		camScr = (CameraScript)GameObject.FindWithTag("MainCamera").GetComponent(typeof(CameraScript));
		if (showOnDestroy){
			// A new empty object at this position gives the camera a target that outlives this
			// object.
			GameObject objD = new GameObject("Empty");
				objD.transform.position = transform.position;
			camScr.StartCoroutine(
						camScr.SetLookAt(false, objD.transform)
					);
		}
		else{
			showGUI = false;
			camScr.StartCoroutine(
						camScr.SetLookAt(true, gameObject.transform)
					);
			PlayerScript playerScr = (PlayerScript)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerScript));
				Time.timeScale = playerScr.curTimeScale;
		}
	}
}
