/*
 * Slows mobs tagged "clown1" that touch this object through a trigger or a collision; with kill
 * set it also sends them 100000 damage. Nothing happens when permanent is set. SlowMob scales the
 * mob's speeds and timings by timeShift, then restores the saved values after TimeToTurnNormal
 * seconds. LifeControl.slowMode marks a mob that is already slowed, so overlapping hits do not
 * stack.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MobSlower : MonoBehaviour
{
	public float TimeToTurnNormal;
	public float timeShift;
	public bool kill;
	public bool permanent;

	public MobSlower () 
	{
		TimeToTurnNormal = 10;
		timeShift = 0.3f;
	}

	public virtual void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("clown1")&&!permanent) {
			StartCoroutine(SlowMob(col.gameObject,timeShift,TimeToTurnNormal));
			if(kill)
				col.gameObject.SendMessage("ApplyDamage", 100000, SendMessageOptions.DontRequireReceiver);

		}
	}

	public virtual void OnCollisionEnter (Collision col) {
		if (col.collider.CompareTag ("clown1")&&!permanent) {
			StartCoroutine(SlowMob(col.gameObject,timeShift,TimeToTurnNormal));
			if(kill)
				col.gameObject.SendMessage("ApplyDamage", 100000, SendMessageOptions.DontRequireReceiver);

		}
	}

	public virtual IEnumerator SlowMob (GameObject mob, float timeDevider, float timeToTurnNormal) {
		// Objects whose name contains "(boss)" are never slowed.
		if (mob.gameObject.name.IndexOf("(boss)") >= 0)
			yield break;
		MobScript mobScr = (MobScript) mob.GetComponent(typeof(MobScript));
		LifeControl mobLifeScr = (LifeControl) mob.GetComponent(typeof(LifeControl));
		if (!mobLifeScr.slowMode) {
			mobLifeScr.slowMode = true;
			float mobSpeed = mobScr.movingSpeed;
			float mobAttackPause = mobScr.attackPause;
			float mobFarAttackPause = mobScr.farAttackPause;
			float mobRestTime = mobLifeScr.restTime;
			if (mobScr) {
				// With the default timeShift of 0.3, a run speed of 5 becomes 1.5, a far attack
				// pause of 1 becomes about 3.3, and a close attack pause of 1 is passed as about
				// 13.3.
				mobScr.SetCloseAttackSpeed(mobAttackPause / timeDevider * 4);
				mobScr.SetRunSpeed(mobSpeed * timeDevider);
				mobScr.SetFarAttackSpeed(mobFarAttackPause / timeDevider);
			}

			// restTime is divided by timeShift and capped at 7, so 2 becomes about 6.7 and 3
			// becomes 7.
			mobLifeScr.restTime = Mathf.Clamp(mobLifeScr.restTime/timeDevider, 0, 15);
			mobLifeScr.deathAnimationSpeedCoeff = Mathf.Clamp(mobLifeScr.deathAnimationSpeedCoeff*timeDevider, 0, 15);
			mobLifeScr.restTime = Mathf.Clamp(mobLifeScr.restTime, 0, 7);
			if (mob.animation["death"])
				mob.animation["death"].speed = mobLifeScr.deathAnimationSpeedCoeff;
			// With 0, the slowdown lasts for the rest of the mob's life and slowMode stays true.
			if (timeToTurnNormal == 0)
				yield break;

			yield return new WaitForSeconds(timeToTurnNormal);
			// The mob may have been destroyed during the wait.
			if (mob) {
				if (mobScr) {
					mobScr.SetCloseAttackSpeed(mobAttackPause);
					mobScr.SetRunSpeed(mobSpeed);
					mobScr.SetFarAttackSpeed(mobFarAttackPause);
				}

				if (mobLifeScr) {
					mobLifeScr.slowMode = false;
					mobLifeScr.deathAnimationSpeedCoeff = mobLifeScr.deathAnimationSpeedCoeff/timeDevider;
					// restTime is reset to the value saved before the clamps.
					mobLifeScr.restTime = mobRestTime;
					if (mob.animation["death"])
						mob.animation["death"].speed = mobLifeScr.deathAnimationSpeedCoeff;
				}
			}
		}
	}
}
