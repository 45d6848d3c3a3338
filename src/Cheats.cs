/*
 * Lets typed key sequences trigger in-game effects. Start finds the longest combination in
 * cheatList. Update appends each frame's typed characters to a buffer trimmed to that length. When
 * a combination appears in the buffer, Update starts activateCheat for it and clears the buffer.
 * activateCheat applies the one effect chosen by the cheat's funct, acting on objects reached
 * through MainSettingsController.registry.
 */
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using System;
using Boo.Lang;
using System.Collections.Generic;
using System.Collections;

[Serializable]
public class Cheats : MonoBehaviour
{
    public Cheat[] cheatList;
    public int scoreAddValue = 1000;
    public int goldAddValue = 1000;
    /// <summary>
    /// Length of the longest combination. It bounds the input buffer so that the oldest characters
    /// drop out.
    /// </summary>
    private int maxChars;
    private string inputString;
    private Cheat cheat;
    public GameObject killDestroy;
    private bool showLabel;

    public virtual void Start()
    {
        // Example: with the combinations "gold" and "killall", maxChars ends up as 7.
        foreach (Cheat ch in cheatList)
		{
            if (ch.combination.Length > maxChars)
                maxChars = ch.combination.Length;
        }
    }

    public virtual void Update()
    {
        if (Input.inputString != string.Empty)
        {
            this.inputString = RuntimeServices.op_Addition(this.inputString, Input.inputString);
            // Keeps only the last maxChars characters, however many arrived this frame.
            if (this.inputString.Length > this.maxChars)
                this.inputString = this.inputString.Substring(this.inputString.Length - this.maxChars);
            // At most one cheat fires per frame: the first match in list order. Clearing the
            // buffer stops the same sequence from firing again on the next keystroke.
            foreach (Cheat ch in cheatList)
            {
                if (this.inputString.IndexOf(ch.combination) >= 0)
                {
					StartCoroutine(activateCheat(ch));     
                    this.inputString = string.Empty;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// This is a coroutine only so the towerStore case can wait. Every other case finishes without
    /// yielding.
    /// </summary>
    private IEnumerator activateCheat(Cheat ch)
    {
        PlayerScript playerScript = MainSettingsController.registry.playerScript;
        CheatFoo switch32 = ch.funct;
        if ((switch32 == CheatFoo.hp))
        {
            playerScript.hitPoints = playerScript.MaxHP;
            playerScript.ApplyDamage((float) 0);
        }
        else if ((switch32 == CheatFoo.perkBar))
        {
            playerScript.perkBarValue = 100;
        }
        else if ((switch32 == CheatFoo.gold))
        {
            // Gold is added through the GUI's SmoothScoreIncrease coroutine with goldAddValue.
            // Souls instead go through playerScript.AddScore with scoreAddValue.
            MainSettingsController.registry.gui.StartCoroutine(MainSettingsController.registry.gui.SmoothScoreIncrease((float) goldAddValue, true));
        }
        else if ((switch32 == CheatFoo.souls))
        {
            playerScript.AddScore(scoreAddValue);
        }
        else if ((switch32 == CheatFoo.ammo))
        {
            // Nothing happens without an active gun. Otherwise only the ammo for that gun's type
            // is set to 999, and the GUI's ResetGun is called.
            if ((bool) ((InventoryScript) MainSettingsController.registry.player.GetComponent(typeof (InventoryScript))).activeGunWeaponScript)
            {
                int type = ((InventoryScript) MainSettingsController.registry.player.GetComponent(typeof (InventoryScript))).activeGunWeaponScript.AmmoType;
                ((InventoryScript) MainSettingsController.registry.player.GetComponent(typeof (InventoryScript))).Ammo[type] = 999;
                MainSettingsController.registry.gui.ResetGun();
            }
        }
        else if ((switch32 == CheatFoo.towerStore))
        {
            // The store is enabled, then disabled five seconds later. The wait runs as a coroutine
            // on this component, so the disabling step depends on this component staying active
            // for those five seconds.
            MainSettingsController.registry.towerStore.StartCoroutine(MainSettingsController.registry.towerStore.EnableStore(true));
            yield return new WaitForSeconds(5f);
            MainSettingsController.registry.towerStore.StartCoroutine(MainSettingsController.registry.towerStore.EnableStore(false));
        }
        else if ((switch32 == CheatFoo.killAll))
        {
            // Spawns the killDestroy prefab at the player's position.
            Instantiate(killDestroy, MainSettingsController.registry.player.transform.position, Quaternion.identity);
        }
    }

    public virtual void OnGUI()
    {
        if (this.showLabel)
        {

        }
    }

    public virtual void Main()
    {
    }
}
