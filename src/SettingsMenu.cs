/*
 * Draws a modal three-tab settings window with immediate-mode GUI, taking its starting values from
 * the Settings.k file and the current Screen, QualitySettings and localization state. Start
 * resolves the controllers, styles and saved values. OnGUI then rebuilds the layout from the
 * screen width on every pass and edits the fields in place. Only the apply button pushes language,
 * resolution, quality, detail level, shadows, bloom and blood mode to the rest of the scene.
 * Cancel, Escape or a click outside the window save just the two volume values, and every exit
 * path ends in DestroyObject.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SettingsMenu : MonoBehaviour {
	public Localization localization;
	[HideInInspector]
	public string currentLang = string.Empty;
	/// <summary>
	/// X and Y are both multiplied by Screen.width to give menuWidth and menuHeight, so both
	/// dimensions scale with screen width only.
	/// </summary>
	public Vector2 menuWidthInd = Vector2.one;
	public GameObject GPTypeController;
	public Texture2D BGImage;
	public Texture2D listFeedBackImage;
	public Texture2D XImage;
	public Texture2D VImage;
	public Texture2D XVBGImage;
	GUIStyle ButtonStyle;
	public GUIStyle textBGStyle;
	public GUIStyle textStyle;
	public GUIStyle sliderStyle;
	public GUIStyle thumbStyle;
	public GUIStyle arrowRightStyle;
	public GUIStyle arrowLeftStyle;
	public GUIStyle toggleStyle;
	public bool redBlood;
	/// <summary>
	/// Snapshot of redBlood taken at the end of Start; apply compares against it to decide whether
	/// tagged characters need their effect mode switched.
	/// </summary>
	public bool lastRedBlood;
	public string[] langList;
	public int selectedLang;
	/// <summary>
	/// Language index found in Start; apply only calls SetCurrentLang when selectedLang differs
	/// from it.
	/// </summary>
	public int lastSetectedLang;
	public float menuWidth;
	public float menuHeight;
	/// <summary>
	/// X of the highlight texture drawn under the active tab header: 0, menuWidth/3 or
	/// 2*menuWidth/3.
	/// </summary>
	float listFeedmackX;
	/// <summary>
	/// Y of each settings row inside the group, recomputed on every OnGUI pass as multiples of the
	/// first step.
	/// </summary>
	float[] listYstep = new float[10];
	public float hSliderValue = 0.5f;
	public float musicSliderValue = 0.5f;
	/// <summary>
	/// Selects the tab: 0 shows blood and language, 1 shows resolution, quality, shadows, bloom and
	/// fullscreen, 2 shows the two volume sliders.
	/// </summary>
	public int activeSettingsList;
	int selectedQuality;
	int lastSelectedQuality;
	/// <summary>
	/// Indexed by quality level; when localization is present, Start and Update replace these six
	/// entries with localization strings 14 to 19.
	/// </summary>
	string[] selectedStrings = new string[] {"Fastest","Low","Simple","Medium","Beautiful","High"};
	/// <summary>
	/// Display text for each entry of Screen.resolutions in the same order, so selectedResolution
	/// indexes both arrays.
	/// </summary>
	string[] resolutionsStr;
	int selectedResolution;
	int lastSelectedResolution;
	bool flFullScreen;
	/// <summary>
	/// Fullscreen state at Start; apply calls SetResolution if either the resolution index or the
	/// fullscreen flag differs from its starting value.
	/// </summary>
	bool fullscreenOnLoad;
	public object pauseScr;
	
	public string mainSettingsControllerName = "MainSettingsController";
	MainSettingsController mainSettingsControllerScr;
	
	MainMenuSettings mainMenuSettings;
	public string audioManagerName = "AudioManager";
	AudioManager audioManagerScr;
	
	public AudioClip buttonOnSound;
	public AudioClip closeWindowSound;
	
	int selectedDetalizationLevel;
	AssetBase ab;
	public GameObject PauseElementsGO;
	
	
	
	bool mouseControl;
	
	Vector2 scrollPosition;

	public bool flBloom;
	public bool flShadows;
	
	/// <summary>
	/// Tooltip captured during the last Repaint event; every window control carries the tooltip
	/// WINDOWON, so Update reads this to tell whether the pointer was over the window.
	/// </summary>
	string repaintTooltip;
	
	public object pauseGO;
		
	
	
	/// <summary>
	/// Adds an AudioSource when one is missing, because every button click plays through audio, and
	/// finds the controller and audio manager by name. Localization comes from the controller when
	/// it is found; otherwise it keeps the Inspector value.
	/// </summary>
	public virtual void Awake()
	{
		if(! this.gameObject.GetComponent(typeof(AudioSource)))this.gameObject.AddComponent(typeof(AudioSource));
		// Runs here so that it happens before Start reads Settings.k.
		MainMenuSettings.CheckSettingsFile();
	    var tsco = GameObject.Find(mainSettingsControllerName);
		if(tsco) {
			mainSettingsControllerScr = tsco.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
			if(mainSettingsControllerScr) localization = mainSettingsControllerScr.localization;
		}
	
		var aso = GameObject.Find(audioManagerName);
		if(aso) audioManagerScr = aso.GetComponent(typeof(AudioManager)) as AudioManager;
	}
	
	/// <summary>
	/// Resolves shared objects, localizes labels and computes the initial layout. It picks the
	/// starting quality, resolution and language from live state, then overrides blood, volumes,
	/// control scheme, bloom and shadows from Settings.k when that file exists.
	/// </summary>
	public virtual void Start () {
		MainSettingsController MSC;
		GameObject mscGO;
		// Takes the controller reference from the main menu play item; without that item, the
		// controller is found by its name in the scene.
		if(GameObject.Find("Technical/menuItems/mainmenu_play")) mscGO = ((GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay))) as MainMenuPlay).mscGO;
		else mscGO = GameObject.Find("MainSettingsController");
		
		MSC = mscGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		ab = mscGO.GetComponent(typeof(AssetBase)) as AssetBase;
		
		var mmsGO = GameObject.Find("Technical/menuItems/mainmenu_Settings");
		if(mmsGO != null) mainMenuSettings = mmsGO.GetComponent(typeof(MainMenuSettings)) as MainMenuSettings;
		textStyle.font = MSC.textStyle.font;
		ButtonStyle = (mscGO.GetComponent(typeof(AssetBase)) as AssetBase).buttonStyle;
		textBGStyle.font = MSC.textStyle.font;
		
		if(localization) {
			// The six quality names come from localization entries 14 to 19, in quality-level
			// order.
			for(int i=0;i<selectedStrings.Length;i++)
				selectedStrings[i] = localization.GetLangString(i+14);
				
			GameObject mscScriptGO = GameObject.Find("Technical/MainSettingsController");
			MainSettingsController mscScript = mscScriptGO ? mscScriptGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController : null;
			if(mscScript) {
				DetalizationLevelFeatures[] features = mscScript.detalizationLevelFeatures;
				// Each detail level gets a localized name; levels other than low, medium and high
				// are only logged.
				for(int z=0;z<features.Length;z++) {
					DetalizationLevel l = features[z].detalizationLevel;
					if(l==DetalizationLevel.low) features[z].localizedName = localization.GetLangString(140);
					else if(l==DetalizationLevel.medium)features[z].localizedName = localization.GetLangString(141);
					else if(l==DetalizationLevel.high) features[z].localizedName = localization.GetLangString(142);
					else Debug.LogError("cant find localized name for " + features[z].detalizationLevel + " detalization level");
				}
			}
			currentLang = localization.currentLang;
		}
		// Runs as a coroutine; Start does not wait for the pause GUI to be found.
		StartCoroutine(FindPause());
		
		redBlood = (this.GPTypeController.GetComponent("GPTypeController") as global::GPTypeController).redBlood;
		
		menuWidth = Screen.width * menuWidthInd.x;
		menuHeight = Screen.width * menuWidthInd.y;
		
		textBGStyle.alignment = TextAnchor.UpperCenter;
		// Shifts the background style's content up by one line height, measured with a single
		// glyph at a very large width, so its heading sits above the row that textStyle fills.
		float h = textBGStyle.CalcHeight(new GUIContent("A"),10000);
		Vector2 bgOffset = textBGStyle.contentOffset;
		bgOffset.y = -h;
		textBGStyle.contentOffset = bgOffset;
		var x = menuWidth/10;
		Vector2 textOffset = textStyle.contentOffset;
		textOffset.x = x;
		textStyle.contentOffset = textOffset;
		
		// Initial row spacing; OnGUI replaces these values on its first pass.
		listYstep[0] = menuWidth/15 + menuHeight/6;
		for(int j=1;j<10;j++)
			listYstep[j] = listYstep[j-1]+listYstep[0];
		
		selectedQuality = QualitySettings.GetQualityLevel();
		lastSelectedQuality = selectedQuality;
		
		fullscreenOnLoad = Screen.fullScreen;
		flFullScreen = Screen.fullScreen;
		
		resolutionsStr = new string[Screen.resolutions.Length];
		// If several entries match the current screen size, the last one wins; if none match,
		// index 0 stays selected.
		for(int k=0;k<Screen.resolutions.Length;k++) {
			resolutionsStr[k] = Screen.resolutions[k].width+"x"+Screen.resolutions[k].height;
			if(Screen.resolutions[k].width == Screen.width && Screen.resolutions[k].height == Screen.height) {
				selectedResolution = k;
				lastSelectedResolution = k;
			}
		}
		
		if(localization) {
			langList = localization.GetLangs();
			if(langList!=null) {
				string langStr = localization.GetCurrentLang();
				if(langStr!=null) {
					// Leaves index 0 selected when the current language is not in the list.
					for(int i=0;i<langList.Length;i++)
						if(langList[i]==langStr) {
							selectedLang=i;
							lastSetectedLang = i;
							break;
						}
				}
			}
		}
		// loading data from file
		if(File.Exists(MainSettingsController.dataPath+"/Settings.k")) {
			Array settingsArray = new Array();
			settingsArray = nz.FileToArray(MainSettingsController.dataPath+"/Settings.k");
			
			// Only the value redbloodon at index 1 turns blood on; any other value turns it off,
			// overriding what GPTypeController supplied above.
			if(object.Equals(settingsArray[1],"redbloodon"))
				redBlood = true;
			else redBlood = false;
			
			musicSliderValue = UnityScript.Lang.UnityBuiltins.parseFloat((string)settingsArray[2]);
			hSliderValue = UnityScript.Lang.UnityBuiltins.parseFloat((string)settingsArray[3]);
			
			
			
			// Any value other than wasdControl at index 8 selects mouse control.
			if(object.Equals(settingsArray[8],"wasdControl"))
				mouseControl = false;
			else mouseControl = true;
			
			// Only the exact text True enables bloom or shadows.
			flBloom = object.Equals(settingsArray[9],"True");
			flShadows = object.Equals(settingsArray[10],"True");
		}
		PauseElementsGO = GameObject.Find("Technical/Main Camera/PauseMenu");
		// Taken after the file overrides, so apply reapplies blood effects only when the user
		// changes the toggle.
		lastRedBlood = redBlood;
	}
	
	public virtual void Update () {
		// Refreshes the quality names when the language changes elsewhere, such as after apply
		// sets a new language.
		if(localization && currentLang != localization.currentLang) {
			currentLang = localization.currentLang;
			for(int i=0;i<selectedStrings.Length;i++)
				selectedStrings[i] = localization.GetLangString(i+14);
		}

		if(Input.GetAxis("Mouse ScrollWheel")!=0) {
			if(Input.GetAxis("Mouse ScrollWheel") > 0) scrollPosition.y = scrollPosition.y + 0.05f;
			if(Input.GetAxis("Mouse ScrollWheel") < 0) scrollPosition.y = scrollPosition.y - 0.05f;
		}		
		
		// A click whose last repaint tooltip was not WINDOWON is treated as a click outside the
		// window and closes it like cancel, keeping only the volumes. The tooltip comes from the
		// previous frame's OnGUI, because Update runs before OnGUI.
		if(Input.GetKeyDown(KeyCode.Mouse0)&&repaintTooltip!="WINDOWON") {
			WriteSettings(true);
			DestroyObject();
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			WriteSettings(true);
			DestroyObject();
		}
	}
	
	/// <summary>
	/// Rebuilds the layout from Screen.width on every pass, so a resolution change while the window
	/// is open resizes it.
	/// </summary>
	public virtual void OnGUI () {
		menuWidth = Screen.width * menuWidthInd.x;
		menuHeight = Screen.width * menuWidthInd.y;
		// These are integer divisions. For example, with Screen.width 1300, textSize is 50 and
		// h0offset is 43, and listYstep[0] becomes 16 + 50 = 66, so rows sit at 66, 132, 198
		// within the group.
		var textSize = Screen.width/26;
		var h0offset = Screen.width/30;
		
		listYstep[0] = textSize/3+textSize;
		for(int k=1;k<10;k++)
		listYstep[k] = listYstep[k-1]+listYstep[0];
		
		
		// With width 1300 this is 43 + 13 = 56, the gap between the panel bottom and the apply and
		// cancel buttons.
		var hoffset = h0offset + Screen.width/100;
		
		GUI.depth = 5;
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), string.Empty);
		// The group's tooltip is WINDOWON, so hovering any empty area of the window also counts as
		// inside.
		GUI.BeginGroup(new Rect(Screen.width/2 - menuWidth/2,Screen.height/2 - (menuHeight+hoffset+h0offset)/2,menuWidth,menuHeight+menuHeight/5+menuHeight/6), new GUIContent(string.Empty,"WINDOWON"));
		var headButtonSize = Screen.width / 30;
		
		if(GUI.Button ( new Rect(0,0,menuWidth/3,headButtonSize), new GUIContent(localization.GetLangString(20),"WINDOWON"), ab.headButtonStyle)) {
			audio.clip = buttonOnSound;
			audio.Play();
			activeSettingsList = 0;
			listFeedmackX = 0;
		}
		if(GUI.Button ( new Rect(menuWidth/3,0,menuWidth/3,headButtonSize), new GUIContent(localization.GetLangString(21),"WINDOWON"), ab.headButtonStyle)) {
			audio.clip = buttonOnSound;
			audio.Play();
			activeSettingsList = 1;
			listFeedmackX = menuWidth/3;
		}
		if(GUI.Button ( new Rect(menuWidth/3*2,0,menuWidth/3,headButtonSize), new GUIContent(localization.GetLangString(22),"WINDOWON"), ab.headButtonStyle)) {
			audio.clip = buttonOnSound;
			audio.Play();
			activeSettingsList = 2;
			listFeedmackX = menuWidth/3*2;
		}
		// The tooltip is only reliable during Repaint, so it is stored at that point for the
		// outside-click check in Update.
		if ( Event.current.type == EventType.Repaint )  repaintTooltip = GUI.tooltip;
		
		GUI.DrawTexture(new Rect(listFeedmackX,0,menuWidth/3,headButtonSize),listFeedBackImage,ScaleMode.StretchToFill);
		
		GUI.DrawTexture(new Rect(0,headButtonSize-2,menuWidth,menuHeight), BGImage, ScaleMode.StretchToFill);
		// Apply pushes each pending change in order, saves all settings, notifies the scene and
		// then closes the window.
		if(GUI.Button ( new Rect(menuWidth-menuWidth/5*2-menuWidth/40,menuHeight+hoffset,menuWidth/5,h0offset), new GUIContent(localization.GetLangString(23),"WINDOWON"), ButtonStyle)) {
			audio.clip = buttonOnSound;
			audio.Play();
			if(localization && lastSetectedLang != selectedLang) {
				localization.SetCurrentLang(langList[selectedLang]);
			}
			if(lastSelectedResolution != selectedResolution || fullscreenOnLoad != flFullScreen) {
				// Uses the selected resolution's size together with the fullscreen toggle; a
				// change to either one alone triggers the call.
				Screen.SetResolution(Screen.resolutions[selectedResolution].width,Screen.resolutions[selectedResolution].height,flFullScreen);
			}
			if(lastSelectedQuality != selectedQuality) {
				// Levels 3 to 5 pass true for applyExpensiveChanges; levels 0 to 2 pass false.
				switch(selectedQuality) {
					case 0: QualitySettings.SetQualityLevel(0,false);
								break;
					case 1: print ("we are in fast");
							QualitySettings.SetQualityLevel(1,false);
							break;
					case 2: QualitySettings.SetQualityLevel(2,false);
								break;
					case 3: QualitySettings.SetQualityLevel(3,true);
								break;
					case 4: QualitySettings.SetQualityLevel(4,true);
								break;
					case 5: QualitySettings.SetQualityLevel(5,true);
								break;
				}
				
				
			}
			// Maps quality to a detail-level index: 1 gives 0, 3 gives 1, 5 gives 2, and any other
			// value keeps 0. For example, quality 3 followed by the right arrow gives 5 and index
			// 2.
			int dlIndex = 0;
			if(selectedQuality == 1) dlIndex = 0;
			if(selectedQuality == 3) dlIndex = 1;
			if(selectedQuality == 5) dlIndex = 2;
			
			// Saves the full set; index 7 is read back from QualitySettings, so it records the
			// level just applied.
			WriteSettings(false);
			MainSettingsController mscGO = null;
			// The in-game controller comes from the registry; when it is absent, mainMenuSettings
			// handles the detail level instead.
			if(MainSettingsController.registry) mscGO = MainSettingsController.registry.msc;
			if(mscGO) {
				mscGO.SendMessage("ResetViolanceMode");
			}
			if(mscGO) {
				(mscGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController).alternateControl = mouseControl;
				mscGO.SendMessage("ResetControl");
			}
			// On screens 640 pixels wide or narrower, the controller's text is forced to size 11.
			// This is skipped when mainSettingsControllerScr is not set.
			if(Screen.width <= 640 && mainSettingsControllerScr)		mainSettingsControllerScr.textStyle.fontSize = 11;

			
			if(mscGO) {
				mscGO.detalizationLevel = mscGO.detalizationLevelFeatures[dlIndex].detalizationLevel;
				mscGO.ApplyDetalizationLevel(mscGO.detalizationLevel);
			}
			else if(mainMenuSettings) { // Это если из главного меню по кнопке settings запустилось 
				mainMenuSettings.detalizationLevel = mainMenuSettings.detalizationLevelFeatures[dlIndex].detalizationLevel;
				mainMenuSettings.ApplyDetalizationLevel(mainMenuSettings.detalizationLevel);
			}
			// Tells layout-dependent objects to rebuild for the new resolution; each one is
			// skipped if it is not found.
			GameObject go = GameObject.FindWithTag("Player");
			if(go) go.SendMessage("ResetPerkBarGUI");
			
			if(GameObject.Find("GUI")) GameObject.Find("GUI").gameObject.SendMessage("ResetGUIRezolution");
			
			var ts = GameObject.Find("TowerStore");
			if(ts) ts.SendMessage("ResetResolutionSets");
			
			if(MainSettingsController.registry!=null) {
				var cstGo = MainSettingsController.registry.currentState;
				if(cstGo) cstGo.SendMessage("SetGUI");
			}
			
			// The shadow light comes from the controller, or from the main menu play item when no
			// controller exists.
			Light lightWithShadow = null;
			if(mscGO) lightWithShadow = mscGO.lightWithShadow;
			else if(GameObject.Find("Technical/menuItems/mainmenu_play")) {
				MainMenuPlay playGO = GameObject.Find("Technical/menuItems/mainmenu_play").gameObject.GetComponent(typeof(MainMenuPlay)) as MainMenuPlay;
				lightWithShadow = playGO.lightWithShadow;
			}
			if(lightWithShadow) SetShadows(flShadows,lightWithShadow); 
			

			
			BloomAndLensFlares bloomAndLensFlaresScript = null;
			bloomAndLensFlaresScript = Camera.main.GetComponent("BloomAndLensFlares") as BloomAndLensFlares;
			SetBloom(flBloom, bloomAndLensFlaresScript);
			
			
			
			// Destroy is deferred to the end of the frame, so the blood-mode update below still
			// runs.
			DestroyObject();
			
			// Switches only characters tagged clown1: red blood maps to standart effects and blood
			// off maps to child effects.
			if(redBlood != lastRedBlood) {
				GameObject[] gos = GameObject.FindGameObjectsWithTag("clown1");
				if(gos!=null)
					foreach(GameObject go2 in gos) {
						LifeControl lifeControlScript = go2.GetComponent(typeof(LifeControl)) as LifeControl;
						PersonalEffects personalEffects = go2.GetComponent(typeof(PersonalEffects)) as PersonalEffects;
						if(redBlood) {
							lifeControlScript.ChangeEffectType(ModeOfEffects.standart);
							if(personalEffects) personalEffects.ChangeEffectType(ModeOfEffects.standart);
						}
						else {
							lifeControlScript.ChangeEffectType(ModeOfEffects.child);
							if(personalEffects) personalEffects.ChangeEffectType(ModeOfEffects.child);
						}
					}
			}
		}
		// Cancel saves only the volumes, which the sound tab has already applied live, so volume
		// edits persist while all other edits are discarded.
		if(GUI.Button ( new Rect(menuWidth-menuWidth/5,menuHeight+hoffset,menuWidth/5,h0offset), new GUIContent(localization.GetLangString(24),"WINDOWON"), ButtonStyle )) {
			WriteSettings(true);
			DestroyObject();
		}
		switch(activeSettingsList) {
			case 0:
				// RedBlood
				GUI.Label(new Rect(menuWidth/20,listYstep[0],menuWidth - menuWidth/10,textSize), localization.GetLangString(25), textBGStyle);
				GUI.Label(new Rect(menuWidth/20,listYstep[0],menuWidth - menuWidth/10,textSize), localization.GetLangString(26)+" : ",textStyle);
				bool previousRedBlood = redBlood;
				redBlood = GUI.Toggle(new Rect(menuWidth - menuWidth/4.3f,listYstep[0]+menuHeight/7/6,menuWidth/13,menuWidth/13),redBlood,string.Empty,toggleStyle);
				//Language
				if(localization) {
					GUI.Label(new Rect(menuWidth/20,listYstep[1],menuWidth - menuWidth/10,textSize), localization.GetLangString(27),textBGStyle);
					// Centers the language value with no left offset; tab 1 restores the offset
					// and left alignment for its toggle rows.
					Vector2 langOffset = textStyle.contentOffset;
					langOffset.x = 0;
					textStyle.contentOffset = langOffset;
					textStyle.alignment = TextAnchor.MiddleCenter;
					GUI.Label(new Rect(menuWidth/20,listYstep[1],menuWidth - menuWidth/10,textSize), localization.GetLangName(langList[selectedLang]),textStyle);
					if(GUI.Button ( new Rect(menuWidth/7,listYstep[1]+textSize/2-menuWidth/8/2,menuWidth/6, menuWidth/8), new GUIContent(string.Empty,"ButtonOn"), arrowLeftStyle )) {
						audio.clip = buttonOnSound;
						audio.Play();
						// Clamped, so the arrows stop at the first and last language instead of
						// wrapping.
						selectedLang = Mathf.Clamp(selectedLang - 1,0,langList.Length-1);
					}
					if(GUI.Button ( new Rect(menuWidth - menuWidth/3.3f,listYstep[1]+textSize/2-menuWidth/8/2,menuWidth/6, menuWidth/8), new GUIContent(string.Empty,"ButtonOn"), arrowRightStyle )) {
						audio.clip = buttonOnSound;
						audio.Play();
						selectedLang = Mathf.Clamp(selectedLang + 1,0,langList.Length-1);
					}
					
				}
				// Comparing against the value from before the toggle plays the click only when the
				// value changed.
				if(redBlood != previousRedBlood) {
					audio.clip = buttonOnSound;
					audio.Play();
				}
				break;
			case 1:
				GUI.Label(new Rect(menuWidth/20,listYstep[0],menuWidth - menuWidth/10,textSize), localization.GetLangString(28) ,textBGStyle);
				Vector2 resolutionOffset = textStyle.contentOffset;
				resolutionOffset.x = 0;
				textStyle.contentOffset = resolutionOffset;
				textStyle.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect(menuWidth/20,listYstep[0],menuWidth - menuWidth/10,textSize), resolutionsStr[selectedResolution],textStyle);
				int y = 0;
				// left
				
				if(GUI.Button ( new Rect(menuWidth/7,listYstep[0]+textSize/2-menuWidth/8/2,menuWidth/6, menuWidth/8), new GUIContent(string.Empty,"ButtonOn"), arrowLeftStyle )) {
					audio.clip = buttonOnSound;
					audio.Play();
					// The left arrow only moves to resolutions at least 800 wide, while the right
					// arrow has no such limit. For example, with entries 640, 800 and 1024 wide
					// and 800 selected, left computes index 0 and rejects it.
					y = Mathf.Clamp(selectedResolution - 1,0,Screen.resolutions.Length-1);
					if(Screen.resolutions[y].width >= 800) selectedResolution = y;
				}
				// right
				if(GUI.Button ( new Rect(menuWidth - menuWidth/3.3f,listYstep[0]+textSize/2-menuWidth/8/2,menuWidth/6, menuWidth/8), new GUIContent(string.Empty,"ButtonOn"), arrowRightStyle )) {
					audio.clip = buttonOnSound;
					audio.Play();
					y = Mathf.Clamp(selectedResolution + 1,0,Screen.resolutions.Length-1);
					selectedResolution = y; 
				}
				
				
				GUI.Label(new Rect(menuWidth/20,listYstep[1],menuWidth - menuWidth/10,textSize), localization.GetLangString(29) ,textBGStyle);
				GUI.Label(new Rect(menuWidth/20,listYstep[1],menuWidth - menuWidth/10,textSize), selectedStrings[selectedQuality],textStyle);
				// left
				if(GUI.Button ( new Rect(menuWidth/7,listYstep[1]+textSize/2-menuWidth/8/2,menuWidth/6, menuWidth/8), new GUIContent(string.Empty,"ButtonOn"), arrowLeftStyle )) {
					audio.clip = buttonOnSound;
					audio.Play();
					// Quality moves in steps of two and is clamped to 1..5, so from 1 the right
					// arrow gives 3 and then 5, and left from 5 gives 3 and then 1. An even level
					// is only shown if it was active at Start.
					selectedQuality = Mathf.Clamp(selectedQuality - 2,1,selectedStrings.Length-1);
				}
				// right
				if(GUI.Button ( new Rect(menuWidth - menuWidth/3.3f,listYstep[1]+textSize/2-menuWidth/8/2,menuWidth/6, menuWidth/8), new GUIContent(string.Empty,"ButtonOn"), arrowRightStyle )) {
					audio.clip = buttonOnSound;
					audio.Play();
					selectedQuality = Mathf.Clamp(selectedQuality + 2,1,selectedStrings.Length-1);
				}
				
				// effects shadows
				Vector2 effectsOffset = textStyle.contentOffset;
				effectsOffset.x = menuWidth/10;
				textStyle.contentOffset = effectsOffset;
				textStyle.alignment = TextAnchor.MiddleLeft;
				
				
				GUI.Label(new Rect(menuWidth/20,listYstep[2],menuWidth - menuWidth/10,textSize), "Effects",textBGStyle);
				GUI.Label(new Rect(menuWidth/20,listYstep[2],menuWidth - menuWidth/10,textSize), localization.GetLangString(326) ,textStyle);
				flShadows = GUI.Toggle(new Rect(menuWidth - menuWidth/4.3f,listYstep[2]+menuHeight/7/6,menuWidth/13,menuWidth/13),flShadows,string.Empty,toggleStyle);
				
				// effects bloom
				GUI.Label(new Rect(menuWidth/20,listYstep[3],menuWidth - menuWidth/10,textSize), string.Empty, textBGStyle);
				GUI.Label(new Rect(menuWidth/20,listYstep[3],menuWidth - menuWidth/10,textSize), localization.GetLangString(327),textStyle);
				flBloom = GUI.Toggle(new Rect(menuWidth - menuWidth/4.3f,listYstep[3]+menuHeight/7/6,menuWidth/13,menuWidth/13),flBloom,string.Empty,toggleStyle);
				
				GUI.Label(new Rect(menuWidth/20,listYstep[4],menuWidth - menuWidth/10,textSize), string.Empty,textBGStyle);
				GUI.Label(new Rect(menuWidth/20,listYstep[4],menuWidth - menuWidth/10,textSize), localization.GetLangString(30)+" : ",textStyle);
				var lastFlFullScreen = flFullScreen;
				flFullScreen = GUI.Toggle(new Rect(menuWidth - menuWidth/4.3f,listYstep[4]+menuHeight/7/6,menuWidth/13,menuWidth/13),flFullScreen,string.Empty,toggleStyle);
				if(lastFlFullScreen != flFullScreen) {
					audio.clip = buttonOnSound;
					audio.Play();
				}
				
				
				break;

			case 2:
				GUI.Label(new Rect(menuWidth/20,listYstep[0],menuWidth - menuWidth/10,textSize), localization.GetLangString(31),textBGStyle);
				hSliderValue = GUI.HorizontalSlider(new Rect(menuWidth/8,listYstep[0]+textSize/2 - textSize/3/2,(menuWidth - menuWidth/4),textSize/3),hSliderValue, 0f, 1f, sliderStyle, thumbStyle);
				
				GUI.Label(new Rect(menuWidth/20,listYstep[1],menuWidth - menuWidth/10,textSize), localization.GetLangString(32),textBGStyle);
				musicSliderValue = GUI.HorizontalSlider(new Rect(menuWidth/8,listYstep[1]+textSize/2 - textSize/3/2,(menuWidth - menuWidth/4),textSize/3),musicSliderValue, 0f, 1f, sliderStyle, thumbStyle);
				
				
				// Pushes volumes on every GUI pass so slider moves are heard immediately; the
				// controller takes priority over the audio manager.
				if(mainSettingsControllerScr) {
					mainSettingsControllerScr.SetMainVolume(hSliderValue);
					mainSettingsControllerScr.SetMusicVolume(musicSliderValue);
				}
				else if(audioManagerScr) {
					audioManagerScr.SetMainVolume(hSliderValue);
					audioManagerScr.SetMusicVolume(musicSliderValue);
				}
				break;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Looks for the pause GUI instance up to ten times, waiting two frames between attempts. On
	/// success it stores the object in pauseGO and its GamePauseGUI in pauseScr; otherwise pauseScr
	/// stays unset.
	/// </summary>
	public virtual IEnumerator FindPause () {
		for(int i=0;i<10;i++) {
			pauseGO = GameObject.Find("GamePauseGUI(Clone)");
			if((GameObject)pauseGO) {
				pauseScr = ((GameObject)pauseGO).GetComponent(typeof(GamePauseGUI));
				break;
			}
			yield return null;
			yield return null;
		}
	} 
	
	/// <summary>
	/// Rewrites Settings.k by index and does nothing when the file does not exist. With true, only
	/// index 2 (music) and index 3 (main volume) change. With false, it also writes blood,
	/// resolution width and height, fullscreen, quality level, control scheme, bloom and shadows.
	/// It never writes index 0.
	/// </summary>
	public virtual void WriteSettings ( bool writeSoundSettingsOnly) {
		if(File.Exists(MainSettingsController.dataPath+"/Settings.k")) {
			Array settingsStrings = new Array();
			settingsStrings = nz.FileToArray(MainSettingsController.dataPath+"/Settings.k");
			
			if(!writeSoundSettingsOnly) {
				if(redBlood)
					settingsStrings[1] = "redbloodon";
				else
					settingsStrings[1] = "redbloodoff";
				settingsStrings[4] = ""+Screen.resolutions[selectedResolution].width;
				settingsStrings[5] = ""+Screen.resolutions[selectedResolution].height;
				settingsStrings[6] = ""+flFullScreen;
				settingsStrings[7] = ""+QualitySettings.GetQualityLevel();
				
				if(mouseControl)
					settingsStrings[8] = "mouseControl";
				else
					settingsStrings[8] = "wasdControl";
					
				settingsStrings[9] = flBloom;
				settingsStrings[10] = flShadows;
				
			}
			
			settingsStrings[2] = ""+musicSliderValue;
			settingsStrings[3] = ""+hSliderValue;
			nz.WriteArrayToFile(settingsStrings, MainSettingsController.dataPath+"/Settings.k");
		}
	}
	
	/// <summary>
	/// Returns control to whatever opened the window: it re-enables the pause menu head when the
	/// pause menu exists, otherwise it resumes main menu camera rotation. PlayClipAtPoint uses its
	/// own temporary source, so the close sound outlives this object.
	/// </summary>
	public virtual void DestroyObject() {
		if(PauseElementsGO) (PauseElementsGO.GetComponent(typeof(GamePauseHead)) as GamePauseHead).enabled = true; 
		else (GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera)) as MainMenuCamera).rotate = true;
		
		AudioSource.PlayClipAtPoint(closeWindowSound, transform.position);
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Turns bloom on or off by enabling or disabling the component itself.
	/// </summary>
	public static void SetBloom(bool _value, BloomAndLensFlares bloomAndLensFlaresScript) {
		bloomAndLensFlaresScript.enabled = _value;
	}
	
	/// <summary>
	/// Uses soft shadows when enabled and none otherwise; a missing light is ignored.
	/// </summary>
	public static void SetShadows(bool _value, Light lightWithShadow ) {
		if(! lightWithShadow)return;
		if(_value) lightWithShadow.shadows = LightShadows.Soft;
		else lightWithShadow.shadows = LightShadows.None;
	}
	
}
