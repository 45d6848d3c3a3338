/*
 * Acts as a clickable 3D main-menu item. Its material switches between unHoverColor and hoverColor
 * as the pointer enters and leaves, and hover and click each play their clip. Releasing the mouse
 * hands control to the MainMenuPlay component, which starts rush play through turnRush.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class MainMenuRush : MonoBehaviour
{
    public Localization localization;

    [HideInInspector]
    public string currentLang = string.Empty;

    public Color hoverColor;

    public Color unHoverColor;

    public GUIStyle textStyle;

    public GUIStyle textDarkStyle;

    public GUIStyle buttonStyle;

    public GUIStyle windowStyle;

    public GUIStyle loadingTextStyle;

    public GameObject mscGO;

    public GameObject mainMenuLoad;

    public AudioClip hoverSound;

    public AudioClip buttonOnSound;

    public AudioClip closeWindowSound;

    public virtual void Awake()
    {
        // Adds the AudioSource that the audio property uses for the hover and click clips.
        gameObject.AddComponent(typeof(AudioSource));
        renderer.material.color = unHoverColor;
    }

    public virtual void Start()
    {
        renderer.material.color = unHoverColor;
    }

    public virtual void OnMouseEnter()
    {
        audio.clip = hoverSound;
        audio.Play();
        renderer.material.color = hoverColor;
    }

    public virtual void OnMouseExit()
    {
        renderer.material.color = unHoverColor;
    }

    public virtual void OnMouseUp()
    {
        audio.clip = buttonOnSound;
        audio.Play();
        ResetRezolutionSettings();

        // Looked up by hierarchy path on each click; the chain fails if that object or its
        // MainMenuPlay component is absent.
        MainMenuPlay mmPlay = (MainMenuPlay) GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay));
        mmPlay.turnRush();
    }

    public virtual void ResetRezolutionSettings()
    {
    }

    public virtual void Main()
    {
    }

    public MainMenuRush()
    {
    }
}
