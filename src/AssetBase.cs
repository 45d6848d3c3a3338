/*
 * Holds public, serialized references with no logic of its own: prefab arrays, a float array
 * beside the bonus set, GUI textures and styles, two Ability values and a help screen object; Main
 * has an empty body.
 */
using UnityEngine;

public class AssetBase : MonoBehaviour
{
    public GameObject[] plotGameObjects;

    public GameObject teleportStopper;

    public GameObject[] bonusesSet;
    public float[] bonusesInstProb;

    public Texture2D betweenWavesInfo;
    public Texture2D wavesInfoTex;

    public GUIStyle buttonStyle;
    public GUIStyle readyButtonStyle;

    public GUIStyle headButtonStyle;

    public Texture2D counterPic;
    public Texture2D upArrowTex;
    public Texture2D downArrowTex;
    public Texture2D leftArrowTex;
    public Texture2D rightArrowTex;
    public Texture2D bg;
    public GameObject[] meds;

    public Ability hideJockerAbil;
    public Ability revealJockerAbil;

    public GameObject helpScreen;

    public void Main()
    {
    }
}
