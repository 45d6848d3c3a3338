/*
 * Divides the sibling WeaponScript's rate by the time scale on Awake, and resets it to normalRate
 * when disabled or destroyed.
 */
using UnityEngine;

[System.Serializable]
public class ShootingSpeedIncrease : MonoBehaviour {
	private WeaponScript weaponScr;

	public ShootingSpeedIncrease() 
	{
	}

	public void Awake()
	{
		weaponScr = (WeaponScript)gameObject.GetComponent(typeof(WeaponScript));
		if(weaponScr) 
			weaponScr.rate = weaponScr.rate / Time.timeScale;
	}

	public void OnDisable () 
	{
		if(weaponScr) 
			weaponScr.rate = weaponScr.normalRate;
		Destroy (this);
	}
	
	public void OnDestroy () 
	{
		if(weaponScr) 
			weaponScr.rate = weaponScr.normalRate;
		Destroy (this);
	}
}
