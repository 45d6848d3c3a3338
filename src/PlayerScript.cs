/*
 * Drives the player character each frame. It moves the CharacterController from the keyboard axes
 * or by click-to-move, turns the legs and body with matching animations, reads weapon and perk
 * input, pulls nearby souls and items, and handles damage, delayed regeneration and the death
 * sequence. While activeMode is true, Update is the hub: it runs the pulls and the Space-key
 * slowdown, then MoveControl, MoveAnimating, SwitchGunTracking and TurnAnimating in that order,
 * then drains the perk bar. Speed is shared state: SetSpeed writes it together with the run
 * animation rates, and other scripts stack changes on it through changeSpeed and turnNormalSpeed
 * around the normalSpeed baseline. Awake needs a MainSettingsController object in the scene, Start
 * caches the scene objects that the per-frame code reads, and readyToGo stays false until
 * SetDifficulitySettings has finished.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(InventoryScript))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(CharacterController))]
public class PlayerScript : MonoBehaviour
{
	public GameObject[] hands;

	public GameObject PauseGUIInst;

	/// <summary>
	/// Scaled once by the difficulty coefficient in SetDifficulitySettings. ApplyDamage and AddHP
	/// treat a fifth of it as the low-HP line, and regenOnHpPersent percent of it as the
	/// regeneration ceiling.
	/// </summary>
	public float MaxHP = 100f;

	public float speed = 6f;

	public bool jump;

	public float jumpSpeed = 8f;

	public Texture2D PerkBarBG;

	public Texture2D PerkBarPot;

	public Texture2D perkBarFG;

	/// <summary>
	/// Copied from the settings registry in ResetPerkBarGUI and used to scale every perk bar size,
	/// so it is zero until that coroutine has run.
	/// </summary>
	private float guiScale;

	public float runAnimationSpeedCoeff = 1f;

	public float runBackAnimationSpeedCoeff = 1f;

	public AudioClip deathSound;

	public AudioClip lowHPSound;

	public AudioClip hitSound;

	public Transform deadReplacement;

	[HideInInspector]
	public GamePauseGUI PauseGUIScr;

	public float gravity = 20f;

	public int score;

	public int storeScore;

	public int ScoreToChart;

	public Transform DeathGUIInst;

	public float scoreMultyply = 1f;

	/// <summary>
	/// ApplyDamage ignores every call once this is at or below zero, so a dead player cannot be hit
	/// again or healed through negative damage.
	/// </summary>
	public float hitPoints = 100f;

	public bool scrollLock;

	public Transform objectLookAt;

	private Transform objectOrientingPlane;

	private Transform GUI_element;

	private GUIScript GUI_Scr;

	public InventoryScript inv;

	private object df;

	[HideInInspector]
	public Vector3 moveDirection;

	/// <summary>
	/// Taken from the flags returned by the last controller.Move call, so it lags movement by one
	/// frame.
	/// </summary>
	private bool grounded;

	private Quaternion targetRotation;

	/// <summary>
	/// Seconds since the last change in movement input, reset after one second. TurnPelvis divides
	/// it by 3 and uses it as a lerp factor, so the legs move at most about a third of the way
	/// toward their target angle per reset cycle.
	/// </summary>
	public float turnLegsTime;

	private bool b_turned;

	public bool captured;

	public float gunDamageCoef = 1f;

	public float gunSpreadCoef = 1f;

	public float curTimeScale = 1f;

	private CharacterController controller;

	public float perkAdd = 3f;

	/// <summary>
	/// Perk charge, kept in the range 0 to 100 by AddPerkValue, and also lowered directly when a
	/// perk is summoned.
	/// </summary>
	public float perkBarValue;

	public bool perkAvailable;

	public float ScreenSpaceSynh;

	private float perkBarHeight;

	private float perkBarHeightPercent;

	private float startXpos;

	/// <summary>
	/// Last overlap result for souls, reused every frame until the next rescan. Entries can be
	/// destroyed between rescans, which is why the loops test each one before use.
	/// </summary>
	public Collider[] souls;

	public Collider[] items;

	private Collider[] dgd;

	private float lastItemsCheck;

	private float lastSoulsCheck;

	public float spaceSpeedController = 1f;

	public bool pullEverithing = true;

	public float activePullingSpeed = 120f;

	public float activePullingDistance = 150f;

	private float lastSOSSend;

	private Collider[] towers;

	public bool lockDamage;

	/// <summary>
	/// Baseline speed set by SetDifficulitySettings, which SetSpeed returns to when no outside
	/// modifier is active.
	/// </summary>
	public float normalSpeed;

	public bool regenByTower;

	private float assignedRunAnimWithSpeed;

	[HideInInspector]
	public float angleToAim;

	[HideInInspector]
	public Transform legBone;

	[HideInInspector]
	public Transform bodyBone;

	public Transform gunPlace;

	public bool showGUI = true;

	public KeyCode activePerkButton;

	private KeyCode alternateMoveButton;

	public GameObject ActivePerk;

	public bool Chainsawing;

	public float longPerkMin;

	/// <summary>
	/// Squared distance to the aim marker, so the 100 tested in MoveAnimating means 10 world units.
	/// </summary>
	public float sqrRangeToGunAim;

	private bool lockTurnLegs;

	private float biginAngle;

	[HideInInspector]
	public bool IsDeath;

	public bool activePerkWithWeapon;

	/// <summary>
	/// Facing sector from 1 to 4, relative to the orienting plane, filled in by WhatQuarter.
	/// </summary>
	private float quarter;

	private float turnAngle;

	/// <summary>
	/// Perk bar cost of one summon and, while chainsawing, the drain per second.
	/// </summary>
	public float subPerkBarValPerSummonPerk;

	public int prevGunIndex;

	public GameObject perkInstance;

	private TowerStore TSScr;

	private GameObject PS;

	public bool twiceSummonAblePerk;

	public bool showPerkBar;

	private Vector3 targetPosition;

	private float altHorizontal;

	private float altVertical;

	public bool secondLife;

	/// <summary>
	/// Per-session statistics indexed by the goal*Ind fields, which Awake fixes at 0 to 5, so the
	/// array must hold at least six entries.
	/// </summary>
	public float[] goalsData;

	public int goalDestroyedTowersInd;

	public int goalTotalDamageInd = 1;

	public int goalDeathCountInd = 2;

	public int goalAccuracyInd = 3;

	public int goalTimeInd = 4;

	public int soulsInd = 5;

	public GameObject AudioObject;

	private bool blockMoving;

	public AudioClip deathMusic;

	public GameObject planeForAlt;

	public float stillTimeBeforeRegen = 3f;

	public float regenOnHpPersent = 30f;

	public float regenSpeed = 0.3f;

	/// <summary>
	/// Bumped on every positive hit. A regen coroutine remembers the value it started with and
	/// stops as soon as the value changes.
	/// </summary>
	private int hitSeed;

	/// <summary>
	/// Number of outside speed changes still active. changeSpeed raises it, turnNormalSpeed lowers
	/// it, and switchActiveMode clears it.
	/// </summary>
	private int speedModifiersScriptsNow;

	private bool speedModifiedOutside;

	private bool stopBecauseFall;

	private KeyCode currentShootBtn;

	public WeaponScript weaponScript;

	public KeyCode shootButton;

	/// <summary>
	/// True while click-to-move is steering toward targetPosition. It overrides the keyboard
	/// moveDirection and is cleared by StopWalk or CheckStop.
	/// </summary>
	private bool moveToAltTargetPos;

	private Vector3 normalizedMoveDirection;

	/// <summary>
	/// Position sampled by CheckStop every half second to detect that click-to-move has stalled.
	/// </summary>
	private Vector3 prevPlayerPosition = Vector3.zero;

	public GameObject altMovePositionGO;

	private GameObject altMovePositionInst;

	[HideInInspector]
	public float iceLakeCoef = 1f;

	public bool checkFall;

	private Vector3 nextPos = Vector3.zero;

	private float colliderRadius;

	/// <summary>
	/// When false, Update returns at once, so nothing moves, animates or reads input.
	/// </summary>
	private bool activeMode = true;

	private GameObject sphere;

	private Rect perkBarFGRect;

	/// <summary>
	/// Set at the end of SetDifficulitySettings. Until then Update never forces speed back to
	/// normalSpeed.
	/// </summary>
	private bool readyToGo;

	public virtual void setBlockMoving(bool _value)
	{
	}

	public virtual void Awake()
	{
		// The controller radius is local, so it is multiplied by the x scale to get a world
		// radius, for example 0.5 * 2 = 1.
		colliderRadius = ((CharacterController)gameObject.GetComponent(typeof(CharacterController))).radius * transform.localScale.x;
		// The goal indices are reset here so that values set in the Inspector cannot move the
		// slots that ApplyDamage and DeathMenu write to.
		goalDestroyedTowersInd = 0;
		goalTotalDamageInd = 1;
		goalDeathCountInd = 2;
		goalAccuracyInd = 3;
		goalTimeInd = 4;
		soulsInd = 5;
		// Needs the MainSettingsController scene object to exist before this component wakes.
		ResetControl();
		inv = transform.gameObject.GetComponent(typeof(InventoryScript)) as InventoryScript;
		// The pause GUI is instantiated from a prefab for every player, and its script is kept for
		// pause and death checks.
		GameObject pauseGUIObject = (GameObject)Instantiate(PauseGUIInst, Vector3.zero, transform.rotation);
		PauseGUIScr = pauseGUIObject.gameObject.GetComponent(typeof(GamePauseGUI)) as GamePauseGUI;
	}

	public virtual IEnumerator Start()
	{
		// The bone paths are fixed, so the model must contain these exact hierarchy names, or Find
		// returns null and the .transform access throws.
		legBone = transform.Find("Bip01/Bip01 Pelvis/Bone01").transform;
		bodyBone = transform.Find("Bip01/Bone02").transform;
		animation.wrapMode = WrapMode.Loop;
		animation.Stop();
		// Reload runs on a high layer with additive blending and plays once, so it overlays run
		// and idle without replacing them.
		animation["reload"].layer = 20;
		animation["reload"].blendMode = AnimationBlendMode.Additive;
		animation["reload"].wrapMode = WrapMode.Once;
		animation["idle"].speed = 0.5f;
		objectOrientingPlane = GameObject.FindWithTag("Orienting").transform;
		objectLookAt = GameObject.FindWithTag("GunAim").transform;
		GUI_element = GameObject.Find("GUI").transform;
		GUI_Scr = GUI_element.gameObject.GetComponent(typeof(GUIScript)) as GUIScript;
		GameObject gameObject = GameObject.Find("MainSettingsController");
		MainSettingsController mainSettingsController = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		// Tower store and perk store are optional, and a null here makes later checks skip them.
		TSScr = ((!mainSettingsController.towerStore) ? null : (mainSettingsController.towerStore.GetComponent(typeof(TowerStore)) as TowerStore));
		PS = ((!mainSettingsController.perkStore) ? null : mainSettingsController.perkStore);
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
		// Waits one frame before reading the position, so the ground height is taken after the
		// first frame's setup.
		yield return null;
		MainSettingsController.registry.groundPosY = transform.position.y;
		// The alternate-move plane is spawned at ground height, and its box collider is flattened
		// to zero thickness.
		GameObject planeGO = (GameObject)Instantiate(planeForAlt, new Vector3(0f, transform.position.y, 0f), Quaternion.identity);
		Vector3 planeSize = ((BoxCollider)planeGO.GetComponent(typeof(BoxCollider))).size;
		planeSize.y = 0f;
		((BoxCollider)planeGO.GetComponent(typeof(BoxCollider))).size = planeSize;
		planeGO.layer = 29;
		// The perk bar layout is computed a few frames later by ResetPerkBarGUI.
		StartCoroutine_Auto(ResetPerkBarGUI());
	}

	/// <summary>
	/// Positive damage hurts and negative damage heals; regen uses the negative form. Order:
	/// subtract, refresh the HP display, add to the total-damage statistic, pick a sound, then
	/// possibly start regen, then handle death. For example, with MaxHP 100, a hit of 25 from 40
	/// leaves 15, which is below 20, so the low-HP sound plays, and below 30, so regen is
	/// scheduled.
	/// </summary>
	public virtual void ApplyDamage(float damage)
	{
		PlayerScript playerScript = this;
		if (!lockDamage)
		{
			if (!(hitPoints > 0f))
			{
				return;
			}
			hitPoints -= damage;
			GUI_Scr.ResetHP();
			goalsData[goalTotalDamageInd] += damage;
			// At or below a fifth of MaxHP the low-HP overlay and sound are used instead of the
			// normal hit sound.
			if (!(hitPoints > MaxHP / 5f))
			{
				if (Time.time >= lastSOSSend + 3f)
				{
					GUI_Scr.drawLowHp = true;
				}
				// Healing calls pass negative damage and so play no sound.
				if (!(damage < 0f))
				{
					AudioSource.PlayClipAtPoint(lowHPSound, transform.position);
				}
			}
			else if (!(damage < 0f))
			{
				AudioSource.PlayClipAtPoint(hitSound, transform.position);
			}
			// Only real hits bump hitSeed. Healing calls from regen must not bump it, or regen
			// would cancel itself after its first tick.
			if (!(damage <= 0f))
			{
				hitSeed++;
				GUI_Scr.ShowHitScreen();
				// Regen starts only when a hit leaves HP at or below regenOnHpPersent percent of
				// MaxHP, for example 30 out of 100.
				if (!(hitPoints > MaxHP / 100f * regenOnHpPersent))
				{
					StartCoroutine_Auto(playerScript.regen());
				}
			}
			if (!(hitPoints > 0f))
			{
				// A stored second life is used once to refill HP, and only after that does damage
				// start the death sequence.
				if (secondLife)
				{
					hitPoints = MaxHP;
					secondLife = false;
				}
				else
				{
					StartCoroutine_Auto(DeathMenu(true));
				}
			}
		}
	}

	/// <summary>
	/// Waits stillTimeBeforeRegen seconds and then heals regenSpeed per tick until HP reaches the
	/// regen ceiling. It aborts if another hit arrives, because hitSeed then differs from the value
	/// captured at the start. Example: HP 25, ceiling 30, speed 0.3 gives about 17 ticks.
	/// </summary>
	private IEnumerator regen()
	{
		int seed = hitSeed;
		yield return new WaitForSeconds(stillTimeBeforeRegen);
		while (hitSeed == seed && hitPoints < MaxHP / 100f * regenOnHpPersent)
		{
			ApplyDamage(-regenSpeed);
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Animation rate is world speed divided by clip length times the coefficients. For example,
	/// speed 6 with a 0.75 s run clip and coefficients 1 gives a playback rate of 8. Both run and
	/// runBack are rescaled together, and speed itself is overwritten.
	/// </summary>
	public virtual void SetSpeed(float speedVal, float coeff)
	{
		assignedRunAnimWithSpeed = speedVal / animation["run"].clip.length * runAnimationSpeedCoeff * coeff;
		animation["run"].speed = assignedRunAnimWithSpeed;
		float runBackAnimSpeed = speedVal / animation["runBack"].clip.length * runBackAnimationSpeedCoeff * coeff;
		animation["runBack"].speed = runBackAnimSpeed;
		speed = speedVal;
	}

	/// <summary>
	/// Stacks a multiplicative change on the current speed and counts it. The caller must later
	/// call turnNormalSpeed with the same coefficient. Always returns 0.
	/// </summary>
	public virtual float changeSpeed(float speedCoeff, float speedAnimCoeff)
	{
		speedModifiersScriptsNow++;
		speedModifiedOutside = true;
		SetSpeed(speed * speedCoeff, speedAnimCoeff);
		return 0f;
	}

	/// <summary>
	/// Undoes one changeSpeed. Example: speed 6, two calls to changeSpeed(0.5) give 1.5 and a count
	/// of 2; turnNormalSpeed(0.5) divides back to 3 and drops the count to 1; the last call hits 0
	/// and snaps to normalSpeed instead of dividing. Animation coefficients are reset to 1.
	/// </summary>
	public virtual float turnNormalSpeed(float speedCoeff)
	{
		speedModifiersScriptsNow--;
		if (speedModifiersScriptsNow == 0)
		{
			SetSpeed(normalSpeed, 1f);
			speedModifiedOutside = false;
		}
		else
		{
			SetSpeed(speed / speedCoeff, 1f);
		}
		return 0f;
	}

	/// <summary>
	/// Runs the end of a session. With killPlayer true the body is removed, a ragdoll-style
	/// replacement is spawned and the pause GUI plays its death pause. With false, time is slowed
	/// to a stop while the player stays in place. Both paths then wait three seconds and set
	/// IsDeath.
	/// </summary>
	public virtual IEnumerator DeathMenu(bool killPlayer)
	{
		((CameraScript)Camera.main.GetComponent(typeof(CameraScript))).SwitchCameraWatchMode(CameraWatchMode.top);
		MainSettingsController.registry.audioManager.StartCoroutine_Auto(MainSettingsController.registry.audioManager.SetActiveMusic(deathMusic));
		// The audio object is detached so it survives the Destroy of this game object further
		// down.
		AudioObject.transform.parent = null;
		UnityScript.Lang.Array toSave = new UnityScript.Lang.Array();
		// Loads the save file as an array, finds the GoalsData marker and writes 0 into the
		// death-count slot, which sits goalDeathCountInd + 1 entries after the marker. The file is
		// written back only when the marker is found past index 0.
		toSave = nz.FileToArray(RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/save.k"));
		int gInd = nz.GetStringIndexInArray("GoalsData", toSave);
		if (gInd > 0)
		{
			toSave[gInd + (goalDeathCountInd + 1)] = 0;
			nz.WriteArrayToFile(toSave, RuntimeServices.op_Addition(MainSettingsController.dataPath, "/SD/save.k"));
		}
		// One frame passes after writing the file, before the Save object rebuilds its save array.
		yield return null;
		((nz)GameObject.Find("Save").GetComponent(typeof(nz))).gainSaveArray(true, 0, 0);
		// A tower still being placed is destroyed, and all tower HP bars are hidden, before the
		// tower store component is removed.
		if ((bool)TSScr && TSScr.settingTowerMode && (bool)TSScr.ActiveTower)
		{
			UnityEngine.Object.Destroy(TSScr.ActiveTower.gameObject);
		}
		GameObject[] array = GameObject.FindGameObjectsWithTag("Tower");
		int i = 0;
		GameObject[] array2 = array;
		for (int length = array2.Length; i < length; i++)
		{
			array2[i].SendMessage("SetHPBarVision", false);
		}
		UnityEngine.Object.Destroy(TSScr);
		Transform DeadGUI = UnityEngine.Object.Instantiate(DeathGUIInst, Vector3.zero, transform.rotation) as Transform;
		DeathGUI DeadGUIScr = DeadGUI.gameObject.GetComponent(typeof(DeathGUI)) as DeathGUI;
		DeadGUIScr.score = score;
		Transform GUI_element = GameObject.Find("GUI").transform;
		GUIScript GUI_Scr = GUI_element.gameObject.GetComponent(typeof(GUIScript)) as GUIScript;
		GUI_Scr.ResetHP();
		GameObject mainSettingsGO = GameObject.Find("MainSettingsController");
		MainSettingsController mainSettingsController = mainSettingsGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		if (killPlayer)
		{
			GUI_Scr.showGUI = false;
			// Clearing the tag keeps tag-based lookups from finding the dying player.
			gameObject.tag = string.Empty;
			AudioSource.PlayClipAtPoint(deathSound, transform.position);
			// A gun in any slot other than 0 is unparented and given a Rigidbody, plus a
			// BoxCollider if it lacks one, so it drops as a physics object. Its weapon script is
			// disabled so it stops firing.
			if (inv.ActiveGunIndex != 0)
			{
				inv.ActiveGun.parent = null;
				inv.ActiveGun.gameObject.AddComponent(typeof(Rigidbody));
				if (!inv.ActiveGun.gameObject.GetComponent(typeof(BoxCollider)))
				{
					inv.ActiveGun.gameObject.AddComponent(typeof(BoxCollider));
				}
				((WeaponScript)inv.ActiveGun.gameObject.GetComponent(typeof(WeaponScript))).enabled = false;
			}
			if (Chainsawing)
			{
				inv.SwichGun(prevGunIndex, SwichInputDevice.key);
				Chainsawing = false;
				if ((bool)perkInstance)
				{
					perkInstance.SendMessage("DestroyGO", true);
				}
			}
			// Destroy takes effect at the end of the frame, so transform is still readable for the
			// replacement pose copy below.
			UnityEngine.Object.Destroy(gameObject);
			Transform dead = null;
			if ((bool)deadReplacement)
			{
				dead = UnityEngine.Object.Instantiate(deadReplacement, transform.position, transform.rotation) as Transform;
				CopyTransformsRecurse(transform, dead);
			}
			PauseGUIScr.StartCoroutine_Auto(PauseGUIScr.DeathPause());
		}
		else
		{
			lockDamage = true;
			// Lowers timeScale by 0.1 every 0.1 scaled seconds. From 1.0 it passes 0.9, 0.8 and so
			// on down to about 0.3 in roughly seven steps, then freezes time completely and
			// removes the main GUI.
			do
			{
				Time.timeScale -= 0.1f;
				yield return new WaitForSeconds(0.1f);
			}
			while (!(Time.timeScale <= 0.3f));
			Time.timeScale = 0f;
			UnityEngine.Object.Destroy(GUI_element.gameObject);
		}
		if ((bool)altMovePositionInst)
		{
			UnityEngine.Object.Destroy(altMovePositionInst);
		}
		yield return new WaitForSeconds(3f);
		IsDeath = true;
	}

	/// <summary>
	/// Copies world position and rotation from the live hierarchy onto the replacement, matching
	/// children by name at each level. Replacement children with no same-named child in the source
	/// keep their own pose.
	/// </summary>
	private void CopyTransformsRecurse(Transform src, Transform dst)
	{
		PlayerScript playerScript = this;
		dst.position = src.position;
		dst.rotation = src.rotation;
		for (int i = 0; i < dst.childCount; i++)
		{
			Transform transform = src.Find(dst.GetChild(i).gameObject.name) as Transform;
			if ((bool)transform)
			{
				playerScript.CopyTransformsRecurse(transform, dst.GetChild(i));
			}
		}
	}

	/// <summary>
	/// Buckets the player's yaw relative to the orienting plane into four 90-degree sectors centred
	/// on 0, 90, 180 and 270 degrees. Example: plane at 90 and player at 180 gives offset 270 and
	/// angle 450, which becomes 90, so quarter is 2. Both Euler angles lie in 0 to 360, so a single
	/// subtraction of 360 is enough.
	/// </summary>
	private void WhatQuarter()
	{
		float offset = 360f - objectOrientingPlane.eulerAngles.y;
		float angle = transform.eulerAngles.y + offset;
		if (!(angle < 360f))
		{
			angle -= 360f;
		}
		if (angle >= 315f || !(angle >= 45f))
		{
			quarter = 1f;
		}
		else if (!(angle < 45f) && !(angle >= 135f))
		{
			quarter = 2f;
		}
		else if (!(angle < 135f) && !(angle >= 225f))
		{
			quarter = 3f;
		}
		else if (!(angle < 225f) && !(angle >= 315f))
		{
			quarter = 4f;
		}
	}

	/// <summary>
	/// Sets only the leg bone's yaw, interpolating from the angle captured at the start of this
	/// movement toward the plane's yaw plus the given offset. It is skipped while time is frozen.
	/// </summary>
	private void TurnPelvis(int angle)
	{
		if (Time.timeScale != 0f)
		{
			float z = Mathf.LerpAngle(biginAngle, objectOrientingPlane.rotation.eulerAngles.y + (float)angle, turnLegsTime / 3f);
			Quaternion rotation = legBone.rotation;
			Vector3 eulerAngles = rotation.eulerAngles;
			eulerAngles.y = z;
			rotation.eulerAngles = eulerAngles;
			legBone.rotation = rotation;
		}
	}

	/// <summary>
	/// Chooses idle, turn, run or runBack and a leg offset angle from the movement direction and
	/// the facing quarter. Input from the keyboard axes and from click-to-move (altVertical,
	/// altHorizontal) is handled alike. Horizontal input is evaluated after vertical input, so with
	/// both pressed the horizontal branch sets the final crossfade and angle.
	/// </summary>
	private void MoveAnimating()
	{
		PlayerScript playerScript = this;
		sqrRangeToGunAim = (objectLookAt.position - transform.position).sqrMagnitude;
		playerScript.WhatQuarter();
		// Any press or release of a movement key, or the end of a one-second cycle, restarts the
		// leg lerp from 0.
		if (turnLegsTime >= 1f || Input.GetButtonDown("Vertical") || Input.GetButtonDown("Horizontal") || Input.GetButtonUp("Vertical") || Input.GetButtonUp("Horizontal") || Input.GetKeyDown(alternateMoveButton) || Input.GetKeyUp(alternateMoveButton))
		{
			turnLegsTime = 0f;
		}
		turnLegsTime += Time.deltaTime;
		// With no movement the legs are not turned. The turn animation is used only while the body
		// is still rotating toward an aim point at least 10 units away.
		if ((!(Input.GetAxis("Vertical") != 0f) && !(Input.GetAxis("Horizontal") != 0f) && !moveToAltTargetPos) || stopBecauseFall)
		{
			if (b_turned && !(sqrRangeToGunAim < 100f))
			{
				animation.CrossFade("turn");
			}
			else
			{
				animation.CrossFade("idle");
			}
			return;
		}
		// Captures the current leg yaw as the start of this frame's lerp in TurnPelvis.
		biginAngle = legBone.rotation.eulerAngles.y;
		if (Input.GetAxis("Vertical") != 0f || Mathf.Abs(altVertical) > 0f)
		{
			if (Input.GetAxis("Vertical") > 0.1f || altVertical > 0.1f)
			{
				switch ((int)quarter)
				{
				case 1:
					turnAngle = 0f;
					break;
				case 2:
					turnAngle = 30f;
					break;
				case 3:
					turnAngle = 180f;
					break;
				case 4:
					turnAngle = 315f;
					break;
				}
				animation["run"].speed = assignedRunAnimWithSpeed;
				// Moving forward while facing the opposite sector plays runBack, so the legs
				// appear to back-pedal.
				if (quarter == 3f)
				{
					animation.CrossFade("runBack");
				}
				else
				{
					animation.CrossFade("run");
				}
			}
			else if (Input.GetAxis("Vertical") < -0.2f || altVertical < -0.2f)
			{
				switch ((int)quarter)
				{
				case 1:
					turnAngle = 0f;
					break;
				case 2:
					turnAngle = 135f;
					break;
				case 3:
					turnAngle = 180f;
					break;
				case 4:
					turnAngle = 225f;
					break;
				}
				// The backward input thresholds are -0.2, while forward uses 0.1.
				if (quarter == 1f)
				{
					animation.CrossFade("runBack");
				}
				else
				{
					animation.CrossFade("run");
				}
			}
		}
		if (Input.GetAxis("Horizontal") != 0f || Mathf.Abs(altHorizontal) > 0f)
		{
			animation["run"].speed = assignedRunAnimWithSpeed;
			animation.CrossFade("run");
			if (Input.GetAxis("Horizontal") > 0.2f || altHorizontal > 0.2f)
			{
				switch ((int)quarter)
				{
				case 1:
					turnAngle = 45f;
					break;
				case 2:
					turnAngle = 90f;
					break;
				case 3:
					turnAngle = 135f;
					break;
				case 4:
					turnAngle = -90f;
					break;
				}
				if (quarter == 4f)
				{
					animation.CrossFade("runBack");
				}
				else
				{
					animation.CrossFade("run");
				}
			}
			else if (Input.GetAxis("Horizontal") < -0.2f || altHorizontal < -0.2f)
			{
				switch ((int)quarter)
				{
				case 1:
					turnAngle = -45f;
					break;
				case 2:
					turnAngle = 90f;
					break;
				case 3:
					turnAngle = 225f;
					break;
				case 4:
					turnAngle = -90f;
					break;
				}
				if (quarter == 2f)
				{
					animation.CrossFade("runBack");
				}
				else
				{
					animation.CrossFade("run");
				}
			}
		}
		playerScript.TurnPelvis((int)turnAngle);
	}

	/// <summary>
	/// Turns the whole body toward the aim marker, taken 4 units below it. Past 30 degrees the turn
	/// is a slow Slerp; past 50 degrees a second, faster Slerp is added and the legs are pulled
	/// along. Zeroing the quaternion x and z parts keeps the turns to yaw only. b_turned tells
	/// MoveAnimating whether to play the turn animation.
	/// </summary>
	private void TurnAnimating()
	{
		Vector3 vector = objectLookAt.position;
		vector.y -= 4f;
		angleToAim = Vector3.Angle(vector - transform.position, transform.forward);
		// When the body leads the legs by more than 8 degrees of yaw, the legs are eased toward
		// the body's rotation.
		if (bodyBone.rotation.eulerAngles.y - legBone.rotation.eulerAngles.y > 8f)
		{
			legBone.rotation = Quaternion.Slerp(legBone.rotation, bodyBone.rotation, Time.deltaTime * 7f);
			Quaternion rotation = legBone.rotation;
			rotation.x = 0f;
			legBone.rotation = rotation;
			Quaternion rotation2 = legBone.rotation;
			rotation2.z = 0f;
			legBone.rotation = rotation2;
			lockTurnLegs = true;
		}
		else
		{
			lockTurnLegs = false;
		}
		if (!(angleToAim <= 30f) && Time.timeScale != 0f)
		{
			b_turned = true;
			targetRotation = Quaternion.LookRotation(vector - transform.position, Vector3.up);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 5f);
			if (!(angleToAim <= 50f))
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 17f);
				legBone.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 7f);
			}
			Quaternion rotation3 = transform.rotation;
			rotation3.x = 0f;
			transform.rotation = rotation3;
			Quaternion rotation4 = transform.rotation;
			rotation4.z = 0f;
			transform.rotation = rotation4;
		}
		else
		{
			b_turned = false;
		}
	}

	/// <summary>
	/// Per-frame weapon and perk input: number keys pick slots 1 to 9 and 0, the mouse wheel steps
	/// the slot by one, the perk button summons, and the shoot button drives the active weapon.
	/// </summary>
	private void SwitchGunTracking()
	{
		if (Input.anyKey || Input.anyKeyDown)
		{
			if (!PauseGUIScr.flShowPauseGUI)
			{
				if (Input.GetKeyDown("1"))
				{
					inv.SwichGun(1, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("2"))
				{
					inv.SwichGun(2, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("3"))
				{
					inv.SwichGun(3, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("4"))
				{
					inv.SwichGun(4, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("5"))
				{
					inv.SwichGun(5, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("6"))
				{
					inv.SwichGun(6, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("7"))
				{
					inv.SwichGun(7, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("8"))
				{
					inv.SwichGun(8, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("9"))
				{
					inv.SwichGun(9, SwichInputDevice.key);
				}
				if (Input.GetKeyDown("0"))
				{
					inv.SwichGun(0, SwichInputDevice.key);
				}
			}
		}
		// Wheel, perk and shoot input are ignored while the pause GUI is active. The number keys
		// instead check flShowPauseGUI.
		if (!PauseGUIScr.flActive)
		{
			if (Input.GetAxis("Mouse ScrollWheel") != 0f)
			{
				if (!(Input.GetAxis("Mouse ScrollWheel") <= 0f) && !scrollLock)
				{
					inv.SwichGun(inv.ActiveGunIndex + 1, SwichInputDevice.wheel);
				}
				if (!(Input.GetAxis("Mouse ScrollWheel") >= 0f) && !scrollLock)
				{
					inv.SwichGun(inv.ActiveGunIndex - 1, SwichInputDevice.wheel);
				}
			}
			if (Input.GetKeyDown(activePerkButton))
			{
				// Below the summon cost, a help message is shown instead of summoning.
				if (!(perkBarValue >= subPerkBarValPerSummonPerk))
				{
					GameObject gameObject = GameObject.Find("MainSettingsController");
					MainSettingsController mainSettingsController = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
					mainSettingsController.StartCoroutine_Auto(mainSettingsController.ShowHelp(108));
				}
				else
				{
					bool canSummon = true;
					if ((bool)TSScr && TSScr.settingTowerMode)
					{
						canSummon = false;
					}
					if ((bool)PS && PS.active)
					{
						canSummon = false;
					}
					// A new perk spawns only if none exists, unless the perk allows two at once,
					// and neither tower placing nor the perk store is open. Weapon perks charge a
					// fixed 6 up front, while others charge the full cost.
					if ((bool)ActivePerk && (!perkInstance || twiceSummonAblePerk) && canSummon)
					{
						perkInstance = (GameObject)Instantiate(ActivePerk, transform.position, transform.rotation);
						perkInstance.SendMessage("Pick");
						if (activePerkWithWeapon)
						{
							perkBarValue -= 6f;
						}
						else
						{
							perkBarValue -= subPerkBarValPerSummonPerk;
						}
					}
					// A weapon perk swaps to slot 20 and remembers the previous slot, so releasing
					// the button or running out of charge can switch back.
					if (activePerkWithWeapon && canSummon)
					{
						prevGunIndex = inv.ActiveGunIndex;
						inv.SwichGun(20, SwichInputDevice.key);
						Chainsawing = true;
					}
				}
			}
			if (Input.GetKeyUp(activePerkButton) && Chainsawing)
			{
				inv.SwichGun(prevGunIndex, SwichInputDevice.key);
				Chainsawing = false;
				print("destroy in player");
				if ((bool)perkInstance)
				{
					perkInstance.SendMessage("DestroyGO", true);
				}
			}
			// The shoot state is sent every frame, true while the button is held and false
			// otherwise. Some guns fire on the perk button instead of the normal shoot button.
			if ((bool)inv.activeGunWeaponScript)
			{
				if (inv.activeGunShootOnPerkButton)
				{
					currentShootBtn = activePerkButton;
				}
				else
				{
					currentShootBtn = shootButton;
				}
				if (Input.GetKey(currentShootBtn) || Input.GetKeyDown(currentShootBtn))
				{
					inv.activeGunWeaponScript.StartCoroutine_Auto(inv.activeGunWeaponScript.setShootingStatus(true));
				}
				else
				{
					inv.activeGunWeaponScript.StartCoroutine_Auto(inv.activeGunWeaponScript.setShootingStatus(false));
				}
			}
		}
	}

	/// <summary>
	/// Moves the character controller once per frame. With an alternate move button bound, holding
	/// it raycasts the mouse onto a layer mask and walks in a straight line toward the hit point,
	/// and any movement key press cancels that walk. Otherwise the grounded keyboard direction is
	/// used. Gravity and the grounded flag are updated after the move.
	/// </summary>
	private void MoveControl()
	{
		PlayerScript playerScript = this;
		CollisionFlags collisionFlags = default(CollisionFlags);
		if (grounded)
		{
			// The axes are mapped into the orienting plane's space, so "up" follows that plane
			// rather than the world z axis.
			moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
			moveDirection = objectOrientingPlane.transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			moveDirection *= iceLakeCoef;
			if (moveDirection != Vector3.zero && !audio.isPlaying)
			{
				audio.Play();
			}
		}
		if (!blockMoving)
		{
			// A KeyCode of 0 means no alternate move button is bound, and then only keyboard
			// movement is used.
			if ((int)alternateMoveButton != 0)
			{
				// While time is frozen this returns before gravity, the grounded update and the
				// fall check.
				if (Time.timeScale == 0f)
				{
					return;
				}
				if (moveToAltTargetPos && (Input.GetButtonDown("Vertical") || Input.GetButtonDown("Horizontal")))
				{
					playerScript.StopWalk();
				}
				if (Input.GetKey(alternateMoveButton) && grounded)
				{
					RaycastHit hitInfo = default(RaycastHit);
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					// If the ray misses, the previous targetPosition is kept, and the walk
					// continues toward it.
					if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, 262144))
					{
						targetPosition = hitInfo.point;
					}
					normalizedMoveDirection = (targetPosition - transform.position).normalized;
					if (!altMovePositionInst)
					{
						altMovePositionInst = (GameObject)Instantiate(altMovePositionGO, targetPosition, Quaternion.identity);
					}
					else
					{
						altMovePositionInst.transform.position = targetPosition;
						if (!moveToAltTargetPos)
						{
							playerScript.ToggleAltMovePosVisibility(true);
						}
					}
					moveToAltTargetPos = true;
					Vector3 vector = default(Vector3);
					// The walk direction is converted back into the plane's local axes so
					// MoveAnimating can treat it like stick input.
					vector = objectOrientingPlane.transform.InverseTransformDirection(normalizedMoveDirection);
					altHorizontal = vector.x;
					altVertical = vector.z;
					// Starts the stall check only once per walk. StopWalk cancels it.
					if (!IsInvoking("CheckStop"))
					{
						InvokeRepeating("CheckStop", 0.3f, 0.5f);
					}
				}
				if (!grounded)
				{
					normalizedMoveDirection.y -= gravity * Time.deltaTime;
				}
				// The walk stops within sqrt(2), about 1.41 units, of the target.
				if (!((targetPosition - transform.position).sqrMagnitude <= 2f) && moveToAltTargetPos)
				{
					collisionFlags = controller.Move(normalizedMoveDirection * speed * Time.deltaTime);
				}
				else
				{
					playerScript.StopWalk();
				}
				if (!moveToAltTargetPos)
				{
					collisionFlags = controller.Move(moveDirection * Time.deltaTime);
				}
			}
			else
			{
				collisionFlags = controller.Move(moveDirection * Time.deltaTime);
			}
		}
		moveDirection.y -= gravity * Time.deltaTime;
		// Reads one bit of the flags returned by the Move call made this frame. If no Move ran,
		// the flags stay at their default and grounded becomes false.
		grounded = ((int)collisionFlags & 4) != 0;
		// Falling to or below y = -20 deals infinite damage, which kills the player unless a
		// second life is stored.
		if (!(transform.position.y > -20f))
		{
			ApplyDamage(float.PositiveInfinity);
		}
	}

	private bool isSafeMove(Vector3 vec)
	{
		if (checkFall)
		{
			nextPos = transform.position + vec.normalized * 3f;
			nextPos.y += 5f;
			Vector3 end = nextPos;
			end.y += 10f;
			stopBecauseFall = !Physics.CapsuleCast(nextPos, end, colliderRadius, -Vector3.up, 10f, 2097152);
			return !stopBecauseFall;
		}
		return true;
	}

	/// <summary>
	/// Shows or hides the click marker by toggling particle emission and lights on its direct
	/// children only.
	/// </summary>
	private void ToggleAltMovePosVisibility(bool val)
	{
		for (int i = 0; i < altMovePositionInst.transform.childCount; i++)
		{
			GameObject gameObject = altMovePositionInst.transform.GetChild(i).gameObject;
			if ((bool)gameObject.gameObject.particleEmitter)
			{
				gameObject.particleEmitter.emit = val;
			}
			if ((bool)gameObject.gameObject.light)
			{
				gameObject.light.enabled = val;
			}
		}
	}

	/// <summary>
	/// Ends click-to-move and clears the alternate axes so animation returns to idle. The marker is
	/// hidden rather than destroyed.
	/// </summary>
	private void StopWalk()
	{
		PlayerScript playerScript = this;
		moveToAltTargetPos = false;
		CancelInvoke("CheckStop");
		altHorizontal = 0f;
		altVertical = 0f;
		if ((bool)altMovePositionInst)
		{
			playerScript.ToggleAltMovePosVisibility(false);
		}
	}

	/// <summary>
	/// Called every 0.5 s during click-to-move. If the player moved no more than 2 units (squared
	/// distance 4) since the last call and Space is not held, the walk is ended as stalled.
	/// </summary>
	public virtual void CheckStop()
	{
		if (!((prevPlayerPosition - transform.position).sqrMagnitude > 4f) && !Input.GetKey(KeyCode.Space))
		{
			moveToAltTargetPos = false;
		}
		prevPlayerPosition = transform.position;
	}

	/// <summary>
	/// Lays out the perk bar in screen space after waiting three frames, so the registry's guiScale
	/// and the gun block rect from GUIScript are read only after those frames. The bar height is 30
	/// percent of the screen height times guiScale, and perkBarHeightPercent is one percent of
	/// that, so each perk point moves the fill by that many pixels.
	/// </summary>
	public virtual IEnumerator ResetPerkBarGUI()
	{
		yield return null;
		yield return null;
		yield return null;
		guiScale = MainSettingsController.registry.guiScale;
		float pbFGWidth = Screen.width / 100 * 4.147439f * guiScale;
		float pbFGHeight = Screen.height / 100 * 39.39682f * guiScale;
		perkBarFGRect = new Rect((float)Screen.width - pbFGWidth, GUI_Scr.gunBlockGroupRect.y - pbFGHeight, pbFGWidth, pbFGHeight);
		ScreenSpaceSynh = Screen.height / 100;
		perkBarHeight = ScreenSpaceSynh * 30f * guiScale;
		perkBarHeightPercent = perkBarHeight / 100f;
		startXpos = (float)Screen.width - Screen.width / 100 * 5f * guiScale;
		ScreenSpaceSynh = Screen.height / 100;
		perkBarHeight = ScreenSpaceSynh * 30f * guiScale;
		perkBarHeightPercent = perkBarHeight / 100f;
		startXpos = (float)Screen.width - Screen.width / 100 * 3.741936f * guiScale;
	}

	/// <summary>
	/// Rescans for items only after frequency seconds, keeping the last collider array in between,
	/// and each frame adds velocity toward the player scaled by pullingSpeed and deltaTime, so the
	/// pull accelerates the items rather than moving them directly.
	/// </summary>
	private void PullItems(float pullingSpeed, float rad, float frequency)
	{
		if (!(Time.time <= lastItemsCheck + frequency))
		{
			// On Space release, the tracked items' velocities are zeroed so they stop drifting
			// after a strong pull.
			if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Keypad0))
			{
				Collider[] array = items;
				int i = 0;
				for (int length = array.Length; i < length; i++)
				{
					if ((bool)array[i])
					{
						((Rigidbody)array[i].gameObject.GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
					}
				}
				items = null;
				items = Physics.OverlapSphere(transform.position, rad, 65536);
			}
			items = Physics.OverlapSphere(transform.position, rad, 65536);
			lastItemsCheck = Time.time;
		}
		if (items.Length > 0)
		{
			Vector3 vector = new Vector3();
			Collider[] array2 = items;
			int j = 0;
			for (int length2 = array2.Length; j < length2; j++)
			{
				if ((bool)array2[j])
				{
					vector = (transform.position - array2[j].gameObject.transform.position).normalized;
					((Rigidbody)array2[j].gameObject.GetComponent(typeof(Rigidbody))).velocity = ((Rigidbody)array2[j].gameObject.GetComponent(typeof(Rigidbody))).velocity + vector * Time.deltaTime * pullingSpeed;
				}
			}
		}
	}

	/// <summary>
	/// Like PullItems, but moves souls directly with Translate instead of changing velocity, and
	/// clamps them at y = -5 so they are not pulled below that height.
	/// </summary>
	private void PullSouls(float pullingSpeed, float rad, float frequency)
	{
		if (!(Time.time <= lastSoulsCheck + frequency))
		{
			if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Keypad0))
			{
				souls = null;
				souls = Physics.OverlapSphere(transform.position, rad, 16384);
			}
			souls = Physics.OverlapSphere(transform.position, rad, 16384);
			lastSoulsCheck = Time.time;
		}
		if (souls.Length <= 0)
		{
			return;
		}
		Vector3 vector = new Vector3();
		Collider[] array = souls;
		int i = 0;
		for (int length = array.Length; i < length; i++)
		{
			if ((bool)array[i])
			{
				vector = (transform.position - array[i].gameObject.transform.position).normalized;
				array[i].gameObject.transform.Translate(vector * Time.deltaTime * pullingSpeed, Space.World);
				if (!(array[i].gameObject.transform.position.y > -5f))
				{
					array[i].gameObject.transform.position = new Vector3(array[i].gameObject.transform.position.x, -5f, array[i].gameObject.transform.position.z);
				}
			}
		}
	}

	/// <summary>
	/// Turning the mode off stops all animations and shooting. Either way, speed is reset to
	/// normalSpeed and all outside speed modifiers are forgotten.
	/// </summary>
	public virtual void switchActiveMode(bool stateVal)
	{
		if (stateVal != true)
		{
			animation.Stop();
			if ((bool)inv.activeGunWeaponScript)
			{
				inv.activeGunWeaponScript.StartCoroutine_Auto(inv.activeGunWeaponScript.setShootingStatus(false));
			}
		}
		activeMode = stateVal;
		SetSpeed(normalSpeed, 1f);
		speedModifiersScriptsNow = 0;
		speedModifiedOutside = false;
	}

	public virtual void Update()
	{
		PlayerScript playerScript = this;
		if (!activeMode)
		{
			return;
		}
		// Holding Space pulls over activePullingDistance, rescanning every 0.5 s. Otherwise a
		// passive pull runs with a 25-unit radius for souls and 3 units for items, rescanning
		// every 2 s.
		if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Keypad0))
		{
			playerScript.PullSouls(activePullingSpeed + 4f, activePullingDistance, 0.5f);
			if (pullEverithing)
			{
				playerScript.PullItems(activePullingSpeed, activePullingDistance, 0.5f);
			}
		}
		else
		{
			playerScript.PullSouls(9f, 25f, 2f);
			playerScript.PullItems(7f, 3f, 2f);
		}
		// Pressing Space quarters speed and releasing it multiplies speed by 4. If another speed
		// change happens in between, the two steps no longer cancel out.
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Keypad0))
		{
			SetSpeed(speed / 4f, 1f);
		}
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Keypad0))
		{
			SetSpeed(speed * 4f, 1f);
		}
		// After setup, any drift from normalSpeed is corrected each frame unless an outside
		// modifier or Space is active.
		if (readyToGo && !speedModifiedOutside && !Input.GetKey(KeyCode.Space) && speed != normalSpeed)
		{
			SetSpeed(normalSpeed, 1f);
		}
		playerScript.MoveControl();
		playerScript.MoveAnimating();
		playerScript.SwitchGunTracking();
		playerScript.TurnAnimating();
		// The perk bar drains 1 per second, and while chainsawing it drains a further cost per
		// second. The chainsaw is cancelled once the value is at or below one summon cost.
		AddPerkValue(-1f * Time.deltaTime);
		if (Chainsawing)
		{
			AddPerkValue(-subPerkBarValPerSummonPerk * Time.deltaTime);
			if (!(perkBarValue > subPerkBarValPerSummonPerk))
			{
				playerScript.cancelChainsawing();
			}
		}
	}

	/// <summary>
	/// Expects perkInstance to still exist when called.
	/// </summary>
	private void cancelChainsawing()
	{
		inv.SwichGun(prevGunIndex, SwichInputDevice.key);
		Chainsawing = false;
		perkInstance.SendMessage("DestroyGO", true);
	}

	/// <summary>
	/// Changes the bar only while perkAvailable is false, but always clamps it to 0 to 100.
	/// </summary>
	public virtual void AddPerkValue(float value)
	{
		if (!perkAvailable)
		{
			perkBarValue += value;
		}
		if (!(perkBarValue < 100f))
		{
			perkBarValue = 100f;
		}
		if (!(perkBarValue >= 0f))
		{
			perkBarValue = 0f;
		}
	}

	/// <summary>
	/// Draws the perk bar as a background texture, shifted down by (100 - value) percent inside a
	/// clipping group, so a fuller bar shows more. A pot frame and a foreground texture are drawn
	/// on top. Dark boxes cover the fill while the charge is below one summon cost.
	/// </summary>
	public virtual void OnGUI()
	{
		if (!showGUI)
		{
			return;
		}
		if (showPerkBar)
		{
			float offsetY = perkBarFGRect.height / -6f;
			GUI.BeginGroup(new Rect(startXpos, perkBarFGRect.y + offsetY + perkBarHeight - perkBarHeightPercent * perkBarValue, Screen.width, Screen.height));
			GUI.DrawTexture(new Rect(0f, -perkBarHeight + perkBarHeightPercent * perkBarValue, Screen.width / 60 * guiScale, perkBarHeight), PerkBarBG, ScaleMode.ScaleAndCrop, true);
			if (!(perkBarValue >= subPerkBarValPerSummonPerk))
			{
				GUI.Box(new Rect(0f, -perkBarHeight + perkBarHeightPercent * perkBarValue, Screen.width / 60 * guiScale, perkBarHeight), string.Empty);
				GUI.Box(new Rect(0f, -perkBarHeight + perkBarHeightPercent * perkBarValue, Screen.width / 60 * guiScale, perkBarHeight), string.Empty);
			}
			GUI.EndGroup();
			GUI.DrawTexture(new Rect(startXpos, perkBarFGRect.y + offsetY, Screen.width / 55 * guiScale, perkBarHeight), PerkBarPot, ScaleMode.StretchToFill, true);
			GUI.DrawTexture(perkBarFGRect, perkBarFG);
		}
	}

	/// <summary>
	/// Positive gains are scaled by scoreMultyply and truncated, for example 100 + 15 * 1.5 =
	/// 122.5, which becomes 122. Losses are applied unscaled. Tower availability and the score
	/// display are refreshed after each change.
	/// </summary>
	public virtual void AddScore(int value)
	{
		if (value > 0)
		{
			score = (int)((float)score + (float)value * scoreMultyply);
		}
		else
		{
			score += value;
		}
		if ((bool)TSScr)
		{
			TSScr.ResetTowersAvialabliance();
		}
		GUI_Scr.ResetScore();
	}

	/// <summary>
	/// Skips slot 0 and multiplies or divides each gun's ammo damage by coef, tracking the net
	/// factor in gunDamageCoef. Calling once with increase and once without, using the same coef,
	/// restores the original values.
	/// </summary>
	public virtual void AddDamageToGuns(float coef, bool increase)
	{
		for (int i = 1; i < inv.Guns.length; i++)
		{
			if (!RuntimeServices.EqualityOperator(null, inv.Guns[i]))
			{
				AmmoScript ammoScript = ((inv.Guns[i] as Transform).gameObject.GetComponent(typeof(AmmoScript)) as AmmoScript);
				if ((bool)ammoScript)
				{
					if (increase)
					{
						ammoScript.attackParameters.damage *= coef;
					}
					else
					{
						ammoScript.attackParameters.damage /= coef;
					}
				}
			}
		}
		if (increase)
		{
			gunDamageCoef *= coef;
		}
		else
		{
			gunDamageCoef /= coef;
		}
	}

	/// <summary>
	/// Skips slot 0 and divides or multiplies each gun's spread by coef, tracking the net factor in
	/// gunSpreadCoef. The same coef must be used to undo it.
	/// </summary>
	public virtual void DecreaseGunsSpread(float coef, bool decrease)
	{
		for (int i = 1; i < inv.Guns.length; i++)
		{
			if (!RuntimeServices.EqualityOperator(null, inv.Guns[i]))
			{
				WeaponScript weaponScript = ((inv.Guns[i] as Transform).gameObject.GetComponent(typeof(WeaponScript)) as WeaponScript);
				if ((bool)weaponScript)
				{
					if (decrease)
					{
						weaponScript.spread /= coef;
					}
					else
					{
						weaponScript.spread *= coef;
					}
				}
			}
		}
		if (decrease)
		{
			gunSpreadCoef /= coef;
		}
		else
		{
			gunSpreadCoef *= coef;
		}
	}

	/// <summary>
	/// Does nothing at full HP and clamps the result to 0 to MaxHP. It clears the low-HP overlay
	/// once HP rises above a fifth of MaxHP.
	/// </summary>
	public virtual void AddHP(int healValue)
	{
		if (hitPoints != MaxHP)
		{
			float value = hitPoints + (float)healValue;
			hitPoints = Mathf.Clamp(value, 0f, MaxHP);
			GUI_Scr.ResetHP();
			if (GUI_Scr.drawLowHp && !(hitPoints <= MaxHP / 5f))
			{
				GUI_Scr.drawLowHp = false;
			}
		}
	}

	/// <summary>
	/// Applies the difficulty coefficients to speed, damage and HP after one frame, then fills HP
	/// and makes the scaled speed the normalSpeed baseline. Each run multiplies again, so it is
	/// meant to run once per player.
	/// </summary>
	public virtual IEnumerator SetDifficulitySettings()
	{
		yield return null;
		GameObject mainSettingsController = GameObject.Find("Technical/MainSettingsController");
		MainSettingsController mainSettingsControllerScr = mainSettingsController.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		speed *= mainSettingsControllerScr.currentDifficulitySettings.playerSpeedCoeff;
		gunDamageCoef *= mainSettingsControllerScr.currentDifficulitySettings.playerDamageCoeff;
		normalSpeed = speed;
		df = speed;
		float assignedRunBackAnimWithSpeed = speed / animation["runBack"].clip.length * runBackAnimationSpeedCoeff;
		animation["runBack"].speed = assignedRunBackAnimWithSpeed;
		SetSpeed(speed, 1f);
		MaxHP *= mainSettingsControllerScr.currentDifficulitySettings.playerHPCoeff;
		hitPoints = MaxHP;
		readyToGo = true;
	}

	/// <summary>
	/// Loads the perk and alternate move keys from the active control scheme. Only the alternate
	/// scheme uses the gun place bone. Any existing click marker is destroyed.
	/// </summary>
	public virtual void ResetControl()
	{
		GameObject gameObject = GameObject.Find("MainSettingsController");
		MainSettingsController mainSettingsController = gameObject.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		if (mainSettingsController.alternateControl)
		{
			activePerkButton = mainSettingsController.alternateControls.activePerkButton;
			alternateMoveButton = mainSettingsController.alternateControls.alternateMoveButton;
			gunPlace = transform.Find("Bip01/GunPlace").transform;
		}
		else
		{
			activePerkButton = mainSettingsController.wasdControls.activePerkButton;
			alternateMoveButton = mainSettingsController.wasdControls.alternateMoveButton;
			gunPlace = null;
		}
		if ((bool)altMovePositionInst)
		{
			UnityEngine.Object.Destroy(altMovePositionInst);
		}
	}

	public virtual void Main()
	{
	}
}
