using UnityEngine;

[System.Serializable]
public class OneTargetOneShot : MonoBehaviour
{
	private WeaponScript weaponScr;

	private TowerAI towerAIScr;

	public bool shootingMode;

	public virtual void Start()
	{      
		towerAIScr = (TowerAI)gameObject.GetComponent(typeof(TowerAI));
		weaponScr = (WeaponScript)towerAIScr.weaponSlot.GetComponent(typeof(WeaponScript)); 
	}

	public virtual void OnGUI()
	{

	}

	public virtual void LateUpdate()
	{
		// Prints whether the weapon is not shooting (idle or stopping) every frame while the
		// component is active.
		print(weaponScr.shootingStatus < 0);
		if (towerAIScr.attackOn)
		{	
			if (weaponScr.shootingStatus >= 0) 
				shootingMode = true;


			// Fires once per volley: after the weapon has shot at least once and then reports
			// a status below 0 (stopping or idle), the tower picks a new target and stops shooting.
			if (shootingMode && weaponScr.shootingStatus < 0)
			{
				towerAIScr.SetTarget(towerAIScr.aimingType);
				weaponScr.StartCoroutine(weaponScr.setShootingStatus(false));

				shootingMode = false;
			}
		}
	}

}
