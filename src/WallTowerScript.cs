/*
 * Links a wall tower to up to two nearby towers with the same object name by placing ray objects
 * between them. Towers present in the first second of a level connect at once. A tower being
 * placed reconnects on every frame while TowerStore's ActiveTower is its own object, then freezes.
 * When a tower is disabled, nearby towers run CheckRaysConnection and drop rays whose neighbour is
 * gone.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WallTowerScript : MonoBehaviour
{
	public GameObject rayObject;

	/// <summary>
	/// Held as object, so its members are reached through late-bound runtime lookups.
	/// </summary>
	private object tsScr;

	private UnityScript.Lang.Array rays;

	/// <summary>
	/// True while this tower may still be in placement and its rays must follow it.
	/// </summary>
	private bool listenSettingTowerMode;

	public WallTowerScript()
	{
		this.rays = new UnityScript.Lang.Array();
		this.listenSettingTowerMode = true;
	}

	public virtual void Awake()
	{
		this.tsScr = (TowerStore)GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));
		if (!(Time.timeSinceLevelLoad >= 1f))
		{
			this.SetRays();
			this.listenSettingTowerMode = false;
		}
	}

	public virtual void Update()
	{
		bool flag = true;
		if (this.listenSettingTowerMode)
		{
			// No active tower means placement is over, so listening stops for good.
			if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.tsScr, "ActiveTower")))
			{
				this.listenSettingTowerMode = false;
				return;
			}
			bool flag2 = RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.tsScr, "ActiveTower"), "gameObject"), this.gameObject);
			if (flag2 == flag)
			{
				this.SetRays();
			}
			else if (!flag2)
			{
				this.listenSettingTowerMode = false;
			}
		}
	}

	public virtual void SetRays()
	{
		UnityScript.Lang.Array tmpRays = new UnityScript.Lang.Array();
		// Neighbours are other objects in layer mask 32768 within 7 units that share this object's
		// name; the self check excludes this tower if the sphere returns it.
		Collider[] array = Physics.OverlapSphere(this.transform.position, 7f, 32768);
		for (int i = 0; i < array.Length; i++)
		{
			Collider col = array[i];
			if (col.gameObject.name == this.gameObject.name && col.gameObject != this.gameObject)
			{
				tmpRays[tmpRays.length] = col.gameObject.transform;
			}
		}
		// Rays are capped at two, so with more matches only the first two returned by the overlap
		// get a ray.
		this.SetRaysNumber(tmpRays.length);
		if (tmpRays.length > 0)
		{
			int i = 0;
			while (i < this.rays.length)
			{
				object direction = RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(tmpRays[i], "position"), this.transform.position);
				// A zero direction skips LookRotation and leaves that ray's rotation unchanged.
				if (!RuntimeServices.EqualityOperator(direction, Vector3.zero))
				{
					Quaternion rot = Quaternion.LookRotation((Vector3)direction, Vector3.up);
					object rays_i = this.rays[i];
					object value = UnityRuntimeServices.GetProperty(rays_i, "transform");
					RuntimeServices.SetProperty(value, "rotation", rot);
					// Transform properties return struct copies, so each modified copy is written
					// back to its owner here.
					UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
					{
						new UnityRuntimeServices.MemberValueTypeChange(rays_i, "transform", value)
					});
				}
				// Sizes follow the distance d: the WallRay child's z scale is d / 2.3 and the
				// WallTowerRay2 child's z position is d / 3.658. For d = 4.6 this gives a scale of
				// 2 and a position of about 1.26.
				object scale = RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(direction, "magnitude"), 2.3f);
				object wallRay = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.rays[i], "transform"), "Find", new object[]
				{
					"WallRay"
				}, typeof(MonoBehaviour));
				object value2 = UnityRuntimeServices.GetProperty(wallRay, "localScale");
				RuntimeServices.SetProperty(value2, "z", scale);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityRuntimeServices.MemberValueTypeChange(wallRay, "localScale", value2)
				});
				object pos = RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(direction, "magnitude"), 3.658f);
				object wallTowerRay2 = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.rays[i], "transform"), "Find", new object[]
				{
					"WallTowerRay2"
				}, typeof(MonoBehaviour));
				object value3 = UnityRuntimeServices.GetProperty(wallTowerRay2, "localPosition");
				RuntimeServices.SetProperty(value3, "z", pos);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityRuntimeServices.MemberValueTypeChange(wallTowerRay2, "localPosition", value3)
				});
				// Records the neighbour on the ray so CheckRaysConnection can tell when it is
				// gone.
				RuntimeServices.SetProperty(RuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.rays[i], "gameObject"), "GetComponent", new object[]
				{
					typeof(WalltowerRayScript)
				}), "connectedWall", UnityRuntimeServices.GetProperty(tmpRays[i], "gameObject"));
				i++;
			}
		}
	}

	private void SetRaysNumber(int number)
	{
		// Extra rays are destroyed from the end of the list; missing ones are cloned from
		// rayObject at this position and parented to this tower.
		number = Mathf.Clamp(number, 0, 2);
		while (this.rays.length != number)
		{
			if (this.rays.length > number)
			{
				object obj = this.rays[this.rays.length - 1];
				if (!(obj is UnityEngine.Object))
				{
					obj = RuntimeServices.Coerce(obj, typeof(UnityEngine.Object));
				}
				UnityEngine.Object.Destroy((UnityEngine.Object)obj);
				this.rays.Pop();
			}
			else
			{
				GameObject newRay = UnityEngine.Object.Instantiate(this.rayObject, this.transform.position, Quaternion.identity) as GameObject;
				newRay.transform.parent = this.transform;
				this.rays[this.rays.length] = (newRay as GameObject);
			}
		}
	}

	public virtual void OnDisable()
	{
		int wallMask = 32768;
		// Each other object in the mask within 25 units, together with its children, is asked to
		// recheck its rays; a receiver is not required.
		Collider[] array = Physics.OverlapSphere(this.transform.position, 25f, wallMask);
		for (int i = 0; i < array.Length; i++)
		{
			Collider col = array[i];
			if (col.gameObject != this.gameObject)
			{
				col.gameObject.BroadcastMessage("CheckRaysConnection", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual IEnumerator CheckRaysConnection()
	{
		// Waits three frames before checking, so a neighbour destroyed in the meantime reads as
		// null in connectedWall.
		yield return null;
		yield return null;
		yield return null;
		int i = 0;
		while (i < this.transform.childCount)
		{
			GameObject child = this.transform.GetChild(i).gameObject;
			// Only direct children with WallTowerRay in their name are checked.
			if (child.name.IndexOf("WallTowerRay") >= 0 && !(child.GetComponent(typeof(WalltowerRayScript)) as WalltowerRayScript).connectedWall)
			{
				UnityEngine.Object.Destroy(child);
			}
			i++;
		}
		yield break;
	}

	public virtual void Main()
	{
	}
}
