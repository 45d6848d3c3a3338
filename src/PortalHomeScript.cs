/*
 * Runs the home portal slot. On enable it hides the portal entrance and detaches the slot, and
 * later than two seconds into a level it also destroys other towers inside the slot's sphere.
 * OpenPortal, received by broadcast, removes that sphere collider and shows the entrance. Update
 * regenerates the slot's hit points after they stay unchanged for stillTimeToRegen seconds.
 * Disabling the component opens the player's death menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections;

[System.Serializable]
public class PortalHomeScript : MonoBehaviour
{
	public GameObject potalHomeSLot;
	
	public bool startSceneState;

	public GameObject liftGO;


	public GameObject portalEnterGO;

	public float lifeRegenSpeed;

	private TowerLifeControl tlc;

	public float stillTimeToRegen;

	private float lastHitTime;

	private bool regen;

	private float lastRegenedHP;

	private float lastHP;

	public LayerMask towerLayer;

	public virtual void OnEnable()
	{
		portalEnterGO.SetActiveRecursively( false ); 
		potalHomeSLot.transform.parent = null;

		if (animation["Take 001"]) animation["Take 001"].speed = 0.5f;

		tlc = (TowerLifeControl)potalHomeSLot.GetComponent(typeof(TowerLifeControl));
		lastHitTime = Time.time;

		lastHP = tlc.hitPoints;

		if (Time.timeSinceLevelLoad > 2) StartCoroutine(KillTowersInHome());
	}
	
	public virtual void OnDisable()
	{
		Transform player = GameObject.FindWithTag("Player").transform;

		PlayerScript ps = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));
		
		ps.StartCoroutine(ps.DeathMenu(false));
	}


	public virtual void OpenPortal()
	{
		Destroy(potalHomeSLot.GetComponent(typeof(SphereCollider)));
		portalEnterGO.SetActiveRecursively( true);
	}



	public virtual void Update()
	{	


		if (tlc.hitPoints <= tlc.maxHP)
		{
			if (regen) 
			{
				// Hit points below the last healed value mean the slot was hit, so regeneration
				// stops and the wait restarts.
				if (tlc.hitPoints < lastRegenedHP)
				{
					regen = false;
					lastHitTime = Time.time;
				}
				// Negative damage heals at maxHP/lifeRegenSpeed per second, so an empty bar
				// refills in lifeRegenSpeed seconds, e.g. 10 seconds when lifeRegenSpeed is 10.
				tlc.ApplyDamage(-tlc.maxHP / lifeRegenSpeed * Time.deltaTime);
				
				lastRegenedHP = tlc.hitPoints;
				if (lastRegenedHP >= tlc.maxHP)
					regen = false;	
			}
			else
			{
				if ((tlc.hitPoints == lastHP) && (Time.time >= lastHitTime + stillTimeToRegen)) 
				{
					regen = true;
					// Zero keeps the hit check from firing on the first regenerating frame.
					lastRegenedHP = 0;
				}
				lastHP = tlc.hitPoints;
			}
		}
	}
	
	public virtual IEnumerator KillTowersInHome()
	{
		yield return null;
		yield return null;
		yield return null;

		// The three-frame wait comes before the collider radius is read.
		float searchRadius = ((SphereCollider)potalHomeSLot.GetComponent(typeof(SphereCollider))).radius;
		
		Collider[] tws = Physics.OverlapSphere( potalHomeSLot.transform.position,searchRadius, towerLayer);
		
		for (int i = 0; i < tws.Length; i++) 
			if (tws[i].gameObject != potalHomeSLot)
				((TowerLifeControl)tws[i].gameObject.GetComponent(typeof(TowerLifeControl))).ApplyDamage(float.PositiveInfinity);
		yield break;
	}

	public virtual void Main()
	{
		lifeRegenSpeed = 10;
	}
}
