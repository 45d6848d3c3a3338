/*
 * Frees all child objects from this object as soon as it wakes, then destroys the object itself,
 * so the children stay in the scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DetachChildren : MonoBehaviour
{
	public virtual void Awake()
	{
		((Component) this).transform.DetachChildren();
		UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
	}

	public virtual void Main()
	{
	}
}
