/*
 * Drives a tentacle tower. While attackMode is on, it checks every atackRate seconds for colliders
 * on moblayer within 5 units. If any are found, it plays the attack animation and enables the
 * attack points; if none are, it leaves attack mode. The attack points are switched off again once
 * the attack clip is no longer playing.
 */
using UnityEngine;

public class TowerTentakleScript : MonoBehaviour{
	public bool attackMode;
	public float atackRate;
	private float lastMobActivityCheck;
	public float attackAnimationSpeedCoefficient = 1;
	public GameObject[] attackPoints;
	public int attackDamage;
	private bool attackPointsSwichedOn;
	public LayerMask moblayer = 256;
	public Collider[] mobs;
	
	/// <summary>
	/// Damage is copied to each attack point on enable and zeroed on disable. The points start
	/// inactive until Attack turns them on.
	/// </summary>
	public void OnEnable(){
		for (int i=0; i<attackPoints.Length; i++){
			AttackPointScript aps = attackPoints[i].gameObject.GetComponent(typeof(AttackPointScript)) as AttackPointScript;
			if (aps)
				aps.attackDamage = attackDamage;
			attackPoints[i].gameObject.SetActiveRecursively(false);
		}
		
		animation.wrapMode = WrapMode.Loop;
		if (animation["idle"])
			animation["idle"].layer = -1;
		// Attack plays once, so IsPlaying turns false afterwards and Update can switch the points
		// off.
		animation["attack"].wrapMode = WrapMode.Once;
	}

	public void OnDisable(){
		for (int i=0; i<attackPoints.Length; i++){
			AttackPointScript aps = attackPoints[i].gameObject.GetComponent(typeof(AttackPointScript)) as AttackPointScript;
			if (aps)
				aps.attackDamage = 0;
		}
	}
	
	public void Update(){
		if (attackMode){
			animation.CrossFade("idle");
			if (Time.time > lastMobActivityCheck + atackRate){
				lastMobActivityCheck = Time.time;
				mobs = Physics.OverlapSphere(transform.position, 5, moblayer);
				if (mobs.Length>0)
					Attack();
				else
					attackMode = false;
			}
		}
		else
			animation.CrossFade("idle");
		
		if (attackPointsSwichedOn && !animation.IsPlaying("attack")){
			for (int i=0; i<attackPoints.Length; i++)
				attackPoints[i].gameObject.SetActiveRecursively(false);
			attackPointsSwichedOn = false;
		}
	}
	
	public void Attack(){
		if (animation["attack"])
			animation.CrossFade("attack");
		
		for (int i=0; i<attackPoints.Length; i++)
			attackPoints[i].gameObject.SetActiveRecursively(true);
		attackPointsSwichedOn = true;
	}
}
