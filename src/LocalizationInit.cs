/*
 * Loads localized strings at Awake and reloads them from the saved config whenever another caller
 * changes the current language.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalizationInit : MonoBehaviour
{
	public Localization localization;
	
	[HideInInspector]
	public string currentLang = string.Empty;
	
	public virtual void Awake() 
	{
		if (localization)
		{
			localization.GetLangStrings();
			currentLang = localization.currentLang;
		}
	}
	
	public virtual void LateUpdate() 
	{
		if (localization && currentLang!=localization.currentLang)
		{
			localization.GetLangStrings();
			currentLang = localization.currentLang;
		}
	}
}
