/*
 * Answers three questions about hints by integer index: whether a hint should show, whether it
 * should close, and where its arrow sits on screen. Start caches the player, its player and
 * inventory scripts, the tower store, the power-up store reached through the store's perksStore
 * property, and the settings controller. The queries read these references, mostly as untyped
 * objects through property lookups by name, so Start must run before any query. Show tests are
 * throttled by frequency, while exit tests run on every call. An index without a case gives false
 * or a zero vector.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HelpConditions : MonoBehaviour
{
	private GameObject player;

	/// <summary>
	/// Prefab that show test 10 clones and attaches to a nearby soul.
	/// </summary>
	public GameObject showObject;

	/// <summary>
	/// Held as untyped objects and read by member name, so a misnamed property fails only when the
	/// case that uses it runs.
	/// </summary>
	private object playerScr;

	private object inv;

	private object twsScr;

	private object puScr;

	private object msScr;

	/// <summary>
	/// Seconds between rounds of show tests. A right-click this frame skips the wait.
	/// </summary>
	public float frequency = 0.80f;

	private float prevScore;

	private bool first5Summon = true;

	/// <summary>
	/// The state name when this object starts, or at the first index 6 exit test for an object
	/// started in the level's first second. That exit test closes the hint once the state differs
	/// from it.
	/// </summary>
	private string exitintStateName;

	/// <summary>
	/// Time of the last show-test round that ended without returning. A round that returns leaves
	/// it unchanged, so after a true result the next call tests again at once.
	/// </summary>
	public float lastCheck;

	public LayerMask SoulsLayer;

	/// <summary>
	/// Overwritten by show test 10 on each of its rounds.
	/// </summary>
	public Collider[] soulsNear;

	public virtual void Start()
	{
		player = GameObject.FindWithTag("Player");
		this.playerScr = ((PlayerScript)player.GetComponent(typeof(PlayerScript)));
		this.inv = ((InventoryScript)player.GetComponent(typeof(InventoryScript)));
		this.twsScr = ((TowerStore)GameObject.Find("TowerStore").GetComponent(typeof(TowerStore)));
		this.puScr = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(twsScr, "perksStore"), "GetComponent", new object[] { typeof(PowerUpStore) }, typeof(MonoBehaviour));
		var mainSettingsController = GameObject.Find("MainSettingsController");
		this.msScr = (((mainSettingsController.GetComponent(typeof(MainSettingsController))) as MainSettingsController));
		// Only captured after the first second of the level. Before that it stays null, and the
		// index 6 exit test takes the state name on its first call.
		if (!(Time.timeSinceLevelLoad <= 1d))
		{
			exitintStateName = MainSettingsController.registry.currentState.name;
		}
	}

	/// <summary>
	/// Returns true when the test for ind holds. A round runs only if frequency seconds have passed
	/// since lastCheck or the right mouse button went down this frame; otherwise the result is
	/// false and nothing is tested.
	/// </summary>
	public virtual bool GetShowCondition(int ind)
	{
		if (Time.time > lastCheck + frequency || Input.GetKeyDown(KeyCode.Mouse1))
		{
			switch (ind)
			{
				case 0:
				{
					// Also tells the current state's GuideOnTowerUpgr, if it has one, to show its
					// help object. Exit test 7 hides that object again.
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "settingTowerMode")))
					{
						if ((MainSettingsController.registry.currentState.GetComponent(typeof(GuideOnTowerUpgr))))
						{
							((GuideOnTowerUpgr)(MainSettingsController.registry.currentState.GetComponent(typeof(GuideOnTowerUpgr))).GetComponent(typeof(GuideOnTowerUpgr))).ShowHelpObject(true);
						}

						return true;
					}

					break;
				}

				case 1:
				{
					// True when the active gun's WeaponScript has fewer than 10 bullets in its
					// clip.
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(inv, "ActiveGun"), "gameObject"), "GetComponent", new object[] { typeof(WeaponScript) }), "bulletsInClip"), 10)))
					{
						return true;
					}

					break;
				}

				case 2:
				{
					// Needs a right-click this frame as well as a perk bar below the per-summon
					// cost, so this test can pass only on a right-click round.
					if ((RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(playerScr, "perkBarValue"), UnityRuntimeServices.GetProperty(playerScr, "subPerkBarValPerSummonPerk")))) && Input.GetKeyDown(KeyCode.Mouse1))
					{
						return true;
					}

					break;
				}

				case 3:
				{
					// Like index 2 but without the click: an active perk and a bar at or above the
					// cost.
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(playerScr, "ActivePerk")) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(playerScr, "perkBarValue"), UnityRuntimeServices.GetProperty(playerScr, "subPerkBarValPerSummonPerk"))))
					{
						return true;
					}

					break;
				}

				case 4:
				{
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(playerScr, "ActivePerk")) && Input.GetKeyDown(KeyCode.Mouse1))
					{
						return true;
					}

					break;
				}

				case 5:
				{
					if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "showStore")))
					{
						return true;
					}

					break;
				}

				case 6:
				{
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(playerScr, "score"), 400)))
					{
						return true;
					}

					break;
				}

				case 7:
				{
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "storeOn")))
					{
						return true;
					}

					break;
				}

				case 8:
				{
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "showFullWeightTex")))
					{
						return true;
					}

					break;
				}

				case 9:
				{
					// Looks for souls within the player's activePullingDistance; any hit shows the
					// hint.
					var playerSouls = Physics.OverlapSphere(player.transform.position, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(playerScr, "activePullingDistance")), SoulsLayer);
					if (playerSouls.Length > 0)
					{
						return true;
					}

					break;
				}

				case 10:
				{
					// Each passing round clones showObject and parents it, at local zero, to the
					// Particle System under the Cube of the first soul found within 5 units.
					soulsNear = Physics.OverlapSphere(player.transform.position, 5, SoulsLayer);
					GameObject arrow = null;
					if (soulsNear.Length > 0 && !(arrow))
					{
						arrow = (GameObject)Instantiate(showObject, transform.position, transform.rotation);
						arrow.transform.parent = soulsNear[0].gameObject.transform.Find("Cube").gameObject.transform.Find("Particle System").gameObject.transform;
						arrow.transform.localPosition = Vector3.zero;
						return true;
					}

					break;
				}

				case 11:
				{
					// True only when no entry of towersAvailablinace equals true, and an empty
					// array also counts. The length is read again on each pass.
					for (var i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(twsScr, "towersAvailablinace"), "length"))); i++)
					{
						if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(twsScr, "towersAvailablinace", new object[] { i }), true))
						{
							return false;
						}
					}

					return true;
				}
			}

			lastCheck = Time.time;
		}

		return false;
	}

	/// <summary>
	/// Returns true when the hint for ind should close. These tests have no throttle, and an
	/// unknown index gives false.
	/// </summary>
	public virtual bool GetExitCondition(int ind)
	{
		switch (ind)
		{
			case 0:
			{
				if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "settingTowerMode")))
				{
					return true;
				}

				break;
			}

			case 1:
			{
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "perkStoreMode")))
				{
					return true;
				}

				break;
			}

			case 2:
			{
				if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "showStore")))
				{
					return true;
				}

				break;
			}

			case 3:
			{
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "showStore")))
				{
					return true;
				}

				break;
			}

			case 4:
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(twsScr, "activeTowerListIndex"), 0)))
				{
					return true;
				}

				break;
			}

			case 5:
			{
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "settingTowerMode")) || !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(twsScr, "showStore")))
				{
					return true;
				}

				break;
			}

			case 6:
			{
				// Closes once any tower becomes available, or once the state has changed since
				// exitintStateName was taken.
				for (var i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(twsScr, "towersAvailablinace"), "length"))); i++)
				{
					if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(twsScr, "towersAvailablinace", new object[] { i }), true))
					{
						return true;
					}
				}

				// Makes sure a baseline exists, so the comparison below cannot close the hint on
				// the same call that takes it.
				if (exitintStateName == null)
				{
					exitintStateName = MainSettingsController.registry.currentState.name;
				}

				if ((MainSettingsController.registry.currentState.name) != exitintStateName)
				{
					return true;
				}

				break;
			}

			case 7:
			{
				// Closes once the settings controller reports a weight above zero, and hides the
				// guide's help object at the same time.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(msScr, "currentWeight"), 0)))
				{
					if ((MainSettingsController.registry.currentState.GetComponent(typeof(GuideOnTowerUpgr))))
					{
						((GuideOnTowerUpgr)(MainSettingsController.registry.currentState.GetComponent(typeof(GuideOnTowerUpgr))).GetComponent(typeof(GuideOnTowerUpgr))).ShowHelpObject(false);
					}

					return true;
				}

				break;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns a screen-space arrow position for ind, looking up the GUI and TowerStore objects by
	/// name on each call. Offsets are screen fractions times guiScale. Each y is Screen.height
	/// minus a top-down distance, which turns GUI coordinates into bottom-up screen coordinates.
	/// </summary>
	public virtual Vector3 GetArrowPos(int ind)
	{
		Vector3 newPos = new Vector3();
		var gui = (GUIScript)GameObject.Find("GUI").GetComponent(typeof(GUIScript));
		float guiScl = gui.guiScale;
		var tws = (TowerStore)GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));
		switch (ind)
		{
			case 0:
			{
				newPos = new Vector3((Screen.width / 18.25797f) * guiScl, (Screen.height) - (Screen.height / 4.96596f) * guiScl, 0);
				break;
			}

			case 1:
			{
				// Screen sizes are ints, so the divisions by 6 and 100 truncate. At 1920 by 1080
				// with scale 1, x is 1920 - 320 = 1600 and y is 1080 - 10 * 40 = 680, not 1080 -
				// 432.
				newPos = new Vector3((Screen.width) - (Screen.width / 6) * guiScl, (Screen.height) - (Screen.height / 100) * 40 * guiScl, 0);
				break;
			}

			case 2:
			{
				// This case and cases 3, 4 and 6 measure y from the menu's bottom edge at menuPosY
				// + menuHeight. Cases 3, 4 and 6 also offset x from menuPosX.
				newPos = new Vector3((Screen.width / 7) * guiScl, (Screen.height) - tws.menuPosY - tws.menuHeight + (Screen.height / 12.62304f) * guiScl, 0);
				break;
			}

			case 3:
			{
				// Screen.height / 60 is integer division as well, so at 1080 the offset is 18
				// times guiScale.
				newPos = new Vector3(tws.menuPosX + (Screen.width / 8.50719f) * guiScl, (Screen.height) - tws.menuPosY - tws.menuHeight - (Screen.height / 60) * guiScl, 0);
				break;
			}

			case 4:
			{
				newPos = new Vector3(tws.menuPosX + (Screen.width / 6.188895f) * guiScl, (Screen.height) - tws.menuPosY - tws.menuHeight + (Screen.height / 1.9f) * guiScl, 0);
				break;
			}

			case 5:
			{
				newPos = new Vector3((Screen.width / 5.37678f) * guiScl, (Screen.height) - (Screen.height / 7.36195f) * guiScl, 0);
				break;
			}

			case 6:
			{
				newPos = new Vector3(tws.menuPosX + (Screen.width / 7.7f) * guiScl, (Screen.height) - tws.menuPosY - tws.menuHeight - (Screen.height / 7.818298f) * guiScl, 0);
				break;
			}
		}

		return newPos;
	}

	public virtual void Main()
	{
	}
}
