/*
 * Shows a localized purchase screen. On enable it finds the settings and asset components, either
 * through the main-menu play item or through the MainSettingsController object. When a registry
 * exists, it also hides the in-game HUD and turns on external pause. A coroutine then picks the
 * background texture by language. OnGUI draws the features label, a buy button that opens the URL
 * from gptc and quits, and a second button whose label and action depend on mmMode. Positions and
 * sizes are given in hundredths of screen width.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class BuyGameMenu : MonoBehaviour
{
    public Localization localization;
    public Texture2D textureRus;
    public Texture2D textureEng;
    private Texture2D texture;
    /// <summary>
    /// setTexture divides each field by 100, so x=50 puts the image at viewport 0.5. The height is
    /// not read there, because vertical scale comes from the image's aspect.
    /// </summary>
    public Rect bgImageRect = new Rect(50, 50, 70, 0);
    /// <summary>
    /// OnGUI multiplies each field by Screen.width/100. On a 1280-wide screen the factor is 12, so
    /// the default width of 100 becomes 1200 pixels.
    /// </summary>
    public Rect featuresRect = new Rect(200, 200, 100, 100);
    public int featuresTextIdx;
    /// <summary>
    /// Every OnGUI replaces this with the localized string at featuresTextIdx.
    /// </summary>
    public string featuresText = "features features features features features ";
    public int buttonBuyTextIdx;
    public int buttonBackTextIdx;
    public bool editorMode;
    private MainSettingsController msScr;
    private AssetBase ab;
    private GPTypeController gptc;
    public Vector2 buttonsPos;
    /// <summary>
    /// True when no MainSettingsController.registry exists. It decides the label and the action of
    /// the second button.
    /// </summary>
    private bool mmMode;

    public virtual void OnEnable()
    {
        // The registry's localization is used only when none was assigned.
        if (localization == null && MainSettingsController.registry != null)
            localization = MainSettingsController.registry.localization;
        if ((bool) MainSettingsController.registry)
            mmMode = false;
        else
            mmMode = true;
        GameObject gameObject = (GameObject) null;
        // If the main-menu play item exists, the settings object comes from its mscGO and gptc
        // from its GPTypeController object. Otherwise both come from the scene's
        // MainSettingsController object and the registry. msScr and ab are then read from
        // whichever object was chosen.
        if ((bool) GameObject.Find("Technical/menuItems/mainmenu_play"))
        {
            gameObject = ((MainMenuPlay) GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof (MainMenuPlay))).mscGO;
            this.gptc = (GPTypeController) (object)((MainMenuPlay) GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof (MainMenuPlay))).GPTypeController.GetComponent(typeof (GPTypeController));
        }
        else
        {
            gameObject = GameObject.Find("MainSettingsController");
            this.gptc = MainSettingsController.registry.gptc;
        }
        this.msScr = (MainSettingsController) (object)gameObject.GetComponent(typeof (MainSettingsController));
        this.ab = (AssetBase) (object)gameObject.GetComponent(typeof (AssetBase));
        // While this menu is open in game, the HUD is hidden and external pause is set with both
        // flags true.
        if ((bool) MainSettingsController.registry)
        {
            MainSettingsController.registry.gui.showGUI = false;
            MainSettingsController.registry.pauseScr.setExternalPauseMode(true, true);
        }
        StartCoroutine(setTex());
    }

    public virtual System.Collections.IEnumerator setTex()
    {
        // Yields once, so the language lookup runs a frame after OnEnable.
        yield return null;
        string lang = this.localization.GetLangName(this.localization.GetCurrentLang());
        string switch114 = lang;
        // "English" selects textureEng and the Russian name selects textureRus. Any other name
        // leaves texture unchanged, which is null if it was never set. The result is then handed
        // to setTexture.
        if ((((switch114 == "English") ? 1 : 0) & ((switch114 != null) ? 1 : 0)) != 0)
        {
            this.texture = this.textureEng;
        }
        else if ((((switch114 == "Русский") ? 1 : 0) & ((switch114 != null) ? 1 : 0)) != 0)
        {
            this.texture = this.textureRus;
        }
        GUITextureOutput.setTexture(this.gameObject, this.bgImageRect, this.texture);
    }

    public virtual void Update()
    {
        // In editorMode the texture is chosen again and reapplied every frame, so language changes
        // and bgImageRect edits show at once.
        if (this.editorMode)
        {
            string lang = this.localization.GetLangName(this.localization.GetCurrentLang());
            string switch115 = lang;
            if ((((switch115 == "English") ? 1 : 0) & ((switch115 != null) ? 1 : 0)) != 0)
            {
                this.texture = this.textureEng;
            }
            else if ((((switch115 == "Русский") ? 1 : 0) & ((switch115 != null) ? 1 : 0)) != 0)
            {
                this.texture = this.textureRus;
            }
            GUITextureOutput.setTexture(this.gameObject, this.bgImageRect, this.texture);
        }
    }

    public virtual void OnGUI()
    {
        // Integer division drops the remainder, so a 1366-wide screen gives num = 13.
        int num = Screen.width / 100;
        Rect rect = new Rect((float) (featuresRect.x * (float) num), (float) (featuresRect.y * (float) num), (float) (featuresRect.width * (float) num), (float) (featuresRect.height * (float) num));
        featuresText = localization.GetLangString(featuresTextIdx);
        GUI.Label(rect, featuresText, msScr.textStyle);
        Vector2 vector = new Vector2((float) (this.buttonsPos.x * (float) num), (float) (this.buttonsPos.y * (float) num));
        // The buy button's rectangle comes from getButtonRect at the scaled buttonsPos. The second
        // button goes to its right, offset by the button width plus 2*num.
        Rect rect2 = GUIScript.getButtonRect(vector, 3, this.localization.GetLangString(this.buttonBuyTextIdx), this.ab.buttonStyle);
        if (GUI.Button(new Rect(rect2.x, rect2.y, rect2.width, rect2.height), this.localization.GetLangString(this.buttonBuyTextIdx), this.ab.buttonStyle))
        {
            Application.OpenURL(this.gptc.getBuyGameURL());
            Application.Quit();
        }
        string text = null;
        // In menu mode the label is localized, and pressing the button destroys this object and
        // quits. In game the label is the fixed "Menu", and pressing it starts TurnLoading(0) on
        // the pause script.
        if ((bool) this.mmMode)
            text = this.localization.GetLangString(this.buttonBackTextIdx);
        else
            text = "Menu";
        if (GUIScript.DrawButton(new Vector2((float) (rect2.x + rect2.width + (float) (num * 2)), rect2.y), 3, text, this.ab.buttonStyle))
            if ((bool) this.mmMode)
            {
                UnityEngine.Object.Destroy(this.gameObject);
                Application.Quit();
            }
            else
                MainSettingsController.registry.pauseScr.StartCoroutine(MainSettingsController.registry.pauseScr.TurnLoading(0));
    }

    public virtual void Main()
    {
    }
}
