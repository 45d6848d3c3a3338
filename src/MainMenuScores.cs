/*
 * Turns a clickable 3D main-menu item into a high-score window. Outside demo mode, a click makes
 * sure a score file exists under Application.dataPath. It then reads names and scores for each
 * entry of achievementList from that file and computes the row positions in ChartY. ShowScore then
 * lets OnGUI draw the window over a full-screen box, and the menu camera stops rotating. Arrows in
 * the window step through the gameplay-type lists, and Update closes the window on Escape or on a
 * click outside it. Language changes are picked up each frame and rename the lists.
 */
using System;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;
using StreamReader = System.IO.StreamReader;

[Serializable]
public class MainMenuScores : MonoBehaviour
{
    public Localization localization;

    [HideInInspector]
    public string currentLang = string.Empty;

    public GUIStyle strings;

    public GUIStyle buttonStyle;

    public GUIStyle arrowLeftStyle;

    public GUIStyle arrowRightStyle;

    public GUIStyle textStyle;

    public GUIStyle brightTextStyle;

    public GUIStyle scoreTextStyle;

    public Color hoverColor;

    public Color unHoverColor;

    public Rect position;

    public Texture2D BGImage;

    private Array ChartNames = new Array(new object[] { typeof (string)});

    private Array ChartScores = new Array();

    /// <summary>
    /// Vertical position of each score row inside the window, filled by ReadScores and read by
    /// OnGUI.
    /// </summary>
    private Array ChartY = new Array();

    /// <summary>
    /// GUI.tooltip as seen on the last repaint; "WINDOWON" means the pointer was over the window
    /// group, which Update uses to tell clicks inside the window from clicks outside it.
    /// </summary>
    private string repaintTooltip;

    public float captionY = 20;

    public bool ShowScore;

    public Texture imgScorePlanka;

    public float menuHeight;

    public float menuWidth;

    public int maxNumRecords = 5;

    public Vector2 menuDimentionsCoeffs;

    /// <summary>
    /// Set in Awake to the number of achievement lists; being static, it is shared by every
    /// instance and holds the value from the last Awake that ran.
    /// </summary>
    [NonSerialized]
    public static int gameplayTypesNum;

    public AchievementList[] achievementList;

    /// <summary>
    /// Index into achievementList of the list on show; the arrow buttons keep it within 0 to Length
    /// - 1.
    /// </summary>
    public int selectedAchievementList = 0;

    public AudioClip hoverSound;

    public AudioClip buttonOnSound;

    public AudioClip closeWindowSound;

    /// <summary>
    /// When true, Awake and Start return at once, so no AudioSource is added and the fonts and
    /// localized names are not set up.
    /// </summary>
    public bool isFalse = false;

    private float menyYStartPos;

    private bool baseOffsetsStored;

    private float baseScoreOffsetX;

