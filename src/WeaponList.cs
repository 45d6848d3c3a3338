/*
 * Groups several gun GameObjects with a single ammo GameObject as serializable data.
 */
using UnityEngine;

[System.Serializable]
public class WeaponList {
	public GameObject[] gunGO;
	public GameObject ammoGO;
}
