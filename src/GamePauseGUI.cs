/*
 * Pauses and resumes play, handles the pause menu and hotkeys, and runs the loading hand-off at
 * level end. SetPause is the central step: pausing records real time, sets Time.timeScale to 0,
 * swaps the crosshair and freezes the tower store; resuming adds the elapsed real time to
 * timeInPause and restores the player's time scale. LateUpdate turns Escape and F2 into pause and
 * help actions. LevelEnd either plays a plot object or starts TurnLoading, which clears the scene,
 * lets OnGUI draw the loading background, then loads the splash scene. SetPause needs Start to
 * have found the pause menu object first.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class GamePauseGUI : MonoBehaviour {
	public Localization localization;
	/// <summary>
	/// Kept equal to localization.currentLang by Start and Update.
	/// </summary>
	[HideInInspector] public String currentLang = String.Empty;

	public bool				flGamePause;
	/// <summary>
	/// True between a pausing SetPause call and the matching resuming call; it picks which branch
	/// SetPause takes.
	/// </summary>
	public bool				flActive;

	public GUIStyle			buttonStyle;
	public GUIStyle			loadingTextStyle;
	public Texture2D		BGImage;
	public Texture2D		loadingImage;
	public String[]			pauseMenuString = new String[]{"Resume", "Main Menu", "Settings", "Quit"};
	
	public GameObject		SettingsMenu;
	
	public bool				flShowPauseGUI = true;
	public bool				flShowSettingsGUI;
	private GameObject		settingsInst;

	private GameObject		PauseElementsGO;
	
	public object			towerStoreScr;	
	public Crosshair		crosshair_Scr;
	public object			towerStore;

	private bool			helpPause = false;
	private object			playerScr;

	/// <summary>
	/// Sums real seconds spent paused: pausing at 10.0 and resuming at 14.5 adds 4.5.
	/// </summary>
	public float			timeInPause;
	/// <summary>
	/// Uses Time.realtimeSinceStartup because scaled time stops once timeScale is 0.
	/// </summary>
	public float			pauseStartTime;
	
	public bool			HelpPause = false;
	
	public GameObject		help; 
	
	/// <summary>
	/// While true, LateUpdate ignores both Escape and F2.
	/// </summary>
	private bool			_externalPauseMode = false;
	
	public bool				loadingScreen;
	
	/*===========================================
	AWAKE
	===========================================*/
	public void Awake () {
		// Requires a scene object named XHair with a Crosshair component.
		crosshair_Scr = GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair)) as Crosshair;
		towerStore = GameObject.Find("TowerStore");
		// towerStoreScr is only assigned when TowerStore exists, so later uses first test
		// towerStore.
		if (towerStore as GameObject) towerStoreScr = (towerStore as GameObject).GetComponent(typeof(TowerStore)) as TowerStore;
	}
	
	/*===========================================
	START
	===========================================*/
	public void Start () {
		GameObject pl = GameObject.FindWithTag("Player");
		playerScr = pl.GetComponent(typeof(PlayerScript)) as PlayerScript;

		if (localization) currentLang = localization.currentLang;


		GameObject tmpo = GameObject.Find("Technical/menuItems/mainmenu_play");
		// Takes the settings controller through the main menu play object's mscGO when that path
		// exists, otherwise from the object named MainSettingsController.
		MainSettingsController MSC = tmpo ? (GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay)) as MainMenuPlay).mscGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController : GameObject.Find("MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;

		loadingTextStyle.font = MSC.textStyle.font as Font;
		buttonStyle.font = 		MSC.textStyle.font as Font;
		
		PauseElementsGO = GameObject.Find("Technical/Main Camera/PauseMenu");
		// SetPause later shows or hides this same object, so it must be found here before any
		// pause.
		PauseElementsGO.SetActiveRecursively(false);
	}
	
	public void Update () {
		if (localization) {
			if (currentLang != localization.currentLang) {
				currentLang = localization.currentLang;
			}
		}
	}
	public void OnGUI () {
		// The background is stretched to 10 pixels beyond the screen size.
		if (loadingScreen)
			GUI.DrawTexture(new Rect(0, 0, Screen.width+10, Screen.height+10), BGImage, ScaleMode.StretchToFill, true, 0);
		// Drawn while flShowPauseGUI is set and no help screen instance exists.
		if (flShowPauseGUI && help == null) {
			// DrawLabel
			GUIScript.DrawLabel(new Rect(0,0,Screen.width, Screen.height), MainSettingsController.registry.localization.GetLangString(365), MainSettingsController.registry.msc.textStyle, TextAnchor.LowerCenter);
		}
	}
	
	public bool externalPauseMode {
		set { 
			_externalPauseMode = value;
		}
	}
	
	/// <summary>
	/// SetPause hides the GUI when pausing, so showGUI turns it back on afterwards.
	/// </summary>
	public void setExternalPauseMode (bool toggleVal, bool showGUI) {
		_externalPauseMode = toggleVal;
		SetPause(toggleVal, false);
		if(showGUI) MainSettingsController.registry.gui.ToggleShowGUI(true);
	}
	
	public void SetPause (bool pause, bool showMenu) {
		// Tagged objects are collected before the state changes so their HP bars can be toggled
		// below.
		GameObject[] towerHP = GameObject.FindGameObjectsWithTag("Tower");
		GameObject[] enemyHP = GameObject.FindGameObjectsWithTag("clown1");

		// Pause showGUI
		MainSettingsController.registry.gui.ToggleShowGUI(!pause);
		
		if (!(playerScr as PlayerScript))
			playerScr = GameObject.FindWithTag("Player").GetComponent(typeof(PlayerScript)) as PlayerScript;
			
		// The chainsaw is cancelled whenever the game is not already paused, even when pause is
		// false.
		if (!flActive){
			if ((playerScr as PlayerScript).Chainsawing) {
	        	(playerScr as PlayerScript).inv.SwichGun((playerScr as PlayerScript).prevGunIndex, SwichInputDevice.key); /// Восстановление предыдущего оружия
				(playerScr as PlayerScript).Chainsawing = false;
				if ((playerScr as PlayerScript).perkInstance)
					(playerScr as PlayerScript).perkInstance.SendMessage("DestroyGO", true);
	   	 	}
			// A pause request while already paused changes no time or store state.
			if (pause){
				pauseStartTime = Time.realtimeSinceStartup;
				Time.timeScale = 0;
				flActive = true;
				flGamePause = false;
				if (crosshair_Scr)
					crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGUITexture;
				if (towerStore as GameObject){
					(towerStoreScr as TowerStore).pause = true;
					if ((towerStore as GameObject).GetComponent(typeof(GUITexture)))
						((towerStore as GameObject).GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
				}
			} 
		} else { 
			if (!pause){
				timeInPause += Time.realtimeSinceStartup - pauseStartTime;
				flActive = false;
				flGamePause = false;
				
				// Resume restores the player's curTimeScale, or 1 when no player script exists.
				if ((playerScr as PlayerScript))
					Time.timeScale = (playerScr as PlayerScript).curTimeScale;
				else
					Time.timeScale = 1;
				if (towerStore as GameObject){
					(towerStoreScr as TowerStore).pause = false;
					if ((towerStore as GameObject).GetComponent(typeof(GUITexture)))
						((towerStore as GameObject).GetComponent(typeof(GUITexture)) as GUITexture).enabled = true;
				}
				if (crosshair_Scr)
					crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGameTexture;
			}
		}
		// Tower bars are hidden on pause and shown on resume; enemy bars are only ever hidden
		// here.
		foreach (GameObject tower in towerHP)
			tower.SendMessage("SetHPBarVision", !pause);

		if (pause){
			foreach (GameObject enemy in enemyHP)
				enemy.SendMessage("SetHPBarVision", !pause);
		}
		// Menu visibility follows showMenu in every branch.
		PauseElementsGO.SetActiveRecursively(showMenu);
		flShowPauseGUI = showMenu;
	}
	
	public void LateUpdate () {
		// Escape is ignored once the player's hit points reach 0; the current timeScale decides
		// whether it pauses or resumes.
		if (Input.GetKeyDown ("escape") && (playerScr as PlayerScript).hitPoints > 0 && !_externalPauseMode){
			if (!HelpPause)
				if (Time.timeScale == 0)
					SetPause(false, false);
				else
					SetPause(true, true);
			else {
				SetPause(false, false);
				HelpPause = false;
				GameObject helpGUI =  GameObject.Find("GUI/HelpMessageBlock");
				HelpGUI helpScr = helpGUI.GetComponent(typeof(HelpGUI)) as HelpGUI;
				helpScr.helpPauseOn = false;
				helpScr.helpPauseBlock.SetActiveRecursively(false);
			}
		}
		
		// Only one help screen at a time; Unity treats a destroyed object as null, so F2 works
		// again after it closes.
		if (Input.GetKeyDown ("f2") && !help && !_externalPauseMode)
  			help = Instantiate(MainSettingsController.registry.assetBase.helpScreen, Vector3.zero, Quaternion.identity) as GameObject;
	}
	
	public void TurnSettings () {
		// The settings menu is spawned at this object's pose, and the menu's turning script is
		// disabled.
		settingsInst = Instantiate(this.SettingsMenu, this.transform.position, this.transform.rotation) as GameObject;
 		(PauseElementsGO.GetComponent(typeof(GamePauseHead)) as GamePauseHead).enabled = false;
	}
	
	public IEnumerator TurnLoading (int sceneIndex) {
		Destroy(GameObject.FindWithTag("Player"));
		Destroy(GameObject.Find("GUI"));
		Destroy(GameObject.Find("TowerStore"));
		crosshair_Scr.crosshairTexture = null;
		loadingScreen = true;
		// Destroy takes effect at the end of a frame; waiting four frames lets the removals finish
		// and OnGUI draw the loading background.
		yield return null; yield return null; yield return null; yield return null;
		loadSplashScreen(MainSettingsController.registry.gptc, sceneIndex);
	}
	
	
	/// <summary>
	/// Stores the target scene on gptc, then loads the scene named Splash.
	/// </summary>
	public static void loadSplashScreen (GPTypeController gptc, int _sceneIndex) {
		/*
		GPTypeController* gptc - указатель/ссылка на контроллер "ГП_типов"
		int* _sceneIndex - индекс запускаемой после сплэша сцены
		*/
		gptc.targetLoadScene = _sceneIndex;
		Application.LoadLevel("Splash");
	}

	public void LevelEnd (int nextSceneIndex) {
		GameObject curr = MainSettingsController.registry.currentState;
		int plotIndex = (curr.GetComponent(typeof(StateScr)) as StateScr).plotIndex;
		
		// A non-negative plotIndex plays that plot, which receives the next scene index; a
		// negative one loads directly.
		if (plotIndex >= 0) {
			GameObject plotToMake = (GameObject.Find("MainSettingsController").gameObject.GetComponent(typeof(AssetBase)) as AssetBase).plotGameObjects[plotIndex];
			
			GameObject plot = Instantiate(plotToMake, Vector3.zero, Quaternion.identity) as GameObject;
			(plot.GetComponent(typeof(PlotTool)) as PlotTool).StartCoroutine((plot.GetComponent(typeof(PlotTool)) as PlotTool).TurnOn(nextSceneIndex));
		} else { 
			StartCoroutine(TurnLoading(nextSceneIndex));
		}
	}


	
	public void TurnResume () {
		SetPause(false, false);
	}
	
	/// <summary>
	/// Waits 3.5 scaled seconds, then lowers timeScale by 0.1 every 0.1 scaled seconds. From 1.0
	/// this takes about seven steps to reach 0.3, and then the game pauses without the menu.
	/// </summary>
	public IEnumerator DeathPause () {
		if ((towerStore as GameObject) && (towerStore as GameObject).GetComponent(typeof(GUITexture)))
			((towerStore as GameObject).GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
		yield return new WaitForSeconds(3.5f);
		while (true) {
			Time.timeScale -= 0.1f;
			yield return new WaitForSeconds(0.1f);
			if (Time.timeScale <= 0.3f) {
				break;
			}	
		}
		SetPause(true, false);
	}
	
	public void OnDestroy () {
	
		// Time.timeScale persists across scene loads, so a pause would otherwise carry into the
		// next scene.
		Time.timeScale = 1;
	}
}
