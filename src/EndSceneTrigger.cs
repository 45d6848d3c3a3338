/*
 * Runs the end-of-game sequence when the scene starts. After showDelay seconds it shows a
 * localized end message, and after showTextTime more seconds it hides it again. It then flags
 * credits on the gameplay-type controller and tells the pause GUI that the level ended. Last, it
 * appends an "opened" line to InfoScene.k in the SD folder by reading all existing lines and
 * rewriting the file with the new line added.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityScript.Lang;

public class EndSceneTrigger : MonoBehaviour{
	public float showDelay;
	public float showTextTime;
	public GUIStyle textStyle;
	private bool showText;
	public string endText = "The Game is Over";

	public void Start(){
		textStyle = MainSettingsController.registry.msc.textStyle;
		StartCoroutine(TheEnd());
	}
	
	public IEnumerator TheEnd(){
		yield return new WaitForSeconds(showDelay);
		showText = true;
		yield return new WaitForSeconds(showTextTime);
		showText = false;
		MainSettingsController msScr = GameObject.Find("MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		GPTypeController gptc = msScr.GameplayTypeController.GetComponent(typeof(GPTypeController)) as GPTypeController;
		gptc.showCredits = true;
		GamePauseGUI PauseGO = GameObject.Find("GamePauseGUI(Clone)").gameObject.GetComponent(typeof(GamePauseGUI)) as GamePauseGUI;
		((GamePauseGUI)PauseGO.GetComponent(typeof(GamePauseGUI))).LevelEnd(0);
		// Holds every existing line plus the new entry, so the rewrite below keeps the file's old
		// content.
		Array infoSceneArr = new Array();

		// If the file is missing, the coroutine ends here and no file is created.
		if (!File.Exists(MainSettingsController.dataPath+"/SD/InfoScene.k"))
			yield break;
		var saveSceneReader1 = File.OpenText(MainSettingsController.dataPath+"/SD/InfoScene.k");
		string strScene;
		for(strScene = saveSceneReader1.ReadLine(); strScene != null ; strScene = saveSceneReader1.ReadLine())
			infoSceneArr[infoSceneArr.length] = strScene;
		saveSceneReader1.Close();
		
		infoSceneArr.Add("opened");
		
		var saveSceneWriter = new StreamWriter(MainSettingsController.dataPath+"/SD/InfoScene.k");
		for(var i=0; i<infoSceneArr.length; i++){
			saveSceneWriter.WriteLine(infoSceneArr[i]);
		}
		saveSceneWriter.Close();
	}

	public void OnGUI(){
		// Draws nothing while the game is paused at time scale zero.
		if (Time.timeScale != 0 && showText){
			// The style is the settings controller's shared instance, so its size and alignment
			// change only for this label and are restored afterwards. A base size of 14 draws at
			// 42.
			int orFontSize = textStyle.fontSize;
				textStyle.fontSize = textStyle.fontSize * 3;
			TextAnchor orAlignment = textStyle.alignment;
				textStyle.alignment = TextAnchor.MiddleCenter;
			endText = MainSettingsController.registry.localization.GetLangString(368);
			GUI.Label(new Rect(0,0, Screen.width*1, Screen.height/2*1), endText, textStyle);
			
			textStyle.fontSize = orFontSize;
			textStyle.alignment = orAlignment;
		}
	}
}
