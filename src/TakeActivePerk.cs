/*
 * Applies a perk to the player when AddPerkToPlayer is called, copying this object's settings onto
 * PlayerScript and then destroying this object. For a chainsaw perk it first waits three frames,
 * then creates the weapon far away at z -300. The player picks the weapon up unless inventory slot
 * 20 already holds a gun with the same name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TakeActivePerk : MonoBehaviour
{
	public bool twiceSummonAblePerk;
	public GameObject Perk;
	public GameObject Weapon;
	public float addingValue;
	public bool ChainsawPerk;
	public float subPerkBarValPerSummonPerk;

	public virtual IEnumerator AddPerkToPlayer () {
		GameObject player = GameObject.FindWithTag("Player");
		PlayerScript playerScr = (PlayerScript) player.GetComponent(typeof(PlayerScript));
		playerScr.twiceSummonAblePerk = twiceSummonAblePerk;
		if (ChainsawPerk) {
			yield return null;
			yield return null;
			yield return null;
			GameObject WeaponGO = (GameObject) Instantiate(Weapon, new Vector3(0,0,-300), transform.rotation);
			InventoryScript inv = (InventoryScript) player.GetComponent(typeof(InventoryScript));
			int activeGunInd = inv.ActiveGunIndex;
			// Instantiate gives the copy a "(Clone)" suffix, so slot 20's name is compared against
			// that name.
			if (inv.Guns.length > 20 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(inv.Guns[20], "name"), WeaponGO.transform.name)) {
				Destroy(WeaponGO);
			} else {
				((Pickable) WeaponGO.GetComponent(typeof(Pickable))).StartCoroutine(((Pickable) WeaponGO.GetComponent(typeof(Pickable))).Pick());
				yield return null;
				// After one frame, the player is switched back to the gun index that was active
				// before the weapon was created.
				inv.SwichGun(activeGunInd, SwichInputDevice.script);
			}
			playerScr.activePerkWithWeapon = true;
			if (Perk)
				playerScr.ActivePerk = Perk;
			else
				playerScr.ActivePerk = null;
		} else {
			playerScr.ActivePerk = Perk;
			playerScr.activePerkWithWeapon = false;
		}
		playerScr.subPerkBarValPerSummonPerk = subPerkBarValPerSummonPerk;
		playerScr.perkAdd = addingValue;
		Destroy(this.gameObject);
	}
}
