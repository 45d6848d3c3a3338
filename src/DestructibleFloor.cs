using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestructibleFloor : MonoBehaviour
{
	public GameObject[] floorsDestructSequence;

	public float waitTimeMax;

	private object player;

	private bool affectPlayerY;

	private float lastPositionY;

	/// <summary>
	/// Starts the collapse after a random delay between 1 second and waitTimeMax, then throws
	/// objects and destroys the floor and its towers.
	/// </summary>
	public virtual System.Collections.IEnumerator Start()
	{
		float num = UnityEngine.Random.Range(1.0F, waitTimeMax);
		yield return new WaitForSeconds(num);
		lastPositionY = ((Component) this).transform.position.y;
		affectPlayerY = true;
		if ((bool) ((Component) this).animation.clip) ((Component) this).animation.Play(((UnityEngine.Object) ((Component) this).animation.clip).name);
		((Component) this).gameObject.tag = "Environment";
		// Depth of the floor in world units (collider size z times local scale z); used as the
		// throw radius and speed scale.
		object thisObjectSize = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Collider) ((Component) this).GetComponent(typeof(Collider))), "size"), "z"), (object) ((Component) this).transform.localScale.z);
		// Towers within 3 units on layer mask 32768 get a rigidbody so they fall with the floor;
		// each must carry a TowerLifeControl or this throws.
		Collider[] tws = Physics.OverlapSphere(((Component) this).transform.position, 3.0F, 32768);
		int i = 0;
		Collider[] tempArray0 = tws;
		int tempArray1 = tempArray0.Length;
		for (; i < tempArray1; i++)
		{
			((Component) tempArray0[i]).gameObject.AddComponent(typeof(Rigidbody));
			TowerLifeControl tlc = ((TowerLifeControl) ((Component) tempArray0[i]).gameObject.GetComponent(typeof(TowerLifeControl)));
			tlc.visualiseHP = false;
		}
		// The floor animation plays for four seconds while affectPlayerY keeps the player riding
		// on it.
		yield return new WaitForSeconds(4);
		affectPlayerY = false;
		((Component) this).animation.Stop();
		// Objects found here on layer mask 65536 must have a Rigidbody, since its velocity is set
		// without a check.
		Collider[] objs = Physics.OverlapSphere(((Component) this).transform.position, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(thisObjectSize), 65536);
		int j = 0;
		Collider[] tempArray2 = objs;
		for (int tempArray3 = tempArray2.Length; j < tempArray3; j++)
		{
			// Speed is 10 times thisObjectSize over distance, so closer objects fly faster; for
			// example, size 4 at distance 2 gives speed 20. An object at the exact centre has zero
			// magnitude and divides by zero.
			Vector3 velocityVector = ((Component) tempArray2[j]).gameObject.transform.position - ((Component) this).transform.position;
			((Rigidbody) ((Component) tempArray2[j]).gameObject.GetComponent(typeof(Rigidbody))).velocity = (Vector3) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", (object) (velocityVector.normalized * 10), thisObjectSize), (object) velocityVector.magnitude);
		}
		((gravUp) ((Component) this).GetComponent(typeof(gravUp))).infinityHP = false;
		((gravUp) ((Component) this).GetComponent(typeof(gravUp))).StartCoroutine(((gravUp) ((Component) this).GetComponent(typeof(gravUp))).ApplyDamage(float.PositiveInfinity));
		affectPlayerY = false;
		// Towers are destroyed five seconds after the throw, using the same list gathered before
		// the collapse.
		yield return new WaitForSeconds(5);
		int k = 0;
		Collider[] tempArray4 = tws;
		for (int tempArray5 = tempArray4.Length; k < tempArray5; k++)
		{
			if (!tempArray4[k]) continue;
			TowerLifeControl tlc = ((TowerLifeControl) ((Component) tempArray4[k]).gameObject.GetComponent(typeof(TowerLifeControl)));
			tlc.ApplyDamage(float.PositiveInfinity);
		}
	}

	public virtual void Update()
	{
		// player is only assigned in Main; while it is unset, the floor never moves the player.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(player)) return;
		RaycastHit hit = (default(RaycastHit));
		object temp6 = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "position");
		// Casts from 3 units above the player so the ray starts above the floor the player stands
		// on.
		Boo.Lang.Runtime.RuntimeServices.SetProperty(temp6, "y", (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(temp6, "y"), (object) 3));
		Physics.Raycast((Vector3) temp6, -Vector3.up, out hit);
		if (((UnityEngine.Object) hit.transform == (UnityEngine.Object) ((Component) this).transform) && affectPlayerY)
		{
			// Moves the player by the floor's movement since the last frame, plus 0.01, so the
			// player follows a moving floor.
			object temp7 = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "position"), "y"), (object) (((Component) this).transform.position.y - lastPositionY + 0.01F));
			object _tmp0 = UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform");
			object _tmp1 = UnityScript.Lang.UnityRuntimeServices.GetProperty(_tmp0, "position");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(_tmp1, "y", temp7);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(_tmp0, "position", _tmp1), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(player, "transform", _tmp0)});
			lastPositionY = ((Component) this).transform.position.y;
			// If the player has sunk to or below the floor's half-height, they are lifted to that
			// level plus 0.01.
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "position"), "y"), (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) ((Component) this).transform.position.y, (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Collider) ((Component) this).GetComponent(typeof(Collider))), "size"), "y"), (object) 2)))))
			{
				object tempArray16 = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) ((Component) this).transform.position.y, (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Collider) ((Component) this).GetComponent(typeof(Collider))), "size"), "y"), (object) 2)), (object) 0.01F);
				object _tmp2 = UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform");
				object _tmp3 = UnityScript.Lang.UnityRuntimeServices.GetProperty(_tmp2, "position");
				Boo.Lang.Runtime.RuntimeServices.SetProperty(_tmp3, "y", tempArray16);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(_tmp2, "position", _tmp3), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(player, "transform", _tmp2)});
			}
		}
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		// Objects tagged clown1 that touch the floor get infinite damage, and must have a
		// MobScript.
		if (col.gameObject.CompareTag("clown1")) UnityScript.Lang.UnityRuntimeServices.Invoke(((MobScript) ((Component) col.gameObject.GetComponent(typeof(MobScript)))), "ApplyDamage", new object[]{float.PositiveInfinity}, typeof(MonoBehaviour));
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
	}
}
