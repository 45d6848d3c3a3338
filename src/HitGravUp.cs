/*
 * Destroys scene objects batch by batch from lists held by the object named
 * ManualDestructibeObjectsLists, once at Start and again on each F key press. In floor mode each
 * listed floor gets a DestructibleFloor with this script's waitTimeMax; otherwise each object's
 * gravUp takes infinite damage. Processed entries are renamed so later calls skip them, and marker
 * entries split each list into batches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HitGravUp : MonoBehaviour
{
	/// <summary>
	/// Chooses the list: destructibleFloorObjects when true, destructibleObjects when false.
	/// </summary>
	public bool hitTheFloor;

	public float waitTimeMax;

	public virtual void Start()
	{
		HitGravUp _self_ = this;
		_self_.HitDestructibleObject();
	}

	public virtual void Update()
	{
		HitGravUp _self_ = this;
		if (Input.GetKeyDown(KeyCode.F)) _self_.HitDestructibleObject();
	}

	private void HitDestructibleObject()
	{
		UnityScript.Lang.Array _destructibleObjects = new UnityScript.Lang.Array();
		if (hitTheFloor)
		{
			_destructibleObjects = ((UnityScript.Lang.Array) ((ManualDestructibleObjects) GameObject.Find("ManualDestructibeObjectsLists").GetComponent(typeof(ManualDestructibleObjects))).destructibleFloorObjects);
			// Counts floors handled in this call; a --breack-- marker ends the call only after at
			// least one floor.
			int flag = 0;
			object it;
			System.Collections.IEnumerator iterator0 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(_destructibleObjects);
			while (iterator0.MoveNext())
			{
				it = iterator0.Current;
				if (!Boo.Lang.Runtime.RuntimeServices.ToBool(it))
				{
					continue;
				}
				// Floors renamed DestructedFloor by an earlier call are skipped.
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(it, "name"), "DestructedFloor"))
				{
					continue;
				}
				// When a marker is the first entry reached, flag is 0, so it is processed and
				// renamed like a floor; the call then runs on to the next marker, starting the
				// next batch.
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(it, "name"), "--breack--") && flag != 0) return;
				flag++;
				UnityScript.Lang.UnityRuntimeServices.Invoke(it, "AddComponent", new object[]{typeof(DestructibleFloor)}, typeof(MonoBehaviour));
				// Each Update writes the current element back into the array after a dynamic
				// operation on it.
				UnityScript.Lang.UnityRuntimeServices.Update(iterator0, it);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(it, "GetComponent", new object[]{typeof(DestructibleFloor)}), "waitTimeMax", waitTimeMax);
				UnityScript.Lang.UnityRuntimeServices.Update(iterator0, it);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(it, "name", "DestructedFloor");
				UnityScript.Lang.UnityRuntimeServices.Update(iterator0, it);
			}
		}
		else
		{
			_destructibleObjects = ((UnityScript.Lang.Array) ((ManualDestructibleObjects) GameObject.Find("ManualDestructibeObjectsLists").GetComponent(typeof(ManualDestructibleObjects))).destructibleObjects);
			object it;
			System.Collections.IEnumerator iterator1 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(_destructibleObjects);
			while (iterator1.MoveNext())
			{
				it = iterator1.Current;
				// Null or destroyed entries and those already renamed DestructedObject are
				// skipped.
				if (!Boo.Lang.Runtime.RuntimeServices.ToBool(it) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(it, "name"), "DestructedObject"))
				{
					continue;
				}
				// Processing stops at the first --break-- entry, which is left unchanged.
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(it, "name"), "--break--")) return;
				Boo.Lang.Runtime.RuntimeServices.SetProperty(it, "name", "DestructedObject");
				UnityScript.Lang.UnityRuntimeServices.Update(iterator1, it);
				// infinityHP is cleared before the infinite ApplyDamage call on the same gravUp.
				Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(it, "GetComponent", new object[]{typeof(gravUp)}), "infinityHP", false);
				UnityScript.Lang.UnityRuntimeServices.Update(iterator1, it);
				UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(it, "GetComponent", new object[]{typeof(gravUp)}), "ApplyDamage", new object[]{float.PositiveInfinity}, typeof(MonoBehaviour));
				UnityScript.Lang.UnityRuntimeServices.Update(iterator1, it);
			}
		}
	}

	public virtual void Main()
	{
	}
}
