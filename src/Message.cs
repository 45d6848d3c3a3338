/*
 * Triggers a help message. Awake finds the HelpGUI, swaps in RusText when the GUI script reports
 * Russian, and shows the message at once if onAwake is set. Otherwise the message appears when a
 * Player-tagged collider enters, as long as help is enabled.
 */
using UnityEngine;

public class Message : MonoBehaviour{
	public bool onTrigger;
	public bool onAwake;
	public bool TypeBGHelp;
	public bool TypePauseHelp;
	public bool PauseHelpShowImages;
	public bool TypeProjectionOnScreen;
	public string Text;
	public string RusText;
	public Texture2D additionalImage;
	public float showTime = 5;
	private HelpGUI GUIMessageScr;
		
	/// <summary>
	/// The type flags are checked in the order BG, pause, projection, and the first one set wins.
	/// The projection type shows nothing.
	/// </summary>
	public void ShowText(){
		
		if (TypeBGHelp)
			GUIMessageScr.StartCoroutine(GUIMessageScr.ShowBGHelp(Text, additionalImage, showTime));
		else if (TypePauseHelp)
			GUIMessageScr.ShowPauseHelp(Text, additionalImage, true);
		else if (TypeProjectionOnScreen)
			;
	}
	
	public void Awake(){
		
		GameObject GUIMessageGO = GameObject.Find("GUI/HelpMessageBlock");
		
		GUIMessageScr = (HelpGUI)GUIMessageGO.GetComponent(typeof(HelpGUI));
			
		GameObject GUIParents = GameObject.Find("GUI");
		GUIScript GUIScr = (GUIScript)GUIParents.GetComponent(typeof(GUIScript));
		var RussianLang = GUIScr.RussianLanguage;
		if (System.Convert.ToBoolean(RussianLang))
			Text = RusText;
		// Runs after the language switch above, so a message shown on awake is in that language.
		if (onAwake && GUIMessageScr.showHelp)
			ShowText();
	}
	
	public void OnTriggerEnter(Collider col){
		if (onTrigger && GUIMessageScr.showHelp)
			if (col.CompareTag("Player"))
				ShowText();
	}
}
