/*
 * Plain serializable record pairing a Unity texture with text fields, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class ImageWithSubtitles {
    public Texture2D image;
    public string text;
    public int indexInLang = -1;
    public string[] cuttedText;
}
