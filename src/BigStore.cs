/*
 * Runs an end-of-level screen in Unity's immediate-mode GUI. On enable it scores the player's
 * level goals against the current game state's min/max data and reveals them in an animated goals
 * window. It then slides in a tabbed store of guns, towers, perks and weapon add-ons. The
 * ShowGoals, ShowStore and CloseMenu coroutines move animationKey between 0 and 1, and OnGUI uses
 * that value to slide the menu vertically. A store click either opens a confirmation window whose
 * callback reads the pending _item and _typeIndex, or applies the item at once; ApplyButtonItem
 * rearranges button states within a tab, ApplyItem spawns or attaches the item, and
 * ResetButtonsInfo refreshes costs, icons and texts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BigStore : MonoBehaviour {
    /// <summary>
    /// When true, CloseMenu advances StatesFlow to its next state once the menu has slid out.
    /// </summary>
    public bool nextStateOnOK = false;
    /// <summary>
    /// Prefab tables indexed by tab: entry 1 holds tower prefabs per slot and level, entry 3 holds
    /// weapon add-on prefabs per slot.
    /// </summary>
    public ItemsBase[] itemsBase;
    /// <summary>
    /// ResetButtonsInfo reads tabs 0 to 3, so this needs at least four lists, and at least as many
    /// as topButtonsIndices has entries.
    /// </summary>
    public BSItemList[] storeButtonsList;    //,0 - guns,1 - towers,2 - powerups,3
    public string[] topButtons;
    /// <summary>
    /// Localization indices of the tab captions; the length sets how many top buttons are drawn,
    /// each menuWidth/length wide.
    /// </summary>
    public int[] topButtonsIndices;

    /// <summary>
    /// Localization indices of the labels on the parameter bars; bar k shows btn.params[k], so gun
    /// and tower buttons need at least this many params entries.
    /// </summary>
    public int[] gunParamsStringsIndices = new int[]{283, 284, 285};

    public Texture2D BGImage;
    public Texture2D listFeedBackImage;
    public float spaceAfterImageCoeff;
    public float spaceAfterBlockCoeff;

    public GUIStyle ButtonStyle;
    public GUIStyle textStyle;
    public GUIStyle sliderStyle;
    public AudioClip buttonOnSound;
    public AudioClip closeWindowSound;

    private float controlsHeight;
    private float towersHeight;
    private float perksHeight;
    /// <summary>
    /// Derived from screen size in OnEnable: a 1920x1080 screen gives a menu of 1280 by about 635
    /// and itemSideLength 256.
    /// </summary>
    private float menuWidth;
    private float menuHeight;
    private float topButtonHeight;
    private float itemSideLength;
    private string repaintTooltip;
    /// <summary>
    /// Kept between frames so the store's scroll view holds its position.
    /// </summary>
    private Vector2 scrollPosition;
    /// <summary>
    /// X offset of the selection highlight under the active top button, equal to button width times
    /// tab index.
    /// </summary>
    private float listFeedmackX;
    /// <summary>
    /// Index of the store tab currently drawn; it indexes storeButtonsList, newItemsBools and the
    /// tooltip lookup.
    /// </summary>
    private int activeSettingsList;

    public MainSettingsController mainSettingsControllerScr;

    private GameObject PauseElementsGO;
    private GamePauseGUI pauseScr;

    public bool showGoalsOnEnable = true,showStoreOnEnable = true;

    public float[] ololoShift;

    private int goalTimeInd = 0, goalTotalDamageInd = 1, goalAccuracyInd = 2, goalDestroyedTowersInd = 3, goalDeathCountInd = 4, soulsInd = 5;
    private PlayerScript playerScr;
    private int[] stars;
    /// <summary>
    /// Width across which the menu is centred; OnEnable may widen it beyond Screen.width.
    /// </summary>
    private float freeSpaceWidth;

    public float totalAcheievedScores;
    public int[] starsAcheieved;

    /// <summary>
    /// Set true by CloseMenu and false again by OnEnable.
    /// </summary>
    private bool exiting;


    /// <summary>
    /// Becomes true only when ShowGoals has finished revealing every goal; until then the goals OK
    /// button cannot close the menu.
    /// </summary>
    private bool goalsReady;
    /// <summary>
    /// Passed to the question window as whole numbers, so fractional parts are dropped.
    /// </summary>
    public Vector2 questionWindowDimentions = new Vector2(20,20);

    /// <summary>
    /// Set by a left click while goals are shown; ShowGoals then skips its per-goal and per-star
    /// waits.
    /// </summary>
    private bool showGoalsImmediately;


    /// <summary>
    /// Slide progress in 0..1. OnGUI places the menu at y = -menuHeight +
    /// Screen.height*0.72*animationKey, so with height 1000 and menuHeight 588 the menu moves from
    /// y -588 at 0 to about 132 at 1.
    /// </summary>
    public float animationKey = 1;
    private Crosshair crosshair_Scr;
    /// <summary>
    /// Goal records addressed through playerScr's goal index fields; the array must be at least as
    /// long as nextStateScr.goalsData.
    /// </summary>
    public Goal[] goals;
    public bool showLevelCompleteLabelOnEnable = true;

    /// <summary>
    /// OnGUI draws the store body only when showStore is true and showGoals is false.
    /// </summary>
    private bool showGoals;
    private bool showStore;

    public GUIScript GUI_Scr;
    public Texture2D goalStarImg;

    private float scoreTextHeight;

    public Texture2D goalsBG;

    public Texture2D scoreIco;

    public Texture2D bgSimple;
    public Texture2D storeHat;

    public GUIStyle itemButtonStyle;
    public GUIStyle itemButtonStyleBig;

    public Texture2D newItemImg;
    public Texture2D newItemImgBig;

    public Texture2D closedItemImg;
    public Texture2D closedItemImgBig;

    public Texture2D newItemsFeedbackImg;

    public Texture2D boughtItemImg;
    public Texture2D boughtItemImgBig;

    public Texture2D notEnoughMoney;
    public Texture2D notEnoughMoneyBig;

    /// <summary>
    /// One flag per tab, true when that tab holds a NewLisensed item; it lights the tab's header
    /// and is cleared when the tab is clicked.
    /// </summary>
    public UnityScript.Lang.Array newItemsBools = new UnityScript.Lang.Array(typeof(bool));
    private GameObject ts;

    public Texture2D activePerkImg;
    public Texture2D inactivePerkImg;

    public float[] ololo;
    public Texture2D barBG;
    public Texture2D barFG;

    public Texture2D blackTransparent;

    public GUIStyle nullButtonStyle;

    /// <summary>
    /// Tower store visibility and x position captured by OnEnable; CloseMenu puts both back.
    /// </summary>
    private bool storeShowStateOnBSEnabled;
    private float storePosOnBSEnabled;

    /// <summary>
    /// Assigned by ResetButtonsInfo(2); OnGUI's perk indicators and level strips read it, so that
    /// reset has to run before the store is drawn.
    /// </summary>
    public PowerUpStore perksScr;

    /// <summary>
    /// Caches the settings controller and GUI script; Start looks both up again one frame later.
    /// </summary>
    public virtual void Awake () {
		mainSettingsControllerScr = GameObject.Find("Technical/MainSettingsController").gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		GUI_Scr = (GUIScript) GameObject.Find("GUI").GetComponent(typeof(GUIScript));
    }
    

    /// <summary>
    /// Waits one frame, then fills in gun bar values that are still zero.
    /// </summary>
    public virtual IEnumerator Start () {
        yield return null;
		GUI_Scr = (GUIScript) GameObject.Find("GUI").GetComponent(typeof(GUIScript));

		mainSettingsControllerScr = GameObject.Find("Technical/MainSettingsController").gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;

        for (int i = 0; i < storeButtonsList[0].button.Length; i++) {
            int slot = storeButtonsList[0].button[i].itemsBaseSlot;
            int index = storeButtonsList[0].button[i].indexInSlot;

            GameObject gun = mainSettingsControllerScr.weaponList[slot].gunGO[index];
            WeaponScript gunScr = (WeaponScript) gun.GetComponent(typeof(WeaponScript));
            
            // Zero counts as unset, so authored values win. A gun with rate 0.15 gets 1.5, which
            // DrawHorizontalBar treats as 1.5 percent of the bar width.
            if(storeButtonsList[0].button[i].@params[1] == 0)
                storeButtonsList[0].button[i].@params[1] = gunScr.rate*10;
            if(storeButtonsList[0].button[i].@params[2] == 0)
                storeButtonsList[0].button[i].@params[2] = gunScr.reloadTime*10;

        }
		
		pauseScr = MainSettingsController.registry.pauseScr;
    }
    

    /// <summary>
    /// Runs on every activation. It resets animation flags, refreshes button data and layout,
    /// scores the goals when the level allows it, and then starts either ShowGoals or ShowStore.
    /// </summary>
    public virtual void OnEnable () {
		BigStore go = this;
		showGoalsImmediately = false;
        goalsReady = false;
		MainSettingsController aa = null;
		// The controller comes from the main menu object's reference when that object exists,
		// otherwise from a lookup by name; it only supplies textStyle's font and size below.
		if(GameObject.Find("Technical/menuItems/mainmenu_play"))
			aa = ((MainMenuPlay) GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay))).mscGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		else
			aa = GameObject.Find("MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;

		// Height of one line of digits, measured at a wide width so the text does not wrap.
		scoreTextHeight = textStyle.CalcHeight (new GUIContent ("123"), 2000);
        
		// Costs, icons and texts have to be current before the new-item scan and the content
		// heights below read them.
		go.ResetButtonsInfo (0);
		go.ResetButtonsInfo (1);
        go.ResetButtonsInfo (2);
        go.ResetButtonsInfo (3);
        // A tab is flagged new as soon as one of its buttons is NewLisensed; the inner loop stops
        // at the first match.
        for(int i=0;i<topButtonsIndices.Length;i++){
            newItemsBools[i] = false;
            for(int a=0;a<storeButtonsList[i].button.Length;a++){
                var state = storeButtonsList[i].button[a].state;
                if(state == BSItemState.NewLisensed){
                    newItemsBools[i] = true;
                    break;
                }
            }
        }
    
		PauseElementsGO = GameObject.Find("Technical/Main Camera/PauseMenu");
		exiting = false;
		animationKey = 1;
        
		TowerStore towerStoreScr = (TowerStore) GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));  //Hiding every single tower when Very Big Store is shown up
        if(towerStoreScr.ActiveTower)
            towerStoreScr.ReturnToIdleMode(towerStoreScr.ActiveTower.gameObject);

		// Saved before any tab click moves the tower store, so CloseMenu can restore the state
		// from the moment the store opened.
		storeShowStateOnBSEnabled = towerStoreScr.showStore;
		storePosOnBSEnabled = towerStoreScr.menuPosX;

		// On screens 1280 wide or narrower, the tower menu width is added, which moves the centre
		// right by half of it. For example, 1280 plus a 200-wide tower menu centres at 740 instead
		// of 640.
		if(Screen.width <= 1280)
			freeSpaceWidth = Screen.width + towerStoreScr.menuWidth;
		else
			freeSpaceWidth = Screen.width;

        // DrawTopButtons plays its click sound through this object's AudioSource, so one is added
        // if missing.
        if(!(AudioSource)gameObject.GetComponent(typeof(AudioSource)))
			gameObject.AddComponent(typeof(AudioSource));

        activeSettingsList = 0;
        listFeedmackX = 0;

        menuWidth = Screen.width/1.5f;
        menuHeight = Screen.height/1.7f;

        ButtonStyle = MainSettingsController.registry.assetBase.buttonStyle;
        textStyle.font = aa.textStyle.font;
        textStyle.fontSize = aa.textStyle.fontSize;
		textStyle.clipping = TextClipping.Overflow;
        // Top buttons are twice the height of one line of the button style.
        topButtonHeight = ButtonStyle.CalcHeight(new GUIContent("Towers"), 800)*2;
        itemSideLength = menuWidth/5;
    
        // Must follow the size assignments above, because GetContentHeight reads menuHeight and
        // itemSideLength.
        foreach(BSItemList itemList in storeButtonsList)
            itemList.buttonsContentHeight = go.GetContentHeight(itemList.button);

        crosshair_Scr = GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair)) as Crosshair;
        playerScr = (PlayerScript)GameObject.FindWithTag("Player").GetComponent("PlayerScript");
        // Adds the time since level load to the time goal, which is then reduced by the time spent
        // paused.
        playerScr.goalsData[playerScr.goalTimeInd] += Time.timeSinceLevelLoad;  //Accounting last time value

        GameObject gameStatesGO = GameObject.Find("GameStates");
        StatesFlow statesFlowScr = (StatesFlow) gameStatesGO.GetComponent(typeof(StatesFlow));
        GameObject currentStateGO = statesFlowScr.currentState;
        nextState nextStateScr = (nextState) currentStateGO.GetComponent(typeof(nextState));
        
        playerScr.goalsData[playerScr.goalTimeInd] = playerScr.goalsData[playerScr.goalTimeInd] - MainSettingsController.registry.pauseScr.timeInPause; //вычитаем время, проведенное на паузе

        // Goals are scored only after more than two seconds of level time, with goal data on the
        // current state and showGoalsOnEnable set. Otherwise the store opens directly if
        // showStoreOnEnable allows it.
        if(nextStateScr && gameStatesGO && Time.timeSinceLevelLoad > 2 && nextStateScr.goalsData != null && showGoalsOnEnable){
            
            // The destroyed-towers count is reduced by one before it is scored and shown.
            playerScr.goalsData[playerScr.goalDestroyedTowersInd] -=1;

            // Percent = 1 - (value - min)/(max - min), so a value at min gives 1 and one at max
            // gives 0. For min 60, max 180 and a value of 90, that is 1 - 30/120 = 0.75; a zero
            // range gives 0.
            float result = default(float), var = default(float);
            int scoreDivider = 10;
			for(int i = 0;i < nextStateScr.goalsData.Length;i++){
    
				var = nextStateScr.goalsData[i].maxGoalsData - nextStateScr.goalsData[i].minGoalsData;
				result = playerScr.goalsData[i] - nextStateScr.goalsData[i].minGoalsData;

				if(var != 0)
					goals[i].persentAceived = 1 - result/var;
				else
					goals[i].persentAceived = 0;

				// Overrides: destroyed towers keeps the formula, the death count uses the raw
				// count (which the clamp turns into 1 for any death), and accuracy, when its index
				// differs from time and damage, uses the controller's getAccuracy.
				if(i == playerScr.goalDestroyedTowersInd){
				}else if(i == playerScr.goalDeathCountInd)
					goals[i].persentAceived = playerScr.goalsData[i];
				else if(i != playerScr.goalTimeInd && i != playerScr.goalTotalDamageInd && i == playerScr.goalAccuracyInd){
					float accuracy = MainSettingsController.registry.msc.getAccuracy();
					goals[i].persentAceived = accuracy;
				}

				// Clamped to 0..1, so 1.3 becomes 1 and -0.2 becomes 0.
				goals[i].persentAceived = Mathf.Clamp(goals[i].persentAceived, 0, 1);

				// Truncated product, so 0.75 of a 100-point maximum gives 75.
				goals[i].acheievedScores = (int) (goals[i].persentAceived * nextStateScr.goalsData[i].scoreForMaxAchieve);

				// The souls goal ignores its percent and scores playerScr.score divided by
				// scoreDivider, passed through Mathf.Ceil.
				if(goals[i].soulsGoal)
					goals[i].acheievedScores = (int) Mathf.Ceil(playerScr.score/scoreDivider);
			}

			// Thresholds 0.2, 0.5 and 0.8 give 1, 2 and 3 stars. Below 0.2 starsCount is left
			// unchanged, and the souls goal stores the score, which no star drawing uses.
			for(int i = 0;i < goals.Length;i++){
				if(goals[i].soulsGoal)
					goals[i].starsCount = playerScr.score;
				else
					if(goals[i].persentAceived >= 0.2f && goals[i].persentAceived < 0.5f)
						goals[i].starsCount = 1;
					else
					if(goals[i].persentAceived >= 0.5f && goals[i].persentAceived < 0.8f)
						goals[i].starsCount = 2;
					else
					if(goals[i].persentAceived >= 0.8f)
						goals[i].starsCount = 3;
			}

			// Display strings: raw towers count, damage rounded up, and one of two localized texts
			// for deaths depending on whether the death percent is zero.
			goals[playerScr.goalDestroyedTowersInd].inGoalsString = string.Empty + playerScr.goalsData[playerScr.goalDestroyedTowersInd];
			goals[playerScr.goalTotalDamageInd].inGoalsString = string.Empty + Mathf.Ceil(playerScr.goalsData[playerScr.goalTotalDamageInd]);
            
            if(goals[playerScr.goalDeathCountInd].persentAceived == 0)
				goals[playerScr.goalDeathCountInd].inGoalsString = MainSettingsController.registry.localization.GetLangString(286);
            else
				goals[playerScr.goalDeathCountInd].inGoalsString = MainSettingsController.registry.localization.GetLangString(287);

			// Accuracy shown as a percent rounded up, so 0.834 shows as 84%.
			goals[playerScr.goalAccuracyInd].inGoalsString = string.Empty + Mathf.Ceil(goals[playerScr.goalAccuracyInd].persentAceived*100) + "%";
			goals[playerScr.goalTimeInd].inGoalsString = SecondsToTimeString((int)playerScr.goalsData[playerScr.goalTimeInd]);
			goals[playerScr.soulsInd].inGoalsString = string.Empty + playerScr.score;
    
			// Debug dump of each goal's name with its raw player data, before that data is
			// overwritten below.
			print("-----------------<===|!!!GOALS DATA!!!|===>-----------------");
			for(int a = 0;a < goals.Length;a++)
				print(a + " " + goals[a].name + " " + playerScr.goalsData[a]);
			print("---------------------------------------------------------------");
    
			// Raw goal data is overwritten with 1 only after every score and string above has been
			// built from it.
			for(int i = 0;i < playerScr.goalsData.Length;i++)
				playerScr.goalsData[i] = 1;
            
            // Hides all goals and stars before ShowGoals reveals them again.
            go.ResetGoalsData();
			StartCoroutine (go.ShowGoals());
		}else if(showStoreOnEnable)
            StartCoroutine(ShowStore());
    }

    /// <summary>
    /// Splits seconds into whole minutes and the remainder, each followed by a localized unit
    /// string: 125 gives 2 and 5. A negative input such as -5 gives 0 minutes and -5 seconds,
    /// because integer division truncates toward zero.
    /// </summary>
    public virtual string SecondsToTimeString (int sec) {
        int minutes = sec / 60;
        int seconds = sec - minutes*60;
        
        return string.Empty + minutes + MainSettingsController.registry.localization.GetLangString(288) + seconds + MainSettingsController.registry.localization.GetLangString(289);
    }
    

    /// <summary>
    /// Coroutine that shows the goals window: it hides the menu, waits, slides it in, turns on the
    /// external pause, then reveals each goal and its stars one after another before setting
    /// goalsReady.
    /// </summary>
    private IEnumerator ShowGoals () {
        goalsReady = false;
        // The extra one-second wait happens only when the store is configured to follow the goals.
        if(showStoreOnEnable)
            yield return new WaitForSeconds(1);

        animationKey = 0;
        GUI_Scr.showMessage = false;
        showStore = false;
        yield return StartCoroutine(GUI_Scr.WaitForPauseSeconds(2));
        showGoals = true;

        // Steps of 0.2 reach 1 in about five frames of waiting; the value is then clamped to
        // exactly 1.
        while(animationKey<1){
            animationKey += 0.2f;
            yield return StartCoroutine(GUI_Scr.WaitForPauseSeconds(0.001f));
        }
        animationKey = 1;
        showGoals = true;

        // Turns on the pause script's external pause mode once the window is in place.
        MainSettingsController.registry.pauseScr.setExternalPauseMode(true, true);

        // Reveals goals in getSortedGoal order. Each waits 0.5 seconds unless the player clicked
        // to skip or the store has already replaced the goals window.
        for(int i = 0;i < goals.Length;i++){
			Goal gl = null;
			gl = getSortedGoal(i);

            if(showGoals && !showGoalsImmediately)
                yield return StartCoroutine(GUI_Scr.WaitForPauseSeconds(0.5f));
			
            // Starts the GUI's score count-up by this goal's points, passing whether the store is
            // hidden.
            GUI_Scr.StartCoroutine(GUI_Scr.SmoothScoreIncrease(gl.acheievedScores,!showStore));
            gl.show = true;
            
            // Souls goals get no stars; others gain one visible star every 0.05 seconds up to
            // starsCount.
            if(!gl.soulsGoal){
                for(int starInd = 0;starInd < gl.starsCount;starInd++){
                    if(!showGoalsImmediately)
                        yield return StartCoroutine(GUI_Scr.WaitForPauseSeconds(0.05f));
                    gl.showingStarsCount += 1;
                }
            }
        }

        // Clears the skip flag for the next showing and lets the OK button close the menu.
        showGoalsImmediately = false;
        GUI_Scr.showStoreScore = false;

        goalsReady = true;
    }

	/// <summary>
	/// A left click during the goals window makes ShowGoals finish without waiting.
	/// </summary>
	public virtual void Update () {
        if(Input.GetMouseButtonDown(0) == true && showGoals == true)
            showGoalsImmediately = true;
    }

	/// <summary>
	/// Maps display position 0..5 to the player's index fields, giving the order time, damage,
	/// accuracy, destroyed towers, deaths, souls whatever the layout of goals; any other position
	/// returns null.
	/// </summary>
	public virtual Goal getSortedGoal (int idealIndex) {
		Goal sortedGoal= null;

		switch(idealIndex){
			case 0:
				sortedGoal = goals[playerScr.goalTimeInd];
				break;
			case 1:
				sortedGoal = goals[playerScr.goalTotalDamageInd];
				break;
			case 2:
				sortedGoal = goals[playerScr.goalAccuracyInd];
				break;
			case 3:
				sortedGoal = goals[playerScr.goalDestroyedTowersInd];
				break;
			case 4:
				sortedGoal = goals[playerScr.goalDeathCountInd];
				break;
			case 5:
				sortedGoal = goals[playerScr.soulsInd];
				break;
		}

		return sortedGoal;
    }

    /// <summary>
    /// Draws, on every GUI event, the level-complete label, the goals window, the sliding store and
    /// the hover help panel with parameter bars.
    /// </summary>
    public virtual void OnGUI () {
		// All controls are disabled while the GUI script's question window is open.
		GUI.enabled = !MainSettingsController.registry.gui._showQuestionWindow;
        
        // The same full-screen box is drawn twice, layering the box background twice behind the
        // store.
        if(showStore){
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);     //background color
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);     //background color
        }

		TextAnchor origAligment = textStyle.alignment;
		int tmpFontSize;
		// The level-complete caption is drawn at double font size while neither window is up, for
		// example during ShowGoals's initial wait; the size is restored straight after.
		if(!showGoals && !showStore && showLevelCompleteLabelOnEnable && showGoalsOnEnable){
			tmpFontSize = textStyle.fontSize;
			textStyle.fontSize *= 2;
			GUIScript.DrawLabel(new Rect(0,-Screen.height*0.2f, Screen.width, Screen.height), MainSettingsController.registry.localization.GetLangString(290), textStyle, TextAnchor.MiddleCenter);
			textStyle.fontSize = tmpFontSize;
		}
        
        // The goals window is 0.7 of the menu width and 1.1 of its height; the group is five
        // heights tall so the description box and OK button below the background are not clipped.
        if(showGoals){
            float gWidth = menuWidth*0.7f;
            float gHeight = menuHeight*1.1f;
            Rect goalsWindowRect = new Rect(Screen.width/2-gWidth/2, Screen.height/2-gHeight/1.7f, gWidth, gHeight*5);
            GUI.BeginGroup(goalsWindowRect);
            
            float spaceSmall = gWidth/50;

            Rect goalsRect = new Rect(0, spaceSmall, gWidth, gHeight);
			GUI.DrawTexture(new Rect(0, 0, gWidth, gHeight), goalsBG, ScaleMode.StretchToFill, true);
            
			GUIScript.DrawLabel(new Rect(0, gHeight/100*7, goalsWindowRect.width, gHeight/100*10), MainSettingsController.registry.localization.GetLangString(291), textStyle, TextAnchor.UpperCenter, 1.5f);
            
			textStyle.alignment = TextAnchor.MiddleRight;
            
		    // Y centre of the current goal row, starting at gHeight/4.4 and moving down by
		    // itemHeight for each visible goal.
		    float contentDX = gHeight/4.4f;
			float hitemHeight = textStyle.CalcHeight(new GUIContent("A"), 100);
		
			int goalOffsetYIndex = 0;

			float itemHeight = menuHeight/9.319626f;
			
			for(int a = 0;a < goals.Length;a++){
				Goal gl = null;
				gl = getSortedGoal(a);

				// Hidden goals neither draw nor advance the row, so revealed goals stack from the
				// top.
				if(!gl.show)
					continue;

				// Columns as percentages of the window width: name 0 to 32, score icon at 36 (6
				// wide), score value after it, goal value 56 to 79, stars from 81.
				Rect goalRect = new Rect(0,contentDX+spaceSmall-hitemHeight/2,gWidth/100*32,hitemHeight);
				GUI.Label(goalRect, MainSettingsController.registry.localization.GetLangString(gl.index) , textStyle);
				
                Rect goalRect2 = goalRect;
                goalRect2.x = gWidth/100*56;
                goalRect2.width = gWidth/100*23;
				GUIScript.DrawLabel(goalRect2, gl.inGoalsString, textStyle, TextAnchor.MiddleCenter);
				
                float goalScoreSideLength = gWidth/100*6;
    			Rect goalScoreRect = new Rect(gWidth/100*36,contentDX+spaceSmall-goalScoreSideLength/2, goalScoreSideLength, goalScoreSideLength);
    			GUI.DrawTexture(goalScoreRect, scoreIco, ScaleMode.StretchToFill, true);
                
                Rect goalScoreValueRect = goalScoreRect;
                goalScoreValueRect.x += goalScoreSideLength;
                goalScoreValueRect.width = gWidth/100*20;

				GUIScript.DrawLabel(goalScoreValueRect, string.Empty + Mathf.Ceil(gl.acheievedScores), textStyle, TextAnchor.MiddleLeft);

				// Input.mousePosition counts y from the bottom; flipping it matches GUI
				// coordinates before the name rect is shifted into screen space for the hover
				// test.
				Vector2 mousePos = (Vector2)Input.mousePosition;
				mousePos.y = Screen.height - Input.mousePosition.y;
				goalRect.x += Screen.width/2-gWidth/2;
				goalRect.y += Screen.height/2- gHeight/2 ;
				goalRect.y -= itemHeight;

				// Hovering a goal name shows its localized description in a box just below the
				// background.
				if(goalRect.Contains(mousePos)){
					Rect descrRect = new Rect(0, gHeight - gHeight/150, gWidth*0.8f, gHeight*0.3f);
					GUI.DrawTexture(descrRect, bgSimple, ScaleMode.StretchToFill, true);
					GUIScript.DrawLabel(descrRect, MainSettingsController.registry.localization.GetLangString(gl.indexDescr), textStyle, TextAnchor.MiddleCenter);
				}

				float starOffsetX = 0;

				// Stars overlap: each following star is offset by its side length divided by 1.74.
				if(!gl.soulsGoal){
					for(int starInd = 0;starInd < gl.showingStarsCount;starInd++){
						float starSideLength = menuWidth/25;
						GUI.DrawTexture(new Rect(gWidth/100*81+starOffsetX,contentDX+spaceSmall-starSideLength/2, starSideLength, starSideLength), goalStarImg, ScaleMode.StretchToFill, true);
						starOffsetX += starSideLength/1.74f;
					}
				}
				contentDX += itemHeight;
				goalOffsetYIndex++;
			}
            
            textStyle.alignment = origAligment;
            
            Vector2  menuButtonMaxSize = new Vector2(Screen.width/14,Screen.height/19);
            if(GUI.Button(new Rect(gWidth-menuButtonMaxSize.x, gHeight, menuButtonMaxSize.x, menuButtonMaxSize.y), new GUIContent(MainSettingsController.registry.localization.GetLangString(292),"WINDOWON"), ButtonStyle))
            {
                // With the store enabled, OK opens it; otherwise OK closes only after goalsReady,
                // and earlier clicks do nothing.
                if(showStoreOnEnable)
                    StartCoroutine(ShowStore());
                else if(goalsReady)
                    StartCoroutine(CloseMenu());
            }

            GUI.EndGroup();
        }
        

		// The vertical position follows animationKey; the height is menuHeight times (1 + 1/5 +
		// 1/6) to hold the header, background and controls.
		Rect menuRect = new Rect(freeSpaceWidth/2 - menuWidth/2, -menuHeight + Screen.height/100*72*animationKey, menuWidth*1, menuHeight + menuHeight/5 + menuHeight/6);
        GUI.BeginGroup(menuRect);

        float imageHeight = 0;
        
    if(showStore == true && showGoals == false){ //Items Store

		// During repaint the crosshair switches to its GUI texture while the store is open.
		if(Event.current.type == EventType.Repaint && crosshair_Scr.crosshairTexture != crosshair_Scr.crosshairGUITexture)
			crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGUITexture;

        DrawTopButtons();

        float translateDown = topButtonHeight;
        GUI.DrawTexture(new Rect(0,0,menuRect.width, translateDown),
							storeHat,
							ScaleMode.StretchToFill, true);
        
		// The background image is 124 percent of menuHeight, placed under the header strip.
		imageHeight = menuHeight/100*124;
		GUI.DrawTexture(new Rect(0,translateDown-2,menuRect.width, imageHeight), BGImage, ScaleMode.StretchToFill, true);
        
        Vector2  menuButtonMaxSize = new Vector2(Screen.width/14,Screen.height/19);
			if(
				GUI.Button(
					new Rect(menuWidth-menuButtonMaxSize.x, translateDown + imageHeight/100*72.5f + Screen.height/15, menuButtonMaxSize.x, menuButtonMaxSize.y),
					new GUIContent(MainSettingsController.registry.localization.GetLangString(292),"WINDOWON"),
					ButtonStyle)
			)
			StartCoroutine(CloseMenu());

        DrawStoreItems(activeSettingsList);
        
        // The score icon is at least Screen.width/20 on each side; its height grows to the text
        // height and its width to the text width.
        int starRectSide = Screen.width/20;
        Rect textRect = new Rect(menuWidth, menuHeight, 0,0);
		textRect = GUIScript.ceilingRect(textRect, string.Empty + playerScr.storeScore, textStyle);
        
        int rectWidth = starRectSide;
        if(textRect.height > rectWidth)
            rectWidth = (int)textRect.height;

        int rectHeight = starRectSide;
        if(textRect.width > rectHeight)
            rectHeight = (int)textRect.width;

        Rect scoreGroupRect = new Rect(menuWidth/100*62, translateDown + imageHeight/100*78.5f, rectHeight + textRect.width, rectWidth);
        GUI.BeginGroup(scoreGroupRect);
		GUI.DrawTexture(new Rect(0,0,rectHeight, rectWidth), MainSettingsController.registry.gui.storeScoreIco);
		TextAnchor wasAnchor = textStyle.alignment;
        textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label (new Rect (rectHeight, 0, textRect.width, rectWidth), string.Empty + playerScr.storeScore, textStyle);
        textStyle.alignment = wasAnchor;
        GUI.EndGroup();
    }
	// Closes the menu group, which was opened whether or not the store body was drawn.
	GUI.EndGroup();

	// The help panel sits 1 percent in from the menu edge and below 80 percent of the background
	// image; imageHeight is 0 when the store was not drawn.
	Rect helpRect = menuRect;
	helpRect.x += menuWidth/100*1;
	helpRect.y += topButtonHeight + imageHeight/100*80;
    if(!MainSettingsController.registry.gui._showQuestionWindow){
        GUI.BeginGroup(helpRect);
        // Item groups carry tooltips like "3#ITEM_BUTTON". Requiring '#' after position 0 skips
        // tooltips with no leading number, and the number picks the button in the active tab.
        string tooltip = GUI.tooltip;
        if(tooltip != string.Empty && tooltip.IndexOf("#") > 0){
            int btnInd = UnityScript.Lang.UnityBuiltins.parseInt(tooltip.Substring(0, tooltip.IndexOf("#")));
            BigStoreButton btn = storeButtonsList[activeSettingsList].button[btnInd];
            
            if(btn.text != string.Empty){
                string tooltipText = btn.text;
                // Unlicensed idle items show a fixed localized text instead of their own help.
                if(btn.state == BSItemState.Idle && btn.needLisense)
                    tooltipText = MainSettingsController.registry.localization.GetLangString(282);
                
                // The height of the first character is added twice, once to the text area and
                // again to the panel, leaving room around the text.
                float tipReqHeight = default(float);
                if(tooltipText != string.Empty)
                    tipReqHeight = textStyle.CalcHeight (new GUIContent (string.Empty + tooltipText[0]), 1000);
                
                // The panel width is 87.98 percent of menuWidth times 0.98 divided by 1.45, about
                // 59.5 percent; PadRect then insets the text by one percent of screen height.
                Rect _rect = new Rect(0, 0, menuWidth/100*87.98011f, 0);
                _rect.width *= 0.98f;
                _rect.width /= 1.45f;
                Rect textSpace = PadRect(_rect, Screen.height/100);
                
                float textHeight = textStyle.CalcHeight(new GUIContent(tooltipText), textSpace.width);
                textHeight += tipReqHeight;
                textSpace.height = textHeight;
                textHeight += tipReqHeight;
                _rect.height = textHeight;
                GUI.Box(_rect, "");
                GUI.Box(_rect, "");
                
                TextAnchor oldAlignment = textStyle.alignment;
                textStyle.alignment = TextAnchor.LowerCenter;
                GUI.Label(textSpace, tooltipText, textStyle);
                textStyle.alignment = oldAlignment;

                // Parameter bars go in a group to the right of the help panel.
                GUI.BeginGroup(new Rect(_rect.width*1.04f, imageHeight/100*10, menuWidth/100*45, menuHeight/100*67));
                    
                // Only gun and tower tabs show bars. Each bar is filled to params[k] percent and
                // labelled, with the next one placed lower by the bar height plus menuHeight/50.
                if(activeSettingsList == 0 || activeSettingsList == 1){
                    int contentDX = 0;
                    int contentDYindex = 0;
					
					textStyle.alignment = TextAnchor.MiddleCenter;

					int tmpFont = textStyle.fontSize;
					// The font is shrunk to two thirds for the bar labels, truncated to a whole
					// size, and restored after the loop.
					textStyle.fontSize = (int)(textStyle.fontSize/1.5f);

                    foreach(int key in gunParamsStringsIndices){
						Rect barRect = new Rect(0,0 + contentDX, menuWidth/4,menuHeight/20);
						DrawHorizontalBar(barRect,
										  barBG,
										  barFG,
										  btn.@params[contentDYindex]);

                        GUI.Label(new Rect(0, 0 + contentDX, menuWidth/4,menuHeight/20), MainSettingsController.registry.localization.GetLangString(key), textStyle);
                        contentDX = (int)(contentDX + barRect.height + menuHeight/50);
                        contentDYindex += 1;
                    }

					textStyle.fontSize = tmpFont;
                }

                GUI.EndGroup();

                textStyle.alignment = oldAlignment;
            }
        }
        GUI.EndGroup();
    }
    }

    /// <summary>
    /// Slides the current window out in steps of 0.2, swaps from goals to store, slides back in,
    /// then turns on the external pause.
    /// </summary>
    public virtual IEnumerator ShowStore () {
        GUI_Scr = (GUIScript) GameObject.Find("GUI").GetComponent(typeof(GUIScript));
        GUI_Scr.showStoreScore = false;

        while(animationKey>0){
            animationKey -= 0.2f;
            yield return StartCoroutine(GUI_Scr.WaitForPauseSeconds(0.001f));
        }
        animationKey = 0;
		showGoals = false;
        showStore = true;

        while(animationKey<1){
            animationKey += 0.2f;
            yield return StartCoroutine(GUI_Scr.WaitForPauseSeconds(0.001f));
        }
        animationKey = 1;
		MainSettingsController.registry.pauseScr.setExternalPauseMode(true, true);
    }

    /// <summary>
    /// Shrinks the rect by the padding on every side, so width and height drop by twice the padding
    /// and can become negative.
    /// </summary>
    private Rect PadRect (Rect rect, float padding) {
        rect.x += padding;
        rect.y += padding;
        rect.width -= padding*2;
        rect.height -= padding*2;
        return rect;
    }

    /// <summary>
    /// Draws equal-width tab buttons, a new-items highlight behind flagged tabs, and the selection
    /// strip at listFeedmackX.
    /// </summary>
    private void DrawTopButtons () {
        float rectWidth = 0;
        for(int i = 0;i<topButtonsIndices.Length;i++){
            int a = topButtonsIndices.Length;
            float rectPosX = menuWidth/a * i;
            rectWidth = menuWidth/a;

            if((bool)newItemsBools[i])
                GUI.DrawTexture(new Rect(rectPosX,0,rectWidth,topButtonHeight), newItemsFeedbackImg, ScaleMode.StretchToFill, true);
			if(
				GUI.Button(
					new Rect(rectPosX,0,rectWidth,topButtonHeight),
					new GUIContent(MainSettingsController.registry.localization.GetLangString(topButtonsIndices[i]),"ButtonOn"),
					MainSettingsController.registry.assetBase.headButtonStyle
				)
			){
                // A tab click clears its new flag, plays the click sound and moves the selection
                // strip.
                newItemsBools[i] = false;
                audio.clip = buttonOnSound;
                audio.Play();
                activeSettingsList = i;
                listFeedmackX = rectWidth * i;

                GameObject ts = GameObject.Find("TowerStore");
                TowerStore towerStoreScr = (TowerStore) ts.GetComponent(typeof(TowerStore));

                // The tower tab shows the tower store's GUI texture, unpauses it and puts its menu
                // at x 0. Other tabs pause it and move it to minus twice its width, hiding it.
                if(activeSettingsList == 1){
                    ((GUITexture) ts.GetComponent(typeof(GUITexture))).enabled = true;
                    towerStoreScr.pause = false;
                    towerStoreScr.showStore = true;
                    towerStoreScr.menuPosX = 0;
                }else{
                    towerStoreScr.pause = true;
                    towerStoreScr.menuPosX = (int)(-towerStoreScr.menuWidth*2);
                    towerStoreScr.showStore = false;
                    ((GUITexture) ts.GetComponent(typeof(GUITexture))).enabled = false;
                }
            }
        }
        // Drawn after the loop with the last button width; with no top buttons the width is 0.
        GUI.DrawTexture(new Rect(listFeedmackX,0,rectWidth,topButtonHeight), listFeedBackImage, ScaleMode.StretchToFill, true);
    }

    /// <summary>
    /// Confirmation callback for a purchase: it starts the GUI score change with the negated cost,
    /// then activates the pending item with a level increase.
    /// </summary>
    private void itemButtonPressed () {
		Transform guiGOtrans = GameObject.Find("GUI").transform;
        GUIScript GUIScr = (GUIScript) guiGOtrans.gameObject.GetComponent(typeof(GUIScript));
        GUIScr.StartCoroutine(GUIScr.SmoothScoreIncrease(-_item.cost,false));

		ApplyButtonItem(_item, _typeIndex, BSItemState.Active, true);
    }

    /// <summary>
    /// Callback for the perk select button: it activates the pending perk without raising its
    /// level.
    /// </summary>
    private void perkItemButtonPressed () {
		ApplyButtonItem(_item,
						_typeIndex,
						BSItemState.Active,
						false);
    }

	/// <summary>
	/// Pending selection stored before a confirmation or perk click; the two callbacks above read
	/// it.
	/// </summary>
	private BigStoreButton _item;
	private int _typeIndex;
	private GUIStyle style;

    /// <summary>
    /// Draws one tab's items in a scroll view. Each item gets price or owned labels, an icon button
    /// inside a group whose tooltip names the item, and state overlays; perks also get a select
    /// button, an active indicator and a level strip.
    /// </summary>
    private void DrawStoreItems (int typeIndex) {
        BigStore go = this;
		TextAnchor origAlignment = textStyle.alignment;

        float menuButtonsHeight = topButtonHeight*1.2f;
        // The scroll content is menuWidth/1.2 wide, narrower than the viewport, and as tall as the
        // tab's precomputed content height.
        scrollPosition = GUI.BeginScrollView(new Rect(0,menuButtonsHeight, menuWidth, menuHeight*0.96f), scrollPosition, new Rect(0, menuButtonsHeight, menuWidth/1.2f, storeButtonsList[typeIndex].buttonsContentHeight));

        for(int i = 0;i<storeButtonsList[typeIndex].button.Length;i++){
    		BigStoreButton item = storeButtonsList[typeIndex].button[i];
    		
            // Placement comes from per-item coefficients. With a 1280x635 menu, position (0.2,
            // 0.1) and size (1, 1), the icon is at x 256, at 63.5 below the header offset, and 256
            // square.
            Rect iconRect = new Rect(menuWidth*item.iconPosCoeffs.x, topButtonHeight*1.2f + menuHeight*item.iconPosCoeffs.y, itemSideLength*item.iconSizeCoeffs.x, itemSideLength*item.iconSizeCoeffs.y);
            Rect itemNameRect = iconRect;
            // The name or price label sits one text line above the icon.
            itemNameRect.y -= textStyle.CalcHeight(new GUIContent("300"), 400);
            
    		Rect bottomRect = new Rect(0, 0, iconRect.width, iconRect.height);
    		
			// GUI.enabled stays false through this item's group until it is restored after
			// EndGroup.
			if(item.state == BSItemState.Baught && item.afterBoughtState == BSItemState.Null)
				GUI.enabled = false;

			if(item.state == BSItemState.Null || item.topLevelReached)
                GUI.enabled = false;
                
            // showPrice means the item can still be bought, showBaught adds the owned overlay, and
            // showLevelNeedText adds the locked overlay.
            bool showPrice = true;
            bool showBaught = false;
            bool showLevelNeedText = false;
            // Baught or Active items count as owned unless afterBoughtState is NewLevel, which
            // keeps them buyable as the next level.
            if(item.state == BSItemState.Baught || item.state == BSItemState.Active){
                if(item.afterBoughtState != BSItemState.NewLevel)
                {
                    showPrice = false;
                    textStyle.alignment = TextAnchor.UpperCenter;
                    // In the add-on tab, owned items get one label when ready to activate and
                    // another when already active.
                    if(typeIndex == 3)
                    {
                        if(item.state == BSItemState.Baught && item.afterBoughtState == BSItemState.Active)
                            GUI.Label(itemNameRect, MainSettingsController.registry.localization.GetLangString(293), textStyle);

                        if(item.state == BSItemState.Active && item.afterBoughtState == BSItemState.Active)
                            GUI.Label(itemNameRect, MainSettingsController.registry.localization.GetLangString(294), textStyle);
                    }
                    showBaught = true;
                }
            }

            if(!showBaught)
            {
                string text = string.Empty + item.cost;

                if(item.state == BSItemState.Null || item.topLevelReached)
                    text = string.Empty;

                if(item.needLisense)
                {
                    // An unlicensed idle item draws its price at half alpha, puts a locked text
                    // over the icon and disables its button; the alpha is set back to 1.
                    if(item.state == BSItemState.Idle)
                    {
                        textStyle.alignment = TextAnchor.MiddleCenter;
                        Color textColor = textStyle.normal.textColor;
                        textColor.a = 0.5f;
                        textStyle.normal.textColor = textColor;
                        GUIScript.DrawLabel(itemNameRect, text, textStyle, TextAnchor.UpperCenter);
                        textColor = textStyle.normal.textColor;
                        textColor.a = 1;
                        textStyle.normal.textColor = textColor;
                        
                        GUI.Label(iconRect, MainSettingsController.registry.localization.GetLangString(295), textStyle);
                        showLevelNeedText = true;
                        textStyle.alignment = origAlignment;
                        GUI.enabled = false;
                    }else{
                        // Newly licensed items get the new badge, in the big or small variant,
                        // before the cost label.
                        if(item.state == BSItemState.NewLisensed)
                        {
                            if(!item.bigSizeImgs)
                                GUI.DrawTexture(iconRect, newItemImg, ScaleMode.StretchToFill, true);
                            else
                                GUI.DrawTexture(iconRect, newItemImgBig, ScaleMode.StretchToFill, true);
                        }

                        textStyle.alignment = TextAnchor.UpperCenter;
                        drawCost(item, itemNameRect);
                    }
                }else{
                    //Cost label
                    textStyle.alignment = TextAnchor.UpperCenter;
                    drawCost(item, itemNameRect);
                }
            }
            
			if(!item.bigSizeImgs)
                style = itemButtonStyle;
            else
                style = itemButtonStyleBig;

            GUI.BeginGroup(iconRect, new GUIContent(string.Empty, string.Empty+i+"#ITEM_BUTTON"));
            // Unaffordable items are disabled, and so are owned items in tabs 0 to 2, which leaves
            // owned add-ons clickable for toggling.
            if (item.cost > playerScr.storeScore || (!showPrice &&
				(typeIndex == 0 || typeIndex == 1 || typeIndex == 2)
				))
				GUI.enabled = false;

			GUI.DrawTexture(bottomRect, item.icon, ScaleMode.StretchToFill, true);

            //overlapping images
            if(showBaught)
            {
                if(item.bigSizeImgs)
                     GUI.DrawTexture(bottomRect, boughtItemImgBig, ScaleMode.StretchToFill, true);
                else
                     GUI.DrawTexture(bottomRect, boughtItemImg, ScaleMode.StretchToFill, true);
            }

			if(GUI.Button(new Rect(0, 0, iconRect.width, iconRect.height),
						  string.Empty,
						  style)
			){
				// A purchase stores the pending item and asks for confirmation; itemButtonPressed
				// runs only through that window. A click on an owned add-on applies it directly.
				if(showPrice){
					if(playerScr.storeScore >= item.cost){
						_item = item;
						_typeIndex = typeIndex;
						Transform guiGOtrans = GameObject.Find("GUI").transform;
                        GUIScript GUIScr = (GUIScript) guiGOtrans.gameObject.GetComponent(typeof(GUIScript));
						GUIScr.showQuestionWindow(MainSettingsController.registry.localization.GetLangString(296), new CallableAction(itemButtonPressed), false, (int)questionWindowDimentions.x,(int)questionWindowDimentions.y);
					}
				}else{
					ApplyButtonItem(item,
									typeIndex,
									BSItemState.Active,
									true);
				}
			}

            // Locked items get the closed overlay; otherwise unaffordable, still-buyable items
            // below top level get a dark layer and the not-enough-money image.
            if(showLevelNeedText)
            {
                if(item.bigSizeImgs)
                     GUI.DrawTexture(bottomRect, closedItemImgBig, ScaleMode.StretchToFill, true);
                else
                     GUI.DrawTexture(bottomRect, closedItemImg, ScaleMode.StretchToFill, true);
            }
            else
            {
				if(item.cost > playerScr.storeScore){
					if(showPrice && !item.topLevelReached){
                        GUI.DrawTexture(bottomRect, blackTransparent, ScaleMode.StretchToFill, true);
                        if(item.bigSizeImgs)
                        GUI.DrawTexture(bottomRect, notEnoughMoneyBig, ScaleMode.StretchToFill, true);
                        else
                        GUI.DrawTexture(bottomRect, notEnoughMoney, ScaleMode.StretchToFill, true);
                    }
				}
            }

			GUI.EndGroup();
			// Re-enables controls for the next item only while no question window is open,
			// matching the rule at the start of OnGUI.
			if(!MainSettingsController.registry.gui._showQuestionWindow)
				GUI.enabled = true;

			// Perks past Idle and Lisensed get a narrow side control beside the icon, 0.2 of the
			// icon width wide and 0.6 of it tall.
			if(typeIndex == 2 && (item.state != BSItemState.Idle && item.state != BSItemState.Lisensed)){
				float perkButtonWidth = iconRect.width*0.2f;
				float perkButtonHeight = iconRect.width*0.6f;
				Rect rect = new Rect(
									iconRect.x + iconRect.width,
									iconRect.y + iconRect.height/2 - perkButtonHeight/2,
									perkButtonWidth,
									perkButtonHeight
									);

				// Only slot 2 perks get a clickable select button.
				if(item.itemsBaseSlot == 2){
					if(GUI.Button(rect, new GUIContent(string.Empty, "ACTIVE_PERK_BUTTON"), nullButtonStyle)){
						_item = item;
						_typeIndex = typeIndex;
						go.perkItemButtonPressed();
					}
				}

				// The indicator compares only indexInSlot with the active perk. The strip under
				// the icon shows levels 1 to 3 from perLevelIcons, and any other level draws
				// nothing.
				if(item.state == BSItemState.Active || item.state == BSItemState.Baught || item.state == BSItemState.Null){
					if(item.itemsBaseSlot == 2){
						if(perksScr.currentActivePerk == item.indexInSlot)
							GUI.DrawTexture(rect, activePerkImg);
						else
							GUI.DrawTexture(rect, inactivePerkImg);
					}
                
                    Vector2 multilevelRectSize = new Vector2(iconRect.width/1.3f, iconRect.height/15);
                
                    Rect multilevelRect = new Rect(iconRect.x + iconRect.width/2-multilevelRectSize.x/2,
                                                iconRect.y+iconRect.height + 5,
                                                multilevelRectSize.x,
                                                multilevelRectSize.y);

                    switch(item.level){
                        case 1:
                            GUI.DrawTexture(multilevelRect, perksScr.perLevelIcons[1]);
                            break;
                        case 2:
                            GUI.DrawTexture(multilevelRect, perksScr.perLevelIcons[2]);
                            break;
                        case 3:
                            GUI.DrawTexture(multilevelRect, perksScr.perLevelIcons[3]);
                            break;
                    }
				}
			}

        }

        GUI.EndScrollView ();
        textStyle.alignment = TextAnchor.MiddleCenter;
    }
    
    /// <summary>
    /// Draws the cost at half alpha when it is unaffordable, and nothing for Null or top-level
    /// items; alpha is then set to 1 whatever it was before.
    /// </summary>
    private void drawCost(BigStoreButton item, Rect rect){
        Color textColor;
        if(item.cost > playerScr.storeScore){
            textColor = textStyle.normal.textColor;
            textColor.a = 0.5f;
            textStyle.normal.textColor = textColor;
        }

        if(item.state == BSItemState.Null || item.topLevelReached)
            GUI.Label(rect, string.Empty, textStyle);
        else
            GUI.Label(rect, string.Empty + item.cost, textStyle);

		textColor = textStyle.normal.textColor;
		textColor.a = 1;
		textStyle.normal.textColor = textColor;
    }

    /// <summary>
    /// Draws the background at full size, then the foreground inset by Screen.width/300 and clipped
    /// to percent/100 of the inner width. With width 1920 the inset is 6, and a 480 bar at 25 shows
    /// 118.5 of 474 px, cropped rather than squashed.
    /// </summary>
    private void DrawHorizontalBar (Rect BGRect, Texture2D BGTexture, Texture2D foregroundTexture, float percent) {
        GUI.DrawTexture(BGRect, BGTexture);

        Rect rect = BGRect;
        int pxOffset = Screen.width/300;
        rect.width -= pxOffset;
        rect.height -= pxOffset;
        rect.x += pxOffset/2;
        rect.y += pxOffset/2;

        float wasOffset = rect.width;
        rect.width /= 100;
        rect.width *= percent;
        GUI.BeginGroup(rect);
        GUI.DrawTexture(new Rect(0, 0, wasOffset, rect.height), foregroundTexture);
        GUI.EndGroup();
    }

	/// <summary>
	/// Applies a clicked item. A Baught request only acts on perks. An Active request changes
	/// states within the tab and then calls ApplyItem, unless a branch returns early for a toggle.
	/// </summary>
	public virtual void ApplyButtonItem (BigStoreButton item, int typeIndex, BSItemState itemState, bool increaseLevel) {
		switch(itemState){
			case BSItemState.Baught:

				switch(typeIndex){
					case 2:		//perk
						ApplyItem(item, typeIndex, true);
						break;
				}
				break;
			case BSItemState.Active:
				switch(typeIndex){
					case 0:		//gun
						// Clicking an already active gun after the first second switches the slot
						// back to its first gun instead of reapplying the chosen one.
						bool isChangingGun = false;
						if(item.state == BSItemState.Active && Time.timeSinceLevelLoad > 1)
							isChangingGun = true;

						// Every active gun in the same slot, including this one, is set to Baught
						// so only one stays active.
						for(int i = 0;i<storeButtonsList[typeIndex].button.Length;i++){
							if(storeButtonsList[typeIndex].button[i].state == BSItemState.Active){
								if(storeButtonsList[typeIndex].button[i].itemsBaseSlot == item.itemsBaseSlot)
									storeButtonsList[typeIndex].button[i].state = BSItemState.Baught;
							}
						}

						if(isChangingGun){
							MainSettingsController msc = GameObject.Find("Technical/MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;
							GameObject gun = msc.weaponList[item.itemsBaseSlot].gunGO[0];
							// Spawned far from the scene and picked up through its Pickable
							// coroutine; the return skips ApplyItem and leaves the item Baught.
							GameObject pickableGun = (GameObject) Instantiate(gun, new Vector3(-500, -500, -500), Quaternion.identity);
							if((Pickable)pickableGun.GetComponent(typeof(Pickable)))
								((Pickable)pickableGun.GetComponent(typeof(Pickable))).StartCoroutine(((Pickable)pickableGun.GetComponent(typeof(Pickable))).Pick());
							return;
						}

						item.state = BSItemState.Active;
						break;
					case 1:		//tower
                        bool isTowerChecking = false;
						if(item.state == BSItemState.Active && Time.timeSinceLevelLoad > 1)
                            isTowerChecking = true;

						// The tower is set to Baught before the slot scan, so an early return
						// leaves it Baught.
						item.state = BSItemState.Baught;

						for(int i = 0;i<storeButtonsList[typeIndex].button.Length;i++){
							if(storeButtonsList[typeIndex].button[i].state == BSItemState.Active){
								if(storeButtonsList[typeIndex].button[i].itemsBaseSlot == item.itemsBaseSlot)
									storeButtonsList[typeIndex].button[i].state = BSItemState.Baught;
							}
						}
                        
                        // Re-clicking an active tower puts the slot's level-0 prefab back into the
                        // tower store and skips ApplyItem.
                        if(isTowerChecking){
                            GameObject itemGOtemp = itemsBase[1].slot[item.itemsBaseSlot].item[0];
                            TowerStore towerStoreScr = (TowerStore) GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));
                            towerStoreScr.towers[item.itemsBaseSlot] = itemGOtemp;
                            towerStoreScr.ResetTowers();
                            return;
                        }

						item.state = BSItemState.Active;
						break;
					case 2:		//perk
                        // Slot 2 perks are exclusive: any active perk in that slot drops to Baught
                        // before this one activates. Other perks only become Baught.
                        if(item.itemsBaseSlot == 2){
                            for(int i = 0;i<storeButtonsList[typeIndex].button.Length;i++){
                                if(storeButtonsList[typeIndex].button[i].state == BSItemState.Active){
                                    //Set current active item to baught state
                                    if(storeButtonsList[typeIndex].button[i].itemsBaseSlot == item.itemsBaseSlot)
                                        storeButtonsList[typeIndex].button[i].state = BSItemState.Baught;
                                }
                            }
                            //Set chosen item active
                            item.state = BSItemState.Active;
                        }else item.state = BSItemState.Baught;
						break;
					case 3:		//weaponAddon
						if(item.afterBoughtState == BSItemState.Active){
							bool isAddonChecking = false;
							if(item.state == BSItemState.Active && Time.timeSinceLevelLoad > 1)
								isAddonChecking = true;

							// Every active add-on sharing a bone with the new item has all its
							// attached clones removed from the player. They are found by bone
							// path, prefab name and Unity's "(Clone)" suffix, and the add-on is
							// marked Baught.
							foreach(BigStoreButton activeButton in storeButtonsList[typeIndex].button){
								if(activeButton.state == BSItemState.Active){
									foreach(ItemThing activeThing in activeButton.items){
										foreach(ItemThing newThing in item.items){
											if(newThing.playerParentBone == activeThing.playerParentBone){
												foreach(ItemThing itemThing in activeButton.items){
													string itemName = itemsBase[3].slot[itemThing.itemsBaseSlot].item[itemThing.indexInSlot].name;
													Transform oldItem = GameObject.FindWithTag("Player").transform.Find(itemThing.playerParentBone + "/" + itemName + "(Clone)");
													if(oldItem)
														Destroy(oldItem.gameObject);
													activeButton.state = BSItemState.Baught;
												}
											}
										}
									}
								}
							}

							// Re-clicking an active add-on after the first second only detaches
							// it.
							if(isAddonChecking)
								return;

							item.state = BSItemState.Active;
						}
						break;
				}
				// Reached by every Active path that did not return early.
				ApplyItem(item, typeIndex, increaseLevel);
				break;
		}
	}
    
    

	/// <summary>
	/// Spawns or attaches the item for its tab, then refreshes that tab's buttons when a level was
	/// gained after 0.8 seconds. indInSlot holds itemsBaseSlot and indInRows holds indexInSlot.
	/// </summary>
	public virtual void ApplyItem (BigStoreButton btn, int typeIndex, bool increaseLevel) {
		BigStore go = this;
		MainSettingsController msc = GameObject.Find("Technical/MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		int indInSlot = btn.itemsBaseSlot;
		int indInRows = btn.indexInSlot;

		switch(typeIndex){
			case 0: //gun
				GameObject gunGO = msc.weaponList[indInSlot].gunGO[indInRows];
				// The gun is spawned far away at (-500, -500, -500) and picked up at once through
				// its Pickable coroutine.
				GameObject pickableGun = (GameObject) Instantiate(gunGO, new Vector3(-500, -500, -500), Quaternion.identity);
				if((Pickable)pickableGun.GetComponent(typeof(Pickable)))
					((Pickable)pickableGun.GetComponent(typeof(Pickable))).StartCoroutine(((Pickable)pickableGun.GetComponent(typeof(Pickable))).Pick());
				break;
			case 1: //tower
				TowerStore towerStoreScr = (TowerStore) GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));
				// The tower slot takes the prefab for the button's current level, and ResetTowers
				// applies it.
				GameObject itemGO = itemsBase[1].slot[indInSlot].item[btn.level];
				towerStoreScr.towers[indInSlot] = itemGO;
				towerStoreScr.ResetTowers();
				break;
			case 2: //perk
				GameObject playerPerks = ((TowerStore) GameObject.Find("TowerStore").GetComponent(typeof(TowerStore))).perksStore;
				PowerUpStore perkScript = (PowerUpStore) playerPerks.GetComponent(typeof(PowerUpStore));
				// Next level, clamped to the number of actions. For level 1 with three actions,
				// maxLevel is 2; at level 3 it stays 3 and the loop below does not run.
				int maxLevel = Mathf.Clamp(((Item[])perkScript.Rows[indInSlot])[indInRows].level+1, 0, ((Item[])perkScript.Rows[indInSlot])[indInRows].action.Length);
				
				if(increaseLevel){
					if(maxLevel == ((Item[])perkScript.Rows[indInSlot])[indInRows].action.Length)
						btn.topLevelReached = true;

					// Raises the level to maxLevel. For slots other than 2, each step spawns that
					// level's action and sends AddPerkToPlayer.
					while(((Item[])perkScript.Rows[indInSlot])[indInRows].level != maxLevel){
                        if(indInSlot != 2){
                            GameObject _GO = (GameObject)Instantiate(((Item[])perkScript.Rows[indInSlot])[indInRows].action[((Item[])perkScript.Rows[indInSlot])[indInRows].level]
                                    ,transform.position
                                    ,transform.rotation);

            				_GO.SendMessage("AddPerkToPlayer",
            								SendMessageOptions.DontRequireReceiver);
                        }
						((Item[])perkScript.Rows[indInSlot])[indInRows].level +=1;
					}
				}
				
				// Slot 2 perks apply only their current level's action, which needs level 1 or
				// more. During the first two seconds this is skipped unless the button is Active
				// or Null.
				if(indInSlot == 2){
					if(Time.timeSinceLevelLoad < 2 && btn.state != BSItemState.Active && btn.state != BSItemState.Null)
						return;
					GameObject _GO = (GameObject)Instantiate(((Item[])perkScript.Rows[2])[indInRows].action[((Item[])perkScript.Rows[2])[indInRows].level-1]
							,transform.position
							,transform.rotation);

					PlayerScript playerScr = GameObject.FindWithTag("Player").GetComponent("PlayerScript") as PlayerScript;
					playerScr.showPerkBar = true;

					// Help page 9 appears after the first second when the perk is at level 1 or
					// below.
					if(Time.timeSinceLevelLoad > 1 && maxLevel <= 1)
						MainSettingsController.registry.msc.StartCoroutine(MainSettingsController.registry.msc.ShowHelp(9));

					_GO.SendMessage("AddPerkToPlayer",
									SendMessageOptions.DontRequireReceiver);

					perkScript.currentActivePerk = indInRows;
				}
				break;
			case 3: //weaponadd
				// Add-ons that stay active spawn each of their parts under the named player bone
				// with its local offset and rotation. Idle ones spawn one object and send it Pick.
				if(btn.afterBoughtState == BSItemState.Active){
					foreach(ItemThing itemThing in btn.items){
						Transform _GO = ((GameObject) Instantiate(itemsBase[3].slot[itemThing.itemsBaseSlot].item[itemThing.indexInSlot],
																				Vector3.zero,
																				Quaternion.identity)).transform;
						_GO.parent = GameObject.FindWithTag("Player").transform.Find(itemThing.playerParentBone);
						_GO.localPosition = Vector3.zero;
						_GO.localPosition = itemThing.positionShift;
						_GO.localRotation = Quaternion.Euler(itemThing.rotation);
					}
				}else if(btn.afterBoughtState == BSItemState.Idle){
					GameObject addonGO = (GameObject) Instantiate(itemsBase[3].slot[indInSlot].item[indInRows], Vector3.zero, Quaternion.identity);
					addonGO.SendMessage("Pick");
				}
				break;
		}
		
        // Refreshing after a level increase shows the next level's cost and icon; during the first
        // 0.8 seconds this is skipped.
        if(Time.timeSinceLevelLoad > 0.8f){
            if(increaseLevel)
                go.ResetButtonsInfo(typeIndex);
		}
	}

    /// <summary>
    /// Returns the lowest icon bottom edge plus one text line and 50 px, or 0 for an empty list.
    /// With menuHeight 635, y coefficient 0.8 and side 256, that is 508 + 256 = 764 before the
    /// margins.
    /// </summary>
    private float GetContentHeight (BigStoreButton[] buttons) {
        if(buttons.Length == 0)
            return 0;
        float height = 0;
        foreach(BigStoreButton button in buttons){
            float tmpHeight = menuHeight*button.iconPosCoeffs.y + itemSideLength*button.iconSizeCoeffs.y;
            if(tmpHeight > height)
                height = tmpHeight;
        }

        height += textStyle.CalcHeight(new GUIContent("200"), 400);
        height += 50;
        
        return height;
    }
    

    /// <summary>
    /// Closes the store: it clears new badges, lifts the pause, restores the tower store, slides
    /// out, restores the crosshair, optionally advances the game state and deactivates this
    /// hierarchy, so the next activation runs OnEnable again.
    /// </summary>
    private IEnumerator CloseMenu () {
		exiting = true;
		showGoals = false;
        GUIScript guiScr = (GUIScript) GameObject.Find("GUI").GetComponent(typeof(GUIScript));
        guiScr.showStoreScore = false;

        // NewLisensed items become Lisensed so their new badges do not show again.
        for(int a = 0;a < storeButtonsList.Length;a++)
        	foreach(BigStoreButton btn in storeButtonsList[a].button)
        		if(btn.state == BSItemState.NewLisensed)
					btn.state = BSItemState.Lisensed;
    
		MainSettingsController.registry.pauseScr.setExternalPauseMode(false, true);
		AudioSource.PlayClipAtPoint(closeWindowSound, transform.position);

		GameObject ts = GameObject.Find("TowerStore");
		TowerStore towerStoreScr = (TowerStore) ts.GetComponent(typeof(TowerStore));
		towerStoreScr.pause = false;
        
        // The position and visibility saved in OnEnable are restored, and the GUI texture's inset
        // x is moved to match; the texture is enabled either way.
        towerStoreScr.menuPosX = (int)storePosOnBSEnabled;
       
		towerStoreScr.showStore = storeShowStateOnBSEnabled;
        
        float xPos = storePosOnBSEnabled;
		Rect wasRect = ((GUITexture) ts.GetComponent(typeof(GUITexture))).pixelInset;
        wasRect.x = xPos;
		((GUITexture) ts.GetComponent(typeof(GUITexture))).pixelInset = wasRect;
		((GUITexture) ts.GetComponent(typeof(GUITexture))).enabled = true;

        
        // Slides out in 0.2 steps with WaitForSeconds rather than the GUI script's pause waits.
        while(animationKey>0){
            animationKey -= 0.2f;
            yield return new WaitForSeconds(0.001f);
        }

		animationKey = 0;
        
        crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGameTexture;
        
        if(nextStateOnOK)
			((StatesFlow) GameObject.Find("GameStates").GetComponent(typeof(StatesFlow))).NextState();
		
        // Runs last, after the state change, because deactivating the hierarchy ends this
        // coroutine.
        gameObject.SetActiveRecursively(false);
    }
    
    /// <summary>
    /// Hides every goal and zeroes its visible stars so ShowGoals reveals them from scratch.
    /// </summary>
    private void ResetGoalsData () {
        foreach(Goal gl in goals){
            gl.show = false;
            gl.showingStarsCount = 0;
        }
    }

    /// <summary>
    /// Refreshes one tab's button data from the prefabs and localization.
    /// </summary>
    private void ResetButtonsInfo (int typeIndex) {
		mainSettingsControllerScr = GameObject.Find("Technical/MainSettingsController").gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
	    
		switch(typeIndex){
            case 0:
                for(int i = 0;i < storeButtonsList[0].button.Length;i++){
                    // Guns only get localized help text copied from their WeaponScript.
                    WeaponScript _scr = mainSettingsControllerScr.weaponList[storeButtonsList[0].button[i].itemsBaseSlot].gunGO[storeButtonsList[0].button[i].indexInSlot].GetComponent(typeof(WeaponScript)) as WeaponScript;
                    _scr.localizeWeapon();
                        storeButtonsList[0].button[i].text = _scr.helpText;
                }
                break;
            case 1:
                for(int i = 0;i < storeButtonsList[1].button.Length;i++){
                    // Towers whose level is inside the slot's prefab list take icon, help text and
                    // cost from that level's prefab; buttons past the last level keep their old
                    // data.
                    if(storeButtonsList[1].button[i].level < itemsBase[1].slot[storeButtonsList[1].button[i].itemsBaseSlot].item.Length){
						TowerScript _scr = (TowerScript) itemsBase[1].slot[storeButtonsList[1].button[i].itemsBaseSlot].item[storeButtonsList[1].button[i].level].GetComponent(typeof(TowerScript));
						_scr.localizeTower();
                        storeButtonsList[1].button[i].icon = _scr.iconForBigStore;
                        storeButtonsList[1].button[i].text = _scr.helpText;
                        storeButtonsList[1].button[i].cost = _scr.storeScoreCost;
					}
                }
                break;
            case 2:
				TowerStore towerStoreScr = (TowerStore) GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));
				perksScr = (PowerUpStore) towerStoreScr.perksStore.GetComponent(typeof(PowerUpStore));
                for(int i = 0;i < storeButtonsList[2].button.Length;i++){
                    // The perk button's level is copied from the perk store. Cost comes from the
                    // action at that level, which is the next one to buy; at max level the last
                    // action supplies the icon and topLevelReached is set.
                    storeButtonsList[2].button[i].level = ((Item[])perksScr.Rows[storeButtonsList[2].button[i].itemsBaseSlot])[storeButtonsList[2].button[i].indexInSlot].level;

                    BonusScript _scr 			= null;
                    int levelCount = ((Item[])perksScr.Rows[storeButtonsList[2].button[i].itemsBaseSlot])[storeButtonsList[2].button[i].indexInSlot].action.Length;
                    if(storeButtonsList[2].button[i].level < levelCount){
						_scr = (BonusScript) ((Item[])perksScr.Rows[storeButtonsList[2].button[i].itemsBaseSlot])[storeButtonsList[2].button[i].indexInSlot].action[storeButtonsList[2].button[i].level].GetComponent(typeof(BonusScript));
                        storeButtonsList[2].button[i].cost = _scr.scoreCost;
                    }else{
						_scr = (BonusScript) ((Item[])perksScr.Rows[storeButtonsList[2].button[i].itemsBaseSlot])[storeButtonsList[2].button[i].indexInSlot].action[levelCount-1].GetComponent(typeof(BonusScript));
                        storeButtonsList[2].button[i].topLevelReached = true;
                    }

                    storeButtonsList[2].button[i].icon = _scr.icon;
                    storeButtonsList[2].button[i].text = MainSettingsController.registry.localization.GetLangString(_scr.indexInLang);
				}
                break;
            case 3:
                for(int i = 0;i < storeButtonsList[3].button.Length;i++){
                    // Add-ons only refresh their localized text.
                    storeButtonsList[3].button[i].text = MainSettingsController.registry.localization.GetLangString(storeButtonsList[3].button[i].indexInLang);
				}
                break;
        }
	}
}
