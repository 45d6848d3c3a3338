/*
 * Plays a captioned slideshow before a scene loads. TurnOn localizes and paginates each caption,
 * holds the game paused, waits, then fades in the GUI texture. OnGUI fits that texture to the
 * current image and draws the current caption page; clicking the text box shows the next page, and
 * after the last page the next image fades in. Past the last image, or on Escape in Update, the
 * pause screen's TurnLoading loads the scene index passed to TurnOn.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class PlotTool : MonoBehaviour
{
	public ImageWithSubtitles[] images;
	/// <summary>
	/// Both rects are in percent of the screen, e.g. textRect.width 50 on a 1920-pixel-wide screen
	/// gives a 960-pixel text box.
	/// </summary>
	public Rect textRect;
	public Rect imgRect;
	public Texture2D textBG;
	public GUIStyle buttonStyle;
	private GUIStyle textStyle;
	private GamePauseGUI pauseScr;
	private bool turnedOn = false;
	private int nextSceneIndex;
	public float apearDelay = 0;
	private bool show = false;
	public Texture2D bgTexture;
	private int currentInd = 0;
	/// <summary>
	/// Caption page shown for images[currentInd]; reset to 0 whenever the next image starts.
	/// </summary>
	private int messagePart_i = 0;
	/// <summary>
	/// False while a fade runs, which hides the caption and its buttons.
	/// </summary>
	private bool drawText = false;
	public float fadeSpeed;
	public GUIStyle style = null;
	public PlotTool()
	{
		fadeSpeed = 1;
	}

	public virtual void Awake()
	{
		guiTexture.enabled = false;
		transform.Find("blackBG").gameObject.active = false;
		style = MainSettingsController.registry.gui.continueButtonStyle;
	}

	/// <summary>
	/// Captions are localized and paginated here, not in Awake, so they use the current language
	/// and screen size. Width and height are those of the text box that OnGUI draws.
	/// </summary>
	public virtual IEnumerator TurnOn(int _nextSceneIndex)
	{
		MainSettingsController.registry.gui.showMessage = false;
		if (MainSettingsController.registry.msc.currentActiveHelp)
		{
			Destroy(MainSettingsController.registry.msc.currentActiveHelp);
		}

		var tempBg = transform.Find("blackBG").gameObject;
		tempBg.active = true;
		// Detached so the position and scale changes OnGUI makes to this transform don't move or
		// scale the background.
		tempBg.transform.parent = null;
		nextSceneIndex = _nextSceneIndex;
		textStyle = MainSettingsController.registry.msc.textStyle;
		for (var i = 0; i < images.Length; i++)
		{
			images[i].text = MainSettingsController.registry.localization.GetLangString(images[i].indexInLang);
			images[i].cuttedText = (string[])CutText(images[i].text, (int)(textRect.width * Screen.width / 100), (int)(textRect.height * Screen.height / 100)).ToBuiltin(typeof(string));
		}

		pauseScr = GameObject.Find("GamePauseGUI(Clone)").GetComponent(typeof(GamePauseGUI)) as GamePauseGUI;
		// Set before the delay, so Update already holds the pause while waiting.
		turnedOn = true;
		yield return StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(apearDelay));
		guiTexture.enabled = true;
		StartCoroutine(FadeGUITexture(fadeSpeed, (Boo.Lang.ICallable) new CallableAction(this.TurnOnDrawText)));
	}

	public virtual void Update()
	{
		if (!turnedOn)
		{
			return;
		}

		pauseScr.SetPause(true, false);
		// Escape skips the whole slideshow straight to loading the next scene, once: the loading
		// removes the GUI that the pause above works on.
		if (Input.GetKey(KeyCode.Escape))
		{
			turnedOn = false;
			MainSettingsController.registry.pauseScr.StartCoroutine(MainSettingsController.registry.pauseScr.TurnLoading(nextSceneIndex));
		}
	}

	public virtual void OnGUI()
	{
		if (!turnedOn || currentInd >= images.Length)
		{
			return;
		}

		var currentImg = images[currentInd];
		guiTexture.texture = images[currentInd].image;
		Vector3 position = transform.position;
		// Percent becomes the 0 to 1 screen fraction that the GUI texture's transform position
		// uses.
		position.x = imgRect.x / 100;
		transform.position = position;
		position = transform.position;
		position.y = imgRect.y / 100;
		transform.position = position;
		float wResolution = Screen.width;
		float hResolution = Screen.height;
		var resProp = wResolution / hResolution;
		float w = currentImg.image.width;
		float h = currentImg.image.height;
		var proportion = h / w;
		Vector3 scale = transform.localScale;
		// Width is divided by the aspect ratio and height multiplied back: imgRect.width 80 on
		// 1600x900 gives x 0.8/1.78 ≈ 0.45, and a 1024x512 image then gets y 0.45 × 0.5 × 1.78 =
		// 0.4.
		scale.x = imgRect.width / 100 / resProp;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y = transform.localScale.x * proportion * resProp;
		transform.localScale = scale;
		var drawTextRect = new Rect(textRect.x * (Screen.width) / 100, textRect.y * (Screen.height) / 100, textRect.width * (Screen.width) / 100, textRect.height * (Screen.height) / 100);
		if (drawText)
		{
			// The whole text box is an invisible button; each click shows the next caption page.
			if (GUI.Button(drawTextRect, string.Empty, buttonStyle))
			{
				messagePart_i++;
				if (messagePart_i >= currentImg.cuttedText.Length)
				{
					messagePart_i = 0;
					// The fade sets alpha to 0 right away, so the next image appears from
					// transparent on the following OnGUI.
					StartCoroutine(FadeGUITexture(fadeSpeed, (Boo.Lang.ICallable) new CallableAction(this.TurnOnDrawText)));
					currentInd++;
					if (currentInd >= images.Length)
					{
						turnedOn = false;
						MainSettingsController.registry.pauseScr.StartCoroutine(MainSettingsController.registry.pauseScr.TurnLoading(nextSceneIndex));
						// Returning here keeps the drawing below from indexing past the end of
						// images.
						return;
					}
				}
			}

			GUI.DrawTexture(drawTextRect, textBG);
			GUIScript.DrawLabel(drawTextRect, images[currentInd].cuttedText[messagePart_i], textStyle, TextAnchor.MiddleCenter, true);
			var actionButWidth = 10 * drawTextRect.width / 100;
			var actionButHeight = 30 * drawTextRect.height / 100;
			var continueText = MainSettingsController.registry.localization.GetLangString(367);
			var actionButRect = drawTextRect;
			// Anchors the continue button in the box's bottom-right corner, 10% of its width and
			// 30% of its height before ceilingRect adjusts it.
			actionButRect.x += (drawTextRect.width - actionButWidth);
			actionButRect.y += (drawTextRect.height - actionButHeight);
			actionButRect.width = actionButWidth;
			actionButRect.height = actionButHeight;
			actionButRect = GUIScript.ceilingRect(actionButRect, continueText, style);
			if (GUI.Button(actionButRect, continueText, style))
			{
			}
		}
	}

	private UnityScript.Lang.Array CutText(string text, int width, int height)
	{
		var limitation = height;
		var arr = new UnityScript.Lang.Array();
		// Word wrap is on only while measuring and is set to false on exit; textStyle is the
		// shared registry style.
		textStyle.wordWrap = true;
		var count = 0;
		// Subtracts one line's height, measured on a short sample at width 500, from the page
		// height.
		limitation = (int)(limitation - textStyle.CalcHeight(new GUIContent("aaa"), 500));
		var safeCount = 0;
		// Each pass builds one page; an empty text returns an empty array.
		while (text != string.Empty)
		{
			float partHeight = 0;
			arr[count] = string.Empty;
			// The empty-page clause puts at least one word on every page, so a word taller than
			// the limit can't stall the loop.
			while (partHeight < limitation || (string)arr[count] == string.Empty)
			{
				var addString = arr[count];
				var addWord = text;
				if (text.IndexOf(" ") >= 0)
				{
					// A word is taken up to and including its following space, and the candidate
					// page is measured before the word is committed.
					addString += addWord.Substring(0, text.IndexOf(" ") + 1);
					addWord = text.Remove(0, text.IndexOf(" ") + 1);
				}
				else
				{
					addWord = string.Empty;
					addString += addWord;
				}

				var tempAddStirngHeight = textStyle.CalcHeight(new GUIContent(addString as string), width);
				// The page closes once the candidate would reach the limit, unless the page is
				// still empty.
				if (tempAddStirngHeight >= limitation && (string)arr[count] != string.Empty)
				{
					break;
				}

				if (text.IndexOf(" ") >= 0)
				{
					arr[count] += text.Substring(0, text.IndexOf(" ") + 1);
					text = text.Remove(0, text.IndexOf(" ") + 1);
				}
				else
				{
					arr[count] += text;
					text = string.Empty;
				}

				partHeight = textStyle.CalcHeight(new GUIContent(arr[count] as string), width);
				if (text == string.Empty)
				{
					break;
				}

				safeCount++;
				// safeCount counts words over the whole call, not per page.
				if (safeCount > 1200)
				{
					Debug.LogError((object)"wrong text settings");
					break;
				}
			}

			if (text != string.Empty)
			{
				// Drops the trailing space and marks the cut, so a page "the red cat " becomes
				// "the red cat... ".
				if ((((string)arr[count]).LastIndexOf(" ") >= 0))
				{
					arr[count] = ((string)arr[count]).Remove(((string)arr[count]).LastIndexOf(" "), 1);
				}

				arr[count] += "... ";
			}

			count++;
		}

		textStyle.wordWrap = false;
		return arr;
	}

	public virtual IEnumerator FadeGUITexture(float speed, Boo.Lang.ICallable afterfadeFunc)
	{
		// Hides caption and buttons until the callback runs.
		drawText = false;
		int val = 0;
		var startTexture = guiTexture;
		Color startColor = startTexture.color;
		startColor.a = val;
		startTexture.color = startColor;
		// Alpha rises by 0.05 × fadeSpeed (the field, not speed) per pause-aware 0.04 s wait; with
		// fadeSpeed 1 that is about 16 steps.
		while (guiTexture.color.a < 0.8f)
		{
			float val2 = guiTexture.color.a + 0.05f * fadeSpeed;
			var inTexture = guiTexture;
			Color inColor = inTexture.color;
			inColor.a = val2;
			inTexture.color = inColor;
			yield return MainSettingsController.registry.gui.StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(0.04f));
		}

		object[] obj = null;
		// Runs with a null argument array, which CallableAction ignores.
		afterfadeFunc.Call(obj);
	}

	public virtual void TurnOnDrawText()
	{
		drawText = true;
	}
}
