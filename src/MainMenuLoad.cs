/// <summary>
/// Shows a load-game menu that lists the saves named in SD/info.k and loads the one the player
/// confirms. Start reads the save list, fills the load entries through GetLoadData, and sizes the
/// menu from the background image. OnGUI draws the list, a level preview beside it and a confirm
/// window drawn by DoMyWindow. Tooltip strings on the GUI elements report what the mouse is over,
/// and Update uses them on mouse clicks. LoadSelectedLevel hands the chosen save either to the
/// main-menu player object or to the in-game pause GUI, and Close restores whichever of those UIs
/// is present before destroying this object.
/// </summary>
[System.Serializable]
public class MainMenuLoad : UnityEngine.MonoBehaviour {
    public Localization localization;
    [UnityEngine.HideInInspector]
    public string currentLang;
    /// <summary>
    /// Display data per save, filled by GetLoadData with index n matching infoArray[n], so it needs
    /// at least as many entries as info.k has lines.
    /// </summary>
    public LoadData[] load;
    public UnityEngine.GameObject mmPlayGO;
    public UnityEngine.Texture2D BGImage;
    public UnityEngine.GUIStyle buttonStyle;
    public UnityEngine.GUIStyle loadButton;
    public UnityEngine.GUIStyle textStyle;
    public UnityEngine.GUIStyle dateTimeTextStyle;
    public UnityEngine.GUIStyle loadWindowStyle;
    public float menuWidth;
    public float menuHeight;
    /// <summary>
    /// One save name per line of SD/info.k; name n is read from the file SD/&lt;name&gt;.k and
    /// shown through load[n].
    /// </summary>
    public UnityScript.Lang.Array infoArray;
    public bool noSaves;
    public UnityEngine.Texture2D img;
    private UnityEngine.GameObject pauseElementsGO;
    /// <summary>
    /// Top of the next save row inside the menu group, reset on every OnGUI pass.
    /// </summary>
    private float curentY;
    private bool showLoadWindow;
    /// <summary>
    /// Save index whose button opened the confirm window; DoMyWindow loads this index when
    /// confirmed.
    /// </summary>
    private int choosedButtonInd;
    /// <summary>
    /// Tooltip captured during Repaint, so that Update can tell whether a click fell on the menu
    /// ("WINDOWON") or on the confirm window ("LOADWINDOWON").
    /// </summary>
    private string repaintTooltip;
    private bool mousePressed;
    private float addWinYPos;
    /// <summary>
    /// Preview Y captured when a save is clicked, so the preview stays put while the confirm window
    /// is open.
    /// </summary>
    private float addWinStaticPosY;
    private string lastTooltip;
    private bool showAddWindow;
    private int hoverButtonIndex;
    public UnityEngine.Texture2D[] ololoImages;
    public MainMenuLoad() {
        currentLang = string.Empty;
        infoArray = new UnityScript.Lang.Array();
        curentY = 100;
    }
    public void Start() {
        if (localization) currentLang = localization.currentLang;
        // The pause menu is switched off while this menu is open, and Close switches it back on.
        pauseElementsGO = UnityEngine.GameObject.Find("Technical/Main Camera/PauseMenu");
        if (pauseElementsGO) pauseElementsGO.GetComponent<GamePauseHead>().enabled = false;
        // Reads the list before the existence check, so on a first run the list is empty and the
        // file is then created empty.
        infoArray = nz.FileToArray(MainSettingsController.dataPath + "/SD/info.k");
        if (!System.IO.File.Exists(MainSettingsController.dataPath + "/SD/info.k")) {
            System.IO.File.CreateText(MainSettingsController.dataPath + "/SD/info.k").Close();
            noSaves = true;
        }
        if (System.IO.File.Exists(MainSettingsController.dataPath + "/SD/info.k")) if (infoArray.length > 0) noSaves = false; else noSaves = true; else noSaves = true;
        GetLoadData();
        // Menu size is derived from the background texture, so every rectangle below scales with
        // that image.
        menuHeight = BGImage.height * 2.010972f;
        menuWidth = BGImage.width * 0.8903841f;
        MainSettingsController settings = null;
        // On the main menu the settings come through the mainmenu_play object; otherwise a scene
        // object named MainSettingsController is used.
        if (UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play")) settings = UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent<MainMenuPlay>().mscGO.GetComponent<MainSettingsController>(); else settings = UnityEngine.GameObject.Find("MainSettingsController").GetComponent<MainSettingsController>();
        buttonStyle.font = settings.textStyle.font;
        loadButton.font = settings.textStyle.font;
        textStyle.font = settings.textStyle.font;
        dateTimeTextStyle.font = settings.textStyle.font;
        loadWindowStyle.font = settings.textStyle.font;
        // Measures one line of window text and uses it as top padding, so the window content
        // starts below its title.
        float titleHeight = loadWindowStyle.CalcHeight(new UnityEngine.GUIContent("height test", string.Empty), menuWidth);
        loadWindowStyle.padding.top = (int)titleHeight;
    }
    public void OnGUI() {
        if (showLoadWindow) {
            UnityEngine.GUI.enabled = true;
            // Three full-screen boxes are stacked under the confirm window before it is drawn.
            UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), string.Empty);
            UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), string.Empty);
            UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), string.Empty);
            UnityEngine.GUI.Window(0, new UnityEngine.Rect(UnityEngine.Screen.width / 2 - menuWidth / 4, UnityEngine.Screen.height / 2 - menuHeight / 4, menuWidth / 2, menuHeight / 4), DoMyWindow, new UnityEngine.GUIContent(localization.GetLangString(40), "LOADWINDOWON"), loadWindowStyle);
            // Everything drawn after this is disabled while the confirm window is up, except the
            // chosen save's button, which is re-enabled for its row.
            UnityEngine.GUI.enabled = false;
        }
        UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), string.Empty);
        // The close button sits in its own group at the menu's lower right; its "WINDOWON" tooltip
        // keeps a click on it from counting as outside the menu.
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + menuWidth / 2 - menuWidth / 5, UnityEngine.Screen.height / 2 - menuHeight / 2 + menuHeight / 0.9459067f - menuHeight / 10, menuWidth / 5, menuHeight / 12), new UnityEngine.GUIContent(string.Empty, "WINDOWON"));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(0, 0, menuWidth / 5, menuHeight / 12), new UnityEngine.GUIContent(localization.GetLangString(12), string.Empty), buttonStyle)) Close();
        UnityEngine.GUI.EndGroup();
        UnityEngine.Rect menuRect = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - menuWidth / 2, UnityEngine.Screen.height / 2 - menuHeight / 2 - menuHeight / 15, menuWidth, menuHeight);
        UnityEngine.GUI.BeginGroup(menuRect, new UnityEngine.GUIContent(string.Empty, "WINDOWON"));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, menuWidth, menuHeight), BGImage, UnityEngine.ScaleMode.StretchToFill, true);
        if (UnityEngine.Event.current.type == UnityEngine.EventType.Repaint) repaintTooltip = UnityEngine.GUI.tooltip;
        if (!noSaves) UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, menuWidth, menuHeight), localization.GetLangString(38) + " :", textStyle);
        if (noSaves) UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, menuWidth, menuHeight), localization.GetLangString(39), textStyle); else {
            float buttonHeight = menuHeight / 10;
            // Rows start one button height plus 20 pixels below the group top, leaving room for
            // the header label.
            curentY = 20 + buttonHeight;
            for (int index = 0; index < infoArray.length; index++) {
                // Entries with an empty percent take no row, so the rows after them move up.
                if (load[index].percent == string.Empty) {
                    continue;
                }
                UnityEngine.Rect buttonRect = new UnityEngine.Rect(menuWidth / 20, curentY, menuWidth - menuWidth / 13, buttonHeight);
                if (showLoadWindow && index == choosedButtonInd) UnityEngine.GUI.enabled = true;
                // The tooltip "<index>#button" lets the tooltip check at the end of OnGUI learn
                // which save is hovered.
                if (UnityEngine.GUI.Button(buttonRect, new UnityEngine.GUIContent(load[index].difficulity, index + "#button"), loadButton)) {
                    showLoadWindow = true;
                    choosedButtonInd = index;
                    addWinStaticPosY = addWinYPos;
                }
                UnityEngine.GUI.Label(buttonRect, load[index].percent + "  " + load[index].timeString + ". " + load[index].dateString, dateTimeTextStyle);
                curentY += buttonHeight;
                if (showLoadWindow && index == choosedButtonInd) UnityEngine.GUI.enabled = false;
            }
        }
        UnityEngine.GUI.EndGroup();
        float previewWidth = 0;
        // The preview shows while a save is hovered, while the confirm window is open, or while
        // the mouse is held after pressing on a save; with no level image its width stays 0.
        if (showAddWindow || showLoadWindow || mousePressed) {
            if (load[hoverButtonIndex].levelImg) previewWidth = menuWidth / 2.5f;
            float previewHeight = menuHeight / 4;
            float imageWidth = previewWidth * 0.9f;
            float imageHeight = previewHeight * 0.9f;
            // Mouse Y counts from the bottom, so it is flipped to GUI space, clamped, and centred
            // on the cursor. For example, on a 600-pixel screen with a 100-pixel preview and mouse
            // Y of 590: 10 clamps to 50, giving a top of 0.
            if (showLoadWindow) addWinYPos = addWinStaticPosY; else addWinYPos = UnityEngine.Mathf.Clamp(UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y, previewHeight / 2, UnityEngine.Screen.height - previewHeight / 2) - previewHeight / 2;
            UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + menuWidth / 2 + UnityEngine.Screen.width / 50, addWinYPos, menuWidth, menuHeight));
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, previewWidth, previewHeight), BGImage, UnityEngine.ScaleMode.StretchToFill, true);
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(previewWidth / 2 - imageWidth / 2, previewHeight / 2 - imageHeight / 2, imageWidth, imageHeight), load[hoverButtonIndex].levelImg, UnityEngine.ScaleMode.StretchToFill, true);
            UnityEngine.GUI.EndGroup();
        }
        // Hover state changes only on Repaint, when the tooltip changes and no confirm window is
        // open, so the previewed save is frozen during confirmation.
        if (UnityEngine.Event.current.type == UnityEngine.EventType.Repaint && UnityEngine.GUI.tooltip != lastTooltip && !showLoadWindow) {
            lastTooltip = UnityEngine.GUI.tooltip;
            if (UnityEngine.GUI.tooltip != string.Empty && UnityEngine.GUI.tooltip != "WINDOWON") {
                showAddWindow = true;
                // Reads the digits before "#", so "3#button" gives 3; the check for a position
                // above 0 skips "#" at the start or no "#" at all.
                if (UnityEngine.GUI.tooltip.IndexOf("#") > 0) hoverButtonIndex = UnityScript.Lang.UnityBuiltins.parseInt(UnityEngine.GUI.tooltip.Substring(0, UnityEngine.GUI.tooltip.IndexOf("#")));
            } else showAddWindow = false;
        }
    }
    public void DoMyWindow(int windowID) {
        float windowWidth = menuWidth / 2;
        float windowHeight = menuHeight / 4;
        float buttonWidth = menuWidth / 5;
        float buttonHeight = menuHeight / 12;
        // The button right of centre only hides the window; the one left of centre below sets the
        // gameplay type to Main and loads the chosen save.
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(windowWidth / 2 + menuWidth / 50, windowHeight / 2 - buttonHeight / 2, buttonWidth, buttonHeight), localization.GetLangString(42), buttonStyle)) showLoadWindow = false;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(windowWidth / 2 - buttonWidth - menuWidth / 50, windowHeight / 2 - buttonHeight / 2, buttonWidth, buttonHeight), localization.GetLangString(41), buttonStyle)) {
            showLoadWindow = false;
            MainSettingsController settings = null;
            if (UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play")) settings = UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent<MainMenuPlay>().mscGO.GetComponent<MainSettingsController>(); else settings = UnityEngine.GameObject.Find("MainSettingsController").GetComponent<MainSettingsController>();
            settings.GameplayTypeController.GetComponent<GPTypeController>().GameplayType = GPType.Main;
            LoadSelectedLevel(choosedButtonInd);
        }
        if (UnityEngine.Event.current.type == UnityEngine.EventType.Repaint) repaintTooltip = UnityEngine.GUI.tooltip;
    }
    public void LoadSelectedLevel(int i) {
        // Overwrites SD/save.k with the chosen save, then reads the number before the first space
        // of its first line. For example, a first line of "3 2" gives level 3, passed as 2 to
        // Load. Nothing happens if the save file is missing.
        string savePath = MainSettingsController.dataPath + "/SD/" + infoArray[i] + ".k";
        if (System.IO.File.Exists(savePath)) {
            System.IO.File.Copy(savePath, MainSettingsController.dataPath + "/SD/save.k", true);
            System.IO.StreamReader reader = System.IO.File.OpenText(savePath);
            UnityScript.Lang.Array lines = new UnityScript.Lang.Array();
            string firstLine = reader.ReadLine();
            lines[0] = firstLine;
            reader.Close();
            int levelNumber = UnityScript.Lang.UnityBuiltins.parseInt(((string)lines[0]).Substring(0, firstLine.IndexOf(" ")));
            UnityEngine.GameObject menuPlayGO = UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play");
            if (menuPlayGO) {
                MainMenuPlay menuPlay = UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent<MainMenuPlay>();
                menuPlay.GPTypeController.GetComponent<GPTypeController>().load = true;
                menuPlay.Load(levelNumber - 1, 0);
            } else {
                // Without the main-menu object, the level number goes by message to the pause GUI
                // clone, if one exists.
                UnityEngine.GameObject pauseGUI = UnityEngine.GameObject.Find("GamePauseGUI(Clone)");
                if (pauseGUI) pauseGUI.SendMessage("TurnLoading", levelNumber);
            }
        }
    }
    public void Update() {
        if (localization && currentLang != localization.currentLang) currentLang = localization.currentLang;
        // A click closes only the confirm window when it is open and the click is outside it; with
        // no window open, a click outside the menu closes the whole menu.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Mouse0)) if (showLoadWindow) {
            if (repaintTooltip != "LOADWINDOWON") showLoadWindow = false;
        } else if (repaintTooltip != "WINDOWON") Close();
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) Close();
        // mousePressed stays true from a press made over a save button until the mouse is
        // released, which keeps the preview showing.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Mouse0) && lastTooltip.IndexOf("#") > 0) mousePressed = true;
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Mouse0)) mousePressed = false;
    }
    public void Close() {
        // Gives control back to the main-menu play GUI if present, otherwise to the death screen,
        // then re-enables the pause menu disabled in Start.
        if (UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play")) {
            MainMenuPlay menuPlay = UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent<MainMenuPlay>();
            if (menuPlay) menuPlay.flShowPlayGUI = true;
        } else {
            UnityEngine.GameObject deathGUI = UnityEngine.GameObject.Find("GUIDeath(Clone)");
            if (deathGUI) deathGUI.GetComponent<DeathGUI>().enabled = true;
        }
        if (pauseElementsGO) pauseElementsGO.GetComponent<GamePauseHead>().enabled = true;
        UnityEngine.Object.Destroy(gameObject);
    }
    public void GetLoadData() {
        MainSettingsController settings = mmPlayGO.GetComponent<MainMenuPlay>().mscGO.GetComponent<MainSettingsController>();
        int totalStates = 0;
        // stateOffsets[k] is the number of states in all levels before level k. For example, with
        // levels of 5 and 3 states it is [0, 5, 8], and totalStates is 8; levels without
        // gameStates are skipped.
        UnityScript.Lang.Array stateOffsets = new UnityScript.Lang.Array();
        stateOffsets[0] = 0;
        foreach (GameLevel gameLevel in settings.mainTypeGameStates) if (gameLevel.gameStates) {
            stateOffsets[stateOffsets.length] = totalStates + gameLevel.gameStates.GetComponent<StatesFlow>().awc.Length;
            totalStates += gameLevel.gameStates.GetComponent<StatesFlow>().awc.Length;
        }
        UnityScript.Lang.Array images = new UnityScript.Lang.Array();
        Level[] levels = mmPlayGO.GetComponent<MainMenuPlay>().Levels;
        int n = 0;
        // Collects each level's image in Levels order; ololoImages must be at least as long as
        // Levels.
        foreach (Level level in levels) {
            images[images.length] = level.image as UnityEngine.Texture2D;
            ololoImages[n] = (UnityEngine.Texture2D)images[images.length - 1];
            n++;
        }
        UnityEngine.Texture2D[] levelImages = (UnityEngine.Texture2D[])images.ToBuiltin(typeof(UnityEngine.Texture2D));
        string line = null;
        n = 0;
        for (; n < infoArray.length; n++) {
            string savePath = MainSettingsController.dataPath + "/SD/" + infoArray[n] + ".k";
            System.IO.StreamReader reader = System.IO.File.OpenText(savePath);
            bool nextIsDifficulty = false;
            line = reader.ReadLine();
            // The text after the first space, minus one, becomes the level index. The second line
            // is the state position within that level.
            string levelPart = line.Remove(0, line.IndexOf(" ") + 1);
            int levelIndex = UnityScript.Lang.UnityBuiltins.parseInt(levelPart) - 1;
            float statePos = UnityScript.Lang.UnityBuiltins.parseInt(reader.ReadLine());
            if (levelImages[levelIndex]) {
                img = levelImages[levelIndex];
            }
            if (img) load[n].levelImg = img;
            // Cleared per save, so a save whose level has no image does not inherit the previous
            // save's image.
            img = null;
            // Scans the rest of the file; the line following a "Diff" line becomes the difficulty
            // shown on the button.
            while (line != null) {
                line = reader.ReadLine();
                if (nextIsDifficulty) {
                    nextIsDifficulty = false;
                    load[n].difficulity = line;
                }
                if (line == "Diff") nextIsDifficulty = true;
            }
            reader.Close();
            // The label uses the creation time of the save path, formatted as month/day and
            // 12-hour hour:minute without leading zeros.
            System.DateTime created = System.IO.Directory.GetCreationTime(savePath);
            load[n].dateString = created.ToString("M/d");
            load[n].timeString = "time: " + created.ToString("h:m");
            // Progress is (states before the level + state position) / total states, floored. For
            // example, level index 1 and position 2 with offsets [0, 5, 8] give 7 / 8 × 100 =
            // 87.5, shown as "87 %".
            load[n].percent = string.Empty + UnityEngine.Mathf.FloorToInt(((int)stateOffsets[levelIndex] + statePos) / totalStates * 100) + " %";
        }
    }
}
