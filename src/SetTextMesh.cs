/*
 * Applies localized text and one of two font styles from a MainSettingsController to a list of
 * TextMesh objects at Start. Afterwards it re-applies only the text whenever the Localization's
 * current language changes.
 */
using UnityEngine;
using System;

[Serializable]
public class TextMeshSettings
{
	public GameObject textMeshGO;
	public int fontType;
	public bool setText;
	public int index;
}

[Serializable]
public class SetTextMesh : MonoBehaviour
{
	public Localization localization;
	
	string currentLang=string.Empty;
	
	public TextMeshSettings[] textMeshes;

	public virtual void Start() 
	{
		
		if (localization)
		{
			currentLang = localization.currentLang;
		}
		MainSettingsController msc = null;
		// Prefers the controller referenced by the main menu play item, else a scene object named
		// MainSettingsController.
		if (GameObject.Find("Technical/menuItems/mainmenu_play"))
		{
			msc = ((MainMenuPlay)GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent(typeof(MainMenuPlay))).mscGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		}
		else msc = GameObject.Find("MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		TextMesh tMesh;
		MeshRenderer mRenderer;
		Color col;
		foreach (TextMeshSettings t in textMeshes)
		{
			tMesh = t.textMeshGO.GetComponent(typeof(TextMesh)) as TextMesh;
			mRenderer = t.textMeshGO.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			// Text is set only when setText is on, so entries can be restyled while keeping their
			// own text.
			if (t.setText && localization) tMesh.text = localization.GetLangString(t.index);
			
			// The color is saved before swapping materials and restored afterward, since the new
			// material brings its own color.
			col = t.textMeshGO.renderer.material.color;
			// fontType 1 and 2 pick the first or second style; any other value keeps the current
			// font and material.
			if (t.fontType==1)
			{
				mRenderer.materials[0] = msc.textStyleMaterial;
				tMesh.font = msc.textStyle.font;
				t.textMeshGO.renderer.material = msc.textStyle.font.material;
			}
			if (t.fontType==2)
			{
				mRenderer.materials[0] = msc.textStyle2Material;
				tMesh.font = msc.textStyle2.font;
				t.textMeshGO.renderer.material = msc.textStyle2.font.material;
			}
			t.textMeshGO.renderer.material.color = col;
		}
		
	}
	
	public virtual void Update()
	{
		if (localization && currentLang!=localization.currentLang)
		{
			currentLang = localization.currentLang;
			TextMesh tMesh;
		
			// Only text is refreshed here; fonts stay as Start set them.
			foreach (TextMeshSettings t in textMeshes)
			{
				tMesh = t.textMeshGO.GetComponent(typeof(TextMesh)) as TextMesh;
				if (t.setText && localization) tMesh.text = localization.GetLangString(t.index);
			}
		}	
	}

}
