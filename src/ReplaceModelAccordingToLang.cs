/*
 * At Start, swaps this object for a spawned copy of modelToReplace at the same position and
 * rotation when the current language's display name equals langForModel.
 */
using UnityEngine;
using System;


[Serializable]
public class ReplaceModelAccordingToLang : MonoBehaviour
{
	
	public string langForModel = "russian";
	public Transform modelToReplace;
	
	private Localization localization;
	private string lang;
	
	public virtual void Start()
	{
		localization = MainSettingsController.registry.localization;
		lang = localization.GetLangName(localization.GetCurrentLang());
		
		// Exact, case-sensitive match against the name from GetLangName, not against the file
		// name.
		if (lang == langForModel)
		{
			Transform clone = Instantiate(modelToReplace,transform.position,transform.rotation) as Transform;
			Destroy(gameObject);
		}
	}
}
