/*
 * Sweeps the area around this object and destroys mobs, gravUp objects and towers one at a time,
 * with a pause between each. Enabling the object starts Kill, which waits one second and then, if
 * the object is still active, launches one coroutine for each enabled kind, and these run side by
 * side.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class KillDestroy : MonoBehaviour {
	
	public bool destroyAllGravUps;
	public float gravsKillRadius = 1000f;
	public float gravUpsDestroyPause = 0.3f;
	public bool killAllMobs;
	public float mobsKillRadius = 1000f;
	public float mobsDestroyPause = 0.3f;
	public bool killAllTowers;
	public float towersKillRadius = 1000f;
	public float towersDestroyPause = 0.3f;

	public void OnEnable(){
		StartCoroutine(Kill());
	}

	public IEnumerator Kill(){
		yield return new WaitForSeconds(1f);
		if (gameObject.activeInHierarchy)
		{
			if (destroyAllGravUps) StartCoroutine(KillGravs());
			if (killAllMobs) StartCoroutine(KillMobs());
			if (killAllTowers) StartCoroutine(KillTowers());
		}
	}
	
	public IEnumerator KillMobs(){
		// 8 << 5 equals 1 << 8, so this selects layer 8. The pause comes before each hit, and
		// colliders destroyed in the meantime are skipped.
		Collider[] mobs = Physics.OverlapSphere(transform.position, mobsKillRadius, 8 << 5);
		foreach (Collider mob in mobs)
		{
			yield return new WaitForSeconds(mobsDestroyPause);
			if (mob) mob.SendMessage("ApplyDamage", Mathf.Infinity, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public IEnumerator KillGravs(){
		Collider[] evn = Physics.OverlapSphere(transform.position, gravsKillRadius, 1<<10);
		foreach (var obj in evn){
			if (!obj) continue;
			var grav = obj.gameObject.GetComponent<gravUp>();
			if(grav){
				grav.destroyOnlyVisible = false;
				// The damage coroutine runs on the gravUp itself, so it keeps going even if this
				// object is disabled.
				grav.StartCoroutine(grav.ApplyDamage(Mathf.Infinity));
				yield return new WaitForSeconds(gravUpsDestroyPause);
			}
		}
		
		//along character
		evn = Physics.OverlapSphere(transform.position, 1000, 1 << 0);
		foreach (var obj in evn)
		{
			if (!obj) continue;
			var grav = obj.gameObject.GetComponent<gravUp>();
			if (grav)
			{
				grav.destroyOnlyVisible = false;
				grav.StartCoroutine(grav.ApplyDamage(Mathf.Infinity));
				yield return new WaitForSeconds(gravUpsDestroyPause);
			}
		}
	}
	
	public IEnumerator KillTowers(){
		Collider[] tws = Physics.OverlapSphere(transform.position, towersKillRadius, 1<<15);
		foreach (Collider tw in tws)
		{
			yield return new WaitForSeconds(towersDestroyPause);
			// The GetComponent result is used without a check, so every layer 15 collider found
			// here needs a TowerLifeControl.
			if (tw) tw.gameObject.GetComponent<TowerLifeControl>().ApplyDamage(Mathf.Infinity);
		}
	}
}
