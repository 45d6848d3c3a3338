/*
 * Puts a texture on a target's GUITexture, adding one if the target has none. The rect is read in
 * hundredths, and the scale is set so the image keeps its own aspect ratio on screen.
 */
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;
using UnityEngine;

[Serializable]
public class GUITextureOutput : MonoBehaviour
{
    public static void setTexture(GameObject target, Rect rect, Texture2D texture)
    {
        if (!(bool) target.guiTexture)
            target.AddComponent(typeof (GUITexture));
        target.guiTexture.texture = texture;
        // x and y are divided by 100 to give viewport coordinates, so rect.x = 50 gives 0.5.
        target.transform.position = new Vector3(rect.x / 100, target.transform.position.y, target.transform.position.z);
        target.transform.position = new Vector3(target.transform.position.x, rect.y / 100, target.transform.position.z);
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float screenAspect = screenWidth / screenHeight;
        float imageWidth = texture.width;
        float imageHeight = texture.height;
        float imageAspect = imageHeight / imageWidth;
        // Example: with rect.width 70, a 1600x900 screen (aspect 1.778) and a 512x256 image, scale
        // x is 0.7/1.778 = 0.394. Scale y is 0.394*0.5*1.778 = 0.35. That is 630 by 315 pixels,
        // which keeps the image's 2:1 ratio.
        target.transform.localScale = new Vector3(rect.width / 100 / screenAspect, target.transform.localScale.y, target.transform.localScale.z);
        float scaleY = target.transform.localScale.x * imageAspect * screenAspect;
        target.transform.localScale = new Vector3(target.transform.localScale.x, scaleY, target.transform.localScale.z);
    }

    public virtual void Main()
    {
    }
}
