/*
 * Sets up a game scene at startup. It reads the player's settings file and applies controls,
 * bloom, shadows, quality and detail level. It then either only starts the player's difficulty
 * setup, or builds a GameStates object for the current gameplay mode and, when a save is due,
 * rebuilds weapons, store items, towers, destructible objects, lights, coins and camera mode from
 * save.k. Awake fills the static references and resolves dataPath, which every file path here is
 * built on, so it must run before Start and Load. The remaining methods count hits and shots for
 * accuracy, show help objects by index and keep a stack of waiting helps.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(WeaponRegistry))]
[RequireComponent(typeof(AssetBase))]
[RequireComponent(typeof(Registry))]
public class MainSettingsController : MonoBehaviour
{

	/// <summary>
	/// Static so other scripts can reach the Registry through the class. Awake fills it from this
	/// object, where the RequireComponent attribute guarantees one exists.
	/// </summary>
	[NonSerialized]
public static Registry registry;

	[NonSerialized]
public static WeaponRegistry weaponRegistry;

	/// <summary>
	/// Filled in Awake from this object's burnController. Unlike Registry and WeaponRegistry, no
	/// RequireComponent attribute guarantees this component, so the field can stay null.
	/// </summary>
	[NonSerialized]
public static burnController burningController;

	public Localization localization;

	public BloodParticleArrays[] bloodParticleArrays;

	public BloodProjectorArrays[] bloodProjectorArrays;

	public CastEffect castEffect;

	public bool unitFragmentationOn = true;

	public AudioClip newWaveSound;

	/// <summary>
	/// In Main mode, Start indexes this array with currentLevelIndex to choose the GameStates
	/// prefab and the maxWeight.
	/// </summary>
	public GameLevel[] mainTypeGameStates;

	public GameObject bigStore;

	public Texture2D helpBGTex;

	public bool alternateControl;

	public Controls alternateControls;

	public Controls wasdControls;

	public GameLevel survivalGamestates;

	public GameLevel rushGamestates;

	/// <summary>
	/// Starts as the loaded scene index in Start. When save.k has a non-empty first line, it is
	/// replaced by the number after that line's first space.
	/// </summary>
	public int currentLevelIndex;

	public ModeOfEffects modeOfEffects;

	/// <summary>
	/// When false, Start only applies difficulty to the player and never builds GameStates or runs
	/// Load.
	/// </summary>
	public bool loadGamestates;

	/// <summary>
	/// Load sets this from the line after the TargetCoins marker in save.k, rounded to an int.
	/// </summary>
	public int targetCoinsNumber;

	public int instedCoinsNumber;

	public GameObject storeScoreGO;

	public ShowMessage currentObjective;

	public WeaponList[] weaponList;

	public GameObject[] destructableObjects;

	public GPType GameplayType;

	public GameObject GameplayTypeController;

	public GameObject towerStore;

	public GameObject perkStore;

	/// <summary>
	/// The prefab chosen in Start by gameplay mode. A copy of it is instantiated and named
	/// GameStates.
	/// </summary>
	private GameObject GameStates;

	/// <summary>
	/// Load leaves the full list of save.k lines here as a string array.
	/// </summary>
	public string[] ololo;

	public string audioManagerName = "AudioManager";

	private AudioManager audioManagerScr;

	/// <summary>
	/// Copied from the GameLevel chosen in Start. Load adds each tower's TowerScript weight to
	/// currentWeight, starting from whatever value that field already holds.
	/// </summary>
	public float maxWeight;

	public float currentWeight;

	/// <summary>
	/// Indexed by help number. ShowHelp skips a help whose first entry has a non-negative index
	/// while this flag is false. Start fills the flags from h.k, where an element of "1" gives true
	/// and anything else gives false.
	/// </summary>
	public bool[] notShowedHelps;

	public GUIStyle textStyle;

	public GUIStyle textStyle2;

	public Material textStyleMaterial;

	public Material textStyle2Material;

	public Texture2D leftArrowTex;

	public Texture2D rightArrowTex;

	public Texture2D upArrowTex;

	public Texture2D downArrowTex;

	public bool lockHelp;

	/// <summary>
	/// Start copies textStyle's font size here before any other code can change it.
	/// </summary>
	public int normalFontSize;

	public GameObject mobApearEffect;

	public GameObject towerStandParticles;

	public DifficulitySettings currentDifficulitySettings;

	/// <summary>
	/// Holds the StatesFlow of the instantiated GameStates copy. It is typed object, so Start and
	/// Load cast it back.
	/// </summary>
	public object gsScr;

	public GameObject[] eventHelps;

	/// <summary>
	/// Names of scene objects that ResetControl sends a ResetControl message to. Names with no
	/// matching object are skipped.
	/// </summary>
	public string[] alternateControlableGOs;

	public UnityScript.Lang.Array mobDataContainers = new UnityScript.Lang.Array();

	public GameObject towerEditor;

	[NonSerialized]
public static GameObject player;

	[NonSerialized]
public static PlayerScript playerScript;

	public Light lightWithShadow;

	public ObjectAmountController[] objectAmountControllers;

	public ProjectorScript[] projectors;

	public Material[] changeableMaterials;

	/// <summary>
	/// Number of materials whose shader was replaced on the last detail change: the smaller of
	/// changeableMaterials.Length and the chosen entry's shaders.Length.
	/// </summary>
	private int materialsLength;

	public DetalizationLevelFeatures[] detalizationLevelFeatures;

	public DetalizationLevel detalizationLevel = DetalizationLevel.medium;

	public DetalizationLevelObjects[] detalizationLevelObjects;

	public GameObject mainCamera;

	public SSAOEffect SSAOScript;

	public ContrastEnhance ContrastEnhanceScript;

	public SunShafts SunShaftsScript;

	public Crease CreaseScript;

	public AntialiasingAsPostEffect AntialiasingAsPostEffectScript;

	/// <summary>
	/// Records whether each camera effect was enabled when Awake ran. ApplyDetalizationLevel only
	/// touches effects whose flag is true, so an effect disabled in the scene stays off at every
	/// detail level.
	/// </summary>
	private bool SSAOAvailable;

	private bool ContrastEnhanceAvailable;

	private bool SunShaftsAvailable;

	private bool CreaseAvailable;

	private bool AntialiasingAsPostEffectAvailable;

	/// <summary>
	/// Base folder for Settings.k and every file under /SD. It is set by setDataPath in Awake, so
	/// paths built before that are missing their root.
	/// </summary>
	[NonSerialized]
public static string dataPath;

	/// <summary>
	/// An empty value means SavePath.k has not been consulted yet. After the first lookup the
	/// folder name is kept for the rest of the run.
	/// </summary>
	[NonSerialized]
public static string saveFolderName = string.Empty;

	/// <summary>
	/// Filled by Load's sphere overlap when a saved Home tower is checked against ones already in
	/// the scene.
	/// </summary>
	public Collider[] towers;

	/// <summary>
	/// Load fills this with the Tower-tagged objects present before any saved tower is placed.
	/// alreadyTowerInThisPos compares positions against this list.
	/// </summary>
	public UnityScript.Lang.Array towersOnScene = new UnityScript.Lang.Array();

	public bool addingHitCounter;

	public int hitCounter;

	/// <summary>
	/// Cooldown after a counted hit. With 0.1, a hit at 5.00 s sets nextHitCount to 5.10, so a hit
	/// at 5.05 s is ignored and one at 5.12 s counts.
	/// </summary>
	public float timerHitCount = 0.1f;

	/// <summary>
	/// Starts at -1 so the first hit counts, because Time.time is never below zero.
	/// </summary>
	public float nextHitCount = -1f;

	public float perkBarAddValue = 2.3f;

	/// <summary>
	/// While true, hits are still counted but add no perk value.
	/// </summary>
	[NonSerialized]
public static bool slowing;

	public bool addingShotCounter;

	public int shotCounter;

	public float timerShotCount = 0.1f;

	public float nextShotCount = -1f;

	/// <summary>
	/// registerWaitHelp puts helps at the front and activateNextHelpInStack takes from the front.
	/// The most recently registered help is therefore activated first.
	/// </summary>
	public UnityScript.Lang.Array waitHelpsStack = new UnityScript.Lang.Array();

	/// <summary>
	/// ShowHelp refuses a help whose prefab name appears in this object's name.
	/// activateNextHelpInStack clears it.
	/// </summary>
	public GameObject currentActiveHelp;

	/// <summary>
	/// Caches the result of getDataPath in the static dataPath that all file paths here use.
	/// </summary>
	public static void setDataPath()
	{
		dataPath = getDataPath();
	}

	/// <summary>
	/// In the editor the project's data folder is used directly. In a built player the path is the
	/// user's Personal folder plus "/" plus a folder name. That name is the first element of the
	/// array nz.FileToArray returns for SavePath.k in the data folder.
	/// </summary>
	public static string getDataPath()
	{
		string path;
		if (Application.isEditor)
		{
			path = Application.dataPath;
		}
		else
		{
			// Checked so SavePath.k is consulted only once per run; later calls reuse the cached
			// saveFolderName.
			if (saveFolderName == string.Empty)
			{
				UnityScript.Lang.Array savePathData = nz.FileToArray(Application.dataPath + "/SavePath.k");
				saveFolderName = (string)savePathData[0];
			}
			path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/" + saveFolderName;
		}
		return path;
	}

	public virtual void Awake()
	{
		// Must come first, because the Settings.k path below is built on dataPath.
		setDataPath();
		// The camera is found by its hierarchy path, and each effect is looked up by type name
		// string. An effect that is missing leaves its field null, and its Available flag stays
		// false.
		mainCamera = GameObject.Find("Technical/Main Camera");
		SSAOScript = mainCamera.GetComponent("SSAOEffect") as SSAOEffect;
		ContrastEnhanceScript = mainCamera.GetComponent("ContrastEnhance") as ContrastEnhance;
		SunShaftsScript = mainCamera.GetComponent("SunShafts") as SunShafts;
		CreaseScript = mainCamera.GetComponent("Crease") as Crease;
		AntialiasingAsPostEffectScript = mainCamera.GetComponent("AntialiasingAsPostEffect") as AntialiasingAsPostEffect;
		registry = GetComponent(typeof(Registry)) as Registry;
		weaponRegistry = GetComponent(typeof(WeaponRegistry)) as WeaponRegistry;
		burningController = GetComponent(typeof(burnController)) as burnController;
		// Each flag captures the effect's enabled state before any detail level has changed it.
		if (SSAOScript != null)
		{
			SSAOAvailable = (SSAOScript as MonoBehaviour).enabled;
		}
		if (ContrastEnhanceScript != null)
		{
			ContrastEnhanceAvailable = (ContrastEnhanceScript as MonoBehaviour).enabled;
		}
		if (SunShaftsScript != null)
		{
			SunShaftsAvailable = (SunShaftsScript as MonoBehaviour).enabled;
		}
		if (CreaseScript != null)
		{
			CreaseAvailable = (CreaseScript as MonoBehaviour).enabled;
		}
		if (AntialiasingAsPostEffectScript != null)
		{
			AntialiasingAsPostEffectAvailable = (AntialiasingAsPostEffectScript as MonoBehaviour).enabled;
		}
		// Unity's object test treats both null and destroyed objects as false, so either case
		// falls back to a search by name.
		if (!bigStore)
		{
			bigStore = GameObject.Find("BigStore");
		}
		// The store starts hidden on every scene load.
		bigStore.SetActiveRecursively(false);
		// Settings.k is read by position. Element 8 is the control scheme, 9 is bloom and 10 is
		// shadows. applySettings uses element 7 and ResetViolanceMode uses element 1.
		UnityScript.Lang.Array array = nz.FileToArray(dataPath + "/Settings.k");
		// Only the exact text wasdControl selects WASD. Any other value, including a non-string
		// element that gives null, selects the alternate controls.
		if ((array[8] as string) == "wasdControl")
		{
			alternateControl = false;
		}
		else
		{
			alternateControl = true;
		}
		// Only the exact text True turns bloom on; "true" or anything else turns it off. Shadows
		// below follow the same rule.
		bool bloomEnabled = (array[9] as string) == "True";
		BloomAndLensFlares bloom = Camera.main.GetComponent("BloomAndLensFlares") as BloomAndLensFlares;
		SettingsMenu.SetBloom(bloomEnabled, bloom);
		SettingsMenu.SetShadows((array[10] as string) == "True", lightWithShadow);
		ResetControl();
		// Searched by the configurable audioManagerName. If no such object exists, audioManagerScr
		// stays null until Load looks again, and SetMainVolume and SetMusicVolume depend on it.
		GameObject audioManagerObject = GameObject.Find(audioManagerName);
		if (audioManagerObject)
		{
			audioManagerScr = audioManagerObject.GetComponent(typeof(AudioManager)) as AudioManager;
		}
	}

	/// <summary>
	/// Applies graphics settings, gives the blood renderers and projectors their materials, and
	/// resolves sound channels for the hit particles. It then either just starts difficulty setup
	/// or builds the GameStates copy and restores the saved or starting state. Because
	/// StartCoroutine runs Load synchronously up to its first yield, everything Load reads before
	/// its one-second wait is already applied when Start continues.
	/// </summary>
	public virtual void Start()
	{
		applySettings();
		// A group without a material is skipped entirely. Inside a group, null renderer slots are
		// skipped, so gaps in the arrays are allowed.
		for (int i = 0; i < bloodParticleArrays.Length; i++)
		{
			if (bloodParticleArrays[i].bloodMaterial != null)
			{
				int num = 0;
				while (num < bloodParticleArrays[i].bloodRenderers.Length)
				{
					if (bloodParticleArrays[i].bloodRenderers[num] != null)
					{
						bloodParticleArrays[i].bloodRenderers[num].material = bloodParticleArrays[i].bloodMaterial;
					}
					num++;
				}
			}
		}
		for (int j = 0; j < bloodProjectorArrays.Length; j++)
		{
			if (bloodProjectorArrays[j].bloodMaterial != null)
			{
				int num2 = 0;
				while (num2 < bloodProjectorArrays[j].bloodProjectors.Length)
				{
					if (bloodProjectorArrays[j].bloodProjectors[num2] != null)
					{
						bloodProjectorArrays[j].bloodProjectors[num2].material = bloodProjectorArrays[j].bloodMaterial;
					}
					num2++;
				}
			}
		}
		normalFontSize = textStyle.fontSize;
		// GameplayTypeController must carry a GPTypeController; the rest of Start and Load read
		// mode, difficulty and load flags from it.
		GPTypeController gPTypeController = (GPTypeController)GameplayTypeController.GetComponent(typeof(GPTypeController));
		// A sound index below zero means no channel is assigned yet. Only those entries get a
		// channel ID from the registry's audio manager, so indices that are already resolved are
		// kept.
		if (gPTypeController.hitParticles != null)
		{
			AudioForEffects audioForEffects = (AudioForEffects)gPTypeController.hitParticles.GetComponent(typeof(AudioForEffects));
			if (audioForEffects)
			{
				if (audioForEffects.sound.Length > 0)
				{
					foreach (EffectSound effectSound in audioForEffects.sound)
					{
						if (effectSound.index < 0)
						{
							effectSound.index = registry.audioManager.getChannelID(effectSound.audio);
						}
					}
				}
			}
			else
			{
				// RandomSoundOnAwake is only consulted when the hit particles have no
				// AudioForEffects.
				RandomSoundOnAwake randomSoundOnAwake = (RandomSoundOnAwake)gPTypeController.hitParticles.GetComponent(typeof(RandomSoundOnAwake));
				if (randomSoundOnAwake && randomSoundOnAwake.soundArray.Length > 0)
				{
					foreach (RandSound randSound in randomSoundOnAwake.soundArray)
					{
						if (randSound.index < 0)
						{
							randSound.index = registry.audioManager.getChannelID(randSound.clip);
						}
					}
				}
			}
		}
		if (!loadGamestates)
		{
			PlayerScript playerScript = (PlayerScript)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerScript));
			playerScript.StartCoroutine(playerScript.SetDifficulitySettings());
		}
		else
		{
			currentLevelIndex = Application.loadedLevel;
			bool loadNextScene = false;
			// gptcFile.k names a scene index on its first line. When it matches the loaded scene
			// and NextScene.k exists, NextScene.k overwrites save.k and both marker files are
			// deleted, so the hand-over happens once. loadNextScene then forces Load in Main mode
			// even if gPTypeController.load is false.
			if (System.IO.File.Exists(dataPath + "/SD/gptcFile.k"))
			{
				System.IO.StreamReader levelReader = System.IO.File.OpenText(dataPath + "/SD/gptcFile.k");
				string levelLine = levelReader.ReadLine();
				levelReader.Close();
				if (Application.loadedLevel == UnityBuiltins.parseInt(levelLine) && System.IO.File.Exists(dataPath + "/SD/NextScene.k"))
				{
					loadNextScene = true;
					System.IO.File.Copy(dataPath + "/SD/NextScene.k", dataPath + "/SD/save.k", true);
					System.IO.File.Delete(dataPath + "/SD/NextScene.k");
					System.IO.File.Delete(dataPath + "/SD/gptcFile.k");
					gPTypeController.nextSceneSave = false;
				}
			}
			// The first line of save.k is "level rest"; the part after the first space becomes the
			// level index. An empty first line has nothing to load, so the level starts afresh.
			if (System.IO.File.Exists(dataPath + "/SD/save.k") && gPTypeController.load)
			{
				System.IO.StreamReader saveReader = System.IO.File.OpenText(dataPath + "/SD/save.k");
				string firstLine = saveReader.ReadLine();
				saveReader.Close();
				if (firstLine != string.Empty && firstLine != null)
				{
					// For a first line "3 5", IndexOf(" ") is 1, so two characters are removed and
					// currentLevelIndex becomes 5. With no space, IndexOf gives -1, nothing is
					// removed and the whole line is parsed.
					firstLine = firstLine.Remove(0, firstLine.IndexOf(" ") + 1);
					currentLevelIndex = UnityBuiltins.parseInt(firstLine);
				}
				else gPTypeController.load = false;
			}
			// Main uses the level index, so currentLevelIndex 2 picks mainTypeGameStates[2].
			// Survival and Rush each have one fixed GameLevel.
			GameplayType = gPTypeController.GameplayType;
			GPType gPType = GameplayType;
			if (gPType == GPType.Main)
			{
				GameStates = mainTypeGameStates[currentLevelIndex].gameStates;
				maxWeight = mainTypeGameStates[currentLevelIndex].maxWeight;
			}
			else if (gPType == GPType.Survival)
			{
				GameStates = survivalGamestates.gameStates;
				maxWeight = survivalGamestates.maxWeight;
			}
			else if (gPType == GPType.Rush)
			{
				GameStates = rushGamestates.gameStates;
				maxWeight = rushGamestates.maxWeight;
			}
			// Any GameStates object already in the scene is destroyed before the new copy is made.
			// The copy is given the same name, which Load looks up later.
			GameObject gameStatesObject = GameObject.Find("GameStates");
			if (gameStatesObject)
			{
				Destroy(gameStatesObject);
			}
			gameStatesObject = (GameObject)Instantiate(GameStates, transform.position, transform.rotation);
			gameStatesObject.name = "GameStates";
			// Reads the blood mode from Settings.k before the states start running.
			ResetViolanceMode();
			gsScr = (StatesFlow)gameStatesObject.GetComponent(typeof(StatesFlow));
			StatesFlow statesFlow = (StatesFlow)gsScr;
			GPType gameplayType = gPTypeController.GameplayType;
			// Saved progress is restored only in Main mode. Every other case, including Main
			// without a save to load, enters the configured start state, or awc[0] when there is
			// none.
			if ((gPTypeController.load || loadNextScene) && gameplayType == GPType.Main)
			{
				StartCoroutine(Load());
			}
			else
			{
				gPTypeController.playMenuLoadMode = false;
				GameObject lightManageObject = GameObject.Find("LightManage");
				((LightManage)lightManageObject.GetComponent(typeof(LightManage))).TurnLight(true);
				if (statesFlow.startState == null)
				{
					statesFlow.DirectChangeState(statesFlow.awc[0], 0);
				}
				else
				{
					statesFlow.DirectChangeState(statesFlow.startState, statesFlow.startStateIndex);
				}
			}
			// Runs a second time now that the GameStates copy exists. It re-reads Settings.k and
			// reapplies quality and detail level.
			applySettings();
			// Difficulty picks entry 0, 1 or 2 of difficulitySettings. When Load ran, the
			// difficulty read from save.k is already in place here, because Load had not yet
			// yielded.
			Difficulity difficulity = gPTypeController.difficulity;
			if (difficulity == Difficulity.Easy)
			{
				currentDifficulitySettings = gPTypeController.difficulitySettings[0];
			}
			else if (difficulity == Difficulity.Normal)
			{
				currentDifficulitySettings = gPTypeController.difficulitySettings[1];
			}
			else if (difficulity == Difficulity.Hard)
			{
				currentDifficulitySettings = gPTypeController.difficulitySettings[2];
			}
			PlayerScript playerScript = (PlayerScript)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerScript));
			playerScript.StartCoroutine(playerScript.SetDifficulitySettings());
			// Fall checking is on for every difficulty except Hard.
			playerScript.checkFall = (difficulity != Difficulity.Hard);
			if (System.IO.File.Exists(dataPath + "/SD/h.k"))
			{
				// A fresh Main start (scene 1, state 0) deletes h.k so every help can show again.
				// Otherwise each element sets the flag at the same position: elements "1","0" give
				// notShowedHelps[0] true and notShowedHelps[1] false.
				if (gameplayType == GPType.Main && Application.loadedLevel == 1 && statesFlow.currentStateIndex == 0)
				{
					print("deleting h.k");
					System.IO.File.Delete(dataPath + "/SD/h.k");
				}
				else
				{
					UnityScript.Lang.Array helpData = nz.FileToArray(dataPath + "/SD/h.k");
					int helpIndex = 0;
					for (int k = 0; k < helpData.length; k++)
					{
						if ((helpData[k] as string) == "1")
						{
							notShowedHelps[helpIndex] = true;
						}
						else
						{
							notShowedHelps[helpIndex] = false;
						}
						helpIndex++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores a Main-mode game from save.k. Fixed lines give the level (0), state index (1),
	/// score (2) and player position (3). Other sections are found by marker lines such as Diff,
	/// weapons, perks, StoreItems, GoalsData, towers, environment, lights, SecondLife, StoreScore,
	/// TargetCoins, InstedCoins and CameraModeData. It runs without yielding until its final
	/// one-second wait.
	/// </summary>
	public virtual IEnumerator Load()
	{
		if (!towerStore)
		{
			towerStore = GameObject.Find("TowerStore");
		}
		if (!perkStore)
		{
			perkStore = ((TowerStore)towerStore.GetComponent(typeof(TowerStore))).perksStore;
		}
		GameObject playerObject = GameObject.FindWithTag("Player");
		PlayerScript playerScript = (PlayerScript)playerObject.GetComponent(typeof(PlayerScript));
		InventoryScript inventoryScript = (InventoryScript)playerObject.GetComponent(typeof(InventoryScript));
		GPTypeController gPTypeController = (GPTypeController)GameplayTypeController.GetComponent(typeof(GPTypeController));
		StatesFlow statesFlow = (StatesFlow)gsScr;
		UnityScript.Lang.Array array = null;
		string[] lines = null;
		int environmentIndex = 0;
		if (System.IO.File.Exists(dataPath + "/SD/save.k"))
		{
			array = nz.FileToArray(dataPath + "/SD/save.k");
			// An empty save, or one whose first element is empty, ends the coroutine with nothing
			// restored.
			if (array.length == 0 || (array[0] as string) == string.Empty)
			{
				yield break;
			}
			ololo = (string[])array.ToBuiltin(typeof(string));
			lines = ololo;
			int stateToLoad = UnityBuiltins.parseInt(lines[1]);
			statesFlow.DirectChangeState(statesFlow.awc[stateToLoad], stateToLoad);
			// In play-menu load mode the difficulty already chosen is kept. Otherwise it comes
			// from the line after Diff, and with no Diff marker or an unknown word it becomes
			// default(Difficulity), the enum's zero value.
			if (!gPTypeController.playMenuLoadMode)
			{
				Difficulity difficulity = default(Difficulity);
				for (int i = 0; i < lines.Length; i++)
				{
					if (lines[i] == "Diff")
					{
						if (lines[i + 1] == "Easy")
						{
							difficulity = Difficulity.Easy;
						}
						if (lines[i + 1] == "Normal")
						{
							difficulity = Difficulity.Normal;
						}
						if (lines[i + 1] == "Hard")
						{
							difficulity = Difficulity.Hard;
						}
						break;
					}
				}
				gPTypeController.difficulity = difficulity;
			}
			int towersIndex;
			// When a marker is absent, its search index ends at lines.Length.
			for (towersIndex = 0; towersIndex < lines.Length; towersIndex++)
			{
				if (lines[towersIndex] == "towers")
				{
					break;
				}
			}
			// environmentIndex ends one past the environment marker. The coin searches at the end
			// also start from it.
			for (environmentIndex = 0; environmentIndex < lines.Length; environmentIndex++)
			{
				if (lines[environmentIndex] == "environment")
				{
					environmentIndex++;
					break;
				}
			}
			int weaponsIndex;
			for (weaponsIndex = 0; weaponsIndex < lines.Length; weaponsIndex++)
			{
				if (lines[weaponsIndex] == "weapons")
				{
					break;
				}
			}
			weaponsIndex++;
			int ammoIndex = 0;
			int clipBullets = 0;
			GameObject activeWeapon = null;
			// Each line after weapons, up to perks, fills one ammo slot, starting at Ammo[1]. For
			// "1 3# 12 40", weaponList[1].gunGO[3] is created with 12 bullets in the clip, and the
			// slot gets 40 - 12 = 28. A line starting with "#" only sets ammo from the number
			// after its first space.
			for (int i = weaponsIndex; i < lines.Length; i++)
			{
				string entry = lines[i];
				if (entry == "perks")
				{
					break;
				}
				if (entry.Substring(0, 1) != "#")
				{
					int listIndex = UnityBuiltins.parseInt(entry.Substring(0, entry.IndexOf(" ")));
					int gunIndex = UnityBuiltins.parseInt(entry.Substring(entry.IndexOf(" ") + 1, entry.IndexOf("#") - 2));
					GameObject weapon = (GameObject)Instantiate(weaponList[listIndex].gunGO[gunIndex], Vector3.zero, Quaternion.identity);
					// The weapon marked active has the " active" text cut out before the numbers
					// are read. It is picked up only after every other weapon, at the end of the
					// loop.
					if (entry.Contains("active"))
					{
						activeWeapon = weapon;
						entry = entry.Remove(entry.IndexOf(" active"), " active".Length);
					}
					else if (weapon.GetComponent(typeof(Pickable)))
					{
						Pickable pickable = (Pickable)weapon.GetComponent(typeof(Pickable));
						pickable.StartCoroutine(pickable.Pick());
					}
					entry = entry.Remove(0, entry.IndexOf("#") + 2);
					WeaponScript weaponScript = (WeaponScript)weapon.GetComponent(typeof(WeaponScript));
					weaponScript.bulletsInClip = UnityBuiltins.parseInt(entry.Substring(0, entry.IndexOf(" ")));
					clipBullets = weaponScript.bulletsInClip;
					entry = entry.Remove(0, entry.IndexOf(" ") + 1);
				}
				else
				{
					entry = entry.Remove(0, entry.IndexOf(" ") + 1);
				}
				// A negative saved ammo value leaves the inventory slot unchanged. clipBullets
				// resets to 0 once applied, so a following "#" line does not subtract it again.
				if (clipBullets >= 0 && UnityBuiltins.parseInt(entry) >= 0)
				{
					inventoryScript.Ammo[ammoIndex + 1] = UnityBuiltins.parseInt(entry) - clipBullets;
					clipBullets = 0;
				}
				ammoIndex++;
			}
			if (activeWeapon && activeWeapon.GetComponent(typeof(Pickable)))
			{
				Pickable activePickable = (Pickable)activeWeapon.GetComponent(typeof(Pickable));
				activePickable.StartCoroutine(activePickable.Pick());
			}
			BigStore bigStoreScript = bigStore.GetComponent("BigStore") as BigStore;
			// Each store button, list by list, takes the next line without a "#"; lines with "#"
			// are skipped. If the lines run out first, the coroutine ends here and nothing after
			// the store section is restored.
			int itemIndex = nz.GetStringIndexInArray("StoreItems", array) + 1;
			if (itemIndex < lines.Length)
			{
				for (int listIndex = 0; listIndex < bigStoreScript.storeButtonsList.Length; listIndex++)
				{
					BigStoreButton[] buttons = bigStoreScript.storeButtonsList[listIndex].button;
					for (int buttonIndex = 0; buttonIndex < buttons.Length; buttonIndex++)
					{
						while (true)
						{
							if (itemIndex > lines.Length - 1)
							{
								yield break;
							}
							if (lines[itemIndex].IndexOf("#") < 0)
							{
								break;
							}
							itemIndex++;
						}
						string itemState = lines[itemIndex];
						if (listIndex == 2)
						{
							// For list 2 the upgrade level is the single digit after the last
							// space. "Active @ 3" gives level 3, and cutting before the character
							// ahead of "@" leaves the state "Active". An unrecognised state word
							// leaves the button's state unchanged.
							buttons[buttonIndex].level = UnityBuiltins.parseInt(itemState.Substring(itemState.LastIndexOf(" ") + 1, 1));
						}
						if (itemState.IndexOf("@") >= 0)
						{
							itemState = itemState.Substring(0, itemState.IndexOf("@") - 1);
						}
						if (itemState == "Idle")
						{
							buttons[buttonIndex].state = BSItemState.Idle;
						}
						else if (itemState == "NewLisensed")
						{
							buttons[buttonIndex].state = BSItemState.NewLisensed;
						}
						else if (itemState == "Lisensed")
						{
							buttons[buttonIndex].state = BSItemState.Lisensed;
						}
						else if (itemState == "Baught")
						{
							buttons[buttonIndex].state = BSItemState.Baught;
						}
						else if (itemState == "Active")
						{
							buttons[buttonIndex].state = BSItemState.Active;
						}
						else if (itemState == "Null")
						{
							buttons[buttonIndex].state = BSItemState.Null;
						}
						else if (itemState == "NewLevel")
						{
							buttons[buttonIndex].state = BSItemState.NewLevel;
						}
						itemIndex++;
					}
				}
			}
			// First pass, from list 1 on (list 0 is never reapplied): list 2 items that are not
			// Active are applied once per level, and Baught items in other lists are applied.
			// Active items follow in a second pass, so Active effects land after Baught ones.
			for (int listIndex = 1; listIndex < bigStoreScript.storeButtonsList.Length; listIndex++)
			{
				BigStoreButton[] buttons = bigStoreScript.storeButtonsList[listIndex].button;
				for (int buttonIndex = 0; buttonIndex < buttons.Length; buttonIndex++)
				{
					if (listIndex == 2)
					{
						if (buttons[buttonIndex].state != BSItemState.Active)
						{
							int level = buttons[buttonIndex].level;
							for (int k = 0; k < level; k++)
							{
								bigStoreScript.ApplyItem(buttons[buttonIndex], listIndex, true);
							}
						}
					}
					else if (buttons[buttonIndex].state == BSItemState.Baught)
					{
						bigStoreScript.ApplyButtonItem(buttons[buttonIndex], listIndex, buttons[buttonIndex].state, true);
					}
				}
			}
			// Cleared first, so the perk bar is shown only when an Active list-2 item in items
			// base slot 2 is found below.
			playerScript.showPerkBar = false;
			for (int listIndex = 1; listIndex < bigStoreScript.storeButtonsList.Length; listIndex++)
			{
				BigStoreButton[] buttons = bigStoreScript.storeButtonsList[listIndex].button;
				for (int buttonIndex = 0; buttonIndex < buttons.Length; buttonIndex++)
				{
					if (listIndex == 2)
					{
						if (buttons[buttonIndex].state == BSItemState.Active)
						{
							if (buttons[buttonIndex].itemsBaseSlot == 2)
							{
								playerScript.showPerkBar = true;
							}
							int level = buttons[buttonIndex].level;
							for (int k = 0; k < level; k++)
							{
								bigStoreScript.ApplyButtonItem(buttons[buttonIndex], listIndex, buttons[buttonIndex].state, true);
							}
						}
					}
					else if (buttons[buttonIndex].state == BSItemState.Active)
					{
						bigStoreScript.ApplyButtonItem(buttons[buttonIndex], listIndex, buttons[buttonIndex].state, true);
					}
				}
			}
			playerScript.score = UnityBuiltins.parseInt(lines[2]);
			string positionData = lines[3];
			if (positionData != "don't load")
			{
				Vector3 position = playerObject.transform.position;
				position.x = UnityBuiltins.parseFloat(positionData.Substring(0, positionData.IndexOf(" ")));
				playerObject.transform.position = position;
				positionData = positionData.Remove(0, positionData.IndexOf(" ") + 1);
				positionData = positionData.Remove(0, positionData.IndexOf(" ") + 1);
				position = playerObject.transform.position;
				position.z = UnityBuiltins.parseFloat(positionData);
				playerObject.transform.position = position;
			}
			int goalsIndex = nz.GetStringIndexInArray("GoalsData", array) + 1;
			// At any state but the first, goalsData.Length lines after GoalsData are copied into
			// the goals. At state 0 only the total-damage goal is reset to zero.
			if (statesFlow.currentStateIndex != 0)
			{
				int goalLine = goalsIndex;
				if (goalLine < lines.Length)
				{
					float[] goalsData = playerScript.goalsData;
					for (int g = 0; g < goalsData.Length; goalLine++, g++)
					{
						goalsData[g] = UnityBuiltins.parseFloat(lines[goalLine]);
					}
				}
			}
			else
			{
				playerScript.goalsData[playerScript.goalTotalDamageInd] = 0;
			}
			int savedLevel = UnityBuiltins.parseInt(lines[0].Substring(0, lines[0].IndexOf(" ")));
			if (savedLevel == Application.loadedLevel)
			{
				playerScript.goalsData[playerScript.goalDeathCountInd] = UnityBuiltins.parseInt(lines[goalsIndex + playerScript.goalDeathCountInd]);
				print(playerScript.goalsData[playerScript.goalDeathCountInd] + lines[goalsIndex + playerScript.goalDeathCountInd]);
			}
			int towerHP = 0;
			Vector3 towerPosition = default(Vector3);
			Vector2 towerItem = default(Vector2);
			// Taken before any saved tower is placed. Towers created in the loop below are not in
			// the list, so they do not block one another.
			towersOnScene = new UnityScript.Lang.Array(GameObject.FindGameObjectsWithTag("Tower"));
			// Each line up to environment is "slot item hp x y z". "2 1 150.6 4 0 7" places
			// itemsBase[1].slot[2].item[1] at (4, 0, 7) with HP 151, because Convert.ToInt32
			// rounds to the nearest integer.
			for (int t = towersIndex + 1; t < lines.Length; t++)
			{
				string towerEntry = lines[t];
				if (towerEntry == "environment")
				{
					break;
				}
				towerItem.x = UnityBuiltins.parseInt(towerEntry.Substring(0, towerEntry.IndexOf(" ")));
				towerEntry = towerEntry.Remove(0, towerEntry.IndexOf(" ") + 1);
				towerItem.y = UnityBuiltins.parseInt(towerEntry.Substring(0, towerEntry.IndexOf(" ")));
				towerEntry = towerEntry.Remove(0, towerEntry.IndexOf(" ") + 1);
				towerHP = Convert.ToInt32(UnityBuiltins.parseFloat(towerEntry.Substring(0, towerEntry.IndexOf(" "))));
				towerEntry = towerEntry.Remove(0, towerEntry.IndexOf(" ") + 1);
				towerPosition.x = UnityBuiltins.parseFloat(towerEntry.Substring(0, towerEntry.IndexOf(" ")));
				towerEntry = towerEntry.Remove(0, towerEntry.IndexOf(" ") + 1);
				towerPosition.y = UnityBuiltins.parseFloat(towerEntry.Substring(0, towerEntry.IndexOf(" ")));
				towerEntry = towerEntry.Remove(0, towerEntry.IndexOf(" ") + 1);
				towerPosition.z = UnityBuiltins.parseFloat(towerEntry);
				// A saved tower is skipped when a pre-existing tower lies within squared distance
				// 0.2 of its position, about 0.45 units.
				if (alreadyTowerInThisPos(towerPosition))
				{
					continue;
				}
				int slotIndex = (int)towerItem.x;
				int slotItemIndex = (int)towerItem.y;
				GameObject towerPrefab = null;
				GameObject existingHome = null;
				if (towerItem.x == 6f)
				{
					int index = (int)towerItem.y;
					towerPrefab = bigStoreScript.itemsBase[1].slot[6].item[index];
					// A Home item is not created again when a collider named Home is found within
					// 10000 units in the layers the mask value selects. Instead, the scene's Home
					// animation is sped up.
					if (towerPrefab.name.IndexOf("Home") >= 0)
					{
						int value = 32768;
						towers = Physics.OverlapSphere(transform.position, 10000f, value);
						for (int c = 0; c < towers.Length; c++)
						{
							if (towers[c].gameObject.name.IndexOf("Home") >= 0)
							{
								towerPrefab = null;
								existingHome = towers[c].gameObject;
								break;
							}
						}
					}
				}
				else
				{
					towerPrefab = bigStoreScript.itemsBase[1].slot[slotIndex].item[slotItemIndex];
				}
				if (towerPrefab)
				{
					GameObject tower = (GameObject)Instantiate(towerPrefab, towerPosition, Quaternion.identity);
					TowerLifeControl towerLifeControl = (TowerLifeControl)tower.GetComponent(typeof(TowerLifeControl));
					towerLifeControl.SetHP(towerHP, true);
					towerLifeControl.ApplyDamage(0f);
					Destroy(tower.GetComponent(typeof(PlaceTowerChecker)));
				}
				if (existingHome)
				{
					GameObject.Find("Home").gameObject.animation["Take 001"].speed = 6f;
				}
			}
			// Every Tower-tagged object with a TowerScript is counted, including towers that were
			// in the scene before loading.
			GameObject[] towerObjects = GameObject.FindGameObjectsWithTag("Tower");
			for (int w = 0; w < towerObjects.Length; w++)
			{
				if (towerObjects[w].GetComponent(typeof(TowerScript)))
				{
					currentWeight += ((TowerScript)towerObjects[w].GetComponent(typeof(TowerScript))).weight;
				}
			}
			int destructableIndex = 0;
			int environmentLine = environmentIndex;
			// Lines from environment up to lights map, in order, onto destructableObjects. A value
			// of 0 destroys that object and any other value keeps it, so "1","0" destroys only the
			// second.
			while (environmentLine < lines.Length)
			{
				if (lines[environmentLine] == "lights")
				{
					break;
				}
				if (UnityBuiltins.parseInt(lines[environmentLine]) == 0)
				{
					Destroy(destructableObjects[destructableIndex]);
				}
				destructableIndex++;
				environmentLine++;
			}
			LightManage lightManage = (LightManage)GameObject.Find("LightManage").GetComponent(typeof(LightManage));
			// The line after lights is "on", another value for off, or "don't load" to use the
			// scene's default light state.
			if (lines[environmentLine + 1] != "don't load")
			{
				if (lines[environmentLine + 1] == "on")
				{
					lightManage.TurnLight(true);
				}
				else
				{
					lightManage.TurnLight(false);
				}
			}
			else
			{
				lightManage.TurnLight(lightManage.sceneLightsOn);
			}
		}
		// This and the following lookups run only when a save file was read; with no save file
		// the scene stays as Start set it up.
		if (lines == null)
		{
			yield break;
		}
		int secondLifeIndex;
		for (secondLifeIndex = 0; secondLifeIndex < lines.Length; secondLifeIndex++)
		{
			if (lines[secondLifeIndex] == "SecondLife")
			{
				break;
			}
		}
		// Only "1" right after the SecondLife marker grants a second life; anything else clears
		// it.
		if (lines[secondLifeIndex + 1] == "1")
		{
			playerScript.secondLife = true;
		}
		else
		{
			playerScript.secondLife = false;
		}
		int storeScoreIndex = nz.GetStringIndexInArray("StoreScore", array) + 1;
		playerScript.storeScore = UnityBuiltins.parseInt(lines[storeScoreIndex]);
		int coinsIndex;
		// Both coin markers are searched from the environment section onward, so they must appear
		// after it in save.k. Their values are parsed as floats and rounded to ints.
		for (coinsIndex = environmentIndex; coinsIndex < lines.Length; coinsIndex++)
		{
			if (lines[coinsIndex] == "TargetCoins")
			{
				break;
			}
		}
		coinsIndex++;
		targetCoinsNumber = Convert.ToInt32(UnityBuiltins.parseFloat(lines[coinsIndex]));
		for (coinsIndex = environmentIndex; coinsIndex < lines.Length; coinsIndex++)
		{
			if (lines[coinsIndex] == "InstedCoins")
			{
				break;
			}
		}
		coinsIndex++;
		instedCoinsNumber = Convert.ToInt32(UnityBuiltins.parseFloat(lines[coinsIndex]));
		// Looked up by the fixed name AudioManager rather than audioManagerName. The audio manager
		// then reads its own data from the same save file.
		GameObject audioManagerObject = GameObject.Find("AudioManager");
		if (audioManagerObject)
		{
			audioManagerScr = audioManagerObject.GetComponent(typeof(AudioManager)) as AudioManager;
		}
		audioManagerScr.FileLoad(dataPath + "/SD/save.k");
		CameraScript cameraScript = registry.cam;
		int cameraModeIndex = nz.GetStringIndexInArray("CameraModeData", array);
		// Only a marker found at a position above zero counts. Each camera mode also sets a
		// quality level: top 0, back 1, towerPlacing 2.
		if (cameraModeIndex > 0)
		{
			string cameraMode = lines[cameraModeIndex + 1];
			if (cameraMode == "top")
			{
				QualitySettings.SetQualityLevel(0, false);
				cameraScript.SwitchCameraWatchMode(CameraWatchMode.top);
			}
			else if (cameraMode == "back")
			{
				QualitySettings.SetQualityLevel(1, false);
				cameraScript.SwitchCameraWatchMode(CameraWatchMode.back);
			}
			else if (cameraMode == "towerPlacing")
			{
				QualitySettings.SetQualityLevel(2, false);
				cameraScript.SwitchCameraWatchMode(CameraWatchMode.towerPlacing);
			}
		}
		StatesFlow gameStatesFlow = (StatesFlow)GameObject.Find("GameStates").GetComponent(typeof(StatesFlow));
		int stateIndex = gameStatesFlow.currentStateIndex;
		// Walks back from the current state until a state with DestroyCurrentObjectiveMessage or
		// the first state. At the nearest state whose load objects include a CurrentObjective
		// message, that object is instantiated unless it is the current state. Setting stateIndex
		// to 0 then lets the decrement end the loop.
		while (stateIndex >= 0)
		{
			if (gameStatesFlow.awc[stateIndex].GetComponent(typeof(DestroyCurrentObjectiveMessage)))
			{
				break;
			}
			InstantiateGOOnLoad instantiateGOOnLoad = gameStatesFlow.awc[stateIndex].GetComponent(typeof(InstantiateGOOnLoad)) as InstantiateGOOnLoad;
			if (instantiateGOOnLoad)
			{
				GameObject[] objectsOnLoad = instantiateGOOnLoad.GO;
				for (int o = 0; o < objectsOnLoad.Length; o++)
				{
					if (objectsOnLoad[o].GetComponent(typeof(ShowMessage)))
					{
						MsgType msgType = ((ShowMessage)objectsOnLoad[o].GetComponent(typeof(ShowMessage))).message.msgType;
						if (msgType == MsgType.CurrentObjective)
						{
							if (stateIndex != gameStatesFlow.currentStateIndex)
							{
								Instantiate(objectsOnLoad[o], Vector3.zero, Quaternion.identity);
							}
							stateIndex = 0;
							break;
						}
					}
				}
			}
			stateIndex--;
		}
		gPTypeController.playMenuLoadMode = false;
		// The state index is read before the one-second wait. If it is 0 and the scene is not 1,
		// Save(false, -1, -1) is then called on the nz component of the Save object.
		int loadedStateIndex = ((StatesFlow)GameObject.Find("GameStates").GetComponent("StatesFlow")).currentStateIndex;
		yield return new WaitForSeconds(1f);
		if (loadedStateIndex == 0 && Application.loadedLevel != 1)
		{
			((nz)GameObject.Find("Save").GetComponent(typeof(nz))).Save(false, -1, -1);
		}
	}

	/// <summary>
	/// Element 7 of Settings.k picks the quality level and a detail entry. "0" and "1" use
	/// detalizationLevelFeatures[0], "2" to "4" use [1], and "5" uses [2]; levels 3 to 5 apply
	/// expensive changes. Any other value falls back to quality 3 with entry [1], so "4" and an
	/// unknown value differ only in the quality level.
	/// </summary>
	public virtual void applySettings()
	{
		UnityScript.Lang.Array array = nz.FileToArray(dataPath + "/Settings.k");
		string obj = array[7] as string;
		if (obj == "0")
		{
			QualitySettings.SetQualityLevel(0, false);
			detalizationLevel = detalizationLevelFeatures[0].detalizationLevel;
			ApplyDetalizationLevel(detalizationLevelFeatures[0].detalizationLevel);
			return;
		}
		if (obj == "1")
		{
			QualitySettings.SetQualityLevel(1, false);
			detalizationLevel = detalizationLevelFeatures[0].detalizationLevel;
			ApplyDetalizationLevel(detalizationLevelFeatures[0].detalizationLevel);
			return;
		}
		if (obj == "2")
		{
			QualitySettings.SetQualityLevel(2, false);
			detalizationLevel = detalizationLevelFeatures[1].detalizationLevel;
			ApplyDetalizationLevel(detalizationLevelFeatures[1].detalizationLevel);
			return;
		}
		if (obj == "3")
		{
			QualitySettings.SetQualityLevel(3, true);
			detalizationLevel = detalizationLevelFeatures[1].detalizationLevel;
			ApplyDetalizationLevel(detalizationLevelFeatures[1].detalizationLevel);
			return;
		}
		if (obj == "4")
		{
			QualitySettings.SetQualityLevel(4, true);
			detalizationLevel = detalizationLevelFeatures[1].detalizationLevel;
			ApplyDetalizationLevel(detalizationLevelFeatures[1].detalizationLevel);
			return;
		}
		if (obj == "5")
		{
			QualitySettings.SetQualityLevel(5, true);
			detalizationLevel = detalizationLevelFeatures[2].detalizationLevel;
			ApplyDetalizationLevel(detalizationLevelFeatures[2].detalizationLevel);
			return;
		}
		QualitySettings.SetQualityLevel(3, true);
		detalizationLevel = detalizationLevelFeatures[1].detalizationLevel;
		ApplyDetalizationLevel(detalizationLevelFeatures[1].detalizationLevel);
	}

	/// <summary>
	/// Compares squared distances with the towersOnScene snapshot, so only towers present before
	/// Load placed any can match.
	/// </summary>
	public virtual bool alreadyTowerInThisPos(Vector3 pos)
	{
		IEnumerator enumerator = towersOnScene.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject current = (GameObject)enumerator.Current;
			if ((current.transform.position - pos).sqrMagnitude < 0.2f)
			{
				print(current.transform.position + " " + pos);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Makes sure the settings file is in place before reading it. Element 1 equal to redbloodon
	/// selects the standard effects, and any other value selects the child mode. Without the file
	/// the mode is left unchanged.
	/// </summary>
	public virtual void ResetViolanceMode()
	{
		MainMenuSettings.CheckSettingsFile();
		if (System.IO.File.Exists(dataPath + "/Settings.k"))
		{
			UnityScript.Lang.Array array = nz.FileToArray(dataPath + "/Settings.k");
			if ((array[1] as string) == "redbloodon")
			{
				modeOfEffects = ModeOfEffects.standart;
				return;
			}
			modeOfEffects = ModeOfEffects.child;
		}
	}

	/// <summary>
	/// Maps a help number to an eventHelps slot: 1, 8, 9 and 16 to slots 0 to 3, and 104 to 108 to
	/// slots 4 to 8. Any other number leaves go null. The same number also indexes notShowedHelps,
	/// so that array must reach index 108.
	/// </summary>
	public virtual IEnumerator ShowHelp(int ind)
	{
		GameObject go = null;
		switch (ind)
		{
		case 1:
			go = eventHelps[0];
			break;
		case 8:
			go = eventHelps[1];
			break;
		case 9:
			go = eventHelps[2];
			break;
		case 16:
			go = eventHelps[3];
			break;
		case 104:
			go = eventHelps[4];
			break;
		case 105:
			go = eventHelps[5];
			break;
		case 106:
			go = eventHelps[6];
			break;
		case 107:
			go = eventHelps[7];
			break;
		case 108:
			go = eventHelps[8];
			break;
		}
		// A help whose first entry has a negative index is shown whenever it is asked for. A
		// non-negative index requires the flag for this help number to be true.
		if (((HelpScript)go.GetComponent(typeof(HelpScript))).helps[0].index >= 0 && !notShowedHelps[ind])
		{
			yield break;
		}
		// Instantiated copies carry the prefab name plus Unity's clone suffix, so this name test
		// catches a copy of the same help that is already active.
		if (currentActiveHelp != null && currentActiveHelp.name.IndexOf(go.name) >= 0)
		{
			yield break;
		}
		GameObject goInst = (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
		if (ind == 105)
		{
			// Help 105 is parented to the current state's transform.
			goInst.transform.parent = MainSettingsController.registry.currentState.transform;
		}
		// After four frames, the flag at the help's own index is cleared so it does not show
		// again. That index can differ from the help number passed in.
		if (((HelpScript)go.GetComponent(typeof(HelpScript))).helps[0].index > 0)
		{
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			notShowedHelps[((HelpScript)go.GetComponent(typeof(HelpScript))).helps[0].index] = false;
		}
	}

	/// <summary>
	/// Forwards to the audio manager found in Awake or Load, and needs it to be present.
	/// </summary>
	public virtual void SetMainVolume(float volume)
	{
		audioManagerScr.SetMainVolume(volume);
	}

	public virtual void SetMusicVolume(float volume)
	{
		audioManagerScr.SetMusicVolume(volume);
	}

	/// <summary>
	/// Sends ResetControl to each named object that exists. A missing name is skipped, with no
	/// error.
	/// </summary>
	public virtual void ResetControl()
	{
		string[] array = alternateControlableGOs;
		for (int i = 0; i < array.Length; i++)
		{
			string objectName = array[i];
			if (GameObject.Find(objectName) != null)
			{
				GameObject.Find(objectName).SendMessage("ResetControl");
			}
		}
	}

	/// <summary>
	/// Each level turns object groups on or off by their tag. It then applies every features entry
	/// for that level in array order, so a later matching entry overrides an earlier one. Camera
	/// effects change only if they were enabled at Awake, because available is always true. Object
	/// limits, projector timers and shaders follow. Groups marked thisLevelOnly for a lower level
	/// are left untouched rather than switched off.
	/// </summary>
	public virtual void ApplyDetalizationLevel(DetalizationLevel level)
	{
		bool available = true;
		int num = 0;
		DetalizationLevel detalizationLevel = level;
		if (detalizationLevel == DetalizationLevel.high)
		{
			DetalizationLevelObjects[] array = detalizationLevelObjects;
			for (int j = 0; j < array.Length; j++)
			{
				DetalizationLevelObjects detalizationLevelObjects = array[j];
				DetalizationLevel detalizationLevel2 = detalizationLevelObjects.detalizationLevel;
				if (detalizationLevel2 == DetalizationLevel.high)
				{
					GameObject[] gameObjects = detalizationLevelObjects.gameObjects;
					for (int k = 0; k < gameObjects.Length; k++)
					{
						GameObject gameObject = gameObjects[k];
						gameObject.SetActiveRecursively(true);
					}
				}
				else if (detalizationLevel2 == DetalizationLevel.medium)
				{
					if (!detalizationLevelObjects.thisLevelOnly)
					{
						GameObject[] gameObjects2 = detalizationLevelObjects.gameObjects;
						for (int k = 0; k < gameObjects2.Length; k++)
						{
							GameObject gameObject2 = gameObjects2[k];
							gameObject2.SetActiveRecursively(true);
						}
					}
				}
				else if (detalizationLevel2 == DetalizationLevel.low && !detalizationLevelObjects.thisLevelOnly)
				{
					GameObject[] gameObjects3 = detalizationLevelObjects.gameObjects;
					for (int k = 0; k < gameObjects3.Length; k++)
					{
						GameObject gameObject3 = gameObjects3[k];
						gameObject3.SetActiveRecursively(true);
					}
				}
			}
			DetalizationLevelFeatures[] array2 = detalizationLevelFeatures;
			for (int j = 0; j < array2.Length; j++)
			{
				DetalizationLevelFeatures detalizationLevelFeatures = array2[j];
				if (detalizationLevelFeatures.detalizationLevel == DetalizationLevel.high)
				{
					if (SSAOScript != null && SSAOAvailable == available)
					{
						(SSAOScript as MonoBehaviour).enabled = detalizationLevelFeatures.ssao;
					}
					if (ContrastEnhanceScript != null && ContrastEnhanceAvailable == available)
					{
						(ContrastEnhanceScript as MonoBehaviour).enabled = detalizationLevelFeatures.contrastEnhance;
					}
					if (SunShaftsScript != null && SunShaftsAvailable == available)
					{
						(SunShaftsScript as MonoBehaviour).enabled = detalizationLevelFeatures.sunShafts;
					}
					if (CreaseScript != null && CreaseAvailable == available)
					{
						(CreaseScript as MonoBehaviour).enabled = detalizationLevelFeatures.crease;
					}
					if (AntialiasingAsPostEffectScript != null && AntialiasingAsPostEffectAvailable == available)
					{
						(AntialiasingAsPostEffectScript as MonoBehaviour).enabled = detalizationLevelFeatures.antialiasing;
					}
					// Each amount controller takes the limit at its own index. Controllers beyond
					// the entry's list get the parameterless SetLimit default instead.
					num = 0;
					while (num < objectAmountControllers.Length)
					{
						if (num >= detalizationLevelFeatures.objectsOnSceneLimits.Length)
						{
							objectAmountControllers[num].SetLimit();
						}
						else
						{
							objectAmountControllers[num].SetLimit(detalizationLevelFeatures.objectsOnSceneLimits[num]);
						}
						num++;
					}
					num = 0;
					while (num < projectors.Length)
					{
						projectors[num].SetTimers(detalizationLevelFeatures.projectorsDestroyTimer, detalizationLevelFeatures.projectorsDestroyLength);
						num++;
					}
					// Shaders are applied pairwise up to the shorter list. With 4 materials and 3
					// shaders, the fourth material keeps its current shader.
					int num2;
					if (changeableMaterials.Length <= detalizationLevelFeatures.shaders.Length)
					{
						num2 = changeableMaterials.Length;
					}
					else
					{
						num2 = detalizationLevelFeatures.shaders.Length;
					}
					materialsLength = num2;
					num = 0;
					while (num < materialsLength)
					{
						changeableMaterials[num].shader = detalizationLevelFeatures.shaders[num];
						num++;
					}
				}
			}
			return;
		}
		// At medium, high groups are turned off and medium groups on, while low groups follow the
		// same thisLevelOnly rule as at high.
		if (detalizationLevel == DetalizationLevel.medium)
		{
			DetalizationLevelObjects[] array3 = detalizationLevelObjects;
			for (int j = 0; j < array3.Length; j++)
			{
				DetalizationLevelObjects detalizationLevelObjects2 = array3[j];
				DetalizationLevel detalizationLevel3 = detalizationLevelObjects2.detalizationLevel;
				if (detalizationLevel3 == DetalizationLevel.high)
				{
					GameObject[] gameObjects4 = detalizationLevelObjects2.gameObjects;
					for (int k = 0; k < gameObjects4.Length; k++)
					{
						GameObject gameObject4 = gameObjects4[k];
						gameObject4.SetActiveRecursively(false);
					}
				}
				else if (detalizationLevel3 == DetalizationLevel.medium)
				{
					GameObject[] gameObjects5 = detalizationLevelObjects2.gameObjects;
					for (int k = 0; k < gameObjects5.Length; k++)
					{
						GameObject gameObject5 = gameObjects5[k];
						gameObject5.SetActiveRecursively(true);
					}
				}
				else if (detalizationLevel3 == DetalizationLevel.low && !detalizationLevelObjects2.thisLevelOnly)
				{
					GameObject[] gameObjects6 = detalizationLevelObjects2.gameObjects;
					for (int k = 0; k < gameObjects6.Length; k++)
					{
						GameObject gameObject6 = gameObjects6[k];
						gameObject6.SetActiveRecursively(true);
					}
				}
			}
			DetalizationLevelFeatures[] array4 = detalizationLevelFeatures;
			for (int j = 0; j < array4.Length; j++)
			{
				DetalizationLevelFeatures detalizationLevelFeatures2 = array4[j];
				if (detalizationLevelFeatures2.detalizationLevel == DetalizationLevel.medium)
				{
					if (SSAOScript != null && SSAOAvailable == available)
					{
						(SSAOScript as MonoBehaviour).enabled = detalizationLevelFeatures2.ssao;
					}
					if (ContrastEnhanceScript != null && ContrastEnhanceAvailable == available)
					{
						(ContrastEnhanceScript as MonoBehaviour).enabled = detalizationLevelFeatures2.contrastEnhance;
					}
					if (SunShaftsScript != null && SunShaftsAvailable == available)
					{
						(SunShaftsScript as MonoBehaviour).enabled = detalizationLevelFeatures2.sunShafts;
					}
					if (CreaseScript != null && CreaseAvailable == available)
					{
						(CreaseScript as MonoBehaviour).enabled = detalizationLevelFeatures2.crease;
					}
					if (AntialiasingAsPostEffectScript != null && AntialiasingAsPostEffectAvailable == available)
					{
						(AntialiasingAsPostEffectScript as MonoBehaviour).enabled = detalizationLevelFeatures2.antialiasing;
					}
					num = 0;
					while (num < objectAmountControllers.Length)
					{
						if (num >= detalizationLevelFeatures2.objectsOnSceneLimits.Length)
						{
							objectAmountControllers[num].SetLimit();
						}
						else
						{
							objectAmountControllers[num].SetLimit(detalizationLevelFeatures2.objectsOnSceneLimits[num]);
						}
						num++;
					}
					num = 0;
					while (num < projectors.Length)
					{
						projectors[num].SetTimers(detalizationLevelFeatures2.projectorsDestroyTimer, detalizationLevelFeatures2.projectorsDestroyLength);
						num++;
					}
					int num2;
					if (changeableMaterials.Length <= detalizationLevelFeatures2.shaders.Length)
					{
						num2 = changeableMaterials.Length;
					}
					else
					{
						num2 = detalizationLevelFeatures2.shaders.Length;
					}
					materialsLength = num2;
					num = 0;
					while (num < materialsLength)
					{
						changeableMaterials[num].shader = detalizationLevelFeatures2.shaders[num];
						num++;
					}
				}
			}
			return;
		}
		// Any value other than the three known levels changes nothing.
		if (detalizationLevel != DetalizationLevel.low)
		{
			return;
		}
		DetalizationLevelObjects[] array5 = detalizationLevelObjects;
		for (int j = 0; j < array5.Length; j++)
		{
			DetalizationLevelObjects detalizationLevelObjects3 = array5[j];
			DetalizationLevel detalizationLevel4 = detalizationLevelObjects3.detalizationLevel;
			// At low, high and medium groups are turned off whatever their thisLevelOnly flag, and
			// low groups are turned on.
			if (detalizationLevel4 == DetalizationLevel.high || detalizationLevel4 == DetalizationLevel.medium)
			{
				GameObject[] gameObjects7 = detalizationLevelObjects3.gameObjects;
				for (int k = 0; k < gameObjects7.Length; k++)
				{
					GameObject gameObject7 = gameObjects7[k];
					gameObject7.SetActiveRecursively(false);
				}
			}
			else if (detalizationLevel4 == DetalizationLevel.low)
			{
				GameObject[] gameObjects8 = detalizationLevelObjects3.gameObjects;
				for (int k = 0; k < gameObjects8.Length; k++)
				{
					GameObject gameObject8 = gameObjects8[k];
					gameObject8.SetActiveRecursively(true);
				}
			}
		}
		DetalizationLevelFeatures[] array6 = detalizationLevelFeatures;
		for (int j = 0; j < array6.Length; j++)
		{
			DetalizationLevelFeatures detalizationLevelFeatures3 = array6[j];
			if (detalizationLevelFeatures3.detalizationLevel == DetalizationLevel.low)
			{
				if (SSAOScript != null && SSAOAvailable == available)
				{
					(SSAOScript as MonoBehaviour).enabled = detalizationLevelFeatures3.ssao;
				}
				if (ContrastEnhanceScript != null && ContrastEnhanceAvailable == available)
				{
					(ContrastEnhanceScript as MonoBehaviour).enabled = detalizationLevelFeatures3.contrastEnhance;
				}
				if (SunShaftsScript != null && SunShaftsAvailable == available)
				{
					(SunShaftsScript as MonoBehaviour).enabled = detalizationLevelFeatures3.sunShafts;
				}
				if (CreaseScript != null && CreaseAvailable == available)
				{
					(CreaseScript as MonoBehaviour).enabled = detalizationLevelFeatures3.crease;
				}
				if (AntialiasingAsPostEffectScript != null && AntialiasingAsPostEffectAvailable == available)
				{
					(AntialiasingAsPostEffectScript as MonoBehaviour).enabled = detalizationLevelFeatures3.antialiasing;
				}
				num = 0;
				while (num < objectAmountControllers.Length)
				{
					if (num >= detalizationLevelFeatures3.objectsOnSceneLimits.Length)
					{
						objectAmountControllers[num].SetLimit();
					}
					else
					{
						objectAmountControllers[num].SetLimit(detalizationLevelFeatures3.objectsOnSceneLimits[num]);
					}
					num++;
				}
				num = 0;
				while (num < projectors.Length)
				{
					projectors[num].SetTimers(detalizationLevelFeatures3.projectorsDestroyTimer, detalizationLevelFeatures3.projectorsDestroyLength);
					num++;
				}
				int num2;
				if (changeableMaterials.Length <= detalizationLevelFeatures3.shaders.Length)
				{
					num2 = changeableMaterials.Length;
				}
				else
				{
					num2 = detalizationLevelFeatures3.shaders.Length;
				}
				materialsLength = num2;
				num = 0;
				while (num < materialsLength)
				{
					changeableMaterials[num].shader = detalizationLevelFeatures3.shaders[num];
					num++;
				}
			}
		}
	}

	/// <summary>
	/// Waits while the flag is raised. The hit counts only once the cooldown has passed, and perk
	/// value is added unless slowing is set or the player is using the chainsaw.
	/// </summary>
	public virtual IEnumerator addHitCounter(float perkAddValue)
	{
		while (addingHitCounter)
		{
			yield return null;
		}
		if (!(nextHitCount >= Time.time))
		{
			if (!slowing && !MainSettingsController.registry.playerScript.Chainsawing)
			{
				MainSettingsController.registry.playerScript.AddPerkValue(perkAddValue);
			}
			addingHitCounter = true;
			hitCounter++;
			nextHitCount = Time.time + timerHitCount;
			addingHitCounter = false;
		}
	}

	/// <summary>
	/// Same cooldown scheme as addHitCounter, using timerShotCount, with no perk value.
	/// </summary>
	public virtual IEnumerator addShotCounter()
	{
		while (addingShotCounter)
		{
			yield return null;
		}
		if (!(nextShotCount >= Time.time))
		{
			addingShotCounter = true;
			shotCounter++;
			nextShotCount = Time.time + timerShotCount;
			addingShotCounter = false;
		}
	}

	/// <summary>
	/// The ratio of counted hits to counted shots: 30 hits and 40 shots give 0.75. With no shots it
	/// returns 0 instead of dividing by zero.
	/// </summary>
	public virtual float getAccuracy()
	{
		float hits = hitCounter;
		float shots = shotCounter;
		if (shots != 0f)
		{
			return hits / shots;
		}
		return 0f;
	}

	public virtual void registerWaitHelp(HelpScript help)
	{
		// Inserts at the front, so this help becomes the next one activated.
		waitHelpsStack.Unshift(help);
	}

	/// <summary>
	/// Does nothing when the stack is empty. Otherwise it clears currentActiveHelp so ShowHelp no
	/// longer blocks on it, removes the newest help and activates it at its own currentHelp.
	/// </summary>
	public virtual void activateNextHelpInStack()
	{
		if (waitHelpsStack.length <= 0)
		{
			return;
		}
		currentActiveHelp = null;
		object obj = waitHelpsStack[0];
		waitHelpsStack.Shift();
		HelpScript help = (HelpScript)obj;
		help.SetCurentHelp(help.currentHelp);
	}
}
