/*
 * Serializable description of one on-screen message: images, text or a localization index, a type,
 * a display time, pause and centring flags, and layout rectangles. Only two defaults are set here:
 * indexInLang starts at -1 and showTime at 5.
 */
using UnityEngine;

#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1522 // Empty switch block

[System.Serializable]
public class MessageData
{
    public Texture2D[] images;

    public string text;

    public int indexInLang;

    public MsgType msgType;

    public float showTime;

    public bool pauseOnEnable;

    public bool centerOnAppear;

    public Rect messageRect;

    public Rect imageRect;

    public Rect textRect;

    public MessageData()
    {
        indexInLang = -1;
        showTime = 5.0f;
    }
}
