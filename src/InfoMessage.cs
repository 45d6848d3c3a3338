using UnityEngine;
using System;
using System.IO;


/// <summary>
/// Информационное окно
/// </summary>
[System.Serializable]
public class InfoMessage : MonoBehaviour
{
	// Локализация
	public Localization localization;					// Ссылка на объект локализации
						// Ссылки на путь и на имя файла
	public string filePath = "..";						// Уровень вверх от папки с игрой
	/// <summary>
	/// The button rewrites tempPath, but nothing shown assigns tempPath.
	/// </summary>
	public string fileName = "data";					// Имя файла
	public string fileExt = "dat";						// Расширение файла
	/// <summary>
	/// Indices into localization strings, for the message and the button caption.
	/// </summary>
	public int msgTextIdx = 0, btnTextIdx = 0;			// Индекс текста сообщения

	// Элементы меню
	public Texture msgTexture;
	public Texture backgroundTexture;					// Картинка заднего фона
		// Коэффициент размера окна по отношению к размеру окна
	public float rectWidthCoef = 0.33f;					// Коэффициент ширины окна диалога
	public float rectHeightCoef = 0.33f;					// Коэффициент высоты окна диалога
	public float fontSizeFor240ph = 4.0f;				// Размер шрифта для высоты экрана 240pt (~320х240pt)
		// Позиция и размеры вывода сообщения
	public float textPositionXCoef = 0.05f;				// От ширины окна диалога
	public float textPositionYCoef = 0.05f;				// От высоты окна диалога
	public float textWidthCoef = 0.9f;					// От ширины окна диалога
	public float textHeightCoef = 0.5f;					// От высоты окна диалога
		// Позиция и размеры кнопки Закрыть
	public float buttonPositionXCoef = 0.33f;				// От ширины окна диалога
	public float buttonPositionYCoef = 0.6f;				// От высоты окна диалога
	public float buttonWidthCoef = 0.33f;					// От ширины окна диалога
	public float buttonHeightCoef = 0.3f;				// От высоты окна диалога
		// Шрифт меню
	public GUIStyle msgStyle;							// Стиль шрифта
	public GUIStyle btnStyle;							// Стиль шрифта кнопки
		// Вызов по истечении таймера
	public GameObject instGOOnDestroy;					// Инстанцируемый объект
	
		// Логический параметр
	private bool showMsg;								// Показать или не показать сообщение

		// Компоненты параметров меню
	private Rect bckgrndRect;
	private Rect msgImgRect;
	private float msgImgRectX, msgImgRectY, msgImgRectWidth, msgImgRectHeight;
	private float msgImgHWCoef;
	private Rect rect;									// Прямоугольник с параметрами блока
	private float rectX, rectY, rectWidth, rectHeight;	// Параметры окна диалога
	private float textX, textY, textWidth, textHeight;	// Компоненты параметров поля текста
	private float buttonX, buttonY, buttonWidth, buttonHeight;	// Компоненты параметров поля кнопки Yes
									// Текущий путь
	private string tempPath;

	// Ссылка на скрипт проверки кода
	private Crosshair crosshair_Scr;
	private string codePhrase;
	private string pathToGame;
	private string gameFolder;

	void Awake() {
		rect = new Rect();
		bckgrndRect = new Rect ();
		msgImgRect = new Rect ();

		msgStyle.wordWrap = true;
		btnStyle.wordWrap = true;


		// Clamp01 returns a new value. Because the result is discarded here, the fields stay
		// unclamped.
		Mathf.Clamp01(rectWidthCoef);
		Mathf.Clamp01(rectHeightCoef);
		
		Mathf.Clamp01(textPositionXCoef);
		Mathf.Clamp01(textPositionYCoef);
		Mathf.Clamp01(textWidthCoef);
		Mathf.Clamp01(textHeightCoef);
		
		// These centred values are overwritten below once the image aspect has been fitted.
		rectX = Screen.width * (1.0f - rectWidthCoef)/2.0f;
		rectY = Screen.height * (1.0f - rectHeightCoef)/2.0f;
		rectWidth = Screen.width * rectWidthCoef;
		rectHeight = Screen.height * rectHeightCoef;
		
		// Вычисляем свойства окна сообщения (соотношение вмее - ширина)
		msgImgHWCoef = (float)msgTexture.width / msgTexture.height;

		msgImgRectWidth = rectWidth;
		// Fit the image into the dialog box while keeping its aspect. For example, a 400x200
		// texture in a 300x300 box gives 300x150. If the height doesn't fit, the image is fitted
		// to the height instead.
		msgImgRectHeight = rectWidth / msgImgHWCoef;
		if (!(rectHeight >= msgImgRectHeight))
						{
							msgImgRectHeight = rectHeight;
							msgImgRectWidth = rectHeight * msgImgHWCoef;
						}

		msgImgRectX = 0;
		msgImgRectY = 0;
		
		// The dialog shrinks to the fitted image, so text and button coefficients are relative to
		// the image size.
		rectWidth = msgImgRectWidth;
		rectHeight = msgImgRectHeight;

		rectX = (Screen.width - rectWidth)/2.0f;
		rectY = (Screen.height - rectHeight)/2.0f;

		textX = rectWidth * textPositionXCoef;
		textY = rectHeight * textPositionYCoef;
		textWidth = rectWidth * textWidthCoef;
		textHeight = rectHeight * textHeightCoef;

		buttonX = rectWidth * buttonPositionXCoef;
		buttonY = rectHeight * buttonPositionYCoef;
		buttonWidth = rectWidth * buttonWidthCoef;
		buttonHeight = rectHeight * buttonHeightCoef;

		// Font scales with screen height. For example, at 480 px height and 4.0 the size is 8. The
		// int cast truncates.
		msgStyle.fontSize = (int)(Screen.height / 240.0f * fontSizeFor240ph);
		btnStyle.fontSize = (int)(Screen.height / 240.0f * fontSizeFor240ph);
	}

