/*
 * Spawns a DeathGUI and switches it to its enter-name mode. One frame later it disables that
 * DeathGUI and pauses the game. From then on, each OnGUI draws only the name-entry menu, and this
 * object destroys itself once the pause script's flActive turns false.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang;
using System.Collections;

[Serializable]
public class EnterPlayerName : MonoBehaviour
{
    public GameObject deathGUI;
    private DeathGUI dScr;
    private bool ready;

    public virtual System.Collections.IEnumerator Start()
    {
        this.dScr = (DeathGUI) (object)((GameObject) UnityEngine.Object.Instantiate(this.deathGUI, Vector3.zero, Quaternion.identity)).gameObject.GetComponent(typeof (DeathGUI));
        this.dScr.StartCoroutine(this.dScr.changeMode(this.dScr.DRAW_ENTER_NAME));
        // The one-frame wait lets changeMode start before the DeathGUI is disabled. The ready flag
        // keeps OnGUI idle until this point.
        yield return null;
        this.dScr.enabled = false;
        MainSettingsController.registry.pauseScr.setExternalPauseMode(true, false);
        this.ready = true;
    }

    public virtual void OnGUI()
    {
        if (!this.ready)
            return;
        this.dScr.drawEnterNameMenu();
        if (!MainSettingsController.registry.pauseScr.flActive)
            UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
