/*
 * Mirrors this behaviour's enabled state onto a script found by name on another object, enabling
 * it in OnEnable and disabling it in OnDisable.
 */
using UnityEngine;

[System.Serializable]
public class AdvanceAction : MonoBehaviour {
	public float time = -1f;
	public float percentOfAttackDuration = 0.1f;
	public string scriptName;
	public GameObject objectWithScript;
	private MonoBehaviour script;

	public virtual void OnEnable ()	{
		script = objectWithScript.GetComponent(scriptName) as MonoBehaviour;
		script.enabled = true;
	}
	public virtual void OnDisable ()	{
		// The lookup is repeated here in case OnEnable never stored the script.
		if (!script) script = objectWithScript.GetComponent(scriptName) as MonoBehaviour;
		script.enabled = false;
	}
}
