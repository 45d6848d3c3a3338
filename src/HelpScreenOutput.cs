/*
 * Shows a paged help image set chosen by language, with back and forward buttons, a close button
 * and Escape to close. Start may hide the pause menu, then starts setTex. setTex finds AssetBase,
 * records whether the game was paused, hides the HUD, enters external pause and shows the current
 * page. OnDestroy reverses each of these. currentTextureInd indexes whichever array texture holds.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang;
using System.Collections;

[Serializable]
public class HelpScreenOutput : MonoBehaviour
{
    public Localization localization;
    public Texture2D[] textureRus;
    public Texture2D[] textureEng;
    /// <summary>
    /// setTex replaces this with textureEng or textureRus. Its assigned contents are kept only when
    /// the language is neither of the two.
    /// </summary>
    public Texture2D[] texture;
    private int currentTextureInd;
    public Rect textureRect = new Rect(50, 50, 10, 10);
    public Vector2 closeButtonPos;
    public string exitButtonText = "Close";
    private AssetBase ab;
    public bool editorMode;
    public Vector2 listButtonsPos;
    public bool helpScreenMode;
    /// <summary>
    /// Start always looks this up by path, replacing any assigned object. It is hidden only when
    /// helpScreenMode is set, but OnDestroy reactivates it whenever it was found.
    /// </summary>
    public GameObject PauseElementsGO;
    /// <summary>
    /// Holds the pause script's flActive from when the screen opened. On close, the game returns to
    /// that same paused or running state.
    /// </summary>
    public bool pauseMode;

    public virtual void Start()
    {
        this.PauseElementsGO = GameObject.Find("Technical/Main Camera/PauseMenu");
        if ((bool) this.PauseElementsGO && this.helpScreenMode)
            this.PauseElementsGO.SetActiveRecursively(false);
        if (localization == null && MainSettingsController.registry != null)
            localization = MainSettingsController.registry.localization;
        StartCoroutine(setTex());
    }

    public virtual System.Collections.IEnumerator setTex()
    {
        // Setup is spread over frames: the AssetBase lookup comes after one yield, the pause
        // handling after three, and the first page after four.
        yield return null;
        GameObject gameObject = null;
        // AssetBase comes from the main-menu play item's mscGO when that item exists, otherwise
        // from the registry.
        if ((bool) GameObject.Find("Technical/menuItems/mainmenu_play"))
        {
            gameObject = ((MainMenuPlay) GameObject.Find("Technical/menuItems/mainmenu_play").gameObject.GetComponent(typeof (MainMenuPlay))).mscGO;
            this.ab = (AssetBase) (object)gameObject.gameObject.GetComponent(typeof (AssetBase));
        }
        else
            this.ab = MainSettingsController.registry.assetBase;
        yield return null;
        yield return null;
        if ((bool) MainSettingsController.registry)
        {
            // flActive is read before setExternalPauseMode, then passed as that call's second
            // argument.
            this.pauseMode = MainSettingsController.registry.pauseScr.flActive;
            MainSettingsController.registry.gui.showGUI = false;
            MainSettingsController.registry.pauseScr.setExternalPauseMode(true, this.pauseMode);
        }
        yield return null;
        string lang = this.localization.GetLangName(this.localization.GetCurrentLang());
        string switch116 = lang;
        if ((((switch116 == "English") ? 1 : 0) & ((switch116 != null) ? 1 : 0)) != 0)
        {
            this.texture = this.textureEng;
        }
        else if ((((switch116 == "Русский") ? 1 : 0) & ((switch116 != null) ? 1 : 0)) != 0)
        {
            this.texture = this.textureRus;
        }
        // currentTextureInd starts at 0, so the first page is shown.
        GUITextureOutput.setTexture(this.gameObject, this.textureRect, this.texture[this.currentTextureInd]);
    }

    private void resetCurrentTex()
    {
        // The index must lie from 0 to Length-1. With an empty array nothing is set.
        if (this.currentTextureInd >= 0 && this.currentTextureInd < this.texture.Length)
            GUITextureOutput.setTexture(this.gameObject, this.textureRect, this.texture[this.currentTextureInd]);
    }

    public virtual void Update()
    {
        // Keeps the HUD hidden every frame while the help screen exists.
        if ((bool) MainSettingsController.registry)
            MainSettingsController.registry.gui.showGUI = false;
        if (this.editorMode)
        {
            string lang = this.localization.GetLangName(this.localization.GetCurrentLang());
            string switch117 = lang;
            if ((((switch117 == "English") ? 1 : 0) & ((switch117 != null) ? 1 : 0)) != 0)
            {
                this.texture = this.textureEng;
            }
            else if ((((switch117 == "Русский") ? 1 : 0) & ((switch117 != null) ? 1 : 0)) != 0)
            {
                this.texture = this.textureRus;
            }
            GUITextureOutput.setTexture(this.gameObject, this.textureRect, this.texture[this.currentTextureInd]);
        }
        // Escape closes the screen the same way as the close button, and OnDestroy restores the
        // state.
        if ((bool) Input.GetKeyUp(KeyCode.Escape))
            Destroy(this.gameObject);
    }

    public virtual void OnGUI()
    {
        // listButtonsPos and closeButtonPos are multiplied by num, which is the integer
        // Screen.width/100.
        int num = Screen.width / 100;
        Vector2 vector = new Vector2((float) (this.listButtonsPos.x * (float) num), (float) (this.listButtonsPos.y * (float) num));
        Rect rect = GUIScript.getButtonRect(vector, 3, "назад", this.ab.buttonStyle);
        // Paging buttons appear only when there is more than one page. The back button is disabled
        // on the first page and forward on the last. GUI.enabled is reset to true after each, so
        // later controls stay enabled.
        if (((this.texture.Length) > 1))
        {
            if ((bool) (this.currentTextureInd == 0))
                GUI.enabled = false;
            if (GUI.Button(rect, "назад", this.ab.buttonStyle))
            {
                if (this.currentTextureInd > 0)
                    this.currentTextureInd--;
                this.resetCurrentTex();
            }
            GUI.enabled = true;
            if ((bool) (this.currentTextureInd == (this.texture.Length) - 1))
                GUI.enabled = false;
            // The forward button sits right of back, with a gap of one fifth of the button width.
            // For a 100-wide button at x=200, forward starts at x=320.
            if (GUI.Button(new Rect(rect.x + (float) rect.width + (float) (rect.width / 5), rect.y, rect.width, rect.height), "вперед", this.ab.buttonStyle))
            {
                if (this.currentTextureInd < (this.texture.Length) - 1)
                    this.currentTextureInd++;
                this.resetCurrentTex();
            }
            GUI.enabled = true;
        }
        Vector2 vector2 = new Vector2((float) (this.closeButtonPos.x * (float) num), (float) (this.closeButtonPos.y * (float) num));
        Rect rect2 = GUIScript.getButtonRect(vector2, 3, this.exitButtonText, this.ab.buttonStyle);
        if (GUI.Button(new Rect(rect2.x, rect2.y, rect2.width, rect2.height), this.exitButtonText, this.ab.buttonStyle))
            Destroy(this.gameObject);
    }

    public virtual void OnDestroy()
    {
        if ((bool) this.PauseElementsGO)
            this.PauseElementsGO.SetActiveRecursively(true);
        if ((bool) MainSettingsController.registry)
        {
            // The HUD comes back only if the game was running when the screen opened. External
            // pause is cleared first, then SetPause gets the recorded state for both arguments.
            MainSettingsController.registry.gui.showGUI = !this.pauseMode;
            MainSettingsController.registry.pauseScr.setExternalPauseMode(false, false);
            MainSettingsController.registry.pauseScr.SetPause(this.pauseMode, this.pauseMode);
        }
    }

    public virtual void Main()
    {
    }
}