    private float baseStringsOffsetX;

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
        MainMenuPlay mmPlay = (MainMenuPlay) GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay));
        var gpController = (GPTypeController) mmPlay.GPTypeController.GetComponent(typeof(GPTypeController));

        // In demo mode the click only opens the purchase page, and the window stays closed.
        if (gpController.demoMode)
        {
            Application.OpenURL(gpController.getBuyGameURL());
        }
        else
        {
            audio.clip = buttonOnSound;
            audio.Play();
            ShowScore = true;
            // Centres the window vertically, then raises it by a fourteenth of the screen width,
            // using integer screen divisions. menuHeight here still holds the value from the last
            // OnGUI, because it is recomputed below. For a 1280x720 screen and menuHeight 500: 360
            // - 250 - 91 = 19.
            menyYStartPos = Screen.height / 2 - menuHeight / 2 - Screen.width / 14;

            // A result at or below zero falls back to a small margin of Screen.height / 80,
            // computed in integers, e.g. 9 for a 720-pixel screen.
            if (!(menyYStartPos > 0)) menyYStartPos = 0 + Screen.height / 80;

            var mainMenuCamera = (MainMenuCamera) GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera));
            // Stops the menu camera rotating while the window is open; CloseMenu turns it back on.
            mainMenuCamera.rotate = false;

            menuWidth = Screen.width * menuDimentionsCoeffs.x;
            menuHeight = Screen.height * menuDimentionsCoeffs.y;

            // Fills achievementList and ChartY before OnGUI next draws the rows.
            CheckScoreFile();

            // Moves the score text left by a tenth of the menu width and the names right by the
            // same amount. The shift is applied to the original offsets, so repeated opens give
            // the same result.
            if (!baseOffsetsStored)
            {
                baseScoreOffsetX = scoreTextStyle.contentOffset.x;
                baseStringsOffsetX = strings.contentOffset.x;
                baseOffsetsStored = true;
            }

            Vector2 innerOffset = scoreTextStyle.contentOffset;
            innerOffset.x = (float) (baseScoreOffsetX - (float) menuWidth / 10);
            scoreTextStyle.contentOffset = innerOffset;

            Vector2 innerOffset2 = strings.contentOffset;
            innerOffset2.x = (float) (baseStringsOffsetX + (float) menuWidth / 10);
            strings.contentOffset = innerOffset2;
        }
    }

    public virtual void Awake()
    {
        if (isFalse) return;
        gameplayTypesNum = this.achievementList.Length;
        this.gameObject.AddComponent(typeof(AudioSource));
        this.renderer.material.color = this.unHoverColor;
        Screen.showCursor = true;
        this.menyYStartPos = Screen.height / 2 - this.menuHeight / 2 - Screen.width / 14;
        if (!(this.menyYStartPos > 0)) this.menyYStartPos = 0 + Screen.height / 80;
    }

    public virtual void Start()
    {
        if (isFalse) return;
        int i;

        // Without a Localization component, the lists keep whatever gameplayTypeLocalized they
        // already have.
        if (localization)
        {
            currentLang = localization.currentLang;

            for (i = 0; i < this.achievementList.Length; i++)
            {
                GPType gpType = achievementList[i].gameplayType;

                // Gameplay types other than these four leave their name unchanged; Tower Defence
                // gets a fixed English name instead of a localization string.
                if (gpType == GPType.Main)
                    achievementList[i].gameplayTypeLocalized = localization.GetLangString(6);
                else if (gpType == GPType.TowerDefence)
                    achievementList[i].gameplayTypeLocalized = "Tower Defence";
                else if (gpType == GPType.Survival)
                    achievementList[i].gameplayTypeLocalized = localization.GetLangString(7);
                else if (gpType == GPType.Rush)
                    achievementList[i].gameplayTypeLocalized = localization.GetLangString(8);
            }
        }

        // Fonts come from the MainSettingsController on the mscGO of the mainmenu_play object, so
        // the score window uses the same fonts as that controller's text styles.
        MainSettingsController mainSettingsController = (MainSettingsController) ((MainMenuPlay) GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay))).mscGO.GetComponent(typeof(MainSettingsController));
        strings.font = mainSettingsController.textStyle.font;
        buttonStyle.font = mainSettingsController.textStyle.font;
        textStyle.font = mainSettingsController.textStyle2.font;
        brightTextStyle.font = mainSettingsController.textStyle.font;
        scoreTextStyle.font = mainSettingsController.textStyle.font;
    }

    public virtual void Update()
    {
        int i;
        // Repeats the renaming done in Start whenever the language has changed since the last
        // check.
        if (localization && currentLang != localization.currentLang)
        {
            currentLang = localization.currentLang;

            for (i = 0; i < this.achievementList.Length; i++)
            {
                GPType gpType = achievementList[i].gameplayType;

                if (gpType == GPType.Main)
                    achievementList[i].gameplayTypeLocalized = localization.GetLangString(6);
                else if (gpType == GPType.TowerDefence)
                    achievementList[i].gameplayTypeLocalized = "Tower Defence";
                else if (gpType == GPType.Survival)
                    achievementList[i].gameplayTypeLocalized = localization.GetLangString(7);
                else if (gpType == GPType.Rush)
                    achievementList[i].gameplayTypeLocalized = localization.GetLangString(8);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && ShowScore)
        {
            CloseMenu();
        }

        // A left click closes the window unless the tooltip stored on the last repaint shows the
        // pointer over the window group.
        if (Input.GetKeyDown(KeyCode.Mouse0) && repaintTooltip != "WINDOWON" && ShowScore)
        {
            CloseMenu();
        }
    }

    public virtual void OnGUI()
    {
        menuWidth = Screen.width * menuDimentionsCoeffs.x;
        menuHeight = Screen.height * menuDimentionsCoeffs.y;

        if (ShowScore)
        {
            GUI.depth = 5;
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            // The group's "WINDOWON" tooltip marks the window area. Its height adds a twentieth
            // and a twelfth of menuHeight below the background for the close button, e.g. 400 + 20
            // + 33.3 = 453.3 when menuHeight is 400.
            GUI.BeginGroup(new Rect(Screen.width / 2 - menuWidth / 2, menyYStartPos, menuWidth, menuHeight + menuHeight / 20 + menuHeight / 12), new GUIContent(string.Empty) {tooltip = "WINDOWON"});
            GUI.DrawTexture(new Rect(0, 0, menuWidth, menuHeight), BGImage);

            if (GUI.Button(new Rect(menuWidth - menuWidth / 5, menuHeight + menuHeight / 20, menuWidth / 5, menuWidth / 12), localization.GetLangString(12), buttonStyle)) CloseMenu();

            GUI.Label(new Rect(0, menuHeight / 10, menuWidth, menuHeight / 6), RuntimeServices.op_Addition(localization.GetLangString(10), ": "), textStyle);
            GUI.Label(new Rect(0, menuHeight / 10 * 2.5f, menuWidth, menuHeight / 6), achievementList[selectedAchievementList].gameplayTypeLocalized, brightTextStyle);

            if (GUI.Button(new Rect(menuWidth / 2 - menuWidth / 3 / 1.2f, menuHeight / 10 * 2, menuWidth / 8, menuWidth / 8), string.Empty, arrowLeftStyle))
            {
                audio.clip = buttonOnSound;
                audio.Play();
                // Clamped, not wrapped: pressing left on the first list or right on the last
                // leaves the index unchanged.
                selectedAchievementList = Mathf.Clamp(selectedAchievementList - 1, 0, this.achievementList.Length - 1);
            }

            if (GUI.Button(new Rect(menuWidth / 2 + menuWidth / 6.4f, menuHeight / 10 * 2, menuWidth / 8, menuWidth / 8), string.Empty, arrowRightStyle))
            {
                audio.clip = buttonOnSound;
                audio.Play();
                selectedAchievementList = Mathf.Clamp(selectedAchievementList + 1, 0, this.achievementList.Length - 1);
            }

            // Each row draws the name as a button with no action and the score as a label over the
            // same rectangle. The opposite content offsets set in OnMouseUp pull the two apart.
            // The selected list and ChartY must each hold at least maxNumRecords entries.
            for (int i = 0; i < maxNumRecords; i++)
            {
                if (GUI.Button(new Rect(menuWidth / 20, RuntimeServices.UnboxSingle(ChartY[i]), menuWidth - menuWidth / 10, menuHeight / 10), achievementList[selectedAchievementList].achievement[i].playerName, strings))
                {
                }

                GUI.Label(new Rect(menuWidth / 20, RuntimeServices.UnboxSingle(ChartY[i]), menuWidth - menuWidth / 10, menuHeight / 10), achievementList[selectedAchievementList].achievement[i].scores, scoreTextStyle);
            }

            GUI.EndGroup();

            // GUI.tooltip is read during the Repaint event, where it reflects the hovered control,
            // and kept for Update.
            if (Event.current.type == EventType.Repaint) this.repaintTooltip = GUI.tooltip;
        }
    }

    public virtual void ReadScores()
    {
        // If the file is missing, nothing is read, and the lists and ChartY keep their previous
        // values.
        if (File.Exists(RuntimeServices.op_Addition(Application.dataPath, "/scData.k")))
        {
            string name = null;
            StreamReader reader = File.OpenText(RuntimeServices.op_Addition(Application.dataPath, "/scData.k"));
            int i = 0;
            int iter;

            // Expected layout per gameplay type: a header line starting with "#", then
            // maxNumRecords pairs of lines, name first and score second.
            for (iter = 0; iter < this.achievementList.Length; iter++)
            {
                i = 0;

                for (; i < maxNumRecords; i++)
                {
                    name = reader.ReadLine();

                    // A line starting with "#" is taken as a header, and the next line becomes the
                    // name. Only one header is skipped per record, and each name line must hold at
                    // least one character.
                    if (name.Substring(0, 1) == "#") name = reader.ReadLine();

                    achievementList[iter].achievement[i].playerName = name;
                    achievementList[iter].achievement[i].scores = reader.ReadLine();
                }
            }

            reader.Close();

            // Rows start at menuHeight * 0.4 and are spaced menuHeight / 10 + menuHeight / 80
            // apart. With menuHeight 400 and five records, ChartY holds 160, 205, 250, 295, 340
            // and 385, one more entry than the rows drawn.
            float planksYoffset = menuHeight / 10 + menuHeight / 80;
            ChartY[0] = (object) (menuHeight / 10 * 4);
            i = 1;

            for (; i <= maxNumRecords; i++) ChartY[i] = RuntimeServices.InvokeBinaryOperator("op_Addition", ChartY[i - 1], planksYoffset);
        }
    }

    public virtual void CheckScoreFile()
    {
        // A new file gets, for each gameplay type, a "#" header followed by maxNumRecords
        // placeholder entries of "noname" and "0", the layout ReadScores expects. With two types
        // and five records, that is 22 lines.
        if (!File.Exists(RuntimeServices.op_Addition(Application.dataPath, "/scData.k")))
        {
            FileStream fileStream = File.Create(RuntimeServices.op_Addition(Application.dataPath, "/scData.k"));
            StreamWriter splayerr = new StreamWriter(fileStream);
            int i = 0;
            int typeIter = 0;

            while (i < this.maxNumRecords*this.achievementList.Length)
            {
                // A header starts each block of maxNumRecords entries, e.g. at i = 0 and i = 5 for
                // five records.
                if (i%this.maxNumRecords == 0)
                {
                    typeIter = i/this.maxNumRecords;
                    splayerr.WriteLine(RuntimeServices.op_Addition("#", achievementList[typeIter].gameplayType));
                }

                splayerr.WriteLine("noname");
                splayerr.WriteLine("0");

                i++;
            }

            splayerr.Flush();
            splayerr.Close();
            fileStream.Close();
        }

        // Runs whether the file already existed or was just created.
        ReadScores();
    }

    public virtual void CloseMenu()
    {
        audio.clip = closeWindowSound;
        audio.Play();
        // Clearing ShowScore stops OnGUI drawing the window and turns off the close checks in
        // Update.
        ShowScore = false;
        MainMenuCamera mainMenuCamera = (MainMenuCamera) GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera));
        mainMenuCamera.rotate = true;
    }

    public virtual void Main()
    {
    }

    public MainMenuScores()
    {
    }
}
