/*
 * Makes a floor piece collapse after a random delay. Start runs the timeline: it raises or lowers
 * the piece by animation, adds rigidbodies to nearby towers, pushes nearby objects away, destroys
 * the piece through gravUp, and later destroys the towers. Update keeps the player riding the
 * moving piece while affectPlayerY is set, using lastPositionY to measure each frame's movement.
 * OnCollisionEnter kills clown1 mobs it touches.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestructibleFloor : MonoBehaviour
{
	public GameObject[] floorsDestructSequence;

	/// <summary>
	/// Upper bound of the random start delay; the lower bound is fixed at 1 second.
	/// </summary>
	public float waitTimeMax;

	/// <summary>
	/// Found by the Player tag in Main; while it is unset or destroyed, Update does nothing.
	/// </summary>
	private object player;

	/// <summary>
	/// True only during the animated phase of Start, which gates the player-following in Update.
	/// </summary>
	private bool affectPlayerY;

	/// <summary>
	/// The piece's y at the last frame the player stood on it, so Update can move the player by the
	/// piece's change in height since then.
	/// </summary>
	private float lastPositionY;

	public virtual System.Collections.IEnumerator Start()
	{
		float delay = UnityEngine.Random.Range(1.0F, waitTimeMax);
		yield return new WaitForSeconds(delay);
		lastPositionY = transform.position.y;
		affectPlayerY = true;
		if (animation.clip) animation.Play(animation.clip.name);
		gameObject.tag = "Environment";
		// Collider size.z times localScale.z, held dynamically; it later serves as the blast
		// radius and as the push strength factor.
		object thisObjectSize = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Collider) GetComponent(typeof(Collider))), "size"), "z"), (object) transform.localScale.z);
		// Towers within 3 units, picked by a layer mask, get a Rigidbody so they can fall, and
		// their HP display is hidden; each is expected to carry a TowerLifeControl.
		Collider[] tws = Physics.OverlapSphere(transform.position, 3.0F, 32768);
		for (int i = 0; i < tws.Length; i++)
		{
			tws[i].gameObject.AddComponent(typeof(Rigidbody));
			TowerLifeControl tlc = (TowerLifeControl) tws[i].gameObject.GetComponent(typeof(TowerLifeControl));
			tlc.visualiseHP = false;
		}
		yield return new WaitForSeconds(4);
		affectPlayerY = false;
		animation.Stop();
		// Objects within thisObjectSize on a second layer mask are pushed straight away from the
		// piece.
		Collider[] objs = Physics.OverlapSphere(transform.position, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(thisObjectSize), 65536);
		for (int j = 0; j < objs.Length; j++)
		{
			// Speed is 10 × thisObjectSize / distance, so nearer objects fly faster; for a size of
			// 6 at distance 3 the speed is 20.
			Vector3 velocityVector = objs[j].gameObject.transform.position - transform.position;
			((Rigidbody) objs[j].gameObject.GetComponent(typeof(Rigidbody))).velocity = (Vector3) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", (object) (velocityVector.normalized * 10), thisObjectSize), (object) velocityVector.magnitude);
		}
		((gravUp) GetComponent(typeof(gravUp))).infinityHP = false;
		((gravUp) GetComponent(typeof(gravUp))).StartCoroutine(((gravUp) GetComponent(typeof(gravUp))).ApplyDamage(float.PositiveInfinity));
		affectPlayerY = false;
		yield return new WaitForSeconds(5);
		// Towers already destroyed during the 5 seconds test false and are skipped; the rest get
		// infinite damage.
		for (int k = 0; k < tws.Length; k++)
		{
			if (!tws[k]) continue;
			TowerLifeControl tlc = (TowerLifeControl) tws[k].gameObject.GetComponent(typeof(TowerLifeControl));
			tlc.ApplyDamage(float.PositiveInfinity);
		}
	}

	public virtual void Update()
	{
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(player)) return;
		RaycastHit hit = (default(RaycastHit));
		// The ray starts 3 units above the player and points down; raising y changes only this
		// boxed copy, not the player.
		object rayOrigin = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "position");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(rayOrigin, "y", (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(rayOrigin, "y"), (object) 3));
		Physics.Raycast((Vector3) rayOrigin, -Vector3.up, out hit);
		// The player is moved only when the ray's first hit is this piece.
		if ((hit.transform == transform) && affectPlayerY)
		{
			// Adds the piece's height change plus 0.01; if the piece went from 2.0 to 1.5 and the
			// player is at 3.0, the new y is 2.51.
			object followedY = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "position"), "y"), (object) (transform.position.y - lastPositionY + 0.01F));
			object _tmp0 = UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform");
			object _tmp1 = UnityScript.Lang.UnityRuntimeServices.GetProperty(_tmp0, "position");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(_tmp1, "y", followedY);
			// Writes the changed position copy back through transform to the player; without this
			// the change would stay in the copy.
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(_tmp0, "position", _tmp1), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(player, "transform", _tmp0)});
			lastPositionY = transform.position.y;
			// Top of the piece is its y plus half the collider's size.y; if the player is at or
			// below it, they are snapped just above it.
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "position"), "y"), (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) transform.position.y, (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Collider) GetComponent(typeof(Collider))), "size"), "y"), (object) 2)))))
			{
				// With the piece at 1.5 and size.y 1, the top is 2.0 and a player at 1.9 is set to
				// 2.01.
				object liftedY = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object) transform.position.y, (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", (object) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((Collider) GetComponent(typeof(Collider))), "size"), "y"), (object) 2)), (object) 0.01F);
				object _tmp2 = UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform");
				object _tmp3 = UnityScript.Lang.UnityRuntimeServices.GetProperty(_tmp2, "position");
				Boo.Lang.Runtime.RuntimeServices.SetProperty(_tmp3, "y", liftedY);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(_tmp2, "position", _tmp3), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(player, "transform", _tmp2)});
			}
		}
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.CompareTag("clown1")) UnityScript.Lang.UnityRuntimeServices.Invoke((MobScript) col.gameObject.GetComponent(typeof(MobScript)), "ApplyDamage", new object[]{float.PositiveInfinity}, typeof(MonoBehaviour));
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
	}
}
