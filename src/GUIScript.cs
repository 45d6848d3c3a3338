/*
 * Draws the in-game HUD with Unity's immediate-mode GUI: score, HP bar, weapon ammo block,
 * store-score badge and low-HP overlays, plus paged message panels, a modal yes/no question window
 * and fading hit-screen overlays. SetGUIScale picks guiScale from the resolution, and
 * ResetGUIRezolution turns screen size and guiScale into layout rects that OnGUI only reads. The
 * player, inventory and pause references cached by Main and Start feed the Reset methods, which
 * rebuild the displayed strings and the HP width. Coroutines change flags and animation values
 * that OnGUI reads each frame, and they time themselves with WaitForPauseSeconds, which measures
 * real time so they keep advancing while timeScale is 0. Static helpers draw labels and buttons
 * and keep registered styles matched to the shared text style.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GUIScript : MonoBehaviour
{
	public bool showHelp;

	public string mainSettingsControllerName = "MainSettingsController";

	public string scoresCount;

	public Texture2D blockGUITex;

	public Texture2D soulIcoTex;

	public GUIStyle scoresText;

	public Texture2D gunIconTexture;

	/// <summary>
	/// Built by ShootingReset as "clip/ reserve", for example "12/ 48"; left empty for the first
	/// gun slot and for gun index 20.
	/// </summary>
	public string ammoCounterText = string.Empty;

	public string inInventoryAmmoText;

	// Shared with the settings controller's text style by SetGUIScale; a blank style until then.
	private GUIStyle ammoText = new GUIStyle();

	public GUIStyle continueButtonStyle;

	public GUIStyle messageButtonStyle;

	public GameObject messagePlaceText;

	public Color normalColorHP;

	public Color warningColorHP;

	public Color ammoBlockTextColor;

	public Color scoreTextColor;

	public Color messagePlaceColor;

	public Texture2D[] HPTexture;

	public Texture2D HPBGTexture;

	private Transform player;

	private PlayerScript PlayerScr;

	private InventoryScript inv;

	public Rect gunIcoRect;

	public Rect gunGroupRect;

	private Rect gunCounterRect;

	public Rect gunBlockGroupRect;

	private Rect scoresBackRect;

	private Rect scoresIcoRect;

	private Rect scoresLabelRect;

	private Rect hpGrpupRect;

	private Rect hpTextureRect;

	private Rect hpBGRect;

	public GUIStyle buttonStyle;

	public float guiScale = 1f;

	public GamePauseGUI pauseScr;

	/// <summary>
	/// Multiplies a fixed fraction of screen height to give HPTexY, the upward shift of the HP bar
	/// and its background.
	/// </summary>
	public int hpTextureYInd;

	public float hpTextureHeight;

	private float secondLifeTextWidth;

	public bool showGUI = true;

	/// <summary>
	/// Hover state from the previous OnGUI pass, so the crosshair and shooting block are only
	/// switched when the cursor enters or leaves the message panel.
	/// </summary>
	private bool lastCursorContainingBTN;

	private bool cursorContainingBTN;

	public Texture2D storeScoreIco;

	public bool showHitScreen;

	public HitScreenSet[] hitScreenSets;

	/// <summary>
	/// Set while a HideHitScreen coroutine is running, so ShowHitScreen restarts that fade instead
	/// of starting a second one.
	/// </summary>
	private bool hideHitScreenIsWorking;

	/// <summary>
	/// Raised by ShowHitScreen during a running fade; HideHitScreen clears it and starts again from
	/// the last screen of the active set.
	/// </summary>
	private bool hideHitScreenReset;

	private HitScreenSet hitScreenSetActive;

	private bool moveDownOnClick;

	public bool _showQuestionWindow;

	private string questionWindowText;

	private ICallable onOkFunction;

	private bool setPauseOnQuestionWindow;

	/// <summary>
	/// Question window size in units of Screen.width / 100 for both axes; the five-argument
	/// showQuestionWindow overwrites it and later calls keep the new value.
	/// </summary>
	private Vector2 questionWindowDimentions = new Vector2(30f, 20f);

	private bool plotCase;

	/// <summary>
	/// Index of the page of messageStrings currently drawn; OnGUI advances it on each click of a
	/// plot panel.
	/// </summary>
	private int messagePart_i;

	public bool drawLowHp;

	public Texture2D[] lowHpTex;

	public MessageData showingMessageData;

	public MessageData plotMessageData;

	public MessageData newMobMessageData;

	public bool showMessage;

	/// <summary>
	/// Unused in this class; vertical motion is driven by animationNY only.
	/// </summary>
	public float animationNX;

	/// <summary>
	/// Multiplier applied to the panel's y position in OnGUI; values above 1 push the panel lower,
	/// 1 is its resting place.
	/// </summary>
	public float animationNY;

	private Rect messageRect;

	/// <summary>
	/// Pages of the current message text: one entry per page for plot messages, a single entry for
	/// new-mob messages.
	/// </summary>
	public UnityScript.Lang.Array messageStrings = new UnityScript.Lang.Array(typeof(string));

	public bool showStoreScore;

	public float HPTexHeight = 20f;

	public float HPTexY;

	/// <summary>
	/// Holds a boxed float, unboxed with UnboxSingle when it becomes the width of hpGrpupRect.
	/// </summary>
	private object HPTexWidth;

	public int HPTextureNumber;

	private Transform AGun;

	private WeaponScript gun;

	public object AmmoInInv;

	public object MaxAmmo;

	public Texture2D scoresBG;

	public Texture2D gunBG;

	public Texture2D gunFG;

	/// <summary>
	/// Score that the running SmoothScoreIncrease stops at; later calls during a run raise it
	/// instead of starting a new loop.
	/// </summary>
	public float targetScore;

	public bool increasingScores;

	[NonSerialized]
	private static int screenHeight;

	[NonSerialized]
	private static int screenWidth;

	[NonSerialized]
	private static Hashtable stylesHash = new Hashtable();

	/// <summary>
	/// True when the chosen language's file names itself "Русский", read as BuyGameMenu reads it.
	/// </summary>
	public virtual bool RussianLanguage
	{
		get
		{
			// Looks the settings controller up by the name held in mainSettingsControllerName on
			// every read.
			Localization localization = ((MainSettingsController)GameObject.Find(mainSettingsControllerName).GetComponent(typeof(MainSettingsController))).localization;
			return localization.GetLangName(localization.GetCurrentLang()) == "Русский";
		}
	}

	public virtual void Awake()
	{
		// Tilt-shift on the main camera is switched off when the HUD wakes, if the component
		// exists.
		GameObject gameObject = GameObject.FindWithTag("MainCamera").gameObject;
		TiltShift tiltShift = (TiltShift)gameObject.GetComponent(typeof(TiltShift));
		if ((bool)tiltShift)
		{
			tiltShift.enabled = false;
		}
		// Registers this instance so other scripts and the registry-based code here can reach the
		// HUD.
		MainSettingsController.registry.gui = this;
		int setIndex = 0;
		int screenIndex = 0;
		// Each hit screen gets its own child GUITexture object named by its set and screen index,
		// created hidden at the set's alpha with a zero-size inset at the screen centre.
		foreach (HitScreenSet hitScreenSet in hitScreenSets)
		{
			screenIndex = 0;
			foreach (HitScreen hitScreen in hitScreenSet.hitScreens)
			{
				GameObject gameObject2 = new GameObject(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("guiTexture_", (object)setIndex), "_"), (object)screenIndex));
				gameObject2.transform.parent = this.gameObject.transform;
				hitScreen.textureGui = (GUITexture)gameObject2.AddComponent(typeof(GUITexture));
				float alpha = hitScreenSet.alpha;
				Color color = hitScreen.textureGui.color;
				color.a = alpha;
				hitScreen.textureGui.color = color;
				hitScreen.textureGui.texture = hitScreen.texture;
				hitScreen.textureGui.pixelInset = new Rect((float)Screen.width / 2f, (float)Screen.height / 2f, 0f, 0f);
				hitScreen.textureGui.gameObject.active = false;
				// Fade speed per second so one screen fades from the set's alpha to zero in
				// disappearDeltaTimer seconds, for example alpha 0.8 over 2 s gives 0.4 per
				// second.
				hitScreen.alphaStep = hitScreenSet.alpha / hitScreenSet.disappearDeltaTimer;
				screenIndex++;
			}
			setIndex++;
		}
	}

	public virtual void Start()
	{
		// ResetGUI fills the strings and HP width first; the layout rects are only built two
		// frames later by ResetGUIRezolution.
		ResetGUI();
		if ((bool)messagePlaceText && (bool)messagePlaceText.guiText)
		{
			messagePlaceText.guiText.material.color = messagePlaceColor;
		}
		HPTexY = 0f;
		ResetHP();
		StartCoroutine_Auto(ResetGUIRezolution());
		// The pause GUI is found by its instantiated clone name, so it must already exist in the
		// scene when Start runs.
		pauseScr = GameObject.Find("GamePauseGUI(Clone)").GetComponent(typeof(GamePauseGUI)) as GamePauseGUI;
		buttonStyle = MainSettingsController.registry.assetBase.buttonStyle;
		continueButtonStyle.font = buttonStyle.font;
		continueButtonStyle.font = buttonStyle.font;
	}

	/// <summary>
	/// Fades the active set's screens one at a time from the last to the first, lowering alpha by
	/// alphaStep scaled by frame time until it drops below one step, then hides that screen and
	/// restores its alpha for the next hit.
	/// </summary>
	private IEnumerator HideHitScreen()
	{
		hideHitScreenIsWorking = true;
		if (hitScreenSetActive != null)
		{
			int index = hitScreenSetActive.hitScreens.Length - 1;
			while (index >= 0)
			{
				// Exits when the set is cleared or a reset is requested; the checks after the loop
				// tell those cases apart.
				while (hitScreenSetActive != null && !hideHitScreenReset)
				{
					HitScreen hitScreen = hitScreenSetActive.hitScreens[index];
					float step = hitScreen.alphaStep * Time.deltaTime;
					if (hitScreen.textureGui.color.a < step)
					{
						hitScreen.show = false;
						hitScreen.textureGui.gameObject.active = false;
						Color resetColor = hitScreen.textureGui.color;
						resetColor.a = hitScreenSetActive.alpha;
						hitScreen.textureGui.color = resetColor;
						break;
					}
					Color color = hitScreen.textureGui.color;
					color.a = color.a - step;
					hitScreen.textureGui.color = color;
					yield return new WaitForSeconds(Time.deltaTime);
				}
				if (hitScreenSetActive == null)
				{
					break;
				}
				// A new hit arrived mid-fade: index becomes Length and the decrement below puts it
				// back on the last screen.
				if (hideHitScreenReset)
				{
					hideHitScreenReset = false;
					index = hitScreenSetActive.hitScreens.Length;
				}
				index--;
			}
		}
		// Reached after every screen has faded or the active set became null.
		showHitScreen = false;
		hideHitScreenIsWorking = false;
	}

	/// <summary>
	/// Loads the localized text and shows it either as a paged plot panel or as a new-mob panel,
	/// then pauses the game or hides the panel after showTime.
	/// </summary>
	public virtual IEnumerator ShowMessage(MessageData messageData)
	{
		// ammoText is the shared text style object, so its alignment and wrapping are set here and
		// restored by the code that changes them.
		ammoText.alignment = TextAnchor.MiddleCenter;
		messageData.text = MainSettingsController.registry.localization.GetLangString(messageData.indexInLang);
		string remainingText = messageData.text;
		// plotCase is read by OnGUI to choose the centred bottom layout and page-by-click
		// behaviour.
		plotCase = messageData.msgType == MsgType.Plot;
		showingMessageData = messageData;
		moveDownOnClick = false;
		// Clears pages left over from the previous message before new ones are written.
		messageStrings.length = 0;
		messagePart_i = 0;
		MsgType msgType = messageData.msgType;
		if (msgType == MsgType.Plot)
		{
			// Plot panels always take their layout from plotMessageData, whatever rects the caller
			// passed.
			showingMessageData.imageRect = plotMessageData.imageRect;
			showingMessageData.textRect = plotMessageData.textRect;
			showingMessageData.messageRect = plotMessageData.messageRect;
			// Page height limit in pixels: percentage of text area within a panel that is a
			// percentage of screen height, minus one line; for guiScale 1, textRect.height 80,
			// messageRect.height 25 and a screen 800 high this is 160 minus the line height.
			float partMaxHeight = guiScale * messageData.textRect.height * (messageData.messageRect.height * Screen.height / 100f) / 100f;
			partMaxHeight -= ammoText.CalcHeight(new GUIContent("aaa"), 500f);
			// Horizontal space left between the score block on the left and the gun block on the
			// right.
			float freeWidth = Screen.width - gunBlockGroupRect.width - scoresBackRect.width;
			float backgroundWidth = showingMessageData.messageRect.width * Screen.width / 100f;
			float textWidth;
			// When the panel would not fit in that gap, the text width is taken from the gap minus
			// 10 pixels, matching the width cap in OnGUI.
			if (!(backgroundWidth <= freeWidth))
			{
				textWidth = messageData.textRect.width * (freeWidth - 10f) / 100f;
			}
			else
			{
				textWidth = messageData.textRect.width * (messageData.messageRect.width * Screen.width / 100f) / 100f;
			}
			// A live help popup with priority below zero is removed and further help locked; any
			// other live help cancels this message entirely.
			if ((bool)MainSettingsController.registry.msc.currentActiveHelp && !(MainSettingsController.registry.playerScript.hitPoints <= 0))
			{
				MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.registry.msc.currentActiveHelp.name, " "), ((HelpScript)MainSettingsController.registry.msc.currentActiveHelp.GetComponent(typeof(HelpScript))).currentHelp.priority));
				if (((HelpScript)MainSettingsController.registry.msc.currentActiveHelp.GetComponent(typeof(HelpScript))).currentHelp.priority < 0)
				{
					UnityEngine.Object.Destroy(MainSettingsController.registry.msc.currentActiveHelp);
					MainSettingsController.registry.msc.currentActiveHelp = null;
					MainSettingsController.registry.msc.lockHelp = true;
				}
				else
				{
					yield break;
				}
			}
			MonoBehaviour.print("------------------");
			ammoText.wordWrap = true;
			int partIndex = 0;
			// Splits the text into pages word by word: each word keeps its trailing space and is
			// added while the wrapped height stays below the limit; a frame is yielded before and
			// after each page.
			while (remainingText != string.Empty)
			{
				yield return null;
				string part = string.Empty;
				float partHeight = 0f;
				while (partHeight < partMaxHeight)
				{
					string candidate = part;
					// Without another space the candidate equals the current page and the whole
					// remainder is appended below.
					if (remainingText.IndexOf(" ") >= 0)
					{
						candidate += remainingText.Substring(0, remainingText.IndexOf(" ") + 1);
					}
					float candidateHeight = ammoText.CalcHeight(new GUIContent(candidate), textWidth);
					if (!(candidateHeight < partMaxHeight))
					{
						break;
					}
					if (remainingText.IndexOf(" ") >= 0)
					{
						part += remainingText.Substring(0, remainingText.IndexOf(" ") + 1);
						remainingText = remainingText.Remove(0, remainingText.IndexOf(" ") + 1);
					}
					else
					{
						part += remainingText;
						remainingText = string.Empty;
					}
					partHeight = ammoText.CalcHeight(new GUIContent(part), textWidth);
					if (remainingText == string.Empty)
					{
						break;
					}
				}
				// A page followed by more text loses its final space and ends with "..." to show
				// it continues.
				if (remainingText != string.Empty)
				{
					if (part.LastIndexOf(" ") >= 0)
					{
						part = part.Remove(part.LastIndexOf(" "), 1);
					}
					part += "...";
				}
				messageStrings[partIndex] = part;
				yield return null;
				partIndex++;
			}
			ammoText.wordWrap = false;
			showMessage = true;
			// Centred panels start at 0.37 of their resting y and set moveDownOnClick; others
			// slide from 1.229508 to 1 in steps of 0.03, eight steps before the snap to 1.
			if (showingMessageData.centerOnAppear)
			{
				animationNY = 0.3700001f;
				moveDownOnClick = true;
			}
			else
			{
				StartCoroutine_Auto(moveYFromTo(1.229508f, 1f, 0.03f));
			}
		}
		else if (msgType == MsgType.NewMob)
		{
			showingMessageData.imageRect = newMobMessageData.imageRect;
			showingMessageData.textRect = newMobMessageData.textRect;
			showingMessageData.messageRect = newMobMessageData.messageRect;
			messageStrings[0] = messageData.text;
			showMessage = true;
			// Steps of 0.3 give 0.3, 0.6, 0.9, 1.2, then the value is pinned to 1, so the panel
			// drops in over four waits.
			animationNY = 0f;
			while (animationNY < 1f)
			{
				animationNY += 0.3f;
				yield return StartCoroutine(WaitForPauseSeconds(0.001f));
			}
			animationNY = 1f;
		}
		if (messageData.pauseOnEnable)
		{
			pauseScr.SetPause(true, false);
		}
		// Messages that do not pause hide themselves after showTime and re-enable shooting on the
		// active gun.
		if (!messageData.pauseOnEnable)
		{
			yield return new WaitForSeconds(showingMessageData.showTime);
			WeaponScript activeGunScript = inv.ActiveGun.GetComponent(typeof(WeaponScript)) as WeaponScript;
			activeGunScript.blockShoot = false;
			showMessage = false;
		}
	}

	/// <summary>
	/// Picks the hit-screen set matching the player's current HP and shows its screens at full set
	/// alpha, then makes sure one fade coroutine is running.
	/// </summary>
	public virtual void ShowHitScreen()
	{
		// Screens of the previously active set are hidden and their alpha reset before a new set
		// is chosen.
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(hitScreenSetActive, null))
		{
			foreach (HitScreen activeScreen in hitScreenSetActive.hitScreens)
			{
				activeScreen.show = true;
				activeScreen.textureGui.gameObject.active = false;
				float alpha = hitScreenSetActive.alpha;
				Color color = activeScreen.textureGui.color;
				color.a = alpha;
				activeScreen.textureGui.color = color;
			}
		}
		// The first set whose remainedHP is not above the current HP wins, so array order decides;
		// with thresholds 75, 50, 25 and 60 HP the 50 set is chosen. If none matches, the previous
		// set is shown again.
		foreach (HitScreenSet hitScreenSet in hitScreenSets)
		{
			if (!(hitScreenSet.remainedHP > PlayerScr.hitPoints))
			{
				hitScreenSetActive = hitScreenSet;
				break;
			}
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(hitScreenSetActive, null))
		{
			foreach (HitScreen hitScreen in hitScreenSetActive.hitScreens)
			{
				hitScreen.show = true;
				hitScreen.textureGui.gameObject.active = true;
				float alpha2 = hitScreenSetActive.alpha;
				Color color3 = hitScreen.textureGui.color;
				color3.a = alpha2;
				hitScreen.textureGui.color = color3;
			}
		}
		// A running fade is told to restart rather than starting a second coroutine on the same
		// screens.
		if (hideHitScreenIsWorking)
		{
			hideHitScreenReset = true;
		}
		showHitScreen = true;
		if (!hideHitScreenIsWorking)
		{
			StartCoroutine_Auto(HideHitScreen());
		}
	}

	/// <summary>
	/// Opens the modal window drawn by OnGUI; onOkFunction is called with no arguments when OK is
	/// pressed.
	/// </summary>
	public virtual void showQuestionWindow(string _questionWindowText, ICallable _onOkFunction, bool _setPauseOnQuestionWindow)
	{
		setPauseOnQuestionWindow = _setPauseOnQuestionWindow;
		questionWindowText = _questionWindowText;
		onOkFunction = _onOkFunction;
		_showQuestionWindow = true;
		// The pause taken here is released by closeQuestionWindow only if this flag was set.
		if (setPauseOnQuestionWindow)
		{
			pauseScr.setExternalPauseMode(true, true);
		}
	}

	/// <summary>
	/// widthInd and heigthInd are in units of Screen.width / 100 and stay in effect for later calls
	/// of the shorter overload.
	/// </summary>
	public virtual void showQuestionWindow(string _questionWindowText, ICallable _onOkFunction, bool _setPauseOnQuestionWindow, int widthInd, int heigthInd)
	{
		questionWindowDimentions = new Vector2(widthInd, heigthInd);
		showQuestionWindow(_questionWindowText, _onOkFunction, _setPauseOnQuestionWindow);
	}

	private void closeQuestionWindow()
	{
		if (setPauseOnQuestionWindow)
		{
			pauseScr.setExternalPauseMode(false, true);
		}
		_showQuestionWindow = false;
	}

	/// <summary>
	/// Steps animationNY from startY towards targetY by speed per wait, then pins it to targetY
	/// because the last step overshoots.
	/// </summary>
	private IEnumerator moveYFromTo(float startY, float targetY, float speed)
	{
		int sign = 1;
		if (!(startY <= targetY))
		{
			sign = -1;
		}
		animationNY = startY;
		if (sign == 1)
		{
			while (animationNY <= targetY)
			{
				animationNY += speed;
				yield return StartCoroutine(WaitForPauseSeconds(0.001f));
			}
		}
		else
		{
			while (animationNY >= targetY)
			{
				animationNY -= speed;
				yield return StartCoroutine(WaitForPauseSeconds(0.001f));
			}
		}
		animationNY = targetY;
	}

	/// <summary>
	/// Draws, in order, the store-score badge, the message panel with its hover handling, the HUD
	/// blocks and the question window; several parts temporarily change the shared ammoText style
	/// and put the old values back.
	/// </summary>
	public virtual void OnGUI()
	{
		ammoText.alignment = TextAnchor.MiddleCenter;
		if (showStoreScore)
		{
			// Badge area is the top-left quarter of the screen, offset by one percent; the icon is
			// a square of Screen.width / 20.
			GUI.BeginGroup(new Rect((float)(Screen.width / 100), (float)(Screen.height / 100), (float)(Screen.width / 2), (float)(Screen.height / 2)));
			int num = Screen.width / 20;
			GUI.DrawTexture(new Rect(0f, 0f, (float)num, (float)num), storeScoreIco);
			TextAnchor alignment = ammoText.alignment;
			ammoText.alignment = TextAnchor.MiddleLeft;
			GUI.Label(new Rect((float)num, 0f, 0f, (float)num), Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, PlayerScr.storeScore), ammoText);
			ammoText.alignment = alignment;
			GUI.EndGroup();
		}
		if (showMessage && !pauseScr.flShowPauseGUI)
		{
			// Integer percent units of the screen; panel rect percentages from the message data
			// are multiplied by these.
			int num2 = Screen.width / 100;
			int num3 = Screen.height / 100;
			messageRect.width = showingMessageData.messageRect.width * (float)num2;
			// Plot panels are capped to the gap between the score and gun blocks, centred in that
			// gap and placed on the bottom edge; for a 1280 screen with 200 and 300 wide blocks
			// and a 70 percent panel, 840 becomes 770 and x becomes 205.
			if (plotCase && !(messageRect.width <= (float)Screen.width - gunBlockGroupRect.width - scoresBackRect.width))
			{
				messageRect.width = (float)Screen.width - gunBlockGroupRect.width - scoresBackRect.width - 10f;
			}
			messageRect.height = showingMessageData.messageRect.height * (float)num3;
			if (plotCase)
			{
				// Keeps the game paused while a pausing plot message is on screen, in case the
				// pause was lifted elsewhere.
				if (!pauseScr.flActive && showingMessageData.pauseOnEnable)
				{
					pauseScr.SetPause(true, false);
				}
				messageRect.height = messageRect.height * guiScale;
				messageRect.x = scoresBackRect.width + ((float)Screen.width - gunBlockGroupRect.width - scoresBackRect.width) / 2f - messageRect.width / 2f;
				messageRect.y = (float)Screen.height - messageRect.height;
			}
			else
			{
				messageRect.x = showingMessageData.messageRect.x * (float)num2;
				messageRect.y = showingMessageData.messageRect.y * (float)num3;
			}
			buttonStyle.fontSize = ammoText.fontSize;
			// Applies the slide animation by scaling y, so 1.23 draws the panel below its resting
			// place.
			messageRect.y = messageRect.y * animationNY;
			GUI.BeginGroup(messageRect);
			TextAnchor alignment2 = ammoText.alignment;
			ammoText.alignment = TextAnchor.MiddleLeft;
			ammoText.wordWrap = true;
			// The whole plot panel is an invisible button; each click moves to the next page, and
			// after the last page the message closes, pause is lifted, shooting is unblocked and
			// the game crosshair is restored.
			if (plotCase && GUI.Button(new Rect(0f, 0f, messageRect.width, messageRect.height), string.Empty, messageButtonStyle))
			{
				messagePart_i++;
				if (messagePart_i >= messageStrings.length)
				{
					showMessage = false;
					messagePart_i = 0;
					if (showingMessageData.pauseOnEnable)
					{
						pauseScr.SetPause(false, false);
					}
					WeaponScript weaponScript = inv.ActiveGun.GetComponent(typeof(WeaponScript)) as WeaponScript;
					Crosshair crosshair = GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair)) as Crosshair;
					PlayerScript playerScript = GameObject.FindWithTag("Player").GetComponent("PlayerScript") as PlayerScript;
					weaponScript.blockShoot = false;
					playerScript.scrollLock = true;
					crosshair.crosshairTexture = crosshair.crosshairGameTexture;
				}
			}
			float num4 = messageRect.width / 100f;
			float num5 = messageRect.height / 100f;
			// Image x and width are percentages of the panel width, while y uses the screen-height
			// percent unit; only the first image is drawn.
			GUI.DrawTexture(new Rect(showingMessageData.imageRect.x * num4, showingMessageData.imageRect.y * (float)num3, showingMessageData.imageRect.width * num4, showingMessageData.imageRect.height * num5), showingMessageData.images[0], ScaleMode.ScaleToFit);
			Rect position = new Rect(showingMessageData.textRect.x * num4, showingMessageData.textRect.y * num5, showingMessageData.textRect.width * num4, showingMessageData.textRect.height * num5);
			GUI.Label(position, (string)messageStrings[messagePart_i], ammoText);
			ammoText.wordWrap = false;
			ammoText.alignment = alignment2;
			// Continue button asks for 10 percent of panel width and 30 percent of its height at
			// the bottom-right corner, and ceilingRect grows it left and up to fit the label; its
			// click result is not used.
			float num6 = 10f * num4;
			float num7 = 30f * num5;
			string langString = MainSettingsController.registry.localization.GetLangString(325);
			Rect rect = new Rect(messageRect.width - num6, messageRect.height - num7, num6, num7);
			rect = ceilingRect(rect, langString, continueButtonStyle);
			GUI.Button(rect, langString, continueButtonStyle);
			GUI.EndGroup();
			// Non-plot panels get a separate close button just below the panel's right edge.
			if (!plotCase)
			{
				float num8 = (float)(Screen.width / 16);
				float num9 = (float)(Screen.height / 20);
				if (GUI.Button(new Rect(messageRect.x + messageRect.width - num8, messageRect.y + messageRect.height + num9 + (float)(Screen.height / 80), num8, num9), MainSettingsController.registry.localization.GetLangString(23), buttonStyle))
				{
					if (showingMessageData.pauseOnEnable)
					{
						pauseScr.SetPause(false, false);
					}
					showMessage = false;
				}
			}
			// Mouse position is flipped to GUI coordinates, which start at the top-left while
			// Input starts at the bottom-left.
			Vector2 vector = Input.mousePosition;
			vector.y = (float)Screen.height - Input.mousePosition.y;
			bool flag = messageRect.Contains(vector);
			PlayerScript playerScript2 = MainSettingsController.registry.playerScript;
			if (flag && (bool)playerScript2)
			{
				playerScript2.scrollLock = true;
			}
			else if ((bool)playerScript2)
			{
				playerScript2.scrollLock = false;
			}
			// Entering the panel blocks shooting and shows the GUI crosshair; leaving undoes both,
			// only on a change of hover state.
			if (lastCursorContainingBTN != flag)
			{
				WeaponScript weaponScript2 = inv.ActiveGun.GetComponent(typeof(WeaponScript)) as WeaponScript;
				Crosshair crosshair2 = GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair)) as Crosshair;
				if (flag)
				{
					if (!weaponScript2.blockShoot)
					{
						weaponScript2.blockShoot = true;
					}
					if ((UnityEngine.Object)crosshair2.crosshairTexture == crosshair2.crosshairGameTexture)
					{
						crosshair2.crosshairTexture = crosshair2.crosshairGUITexture;
					}
				}
				else
				{
					if (weaponScript2.blockShoot)
					{
						weaponScript2.blockShoot = false;
					}
					if ((UnityEngine.Object)crosshair2.crosshairTexture != crosshair2.crosshairGameTexture)
					{
						crosshair2.crosshairTexture = crosshair2.crosshairGameTexture;
					}
				}
			}
			lastCursorContainingBTN = flag;
		}
		if (showGUI)
		{
			GUI.DrawTexture(scoresBackRect, scoresBG, ScaleMode.StretchToFill, true);
			GUI.DrawTexture(scoresIcoRect, soulIcoTex, ScaleMode.StretchToFill, true, 0f);
			GUI.Label(scoresLabelRect, scoresCount, scoresText);
			GUI.DrawTexture(hpBGRect, HPBGTexture, ScaleMode.StretchToFill, true);
			GUI.BeginGroup(hpGrpupRect);
			// The group is as wide as the current HP share, so it clips the full-width HP texture
			// to the player's HP fraction.
			GUI.DrawTexture(hpTextureRect, HPTexture[HPTextureNumber], ScaleMode.StretchToFill, true);
			GUI.EndGroup();
			// The "2x" mark sits above the HP background, shifted up by secondLifeTextWidth.
			if (PlayerScr.secondLife)
			{
				Rect rect2 = hpBGRect;
				rect2.y -= secondLifeTextWidth;
				TextAnchor alignment3 = scoresText.alignment;
				scoresText.alignment = TextAnchor.UpperLeft;
				GUI.Label(rect2, "2x", scoresText);
				scoresText.alignment = alignment3;
			}
			GUI.DrawTexture(gunBlockGroupRect, gunBG);
			// Icon and ammo counter are only drawn for guns with an icon; ResetGun clears it for
			// the first gun slot.
			if ((bool)gunIconTexture)
			{
				GUI.BeginGroup(gunBlockGroupRect);
				GUI.DrawTexture(gunIcoRect, gunIconTexture, ScaleMode.ScaleAndCrop);
				GUI.DrawTexture(gunGroupRect, gunBG);
				GUI.Label(gunCounterRect, ammoCounterText, ammoText);
				GUI.EndGroup();
			}
			GUI.DrawTexture(gunBlockGroupRect, gunFG);
			if (drawLowHp)
			{
				// Every low-HP texture is stretched over the full screen, drawn in array order.
				int num10 = 0;
				while (num10 < lowHpTex.Length)
				{
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), lowHpTex[num10], ScaleMode.StretchToFill, true, 0f);
					num10++;
				}
			}
		}
		if (_showQuestionWindow)
		{
			// Three full-screen boxes are stacked to darken the scene behind the window.
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty);
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty);
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty);
			Vector2 vector2 = new Vector2((float)(Screen.width / 100) * questionWindowDimentions.x, (float)(Screen.width / 100) * questionWindowDimentions.y);
			// The group is three window-heights tall so the buttons placed below the background
			// stay inside it.
			Rect position2 = new Rect((float)(Screen.width / 2) - vector2.x / 2f, (float)(Screen.height / 2) - vector2.y / 2f, vector2.x, vector2.y * 3f);
			GUI.BeginGroup(position2);
			GUI.DrawTexture(new Rect(0f, 0f, vector2.x, vector2.y), MainSettingsController.registry.assetBase.bg);
			float num11 = vector2.x / 10f;
			DrawLabel(new Rect(num11, num11, vector2.x - num11 * 2f, vector2.y), questionWindowText, scoresText, TextAnchor.UpperCenter, true);
			// OK sits left of the window centre and cancel right of it, both one margin below the
			// background; cancel is clipped to OK's height.
			Rect buttonRect = getButtonRect(new Vector2(vector2.x / 2f - num11 * 0.5f, vector2.y + num11), 0, MainSettingsController.registry.localization.GetLangString(287), buttonStyle);
			if (GUI.Button(buttonRect, MainSettingsController.registry.localization.GetLangString(287), MainSettingsController.registry.assetBase.buttonStyle))
			{
				onOkFunction.Call(new object[0]);
				closeQuestionWindow();
			}
			Rect buttonRect2 = getButtonRect(new Vector2(vector2.x / 2f + num11 * 0.5f, vector2.y + num11), 3, MainSettingsController.registry.localization.GetLangString(286), buttonStyle);
			if (!(buttonRect2.height <= buttonRect.height))
			{
				buttonRect2.height = buttonRect.height;
			}
			if (GUI.Button(buttonRect2, MainSettingsController.registry.localization.GetLangString(286), MainSettingsController.registry.assetBase.buttonStyle))
			{
				closeQuestionWindow();
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Waits in real time, checking only every third frame, so even a 0.001 s wait lasts three
	/// frames and paused games still advance.
	/// </summary>
	public virtual IEnumerator WaitForPauseSeconds(float waitTime)
	{
		float startTime = Time.realtimeSinceStartup;
		while (!(Time.realtimeSinceStartup >= startTime + waitTime))
		{
			yield return null;
			yield return null;
			yield return null;
		}
	}

	/// <summary>
	/// Draws the texture at the given position and size with ScaleAndCrop; must be called during
	/// OnGUI.
	/// </summary>
	public virtual void ResetLvlBar(Texture texture, float coeff, float barWidth, float posX, float posY, float height)
	{
		GUI.DrawTexture(new Rect(posX, posY, barWidth, height), texture, ScaleMode.ScaleAndCrop, true, 0f);
	}

	/// <summary>
	/// Recomputes only the HP group rect from current HP; for a 1280 wide screen at guiScale 0.8745
	/// the full bar is about 270 pixels, so half HP gives about 135.
	/// </summary>
	public virtual void ResetHP()
	{
		if ((bool)PlayerScr)
		{
			HPTexWidth = (float)Screen.width / 4.149874f * guiScale * PlayerScr.hitPoints / PlayerScr.MaxHP;
			hpGrpupRect = new Rect((float)Screen.width / 780.9215f + (float)Screen.width - (float)Screen.width / 4.168375f * guiScale, (float)Screen.height - (float)Screen.height / 9.120552f * guiScale - HPTexY + (float)(Screen.height / 270) * guiScale, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(HPTexWidth), Screen.height);
		}
	}

	/// <summary>
	/// The first gun slot clears the icon and counter; any other gun is cached in gun, which
	/// ShootingReset reads.
	/// </summary>
	public virtual void ResetGun()
	{
		AGun = inv.ActiveGun;
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(inv.ActiveGun, inv.Guns[0]))
		{
			ammoCounterText = string.Empty;
			gunIconTexture = null;
		}
		else
		{
			gun = AGun.gameObject.GetComponent(typeof(WeaponScript)) as WeaponScript;
			ShootingReset();
			gunIconTexture = gun.icon;
		}
	}

	/// <summary>
	/// Depends on gun having been set by ResetGun for the current active gun.
	/// </summary>
	public virtual void ShootingReset()
	{
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(inv.ActiveGun, inv.Guns[0]))
		{
			int ammoType = gun.AmmoType;
			if (inv.ActiveGunIndex != 20)
			{
				ammoCounterText = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, gun.bulletsInClip), "/ "), inv.Ammo[ammoType]);
				return;
			}
			ammoCounterText = string.Empty;
			inInventoryAmmoText = string.Empty;
		}
	}

	public virtual void ResetScore()
	{
		scoresCount = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, PlayerScr.score);
	}

	/// <summary>
	/// Rebuilds all HUD text and the HP width from the cached player and inventory references.
	/// </summary>
	public virtual void ResetGUI()
	{
		ResetScore();
		ResetGun();
		ResetHP();
		ShootingReset();
	}

	public virtual void Message(string text)
	{
	}

	/// <summary>
	/// Chooses guiScale and the shared font size from the resolution, then points ammoText and
	/// scoresText at the controller's text style and restyles all registered styles.
	/// </summary>
	public virtual void SetGUIScale()
	{
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		GameObject gameObject = GameObject.Find("Technical/MainSettingsController");
		MainSettingsController mainSettingsController = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		guiScale = 0.6845295f;
		mainSettingsController.textStyle.fontSize = 20;
		// Checks run from wide to narrow and later ones overwrite earlier ones; 1280x1024 ends at
		// 0.9445, 1280x720 at 0.8745 and 1024x768 at 1.0545.
		if (Screen.width <= 1680)
		{
			guiScale = 0.7745295f;
		}
		if (Screen.width <= 1400)
		{
			guiScale = 0.8645294f;
		}
		if (Screen.width <= 1152)
		{
			guiScale = 0.9245293f;
			mainSettingsController.textStyle.fontSize = 16;
		}
		if (Screen.width <= 1280 && Screen.height == 1024)
		{
			guiScale = 0.9445293f;
		}
		else if (Screen.width <= 1280)
		{
			guiScale = 0.8745294f;
		}
		// Repeats the 1152 value because the 1280 branch above overwrote it for widths up to 1152.
		if (Screen.width <= 1152)
		{
			guiScale = 0.9245293f;
		}
		if (Screen.width <= 1024)
		{
			guiScale = 1.054529f;
		}
		if (Screen.width <= 800)
		{
			guiScale = 1.114529f;
			mainSettingsController.textStyle.fontSize = 13;
		}
		if (Screen.width <= 720)
		{
			guiScale = 1.184529f;
			mainSettingsController.textStyle.fontSize = 12;
		}
		if (Screen.width <= 640)
		{
			mainSettingsController.textStyle.fontSize = 11;
		}
		// ammoText and scoresText now share one style object with the settings controller, so
		// changes through either affect both.
		ammoText = mainSettingsController.textStyle;
		buttonStyle.font = ammoText.font;
		scoresText = mainSettingsController.textStyle;
		Vector2 vector = scoresText.CalcSize(new GUIContent("2x"));
		secondLifeTextWidth = vector.x + (float)(Screen.width / 200);
		MainSettingsController.registry.guiScale = guiScale;
		MainSettingsController.registry.assetBase.buttonStyle.font = mainSettingsController.textStyle.font;
		float num = mainSettingsController.textStyle.fontSize;
		MainSettingsController.registry.assetBase.buttonStyle.fontSize = (int)num;
		Vector2 vector2 = MainSettingsController.registry.assetBase.buttonStyle.CalcSize(new GUIContent("A"));
		// Shifts button text up and left by a small fraction of the width of "A" at the new font
		// size.
		MainSettingsController.registry.assetBase.buttonStyle.contentOffset = new Vector2(vector2.x * -0.05f, vector2.x * -0.1f);
		foreach (DictionaryEntry entry in stylesHash)
		{
			setStyle((GUIStyle)entry.Key);
		}
	}

	/// <summary>
	/// Waits two frames before building the layout; every rect is a fraction of screen width or
	/// height scaled by guiScale and anchored to the bottom edge.
	/// </summary>
	public virtual IEnumerator ResetGUIRezolution()
	{
		yield return null;
		yield return null;
		SetGUIScale();
		HPTexWidth = (float)Screen.width / 4.149874f * guiScale * PlayerScr.hitPoints / PlayerScr.MaxHP;
		HPTexY = (float)Screen.height / 368.1313f * (float)hpTextureYInd;
		HPTexHeight = (float)Screen.height * hpTextureHeight;
		gunCounterRect = new Rect(0f, 0f, (float)Screen.width / 8.346158f * guiScale, (float)Screen.height / 11.15551f * guiScale);
		gunIcoRect = new Rect((float)Screen.width / 7.1f * guiScale, Screen.height / 68, (float)(Screen.width / 11) * guiScale, (float)Screen.height / 15.5f * guiScale);
		gunBlockGroupRect = new Rect((float)Screen.width - (float)Screen.width / 4.170271f * guiScale, (float)Screen.height - (float)(Screen.height / 11) * guiScale, (float)Screen.width / 9.178692f * 2.2f * guiScale, (float)(Screen.height / 11) * guiScale);
		scoresBackRect = new Rect(-1.715487f, (float)Screen.height - (float)Screen.height / 11.04f * guiScale, (float)Screen.width / 6.37678f * guiScale, (float)Screen.height / 11.08504f * guiScale);
		scoresIcoRect = new Rect((float)Screen.width / 145.8021f * guiScale, (float)Screen.height - (float)Screen.height / 12.32f * guiScale, (float)Screen.width / 24.68586f * guiScale, (float)Screen.height / 13.77441f * guiScale);
		scoresLabelRect = new Rect((float)Screen.width / 24.19783f * guiScale, (float)Screen.height - (float)Screen.height / 22.48f * guiScale, (float)Screen.width / 10.37572f * guiScale, (float)Screen.height / 601.5849f * guiScale);
		hpGrpupRect = new Rect((float)Screen.width / 780.9215f + (float)Screen.width - (float)Screen.width / 4.168375f * guiScale, (float)Screen.height - (float)Screen.height / 9.120552f * guiScale - HPTexY + (float)(Screen.height / 270) * guiScale, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(HPTexWidth), Screen.height);
		hpTextureRect = new Rect(0f, 0f, (float)Screen.width / 4.149874f * guiScale - (float)Screen.width / 283.5102f, (Screen.height / 34.83917f + HPTexHeight - (float)(Screen.height / 351)) * guiScale);
		hpBGRect = new Rect((float)Screen.width - (float)Screen.width / 4.168375f * guiScale, (float)Screen.height - (float)Screen.height / 9.295359f * guiScale - HPTexY, (float)Screen.width / 4.149874f * guiScale, (Screen.height / 34.83917f + HPTexHeight) * guiScale);
		foreach (HitScreenSet hitScreenSet in hitScreenSets)
		{
			HitScreen[] array = hitScreenSet.hitScreens;
			foreach (HitScreen hitScreen in array)
			{
				// Hit screens are re-centred for the current resolution with a zero-size inset.
				hitScreen.textureGui.pixelInset = new Rect((float)Screen.width / 2f, (float)Screen.height / 2f, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// Hiding the GUI also hides the tower store; showing it restores the store's last visible
	/// state.
	/// </summary>
	public virtual void ToggleShowGUI(bool value)
	{
		showGUI = value;
		TowerStore towerStore = (TowerStore)GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));
		if (value)
		{
			towerStore.showStore = towerStore.lastShowStore;
		}
		else
		{
			towerStore.showStore = value;
		}
		PlayerScript playerScript = GameObject.FindWithTag("Player").GetComponent("PlayerScript") as PlayerScript;
		playerScript.showGUI = value;
	}

	/// <summary>
	/// Animates the player's store score towards the current value plus addingScore and optionally
	/// shows the badge for three seconds after it finishes.
	/// </summary>
	public virtual IEnumerator SmoothScoreIncrease(float addingScore, bool showIdleSSPlace)
	{
		PlayerScript playerScr = (PlayerScript)GameObject.FindWithTag("Player").gameObject.GetComponent(typeof(PlayerScript));
		if (!increasingScores)
		{
			targetScore = playerScr.storeScore + addingScore;
			if (showIdleSSPlace)
			{
				showStoreScore = true;
			}
			increasingScores = true;
			while (Mathf.Sign(addingScore) * (float)playerScr.storeScore < targetScore)
			{
				// Each step adds a tenth of the original amount (at least 1), so a gain of 50 takes
				// about ten steps of 5 every 0.05 s of real time. For negative amounts the check
				// below ends the loop after the first step.
				playerScr.storeScore = (int)((float)playerScr.storeScore + Mathf.Sign(addingScore) * Mathf.Max(1f, Mathf.Abs(addingScore) / 10f));
				yield return StartCoroutine(WaitForPauseSeconds(0.05f));
				if (!((float)playerScr.storeScore < targetScore))
				{
					playerScr.storeScore = (int)targetScore;
					break;
				}
			}
			targetScore = 0f;
			increasingScores = false;
			// The badge is not hidden while timeScale is 0, and a new increase during the 3 s wait
			// keeps it visible.
			if (Time.timeScale != 0f)
			{
				if (showIdleSSPlace)
				{
					yield return StartCoroutine(WaitForPauseSeconds(3f));
					if (!increasingScores)
					{
						showStoreScore = false;
					}
				}
			}
		}
		else
		{
			// A run is already in progress, so only its target moves; its step size stays the one
			// from the first amount.
			targetScore += addingScore;
		}
	}

	/// <summary>
	/// A negative alignment value keeps the style's own alignment; any other value is applied for
	/// this one label and then restored.
	/// </summary>
	public static void DrawLabel(Rect rect, string text, GUIStyle txtStyle, TextAnchor alignment)
	{
		TextAnchor alignment2 = txtStyle.alignment;
		if ((int)alignment >= 0)
		{
			txtStyle.alignment = alignment;
		}
		GUI.Label(rect, text, txtStyle);
		if ((int)alignment >= 0)
		{
			txtStyle.alignment = alignment2;
		}
	}

	/// <summary>
	/// Font size is scaled and truncated for one label, for example 20 times 1.5 gives 30, then
	/// restored.
	/// </summary>
	public static void DrawLabel(Rect rect, string text, GUIStyle txtStyle, TextAnchor alignment, float fontSizeCoeff)
	{
		TextAnchor alignment2 = txtStyle.alignment;
		int fontSize = txtStyle.fontSize;
		txtStyle.fontSize = (int)((float)txtStyle.fontSize * fontSizeCoeff);
		if ((int)alignment >= 0)
		{
			txtStyle.alignment = alignment;
		}
		GUI.Label(rect, text, txtStyle);
		txtStyle.fontSize = fontSize;
		if ((int)alignment >= 0)
		{
			txtStyle.alignment = alignment2;
		}
	}

	/// <summary>
	/// Passing true forces wrapping for this label; false leaves the style's setting, which is
	/// restored afterwards in both cases.
	/// </summary>
	public static void DrawLabel(Rect rect, string text, GUIStyle txtStyle, TextAnchor alignment, bool wordWrap)
	{
		bool wordWrap2 = txtStyle.wordWrap;
		TextAnchor alignment2 = txtStyle.alignment;
		if ((int)alignment >= 0)
		{
			txtStyle.alignment = alignment;
		}
		if (wordWrap)
		{
			txtStyle.wordWrap = true;
		}
		GUI.Label(rect, text, txtStyle);
		if ((int)alignment >= 0)
		{
			txtStyle.alignment = alignment2;
		}
		txtStyle.wordWrap = wordWrap2;
	}

	/// <summary>
	/// Grows the rect to the text size plus 10 pixels, moving x and y back so the right and bottom
	/// edges stay fixed; (100, 50, 40, 20) with a 60x18 text becomes (70, 42, 70, 28).
	/// </summary>
	public static Rect ceilingRect(Rect rect, string text, GUIStyle style)
	{
		Rect result = rect;
		float num = 10f;
		Vector2 vector = style.CalcSize(new GUIContent(text));
		vector.x += num;
		vector.y += num;
		Vector2 vector2 = default(Vector2);
		if (!(rect.width > vector.x))
		{
			result.width = vector.x;
			vector2.x = vector.x - rect.width;
			result.x -= vector2.x;
		}
		if (!(rect.height > vector.y))
		{
			result.height = vector.y;
			vector2.y = vector.y - rect.height;
			result.y -= vector2.y;
		}
		return result;
	}

	/// <summary>
	/// Sizes the button to the text plus half its height, no smaller than 7 percent by 2 percent of
	/// the given screen width; "right" starts the rect at startPoint, any other value ends it
	/// there.
	/// </summary>
	public static Rect getButtonRect(Vector2 startPoint, string text, GUIStyle style, int screenWidth, object screenHeight, string alignment)
	{
		float num = screenWidth / 100 * 7;
		float num2 = screenWidth / 100 * 2;
		Rect result = default(Rect);
		Vector2 vector = style.CalcSize(new GUIContent(text));
		float num3 = vector.y / 2f;
		vector.x += num3;
		if (!(vector.x >= num))
		{
			vector.x = num;
		}
		vector.y += num3;
		if (!(vector.y >= num2))
		{
			vector.y = num2;
		}
		if (alignment == "right")
		{
			result.x = startPoint.x;
		}
		else
		{
			result.x = startPoint.x - vector.x;
		}
		result.y = startPoint.y;
		result.width = vector.x;
		result.height = vector.y;
		return result;
	}

	/// <summary>
	/// Same sizing from the static screenWidth; quarter 0 places the rect left of and below the
	/// point, 1 left and above, 2 right and above, 3 right and below, and any other value leaves it
	/// at the origin. For screenWidth 1280 the minimum is 84 by 24.
	/// </summary>
	public static Rect getButtonRect(Vector2 startPoint, int startPointAlignmentQuarter, string text, GUIStyle style)
	{
		float num = screenWidth / 100 * 7;
		float num2 = screenWidth / 100 * 2;
		Rect result = default(Rect);
		Vector2 vector = style.CalcSize(new GUIContent(text));
		float num3 = vector.y / 2f;
		vector.x += num3;
		if (!(vector.x >= num))
		{
			vector.x = num;
		}
		vector.y += num3;
		if (!(vector.y >= num2))
		{
			vector.y = num2;
		}
		int num4 = startPointAlignmentQuarter;
		if (num4 == 0)
		{
			result.x = startPoint.x - vector.x;
			result.y = startPoint.y;
		}
		else if (num4 == 1)
		{
			result.x = startPoint.x - vector.x;
			result.y = startPoint.y - vector.y;
		}
		else if (num4 == 2)
		{
			result.x = startPoint.x;
			result.y = startPoint.y - vector.y;
		}
		else if (num4 == 3)
		{
			result.x = startPoint.x;
			result.y = startPoint.y;
		}
		result.width = vector.x;
		result.height = vector.y;
		return result;
	}

	/// <summary>
	/// Returns true in the OnGUI pass where the button is clicked.
	/// </summary>
	public static bool DrawButton(Vector2 startPoint, int startPointAlignmentQuarter, string text, GUIStyle style)
	{
		return GUI.Button(getButtonRect(startPoint, startPointAlignmentQuarter, text, style), text, style);
	}

	/// <summary>
	/// Copies font, size and text colours from the controller's text style and registers the style
	/// so SetGUIScale restyles it after every rescale.
	/// </summary>
	public static void setStyle(GUIStyle style)
	{
		style.font = MainSettingsController.registry.msc.textStyle.font;
		style.fontSize = MainSettingsController.registry.msc.textStyle.fontSize;
		style.normal.textColor = MainSettingsController.registry.msc.textStyle.normal.textColor;
		style.hover.textColor = MainSettingsController.registry.msc.textStyle.hover.textColor;
		style.active.textColor = MainSettingsController.registry.msc.textStyle.active.textColor;
		if (!stylesHash.Contains(style))
		{
			stylesHash[style] = 1;
		}
	}

	/// <summary>
	/// Adds a shift of screenHeight / 100 times (-0.5, -0.272) to the style's content offset, for
	/// example (-4, -2.176) at 800; the same style object is changed and returned, so repeated
	/// calls add up.
	/// </summary>
	public static GUIStyle correctStyle(GUIStyle style, int screenWidth, object screenHeight)
	{
		GUIStyle result = style;
		Vector2 vector = new Vector2(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", screenHeight, (object)100), (object)-0.5f)), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", screenHeight, (object)100), (object)-0.272f)));
		result.contentOffset += vector;
		return result;
	}

	/// <summary>
	/// Caches the player transform and its PlayerScript and InventoryScript, which ResetGUI,
	/// ShowHitScreen and OnGUI read.
	/// </summary>
	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player").transform;
		PlayerScr = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));
		inv = (InventoryScript)player.gameObject.GetComponent(typeof(InventoryScript));
	}
}
