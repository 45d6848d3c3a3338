/*
 * Damage zone that hits whatever enters or stays in its trigger, at most rate times per second,
 * and destroys itself after lifeTime seconds. Burn applies the time gate and the invulnerable
 * list; ApplyDamage then looks up each name in damagableComps on the target and calls that
 * component's damage method.
 */
using System;
using UnityEngine;

[Serializable]
public class attackBurn : MonoBehaviour
{
	public bool isPlayer = false;
	public float damage = 100f;
	public float rate = 2f;
	public ObjectId[] invulnerableObjects;
	float timePassed = 0f;
	public float lifeTime = 5f;
	/// <summary>
	/// Earliest time of the next hit; one shared gate for every collider touching the trigger.
	/// </summary>
	float lastAttackTime = -1f;
	string[] damagableComps = new string[] { "LifeControl", "PlayerScript", "gravUp", "TowerLifeControl", "ApplyDamageToObj" };

	public virtual void Start()
	{
		// Damage for player-owned burns is scaled once, at start.
		if (isPlayer) damage *= MainSettingsController.registry.playerScript.gunDamageCoef;
	}

	public virtual void Burn(GameObject @object)
	{
		// With rate 2, a hit at t = 3.0 sets the gate to 3.5, and hits on any object before then
		// are dropped.
		if (!(lastAttackTime >= Time.time))
		{
			lastAttackTime = Time.time + 1f / rate;
			var attack = true;
			// A target is spared only when both its tag and layer match one entry.
			if (invulnerableObjects.Length != 0)
			{
				foreach (var invulObj in invulnerableObjects)
					if (@object.transform.tag == invulObj.tag && @object.layer == invulObj.layer)
					{
						attack = false;
						break;
					}
			}
			if (attack) ApplyDamage(@object, damage);
		}
	}

	public virtual void OnTriggerEnter(Collider collider)
	{
		Burn(collider.gameObject);
	}

	public virtual void OnTriggerStay(Collider collider)
	{
		Burn(collider.gameObject);
	}

	public virtual void Update()
	{
		// Destruction happens on the first frame after timePassed exceeds lifeTime.
		if (timePassed > lifeTime)
		{
			UnityEngine.Object.Destroy(gameObject);
		} else {
			timePassed += Time.deltaTime;
		}
	}

	private void ApplyDamage(GameObject objectToApplyDamage, float damage)
	{
		foreach (string damagableComponent in damagableComps)
		{
			// Components are found by name; a target with several listed components takes the
			// damage from each.
			Component script = objectToApplyDamage.GetComponent(damagableComponent);
			if (script)
			{
				string type = script.GetType().ToString();
				if ((type == "LifeControl"))
				{
					((LifeControl)(script)).ApplyDamage(damage);
				}
				else if ((type == "PlayerScript"))
				{
					((PlayerScript)(script)).ApplyDamage(damage);
				}
				else if ((type == "gravUp"))
				{
					((gravUp)(script)).StartCoroutine(((gravUp)(script)).ApplyDamage(damage));
				}
				else if ((type == "TowerLifeControl"))
				{
					((TowerLifeControl)(script)).ApplyDamage(damage);
				}
				else if ((type == "ApplyDamageToObj"))
				{
					((ApplyDamageToObj)(script)).ApplyDamage(damage);
				}
			}
		}
	}
}
