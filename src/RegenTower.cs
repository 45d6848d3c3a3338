/*
 * Heals the player by regenHPPerStep every rate seconds while the player is inside this tower's
 * sphere trigger. The player's regenByTower flag lets one tower heal at a time: a tower claims the
 * flag on entry or while the player stays inside, and releases it on exit. After Awake, the
 * trigger radius grows by one each frame until it reaches 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections;

[System.Serializable]
public class RegenTower : MonoBehaviour
{
	public bool On;

	public float rate;

	public int regenHPPerStep;
	
	private float lastRegenTime;

	private PlayerScript playerScript;

	private object regening;


	public bool thisTowerRegensPlayer;

	private SphereCollider sc;

	public virtual void Awake()
	{
		sc = (SphereCollider) GetComponent(typeof(SphereCollider));


		GameObject player = GameObject.FindWithTag("Player");
		playerScript = (PlayerScript) player.GetComponent(typeof(PlayerScript));


		SphereCollider trigger = ((SphereCollider)GetComponent(typeof(SphereCollider)));
		float dist = (transform.position - player.transform.position).sqrMagnitude;
		// Squared distance is compared with the starting radius minus one; with radius 3, the
		// tower turns on below 2.
		if (dist < trigger.radius - 1)
		{
			On = true;
		}

		StartCoroutine(GrowTriggerRadius());
	}

	public virtual void Update()
	{
		if (On)
		{
			if (thisTowerRegensPlayer)
			{
				if (Time.time >= lastRegenTime + rate)
				{
					lastRegenTime = Time.time;
					playerScript.AddHP(regenHPPerStep);
				}
			}
		}
	}


	public virtual void OnTriggerStay(Collider col)
	{
		// When another tower's exit frees the flag, a tower still containing the player takes
		// over.
		if (On && !thisTowerRegensPlayer && !playerScript.regenByTower)
		{
			On = true;
			thisTowerRegensPlayer = true;
			playerScript.regenByTower = true;
		}
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			On = true;
			if (!playerScript.regenByTower) 
			{
				thisTowerRegensPlayer = true;
				playerScript.regenByTower = true;
			}			
		}
	}

	public virtual void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			On = false;
			if (thisTowerRegensPlayer)
			{
				playerScript.regenByTower = false;
				thisTowerRegensPlayer = false;
			}

		}
	}


	public virtual IEnumerator GrowTriggerRadius()
	{
		while(true)
		{
			sc.radius = sc.radius + 1;
			yield return null;
			// The check runs after the yield, so a radius of 3 reaches 10 over 7 frames.
			if ( sc.radius >= 10 ) break;
		}
	}
}
