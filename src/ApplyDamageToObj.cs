using UnityEngine;

/// <summary>
/// A plain damageable object (a crate, a barrier): ammo, explosions and fire take its hit points
/// down, and at zero it is destroyed, leaving deathEffect in its place if one is set.
/// </summary>
[System.Serializable]
public class ApplyDamageToObj : MonoBehaviour
{
	public float hitPoints = 100;
	public GameObject deathEffect;
	private bool dead;

	public virtual void ApplyDamage(float damage)
	{
		if (dead)
			return;
		hitPoints -= damage;
		if (hitPoints <= 0)
		{
			hitPoints = 0;
			dead = true;
			if (deathEffect)
				Instantiate(deathEffect, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}
