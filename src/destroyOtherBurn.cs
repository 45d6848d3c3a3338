/*
 * Trigger that destroys other objects carrying tag fireTag on layer fireLayer, after setting its
 * own collider to ignore collisions with its parent's collider.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyOtherBurn : MonoBehaviour
{
	public string fireTag = "burn";
	public int fireLayer;
	Collider thisCollider;
	Collider attackCollider;

	public virtual void Awake()
	{
		// Cached in Awake so Start can pass it to IgnoreCollision.
		thisCollider = gameObject.GetComponent(typeof(Collider)) as Collider;
	}

	public virtual void Start()
	{
		Transform parentObj = transform.parent;
		// Without a parent, no collisions are ignored.
		if (parentObj != null)
		{
			attackCollider = parentObj.GetComponent(typeof(Collider)) as Collider;
			Physics.IgnoreCollision(thisCollider, attackCollider);
		}
	}

	public virtual void destroyOtherFire(GameObject @object)
	{
		// Both tag and layer must match for the object to be destroyed.
		if (@object.transform.tag == fireTag && @object.layer == fireLayer)
		{
			UnityEngine.Object.Destroy(@object);
		}
	}

	public virtual void OnTriggerEnter(Collider collider)
	{
		destroyOtherFire(collider.gameObject);
	}
}
