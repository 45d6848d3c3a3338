/*
 * Shows a modal help window drawn with Unity's immediate-mode GUI, with one tab per entry of
 * topButtonsIndicesInLang and a scrollable list of image-and-text help blocks for each of the
 * first three tabs. Awake hides the game pause GUI or stops the main-menu camera from rotating,
 * sizes the window from the background image, takes the font from a settings controller and
 * measures each tab's content height. Start and Update load localized block texts by indexInLang
 * and measure again whenever the language changes. Escape, the close button or a click whose last
 * repainted tooltip is not "WINDOWON" calls CloseMenu, which restores the pause component or the
 * camera rotation and destroys the window.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections;

[Serializable]
public class HelpMenu : MonoBehaviour
{
	public HelpBlock[] controlHelpBlocks;
	public HelpBlock[] towersHelpBlocks;
	public HelpBlock[] perksHelpBlocks;

	/// <summary>
	/// The position of an entry in this array becomes activeSettingsList, so 0, 1 and 2 select the
	/// controls, towers and perks lists in OnGUI; further entries draw a button that selects no
	/// list.
	/// </summary>
	public int[] topButtonsIndicesInLang;				// не менять порядок элементов, ссылки внутри не перестраиваются
	private float controlsHeight;
	private float towersHeight;
	private float perksHeight;
						
	private float menuWidth;
	private float menuHeight;
	private float topButtonHeight;
	
	public Texture2D BGImage;
	public Texture2D listFeedBackImage;

	/// <summary>
	/// Scaled by integer Screen.height/100: at a height of 1080 that is 10, so a coefficient of 2
	/// adds 20 pixels.
	/// </summary>
	public float spaceAfterImageCoeff;					// этаж резделитель, отступ после изображения в блоке
	public float spaceAfterBlockCoeff;					// этаж резделитель, отступ после описательного блока
	
	public GUIStyle ButtonStyle;
	public GUIStyle textStyle;
	public GUIStyle sliderStyle;		

	/// <summary>
	/// Captured only during Repaint, and read by Update to tell whether a mouse press should close
	/// the window.
	/// </summary>
	private string repaintTooltip;
	
	private Vector2 scrollPosition;		
	/// <summary>
	/// Left edge of the highlight texture, set to the left edge of the last clicked tab button.
	/// </summary>
	private float listFeedmackX;
	private int activeSettingsList;
	
	public AudioClip buttonOnSound;
	public AudioClip closeWindowSound;

	/// <summary>
	/// Whether this object was found decides which state CloseMenu restores.
	/// </summary>
	private GameObject PauseElementsGO;
	private object pauseScr;

	public virtual void Awake() 
	{
		// сразу останавливаем паузу если таковая есть
		PauseElementsGO = GameObject.Find( "Technical/Main Camera/PauseMenu" );
		// StartCoroutine runs FindPause up to its first yield at once, so a pause GUI that already
		// exists sets pauseScr before the check below; one found on a later frame never reaches
		// this check.
		StartCoroutine( FindPause() );
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(pauseScr))
		{
			// The flag is set by name through the runtime property lookup on the GamePauseGUI
			// component.
			Boo.Lang.Runtime.RuntimeServices.SetProperty(pauseScr, "flShowPauseGUI", true);
			((GamePauseHead)PauseElementsGO.GetComponent(typeof(GamePauseHead))).enabled = false;
		}
		else if ( GameObject.FindWithTag( "MainCamera" ).GetComponent( typeof(MainMenuCamera)) )
			(GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))  as MainMenuCamera).rotate = false;

		// Gives DrawTopButtons an audio source for the button sound.
		gameObject.AddComponent( typeof(AudioSource) );			
		
		// полную ширину делаем в полтора раза больше чем есть картинка. // картинку растягиваем по этой ширине
		menuWidth = BGImage.width*1.5f;
		// Example: a 400 by 300 image gives a 600 by 450 window and a top button row 45 high.
		menuHeight = BGImage.height*1.5f;
	
		// верхний ряд кнопок
		topButtonHeight = menuHeight/10;		


		object settingsController = null;
		// In the main menu the controller is reached through the play item's mscGO; otherwise a
		// scene object named MainSettingsController is used. Only its textStyle font is read.
		if ( GameObject.Find("Technical/menuItems/mainmenu_play") )
			settingsController = ( ( MainMenuPlay )GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay))).mscGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		else
			settingsController = GameObject.Find("MainSettingsController").GetComponent(typeof(MainSettingsController))  as MainSettingsController;

		
		textStyle.font = (Font) Boo.Lang.Runtime.RuntimeServices.Coerce(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(settingsController, "textStyle"), "font"), typeof(Font));		
		// Integer division again: a screen 1080 high gives 10*2 = 20 left and (int)(10*2.7f) = 27
		// right.
		textStyle.padding.left = Screen.height/100*2;
		textStyle.padding.right = (int) (Screen.height/100 * 2.7f);
		
		// Must follow the menuWidth assignment and the padding change, because both affect the
		// measured text heights.
		MeasureHelpBlocks();
	}

	/// <summary>
	/// The scroll range of each tab, measured again whenever the block texts change.
	/// </summary>
	private void MeasureHelpBlocks()
	{
		controlsHeight = GetHelpBlocksHeight(controlHelpBlocks);
		towersHeight = GetHelpBlocksHeight(towersHelpBlocks);
		perksHeight = GetHelpBlocksHeight(perksHelpBlocks);
	}

	/// <summary>
	/// Without a localization object the block texts stay as set in the inspector.
	/// </summary>
	public virtual void  Start() 
	{
		
		// если установлен локализатор, винуем все на локализованные параметры.
		if(localization)
		{
			int i = 0;
			HelpBlock[] HelpBlockArray = controlHelpBlocks;
			for (; i < ((Array) HelpBlockArray).Length; i++)
			{
				HelpBlock hb = HelpBlockArray[i];

				hb.text = localization.GetLangString( hb.indexInLang );			
			}

			int i1 = 0;
			HelpBlock[] HelpBlockArray1 = towersHelpBlocks;
			for (; i1 < ((Array) HelpBlockArray1).Length; i1++)
			{
				HelpBlock hb = HelpBlockArray1[i1];

				hb.text = localization.GetLangString( hb.indexInLang );			
			}
		
			int i2 = 0;
			HelpBlock[] HelpBlockArray2 = perksHelpBlocks;
			for (int j = ((Array) HelpBlockArray2).Length; i2 < j; i2++)
			{
				HelpBlock hb = HelpBlockArray2[i2];

				hb.text = localization.GetLangString( hb.indexInLang );			
			}
			
			// Recording the language stops Update from reloading the same texts on the next frame.
			currentLang = localization.currentLang;

			MeasureHelpBlocks();
		}
		
	}

	public virtual void OnEnable()
	{
		// Replaces any inspector value with the registry's shared button style each time the
		// component is enabled.
		ButtonStyle = MainSettingsController.registry.assetBase.buttonStyle;
	}
	
	public virtual void Update() {
		// если установлен локализатор и текущий язык не соответствует установленному в локаллизаторе, обновляем
		if ( localization && currentLang != localization.currentLang ) 
		{
			int i = 0;
			HelpBlock[] HelpBlockArray = controlHelpBlocks;
			for (; i < ((Array) HelpBlockArray).Length; i++)
			{
				HelpBlock hb = HelpBlockArray[i];

				hb.text = localization.GetLangString( hb.indexInLang );			
			}

			int i1 = 0;
			HelpBlock[] HelpBlockArray1 = towersHelpBlocks;
			for (; i1 < ((Array) HelpBlockArray1).Length; i1++)
			{
				HelpBlock hb = HelpBlockArray1[i1];

				hb.text = localization.GetLangString( hb.indexInLang );			
			}
		
			int i2 = 0;
			HelpBlock[] HelpBlockArray2 = perksHelpBlocks;
			for (int j = ((Array) HelpBlockArray2).Length; i2 < j; i2++)
			{
				HelpBlock hb = HelpBlockArray2[i2];

				hb.text = localization.GetLangString( hb.indexInLang );			
			}
			
			currentLang = localization.currentLang;			

			MeasureHelpBlocks();
		} 
		
		// если нажата кнопка закрытия, уходим
		if ( Input.GetKeyDown(KeyCode.Escape) )	CloseMenu();
		// The press closes the window unless the tooltip from the last repaint is "WINDOWON",
		// which the window group and the close button carry.
		if ( Input.GetKeyDown(KeyCode.Mouse0) && repaintTooltip != "WINDOWON" )	CloseMenu();
		
	}
	public virtual void OnGUI() 
	{
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
		
		// The group is taller than the background by a fifth plus a sixth to fit the close button:
		// 450 gives 450+90+75 = 615, and the button ends at 525+50 = 575.
		GUI.BeginGroup(new Rect(Screen.width/2-menuWidth/2, Screen.height/2-menuHeight/2, menuWidth, menuHeight+menuHeight/5+menuHeight/6), new GUIContent( string.Empty, "WINDOWON" ) );

        // GUI.tooltip is read during Repaint; Update uses the stored copy.
        if (Event.current.type == EventType.Repaint)
      	repaintTooltip = GUI.tooltip;
	
		//верхния панель кнопок
		DrawTopButtons();

		//картинка техбоксов
		GUI.DrawTexture( new Rect( 0, topButtonHeight-2, menuWidth, menuHeight ), BGImage, ScaleMode.StretchToFill );

		// кнопка закрытия
		if ( GUI.Button( new Rect( menuWidth-menuWidth/7, menuHeight+menuHeight/6, menuWidth/7, menuHeight/9), new GUIContent("close","WINDOWON"), ButtonStyle ) )
		{
            CloseMenu();
        }

		// отрисовка в зависимости от активного списка
  		switch ( activeSettingsList ) 
		{
			case 0:
				DrawHelpBlocks( controlHelpBlocks, controlsHeight );
				break;							
			case 1:
				DrawHelpBlocks( towersHelpBlocks, towersHeight );
				break;		
			case 2:
				DrawHelpBlocks( perksHelpBlocks, perksHeight );
				break;
		}
			
		GUI.EndGroup();

	}
	
	
	/// <summary>
	/// Splits the window width evenly: 600 wide with three entries gives buttons 200 wide at x 0,
	/// 200 and 400. Buttons appear only when localization is set, but the highlight is always
	/// drawn.
	/// </summary>
	void DrawTopButtons()
	{
		int i = 0;
		for (; i < ((Array) topButtonsIndicesInLang).Length; i++)
		{
			int topButtonslength = ((Array) topButtonsIndicesInLang).Length;
			float varbuttonPosX = menuWidth/topButtonslength*i;
			float varbuttonWidth = menuWidth/topButtonslength;
        	if ( localization && GUI.Button(new Rect( varbuttonPosX, 0, varbuttonWidth, topButtonHeight), new GUIContent(localization.GetLangString(topButtonsIndicesInLang[i]), "ButtonOn"), ButtonStyle ) )
			{
				// Plays through the AudioSource added in Awake.
				audio.clip = buttonOnSound;
				audio.Play();

				activeSettingsList = i;
				listFeedmackX = varbuttonWidth*i;
			}
		}		
		
		GUI.DrawTexture(new Rect(listFeedmackX, 0, menuWidth/((Array) topButtonsIndicesInLang).Length, topButtonHeight), listFeedBackImage, ScaleMode.StretchToFill);
	}

	/// <summary>
	/// Walks a cursor down the scroll view, placing an optional image centred and sized in percent
	/// of menuWidth, then the text. For example, imageSizeCoeffs of (50, 25) at width 600 gives a
	/// 300 by 150 image at x 150. The steps must match GetHelpBlocksHeight, or the scroll range
	/// will not fit the content.
	/// </summary>
	void DrawHelpBlocks(HelpBlock[] helpBlock, float blocksHeight) 
	{
		float cursorPosY = topButtonHeight*1.2f;
		scrollPosition = GUI.BeginScrollView(new Rect( 0, cursorPosY, menuWidth, menuHeight * 0.96f ), scrollPosition, new Rect( 0, cursorPosY, menuWidth/1.2f, blocksHeight ));		
        
		int i = 0;
        HelpBlock[] HelpBlockArray = helpBlock;
        for (int j = ((Array) HelpBlockArray).Length; i < j; i++)
		{
			if ( HelpBlockArray[i].image ) 
			{
				float imageWidth = menuWidth/100*HelpBlockArray[i].imageSizeCoeffs.x;
				GUI.DrawTexture( new Rect(  menuWidth/2 - imageWidth/2, cursorPosY, imageWidth, menuWidth/100*HelpBlockArray[i].imageSizeCoeffs.y), HelpBlockArray[i].image , ScaleMode.StretchToFill);
				cursorPosY += menuWidth/100 * HelpBlockArray[i].imageSizeCoeffs.y + Screen.height/100 * spaceAfterImageCoeff;
			}
			
			// The label rectangle has a fixed height, but the cursor advances by the measured text
			// height.
			GUI.Label ( new Rect(0, cursorPosY, menuWidth, menuHeight/5), HelpBlockArray[i].text, textStyle);
			cursorPosY += textStyle.CalcHeight(new GUIContent(HelpBlockArray[i].text), menuWidth) + Screen.height/100 * spaceAfterBlockCoeff;	
		}
		
		GUI.EndScrollView();
	}
	
	
	/// <summary>
	/// Adds up the same step sizes as DrawHelpBlocks and returns 0 for an empty array. It reads
	/// menuWidth, so it only gives useful values after Awake.
	/// </summary>
	float GetHelpBlocksHeight(HelpBlock[] helpBlocks)
	{
		float totalHeight = 0;

		int i =0;

		HelpBlock[] HelpBlockArray = helpBlocks;
		for (int j = ((Array) HelpBlockArray).Length; i < j; i++)
		{
            if ( HelpBlockArray[i].image ) totalHeight += menuWidth/100 * HelpBlockArray[i].imageSizeCoeffs.y + Screen.height/100 * spaceAfterImageCoeff;
			totalHeight += textStyle.CalcHeight(new GUIContent(HelpBlockArray[i].text), menuWidth) + Screen.height/100 * spaceAfterBlockCoeff;
		}
		
		return totalHeight;
	}

    void CloseMenu()
    {
        //если была включена пауза, возвращаем паузу. если не было, то запускаем камеру в меню.
        if ( PauseElementsGO )
			((GamePauseHead)PauseElementsGO.GetComponent(typeof(GamePauseHead))).enabled = true; 
        else ((MainMenuCamera)GameObject.FindWithTag( "MainCamera" ).GetComponent(typeof(MainMenuCamera))).rotate = true;
        
        // звук закрытия и закрытие окна
        AudioSource.PlayClipAtPoint(closeWindowSound, transform.position);
        // The close sound uses PlayClipAtPoint, which plays from its own temporary object, so
        // destroying this object does not cut the sound off.
        Destroy(gameObject);        
    }

	/// <summary>
	/// Tries up to 10 times with two frames between tries, then stops quietly if no pause GUI
	/// appears.
	/// </summary>
	IEnumerator FindPause() 
	{
		int i =0;
		while (i < 10)
		{
			GameObject pauseGO = GameObject.Find("GamePauseGUI(Clone)");
			if ( pauseGO ) 
			{
				pauseScr = (GamePauseGUI)pauseGO.GetComponent(typeof(GamePauseGUI)); 
				break;
			}
			yield return null;
			yield return null;
			++i;
		}
	}
	/// <summary>
	/// Starts empty so Update reloads the texts when the localization language differs; Start sets
	/// it after loading.
	/// </summary>
	[HideInInspector] public string currentLang = String.Empty;
	
	public Localization localization;
	
	public float[] ololoShift;
	
}
