/*
 * Sends clown1 mobs that enter this trigger toward a point below it, turning on their gravity.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GravityForMobs : MonoBehaviour
{
	public Vector3 pos;

	public virtual void Awake()
	{
		pos = ((Component) this).transform.position;
		// Target keeps this object's x and z but forces y to -100.
		pos.y = -(100);
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (((Component) col).gameObject.CompareTag("clown1"))
		{
			((MobScript) ((Component) ((Component) col).gameObject.GetComponent(typeof(MobScript)))).gravityOn = true;
			((MobScript) ((Component) ((Component) col).gameObject.GetComponent(typeof(MobScript)))).gravGotoPoint = pos;
		}
	}

	public virtual void Main()
	{
	}
}
