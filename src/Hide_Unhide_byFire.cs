/*
 * Hides this object's renderer in a frame where the linked weapon fired with bullets left in the
 * clip, provided one reload interval has passed since the last hide, and shows it again after part
 * of that interval.
 */
using UnityEngine;

[System.Serializable]
public class Hide_Unhide_byFire : MonoBehaviour
{
	public WeaponScript weapon;
	public float reloadTime;
	float lastShot;	
	bool flag1 = true;

	void Awake () {
        gameObject.renderer.enabled = true;
		reloadTime = 1/weapon.rate;
	}
	
	void Update () {
		if(weapon.se_LastAttackFrame==Time.frameCount && weapon.bulletsInClip>0){
			if((gameObject.renderer.enabled==flag1) && Time.time>reloadTime+lastShot){
				print("hide");
				gameObject.renderer.enabled=false;			
				lastShot=Time.time;
			}else if((Time.time>reloadTime-reloadTime/3+lastShot)){
				gameObject.renderer.enabled=true;
			}			
		}else if((gameObject.renderer.enabled==false) && Time.time>reloadTime+lastShot){
			gameObject.renderer.enabled=true;
		}
	}
}
