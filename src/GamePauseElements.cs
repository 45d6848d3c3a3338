/*
 * Drives one clickable item of the in-game pause menu. Its bool flags choose what a mouse release
 * does: resume, load, reload the current level, open settings or help, load scene 0, quit, or open
 * a level picker. Hovering scales the object up by 10% and swaps its material colour. The level
 * picker is drawn in OnGUI while drawLM is set. activateSelectLevelMenu sets drawLM and disables
 * GamePauseHead on PauseElementsGO, and the stored back callback reverses both. When isSelectLevel
 * is set, Start fills the level data, sizes and styles from the MainMenuPlay component under
 * mainMenuItemsGO.
 */
using UnityEngine;
public class GamePauseElements : MonoBehaviour 
{
	/// <summary>
	/// OnMouseUp checks isSelectLevel on its own. isResume excludes every other action. isLoad can
	/// combine with the later flags, while isReloadLevel, isSettings and isMainMenu exclude one
	/// another and the help and quit branch.
	/// </summary>
	public bool isResume, isLoad, isHelpMenu, isReloadLevel, isSettings, isMainMenu, isSelectLevel, isQuit;
	
	public GameObject loadMenu, helpMenu;
	
	public Color hoverColor, idleColor;
	
	private object cam;
	private bool mouseFollow;
	
	/// <summary>
	/// Taken in Start so the hover scale-up can be undone exactly on mouse exit.
	/// </summary>
	private Vector3 normalScale;
	/// <summary>
	/// Passed to MainMenuPlay.CheckOpenedLevelsNumber in Start to get openedSceneIndex. A local of
	/// the same name in OnMouseUp shadows it.
	/// </summary>
	public UnityScript.Lang.Array sceneSaveNames = new UnityScript.Lang.Array(typeof(string));
	
	public float imgWidthSpace = 0.7103f, levelImageRectSpace = 0.6921141f, localMenuWidthSpace = 1.153054f, localMenuHeightSpace = 1.452391f;
	public float menuWidthSpace = 0.3224264f, menuHeightSpace = 0.1951628f;
	
	/// <summary>
	/// Invoked by the picker's Back button. It is set in activateSelectLevelMenu.
	/// </summary>
	Boo.Lang.ICallable selectLevelOnBackFoo;
	
	public GameObject PauseElementsGO;
	
	bool drawLM = false; 
	/// <summary>
	/// selectedLevelIndex indexes Levels, and selectedTypeIndex indexes that level's
	/// SupportGPType.supporting and type arrays.
	/// </summary>
	int selectedLevelIndex = 0, selectedTypeIndex = 0;
		
	public Localization localization;
	[HideInInspector]
	public string currentLang = "";
	
	public float[] ololo ;
	
	Level[] Levels;
	
	public GameObject mainMenuItemsGO;
	/// <summary>
	/// Offsets in units of Screen.width/100, added to the level image rect to get the frame rect
	/// drawn over it.
	/// </summary>
	public Rect imageBGRectIndexes = new Rect(-1.042028f, -1.24413f, 2.087573f, 2.851546f);
	
	public float buttonsStartY;
	
	/// <summary>
	/// Scales the vertical offset of the picker: 1 places it at the computed offset, 0 at the top
	/// of the screen.
	/// </summary>
	public float animationN = 1;
	public int menuWidth, menuHeight;
	public GUIStyle buttonStyle;
	public Texture2D BGImage;
	
	public MainMenuPlay mmPlayScr;
		
	/// <summary>
	/// Levels above this index are covered with closedSceneImg and cannot be started with the Main
	/// gameplay type.
	/// </summary>
	public int openedSceneIndex;
	
	public GameObject GPTypeController;

	/// <summary>
	/// Wraps a System.Action as a Boo ICallable so a C# method can be stored in
	/// selectLevelOnBackFoo. Call ignores its arguments and returns null.
	/// </summary>
	private class CallableAction : Boo.Lang.ICallable
	{
		private readonly System.Action action;

		public CallableAction(System.Action action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action();
			return null;
		}
	}

	public virtual void Start()
	{
		if (isSelectLevel)
		{
			Transform t = mainMenuItemsGO.transform.Find("mainmenu_play");
			mmPlayScr = t.gameObject.GetComponent<MainMenuPlay>();
			Levels = mmPlayScr.Levels;
			menuWidth  = (int)(Screen.width * menuWidthSpace);
			// Both sizes derive from Screen.width, so a 1000 px wide screen gives 322 by 195.
			menuHeight = (int)(Screen.width * menuHeightSpace);
			buttonStyle = MainSettingsController.registry.assetBase.buttonStyle;
			
			openedSceneIndex = MainMenuPlay.CheckOpenedLevelsNumber(sceneSaveNames);
		}

		normalScale = transform.localScale;
		cam = GameObject.FindWithTag("MainCamera");
	}
	
