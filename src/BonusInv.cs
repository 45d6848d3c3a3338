/*
 * Turns a pickup into a timed or lasting invulnerability and speed bonus for the player. When the
 * player touches it, Pick strips the pickup down to this script and applies the chosen effects to
 * the PlayerScript on the Player-tagged object. Timed bonuses wait and then undo their effects
 * through DestroyGO. OnDestroy undoes them if the object is destroyed before that, and
 * speedTurnNormal limits the speed revert to one call.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;


[System.Serializable]
public class BonusInv : MonoBehaviour
{
	/// <summary>
	/// When true, DestroyGO reverts the effects but keeps this object alive.
	/// </summary>
	public bool activePerkMode = false;
	public bool OnTime = false;
	public float OnTimeActivityTime = 5f;
	public float speedIncrease = 0.4f;
	public bool Invulnerability = false;
	public bool Speed = false;
	public float speedCoeff = 1f;
	public GameObject invEffect;
	public bool deactivateTrigger = false;

	public object playerScript;
	public object InvSpbere;
	public float prevSpeed;
	private int setSpeedSeed = 0;
	/// <summary>
	/// Set on the first turnNormalSpeed call so that DestroyGO and OnDestroy never revert the speed
	/// twice.
	/// </summary>
	private bool speedTurnNormal = false;

	public virtual void Start ()
	{
		Vector3 pos = transform.position;
		pos.y += 1f;
		transform.position = pos;
	}

	public virtual IEnumerator  Pick ()
	{
		// Removing the collider first stops further trigger hits from starting a second Pick while
		// this one runs.
		Destroy(GetComponent(typeof(SphereCollider)) as SphereCollider);
		var player = GameObject.FindWithTag("Player");
		playerScript = player.GetComponent(typeof(PlayerScript)) as PlayerScript;

		Destroy(GetComponent(typeof(BonusBahaviourLifetime)) as BonusBahaviourLifetime);
		Destroy(GetComponent(typeof(BonusBehaviourRotation)) as BonusBehaviourRotation);
		Destroy(gameObject.renderer);

		var GUI = GameObject.Find("GUI").transform;
		var guiScript = (GUI.gameObject.GetComponent(typeof(GUIScript)) as GUIScript);

		if (Invulnerability) {
			InvSpbere = Instantiate(invEffect, player.transform.position, player.transform.rotation) as GameObject;
			print("ld = true");
			// playerScript is typed as object, so lockDamage is set by name through the runtime
			// instead of by direct member access.
			Boo.Lang.Runtime.RuntimeServices.SetProperty(playerScript, "lockDamage", true);
			var invSphere = InvSpbere as GameObject;
			invSphere.transform.parent = player.transform;
			invSphere.transform.position = player.transform.position;
			Vector3 invPos = invSphere.transform.position;
			invPos.y += 1f;
			invSphere.transform.position = invPos;
		}

		if (Speed) UnityScript.Lang.UnityRuntimeServices.Invoke(playerScript, "changeSpeed", new object[]{speedIncrease, speedCoeff}, typeof(MonoBehaviour));

		if (OnTime) {
			// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the real
			// duration steady. At timeScale 0.5 the wait is 2.5 scaled seconds, which take 5 real
			// seconds.
			yield return new WaitForSeconds(OnTimeActivityTime * Time.timeScale);

			DestroyGO();
		} else {
			// Without OnTime the effects stay; the player reference is dropped so OnDestroy
			// leaves them in place.
			playerScript = null;
			Destroy(gameObject);
		}
	}

	public virtual void  OnTriggerEnter ( Collider col )
	{
		if (col.gameObject.CompareTag("Player") && !deactivateTrigger) {
			StartCoroutine(Pick());
		}
	}

	public virtual void  DestroyGO ()
	{
		if (Invulnerability) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(playerScript, "lockDamage", false);
			Destroy(InvSpbere as GameObject);
		}

		if (Speed && !speedTurnNormal) {
			speedTurnNormal = true;
			UnityScript.Lang.UnityRuntimeServices.Invoke(playerScript, "turnNormalSpeed", new object[]{speedIncrease}, typeof(MonoBehaviour));
		}

		if (!activePerkMode) Destroy(gameObject);
	}

	public virtual void  OnDestroy ()
	{
		// A null playerScript means Pick never ran or chose to keep the effects, so there is
		// nothing to undo.
		if (playerScript == null) return;
		if (Invulnerability) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(playerScript, "lockDamage", false);
			Destroy(InvSpbere as GameObject);
		}
		if (Speed && !speedTurnNormal) {
			speedTurnNormal = true;
			UnityScript.Lang.UnityRuntimeServices.Invoke(playerScript, "turnNormalSpeed", new object[]{speedIncrease}, typeof(MonoBehaviour));
		}
	}
}
