/*
 * Runs a clickable 3D menu item that opens a full-screen scrolling credits panel. Clicking the
 * item, or a set showCredits flag on the GPTypeController at Start, raises flShowCredits. While
 * that flag is set, OnGUI draws the role and people labels, and Update scrolls them and handles
 * dragging and closing. CloseMenu clears both flags, resets the scroll state and lets the main
 * menu camera rotate again.
 */
using UnityEngine;
using System;

[Serializable]
public class MainMenuCredits : MonoBehaviour
{
	public GameObject gptc;
	public Localization localization;
	[HideInInspector]
	public string currentLang = string.Empty;
	public Color hoverColor;
	public Color unHoverColor;
	public Role[] roles;
	public Texture2D BGImage;
	
	private bool flShowCredits = false;
	
	public float scrollingY;
	public bool staticMenu = false;
	public float scrollingSpeed;
	
	public GUIStyle  roleTextStyle;
	public GUIStyle  peopleTextStyle;
	public GUIStyle  buttonStyle;
	
	public float spaceBWRoles;
	public float spaceBWPeople;
	public float scrollYCurrent;
	
	public AudioClip hoverSound;
	public AudioClip buttonOnSound;
	public AudioClip closeWindowSound;
	
	private string repaintTooltip;
	
	public float menuWidth;
	public float menuHeight;
	
	public virtual void Awake()
	{
		// The added AudioSource is the one the audio property later plays hover, click and close
		// sounds through.
		gameObject.AddComponent(typeof(AudioSource));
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
		if (buttonOnSound)
		{
			audio.clip = buttonOnSound;
			audio.Play();
		}
		
		flShowCredits = true;
		((MainMenuCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))).rotate = false;
	}
	
	public virtual void Start()
	{
		if(localization) currentLang = localization.currentLang;
			
		// gptc must carry a GPTypeController; if its showCredits is already set, the panel opens
		// without a click.
		GPTypeController gptypeController = (GPTypeController)gptc.GetComponent(typeof(GPTypeController));
		
		if(gptypeController.showCredits) flShowCredits = true;
		
		menuWidth = BGImage.width;
		menuHeight = BGImage.height;
		
		// The list starts two thirds of the way down the panel; for a 600-pixel-high background
		// that is y = 400. It then scrolls upward from there.
		scrollingY = menuHeight / 1.5f;
		
		MainSettingsController settingsController = (MainSettingsController)((MainMenuPlay)GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay))).mscGO.GetComponent(typeof(MainSettingsController));
		
		roleTextStyle = settingsController.textStyle;
		
		peopleTextStyle = settingsController.textStyle;
		
		buttonStyle.font = settingsController.textStyle.font;
	}

	public virtual void OnGUI()
	{
		if(flShowCredits)
		{
			GUI.Box (new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			
			// The "WINDOWON" tooltip marks the panel and close button, so Update can tell a click
			// inside them from a click outside.
			GUI.BeginGroup(new Rect(Screen.width / 2 - menuWidth / 2, Screen.height / 2 - menuHeight / 2, menuWidth, menuHeight), new GUIContent("", "WINDOWON"));
			
			GUI.DrawTexture(new Rect(0, 0, menuWidth, menuHeight), BGImage, ScaleMode.StretchToFill, true); 
			
			GUI.BeginGroup(new Rect(0, scrollingY, menuWidth, Screen.height), string.Empty); 
				
				// The layout is rebuilt from zero on every OnGUI call. For example, with
				// spaceBWPeople 20 and spaceBWRoles 40, a role with two people puts its role label
				// at 0, the people at 20 and 40, and the next role at 80.
				scrollYCurrent = 0;
					for(int i=0;i<roles.Length;i++)
					{	
						GUI.Label(new Rect(0, scrollYCurrent, menuWidth, menuHeight/8), localization.GetLangString(roles[i].roleNameIndexInLang), roleTextStyle);
						
						for(int j=0;j<roles[i].peopleIndicesInLang.Length;j++)
						{
							scrollYCurrent += spaceBWPeople; 
							GUI.Label(new Rect(0, scrollYCurrent, menuWidth, menuHeight/8), localization.GetLangString(roles[i].peopleIndicesInLang[j]), peopleTextStyle);
						}
						
						scrollYCurrent += spaceBWRoles;
					}
				GUI.EndGroup();
			GUI.EndGroup();

			// The close button sits below the panel, 80 pixels in from its right edge and
			// menuWidth/30 beneath its bottom.
			GUI.BeginGroup(new Rect(Screen.width / 2 - menuWidth / 2 + menuWidth - 80, Screen.height / 2 - menuHeight / 2 + menuHeight + menuWidth / 30, menuWidth / 5, menuWidth / 12), new GUIContent("", "WINDOWON"));
				if(GUI.Button(new Rect(0, 0, menuWidth / 5, menuWidth / 12), new GUIContent(localization.GetLangString(12), "WINDOWON"), buttonStyle)) CloseMenu();
			GUI.EndGroup();

				
			// GUI.tooltip is only reliable during Repaint, so it is cached here for Update to
			// read.
			if(Event.current.type == EventType.Repaint) repaintTooltip = GUI.tooltip;
		}
	
	}

	public virtual void Update()
	{
		if(localization && currentLang != localization.currentLang) currentLang = localization.currentLang;
		
		if(flShowCredits)
		{
			// Auto-scroll moves the list up by scrollingSpeed pixels per second unless a drag has
			// paused it.
			if(!staticMenu) scrollingY -= scrollingSpeed * Time.deltaTime;
			
			if(Input.GetKey(KeyCode.Mouse0)) 
			{
				if(Input.GetAxis("Mouse Y") != 0) scrollingY -= Input.GetAxis("Mouse Y") * 12;
				
				// A fast drag pauses auto-scroll; releasing the button resumes it.
				if(Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.3f) staticMenu = true;
			}
			
			if(Input.GetKeyUp(KeyCode.Mouse0)) staticMenu = false;
			if(Input.GetKeyDown(KeyCode.Mouse0))
			{
				staticMenu = true;
				// A press whose last repainted tooltip is not "WINDOWON" came from outside the
				// panel, so it closes the credits.
				if(repaintTooltip != "WINDOWON") CloseMenu();
			}
					
			if(Input.GetKeyDown(KeyCode.Escape)) CloseMenu();
			
		}
	}
	
	public virtual void CloseMenu()
	{		
		audio.clip = closeWindowSound;
		audio.Play();
		
		GPTypeController gptypeController = (GPTypeController)gptc.GetComponent(typeof(GPTypeController));
		
		if(gptypeController.showCredits) gptypeController.showCredits = false;
		
		flShowCredits = false;

		// Resetting these values makes the next opening start again from the initial position.
		scrollingY = menuHeight / 1.5f;
		scrollYCurrent = 0;
		staticMenu = false;
		
		((MainMenuCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))).rotate = true;
	}
}
