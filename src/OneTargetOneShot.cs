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
		// Prints noShoot every frame while the component is active.
		print(weaponScr.noShoot);
		if (towerAIScr.attackOn)
		{	
			if (!weaponScr.noShoot) 
				shootingMode = true;


			// Fires once per volley: after the weapon has shot at least once and then reports
			// noShoot, the tower picks a new target and stops shooting.
			if (shootingMode && weaponScr.noShoot)
			{
				towerAIScr.SetTarget(towerAIScr.aimingType);
				weaponScr.setShootingStatus(false);

				shootingMode = false;
			}
		}
	}

}
