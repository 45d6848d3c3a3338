using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// The player's guns and ammo. Guns holds the gun objects by slot, the slot being the gun's
/// WeaponScript.Index: slot 0 is the bare-hands gun, 1 to 9 are the guns the number keys select,
/// and 20 is the weapon of the active perk. A slot without a gun holds the slot 0 object and is
/// false in GunsIndexExist. Ammo holds the reserve per ammo type (WeaponScript.AmmoType); the
/// rounds in a clip belong to the gun. The save pairs slot i with ammo type i.
/// </summary>
[Serializable]
public class InventoryScript : MonoBehaviour
{
	public int[] Ammo;

	public int[] MaxAmmo;

	[HideInInspector]
	public int[] MaxAmmoCount;

	[HideInInspector]
	public UnityScript.Lang.Array Guns;

	[HideInInspector]
	public UnityScript.Lang.Array GunsIndexExist;

	[HideInInspector]
	public Transform ActiveGun;

	[HideInInspector]
	public int ActiveGunIndex;

	[HideInInspector]
	public WeaponScript activeGunWeaponScript;

	[HideInInspector]
	public bool activeGunShootOnPerkButton;

	// The mouse wheel steps through the slots the number keys reach, 0 to 9. The perk weapon in
	// slot 20 is selected by the perk key only.
	private int wheelSlots = 10;

	public virtual void Awake()
	{
		// The limits in force start at the inspector's and only bonuses raise them. Every ammo
		// type has a reserve slot.
		MaxAmmoCount = (int[])MaxAmmo.Clone();
		if (Ammo == null || Ammo.Length < MaxAmmo.Length)
		{
			System.Array.Resize(ref Ammo, MaxAmmo.Length);
		}
		// The guns the player starts with are mounted on the gun place bone. There is a slot for
		// every ammo type, and more if a gun's index goes beyond them.
		Transform gunPlace = transform.Find("Bip01/GunPlace");
		int slots = MaxAmmo.Length;
		for (int i = 0; i < gunPlace.childCount; i++)
		{
			WeaponScript weaponScript = gunPlace.GetChild(i).GetComponent(typeof(WeaponScript)) as WeaponScript;
			if ((bool)weaponScript && weaponScript.Index >= slots)
			{
				slots = weaponScript.Index + 1;
			}
		}
		Guns = new UnityScript.Lang.Array();
		GunsIndexExist = new UnityScript.Lang.Array();
		for (int i = 0; i < slots; i++)
		{
			Guns.Push(null);
			GunsIndexExist.Push(false);
		}
		Transform startGun = null;
		int startIndex = 0;
		for (int i = 0; i < gunPlace.childCount; i++)
		{
			Transform gun = gunPlace.GetChild(i);
			WeaponScript weaponScript = gun.GetComponent(typeof(WeaponScript)) as WeaponScript;
			if ((bool)weaponScript && weaponScript.Index >= 0)
			{
				Guns[weaponScript.Index] = gun;
				GunsIndexExist[weaponScript.Index] = true;
				// The gun marked as default is the one in hand at the start; otherwise it is the
				// slot 0 gun.
				if (weaponScript.defaultGun)
				{
					startGun = gun;
					startIndex = weaponScript.Index;
				}
			}
		}
		for (int i = 1; i < Guns.length; i++)
		{
			if (Guns[i] == null)
			{
				Guns[i] = Guns[0];
			}
		}
		if (!startGun)
		{
			startGun = Guns[0] as Transform;
			startIndex = 0;
		}
		// Only the gun in hand is shown; the others wait hidden on the gun place.
		for (int i = 0; i < gunPlace.childCount; i++)
		{
			Transform gun = gunPlace.GetChild(i);
			if (gun != startGun && (bool)gun.GetComponent(typeof(WeaponScript)))
			{
				gun.gameObject.SetActiveRecursively(false);
			}
		}
		SetActiveGun(startIndex, startGun);
	}

	/// <summary>
	/// Makes the gun in slot index the one in hand, if the player has a gun there and it is not
	/// already in hand: the old gun is hidden, the new one shown, and the HUD shows the new gun.
	/// From the wheel, empty slots are stepped over in the wheel's direction. Returns whether the
	/// gun was switched.
	/// </summary>
	public virtual bool SwichGun(int index, SwichInputDevice but)
	{
		if (but == SwichInputDevice.wheel)
		{
			int step = (index < ActiveGunIndex) ? (-1) : 1;
			while (index >= 0 && index < wheelSlots && !HasGun(index))
			{
				index += step;
			}
			if (index >= wheelSlots)
			{
				return false;
			}
		}
		if (!HasGun(index))
		{
			return false;
		}
		Transform gun = Guns[index] as Transform;
		if (gun == ActiveGun)
		{
			return false;
		}
		if ((bool)ActiveGun)
		{
			ActiveGun.gameObject.SetActiveRecursively(false);
		}
		gun.gameObject.SetActiveRecursively(true);
		SetActiveGun(index, gun);
		GameObject gui = GameObject.Find("GUI");
		if ((bool)gui)
		{
			GUIScript guiScript = gui.GetComponent(typeof(GUIScript)) as GUIScript;
			if ((bool)guiScript)
			{
				guiScript.ResetGun();
			}
		}
		return true;
	}

	private bool HasGun(int index)
	{
		return index >= 0 && index < Guns.length && RuntimeServices.ToBool(GunsIndexExist[index]) && (bool)(Guns[index] as Transform);
	}

	private void SetActiveGun(int index, Transform gun)
	{
		ActiveGun = gun;
		ActiveGunIndex = index;
		activeGunWeaponScript = ((bool)gun) ? (gun.GetComponent(typeof(WeaponScript)) as WeaponScript) : null;
		activeGunShootOnPerkButton = (bool)activeGunWeaponScript && activeGunWeaponScript.shootOnPerkButton;
	}
}
