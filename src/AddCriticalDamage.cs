/*
 * While mobs tagged "clown1" are inside a trigger area, gives each of them a Bonus component whose
 * first entry is addingGO with the set probability. Unless useGOCollider is set, Start adds a
 * kinematic Rigidbody and a trigger SphereCollider, then grows the collider's radius from 1 to 10,
 * one unit per frame. In activePerkMode the area is parented to the player and its Bonus
 * components stay on mobs that leave. Otherwise a mob that leaves loses its Bonus unless that
 * Bonus is marked dontDestroy.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AddCriticalDamage : MonoBehaviour
{
	public bool activePerkMode;
	public bool OnTime;
	public float OnTimeActivityTime;
	public GameObject addingGO;
	public int probability;
	public bool useGOCollider;
    /// <summary>
    /// Typed as object, so radius and isTrigger are set by name through the Boo runtime.
    /// </summary>
    public object sc;

	public AddCriticalDamage () {
		OnTimeActivityTime = 5;
	}

	public virtual void Start () {
		if (!useGOCollider) {
			gameObject.AddComponent(typeof(SphereCollider));
			gameObject.AddComponent(typeof(Rigidbody));
			((Rigidbody) gameObject.GetComponent(typeof(Rigidbody))).isKinematic = true;

		    sc = ((SphereCollider) gameObject.GetComponent(typeof(SphereCollider)));

            Boo.Lang.Runtime.RuntimeServices.SetProperty(sc, "radius", 1);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(sc, "isTrigger", true);

			if (activePerkMode) {
			    Transform pl = GameObject.FindWithTag("Player").transform;
			    transform.parent = pl;
			}

			StartCoroutine(GrowTriggerRadius());
		}
		if (OnTime)
			StartCoroutine(DestroyGO());
	}

	public virtual void OnTriggerEnter (Collider col) {
		if (col.gameObject.CompareTag("clown1")) {
			Debug.Log(string.Empty, col.gameObject);
			// A mob that already has a Bonus keeps it unchanged; only a newly added one gets its
			// first slot written.
			if (!((Bonus) col.gameObject.GetComponent(typeof(Bonus)))) {
				col.gameObject.AddComponent(typeof(Bonus));
				((Bonus) col.gameObject.GetComponent(typeof(Bonus))).bonus[0] = addingGO;
				((Bonus) col.gameObject.GetComponent(typeof(Bonus))).bonusesProbs[0] = probability;
			}
		}
	}

	public virtual void OnTriggerExit (Collider col) {
		if (activePerkMode)
			return;
		if ((col.gameObject.CompareTag("clown1") && ((Bonus) col.gameObject.GetComponent(typeof(Bonus))) && !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((Bonus) col.gameObject.GetComponent(typeof(Bonus)), "dontDestroy")))) {
			Destroy((Bonus) col.gameObject.GetComponent(typeof(Bonus)));
		}
	}

	public virtual IEnumerator DestroyGO () {
		// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the real delay near
		// OnTimeActivityTime: at timeScale 2 it waits 10 game seconds, which pass in 5 real
		// seconds.
		yield return new WaitForSeconds(OnTimeActivityTime * Time.timeScale);
		// In activePerkMode the object outlives the timer.
		if (!activePerkMode)
			Destroy(this.gameObject);
	}

	public virtual IEnumerator GrowTriggerRadius () {
		// Starting from 1, the radius reaches 10 after nine frames and the loop then breaks. The
		// loop also ends once the collider no longer exists.
		while (Boo.Lang.Runtime.RuntimeServices.ToBool(sc)) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(sc, "radius", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(sc, "radius"), 1));
			yield return null;
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(sc) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityScript.Lang.UnityRuntimeServices.GetProperty(sc, "radius"), 10))) {
				break;
			}
		}
	}
}
