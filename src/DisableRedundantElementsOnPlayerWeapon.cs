/*
 * Converts the component set of a given object in place; each lookup is optional, so any component
 * that is absent is skipped.
 */
using UnityEngine;
//позволяет создать оружие из ульты - выключает Pickable, BonusBehaviourRotation, PlayerShootController и оставляет только AmmoScript для старой пули
[System.Serializable]
public class DisableRedundantElementsOnPlayerWeapon : MonoBehaviour
{
	 /// <summary>
	 /// Acts on the object that is passed in, not on this one, and looks up components only on that
	 /// object, not on its children; calling it twice gives the same result.
	 /// </summary>
	 public void disableRedundantElements (GameObject playerWeapon){
		Pickable pickable = playerWeapon.GetComponent(typeof(Pickable)) as Pickable;
		if(pickable
		   )pickable.enabled=false;
		BonusBehaviourRotation bonusBehaviourRotation = playerWeapon.GetComponent(typeof(BonusBehaviourRotation)) as BonusBehaviourRotation;
		if(bonusBehaviourRotation
		   )bonusBehaviourRotation.enabled=false;
		PlayerShootController playerShootController = playerWeapon.GetComponent(typeof(PlayerShootController)) as PlayerShootController;
		if(playerShootController
		   )playerShootController.enabled=false;
		AmmoScript ammoScript = playerWeapon.GetComponent(typeof(AmmoScript)) as AmmoScript;
		if(ammoScript
		   )ammoScript.enabled=true;
	}
}