	/// <summary>
	/// Undoes activateSelectLevelMenu: hides the picker and re-enables GamePauseHead.
	/// </summary>
	private void selectLevelOnBack()
	{
		drawLM = false;
		PauseElementsGO.GetComponent<GamePauseHead>().enabled = true;
	}

	public virtual void activateSelectLevelMenu(Boo.Lang.ICallable onBackFunction)
	{
		PauseElementsGO.GetComponent<GamePauseHead>().enabled = false;
		selectLevelOnBackFoo = onBackFunction;
		drawLM = true;
	}

	public virtual void OnMouseEnter()
	{	
		transform.localScale = normalScale * 1.1f;
		renderer.material.color = hoverColor;
	}
	
	public virtual void OnMouseExit()
	{
		transform.localScale = normalScale;
		renderer.material.color = idleColor;
	}

    public virtual void OnMouseUp()
	{		
		GamePauseElements self = this;
		
		GameObject GUIScript = GameObject.Find("GamePauseGUI(Clone)");
		
		// The picker's Back button returns here through selectLevelOnBack. This does not stop the
		// remaining flag checks.
		if (isSelectLevel) this.activateSelectLevelMenu(new CallableAction(selectLevelOnBack)); 
		
		if(isResume) GUIScript.GetComponent<GamePauseGUI>().TurnResume();
		else
		{
			if(isLoad) Instantiate(loadMenu, Vector3.zero, Quaternion.identity);		
			if(isReloadLevel)
			{			
				GameObject mainSetGO = GameObject.Find("Technical/MainSettingsController");
				MainSettingsController mainSet = mainSetGO.GetComponent<MainSettingsController>();
				GPTypeController gptype = mainSet.GameplayTypeController.GetComponent("GPTypeController") as GPTypeController;
				
				int curLevelInd = MainSettingsController.registry.msc.currentLevelIndex;
				print("curLevelInd " + curLevelInd);
				// For level index 0 or 1 the reload only clears load. For higher indexes save.k is
				// rebuilt from that level's scene save file before reloading.
				if (!(curLevelInd > 1 )) gptype.load = false;
				else
				{					
					UnityScript.Lang.Array sceneSaveNames = new UnityScript.Lang.Array();
					print("----1");
					sceneSaveNames = self.GetInfoSceneNamesArr();
										
					print("----sceneSaveNames " + sceneSaveNames);
					// Save names are read at curLevelInd-1, so level 2 reads entry 1; if
					// InfoScene.k is missing or empty the array is null and no name is read.
					print("----sceneSaveNames[curLevelInd] "  + (sceneSaveNames != null ? sceneSaveNames[curLevelInd-1] : null));
					// Needs both a readable InfoScene.k list and an existing save.k. Otherwise the
					// reload goes ahead without touching save.k.
					if (sceneSaveNames != null && (System.IO.File.Exists(MainSettingsController.dataPath + "/SD/save.k")))
					{						
						// With the list one-based by GetInfoSceneNamesArr, curLevelInd 3 reads
						// entry 2, the second name in InfoScene.k.
						string file = MainSettingsController.dataPath + "/SD/" + sceneSaveNames[curLevelInd-1] + ".k";
						UnityScript.Lang.Array arr = nz.FileToArray(file);
						arr = nz.eraseNoDeath(arr);
						nz.WriteArrayToFile(arr, MainSettingsController.dataPath + "/SD/save.k");
					}
				}
				print("----3");
				// Reloads the scene that is loaded now through the GamePauseGUI coroutine.
				GUIScript.GetComponent<GamePauseGUI>().StartCoroutine( GUIScript.GetComponent<GamePauseGUI>().TurnLoading(Application.loadedLevel));
			}
			else if(isSettings) GUIScript.GetComponent<GamePauseGUI>().TurnSettings();
			else if(isMainMenu) GUIScript.GetComponent<GamePauseGUI>().StartCoroutine( GUIScript.GetComponent<GamePauseGUI>().TurnLoading(0));
			else 
			{				
				if(isHelpMenu) Instantiate(helpMenu, Vector3.zero, Quaternion.identity);		
				if(isQuit)
				{
					Crosshair xhair = GameObject.Find("XHair").gameObject.GetComponent<Crosshair>();
					if(xhair.crosshairTexture) xhair.crosshairTexture = null;
					Application.Quit();
				}
			}
		}
	}
	
