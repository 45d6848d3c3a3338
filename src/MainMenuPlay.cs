/*
 * Drives the main-menu Play entry: a clickable 3D item that opens an IMGUI window for picking a
 * level and game mode, then a difficulty window, then a loading screen. Start reads the save
 * folder to decide which levels are unlocked and which modes are opened, and it localizes the mode
 * names. Update keeps those names current and closes windows on outside clicks or Escape. OnGUI
 * draws the windows from sizes that ResetRezolutionSettings computes, and load, TurnLoading and
 * DoMyWindow hand the chosen scene, mode and difficulty to the GPTypeController before the splash
 * screen loads.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[System.Serializable]
public class MainMenuPlay : MonoBehaviour
{
	public Localization localization;
	[HideInInspector]
	public string currentLang = string.Empty;
	public Color hoverColor;
	public Color unHoverColor;
	public Texture2D image;
	public Texture2D closedSceneImg;
	public Texture2D BGImage;
	public Texture2D loadingImage;
	public GameObject GPTypeController;
	public Texture2D[] levelImage;
	public string[] gameplayType;
	public GUIStyle arrowLeftStyle;
	public GUIStyle arrowRightStyle;
	public GUIStyle LevelButtonStyle;
	public GUIStyle textStyle;
	public GUIStyle textDarkStyle;
	public GUIStyle buttonStyle;
	public GUIStyle ngbuttonStyle;
	public GUIStyle windowStyle;
	public GUIStyle loadingTextStyle;
	public GameObject mscGO;
	public GameObject mainMenuLoad;
	public Light lightWithShadow;
	public Level[] Levels;
	public ClassGPTypesInfo GpTypeList;
	public int selectedLevelIndex = 0;
	public int selectedTypeIndex = 0;
	public int verifyingTypeIndex = 0;
	public int prevInd = 0;
	public bool flShowPlayGUI = false;
	public float menuWidth;
	public float menuHeight;
	/// <summary>
	/// The first element is a Type object rather than a file name, so CheckOpenedLevelsNumber
	/// appends save lines after it. As a result, level index n reads its save name from element n +
	/// 1.
	/// </summary>
	public UnityScript.Lang.Array sceneSaveNames = new UnityScript.Lang.Array(new object[]
	{
		typeof(System.String),
	});
	public AudioClip hoverSound;
	public AudioClip buttonOnSound;
	public AudioClip closeWindowSound;
	/// <summary>
	/// Holds the Crosshair found on "XHair"; TurnLoading casts it back before clearing its texture.
	/// </summary>
	public System.Object crosshair_Scr;
	/// <summary>
	/// Boxed floats assigned in ResetRezolutionSettings; that method must run before OnGUI or
	/// DoMyWindow unboxes them.
	/// </summary>
	public System.Object diffMenuHeight;
	public System.Object diffMenuWidth;
	public Vector2 diffMenuButtonSize = Vector2.zero;
	public Vector2 currentDiffWindowShift;
	public Vector2 newGameDiffWindowShift;
	public Vector2 playDiffWindowShift;
	public float diffWindowButtonsYOffset;
	public float diffWindowButtonsYStep;
	float Ystart;
	/// <summary>
	/// Highest level index unlocked for Main mode; higher levels get the closed overlay and the
	/// load button refuses them.
	/// </summary>
	public int openedSceneIndex = 0;
	int selLevelBeforeRushSelected;
	public bool loadingScreen = false;
	bool showLoadWindow = false;
	int chosenLevel = 0;
	/// <summary>
	/// Tooltip captured on Repaint; it equals "WINDOWON" only while the pointer is over the
	/// difficulty window group, which is how Update tells an inside click from an outside one.
	/// </summary>
	string repaintTooltip = "";
	string repaintTooltipPlay = "";
	GameObject continueGO;
	GameObject continueGOfalse;
	bool flPlayDisappear;
	public Texture2D levelImageBG;
	public Rect imageBGRectIndexes = Rect.MinMaxRect(0, 0, 0, 0);
	public float[] ololo;
	public GUIStyle difWindowButtonStyle;
	public float menuWidthInd;
	public float menuHeightInd;
	string error = string.Empty;

	public virtual void Awake()
	{
		// Runs first because every save path below is built from MainSettingsController.dataPath.
		MainSettingsController.setDataPath();
		// Added at runtime so the audio shortcut used by the hover and click sounds has a source
		// to play through.
		gameObject.AddComponent(typeof(AudioSource));
		renderer.material.color = unHoverColor;
	}

	public virtual void Start()
	{
		if ((bool)localization)
		{
			int i;
			int j;
			int c;
			string s;
			
			i = 0;
			j = 0;
			// Mode names are matched by their English text. "Tower Defence" stays unlocalized, and
			// any other name keeps its previous localized value.
			c = GpTypeList.name.Length;
			i = 0;
			for (; i < c; i++)
			{
				s = GpTypeList.name[(int)i];
				if (s == "Main")
				{
					GpTypeList.nameLocalized[i] = this.localization.GetLangString(6);
				}
				else if (s == "Tower Defence")
				{
					GpTypeList.nameLocalized[i] = "Tower Defence";
				}
				else if (s == "Survival")
				{
					GpTypeList.nameLocalized[i] = this.localization.GetLangString(7);
				}
				else if (s == "Rush")
				{
					GpTypeList.nameLocalized[i] = this.localization.GetLangString(8);
				}
			}
			i = 0;
			// Each level's nameLocalized is filled by the same index as GpTypeList, so every
			// level's array must hold at least c entries.
			for (; i < Levels.Length; i++)
			{
				j = 0;
				for (; j < c; j++)
				{
					Levels[i].SupportGPType.nameLocalized[(int)j] = GpTypeList.nameLocalized[(int)j];
				}
			}
			continueGO = GameObject.Find("Technical/menuItems/mainmenu_continue");
			continueGOfalse = GameObject.Find("Technical/menuItems/mainmenu_continue/mainmenu_continue_false");
			// With no usable save data, the renderer and collider are destroyed so this item stops
			// reacting to the mouse, and the continue labels get string 112 instead of string 1.
			flPlayDisappear = CheckPlayDisapear();
			if (flPlayDisappear)
			{
				Object.Destroy(gameObject.renderer);
				Object.Destroy(gameObject.GetComponent(typeof(Collider)) as Collider);
				((TextMesh)continueGO.GetComponent(typeof(TextMesh))).text = localization.GetLangString(112);
				((TextMesh)continueGOfalse.GetComponent(typeof(TextMesh))).text = localization.GetLangString(112);
				flPlayDisappear = true;
			}
			else
			{
				flPlayDisappear = false;
				((TextMesh)continueGO.GetComponent(typeof(TextMesh))).text = localization.GetLangString(1);
				((TextMesh)continueGOfalse.GetComponent(typeof(TextMesh))).text = localization.GetLangString(1);
			}
			currentLang = localization.currentLang;
		}
		nz.CheckSaveDir();
		ReadOpenedGameTypes();
		// Also fills sceneSaveNames from InfoScene.k, which load later uses to find each level's
		// save file.
		openedSceneIndex = CheckOpenedLevelsNumber(sceneSaveNames);
		renderer.material.color = unHoverColor;
		crosshair_Scr = GameObject.Find("XHair").GetComponent(typeof(Crosshair)) as Crosshair;
		MainSettingsController mscScr = (MainSettingsController)mscGO.GetComponent(typeof(MainSettingsController));
		windowStyle.font = mscScr.textStyle.font;
		buttonStyle.font = mscScr.textStyle.font;
		ngbuttonStyle.font = mscScr.textStyle.font;
		difWindowButtonStyle.font = mscScr.textStyle.font;
		difWindowButtonStyle.fontSize = mscScr.textStyle.fontSize;
		difWindowButtonStyle.normal.textColor = mscScr.textStyle.normal.textColor;
		difWindowButtonStyle.hover.textColor = mscScr.textStyle.hover.textColor;
		difWindowButtonStyle.active.textColor = mscScr.textStyle.active.textColor;
		difWindowButtonStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.font = mscScr.textStyle.font;
		textDarkStyle.font = mscScr.textStyle.font;
		loadingTextStyle.font = mscScr.textStyle.font;
		buttonStyle = GUIScript.correctStyle(buttonStyle, Screen.width, Screen.height);
		ngbuttonStyle = GUIScript.correctStyle(ngbuttonStyle, Screen.width, Screen.height);
	}

	public virtual void OnMouseEnter()
	{
		audio.clip = hoverSound;
		audio.Play();
		renderer.material.color = hoverColor;
	}

	public virtual void OnMouseExit()
	{
		renderer.material.color = unHoverColor;
	}

	public virtual void OnMouseUp()
	{
		this.audio.clip = this.buttonOnSound;
		this.audio.Play();
		this.flShowPlayGUI = true;
		ResetRezolutionSettings();
		((MainMenuCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))).rotate = false;
	}

	public virtual void Update()
	{
		// Repeats Start's localization whenever the language changes. Because currentLang is
		// updated first, this runs once per change.
		if (localization && currentLang != localization.currentLang)
		{
			currentLang = localization.currentLang;

			int i;
			int j = 0;
			int c;
			string s;
			
			i = 0;
			j = 0;
			c = GpTypeList.name.Length;
			i = 0;
			for (; i < c; i++)
			{
				s = GpTypeList.name[(int)i];
				if (s == "Main")
				{
					GpTypeList.nameLocalized[i] = this.localization.GetLangString(6);
				}
				else if (s == "Tower Defence")
				{
					GpTypeList.nameLocalized[i] = "Tower Defence";
				}
				else if (s == "Survival")
				{
					GpTypeList.nameLocalized[i] = this.localization.GetLangString(7);
				}
				else if (s == "Rush")
				{
					GpTypeList.nameLocalized[i] = this.localization.GetLangString(8);
				}
			}
			i = 0;
			for (; i < Levels.Length; i++)
			{
				for (j = 0; j < c; j++)
				{
					Levels[i].SupportGPType.nameLocalized[(int)j] = GpTypeList.nameLocalized[(int)j];
				}
			}
			if ((bool)continueGO)
				if (!flPlayDisappear)
			        ((TextMesh)continueGO.GetComponent(typeof(TextMesh))).text = localization.GetLangString(1);
			    else
			        ((TextMesh)continueGO.GetComponent(typeof(TextMesh))).text = localization.GetLangString(112);
			if ((bool)continueGOfalse)
				if (!flPlayDisappear)
			        ((TextMesh)continueGOfalse.GetComponent(typeof(TextMesh))).text = localization.GetLangString(1);
			    else
			        ((TextMesh)continueGOfalse.GetComponent(typeof(TextMesh))).text = localization.GetLangString(112);
		}
		// A click whose captured tooltip is not the window's marker counts as a click outside that
		// window. The first check clears showLoadWindow before the second one runs, so a single
		// click outside both windows closes both.
		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
			if (repaintTooltip != "WINDOWON" && showLoadWindow)
			{
				showLoadWindow = false;
				audio.clip = closeWindowSound;
				audio.Play();
			}
			if (repaintTooltipPlay != "PLAYWINDOWON" && flShowPlayGUI && !showLoadWindow)
			{
				flShowPlayGUI = false;
				audio.clip = closeWindowSound;
				audio.Play();
			}
		}
		// Escape closes only the innermost window. Closing the play window lets the menu camera
		// resume rotating.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (showLoadWindow)
			{
				showLoadWindow = false;
				((MainMenuCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))).rotate = false;
			}
			else
			{
				flShowPlayGUI = false;
				((MainMenuCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))).rotate = true;
			}
		}
	}

	public virtual void OnGUI()
    {
		bool flTrue = true;
		MainMenuPlay s = this;
		GUI.depth = 5;
		if (flShowPlayGUI)
		{
			GUI.depth = 5;
			GUI.enabled = !showLoadWindow;
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			// The group's tooltip "PLAYWINDOWON" is what repaintTooltipPlay captures while the
			// pointer is inside this window.
			GUI.BeginGroup(new Rect(Screen.width / 2 - menuWidth / 2, Ystart, menuWidth, menuHeight), new GUIContent(string.Empty, "PLAYWINDOWON"));
			GUI.DrawTexture(new Rect(0, 0, menuWidth, menuHeight), image, ScaleMode.StretchToFill, true);
			if (Event.current.type == EventType.Repaint)
				repaintTooltipPlay = GUI.tooltip;
			if ((bool)localization)
				GUI.Label(new Rect(0, menuHeight / 15, menuWidth, 200), localization.GetLangString(9), textStyle);
			int selectedLevelIndexBackUpInt;
			// Level arrows appear only in Main mode; other modes keep the currently selected
			// level.
			if (Levels[(int)selectedLevelIndex].SupportGPType.type[(int)selectedTypeIndex] == GPType.Main)
			{
				selectedLevelIndexBackUpInt = selectedLevelIndex;
				// The loop steps down past levels without mainType. For example, with mainType [T,
				// F, T] and index 2, one click lands on 0. If it runs past index 0 without a
				// match, the backup index is restored. On a match, an unsupported mode is replaced
				// by the first mode that level supports.
				if (GUI.Button(new Rect(menuWidth / 100, menuHeight / 7 + menuWidth / 2 / 2 - menuWidth / 8 / 2, menuWidth / 4, menuWidth / 8), string.Empty, arrowLeftStyle))
				{
					audio.clip = buttonOnSound;
					audio.Play();
					while (true)
					{
						if (selectedLevelIndex - 1 < 0)
						{
							selectedLevelIndex = selectedLevelIndexBackUpInt;
							break;
						}
						selectedLevelIndex = Mathf.Clamp(selectedLevelIndex - 1, 0, Levels.Length - 1);
						if (Levels[(int)selectedLevelIndex].mainType)
						{
							if (!Levels[(int)selectedLevelIndex].SupportGPType.supporting[(int)selectedTypeIndex])
							{
								selectedTypeIndex = 0;
								while(true)
								{
									if (Levels[(int)selectedLevelIndex].SupportGPType.supporting[(int)selectedTypeIndex] == flTrue)
									{
										break;
									}
									selectedTypeIndex++;
									if (selectedLevelIndex > Levels.Length - 1)
									{
										print("No types support level is WRONG");
										break;
									}					
								}
							}
							break;
						}
					}
				}
				// Mirror of the left arrow, stepping upward and restoring the backup index if it
				// passes the last level.
				if (GUI.Button(new Rect(menuWidth - menuWidth / 4, menuHeight / 7 + menuWidth / 2 / 2 - menuWidth / 8 / 2, menuWidth / 4, menuWidth / 8), string.Empty, arrowRightStyle))
				{
					audio.clip = buttonOnSound;
					audio.Play();
					while (true)
					{
						if (selectedLevelIndex + 1 > Levels.Length - 1)
						{
							selectedLevelIndex = selectedLevelIndexBackUpInt;
							break;
						}
						selectedLevelIndex = Mathf.Clamp(selectedLevelIndex + 1, 0, Levels.Length - 1);
						if (Levels[(int)selectedLevelIndex].mainType)
						{
							if (!Levels[(int)selectedLevelIndex].SupportGPType.supporting[(int)selectedTypeIndex])
							{
								selectedTypeIndex = 0;
								while (true)
								{
									if (Levels[(int)selectedLevelIndex].SupportGPType.supporting[(int)selectedTypeIndex] == flTrue)
									{
										break;
									}
									selectedTypeIndex++;
									if (selectedLevelIndex > Levels.Length - 1)
									{
										print("No types support level is WRONG");
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
			Rect newLoadLvlRect = new Rect(menuWidth / 2 - menuWidth / 1.3f / 2, menuHeight / 7, menuWidth / 1.3f, menuWidth / 2);
			Rect bgLoadLvlRect = newLoadLvlRect;
			// Screen.width / 100 is integer division, so at a width of 1366 each
			// imageBGRectIndexes unit adds 13 pixels rather than 13.66.
			bgLoadLvlRect.y += Screen.width / 100 * imageBGRectIndexes.y;
			bgLoadLvlRect.height += Screen.width / 100 * imageBGRectIndexes.height;
			bgLoadLvlRect.width += Screen.width / 100 * imageBGRectIndexes.width;
			bgLoadLvlRect.x += Screen.width / 100 * imageBGRectIndexes.x;
			GUI.DrawTexture(newLoadLvlRect, Levels[(int)selectedLevelIndex].image, ScaleMode.StretchToFill, true);
			// Same locking rule the load button enforces: Main mode beyond openedSceneIndex is
			// drawn closed.
			if (openedSceneIndex < selectedLevelIndex && Levels[(int)selectedLevelIndex].SupportGPType.type[(int)selectedTypeIndex] == GPType.Main)
				GUI.DrawTexture(new Rect(menuWidth / 2 - menuWidth / 1.3f / 2, menuHeight / 7, menuWidth / 1.3f, menuWidth / 2), closedSceneImg, ScaleMode.StretchToFill, true);
			GUI.DrawTexture(bgLoadLvlRect, levelImageBG);
			// The mode toolbar is greyed out when the level supports only one mode.
			GUI.enabled = s.MoreThanOneGameType(selectedLevelIndex) && !showLoadWindow;
			// Below the level's image, its supported modes by their localized names; the one clicked
			// becomes selectedTypeIndex, the mode the Play button loads.
			ClassGPTypesInfo types = Levels[(int)selectedLevelIndex].SupportGPType;
			System.Collections.Generic.List<int> modes = new System.Collections.Generic.List<int>();
			for (int t = 0; t < types.type.Length; t++)
				if (types.supporting[t]) modes.Add(t);
			// Toolbar positions map to mode indexes through modes. For example, supporting [T, F,
			// T, T] gives modes [0, 2, 3], so selectedTypeIndex 2 shows as button 1, and clicking
			// the third button stores 3.
			selectedTypeIndex = modes[GUI.Toolbar(new Rect(newLoadLvlRect.x, newLoadLvlRect.yMax, newLoadLvlRect.width, menuWidth / 12), modes.IndexOf(selectedTypeIndex), modes.ConvertAll(t => types.nameLocalized[t]).ToArray(), buttonStyle)];
			float loadThumbYStart = menuWidth / 2 + menuWidth / 2.853988f;
			GUI.enabled = !showLoadWindow;
			// Buttons sit halfway between the thumbnail block's bottom and the window's bottom.
			float buttonNY = loadThumbYStart + (menuHeight - loadThumbYStart) * 0.5f;
			if (!showLoadWindow)
			{
				Vector2 loadBut = new Vector2(menuWidth / 2 - menuWidth / 17, buttonNY);
				// Both this button and the one at 418 are sized from string 12, so they match.
				// Each is enlarged by 20% and shifted left by a tenth of its new width.
				Rect loadButRect = GUIScript.getButtonRect(loadBut, localization.GetLangString(12), buttonStyle, Screen.width, Screen.height, "left");
				loadButRect.width *= 1.2f;
				loadButRect.height *= 1.2f;
				loadButRect.x -= loadButRect.width * 0.2f / 2;
				if (GUI.Button(loadButRect, localization.GetLangString(11), buttonStyle))
				{
					// load receives the GPType value itself, not selectedTypeIndex.
					if (openedSceneIndex >= selectedLevelIndex || Levels[(int)selectedLevelIndex].SupportGPType.type[(int)selectedTypeIndex] != GPType.Main)
						load(selectedLevelIndex, Levels[(int)selectedLevelIndex].SupportGPType.type[(int)selectedTypeIndex]);
				}
				Vector2 loadBut2 = new Vector2(menuWidth / 2 - menuWidth / 17, buttonNY - loadButRect.height * 1.5f);
				Rect loadButRect2 = GUIScript.getButtonRect(loadBut2, localization.GetLangString(361), ngbuttonStyle, Screen.width, Screen.height, "left");
				loadButRect2.width *= 1.2f;
				loadButRect2.height *= 1.2f;
				loadButRect2.x = menuWidth / 2 - loadButRect2.width / 2;
				// The new-game button starts Main mode without loading a save, at scene 1, and
				// goes through the difficulty window.
				if (GUI.Button(loadButRect2, localization.GetLangString(361), ngbuttonStyle))
				{
					((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).load = false;
					((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).GameplayType=GPType.Main;
					ResetRezolutionSettings();
					StartCoroutine(TurnLoading(1, true));
				}
			}
			else
			{
				if (GUI.Button(new Rect(menuWidth / 2 - 75, menuWidth / 2 + menuWidth / 1.639736f, menuWidth / 6, menuHeight / 12), "close", buttonStyle))
					showLoadWindow = false;
				GUI.depth = 5;
			}
			if (!showLoadWindow)
			{
				Vector2 playBut = new Vector2(menuWidth / 2 + menuWidth / 17, buttonNY);
				Rect playButRect = GUIScript.getButtonRect(playBut, localization.GetLangString(12), buttonStyle, Screen.width, Screen.height, "right");
				playButRect.width *= 1.2f;
				playButRect.height *= 1.2f;
				playButRect.x -= playButRect.width * 0.2f / 2;
				// This button only closes the play window and lets the camera rotate again; it
				// loads nothing.
				if (GUI.Button(playButRect, localization.GetLangString(12), buttonStyle))
				{
					audio.clip = closeWindowSound;
					audio.Play();
					((MainMenuCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))).rotate = true;
					flShowPlayGUI = false;
				}
			}
			GUI.EndGroup();
		}
		if (loadingScreen)
		{
			// The background is drawn 10 pixels larger than the screen so no edge shows; the
			// loading image is centered at its native size.
			GUI.DrawTexture(new Rect(0, 0, Screen.width + 10, Screen.height + 10), BGImage, ScaleMode.StretchToFill, true);
			GUI.DrawTexture(new Rect(Screen.width / 2 - loadingImage.width / 2, Screen.height / 2 - loadingImage.height / 2, loadingImage.width, loadingImage.height), loadingImage, ScaleMode.StretchToFill, true);
		}
		if (showLoadWindow)
		{
			GUI.enabled = true;
			// The three stacked boxes darken the screen further behind the difficulty window.
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			if (flShowPlayGUI)
				currentDiffWindowShift = playDiffWindowShift;
			else
				currentDiffWindowShift = newGameDiffWindowShift;
			// The shift's y component moves the window horizontally and its x component moves it
			// vertically, both in menuWidth units. The window's bottom edge starts at Ystart
			// before the shift is applied.
			GUI.Window(0, new Rect(Screen.width / 2 - menuWidth / 2 + currentDiffWindowShift.y * menuWidth, Ystart + currentDiffWindowShift.x * menuWidth - ((float)diffMenuHeight), ((float)diffMenuWidth), ((float)diffMenuHeight)), windowID => DoMyWindow(), localization.GetLangString(58), windowStyle);
			GUI.enabled = false;
		}
	}

	public virtual void turnRush()
	{
		// Rush always loads the last level.
		load(Levels.Length - 1, GPType.Rush);
	}

	/// <summary>
	/// The type index is the GPType value cast to int, so this picks type[(int)type] from the
	/// level's list.
	/// </summary>
	public virtual void load(int levelIndex, GPType type)
	{
		((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).GameplayType = Levels[(int)levelIndex].SupportGPType.type[(int)type];
		// Resuming Main mode on a level after the first copies that level's save over save.k. If
		// save.k is missing or the level's name is "null", it returns without loading anything.
		if (levelIndex > 0 && Levels[(int)levelIndex].SupportGPType.type[(int)type] == GPType.Main)
		{
			((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).load = true;
			((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).playMenuLoadMode = true;
			if ((File.Exists(MainSettingsController.dataPath + "/SD/save.k")) && (object.Equals(sceneSaveNames[levelIndex + 1], "null") == false))
			{
				File.Copy(MainSettingsController.dataPath + "/SD/" + sceneSaveNames[levelIndex + 1] + ".k", MainSettingsController.dataPath + "/SD/save.k", true);
			}
			else
			{
				if (object.Equals(sceneSaveNames[levelIndex + 1], "null") == false) print("save file of level you want to load is ''null''");
				return;
			}
		}
		else
		{
			((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).load = false;
		}
		// Only Main mode asks for a difficulty. Rush and Survival set fixed difficulties and start
		// immediately.
		bool menuLoad = false;
		GPType gpType = (GPType)((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).GameplayType;
		if (gpType == GPType.Main)
			menuLoad = true;
		if (gpType == GPType.Rush)
			((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).difficulity = Difficulity.Normal;
		if (gpType == GPType.Survival)
			((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).difficulity = Difficulity.Hard;
		StartCoroutine(TurnLoading(Levels[(int)levelIndex].LoadLevelNumber, menuLoad));
	}

	public virtual IEnumerator TurnLoading(int sceneIndex, bool chooseDifficulity)
	{
		// In this mode it only records the scene and opens the difficulty window; DoMyWindow calls
		// back with false.
		if (chooseDifficulity)
		{
			chosenLevel = sceneIndex;
			showLoadWindow = true;
			yield break;
		}
		crosshair_Scr = GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair)) as Crosshair;
		Crosshair crosshair = (Crosshair)crosshair_Scr;
		if ((bool)crosshair.crosshairTexture) crosshair.crosshairTexture = null;
		loadingScreen = true;
		// Yielding one frame lets OnGUI draw the loading screen before loadSplashScreen starts.
		yield return null;
		GamePauseGUI.loadSplashScreen((GPTypeController)this.GPTypeController.GetComponent("GPTypeController"), sceneIndex);
	}

	void DoMyWindow()
	{
		MainMenuPlay s = this;
		int i = 0;
		float addYtoWindow = windowStyle.CalcHeight(new GUIContent(localization.GetLangString(58)), ((float)diffMenuWidth));
		// Centers the three buttons in the space below 1.4 title heights. For example, with height
		// 300, title 20, button height 40 and a gap of 20, the anchor is 28 + 136 - 90 = 74, so
		// the buttons span 74 to 234, centered on 164.
		System.Object diffMenuAnchorY = addYtoWindow * 1.4f + (((float)diffMenuHeight) - addYtoWindow * 1.4f) / 2 - (diffMenuButtonSize.y + ((float)diffMenuWidth) / diffWindowButtonsYStep) * 3 / 2;
		GUI.BeginGroup(new Rect(0, ((float)diffMenuAnchorY), ((float)diffMenuWidth), ((float)diffMenuHeight)), new GUIContent(string.Empty, "WINDOWON"));
		if (GUI.Button(new Rect(((float)diffMenuWidth) / 2 - diffMenuButtonSize.x / 2, (diffMenuButtonSize.y + ((float)diffMenuWidth) / diffWindowButtonsYStep) * i, diffMenuButtonSize.x, diffMenuButtonSize.y), localization.GetLangString(55), difWindowButtonStyle))
		{
			showLoadWindow = false;
			s.SetDifficlityLevel(Difficulity.Easy);
			StartCoroutine(TurnLoading(chosenLevel, false));
		}
		i++;
		if (GUI.Button(new Rect(((float)diffMenuWidth) / 2 - diffMenuButtonSize.x / 2, (diffMenuButtonSize.y + ((float)diffMenuWidth) / diffWindowButtonsYStep) * i, diffMenuButtonSize.x, diffMenuButtonSize.y), localization.GetLangString(56), difWindowButtonStyle))
		{
			showLoadWindow = false;
			s.SetDifficlityLevel(Difficulity.Normal);
			StartCoroutine(TurnLoading(chosenLevel, false));
		}
		i++;
		if (GUI.Button(new Rect(((float)diffMenuWidth) / 2 - diffMenuButtonSize.x / 2, (diffMenuButtonSize.y + ((float)diffMenuWidth) / diffWindowButtonsYStep) * i, diffMenuButtonSize.x, diffMenuButtonSize.y), localization.GetLangString(57), difWindowButtonStyle))
		{
			showLoadWindow = false;
			s.SetDifficlityLevel(Difficulity.Hard);
			StartCoroutine(TurnLoading(chosenLevel, false));
		}
		GUI.EndGroup();
		if (Event.current.type == EventType.Repaint)
		    repaintTooltip = GUI.tooltip;
	}

	void SetDifficlityLevel(Difficulity dif)
	{
		((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).difficulity = dif;
	}
	
	/// <summary>
	/// Unlike load, this takes an index into the type list, always loads a save and skips the
	/// difficulty window.
	/// </summary>
	public virtual void Load(int levelInd, int gamePlayType)
	{
		((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).GameplayType = Levels[(int)levelInd].SupportGPType.type[(int)gamePlayType];
		((GPTypeController)this.GPTypeController.GetComponent("GPTypeController")).load = true;
		StartCoroutine(TurnLoading(Levels[(int)levelInd].LoadLevelNumber, false));
	}

	bool MoreThanOneGameType(System.Object selectedLevelIndex)
	{
		int numberOfGameTypes = 0;
		// Returns as soon as a second supported mode is found.
		foreach (var i in Levels[(int)selectedLevelIndex].SupportGPType.supporting)
		{
			if (i) numberOfGameTypes++;
			if (numberOfGameTypes > 1) return true;
		}
		return false;
	}

	bool checkSaveDirExists()
	{
	    var di = new DirectoryInfo(MainSettingsController.dataPath + "/SD");
	    if (di.Exists)
	    {
	        return true;
	    }
	    else
	    {
	    	// A missing folder is created, but the method still returns false, so callers treat it
	    	// as holding no data.
	    	di.Create();
	        return false;
	    }
	}

	void ReadOpenedGameTypes()
	{
		MainMenuPlay selTypeScr = this;
		if (!selTypeScr.checkSaveDirExists()) return;
		if (!File.Exists(MainSettingsController.dataPath + "/SD/InfoScene.k")) return;
		StreamReader sr;
		string readedLine;
		UnityScript.Lang.Array readedScenes;
		int i;
		try
		{
			sr = File.OpenText(MainSettingsController.dataPath + "/SD/InfoScene.k");
			readedLine = sr.ReadLine();
			readedScenes = new UnityScript.Lang.Array();
		while (readedLine != null)
		{
			readedScenes.Add(readedLine);
			readedLine = sr.ReadLine();
		}
		sr.Close();
		}
		catch (System.Exception)
		{
			return;
		}
		for (i = 0; i < readedScenes.length; i++)
		{
			// Any "opened" line turns on modes 2 and 3 for every mainType level.
			if (object.Equals(readedScenes[i], "opened"))
			{
				foreach (var lvl in Levels)
				{
					if (lvl.mainType)
					{
						lvl.SupportGPType.supporting[2] = true;
						lvl.SupportGPType.supporting[3] = true;
					}
				}
			}
		}
		
	}

	public virtual void ResetRezolutionSettings()
	{
		// With a width of 1366 and menuWidthInd 50, the integer division gives 13 × 50 = 650.
		// Below 800 pixels wide, the menu is enlarged by 1.5× in width and 1.3× in height, with
		// height capped at the screen height minus one percent.
		menuWidth = Screen.width / 100 * menuWidthInd;
		menuHeight = Screen.height / 100 * menuHeightInd;
		if (Screen.width < 800)
		{
			menuWidth = Screen.width / 100 * menuWidthInd * 1.5f;
			menuHeight = Mathf.Clamp(Screen.height / 100 * menuHeightInd * 1.3f, 0, Screen.height - Screen.height / 100);
		}
		Ystart = Screen.height / 2 - menuHeight / 2;
		diffMenuButtonSize.x = menuWidth * 0.4221781f;
		diffMenuButtonSize.y = menuWidth * 0.1251786f;
		diffMenuWidth = menuWidth / 1.5f;
		float stH = windowStyle.CalcHeight(new GUIContent(localization.GetLangString(58)), ((float)diffMenuWidth));
		// The difficulty window is at least five button heights plus the title height, even when
		// half the menu height is smaller.
		diffMenuHeight = Mathf.Clamp(menuHeight / 2, diffMenuButtonSize.y * 5 + stH, Mathf.Infinity);
	}

	public static int CheckOpenedLevelsNumber(UnityScript.Lang.Array sceneSaveNames)
	{
		int sele = 0;
		if (File.Exists(MainSettingsController.dataPath + "/SD/InfoScene.k"))
		{
			UnityScript.Lang.Array levelsInfo = new UnityScript.Lang.Array();
			try
			{
				levelsInfo = nz.FileToArray(MainSettingsController.dataPath + "/SD/InfoScene.k");
			}
			catch(System.Exception)
			{
				return 0;
			}
			sele = 0;
			if (sceneSaveNames.length > 0)
			{
				foreach (var s in levelsInfo)
				{
					// Every line is appended to sceneSaveNames, but only non-"opened" lines count.
					// Lines "a", "b", "opened" give 2 - 1 = 1, the index of the last unlocked
					// level, floored at 0.
					if (!object.Equals(s, "opened")) sele++;
					sceneSaveNames[sceneSaveNames.length] = s;
				}
				sele--;
				if (sele < 0) sele = 0;
			}
		}
		else
		{
			// Creates an empty InfoScene.k so later reads find a file.
			File.CreateText(MainSettingsController.dataPath + "/SD/InfoScene.k").Close();
		}
		return sele;
	}

	bool CheckPlayDisapear()
	{
		MainMenuPlay mmpScr = this;
		if (!mmpScr.checkSaveDirExists())
		{
			flPlayDisappear = true;
			return true;
		}
		UnityScript.Lang.Array levelsInfo = new UnityScript.Lang.Array();
		try
		{
			// A read failure counts the same as having no save.
			levelsInfo = nz.FileToArray(MainSettingsController.dataPath + "/SD/InfoScene.k");
		}
		catch (System.Exception)
		{
			return true;
		}
		// A missing or empty InfoScene.k means there is nothing to continue.
		if (!File.Exists(MainSettingsController.dataPath + "/SD/InfoScene.k") || levelsInfo.length == 0) return true;
		return false;
	}
}
