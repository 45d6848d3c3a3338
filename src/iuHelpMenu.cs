/*
 * Finds and hides HelpObject on wake; ShowHelpObject toggles it, and hiding it also removes this
 * component.
 */
using UnityEngine;

public class iuHelpMenu : MonoBehaviour {
	public GameObject helpObject;
	
	public virtual void Awake() {
		
		helpObject = GameObject.Find("HelpObject");
		helpObject.SetActiveRecursively(false);}
	
	public virtual void ShowHelpObject(bool state) {
		
		helpObject.SetActiveRecursively(state);
		
		if (!state) Destroy(this);
	}
}