	/// <summary>
	/// Reads InfoScene.k and returns null if the file is missing or empty. Otherwise it puts "null"
	/// first unless the first entry already is "null". So [a, b] gives ["null", a, b], and ["null",
	/// a] stays as it is.
	/// </summary>
	private UnityScript.Lang.Array GetInfoSceneNamesArr()
	{
		UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
		
		if (System.IO.File.Exists(MainSettingsController.dataPath + "/SD/" + "InfoScene.k"))
		{						
			UnityScript.Lang.Array sceneSaveNames = new UnityScript.Lang.Array();
			sceneSaveNames = nz.FileToArray(MainSettingsController.dataPath + "/SD/" + "InfoScene.k");
			
			if (sceneSaveNames.length > 0)
			{
				if (!object.Equals(sceneSaveNames[0], "null")) arr[0] = "null";
				foreach (object element in sceneSaveNames) 
					arr[arr.length] = element;
						
				return arr;
			}
			else
				return null;
		}
		else
			return null;
	}
	
	public virtual void OnGUI()
	{
		if(isSelectLevel && drawLM)
		{
			// Full-screen box behind the picker.
			GUI.Box(new Rect(0,0,Screen.width, Screen.height), "");
			drawLevelMenu();
		}
	}
	
	public virtual void drawLevelMenu()
	{
		float lmw = menuWidth  * localMenuWidthSpace;
		float lmh = menuHeight * localMenuHeightSpace;
				
		// Also serves as the height of the cancel button size passed to getButtonRect.
		float startY = lmh + menuHeight/10;
		
		float cancelRectY = MainSettingsController.registry.gui.plotMessageData.messageRect.y;
		
		Vector2 cancelBtnSize = new Vector2(lmw - menuWidth/5 - menuHeight/10, startY);
				
		Rect crect = GUIScript.getButtonRect(cancelBtnSize, localization.GetLangString(12), buttonStyle, Screen.width, Screen.height, "left");
				
		// Half the screen height left below cancelRectY, minus half the panel plus button height.
		// animationN then scales it.
		float dh2 = ((Screen.height - cancelRectY)/2 - (lmh + crect.height)/2);
		
		float starty = dh2 * animationN;
		
		// Every rect until EndGroup is relative to this group, which is centred horizontally.
		GUI.BeginGroup(new Rect(Screen.width/2 - lmw/2, starty, Screen.width, Screen.height));
		GUI.DrawTexture(new Rect(0,  0, lmw, lmh), BGImage, ScaleMode.StretchToFill, true);
		
		// Draw Levels
		float pad = lmw * imgWidthSpace;
		// The image takes imgWidthSpace of the panel width, is centred, and starts lmh/7 from the
		// panel top.
		Rect imgRect = new Rect(lmw/2 - pad/2, lmh / 7, pad , lmh*levelImageRectSpace);			
		
		Rect imgRect2 = imgRect;
		
		// Screen.width/100 is integer division, so a 1050 px screen multiplies the offsets by 10.
		imgRect2.y += Screen.width/100 * imageBGRectIndexes.y;
		imgRect2.height += Screen.width/100 * imageBGRectIndexes.height;
		imgRect2.width += Screen.width/100 * imageBGRectIndexes.width;
		imgRect2.x += Screen.width/100 * imageBGRectIndexes.x;

		
		GUI.DrawTexture(imgRect, Levels[selectedLevelIndex].image, ScaleMode.StretchToFill, true);
		
		// Restored when an arrow walk runs past either end without finding a level with mainType.
		int oldIndex = selectedLevelIndex;
		
		float buttonPad = lmw/4;
		float buttonHeight = lmw/8;
		float buttonY = imgRect.y + imgRect.height/2 - buttonHeight/2;
		
		// Steps back past levels without mainType and stops at the first with it. If that level
		// does not support the current type, it scans from type 0 for the first supported one.
		// From 3, with level 2 not mainType and level 1 mainType, the selection becomes 1.
		if (GUI.Button(new Rect(lmw/100, buttonY, buttonPad, buttonHeight), "", mmPlayScr.arrowLeftStyle)) 
			while (true)
			{
				if (selectedLevelIndex - 1 < 0)
				{
					selectedLevelIndex = oldIndex;
					break;
				}
				selectedLevelIndex = Mathf.Clamp(selectedLevelIndex - 1, 0, Levels.Length-1);
				if (Levels[selectedLevelIndex].mainType)
				{
					if (!Levels[selectedLevelIndex].SupportGPType.supporting[selectedTypeIndex])
					{
						selectedTypeIndex = 0;
						while (true) 
						{
							if (Levels[selectedLevelIndex].SupportGPType.supporting[selectedTypeIndex]) break;
							else 
							{
								selectedTypeIndex++;
								if (selectedLevelIndex > Levels.Length-1)
								{
									print("No types support level is WRONG");
									break;
								}       
							}
						}
					}
					break;
				}
			}	
			
		// Mirror of the left arrow, walking towards the end of Levels.
		if (GUI.Button(new Rect(lmw - buttonPad - lmw/100, buttonY, buttonPad, buttonHeight), "", mmPlayScr.arrowRightStyle)) 
			while (true)
			{
				if (selectedLevelIndex + 1 > Levels.Length-1)
				{
					selectedLevelIndex = oldIndex;
					break;
				}
				selectedLevelIndex = Mathf.Clamp(selectedLevelIndex + 1, 0, Levels.Length-1);
				if (Levels[selectedLevelIndex].mainType)
				{
					if (!Levels[selectedLevelIndex].SupportGPType.supporting[selectedTypeIndex])
					{
						selectedTypeIndex = 0;
						while (true) 
						{
							if (Levels[selectedLevelIndex].SupportGPType.supporting[selectedTypeIndex] == true) break;
							else 
							{
								selectedTypeIndex++;
								if (selectedLevelIndex > Levels.Length-1)
								{
									print("No types support level is WRONG");
									break;
								}       
							}
						}
					}
					break;
				}				
			}
			
		// Only locked levels whose selected type is Main get the closed overlay.
		if (openedSceneIndex<selectedLevelIndex)
			if (Levels[selectedLevelIndex].SupportGPType.type[selectedTypeIndex] == GPType.Main)
				GUI.DrawTexture(new Rect(imgRect.x, imgRect.y, imgRect.width, imgRect.height), mmPlayScr.closedSceneImg, ScaleMode.StretchToFill, true);
			
		
		// Drawn after the image and any overlay, so the frame sits on top.
		GUI.DrawTexture(imgRect2, mmPlayScr.levelImageBG);		
				
		if(GUI.Button(crect, localization.GetLangString(11), buttonStyle)) 
		{
			// Starting is allowed when the level is unlocked or the chosen type is not Main.
			if (openedSceneIndex>=selectedLevelIndex || (Levels[selectedLevelIndex].SupportGPType.type[selectedTypeIndex] != GPType.Main))
			{
				(this.GPTypeController.GetComponent("GPTypeController") as GPTypeController).GameplayType = Levels[selectedLevelIndex].SupportGPType.type[selectedTypeIndex];
				// Main type above the first level switches the controller into load mode.
				if (selectedLevelIndex > 0 && Levels[selectedLevelIndex].SupportGPType.type[selectedTypeIndex] == GPType.Main)
				{
					(this.GPTypeController.GetComponent("GPTypeController") as GPTypeController).load = true;
					(this.GPTypeController.GetComponent("GPTypeController") as GPTypeController).playMenuLoadMode = true;
				}
				
				// Nothing loads unless save.k exists, even after the gameplay type was set above.
				if ((System.IO.File.Exists(MainSettingsController.dataPath + "/SD/save.k")))
				{
					nz save = GameObject.Find("Save").GetComponent<nz>();
					UnityScript.Lang.Array arr = nz.FileToArray(MainSettingsController.dataPath + "/SD/save.k");
					
					int nextLevelInd = Levels[selectedLevelIndex].LoadLevelNumber;
					// LoadLevelNumber is passed as both the next and the target level number.
					arr = nz.convertSaveArrayToNextSceneArray(arr, nextLevelInd, Levels[selectedLevelIndex].LoadLevelNumber);
					save.saveNextSaveArrayToFile(arr, nextLevelInd);
					print(Levels[selectedLevelIndex].LoadLevelNumber);
					MainSettingsController.registry.pauseScr.StartCoroutine( MainSettingsController.registry.pauseScr.TurnLoading(Levels[selectedLevelIndex].LoadLevelNumber) );
				}
			}
		}
						
		// The Back button sits at the right edge on the same row as crect, which getButtonRect
		// placed with "left".
		if(GUI.Button(new Rect(lmw - crect.width, crect.y, crect.width, crect.height), localization.GetLangString(12), buttonStyle))
			selectLevelOnBackFoo.Call(new object[0]);		
		GUI.EndGroup();
	}
}
