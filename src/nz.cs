/*
 * Collects the current game state into a flat list of strings, one entry per line, and writes it
 * to files under dataPath/SD. Save applies its guards, makes sure the folder and base files exist,
 * then calls gainSaveArray to rebuild toSave and saveSaveArray to write it. Fixed header entries
 * come first, followed by sections that each start with a marker string such as "weapons",
 * "towers" or "GoalsData". Readers find sections with GetStringIndexInArray, and
 * convertSaveArrayToNextSceneArray edits them. Every written save is also copied to a randomly
 * named checkpoint file, listed in info.k and InfoScene.k. Start must run first, because msScr is
 * assigned there and Save dereferences it.
 */
using System;

[Serializable]
public class nz : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Update copies its currentLang into this component's currentLang.
	/// </summary>
	public Localization localization;

	[UnityEngine.HideInInspector]
	public string currentLang;

	/// <summary>
	/// Rebuilt from empty on each gainSaveArray call; the order of its entries is the file layout.
	/// </summary>
	public UnityScript.Lang.Array toSave;

	/// <summary>
	/// saveSaveArray points this at the same Array object as toSave, so CreateCheckpoint writes
	/// exactly what was just saved.
	/// </summary>
	public UnityScript.Lang.Array toSaveInCheckp;

	/// <summary>
	/// A string[] copy of toSave, taken at the end of gainSaveArray and again after each write.
	/// </summary>
	public string[] ololo;

	/// <summary>
	/// Scratch field for the line of the weapon slot being built; each loop pass overwrites it
	/// before it is appended.
	/// </summary>
	private string gunString;

	/// <summary>
	/// True from the start of Save until saveSaveArray finishes writing.
	/// </summary>
	private bool saving;

	/// <summary>
	/// Cached in Start; OnGUI clears showGUI once this no longer tests true.
	/// </summary>
	private object player;

	/// <summary>
	/// While true, Save returns right after its log line and writes nothing.
	/// </summary>
	public bool lockSave;

	private MainSettingsController msScr;

	/// <summary>
	/// Copied from TowerStore during a normal save and not read elsewhere in this class.
	/// </summary>
	private UnityScript.Lang.Array TowerLists;

	private UnityScript.Lang.Array etcTowers;

	public UnityEngine.Texture2D saveImg;

	public UnityEngine.GUIStyle saveTextStyle;

	/// <summary>
	/// Turned on by gainSaveArray for a visible save and turned off by HideSavePic after two
	/// seconds; OnGUI draws only while it is true.
	/// </summary>
	private bool showGUI;

	/// <summary>
	/// OnGUI divides screen height by this to get the label width, so the default of 1 makes the
	/// label as wide as the screen is tall.
	/// </summary>
	public float ololo1;

	public float ololo2;

	public nz()
	{
		currentLang = string.Empty;
		toSave = new UnityScript.Lang.Array();
		toSaveInCheckp = new UnityScript.Lang.Array();
		TowerLists = new UnityScript.Lang.Array();
		etcTowers = new UnityScript.Lang.Array();
		ololo1 = 1f;
		ololo2 = 1f;
	}

	/// <summary>
	/// Sets gptc.load to true before any guard runs, so the flag is set even when the save is then
	/// refused. A save happens only when lockSave is false, an object tagged Player exists and the
	/// gameplay type is Main.
	/// </summary>
	public virtual void Save(bool nextSceneSave, int nextSceneIndex, int nextLevelGamestatesIndex)
	{
		MainSettingsController.registry.gptc.load = true;
		UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(lockSave, " "), UnityEngine.GameObject.FindWithTag("Player")), " "), ((GPTypeController)(object)msScr.GameplayTypeController.GetComponent(typeof(GPTypeController))).GameplayType));
		if (lockSave)
		{
			return;
		}
		if (!(bool)UnityEngine.GameObject.FindWithTag("Player"))
		{
			return;
		}
		GPType gPType = ((GPTypeController)(object)msScr.GameplayTypeController.GetComponent(typeof(GPTypeController))).GameplayType;
		if (gPType != GPType.Main)
		{
			return;
		}
		// CheckSaveDir has to run before saveSaveArray, because CreateCheckpoint reads info.k and
		// InfoScene.k and skips its bookkeeping when info.k is missing.
		saving = true;
		CheckSaveDir();
		gainSaveArray(nextSceneSave, nextSceneIndex, nextLevelGamestatesIndex);
		saveSaveArray(nextSceneSave, nextSceneIndex);
	}

	/// <summary>
	/// Writes toSave to NextScene.k for a next-scene save or to save.k otherwise, then always
	/// writes the checkpoint copy.
	/// </summary>
	public virtual void saveSaveArray(bool nextSceneSave, int nextSceneIndex)
	{
		nz nz = this;
		if (nextSceneSave)
		{
			saveNextSaveArrayToFile(toSave, nextSceneIndex);
		}
		else
		{
			WriteArrayToFile(toSave, Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/save.k"));
		}
		toSaveInCheckp = toSave;
		CreateCheckpoint();
		saving = false;
		ololo = (string[])toSave.ToBuiltin(typeof(string));
		// Started even when no indicator was shown; in that case it only sets an already false
		// flag.
		nz.StartCoroutine_Auto(nz.HideSavePic());
	}

	/// <summary>
	/// Besides writing NextScene.k, marks GPTypeController for a next-scene load and writes
	/// gptcFile.k holding one line, the target scene index.
	/// </summary>
	public virtual void saveNextSaveArrayToFile(UnityScript.Lang.Array saveArr, int nextSceneIndex)
	{
		WriteArrayToFile(saveArr, Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/NextScene.k"));
		GPTypeController gPTypeController = (GPTypeController)(object)msScr.GameplayTypeController.GetComponent(typeof(GPTypeController));
		gPTypeController.nextSceneSave = true;
		gPTypeController.targetSceneIndex = nextSceneIndex;
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		// Assigning index 0 of an empty Array gives a one-element array.
		array[0] = nextSceneIndex;
		WriteArrayToFile(array, Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/gptcFile.k"));
	}

	/// <summary>
	/// Edits saveArr in place and returns the same object, because removeFromUntil does not copy
	/// it. Tower and environment entries are removed while their markers are kept. The header
	/// becomes "scene level"; for example, 4 and 2 give "4 2". The state index becomes "0" and the
	/// position "don't load". The coin counts become "0" and the lights entry "don't load". The
	/// score entry at index 2 is kept.
	/// </summary>
	public static UnityScript.Lang.Array convertSaveArrayToNextSceneArray(UnityScript.Lang.Array saveArr, int nextSceneIndex, int levelNumber)
	{
		UnityScript.Lang.Array array = saveArr;
		array = removeFromUntil(array, "towers", "environment");
		array = removeFromUntil(array, "environment", "lights");
		array[0] = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, nextSceneIndex), " "), levelNumber);
		array[1] = "0";
		array[3] = "don't load";
		array[GetStringIndexInArray("InstedCoins", array) + 1] = "0";
		array[GetStringIndexInArray("TargetCoins", array) + 1] = "0";
		array[GetStringIndexInArray("lights", array) + 1] = "don't load";
		return eraseNoDeath(array);
	}

	/// <summary>
	/// Goal values start one entry after the "GoalsData" marker. For example, a marker at 40 with
	/// goalDeathCountInd 3 sets entry 44 to "1".
	/// </summary>
	public static UnityScript.Lang.Array eraseNoDeath(UnityScript.Lang.Array _toLoad)
	{
		int num = GetStringIndexInArray("GoalsData", _toLoad);
		num++;
		_toLoad[num + MainSettingsController.registry.playerScript.goalDeathCountInd] = "1";
		return _toLoad;
	}

	/// <summary>
	/// Removes the entries between the first from marker and the next until marker and keeps both
	/// markers. It does nothing when until is missing or sits at index 0. For example,
	/// ["towers","a","b","environment"] becomes ["towers","environment"].
	/// </summary>
	private static UnityScript.Lang.Array removeFromUntil(UnityScript.Lang.Array arr, string from, string until)
	{
		int num = GetStringIndexInArray(from, arr) + 1;
		int stringIndexInArray = GetStringIndexInArray(until, arr);
		UnityScript.Lang.Array array = arr;
		if (stringIndexInArray > 0)
		{
			while (array.length > num && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(array[num], until))
			{
				array.RemoveAt(num);
			}
		}
		return array;
	}

	/// <summary>
	/// Rebuilds toSave in a fixed order. Indexes 0 to 3 hold the header, the state index, the score
	/// and the position. After them come "weapons" with nine lines, "perks", "towers",
	/// "environment", "lights", "Diff", "SecondLife", "StoreScore", "StoreItems", "GoalsData",
	/// "TargetCoins", "InstedCoins", an optional "CameraModeData" and finally the audio entries.
	/// </summary>
	public virtual void gainSaveArray(bool nextSceneSave, int nextSceneIndex, int nextLevelGamestatesIndex)
	{
		((UnityScript.Lang.Array)toSave).Clear();
		object property = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityEngine.GameObject.Find("GameStates").GetComponent("StatesFlow"), "currentStateIndex");
		UnityEngine.GameObject gameObject = UnityEngine.GameObject.FindWithTag("Player");
		PlayerScript playerScript = (PlayerScript)(object)gameObject.GetComponent(typeof(PlayerScript));
		// The save indicator appears only for an in-scene save whose current state index is not 0,
		// and it takes its font, size and colour from msScr.textStyle.
		if (!nextSceneSave && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(property, 0))
		{
			showGUI = true;
			saveTextStyle.font = msScr.textStyle.font;
			saveTextStyle.fontSize = msScr.textStyle.fontSize;
			saveTextStyle.normal.textColor = msScr.textStyle.normal.textColor;
		}
		if (nextSceneSave)
		{
			toSave[0] = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, nextSceneIndex), " "), nextLevelGamestatesIndex);
		}
		else
		{
			// A normal save's header is "loadedLevel currentLevelIndex"; for example, scene 3 and
			// level 2 give "3 2".
			toSave[0] = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, UnityEngine.Application.loadedLevel), " "), msScr.currentLevelIndex);
		}
		int currentStateIndex = ((StatesFlow)(object)UnityEngine.GameObject.Find("GameStates").GetComponent(typeof(StatesFlow))).currentStateIndex;
		// A next-scene save stores 0 for the state index and the score, and "don't load" for the
		// position.
		if (nextSceneSave)
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, 0);
		}
		else
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, currentStateIndex);
		}
		if (nextSceneSave)
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, 0);
		}
		else
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((PlayerScript)(object)gameObject.GetComponent(typeof(PlayerScript))).score);
		}
		if (nextSceneSave)
		{
			toSave[toSave.length] = "don't load";
		}
		else
		{
			// Position is written as "x y z" using each float's string form.
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, gameObject.transform.position.x), " "), gameObject.transform.position.y), " "), gameObject.transform.position.z);
		}
		InventoryScript inventoryScript = (InventoryScript)(object)gameObject.GetComponent(typeof(InventoryScript));
		toSave[toSave.length] = "weapons";
		int ammo = default(int);
		object weaponScript = null;
		// Covers slots 1 to 9 and skips slot 0, so exactly nine weapon lines are appended.
		for (int i = 1; i < 10; i++)
		{
			// Ammo is read for every slot, so an empty slot still keeps its reserve count.
			ammo = inventoryScript.Ammo[i];
			if (i < inventoryScript.Guns.length && Boo.Lang.Runtime.RuntimeServices.ToBool(inventoryScript.GunsIndexExist[i]))
			{
				weaponScript = UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(inventoryScript.Guns[i], "gameObject"), "GetComponent", new object[1]
				{
					typeof(WeaponScript)
				}, typeof(UnityEngine.MonoBehaviour));
				object clipBullets = null;
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(weaponScript))
				{
					clipBullets = UnityScript.Lang.UnityRuntimeServices.GetProperty(weaponScript, "bulletsInClip");
				}
				else
				{
					clipBullets = 0;
				}
				nz nz = this;
				object gunObject = UnityScript.Lang.UnityRuntimeServices.GetProperty(inventoryScript.Guns[i], "gameObject");
				if (!(gunObject is UnityEngine.GameObject))
				{
					gunObject = Boo.Lang.Runtime.RuntimeServices.Coerce(gunObject, typeof(UnityEngine.GameObject));
				}
				UnityEngine.Vector2 gunAddress = nz.GetGunAddress((UnityEngine.GameObject)gunObject);
				nz nz2 = this;
				// Line format is "list variant# clip ammo". A gun at weaponList[2].gunGO[0] with
				// 12 in the clip and 60 in reserve gives "2 0# 12 60", and " active" is added when
				// its name matches ActiveGun.
				object gunLine = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, gunAddress.x), " "), gunAddress.y), "# "), clipBullets), " "), ammo);
				if (!(gunLine is string))
				{
					gunLine = Boo.Lang.Runtime.RuntimeServices.Coerce(gunLine, typeof(string));
				}
				nz2.gunString = (string)gunLine;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(inventoryScript.Guns[i], "name"), ((UnityEngine.Object)inventoryScript.ActiveGun).name))
				{
					gunString = Boo.Lang.Runtime.RuntimeServices.op_Addition(gunString, " active");
				}
			}
			// This condition is the exact negation of the one above, so each pass sets gunString
			// once; an empty slot with 60 ammo gives "# 60".
			if (i >= inventoryScript.Guns.length || !Boo.Lang.Runtime.RuntimeServices.ToBool(inventoryScript.GunsIndexExist[i]))
			{
				gunString = Boo.Lang.Runtime.RuntimeServices.op_Addition("# ", ammo);
			}
			toSave[toSave.length] = gunString;
		}
		toSave[toSave.length] = "perks";
		// With no perksStore the method returns here, so the list ends at the "perks" marker and
		// ololo is not refreshed.
		if (!(bool)((TowerStore)(object)UnityEngine.GameObject.Find("TowerStore").GetComponent(typeof(TowerStore))).perksStore)
		{
			return;
		}
		PowerUpStore powerUpStore = (PowerUpStore)(object)((TowerStore)(object)UnityEngine.GameObject.Find("TowerStore").GetComponent(typeof(TowerStore))).perksStore.GetComponent(typeof(PowerUpStore));
		// Appends one level per perk, row by row. The item at currentActivePerk in row 2 is
		// prefixed, for example "current 3".
		for (int j = 0; j < powerUpStore.Rows.length; j++)
		{
			for (int k = 0; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", k, UnityScript.Lang.UnityRuntimeServices.GetProperty(powerUpStore.Rows[j], "length"))); k++)
			{
				if (j == 2 && k == powerUpStore.currentActivePerk)
				{
					toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "current ", UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(powerUpStore.Rows[j], string.Empty, new object[] { k }), "level"));
				}
				else
				{
					toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", string.Empty, UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(powerUpStore.Rows[j], string.Empty, new object[] { k }), "level"));
				}
			}
		}
		// Towers are listed only for an in-scene save, and objects carrying a PlaceTowerChecker
		// are skipped. Each line is "slot item hitPoints x y z", where slot and item come from
		// FindTowerInTS.
		toSave[toSave.length] = "towers";
		if (!nextSceneSave)
		{
			UnityEngine.GameObject[] array = UnityEngine.GameObject.FindGameObjectsWithTag("Tower");
			TowerLists = ((TowerStore)(object)UnityEngine.GameObject.Find("TowerStore").GetComponent(typeof(TowerStore))).TowerLists;
			nz nz3 = this;
			object property2 = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityEngine.GameObject.Find("TowerStore").GetComponent(typeof(TowerStore)), "etcTowers");
			if (!(property2 is UnityScript.Lang.Array))
			{
				property2 = Boo.Lang.Runtime.RuntimeServices.Coerce(property2, typeof(UnityScript.Lang.Array));
			}
			nz3.etcTowers = (UnityScript.Lang.Array)property2;
			UnityEngine.GameObject[] array2 = array;
			foreach (UnityEngine.GameObject gameObject2 in array2)
			{
				if (!(bool)gameObject2.GetComponent(typeof(PlaceTowerChecker)))
				{
					UnityEngine.Vector2 vector = FindTowerInTS(((UnityEngine.Object)gameObject2).name);
					toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, vector.x), " "), vector.y), " "), ((TowerLifeControl)(object)gameObject2.GetComponent(typeof(TowerLifeControl))).hitPoints), " "), gameObject2.transform.position.x), " "), gameObject2.transform.position.y), " "), gameObject2.transform.position.z);
				}
			}
		}
		toSave[toSave.length] = "environment";
		MainSettingsController mainSettingsController = (MainSettingsController)(object)UnityEngine.GameObject.Find("Technical/MainSettingsController").GetComponent(typeof(MainSettingsController));
		int objectIndex;
		UnityEngine.GameObject[] destructableObjects;
		int objectCount;
		// Writes one entry per destructableObjects slot: "1" while the object still tests true and
		// "0" once it is null or destroyed, so the order must match the array when the save is
		// read.
		if (!nextSceneSave)
		{
			objectIndex = 0;
			destructableObjects = mainSettingsController.destructableObjects;
			for (objectCount = destructableObjects.Length; objectIndex < objectCount; objectIndex++)
			{
				if ((bool)destructableObjects[objectIndex])
				{
					toSave[toSave.length] = "1";
				}
				else
				{
					toSave[toSave.length] = "0";
				}
			}
		}
		toSave[toSave.length] = "lights";
		if (!nextSceneSave)
		{
			UnityEngine.GameObject gameObject3 = UnityEngine.GameObject.Find("LightManage");
			if (((LightManage)(object)gameObject3.GetComponent(typeof(LightManage))).sceneLightsOn)
			{
				toSave[toSave.length] = "on";
			}
			else
			{
				toSave[toSave.length] = "off";
			}
		}
		else
		{
			toSave[toSave.length] = "don't load";
		}
		// Only Easy, Normal and Hard write a value; any other difficulty leaves the marker with
		// nothing after it.
		toSave[toSave.length] = "Diff";
		Difficulity difficulity = ((GPTypeController)(object)msScr.GameplayTypeController.GetComponent(typeof(GPTypeController))).difficulity;
		Difficulity difficulity2 = difficulity;
		if (difficulity2 == Difficulity.Easy)
		{
			toSave[toSave.length] = "Easy";
		}
		else if (difficulity2 == Difficulity.Normal)
		{
			toSave[toSave.length] = "Normal";
		}
		else if (difficulity2 == Difficulity.Hard)
		{
			toSave[toSave.length] = "Hard";
		}
		toSave[toSave.length] = "SecondLife";
		if (((PlayerScript)(object)gameObject.GetComponent(typeof(PlayerScript))).secondLife)
		{
			toSave[toSave.length] = "1";
		}
		else
		{
			toSave[toSave.length] = "0";
		}
		toSave[toSave.length] = "StoreScore";
		toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((PlayerScript)(object)gameObject.GetComponent(typeof(PlayerScript))).storeScore);
		// With a BigStore, each button list writes "# name" followed by one state per button.
		// Buttons in the "perks" list also get " @lvl: N", where N is read from the PowerUpStore
		// row itemsBaseSlot at indexInSlot; for example, "1 @lvl: 2".
		toSave[toSave.length] = "StoreItems";
		BigStore bigStore = msScr.bigStore.GetComponent(typeof(BigStore)) as BigStore;
		// With no BigStore, the store entries are copied from the previous save.k, which copies
		// the entries after "StoreItems" in that file, stopping at its "GoalsData" marker.
		if ((bool)bigStore)
		{
			BigStore bigStore2 = ((UnityEngine.Component)bigStore).GetComponent(typeof(BigStore)) as BigStore;
			for (int k2 = 0; k2 < bigStore2.storeButtonsList.Length; k2++)
			{
				toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition("# ", bigStore2.storeButtonsList[k2].name);
				int buttonIndex = 0;
				BigStoreButton[] button;
				for (button = bigStore2.storeButtonsList[k2].button; buttonIndex < button.Length; buttonIndex++)
				{
					toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, button[buttonIndex].state);
					if (bigStore2.storeButtonsList[k2].name == "perks")
					{
						toSave[toSave.length - 1] = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", toSave[toSave.length - 1], Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", " @lvl: ", UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(powerUpStore.Rows[button[buttonIndex].itemsBaseSlot], string.Empty, new object[] { button[buttonIndex].indexInSlot }), "level")));
					}
				}
			}
		}
		else
		{
			// save.k has not been rewritten yet at this point, so this reads the previous save.
			UnityScript.Lang.Array oldSave = FileToArray(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/save.k"));
			int storeItemsStart = GetStringIndexInArray("StoreItems", oldSave);
			storeItemsStart++;
			for (int k2 = storeItemsStart; k2 < oldSave.length && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(oldSave[k2], "GoalsData"); k2++)
			{
				toSave[toSave.length] = oldSave[k2];
			}
		}
		toSave[toSave.length] = "GoalsData";
		// One entry per goal value; eraseNoDeath relies on these entries starting right after the
		// marker.
		float[] goalsData = playerScript.goalsData;
		foreach (float goal in goalsData)
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, goal);
		}
		toSave[toSave.length] = "TargetCoins";
		if (nextSceneSave)
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, 0);
		}
		else
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, msScr.targetCoinsNumber);
		}
		toSave[toSave.length] = "InstedCoins";
		if (nextSceneSave)
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, 0);
		}
		else
		{
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, msScr.instedCoinsNumber);
		}
		// The camera entries exist only when registry.cam is set, so entries after "InstedCoins"
		// have no fixed position.
		if ((bool)MainSettingsController.registry.cam)
		{
			toSave[toSave.length] = "CameraModeData";
			toSave[toSave.length] = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, MainSettingsController.registry.cam.cameraWatchMode);
		}
		UnityEngine.GameObject gameObject4 = UnityEngine.GameObject.Find("AudioManager");
		AudioManager audioManager = null;
		if ((bool)gameObject4)
		{
			audioManager = gameObject4.GetComponent(typeof(AudioManager)) as AudioManager;
		}
		if ((bool)audioManager)
		{
			// toSave is replaced by the Array that Concat returns, with the AudioManager entries
			// added at the end.
			toSave = toSave.Concat(audioManager.FileSave());
		}
		UnityEngine.MonoBehaviour.print("#ololo");
		ololo = (string[])toSave.ToBuiltin(typeof(string));
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the two seconds do not pass while timeScale is 0.
	/// </summary>
	private System.Collections.IEnumerator HideSavePic()
	{
		yield return new UnityEngine.WaitForSeconds(2f);
		showGUI = false;
	}

	/// <summary>
	/// Writes the checkpoint as "S" plus a random number from 0 to 999998, then adds that name to
	/// the front of info.k, which lists the newest first. Beyond 8 names the oldest one is dropped,
	/// and its file is deleted unless InfoScene.k still refers to it. When the state index is 0,
	/// the name is also stored in InfoScene.k for the current level.
	/// </summary>
	public virtual void CreateCheckpoint()
	{
		string text = Boo.Lang.Runtime.RuntimeServices.op_Addition("S", UnityEngine.Random.Range(0, 999999));
		WriteArrayToFile(toSaveInCheckp, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/"), text), ".k"));
		if (System.IO.File.Exists(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/info.k")))
		{
			UnityScript.Lang.Array array = new UnityScript.Lang.Array();
			array = FileToArray(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/info.k"));
			array.Unshift(text);
			// Reaching 9 names after the Unshift means one has to go.
			if (array.length > 8)
			{
				UnityScript.Lang.Array array2 = new UnityScript.Lang.Array();
				array2 = FileToArray(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/InfoScene.k"));
				bool flag = true;
				System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(array2);
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(current, array[array.length - 1]))
					{
						flag = false;
					}
				}
				if (flag)
				{
					object path = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/"), array[array.length - 1]), ".k");
					if (!(path is string))
					{
						path = Boo.Lang.Runtime.RuntimeServices.Coerce(path, typeof(string));
					}
					System.IO.File.Delete((string)path);
				}
				else
				{
					UnityEngine.MonoBehaviour.print("!deleteLast");
				}
				// The oldest name leaves info.k even when its file is kept because InfoScene.k
				// refers to it.
				array.Pop();
			}
			WriteArrayToFile(array, Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/info.k"));
			object property = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityEngine.GameObject.Find("GameStates").GetComponent("StatesFlow"), "currentStateIndex");
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(property, 0))
			{
				UnityScript.Lang.Array array3 = new UnityScript.Lang.Array();
				array3 = FileToArray(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/InfoScene.k"));
				UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("Technical/MainSettingsController");
				MainSettingsController mainSettingsController = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
				// Level n uses slot n-1. For example, level 3 in an empty file fills slot 2, and
				// the loop below turns slots 0 and 1 into "null".
				array3[mainSettingsController.currentLevelIndex - 1] = text;
				for (int i = 0; i < array3.length; i++)
				{
					if (!Boo.Lang.Runtime.RuntimeServices.ToBool(array3[i]))
					{
						array3[i] = "null";
					}
				}
				WriteArrayToFile(array3, Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/InfoScene.k"));
			}
		}
		UnityEngine.MonoBehaviour.print("CreateCheckpoint end");
	}

	/// <summary>
	/// Drops a "(Clone)" suffix, so "Pistol(Clone)" becomes "Pistol", then returns (list, variant)
	/// for the first name match in weaponList. List 0 is skipped, and (0,0) is returned when
	/// nothing matches.
	/// </summary>
	public virtual UnityEngine.Vector2 GetGunAddress(UnityEngine.GameObject gun)
	{
		UnityEngine.Vector2 result = default(UnityEngine.Vector2);
		string text = ((UnityEngine.Object)gun).name;
		if (text.IndexOf("(Clone)") > 0)
		{
			int num = text.IndexOf("(Clone)");
			text = text.Substring(0, num);
		}
		UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("Technical/MainSettingsController");
		MainSettingsController mainSettingsController = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		for (int i = 1; i < mainSettingsController.weaponList.Length; i++)
		{
			for (int j = 0; j < mainSettingsController.weaponList[i].gunGO.Length; j++)
			{
				if (text == ((UnityEngine.Object)mainSettingsController.weaponList[i].gunGO[j]).name)
				{
					return new UnityEngine.Vector2(i, j);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Searches bigStore.itemsBase[1] and adds "(Clone)" to each item name when towerName contains
	/// it. It returns (slot, item) for the first match, or (0,0) when nothing matches, which reads
	/// the same as a match at slot 0, item 0.
	/// </summary>
	public virtual UnityEngine.Vector2 FindTowerInTS(string towerName)
	{
		UnityEngine.Vector2 result = default(UnityEngine.Vector2);
		UnityEngine.Vector2 zero = UnityEngine.Vector2.zero;
		UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("Technical/MainSettingsController");
		MainSettingsController mainSettingsController = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		BigStore bigStore = (BigStore)mainSettingsController.bigStore.GetComponent(typeof(BigStore));
		for (int i = 0; i < bigStore.itemsBase[1].slot.Length; i++)
		{
			for (int j = 0; j < bigStore.itemsBase[1].slot[i].item.Length; j++)
			{
				string obj = "(Clone)";
				if (towerName.IndexOf(obj) < 0)
				{
					obj = string.Empty;
				}
				if (Boo.Lang.Runtime.RuntimeServices.op_Addition(((UnityEngine.Object)bigStore.itemsBase[1].slot[i].item[j]).name, obj) == towerName)
				{
					zero = new UnityEngine.Vector2(i, j);
					return zero;
				}
			}
		}
		return result;
	}

	public virtual void Update()
	{
		if ((bool)localization && currentLang != localization.currentLang)
		{
			currentLang = localization.currentLang;
		}
	}

	/// <summary>
	/// Creates the SD folder and empty info.k, save.k and InfoScene.k files where they are missing,
	/// so later reads of these files find a file to open.
	/// </summary>
	public static void CheckSaveDir()
	{
		System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD"));
		if (!directoryInfo.Exists)
		{
			directoryInfo.Create();
		}
		if (!System.IO.File.Exists(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/info.k")))
		{
			System.IO.File.CreateText(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/info.k")).Close();
		}
		if (!System.IO.File.Exists(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/save.k")))
		{
			System.IO.File.CreateText(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/save.k")).Close();
		}
		if (!System.IO.File.Exists(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/InfoScene.k")))
		{
			System.IO.File.CreateText(Boo.Lang.Runtime.RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/InfoScene.k")).Close();
		}
	}

	public virtual void Start()
	{
		UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("MainSettingsController");
		// Found by the bare name "MainSettingsController", while other methods look it up as
		// "Technical/MainSettingsController".
		msScr = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		if ((bool)localization)
		{
			currentLang = localization.currentLang;
		}
		player = UnityEngine.GameObject.FindWithTag("Player");
		CheckSaveDir();
	}

	public virtual void OnGUI()
	{
		if (!showGUI)
		{
			return;
		}
		// The flag is cleared here, but this frame still draws.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(player))
		{
			showGUI = false;
		}
		// Draws nothing while the game is paused. On a 1920×1080 screen the label starts at
		// x≈1634.5 and y=72, the icon square is about 85.6 px, and the box starts at x≈1548.9 and
		// is 540 wide.
		if (UnityEngine.Time.timeScale != 0f)
		{
			UnityEngine.GUI.Box(new UnityEngine.Rect((float)UnityEngine.Screen.width - (float)UnityEngine.Screen.width / 6.724353f - (float)UnityEngine.Screen.width / 22.43704f, (float)(UnityEngine.Screen.height / 15), (float)(UnityEngine.Screen.height / 2), (float)UnityEngine.Screen.width / 22.43704f), string.Empty);
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)UnityEngine.Screen.width - (float)UnityEngine.Screen.width / 6.724353f, (float)(UnityEngine.Screen.height / 15), (float)UnityEngine.Screen.height / ololo1, (float)UnityEngine.Screen.width / 22.43704f), localization.GetLangString(60), saveTextStyle);
			// The negative width makes the icon's rectangle extend to the left of the label's x.
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)UnityEngine.Screen.width - (float)UnityEngine.Screen.width / 6.724353f, (float)(UnityEngine.Screen.height / 15), (0f - (float)UnityEngine.Screen.width) / 22.43704f, (float)UnityEngine.Screen.width / 22.43704f), saveImg, UnityEngine.ScaleMode.StretchToFill, true);
		}
	}

	/// <summary>
	/// Returns one entry per line of the file; an empty file gives an empty Array.
	/// </summary>
	public static UnityScript.Lang.Array FileToArray(string filePath)
	{
		UnityScript.Lang.Array result = new UnityScript.Lang.Array();
		return result = (UnityScript.Lang.Array)System.IO.File.ReadAllLines(filePath);
	}

	/// <summary>
	/// Replaces any existing content and writes each entry's string form on its own line; both
	/// branches produce the same file.
	/// </summary>
	public static void WriteArrayToFile(UnityScript.Lang.Array arr, string filePath)
	{
		if (!System.IO.File.Exists(filePath))
		{
			System.IO.FileStream stream = System.IO.File.Create(filePath);
			System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(stream);
			for (int i = 0; i < arr.length; i++)
			{
				streamWriter.WriteLine(arr[i]);
			}
			streamWriter.Close();
			stream.Close();
		}
		else
		{
			System.IO.StreamWriter streamWriter2 = new System.IO.StreamWriter(filePath);
			for (int j = 0; j < arr.length; j++)
			{
				streamWriter2.WriteLine(arr[j]);
			}
			streamWriter2.Close();
		}
	}

	/// <summary>
	/// Returns the index of the first entry equal to str, or -1 when there is none.
	/// </summary>
	public static int GetStringIndexInArray(string str, UnityScript.Lang.Array arr)
	{
		for (int i = 0; i < arr.length; i++)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(arr[i], str))
			{
				return i;
			}
		}
		return -1;
	}

	public virtual void Main()
	{
	}
}
