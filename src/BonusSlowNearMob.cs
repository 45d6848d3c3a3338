/*
 * Applies an area effect to mobs on layer 8 when the player picks up the bonus, or at start when
 * doItOnAwake is set. Pick removes the pickup's lifetime, rotation and renderer components, then
 * takes one of three paths. killAll deals infinite damage to every non-boss mob within 1000 units.
 * freezeAll freezes mobs within effectRadius through a permanent md instance. Otherwise an md
 * instance sized to effectRadius follows the player for OnTimeActivityTime. Each path ends in
 * DestroyGO.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class BonusSlowNearMob : MonoBehaviour
{
	public bool activePerkMode = false;
	public bool OnTime = false;
	public float OnTimeActivityTime = 5f;
	public float effectRadius = 5f;
	public GameObject slowmobbingPrefab;
	public bool freezeAll = false;
	public Material FreezeRotationMaterial;
	public bool killAll = false;
	public bool killNear = false;
	public bool doItOnAwake = false;

	public virtual void  Start ()
	{
		if (doItOnAwake) {
			StartCoroutine(Pick());
		}
		Vector3 pos = transform.position;
		pos.y += 1f;
		transform.position = pos;
	}

	public virtual IEnumerator  Pick ()
	{
		var player = GameObject.FindWithTag("Player").transform;

		if (GetComponent(typeof(BonusBahaviourLifetime))) Destroy(GetComponent(typeof(BonusBahaviourLifetime)) as BonusBahaviourLifetime);
		if (GetComponent(typeof(BonusBehaviourRotation))) Destroy(GetComponent(typeof(BonusBehaviourRotation)) as BonusBehaviourRotation);
		if (gameObject.renderer) Destroy(gameObject.renderer);
		
		Collider[] mobs = null;
		// 1 << 8 is a mask that selects only layer 8 for the overlap queries.
		var mobsLayer = 1 << 8;
		if (killAll) {
			mobs = Physics.OverlapSphere(transform.position, 1000f, mobsLayer);
			foreach(Collider mob in mobs) {
				if (mob == null) continue;
				// Objects whose name contains "(boss)" are skipped here and in the freeze loop.
				if (mob.gameObject.name.IndexOf("(boss)") >= 0) continue;
				mob.SendMessage("ApplyDamage", Mathf.Infinity, SendMessageOptions.DontRequireReceiver);
				// Two frames pass between mobs, so the damage is spread over frames instead of
				// landing all at once.
				yield return null;
				yield return null;
			}
			yield return null;
			DestroyGO();
			yield break;
		}
		var slowmobbingInst = Instantiate(slowmobbingPrefab, player.position, player.rotation) as GameObject;
		if (freezeAll) {
			var sm = slowmobbingInst.GetComponent(typeof(md)) as md;
			sm.permanent = true;
			yield return new WaitForSeconds(1f);
		}
		// The killAll path has already ended, so only freezeAll can reach this block.
		if (killAll || freezeAll) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(slowmobbingInst.GetComponent("md"), "permanent", true);
			mobs = Physics.OverlapSphere(transform.position, effectRadius, mobsLayer);
			if (freezeAll) {
				foreach(Collider mob in mobs) {
					if (mob == null || mob.gameObject == null) continue;
					if (mob.gameObject.name.IndexOf("(boss)") >= 0) continue;
					if (slowmobbingInst == null) continue;
					if ((slowmobbingInst.GetComponent(typeof(md)) as md) == null) continue;
					(slowmobbingInst.GetComponent(typeof(md)) as md).StartCoroutine((slowmobbingInst.GetComponent(typeof(md)) as md).SlowMob(mob.gameObject, 0.00001f, 30f * 60f));
					var ms = (MobScript)mob.gameObject.GetComponent(typeof(MobScript));
					// Removing MobScript, stopping the animation and making the rigidbody
					// kinematic with zero velocity holds the mob in place. KillMobLifeTime is
					// added, and one frame passes for each frozen mob.
					if (ms) {
						Destroy((mob.gameObject.GetComponent(typeof(MobScript))as MobScript));
						mob.gameObject.animation.Stop();
						mob.gameObject.rigidbody.velocity = Vector3.zero;
						mob.gameObject.rigidbody.isKinematic = true;
						mob.gameObject.AddComponent(typeof(KillMobLifeTime));
						yield return null;
					}
					for (var i=0; i<mob.transform.childCount; i++)
						if (mob.transform.GetChild(i).gameObject.renderer && (mob.transform.GetChild(i).gameObject.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter) == null)
							mob.transform.GetChild(i).gameObject.renderer.material = FreezeRotationMaterial;
				}
				yield return new WaitForSeconds(1f);
				// The null check skips colliders that were destroyed during the wait.
				foreach(Collider mob in mobs) if (mob) (mob.gameObject.GetComponent(typeof(LifeControl)) as LifeControl).deathAnimationSpeedCoeff = 2;
				Destroy (slowmobbingInst);
				DestroyGO();
				yield break;
			}
		} 

		// The collider radius then becomes effectRadius, and the instance is parented to the
		// player one unit up so it follows the player.
		if (killNear) (slowmobbingInst.GetComponent(typeof(md)) as md).kill = true;
		(slowmobbingInst.GetComponent(typeof(SphereCollider)) as SphereCollider).radius = effectRadius;
		slowmobbingInst.transform.parent = player;
		slowmobbingInst.transform.position = player.position;
		Vector3 instPos = slowmobbingInst.transform.position;
		instPos.y += 1f;
		slowmobbingInst.transform.position = instPos;

		// Unlike BonusInv, this wait is not multiplied by Time.timeScale, so it runs in scaled
		// time.
		yield return new WaitForSeconds(OnTimeActivityTime);
		Destroy(slowmobbingInst);
		DestroyGO();
	}

	public virtual void  OnTriggerEnter ( Collider col )
	{
		if (col.gameObject.CompareTag("Player")) {
			Destroy(GetComponent(typeof(SphereCollider)) as SphereCollider);
			StartCoroutine(Pick());
		}
	}

	public virtual void  DestroyGO ()
	{
		if (!activePerkMode) Destroy(gameObject);
	}
}
