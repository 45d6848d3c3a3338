/*
 * Drives one clickable store button that PowerUpStore builds and configures with row, number,
 * indexInLang, localization and backTex. A press asks the store to buy the item. After a
 * successful buy, the release plays a short push animation along local z. Otherwise the release
 * starts MainSettingsController.ShowHelp(1). While hovered, the button draws a localized tooltip
 * at the mouse, and Update re-reads that text whenever the localization language changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

[System.Serializable]
public class PowerUpButton : MonoBehaviour
{
    public Localization localization;
    [HideInInspector]
    public string currentLang = "";
    public int row;
    public int number;
    public PowerUpStore powerUpStore;
    public dynamic pusScr;
    public string helpText;
    public int indexInLang;
    public Texture2D backTex;
    public GUIStyle textStyle;
    bool enoughMoney;
    public bool help = false;
    public bool pushing = false;
    public bool hover = false;
    public bool baught = false;
    public float pushingSpeed = 1.5f;
    public bool turnBack;
    public float pushDeep = -0.075f;
    public dynamic startPos;
    public float hoverDeep = -0.13f;
    
    public void Start()
    {
        // Rest depth for the push animation; PushAnimate stops returning once z is back at or
        // below this value.
        startPos = transform.localPosition.z;
        pusScr = (PowerUpStore)powerUpStore.GetComponent(typeof(PowerUpStore));
        textStyle = pusScr.powerUpHelpTextStyle;
        Camera cam = GameObject.FindWithTag("MainCamera").camera;
    }

    public void ChangeHelp()
    {  
        if(localization)
        {
            this.helpText = localization.GetLangString(indexInLang);
            this.currentLang = localization.currentLang;
        }
    }

    public void OnMouseOver()
    {     
        help = true;
        hover = true;
    }

    public void OnMouseEnter()
    {
        pusScr.mouseFollow = true;
        help = true;
    }

    public void OnMouseExit()
    {
        help = false;
        baught = false;
        hover = false;
    }

    /// <summary>
    /// Runs on press, before OnMouseUp. closeOnClick is cleared so the store's Update does not
    /// close on this click's release. enoughMoney is set before the yield, so the release already
    /// sees the purchase.
    /// </summary>
    public System.Collections.IEnumerator OnMouseDown()
    {
        powerUpStore.closeOnClick = false;
        if(powerUpStore.ApplyAction(row,number,gameObject.transform))
        {
            this.enoughMoney = true;
            baught = true;
            yield return new WaitForSeconds(1);
            baught = false;
        }      
    }

    public void OnMouseUp () 
    {
        GameObject msco  = GameObject.Find("MainSettingsController");
        MainSettingsController mainSetScr = (MainSettingsController)msco.GetComponent(typeof(MainSettingsController));
        // enoughMoney is consumed here, so a release plays the push only for a purchase made by
        // its own press.
        if(enoughMoney)
        {
            pushing = true;
            if(row==2)
                mainSetScr.StartCoroutine(mainSetScr.ShowHelp(9));
            enoughMoney = false;
        }
        else
            mainSetScr.StartCoroutine(mainSetScr.ShowHelp(1));
    }

    public void OnGUI()
    {
        if (help)
        {
            // Input.mousePosition counts y up from the bottom and GUI rects count down from the
            // top, hence the flip. On a 600-pixel-high screen, with the mouse at y 300 and a
            // 256-wide backTex, y = -300 + 600 - 256 + 130 = 174.
            Rect r = new Rect(Input.mousePosition.x, Input.mousePosition.y, Screen.width / 10, Screen.height / 10);
            r.x = Input.mousePosition.x - backTex.width + 200;
            r.y = -Input.mousePosition.y + Screen.height - backTex.width + 130;          
            GUI.DrawTexture(r, backTex);

            GUI.DrawTexture(r, backTex);
            GUI.DrawTexture(r, backTex);
            GUI.DrawTexture(r, backTex);
            GUI.DrawTexture(r, backTex);
            GUI.Label(r, helpText, textStyle);
        }
    }

    public void Update()
    {
        if (localization)
        {
            if (currentLang != localization.currentLang)
            {
                helpText = localization.GetLangString(indexInLang);
                currentLang = localization.currentLang;
            }
        }  

        if(pushing)
            PushAnimate();

        
    }

    public void PushAnimate()
    {
        // Each frame moves 0.003 * pushingSpeed * 3 = 0.0135 units at the default speed. The
        // button moves forward until z reaches pushDeep, then back until z is at or below
        // startPos, which ends the animation and clears turnBack for the next press.
        if(turnBack)
        {
            Vector3 tranPos = transform.localPosition;
            tranPos.z = transform.localPosition.z - 0.003f * pushingSpeed * 3;
            transform.localPosition = tranPos;
            if(transform.localPosition.z <= startPos)
            {
                pushing = false;
                turnBack = false;
            }
      

        }
        else if(transform.localPosition.z < pushDeep)
        {
            Vector3 tranPos = transform.localPosition;
            tranPos.z = transform.localPosition.z + 0.003f * pushingSpeed *3;
            transform.localPosition = tranPos;
    
        }
        else
        {
            turnBack = true;
            new WaitForSeconds(0.4f);
        }
    }

    /// <summary>
    /// Moves toward hoverDeep while hover is set and back up to startPos otherwise, one 0.0135-unit
    /// step per call at the default speed.
    /// </summary>
    public void HoverAnimate()
    {
        if(hover)
        {
            if(transform.localPosition.z > hoverDeep)
            {
                Vector3 tranPos = transform.localPosition;
                tranPos.z = transform.localPosition.z - 0.003f * pushingSpeed *3;
                transform.localPosition = tranPos;
            }
        }
        else if(transform.localPosition.z < startPos)
        {
            Vector3 tranPos = transform.localPosition;
            tranPos.z = transform.localPosition.z + 0.003f * pushingSpeed *3;
            transform.localPosition = tranPos;
        }
    }
}
