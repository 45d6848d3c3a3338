/*
 * Sets the GUI skin font to myFont on every OnGUI call.
 */
using System;
using UnityEngine;

[Serializable]
public class russianFont : MonoBehaviour
{
    public Font myFont;

    public virtual void OnGUI()
    {
        GUI.skin.font = this.myFont;
    }
}
