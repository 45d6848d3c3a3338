/*
 * Shows the end-of-run screen. Start shuts down the in-game objective, help and message, then a
 * coroutine reveals the blood overlay textures one at a time before it lets OnGUI draw the menu.
 * OnGUI draws one panel according to drawMode: the name and score menu, the level-selection menu
 * owned by GamePauseElements, or a name-entry panel. changeMode switches panels, and the level
 * menu returns here through CloseLevelMenuCallable. Confirming a choice stores the score in this
 * mode's block of scData.k and the name in the first line of Settings.k, then sends TurnLoading to
 * the pause GUI.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityScript.Lang;

[System.Serializable]
public class DeathGUI : MonoBehaviour
{
    public Localization localization;

    [HideInInspector]
    public string currentLang;

    public int score;

    public string textAreaString;

    public Texture2D BGImage;

    private GUIStyle buttonStyle;

    public GUIStyle brightLabelStyle;

    public GUIStyle labelStyle;

    public GUIStyle textAreaStyle;

    public float menuWidth;

    public float menuHeight;

    public GameObject GPTypeController;

    public GameObject scoresMenuGO;

    private bool IsSaved;

    public string[] binNames;

    public int[] binScores;

    public string[] binNamesAS;

    public int[] binScoresAS;

    public int[] binAllScores;

    public string[] binAllNames;

    public string[] settingsFileStr;

    private Crosshair crosshair_Scr;

    public Texture2D[] bloodScreen;

    /// <summary>
    /// Flags run parallel to bloodScreen, and OnGUI and ShowBreakGlassTextures index them with
    /// bloodScreen's indexes, so this array needs at least as many entries.
    /// </summary>
    public bool[] showBloodScreen;

    public bool showMenu;

    /// <summary>
    /// Seconds between overlay reveals, multiplied by Time.timeScale in ShowBreakGlassTextures; the
    /// default is 1.
    /// </summary>
    public float showBloodScreenDelate;

    public UnityScript.Lang.Array sceneSaveNames;

    public int openedSceneIndex;

    public GameObject messageToInst;

    public bool mainGameType;

    public MainMenuPlay mmPlayScr;

    public GamePauseElements selectLevelElemScr;

    public bool showClearNameButton;

    /// <summary>
    /// Copied from MainMenuScores in Start and unboxed as an int in WriteScore; it is the number of
    /// score slots each gameplay mode owns.
    /// </summary>
    public object maxNumRecords;

    public string deathText;

    /// <summary>
    /// Only indexes 4 and 5 are read, as fractions of Screen.width for the menu width and height,
    /// so the array needs at least six entries.
    /// </summary>
    public float[] ololo;

    private int selectedLevelIndex;

    private int selectedTypeIndex;

    private Level[] Levels;

    public GameObject mainMenuItemsGO;

    public Rect imageBGRectIndexes;

    public float buttonsStartY;

    /// <summary>
    /// Scales the menu's vertical offset: 0 puts the group at the top of the screen and 1 centres
    /// it.
    /// </summary>
    public float animationN;

    private int drawMode;

    /// <summary>
    /// Never assigned, so it keeps the default 0.
    /// </summary>
    private int DRAW_MODE_NAME;

    private int DRAW_MODE_LEVEL;

    /// <summary>
    /// Value 2 selects the name-entry panel drawn by drawEnterNameMenu.
    /// </summary>
    public int DRAW_ENTER_NAME;

    private GUIScript gui;

    public object pauseGO;

    /// <summary>
    /// beginingInd and endingInd are the first and last slots of the current mode's block, set in
    /// WriteScore.
    /// </summary>
    public int beginingInd;

    public int endingInd;

    public DeathGUI()
    {
        currentLang = string.Empty;
        textAreaString = "name";
        showBloodScreenDelate = 1f;
        sceneSaveNames = new UnityScript.Lang.Array(new object[] { typeof(string) });
        showClearNameButton = true;
        selectedTypeIndex = 0;
        animationN = 1f;
        // DRAW_MODE_NAME is still 0 here, so the screen starts on the name menu.
        drawMode = DRAW_MODE_NAME;
        DRAW_MODE_LEVEL = 1;
        DRAW_ENTER_NAME = 2;
    }

    public virtual void Awake()
    {
        crosshair_Scr = (Crosshair)GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair));
        crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGUITexture;
        // Both sizes scale with Screen.width, so the menu keeps the ratio ololo[4]:ololo[5]
        // whatever the screen height; OnGUI recomputes them every frame.
        menuWidth = Screen.width * ololo[4];
        menuHeight = Screen.width * ololo[5];
        var GPTypeController_cs = (object)this.GPTypeController.GetComponent("GPTypeController") as GPTypeController;
        // mainGameType decides the menu's layout: in the main mode the name and score fields are
        // hidden and the level-selection button appears.
        mainGameType = GPTypeController_cs.GameplayType == GPType.Main;
        var mscGo = GameObject.Find("Technical/MainSettingsController");
        var MainSettingsController_cs = (object)(MainSettingsController)(object)mscGo.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
        buttonStyle = MainSettingsController.registry.assetBase.buttonStyle;
        brightLabelStyle.font = MainSettingsController_cs.textStyle.font;
        labelStyle.font = MainSettingsController_cs.textStyle.font;
        textAreaStyle.font = MainSettingsController_cs.textStyle.font;
    }

    public virtual void Start()
    {
        var mmpT = mainMenuItemsGO.transform.Find("mainmenu_play");
        mmPlayScr = (MainMenuPlay)mmpT.gameObject.GetComponent(typeof(MainMenuPlay));
        Levels = mmPlayScr.Levels;
        openedSceneIndex = MainMenuPlay.CheckOpenedLevelsNumber(sceneSaveNames);
        gui = MainSettingsController.registry.gui;
        // Stops the current state's drawing, ends the current objective and destroys any active
        // help object, so none of them draws over this screen.
        if ((bool)MainSettingsController.registry.currentState) ((nextState)MainSettingsController.registry.currentState.GetComponent(typeof(nextState))).draw = false;
        if ((bool)MainSettingsController.registry.msc.currentObjective) MainSettingsController.registry.msc.currentObjective.StartCoroutine(MainSettingsController.registry.msc.currentObjective.DestroyObjective());
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(MainSettingsController.registry.msc, "currentActiveHelp")))
        {
            var toDestr = UnityRuntimeServices.GetProperty(MainSettingsController.registry.msc, "currentActiveHelp");
            if (!(toDestr is UnityEngine.Object)) toDestr = Boo.Lang.Runtime.RuntimeServices.Coerce(toDestr, typeof(UnityEngine.Object));
            Object.Destroy((Object)toDestr);
        }
        MainSettingsController.registry.gui.showMessage = false;
        if ((bool)localization)
        {
            currentLang = localization.currentLang;
            // The localized placeholder name is used only when Settings.k is missing, because the
            // file's first line replaces it below.
            textAreaString = localization.GetLangString(54);
        }
        maxNumRecords = ((MainMenuScores)scoresMenuGO.GetComponent(typeof(MainMenuScores))).maxNumRecords;
        // The first line of Settings.k holds the last name entered, the same line that writeName
        // overwrites.
        if (File.Exists(MainSettingsController.getDataPath() + "/Settings.k"))
        {
            var sr = File.OpenText(MainSettingsController.getDataPath() + "/Settings.k");
            textAreaString = sr.ReadLine();
            sr.Close();
        }
        var playerGo = GameObject.FindWithTag("Player");
        // String 47 is the default death text; string 48 replaces it when a Player-tagged object
        // still has hitPoints above zero.
        deathText = localization.GetLangString(47);
        // showMenu stays false until this coroutine finishes, so the overlays appear before any
        // menu.
        StartCoroutine(ShowBreakGlassTextures());
        if ((bool)playerGo)
        {
            if (((PlayerScript)playerGo.GetComponent(typeof(PlayerScript))).hitPoints > 0)
            {
                deathText = localization.GetLangString(48);
            }
        }
        var selectLevelElem = MainSettingsController.registry.gamePauseElements.selectLevelGO;
        selectLevelElemScr = (GamePauseElements)selectLevelElem.GetComponent(typeof(GamePauseElements));
    }

    public virtual void Update()
    {
        if ((bool)localization && currentLang != localization.currentLang)
        {
            currentLang = localization.currentLang;
        }
    }

    public virtual void OnGUI()
    {
        menuWidth = Screen.width * ololo[4];
        menuHeight = Screen.width * ololo[5];
        GUI.depth = 5;
        // An empty full-screen box is drawn first, behind the overlays and the menu.
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
        int i;
        // Each overlay whose flag is set is stretched over the whole screen, in index order.
        for (i = 0; i < bloodScreen.Length; i++)
        {
            if ((bool)showBloodScreen[i])
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), (Texture)bloodScreen[i], ScaleMode.StretchToFill, true, 0);
            }
        }
        if (!showMenu) return;
        if (drawMode == DRAW_MODE_NAME)
        {
            drawNameMenu();
        }
        else if (drawMode == DRAW_MODE_LEVEL)
        {
            selectLevelElemScr.drawLevelMenu();
        }
        else if (drawMode == DRAW_ENTER_NAME)
        {
            drawEnterNameMenu();
        }
    }

    /// <summary>
    /// Instantiates messageToInst at most once, by clearing the field after use, and only in the
    /// main mode.
    /// </summary>
    public virtual void drawNameMenu()
    {
        if ((bool)messageToInst && mainGameType)
        {
            Object.Instantiate(messageToInst, Vector3.zero, Quaternion.identity);
            messageToInst = null;
        }
        // Screen.height / 2 is integer division; with animationN 1 the group is vertically
        // centred, for example height 768 and menuHeight 300 give 234.
        var punX = (Screen.height / 2 - menuHeight / 2) * animationN;
        GUI.BeginGroup(new Rect(Screen.width / 2 - menuWidth / 2, punX, Screen.width, Screen.height), string.Empty);
        // The buttons start one tenth of menuHeight below the background image.
        buttonsStartY = menuHeight + menuHeight / 10;
        GUI.DrawTexture(new Rect(0, 0, menuWidth, menuHeight), (Texture)BGImage, ScaleMode.StretchToFill, true);
        GUIScript.DrawLabel(new Rect(0, menuHeight / 10, menuWidth, menuHeight / 6), deathText, brightLabelStyle, TextAnchor.MiddleCenter, 1.6f);
        if (!mainGameType)
        {
            GUI.Label(new Rect(menuWidth / 40, menuHeight / 6 * 2, menuWidth / 2, menuHeight / 8), localization.GetLangString(52) + ": ", labelStyle);
            GUI.Label(new Rect(menuWidth / 40 + menuWidth / 2, menuHeight / 6 * 2, menuWidth / 2, menuHeight / 6), string.Empty + score, brightLabelStyle);
            GUI.Label(new Rect(menuWidth / 40, menuHeight / 6 * 3.5f, menuWidth / 2, menuHeight / 8), localization.GetLangString(53) + ":", labelStyle);
            // The name field accepts at most 10 characters.
            textAreaString = GUI.TextField(new Rect(menuWidth / 40 + menuWidth / 2, menuHeight / 6 * 3.5f - menuHeight / 7 / 4, menuWidth / 2.5f, menuHeight / 7), textAreaString, 10, textAreaStyle);
        }
        var selLevButtonRect = GUIScript.getButtonRect(new Vector2(menuWidth - menuWidth / 5, buttonsStartY), 3, localization.GetLangString(51), buttonStyle);
        // Because mainGameType is tested first, the select-level button is drawn and checked only
        // in the main mode.
        if ((bool)mainGameType && GUI.Button(selLevButtonRect, localization.GetLangString(51), buttonStyle))
        {
            StartCoroutine(changeMode(DRAW_MODE_LEVEL));
        }
        if (GUIScript.DrawButton(new Vector2(0, buttonsStartY), 3, localization.GetLangString(50), buttonStyle))
        {
            // An empty name skips the score write, but the level still loads.
            if (textAreaString != string.Empty)
            {
                WriteScore(textAreaString);
            }
            pauseGO = GameObject.Find("GamePauseGUI(Clone)");
            // Sends the loaded level's index, so this button reloads the current level.
            UnityRuntimeServices.Invoke(pauseGO, "SendMessage", new object[]{"TurnLoading",
			Application.loadedLevel}, typeof(MonoBehaviour));
        }
        // DrawButton is evaluated before IsSaved, so the button keeps drawing after a save; only
        // its action is blocked from repeating.
        if (GUIScript.DrawButton(new Vector2(selLevButtonRect.x - menuWidth / 20, selLevButtonRect.y), 0, localization.GetLangString(49), buttonStyle) && 
            !IsSaved)
        {
            IsSaved = true;
            if (textAreaString != string.Empty)
            {
                WriteScore(textAreaString);
            }
            pauseGO = GameObject.Find("GamePauseGUI(Clone)");
            // Sends level index 0.
            UnityRuntimeServices.Invoke(pauseGO, "SendMessage", new object[]{"TurnLoading",
			0}, typeof(MonoBehaviour));
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Sets drawMode at once, then slides the chosen panel in. animationN starts at 0 and gains 1.2
    /// per step, so a single short wait passes 1 and the value is clamped back to 1.
    /// </summary>
    public virtual IEnumerator changeMode(int mode)
    {
        drawMode = mode;
        if (mode == DRAW_MODE_NAME)
        {
            animationN = 0;
            while (animationN < 1f) 
            {
                animationN += 1.2f;
                yield return StartCoroutine(gui.WaitForPauseSeconds(0.001f));
            }
            animationN = 1;
        }
        else if (mode == DRAW_MODE_LEVEL)
        {
            // The callable takes control back to onCloseLevelMenu when the level menu closes.
            selectLevelElemScr.activateSelectLevelMenu(new CloseLevelMenuCallable(this));
            selectLevelElemScr.animationN = 0;
            while (selectLevelElemScr.animationN < 1f)
            {
                selectLevelElemScr.animationN = selectLevelElemScr.animationN + 1.2f;
                yield return StartCoroutine(gui.WaitForPauseSeconds(0.001f));
            }
            selectLevelElemScr.animationN = 1;
        }
    }

    public virtual void drawEnterNameMenu()
    {
        // changeEnter is always true, so the two comparisons against it below simply test for
        // true.
        var changeEnter = true;
        var sY = (Screen.height / 2 - menuHeight / 2) * animationN;
        GUI.BeginGroup(new Rect(Screen.width / 2 - menuWidth / 2, sY, Screen.width, Screen.height), string.Empty);
        buttonsStartY = menuHeight + menuHeight / 10;
        GUI.DrawTexture(new Rect(0, 0, menuWidth, menuHeight), (Texture)BGImage, ScaleMode.StretchToFill, true);
        GUI.Label(new Rect(menuWidth / 40, menuHeight / 6 * 2, menuWidth / 2, menuHeight / 8), localization.GetLangString(53) + ":", labelStyle);
        textAreaString = GUI.TextField(new Rect(menuWidth / 40 + menuWidth / 2, menuHeight / 6 * 2 - menuHeight / 7 / 4, menuWidth / 2.5f, menuHeight / 7), textAreaString, 10, textAreaStyle);
        // All spaces are removed from the name on every frame.
        textAreaString = textAreaString.Replace(" ", string.Empty);
        // A newline in the text, the OK button and the Return key all commit the name the same
        // way; IsSaved lets only the first of them write and unpause.
        if (textAreaString.Contains("\n") == changeEnter && !IsSaved)
        {
            textAreaString = textAreaString.Replace("\n", string.Empty);
            IsSaved = true;
            if (textAreaString != string.Empty) writeName(textAreaString);
            MainSettingsController.registry.pauseScr.setExternalPauseMode(false, false);
        }
        var lvlBtnRect = GUIScript.getButtonRect(new Vector2(menuWidth - menuWidth / 5, buttonsStartY), 3, localization.GetLangString(49), buttonStyle);
        // The OK button takes its position from a rectangle measured for string 49's label, then
        // draws at that position with the label "OK".
        if (GUIScript.DrawButton(new Vector2(lvlBtnRect.x, lvlBtnRect.y), 0, "OK", buttonStyle) && !IsSaved)
        {
            IsSaved = true;
            if (textAreaString != string.Empty) writeName(textAreaString);
            MainSettingsController.registry.pauseScr.setExternalPauseMode(false, false);
        }
        GUI.EndGroup();
        if (Input.GetKeyDown(KeyCode.Return) == changeEnter && !IsSaved)
        {
            IsSaved = true;
            if (textAreaString != string.Empty) writeName(textAreaString);
            MainSettingsController.registry.pauseScr.setExternalPauseMode(false, false);
        }
    }

    /// <summary>
    /// Called through CloseLevelMenuCallable; it returns the screen to the name menu with its
    /// slide-in.
    /// </summary>
    private void onCloseLevelMenu()
    {
        StartCoroutine(changeMode(DRAW_MODE_NAME));
    }

    /// <summary>
    /// Reads every line of Settings.k, replaces the first line with newName and writes all the
    /// lines back. If the file does not exist, nothing is written.
    /// </summary>
    public virtual void writeName(string newName)
    {
        if(File.Exists(MainSettingsController.getDataPath() + "/Settings.k"))
        {
            var listyA = new UnityScript.Lang.Array();
            string stringStyle = null;
            var sr = File.OpenText(MainSettingsController.getDataPath() + "/Settings.k");
            stringStyle = sr.ReadLine();
            while (stringStyle != null) 
            {
                listyA[listyA.length] = stringStyle;
                stringStyle = sr.ReadLine();
            }
            sr.Close();
            // settingsFileStr keeps the file's lines as they were before the name is replaced.
            settingsFileStr = (string[])listyA.ToBuiltin(typeof(string));
            listyA[0] = newName;
            var sw = new StreamWriter(MainSettingsController.getDataPath() + "/Settings.k");
            int i;
            for (i = 0; i < listyA.length; i++)
            {
                sw.WriteLine(listyA[i]);
            }
            sw.Close();
        }
    }

    /// <summary>
    /// Merges the current score into this gameplay mode's table in scData.k. It loads every mode's
    /// records, copies this mode's maxRecords entries, appends the new entry, sorts by descending
    /// score, drops the lowest entry and writes the whole file back. If scData.k does not exist,
    /// nothing is saved.
    /// </summary>
    public virtual void WriteScore(string newName)
    {
        int counter;
        counter = default(int);
        var namesToSaveA = new UnityScript.Lang.Array();
        var scoreToSaveA = new UnityScript.Lang.Array();
        var mmScoresScr = MainSettingsController.registry.mmScoresScr;
        MonoBehaviour.print(mmScoresScr);
        if (File.Exists(Application.dataPath + "/scData.k"))
        {
            var maxRecords = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(maxNumRecords);
            string textFile = null;
            var srFile = File.OpenText(Application.dataPath + "/scData.k");
            textFile = srFile.ReadLine();
            counter = 0;
            // Each record is a name line followed by a score line; reading stops at end of file or
            // after maxRecords times the number of modes, for example 30 records for 10 slots and
            // 3 modes.
            while (textFile != null && counter < maxRecords * mmScoresScr.achievementList.Length) 
            {
                // A line containing # is a mode header, so it is skipped and the following line is
                // taken as the name.
                if (textFile.IndexOf("#") >= 0) textFile = srFile.ReadLine();
                namesToSaveA[counter] = textFile;
                scoreToSaveA[counter] = UnityBuiltins.parseInt(srFile.ReadLine());
                counter++;
                textFile = srFile.ReadLine();
            }
            srFile.Close();
            // binAllScores and binAllNames keep a copy of the whole table as it was read.
            binAllScores = (int[])scoreToSaveA.ToBuiltin(typeof(int));
            binAllNames = (string[])namesToSaveA.ToBuiltin(typeof(string));
            var mscGo = GameObject.Find("MainSettingsController");
            var MainSettingsController_cs = (object)(MainSettingsController)(object)mscGo.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
            var gameObjectType = MainSettingsController_cs.GameplayType;
            // Each mode has the block of maxRecords slots at its place in achievementList, the order
            // the hall of fame reads; for example maxRecords 10 and the third mode give 20 to 29.
            for (int m = 0; m < mmScoresScr.achievementList.Length; m++)
                if (mmScoresScr.achievementList[m].gameplayType == gameObjectType) beginingInd = m * maxRecords;
            endingInd = beginingInd + maxRecords - 1;
            var namesA = new UnityScript.Lang.Array();
            var scoreA = new UnityScript.Lang.Array();
            var newCount = 0;
            counter = beginingInd;
            // The bound is inclusive, so all maxRecords existing entries are copied; for
            // example 10 gives 10 entries plus the new one.
            while (counter <= endingInd)
            {
                MonoBehaviour.print(namesA.length + " " + namesToSaveA.length + " " + counter + " " + newCount);
                namesA[newCount] = namesToSaveA[counter];
                scoreA[newCount] = scoreToSaveA[counter];
                newCount++;
                counter++;
            }
            // The new entry goes last, giving maxRecords plus one entries to sort.
            namesA.Add(newName);
            scoreA.Add((int)score);
            binNames = (string[])namesA.ToBuiltin(typeof(string));
            binScores = (int[])scoreA.ToBuiltin(typeof(int));
            // Bubble sort in descending order that swaps names alongside scores, repeating until a
            // pass makes no swaps; for example 50, 30, 40 becomes 50, 40, 30 after one pass.
            if (scoreA.length > 1)
            {
                var changeBool = true;
                while (changeBool)
                {
                    changeBool = false;
                    var myArray = scoreA.ToBuiltin(typeof(int)) as int[];
                    counter = 1;
                    while (counter < myArray.Length)
                    {
                        if (myArray[counter] > myArray[counter - 1])
                        {
                            int swapScore = myArray[counter];
                            myArray[counter] = myArray[counter - 1];
                            myArray[counter - 1] = swapScore;
                            object swapName = namesA[counter];
                            namesA[counter] = namesA[counter - 1];
                            namesA[counter - 1] = swapName;
                            changeBool = true;
                        }
                        counter++;
                    }
                    scoreA.Clear();
                    // scoreA is rebuilt from the sorted copy, because the swaps were made in
                    // myArray.
                    scoreA = new UnityScript.Lang.Array((IEnumerable)myArray);
                }
            }
            // After sorting, the last entry is the lowest score. Since only a strictly greater
            // score moves up, a new score that ties the lowest stays last and is the entry
            // dropped.
            scoreA.Pop();
            namesA.Pop();
            binScoresAS = (int[])scoreA.ToBuiltin(typeof(int));
            binNamesAS = (string[])namesA.ToBuiltin(typeof(string));
            // The trimmed block is written back into the same slots of the full table, leaving
            // other modes' records unchanged.
            newCount = 0;
            counter = beginingInd;
            while (counter <= endingInd)
            {
                namesToSaveA[counter] = namesA[newCount];
                scoreToSaveA[counter] = scoreA[newCount];
                newCount++;
                counter++;
            }
            // The whole file is rewritten, with a # header line naming a mode before some of the
            // records.
            var sw = new StreamWriter(Application.dataPath + "/scData.k");
            counter = 0;
            while (counter < namesToSaveA.length)
            {
                if ((counter * 2) % maxRecords == 0)
                {
                    var mdfr = counter / maxRecords;
                    sw.WriteLine("#" + mmScoresScr.achievementList[mdfr].gameplayType);
                }
                sw.WriteLine(namesToSaveA[counter]);
                sw.WriteLine(scoreToSaveA[counter]);
                counter++;
            }
            sw.Close();
            // The name is also saved to Settings.k as the default for the next time.
            writeName(newName);
        }
    }

    /// <summary>
    /// Sets the overlay flags from the last index down to 0, waiting between each, and only then
    /// sets showMenu so the menu appears.
    /// </summary>
    public virtual IEnumerator ShowBreakGlassTextures()
    {
        var i = bloodScreen.Length - 1;
        while (i >= 0)
        {
            showBloodScreen[i] = true;
            yield return new WaitForSeconds(showBloodScreenDelate * Time.timeScale);
            i--;
        }
        showMenu = true;
    }

    /// <summary>
    /// Wraps a DeathGUI so GamePauseElements can call back into onCloseLevelMenu; Call ignores its
    /// arguments and returns null.
    /// </summary>
    private sealed class CloseLevelMenuCallable : Boo.Lang.ICallable
    {
        private readonly DeathGUI owner;

        public CloseLevelMenuCallable(DeathGUI owner)
        {
            this.owner = owner;
        }

        public object Call(object[] args)
        {
            owner.onCloseLevelMenu();
            return null;
        }
    }
}
