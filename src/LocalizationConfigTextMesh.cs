/*
 * Shows one localized string, chosen by index, on this object's TextMesh and refreshes it whenever
 * the Localization's current language changes.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalizationConfigTextMesh : MonoBehaviour
{
	public Localization localization;
	
	public int index;
	
	string currentLang=string.Empty;
	
	TextMesh textMesh;

	public virtual void Start() 
	{
		textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
		if (localization && textMesh)
		{
			textMesh.text = localization.GetLangString(index);
			currentLang = localization.currentLang;
		}
	}
	
	public virtual void Update()
	{
		// Comparing the stored path each frame means the text is rewritten only once per language
		// switch.
		if (localization && currentLang!=localization.currentLang)
		{
			currentLang = localization.currentLang;
			if (textMesh)
			{
				textMesh.text = localization.GetLangString(index);
			}
		}	
	}
}
