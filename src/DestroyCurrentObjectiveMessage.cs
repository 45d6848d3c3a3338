/*
 * Waits four frames after starting, then finds the object named CurrentObjective and runs the
 * DestroyObjective coroutine of its ShowMessage component, started on that same component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestroyCurrentObjectiveMessage : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		// GameObject.Find returns null for a missing or inactive CurrentObjective, and the cast
		// chain below then throws.
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		((ShowMessage) ((Component) ((Component) GameObject.Find("CurrentObjective").gameObject.GetComponent(typeof(ShowMessage))))).StartCoroutine(((ShowMessage) ((Component) ((Component) GameObject.Find("CurrentObjective").gameObject.GetComponent(typeof(ShowMessage))))).DestroyObjective());
	}

	public virtual void Main()
	{
	}
}
