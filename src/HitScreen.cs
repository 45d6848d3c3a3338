/*
 * Holds one hit-overlay entry: a texture set in the inspector, plus show, alphaStep and
 * textureGui, which are hidden from the inspector. The class itself has no behaviour.
 */
using UnityEngine;

#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1522 // Empty switch block

[System.Serializable]
public class HitScreen
{
    [HideInInspector]
    public bool show;

    [HideInInspector]
    public float alphaStep;

    [HideInInspector]
    public GUITexture textureGui;

    public Texture2D texture;

    public HitScreen() {}
}
