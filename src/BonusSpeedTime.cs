/*
 * Applies a time-scale bonus. Pick sets Time.timeScale and the player's curTimeScale to
 * timeScaleSet, waits activityTime, then destroys the object, and OnDestroy sets both back to 1.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class BonusSpeedTime : MonoBehaviour
{
	public float activityTime;
	public float timeScaleSet = 1f;
	public object playerScript;

	public virtual void Start ()
	{
		Vector3 pos = transform.position;
		pos.y += 1f;
		transform.position = pos;
	}

	public virtual IEnumerator Pick ()
	{
		var player = GameObject.FindWithTag("Player").transform;
		playerScript = (player.gameObject.GetComponent(typeof(PlayerScript)) as PlayerScript);
		
		Destroy(GetComponent(typeof(BonusBahaviourLifetime)) as BonusBahaviourLifetime);
		Destroy(GetComponent(typeof(BonusBehaviourRotation)) as BonusBehaviourRotation);
		if (gameObject.renderer) Destroy(gameObject.renderer);

		Time.timeScale = timeScaleSet;
		Boo.Lang.Runtime.RuntimeServices.SetProperty(playerScript, "curTimeScale", timeScaleSet);
		
		// The wait counts scaled time: with timeScaleSet 0.5 and activityTime 5, the effect lasts
		// 10 real seconds.
		yield return new WaitForSeconds(activityTime);
		
		Destroy(gameObject);
	}

	public virtual void OnTriggerEnter ( Collider col )
	{
		if (col.gameObject.CompareTag("Player")) {
			Destroy(GetComponent(typeof(SphereCollider)) as SphereCollider);
			StartCoroutine(Pick());
		}
	}

	public virtual void DestroyGO ()
	{
	}
	
	public virtual void OnDestroy ()
	{
		// This runs on any destruction, so the time scale is reset even if the bonus was never
		// picked up.
		Time.timeScale = 1.0f;
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(playerScript)) Boo.Lang.Runtime.RuntimeServices.SetProperty(playerScript, "curTimeScale", 1f);
	}
}