	void Start () 
	{ 

	}
	
	void Update () 
	{
		// Recomputed every frame so the layout follows changes to the screen size. This must stay
		// the same as Awake.
		rectX = Screen.width * (1.0f - rectWidthCoef)/2.0f;
		rectY = Screen.height * (1.0f - rectHeightCoef)/2.0f;
		rectWidth = Screen.width * rectWidthCoef;
		rectHeight = Screen.height * rectHeightCoef;
		
		// Вычисляем свойства окна сообщения (соотношение вмее - ширина)
		msgImgHWCoef = (float)msgTexture.width / msgTexture.height;

		msgImgRectWidth = rectWidth;
		msgImgRectHeight = rectWidth / msgImgHWCoef;
		if (!(rectHeight >= msgImgRectHeight))
						{
							msgImgRectHeight = rectHeight;
							msgImgRectWidth = rectHeight * msgImgHWCoef;
						}
		
		msgImgRectX = 0;
		msgImgRectY = 0;
		
		rectWidth = msgImgRectWidth;
		rectHeight = msgImgRectHeight;
		
		rectX = (Screen.width - rectWidth)/2.0f;
		rectY = (Screen.height - rectHeight)/2.0f;

		textX = rectWidth * textPositionXCoef;
		textY = rectHeight * textPositionYCoef;
		textWidth = rectWidth * textWidthCoef;
		textHeight = rectHeight * textHeightCoef;

		buttonX = rectWidth * buttonPositionXCoef;
		buttonY = rectHeight * buttonPositionYCoef;
		buttonWidth = rectWidth * buttonWidthCoef;
		buttonHeight = rectHeight * buttonHeightCoef;
		
		msgStyle.fontSize = (int)(Screen.height / 240.0f * fontSizeFor240ph);
		btnStyle.fontSize = (int)(Screen.height / 240.0f * fontSizeFor240ph);
	}
	

	void OnGUI()
	{

		// Рисуем окно диалога
		if (showMsg == true)
		{
			bckgrndRect.Set (0, 0, Screen.width, Screen.height);
			GUI.DrawTexture (bckgrndRect, backgroundTexture);								// Задний план

			rect.Set (rectX, rectY, rectWidth, rectHeight);

			// Rects inside the group are relative to the dialog's top-left corner.
			GUI.BeginGroup(rect);
			msgImgRect.Set(msgImgRectX, msgImgRectY, msgImgRectWidth, msgImgRectHeight);
			GUI.DrawTexture(msgImgRect, msgTexture);

			GUI.Label (new Rect (textX, textY, textWidth, textHeight), localization.GetLangString (msgTextIdx), msgStyle);
			if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), new GUIContent(localization.GetLangString (btnTextIdx)), btnStyle))
								{
									// The marker file is replaced, not appended. When the editor
									// runs, an extra line precedes "1".
									File.Delete (tempPath);
									FileStream fs = File.Create (tempPath);
									using (StreamWriter sw = new StreamWriter (fs)) {
													if (Application.isEditor) sw.WriteLine ("word");
													sw.WriteLine ("1");
											}
									// Closing after the using block is harmless, because disposing
									// the writer already closed the stream.
									fs.Close ();

									// Если указан инстанцируемый объект
									if (instGOOnDestroy != null) 
														Instantiate(instGOOnDestroy);

									// Only this component is destroyed, not its GameObject, so the
									// dialog stops drawing.
									Destroy (this);
								}
			GUI.EndGroup();
		}
		
	}
}
