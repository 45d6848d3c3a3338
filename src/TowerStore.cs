/*
 * Runs a slide-in tower shop panel: OnGUI draws one button per tower prefab, a click spawns a
 * ghost copy that follows the mouse until a click places a real copy, and hovering a built tower
 * offers a "sell" button. Awake finds the settings controller, player, inventory, aim and
 * crosshair objects by name or tag and caches each prefab's TowerScript. ResetResolutionSets sizes
 * the panel a few frames later. EnableStore sets the slide-in or slide-out flags, which SwypeStore
 * acts on, and toggles editor mode on nearby towers. Placement state is shared through
 * settingTowerMode, ActiveTower and standingTowerWeight, and LateUpdate supplies the buildPosition
 * that Update applies to the ghost. Per-tower availability is recomputed from score and the weight
 * budget whenever the store is enabled or a tower is placed.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class TowerStore : MonoBehaviour
{
	/// <summary>
	/// Tower prefabs in button order; the same index selects the entry in TowerScripts and
	/// towersAvailablinace.
	/// </summary>
	public GameObject[] towers;
	public GUIStyle ButtonIIIStyle;
	public GUIStyle ButtonTowerStyle;
	public GUIStyle ButtonPerkStoreStyle;
	/// <summary>
	/// Slide speed in pixels per second, applied by SwypeStore.
	/// </summary>
	public int swypeSpeed;
	public Texture2D GlassTex;
	public Texture2D placingWeightTex;
	public Texture2D currentWeightTex;
	public Texture2D fullWeightTex;
	/// <summary>
	/// Refund divisor: a tower with scoreCost 100 and divisor 5 sells for 20.
	/// </summary>
	public float sellTowerDevider;
	public Array TowerLists;
	public Array etcTowers = new Array();
	/// <summary>
	/// TowerScript of each prefab, filled by ResetTowers; its scoreCost, weight and icon are read
	/// through late-bound property access.
	/// </summary>
	private Array TowerScripts;
	/// <summary>
	/// Objects tagged Environment, found once in Awake; they are active only while a tower is being
	/// placed.
	/// </summary>
	private GameObject[] LockColliders;
	/// <summary>
	/// When false, Update and OnGUI skip all store logic.
	/// </summary>
	private bool towerGPType;
	private float scale;
	public float menuWidth;
	public float menuHeight;
	private float BGWeightTexWidth;
	private float buttonSideLength;
	/// <summary>
	/// X position the panel slides in to; 0 keeps it flush with the left edge.
	/// </summary>
	private int storeMaxXScreenPos;
	public GameObject standTowerCurrentObjective;
	private int step;
	private float currentWeightTexWidth;
	private float placingWeightTexWidth;
	/// <summary>
	/// Weight of the tower being previewed; the bar draws it on top of the current weight.
	/// </summary>
	private float standingTowerWeight;
	private int activeTowerListIndex;
	public Transform ActiveTower;
	/// <summary>
	/// Cost captured by TakeTower and charged by PlaceTower on each placement.
	/// </summary>
	private int activeTowerCost;
	/// <summary>
	/// Tooltip seen on the last repaint; "ButtonOn" is the tooltip of the panel group, so it marks
	/// the pointer being over the panel.
	/// </summary>
	private string lastTooltip;
	private float listFeedmackX;
	
	/// <summary>
	/// Distance in pixels from the bottom of the screen to the bottom of the panel.
	/// </summary>
	public int menuPosY;
	/// <summary>
	/// Left edge of the panel; negative while hidden or sliding.
	/// </summary>
	public int menuPosX;
	
	private AudioSource towerAS;
	/// <summary>
	/// Time the weight bar was last shown; OnGUI hides it two seconds later unless a tower is being
	/// placed.
	/// </summary>
	private float weightBarSummonTime;
	
	/// <summary>
	/// showStore value that Escape restores when it cancels a placement.
	/// </summary>
	public bool lastShowStore;
	public bool pause;
	public bool settingTowerMode;
	public bool perkStoreMode;
	public bool showFullWeightTex;
	public bool showStore;
	
	private bool menuHover;
	/// <summary>
	/// Request to slide out; SwypeStore clears it once the panel is off screen.
	/// </summary>
	public bool storeOff;
	/// <summary>
	/// Request to slide in, handled by SwypeStore on each GUI call.
	/// </summary>
	public bool storeOn;
	
	private bool anyButtonPressed;
	public bool buttonHover;
	/// <summary>
	/// Set when placement ends so that the weapon is unblocked only on the following mouse-up,
	/// which stops the ending click from also firing.
	/// </summary>
	private bool enableWeaponOnMouseUp;
	private bool showWeightBar;
	public object crosshair_Scr;
	public Localization localization;
	[HideInInspector]
	public string currentLang;
	
	private object GUI_Scr;
	private GameObject gunAim;
	private MainSettingsController msScr;
	private GameObject player;
	private object playerScr;
	private InventoryScript inv;
	/// <summary>
	/// PlaceTowerChecker on the ghost; while its lock property is true, a left click does not
	/// place.
	/// </summary>
	private object actTwrCheckScr;
	private object actTwrWeaponScr;
	public GameObject perksStore;
	public GUIStyle X_buttonStyle;
	/// <summary>
	/// Prefab index that PlaceTower instantiates.
	/// </summary>
	private int placingTowerPrefabInd;
	/// <summary>
	/// One bool per tower; false greys out its button. ResetTowersAvialabliance writes the entries
	/// by index.
	/// </summary>
	public Array towersAvailablinace;
	/// <summary>
	/// World point under the mouse, written by LateUpdate's raycast.
	/// </summary>
	private Vector3 buildPosition;
	private Ray ray;
	private RaycastHit hit;
	private DrawCrossAim dca;
	/// <summary>
	/// Copied from DrawCrossAim so the build raycast hits the same layers as the aim.
	/// </summary>
	private LayerMask layerMask;
	public GUIStyle onSellHoverButton;
	public bool storeEnabled;
	private float spaceBetweenIcons;
	private Transform camTransform;
	private GameObject currentHitObj;
	private GameObject lastHoverTower;
	private GameObject hoverTower;
	/// <summary>
	/// Width and height passed, cast to int, to the sell confirmation window.
	/// </summary>
	public Vector2 questionWindowDimentions;
	/// <summary>
	/// Sell button size in hundredths of screen width: at width 1920, 1920/100 gives 19 in integer
	/// division, so 10 gives 190 pixels.
	/// </summary>
	public Vector2 sellButtonBox;
	/// <summary>
	/// Tower chosen for sale; sellTower reads it when the confirmation callback runs.
	/// </summary>
	private GameObject clickedHoverTower;
	
	/// <summary>
	/// Field defaults; serialized inspector values replace the public ones after construction.
	/// </summary>
	public TowerStore()
	{
		sellTowerDevider = 5f;
		TowerLists = new Array();
		TowerScripts = new Array();
		towerGPType = true;
		scale = 1f;
		buttonSideLength = 70f;
		lastTooltip = " ";
		showStore = true;
		currentLang = string.Empty;
		towersAvailablinace = new Array(new object[] { typeof(bool) });
		questionWindowDimentions = new Vector2(20f, 20f);
		sellButtonBox = new Vector2(10f, 10f);
	}
	
	/// <summary>
	/// Resolves scene objects by name and tag, so MainSettingsController, GUI, XHair and the Player
	/// and GunAim tags must exist when this awakes. It also registers this object as
	/// msScr.towerStore.
	/// </summary>
	public virtual void Awake()
	{
		GameObject gameObject = GameObject.Find("MainSettingsController");
		msScr = (gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController);
		GUI_Scr =
			(GameObject.Find("GUI")
				.GetComponent(typeof(GUIScript)) as GUIScript);
		GPTypeController gPTypeController = (msScr.GameplayTypeController
			.GetComponent(typeof(GPTypeController)) as GPTypeController);
		msScr.towerStore = base.gameObject;
		player = GameObject.FindWithTag("Player");
		playerScr = (player.GetComponent(typeof(PlayerScript)) as PlayerScript);
		inv = (player.GetComponent(typeof(InventoryScript)) as InventoryScript);
		gunAim = GameObject.FindWithTag("GunAim");
		dca = (gunAim.GetComponent(typeof(DrawCrossAim)) as DrawCrossAim);
		crosshair_Scr =
			(GameObject.Find("XHair")
				.GetComponent(typeof(Crosshair)) as Crosshair);
		buildPosition = gunAim.transform.position;
		layerMask = dca.layerMask;
		storeMaxXScreenPos = 0;
		listFeedmackX = 0f;
		showStore = true;
		storeOn = true;
		storeOff = true;
		// The panel ends with storeOff set and storeOn cleared, so it starts off sliding out;
		// EnableStore(false) confirms this and turns tower editor mode off.
		storeOn = false;
		StartCoroutine_Auto(EnableStore(false));
		if (towerGPType)
		{
			LockColliders = GameObject.FindGameObjectsWithTag("Environment");
			ActivateLockColliders(false);
			ResetTowers();
			// Shifts the button label up by half a button plus a fiftieth of the menu height: with
			// 70 and 500 that is -35 - 10 = -45. ResetResolutionSets later overwrites this for
			// screens no wider than 1920.
			float offsetY = -buttonSideLength / 2f - menuHeight / 50f;
			Vector2 offset = ButtonTowerStyle.contentOffset;
			offset.y = offsetY;
			ButtonTowerStyle.contentOffset = offset;
		}
		else
		{
			ButtonIIIStyle = null;
			ButtonTowerStyle = null;
		}
		// The store's button text uses the font and colour of the settings text style.
		ButtonIIIStyle.font = msScr.textStyle.font;
		ButtonIIIStyle.normal.textColor = msScr.textStyle.normal.textColor;
		ButtonTowerStyle.font = msScr.textStyle.font;
		ButtonTowerStyle.normal.textColor = msScr.textStyle.normal.textColor;
		ButtonPerkStoreStyle.font = msScr.textStyle.font;
		ButtonPerkStoreStyle.normal.textColor =
			msScr.textStyle.normal.textColor;
		if (localization)
		{
			currentLang = localization.currentLang;
		}
		// Panel sizing waits a few frames; see ResetResolutionSets.
		StartCoroutine_Auto(ResetResolutionSets());
	}
	
	/// <summary>
	/// Coroutine. true shows the panel, requests slide-in and recomputes availability; false
	/// requests slide-out. It then calls SetTowerEditor(state) on every collider within 2000 units
	/// of this object in layer 15 (mask 32768 is 1 &lt;&lt; 15) that has a TowerScript.
	/// </summary>
	public virtual IEnumerator EnableStore(bool state)
	{
		if (state)
		{
			lastShowStore = true;
			showStore = true;
			storeOff = false;
			storeOn = true;
			ResetTowersAvialabliance();
			storeEnabled = true;
		}
		else
		{
			lastShowStore = false;
			storeOff = true;
			storeOn = false;
			storeEnabled = false;
		}
		Collider[] tws = Physics.OverlapSphere(base.transform.position, 2000f, 32768);
		int index = 0;
		Collider[] array = tws;
		int length = array.Length;
		while (index < length)
		{
			TowerScript ts = (TowerScript)array[index].gameObject.GetComponent(typeof(TowerScript));
			if (ts)
			{
				ts.SetTowerEditor(state);
			}
			// Only when enabling does it wait 0.3 s per collider, so ten colliders take 3 s.
			// Disabling finishes in a single frame.
			if (state)
			{
				float WaitForSecondsTime = 0.3f;
				yield return new WaitForSeconds(WaitForSecondsTime);
			}
			index++;
		}
	}
	
	/// <summary>
	/// Coroutine: caches the camera, then after one second styles the sell button, parks the panel
	/// one width off screen and computes availability.
	/// </summary>
	public virtual IEnumerator Start()
	{
		camTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;
		float WaitForSecondsTime = 1f;
		yield return new WaitForSeconds(WaitForSecondsTime);
		onSellHoverButton.alignment = TextAnchor.MiddleCenter;
		GUIScript.setStyle(onSellHoverButton);
		menuPosX = (int)(-menuWidth);
		ResetTowersAvialabliance();
	}
	
	public virtual void Update()
	{
		if (localization && currentLang != localization.currentLang)
		{
			currentLang = localization.currentLang;
		}
		if (towerGPType)
		{
			// Scroll input is locked on the player while the pointer is over the store or a tower
			// is being placed.
			if (buttonHover || menuHover)
			{
				RuntimeServices.SetProperty(playerScr, "scrollLock", true);
			}
			else if (!settingTowerMode)
			{
				RuntimeServices.SetProperty(playerScr, "scrollLock", false);
			}
			if (settingTowerMode)
			{
				// A left click over the panel cancels placement. Anywhere else it places the tower
				// unless the checker's lock is set.
				if (Input.GetKeyDown(KeyCode.Mouse0))
				{
					if (menuHover || buttonHover)
					{
						ReturnToIdleMode(ActiveTower.gameObject);
						standingTowerWeight = 0f;
					}
					else if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(actTwrCheckScr, "lock")))
					{
						PlaceTower(ActiveTower);
					}
				}
				// A right click cancels without touching showStore; Escape below also restores it.
				// Escape is ignored while time is frozen.
				if (Input.GetKeyDown(KeyCode.Mouse1))
				{
					UnityEngine.Object.Destroy(ActiveTower.gameObject);
					ActivateLockColliders(false);
					settingTowerMode = false;
					((WeaponScript)inv.ActiveGun.GetComponent(typeof(WeaponScript))).blockShoot = false;
					standingTowerWeight = 0f;
				}
				if (Input.GetKeyDown(KeyCode.Escape) && Time.timeScale != 0f)
				{
					UnityEngine.Object.Destroy(ActiveTower.gameObject);
					ActivateLockColliders(false);
					settingTowerMode = false;
					((WeaponScript)inv.ActiveGun.GetComponent(typeof(WeaponScript))).blockShoot = false;
					showStore = lastShowStore;
					standingTowerWeight = 0f;
				}
				// The ghost follows the mouse hit point, with its height pinned to a fixed value.
				// Object.Destroy takes effect at the end of the frame, so ActiveTower can still be
				// moved after a cancel above.
				ActiveTower.transform.position = buildPosition;
				Vector3 towerPosition = ActiveTower.transform.position;
				towerPosition.y = -6.278114f;
				ActiveTower.transform.position = towerPosition;
			}
			else if (ActiveTower)
			{
				ActiveTower = null;
			}
			// Second half of ReturnToIdleMode: shooting is re-enabled only on the release of the
			// click.
			if (enableWeaponOnMouseUp && Input.GetKeyUp(KeyCode.Mouse0))
			{
				((WeaponScript)inv.ActiveGun.GetComponent(typeof(WeaponScript))).blockShoot = false;
				enableWeaponOnMouseUp = false;
			}
			if (Input.GetKeyDown(KeyCode.Q) && perkStoreMode)
			{
				((PowerUpStore)perksStore.GetComponent(typeof(PowerUpStore)))
					.CloseStore();
			}
			// In a wave Q opens the perk store (in a build pause Q sells the edited tower, TowerEditor);
			// CloseStore gives the panel back.
			else if (Input.GetKeyDown(KeyCode.Q) && !storeEnabled && !pause)
			{
				perkStoreMode = true;
				showStore = false;
				perksStore.SetActiveRecursively(true);
			}
		}
		// Finds the tower under the mouse for the sell button. A hit child without TowerScript is
		// promoted to its parent for the check. Only objects with a TowerLifeControl whose
		// defendObject is false qualify, but hoverTower stores the hit object itself.
		if (storeEnabled)
		{
			RaycastHit hitInfo = default(RaycastHit);
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, 32768) && !settingTowerMode)
			{
				currentHitObj = hitInfo.transform.gameObject;
				// The lookup runs only when the hit object differs from the last hover result.
				if (lastHoverTower != hitInfo.transform.gameObject)
				{
					if (!(TowerScript)currentHitObj.GetComponent(typeof(TowerScript)) && (bool)currentHitObj.transform.parent)
					{
						currentHitObj = currentHitObj.transform.parent.gameObject;
					}
					if ((bool)(TowerLifeControl)currentHitObj.GetComponent(typeof(TowerLifeControl))
						&& !((TowerLifeControl)currentHitObj.GetComponent(typeof(TowerLifeControl))).defendObject)
					{
						hoverTower = hitInfo.transform.gameObject;
					}
				}
			}
			else
			{
				hoverTower = null;
			}
			lastHoverTower = hoverTower;
		}
	}
	
	/// <summary>
	/// Runs after Update, so the buildPosition found here moves the ghost in the next frame. If the
	/// ray hits nothing, the last point is kept.
	/// </summary>
	public virtual void LateUpdate()
	{
		bool hovering = true;
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
		{
			buildPosition = hit.point;
		}
		// hovering is always true, so buttonHover is cleared whenever the last tooltip is not the
		// panel's.
		if (buttonHover == hovering && lastTooltip != "ButtonOn")
		{
			buttonHover = false;
		}
	}
	
	public virtual void OnGUI()
	{
		if (towerGPType)
		{
			if (showStore && !pause)
			{
				GUI.depth = 5;
				// The group is the menu plus a tenth of its width for the weight bar. Its y is
				// measured from the top of the screen. Its "ButtonOn" tooltip is what ResetTooltip
				// detects.
				GUI.BeginGroup(new Rect(menuPosX, Screen.height - menuPosY - menuHeight, menuWidth + menuWidth / 10f, menuHeight), new GUIContent(string.Empty, "ButtonOn"));
				// Each bar layer is a full-height texture inside a group that starts lower by the
				// weight fraction and is offset up by the same amount. The texture stays aligned
				// with the bar while the top is clipped: with bar height 400 and weight 30 of 100,
				// y 0–120 is cut. The placing layer uses current plus previewed weight.
				if (showWeightBar)
				{
					float barHeight = menuHeight;
					GUI.BeginGroup(new Rect(menuWidth, 0f, menuWidth / 10f, barHeight));
					GUI.BeginGroup(new Rect(0f, barHeight * msScr.currentWeight / msScr.maxWeight, menuWidth / 10f, barHeight));
					GUI.DrawTexture(new Rect(0f, -barHeight * msScr.currentWeight / msScr.maxWeight, menuWidth / 10f, barHeight), currentWeightTex);
					GUI.EndGroup();
					GUI.BeginGroup(new Rect(0f, barHeight * (msScr.currentWeight + standingTowerWeight) / msScr.maxWeight, menuWidth / 10f, barHeight));
					GUI.DrawTexture(new Rect(0f, -barHeight * (msScr.currentWeight + standingTowerWeight) / msScr.maxWeight, menuWidth / 10f, barHeight), placingWeightTex);
					GUI.EndGroup();
					if (showFullWeightTex)
					{
						GUI.DrawTexture(new Rect(0f, 0f, menuWidth / 10f, menuHeight), fullWeightTex);
					}
					else
					{
						GUI.DrawTexture(new Rect(0f, 0f, menuWidth / 10f, menuHeight), GlassTex);
					}
					GUI.EndGroup();
					if (!(Time.time <= weightBarSummonTime + 2f))
					{
						if (!settingTowerMode)
						{
							showWeightBar = false;
						}
					}
				}
				if (towerGPType)
				{
					// Fits this object's GUITexture to the menu rectangle; the mouse enter and
					// exit events on it set menuHover.
					guiTexture.pixelInset =
						new Rect(menuPosX, menuPosY, menuWidth, menuHeight);
					int textureIndex = 0;
					// Layout is two columns. x starts at Screen.width/100/2 (9 at width 1920) and
					// y at Screen.height/100*3 (30 at height 1080). After an even index x moves to
					// the right column; after an odd one x resets and y advances by a button plus
					// spacing.
					int x = Screen.width / 100 / 2;
					int y = Screen.height / 100 * 3;
					Vector2 mousePosition = default(Vector2);
					if (buttonHover)
					{
						mousePosition = Input.mousePosition;
						mousePosition.y = Screen.height - Input.mousePosition.y;
					}
					// Every button is disabled while a tower is being placed.
					if (settingTowerMode)
					{
						GUI.enabled = false;
					}
					IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(TowerScripts);
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						// The button label is scoreCost converted to a string.
						object cw = RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, UnityRuntimeServices.GetProperty(current, "scoreCost"));
						if (!(cw is string))
						{
							cw = RuntimeServices.Coerce(cw, typeof(string));
						}
						string text = (string)cw;
						UnityRuntimeServices.Update(enumerator, current);
						// Towers with scoreCost 0 or less get no button, but they still use up an
						// index and a layout slot, so indices stay aligned with towers.
						if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(current, "scoreCost"), 0)))
						{
							if (textureIndex < towersAvailablinace.length
								&& !RuntimeServices.ToBool(towersAvailablinace[textureIndex]))
							{
								GUI.enabled = false;
							}
							Rect rect = new Rect(x, y, buttonSideLength, buttonSideLength);
							// A click destroys any existing ghost and starts placing this index's
							// prefab.
							if (GUI.Button(rect, text, ButtonTowerStyle))
							{
								if (ActiveTower)
								{
									UnityEngine.Object.Destroy(ActiveTower.gameObject);
								}
								TakeTower(towers[textureIndex], textureIndex);
								placingTowerPrefabInd = textureIndex;
								weightBarSummonTime = Time.time;
							}
							// The button rectangle is moved to screen coordinates and compared
							// with the mouse y, flipped to a top origin. Hovering previews the
							// tower's weight.
							if (buttonHover)
							{
								rect.x += menuPosX;
								rect.y += Screen.height - menuPosY - menuHeight;
								if (rect.Contains(mousePosition))
								{
									ShowWeightSub(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(current, "weight")));
									UnityRuntimeServices.Update(enumerator, current);
								}
							}
							Rect position = new Rect(x, y, buttonSideLength, buttonSideLength);
							object dl = UnityRuntimeServices.GetProperty(current, "icon");
							if (!(dl is Texture))
							{
								dl = RuntimeServices.Coerce(dl, typeof(Texture));
							}
							GUI.DrawTexture(position, (Texture)dl);
							UnityRuntimeServices.Update(enumerator, current);
						}
						if (textureIndex % 2 == 0)
						{
							x = (int)(buttonSideLength + menuWidth / 12f);
						}
						else
						{
							x = Screen.width / 100 / 2;
							y = (int)((float)y + (buttonSideLength + spaceBetweenIcons));
						}
						textureIndex++;
						// Re-enables the GUI for the next button unless a tower is being placed.
						if (!settingTowerMode)
						{
							GUI.enabled = true;
						}
					}
					GUI.enabled = true;
					// While placing, the whole panel becomes an X button that destroys the ghost
					// and ends placement.
					if (settingTowerMode)
					{
						Rect position2 = new Rect(0f, 0f, menuWidth, menuHeight);
						if (GUI.Button(position2, string.Empty, X_buttonStyle))
						{
							if (ActiveTower)
							{
								UnityEngine.Object.Destroy(ActiveTower.gameObject);
							}
							settingTowerMode = false;
						}
					}
				}
				// Called on every OnGUI event, not once per frame, so the distance slid per frame
				// grows with the number of GUI events.
				if (storeOn)
				{
					SwypeStore(true);
				}
				if (storeOff)
				{
					SwypeStore(false);
				}
				GUI.EndGroup();
				// The sell button is centred on the mouse, and the tower is promoted to its parent
				// if only the parent has a TowerScript.
				if ((bool)hoverTower && !settingTowerMode)
				{
					Vector2 sellButtonSize = new Vector2(Screen.width / 100 * sellButtonBox.x, Screen.width / 100 * sellButtonBox.y);
					GUI.depth = -100;
					if (GUI.Button(new Rect(Input.mousePosition.x - sellButtonSize.x / 2f, (float)Screen.height - Input.mousePosition.y - sellButtonSize.y / 2f, sellButtonSize.x, sellButtonSize.y), "sell", onSellHoverButton))
					{
						TowerScript towerScript = (TowerScript)hoverTower.GetComponent(typeof(TowerScript));
						if (!towerScript && (bool)hoverTower.transform.parent)
						{
							hoverTower = hoverTower.transform.parent.gameObject;
							towerScript = (TowerScript)hoverTower.GetComponent(typeof(TowerScript));
						}
						if ((bool)towerScript)
						{
							clickedHoverTower = hoverTower;
							string q = "really wanna sell this tower for ";
							string q2 = " souls?";
							// The quoted price is truncated: scoreCost 150 with divisor 5 shows
							// 30.
							int p = (int)(((TowerScript)clickedHoverTower.GetComponent(typeof(TowerScript))).scoreCost / sellTowerDevider);
							// The window is given a SellTowerCallable, which calls sellTower when
							// it is invoked.
							MainSettingsController.registry.gui.showQuestionWindow(q + p + q2, new SellTowerCallable(this), true, (int)questionWindowDimentions.x, (int)questionWindowDimentions.y);
						}
					}
				}
			}
			// Pointer over the GUITexture counts as button hover, and ResetTooltip runs on each
			// GUI call.
			if (menuHover)
			{
				buttonHover = true;
			}
			ResetTooltip();
		}
	}
	/// <summary>
	/// Adds one to the player's goalsData entry at goalDestroyedTowersInd, then refunds scoreCost /
	/// sellTowerDevider and sends Death to the tower. The counter is raised even when no
	/// TowerScript is found.
	/// </summary>
	private void sellTower()
	{
		object goalIndex = UnityRuntimeServices.GetProperty(playerScr, "goalDestroyedTowersInd");
		RuntimeServices.SetSlice(playerScr, "goalsData", new object[]
		{
			goalIndex,
			RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(playerScr, "goalsData", new object[]
			{
				goalIndex
			}), 1)
		});
		TowerScript towerScript = (TowerScript)clickedHoverTower.GetComponent(typeof(TowerScript));
		if ((bool)towerScript)
		{
			UnityRuntimeServices.Invoke(playerScr, "AddScore", new object[]
			{
				towerScript.scoreCost / sellTowerDevider
			}, typeof(MonoBehaviour));
			clickedHoverTower.SendMessage("Death");
		}
	}
	
	/// <summary>
	/// A tower is available when score − scoreCost ≥ 0 and currentWeight + weight ≤ maxWeight. With
	/// score 100, cost 80, current weight 40, weight 20 and max 50, 60 &gt; 50 makes it
	/// unavailable.
	/// </summary>
	public virtual void ResetTowersAvialabliance()
	{
		GameObject gameObject = GameObject.Find("MainSettingsController");
		MainSettingsController mainSettingsController = gameObject
			.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		int index = 0;
		object current;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(TowerScripts);
		while (enumerator.MoveNext())
		{
			current = enumerator.Current;
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", 
				RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(playerScr, "score"), 
					UnityRuntimeServices.GetProperty(current, "scoreCost")), 0)) && 
					RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", 
					RuntimeServices.InvokeBinaryOperator("op_Addition", 
					mainSettingsController.currentWeight, UnityRuntimeServices.GetProperty(current, "weight")), 
					mainSettingsController.maxWeight)))
			{
				towersAvailablinace[index] = (object)true;
			}
			else
			{
				towersAvailablinace[index] = (object)false;
			}
			index++;
		}
	}
	/// <summary>
	/// Slide-in adds swypeSpeed·deltaTime and truncates to int, then clamps at storeMaxXScreenPos.
	/// For example, 600 · 0.016 = 9.6 moves -200 to -190. Slide-out moves left until x ≤
	/// -2·menuWidth, then hides the store, records that in lastShowStore and clears the request.
	/// </summary>
	private void SwypeStore(bool show)
	{
		if (show)
		{
			if (menuPosX < storeMaxXScreenPos)
			{
				menuPosX = (int)((float)menuPosX + (float)swypeSpeed * Time.deltaTime);
			}
			if (menuPosX > storeMaxXScreenPos)
			{
				menuPosX = storeMaxXScreenPos;
			}
		}
		else
		{
			if (!((float)menuPosX < -menuWidth * 2f))
			{
				menuPosX = (int)((float)menuPosX - (float)swypeSpeed * Time.deltaTime);
			}
			if (!((float)menuPosX > -menuWidth * 2f))
			{
				showStore = false;
				lastShowStore = showStore;
				storeOff = false;
			}
		}
	}
	/// <summary>
	/// Mouse events from this object's GUITexture; menuHover feeds buttonHover and the scroll lock.
	/// </summary>
	public virtual void OnMouseEnter()
	{
		menuHover = true;
	}
	public virtual void OnMouseExit()
	{
		menuHover = false;
	}
	/// <summary>
	/// Acts only on Repaint, when GUI.tooltip reflects the hovered content. It switches the
	/// crosshair to its GUI cursor over the panel and back to the game cursor outside. While
	/// paused, leaving the panel changes nothing.
	/// </summary>
	private void ResetTooltip()
	{
		if (Event.current.type == EventType.Repaint && GUI.tooltip != lastTooltip)
		{
			if (GUI.tooltip == "ButtonOn")
			{
				buttonHover = true;
				lastTooltip = GUI.tooltip;
				UnityRuntimeServices.Invoke(crosshair_Scr, "switchCursorType", new object[]
				{
					"GUI"
				}, typeof(MonoBehaviour));
			}
			else if (!pause)
			{
				buttonHover = false;
				lastTooltip = string.Empty;
				UnityRuntimeServices.Invoke(crosshair_Scr, "switchCursorType", new object[]
				{
					"Game"
				}, typeof(MonoBehaviour));
			}
		}
	}
	/// <summary>
	/// Adds the ghost's weight to the total, spawns stand particles, charges activeTowerCost and
	/// instantiates a fresh prefab copy at the ghost's pose. The ghost stays alive, so several can
	/// be placed in a row. Placement ends if the score or remaining weight cannot cover another
	/// copy; otherwise the preview is refreshed. Returns false in every path.
	/// </summary>
	private bool PlaceTower(Transform placingTower)
	{
		if (!placingTower)
		{
		}
		else
		{
			msScr.currentWeight = msScr.currentWeight + ((TowerScript)placingTower.gameObject.GetComponent(typeof(TowerScript))).weight;
			standingTowerWeight = 0f;
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(msScr.towerStandParticles, placingTower.position, placingTower.rotation);
			UnityRuntimeServices.Invoke(playerScr, "AddScore", new object[]
			{
				-activeTowerCost
			}, typeof(MonoBehaviour));
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(towers[placingTowerPrefabInd], placingTower.position, placingTower.rotation);
			// The real tower does not keep the placement checker.
			UnityEngine.Object.Destroy((PlaceTowerChecker)gameObject2.GetComponent(typeof(PlaceTowerChecker)));
			WallTowerScript wallTowerScript = (WallTowerScript)gameObject2.GetComponent(typeof(WallTowerScript));
			if ((bool)wallTowerScript)
			{
				wallTowerScript.SetRays();
			}
			currentWeightTexWidth = placingWeightTexWidth;
			weightBarSummonTime = Time.time;
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(playerScr, "score"), ((TowerScript)placingTower.gameObject.GetComponent(typeof(TowerScript))).scoreCost)) || !(msScr.maxWeight >= ((TowerScript)placingTower.gameObject.GetComponent(typeof(TowerScript))).weight + msScr.currentWeight))
			{
				ReturnToIdleMode(placingTower.gameObject);
			}
			else
			{
				ShowWeightSub(((TowerScript)ActiveTower.gameObject.GetComponent(typeof(TowerScript))).weight);
			}
			ResetTowersAvialabliance();
		}
		return false;
	}
	/// <summary>
	/// Destroys the ghost and releases the scroll lock and lock colliders. Weapon blocking is
	/// cleared later, on mouse-up in Update.
	/// </summary>
	public virtual void ReturnToIdleMode(GameObject placingTower)
	{
		UnityEngine.Object.Destroy(placingTower);
		RuntimeServices.SetProperty(playerScr, "scrollLock", false);
		ActivateLockColliders(false);
		settingTowerMode = false;
		enableWeaponOnMouseUp = true;
	}
	/// <summary>
	/// Turns the bar on and records the previewed weight. showFullWeightTex is set when the sum
	/// exceeds the maximum: 45 + 10 over a max of 50 gives 55, so it is set.
	/// </summary>
	public virtual void ShowWeightSub(float towerWeight)
	{
		showWeightBar = true;
		standingTowerWeight = towerWeight;
		float totalWeight = msScr.currentWeight + towerWeight;
		placingWeightTexWidth = BGWeightTexWidth * totalWeight / msScr.maxWeight;
		currentWeightTexWidth = BGWeightTexWidth * msScr.currentWeight / msScr.maxWeight;
		if (!(towerWeight + msScr.currentWeight <= msScr.maxWeight))
		{
			showFullWeightTex = true;
		}
		else
		{
			showFullWeightTex = false;
		}
	}
	/// <summary>
	/// Waits two frames, then asks the settings controller to show help entry 105.
	/// </summary>
	private IEnumerator showEHelpDelayed()
	{
		yield return null;
		yield return null;
		msScr.StartCoroutine_Auto(msScr.ShowHelp(105));
	}
	/// <summary>
	/// Does nothing while time is frozen. Help entry 104 always starts, and 105 follows two frames
	/// later while the store is enabled. A ghost is created only if the score covers the tower's
	/// cost.
	/// </summary>
	private void TakeTower(GameObject tw, int takingTowerIndex)
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		GameObject gameObject = GameObject.Find("MainSettingsController");
		MainSettingsController mainSettingsController = gameObject
			.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		bool flag;
		int index;
		if (storeEnabled)
		{
			flag = true;
			index = 0;
			while (index < towersAvailablinace.length)
			{
				if (RuntimeServices.EqualityOperator(towersAvailablinace[index], true))
				{
					flag = true;
					break;
				}
				index++;
			}
			if (flag)
			{
				StartCoroutine_Auto(showEHelpDelayed());
			}
		}
		mainSettingsController.StartCoroutine_Auto(mainSettingsController.ShowHelp(104));
		TowerScript towerScript;
		object current;
		Component[] components;
		
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", 
			UnityRuntimeServices.GetProperty(playerScr, "score"),
			UnityRuntimeServices.GetProperty(TowerScripts[takingTowerIndex], "scoreCost"))))
		{
			if (showFullWeightTex)
			{
				showFullWeightTex = false;
			}
			ShowWeightSub(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(TowerScripts[takingTowerIndex], "weight")));
			settingTowerMode = true;
			RuntimeServices.SetProperty(playerScr, "scrollLock", (object)true);
			activeTowerCost = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(TowerScripts[takingTowerIndex], "scoreCost"));
			// The ghost is spawned at the current mouse hit point and loses its TowerLifeControl.
			ActiveTower = ((GameObject)Instantiate(tw, buildPosition, Quaternion.identity)).transform;
			UnityEngine.Object.Destroy((TowerLifeControl)ActiveTower.GetComponent(typeof(TowerLifeControl)));
			((SphereCollider)ActiveTower.gameObject.GetComponent(typeof(SphereCollider))).isTrigger = true;
			if (!((Rigidbody)ActiveTower.gameObject.GetComponent(typeof(Rigidbody))))
			{
				ActiveTower.gameObject.AddComponent(typeof(Rigidbody));
			}
			((Rigidbody)ActiveTower.gameObject.GetComponent(typeof(Rigidbody))).isKinematic = true;
			actTwrCheckScr = (PlaceTowerChecker)ActiveTower.gameObject.GetComponent(typeof(PlaceTowerChecker));
			((TowerScript)ActiveTower.GetComponent(typeof(TowerScript))).SetTowerEditor(false);
			towerScript = (TowerScript)ActiveTower.gameObject.GetComponent(typeof(TowerScript));
			current = null;
			// The first entry of Parts either has all its MonoBehaviours disabled or, if
			// turnOffAttackScripts is false, is deactivated.
			if (towerScript.Parts.Length > 0)
			{
				current = towerScript.Parts[0];
			}
			if (towerScript.turnOffAttackScripts)
			{
				object cez = UnityRuntimeServices.Invoke(current, "GetComponents", new object[]
				{
					typeof(MonoBehaviour)
				}, typeof(MonoBehaviour));
				if (!(cez is Component[]))
				{
					cez = RuntimeServices.Coerce(cez, typeof(Component[]));
				}
				components = (Component[])cez;
				MonoBehaviour monoBehaviour;
				Component[] array = components;
				int i = 0;
				int length = array.Length;
				while (i < length)
				{
					monoBehaviour = array[i] as MonoBehaviour;
					if ((bool)monoBehaviour)
					{
						monoBehaviour.enabled = false;
					}
					i++;
				}
			}
			else if (RuntimeServices.ToBool(current))
			{
				RuntimeServices.SetProperty(current, "active", (object)false);
			}
			// Layer 2 is Unity's built-in Ignore Raycast layer.
			ActiveTower.gameObject.layer = 2;
			ActiveTower.gameObject.tag = "additionalCollider";
			ActivateLockColliders(true);
		}
	}
	/// <summary>
	/// Rebuilds TowerScripts with one entry per prefab, at the same index as in towers.
	/// </summary>
	public virtual void ResetTowers()
	{
		Array array = new Array();
		object obj = null;
		int i = 0;
		while (i < towers.Length)
		{
			obj = (TowerScript)towers[i].GetComponent(typeof(TowerScript));
			array[i] = obj;
			i++;
		}
		TowerScripts = array;
	}
	/// <summary>
	/// Sets every Environment object found in Awake to the given state, skipping destroyed ones.
	/// </summary>
	private void ActivateLockColliders(bool state)
	{
		int i = 0;
		GameObject[] array = LockColliders;
		int length = array.Length;
		while (i < length)
		{
			GameObject gameObject = array[i];
			if ((bool)gameObject)
			{
				gameObject.active = state;
			}
			i++;
		}
	}
	
	/// <summary>
	/// Waits three frames before reading screen and GUI scale. The width checks run from widest to
	/// narrowest, so the narrowest matching rule wins: width 1366 at height 768 passes 1920, 1680,
	/// 1600 and 1440 and ends with size 15 and offset -44.11532.
	/// </summary>
	public virtual IEnumerator ResetResolutionSets()
	{
		yield return null;
		yield return null;
		yield return null;
		ButtonPerkStoreStyle.fontSize = msScr.textStyle.fontSize;
		if (Screen.width <= 1920)
		{
			ButtonTowerStyle.fontSize = 14;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -49.16202f);
		}
		if (Screen.width <= 1680)
		{
			ButtonTowerStyle.fontSize = 16;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -49.16202f);
		}
		if (Screen.width <= 1600)
		{
			ButtonTowerStyle.fontSize = 15;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -46.24055f);
		}
		if (Screen.width <= 1440)
		{
			if (Screen.height == 900)
			{
				ButtonTowerStyle.fontSize = 14;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -40.4165f);
			}
			else
			{
				ButtonTowerStyle.fontSize = 15;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -44.11532f);
			}
		}
		if (Screen.width <= 1360)
		{
			ButtonTowerStyle.fontSize = 14;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -40.76917f);
		}
		if (Screen.width <= 1280)
		{
			if (Screen.height == 1024)
			{
				ButtonTowerStyle.fontSize = 14;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -44.06301f);
			}
			if (Screen.height == 960)
			{
				ButtonTowerStyle.fontSize = 14;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -41.57513f);
			}
			if (Screen.height == 800)
			{
				ButtonTowerStyle.fontSize = 13;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -40.57513f);
			}
			if (Screen.height == 768)
			{
				ButtonTowerStyle.fontSize = 13;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -39.57513f);
			}
			if (Screen.height == 720)
			{
				ButtonTowerStyle.fontSize = 13;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -40.57513f);
			}
		}
		if (Screen.width <= 1152)
		{
			ButtonTowerStyle.fontSize = 13;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -39.45983f);
		}
		if (Screen.width <= 1024)
		{
			ButtonTowerStyle.fontSize = 13;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -39.03517f);
		}
		if (Screen.width <= 800)
		{
			ButtonTowerStyle.fontSize = 11;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -32.70849f);
		}
		if (Screen.width <= 720)
		{
			if (Screen.height == 576)
			{
				ButtonTowerStyle.fontSize = 11;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -30.19957f);
			}
			if (Screen.height == 480)
			{
				ButtonTowerStyle.fontSize = 11;
				ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -29.19957f);
			}
		}
		if (Screen.width <= 640)
		{
			ButtonTowerStyle.fontSize = 10;
			ButtonTowerStyle.contentOffset = new Vector2(ButtonTowerStyle.contentOffset.x, -26.51073f);
		}
		// Example at 1920×1080 with scale 1: menuWidth ≈ 250.06, menuHeight ≈ 421.75, button ≈
		// 108.72, spacing 10·2.5 = 25 and menuPosY 75.
		scale = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(GUI_Scr, "guiScale"), 0.8545294f));
		menuWidth = (float)Screen.width / 7.678056f * scale;
		menuHeight = (float)Screen.width / 4.552444f * scale;
		buttonSideLength = menuWidth / 2.3f;
		spaceBetweenIcons = Screen.height / 100 * 2.5f;
		menuPosY = (int)((float)Screen.height / 14.3f * scale);
		// Three rows of icons must fit in 90% of the menu height, or the height becomes 1.05 times
		// the icon stack and the panel is raised by the difference. In the example, 401.16 ≥
		// 379.58, so the height becomes 421.22 and menuPosY becomes 74.
		float iconsHeight = buttonSideLength * 3f + spaceBetweenIcons * 3f;
		if (!(iconsHeight < menuHeight * 0.9f))
		{
			float oldMenuHeight = menuHeight;
			menuHeight = iconsHeight * 1.05f;
			menuPosY = (int)((float)menuPosY + (menuHeight - oldMenuHeight));
		}
	}
	
	/// <summary>
	/// Boo ICallable given to the question window; calling it runs the private sellTower on the
	/// store that created it.
	/// </summary>
	private sealed class SellTowerCallable : Boo.Lang.ICallable
	{
		private readonly TowerStore store;
		
		public SellTowerCallable(TowerStore store)
		{
			this.store = store;
		}
		
		public object Call(object[] args)
		{
			store.sellTower();
			return null;
		}
	}
}
