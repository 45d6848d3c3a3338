/*
 * Shows one in-game message, chosen by message.msgType. Start waits out the first second of a
 * level, then takes one of two paths. NewMob and CurrentObjective keep this object alive to draw
 * the message themselves. Any other type is handed to GUIScript.ShowMessage, and the object
 * destroys itself unless hideOnTriggerDisable is set. AnimKey, DestroyObjective and
 * TowersStandingMode change animationKey or the shown text, and OnGUI reads both on every frame.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ShowMessage : MonoBehaviour
{
	public MessageData message;

	private float guiScale;

	/// <summary>
	/// Hover state from the previous OnGUI pass, so shooting and the crosshair are switched when
	/// the cursor crosses the button edge rather than every frame.
	/// </summary>
	private bool lastCursorContainingBTN;

	private WeaponScript activeGunWS;

	private Crosshair crosshair_Scr;

	private InventoryScript inv;

	private PlayerScript playerScr;

	public GUIStyle buttonStyle;

	public GUIStyle textStyle;

	public bool hideOnTriggerDisable;

	/// <summary>
	/// Set at the end of Start; OnDisable hides the GUI message only after this, so disabling
	/// earlier has no effect.
	/// </summary>
	private bool isSet;

	public bool destroyOnStandTowersEnd;

	private bool buttonPressed;

	public int posUnder;

	/// <summary>
	/// Drives the banner's y position: 1 puts it mostly above the screen, 0 is its resting place,
	/// and negative values push it lower.
	/// </summary>
	public float animationKey;

	private string coText;

	/// <summary>
	/// When non-empty, OnGUI shows this instead of the localized message text.
	/// </summary>
	private string standingTowerString;

	public ShowMessage()
	{
		this.animationKey = 1f;
		this.standingTowerString = string.Empty;
	}

	public virtual IEnumerator Start()
	{
		if (!(Time.timeSinceLevelLoad >= 1f))
		{
			yield return new WaitForSeconds(1f);
		}
		MsgType msgt = this.message.msgType;
		if (msgt == MsgType.CurrentObjective)
		{
			// Keeps a single CurrentObjective: any other object with that name is destroyed, and
			// this one takes the name and is detached from its parent.
			GameObject co = GameObject.Find("CurrentObjective");
			if (co && co.gameObject != this.gameObject)
			{
				UnityEngine.Object.Destroy(co.gameObject);
			}
			this.gameObject.name = "CurrentObjective";
			this.animationKey = 1f;
			this.transform.parent = null;
		}
		this.textStyle = MainSettingsController.registry.msc.textStyle;
		GameObject playerGO = GameObject.FindWithTag("Player");
		if (playerGO)
		{
			this.playerScr = (playerGO.GetComponent("PlayerScript") as PlayerScript);
			this.inv = (playerGO.GetComponent(typeof(InventoryScript)) as InventoryScript);
		}
		this.crosshair_Scr = (GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair)) as Crosshair);
		this.buttonStyle = MainSettingsController.registry.assetBase.buttonStyle;
		msgt = this.message.msgType;
		GUIScript guiScr = MainSettingsController.registry.gui as GUIScript;
		// Both self-drawn types take their rect from GUIScript.newMobMessageData; messageRect is
		// in screen percentages.
		if (msgt == MsgType.NewMob || msgt == MsgType.CurrentObjective)
		{
			this.guiScale = guiScr.guiScale;
			this.message.messageRect = guiScr.newMobMessageData.messageRect;
		}
		else
		{
			guiScr.StartCoroutine_Auto(guiScr.ShowMessage(this.message));
			if (!this.hideOnTriggerDisable)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		msgt = this.message.msgType;
		if (msgt == MsgType.CurrentObjective)
		{
			MainSettingsController.registry.msc.currentObjective = this;
			// Registers as the current objective and plays the slide animation before isSet is
			// raised.
			yield return base.StartCoroutine(this.AnimKey());
		}
		this.isSet = true;
		yield break;
	}

	public virtual IEnumerator AnimKey()
	{
		this.animationKey = 1f;
		// Drops from 1 by 0.3 per step until below the low bound, ending near -4.4 after 18 steps.
		// The key then snaps to the bound and holds for a second scaled by timeScale. It then
		// climbs by 0.4 over 11 steps back to 0.
		while (!(this.animationKey < -4.33623171f))
		{
			this.animationKey -= 0.3f;
			yield return new WaitForSeconds(0.01f * Time.deltaTime);
		}
		this.animationKey = -4.33623171f;
		yield return new WaitForSeconds(1f * Time.timeScale);
		while (!(this.animationKey >= 0f))
		{
			this.animationKey += 0.4f;
			yield return new WaitForSeconds(0.01f * Time.deltaTime);
		}
		this.animationKey = 0f;
		yield break;
	}

	public virtual void OnGUI()
	{
		GUI.depth = -1;
		MsgType msgType = this.message.msgType;
		// Text is refreshed from the localization table on every frame unless a towers-standing
		// string is active, so other writes to message.text are replaced here.
		this.message.text = (this.standingTowerString.Length > 0) ? this.standingTowerString : MainSettingsController.registry.localization.GetLangString(this.message.indexInLang);
		MsgType msgType2 = msgType;
		if (msgType2 == MsgType.NewMob)
		{
			int screenWidthPersent = Screen.width / 100;
			int screenHeightPercent = Screen.height / 100;
			float num = this.message.messageRect.width * (float)screenWidthPersent;
			float num2 = this.message.messageRect.height * (float)screenHeightPercent;
			// Pixels per percent use integer division (1920 wide gives 19). The button is the
			// top-right third of the rect: a width of 30 gives a 570 px rect and a 190 px button
			// starting 380 px in.
			Rect btnMsgOccupingArea = new Rect(this.message.messageRect.x * (float)screenWidthPersent + num - num / 3f, this.message.messageRect.y * (float)screenHeightPercent, num / 3f, num2 / 3f);
			if (!this.buttonPressed)
			{
				GUI.DrawTexture(btnMsgOccupingArea, this.message.images[0]);
				// A click shows the full message through GUIScript, releases shooting and the
				// crosshair, and removes the button for good.
				if (GUI.Button(btnMsgOccupingArea, MainSettingsController.registry.localization.GetLangString(156), this.buttonStyle))
				{
					((GameObject.Find("GUI").GetComponent(typeof(GUIScript)) as GUIScript)).StartCoroutine_Auto(((GameObject.Find("GUI").GetComponent(typeof(GUIScript)) as GUIScript)).ShowMessage(this.message));
					if (this.activeGunWS)
					{
						this.activeGunWS.blockShoot = false;
					}
					this.crosshair_Scr.crosshairTexture = this.crosshair_Scr.crosshairGameTexture;
					this.buttonPressed = true;
				}
				Vector2 curMouPos = Input.mousePosition;
				// Input.mousePosition counts y from the bottom while GUI rects count from the top,
				// so y is flipped before the hit test.
				curMouPos.y = (float)Screen.height - Input.mousePosition.y;
				bool ncursorContainingBTN = btnMsgOccupingArea.Contains(curMouPos);
				if (this.playerScr)
				{
					this.playerScr.scrollLock = ncursorContainingBTN;
				}
				// On a hover change the active gun is looked up again. Entering the button blocks
				// shooting and shows the GUI crosshair, and leaving undoes both.
				if (this.lastCursorContainingBTN != ncursorContainingBTN)
				{
					if (this.inv)
					{
						this.activeGunWS = (this.inv.ActiveGun.GetComponent(typeof(WeaponScript)) as WeaponScript);
					}
					if (ncursorContainingBTN)
					{
						if (this.activeGunWS)
						{
							if (!this.activeGunWS.blockShoot)
							{
								this.activeGunWS.blockShoot = true;
							}
						}
						if (this.crosshair_Scr.crosshairTexture == this.crosshair_Scr.crosshairGameTexture)
						{
							this.crosshair_Scr.crosshairTexture = this.crosshair_Scr.crosshairGUITexture;
						}
					}
					else
					{
						if (this.activeGunWS)
						{
							if (this.activeGunWS.blockShoot)
							{
								this.activeGunWS.blockShoot = false;
							}
						}
						if (this.crosshair_Scr.crosshairTexture != this.crosshair_Scr.crosshairGameTexture)
						{
							this.crosshair_Scr.crosshairTexture = this.crosshair_Scr.crosshairGameTexture;
						}
					}
				}
				this.lastCursorContainingBTN = ncursorContainingBTN;
			}
		}
		else if (msgType2 == MsgType.CurrentObjective)
		{
			// Nothing is drawn while timeScale is 0.
			if (Time.timeScale == 0f)
			{
				return;
			}
			Vector2 textSize = this.textStyle.CalcSize(new GUIContent(this.message.text));
			// With text height h = 20, a key of 1 gives y = -30, so only the lowest 10 px of the
			// 40 px box show. A key of 0 gives y = 10, which makes posUnder 50.
			float rectY = -textSize.y * 2f * this.animationKey + textSize.y / 2f;
			Rect currentObjPos = new Rect((float)(Screen.width / 2) - textSize.x / 2f, rectY, textSize.x * 1.3f, textSize.y * 2f);
			this.posUnder = (int)(rectY + currentObjPos.height);
			GUI.Box(currentObjPos, string.Empty);
			GUI.Label(currentObjPos, this.message.text, this.textStyle);
		}
	}

	public virtual IEnumerator DestroyObjective()
	{
		// Twenty steps of 0.1, one every 0.05 s, raise the key by 2, sliding a resting banner up
		// out of view before the registry entry is cleared and the object destroyed.
		int i = 0;
		while (i < 20)
		{
			this.animationKey += 0.1f;
			yield return new WaitForSeconds(0.05f);
			i++;
		}
		this.animationKey = 1f;
		MainSettingsController.registry.msc.currentObjective = null;
		UnityEngine.Object.Destroy(this.gameObject);
		yield break;
	}

	public virtual IEnumerator TowersStandingMode(bool state)
	{
		bool flag = true;
		if (state == flag)
		{
			// Saves the current text for the false branch and shows the towers-standing string
			// with a fresh slide.
			this.coText = this.message.text;
			this.standingTowerString = MainSettingsController.registry.localization.GetLangString(157);
			this.message.text = this.standingTowerString;
			yield return base.StartCoroutine(this.AnimKey());
		}
		else
		{
			if (this.destroyOnStandTowersEnd)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
			this.standingTowerString = string.Empty;
			this.message.text = this.coText;
		}
		yield break;
	}

	public virtual void OnDisable()
	{
		// Applies only to objects kept alive by hideOnTriggerDisable, and only after Start has
		// completed.
		if (this.hideOnTriggerDisable && this.isSet)
		{
			MainSettingsController.registry.gui.showMessage = false;
		}
	}

	public virtual void Main()
	{
	}
}
