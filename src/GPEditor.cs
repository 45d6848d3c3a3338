/*
 * Lets an in-scene tool scale gameplay numbers on prefabs or objects by a single coefficient.
 * Unless editType is Nothing, Start freezes time after a few frames. OnGUI then shows a
 * full-screen prompt, and "Yes" runs ApplyEdit before time resumes. ApplyEdit uses editType to
 * pick which stat to change on the mobs, towers or guns array entries from `from` to `to`. Each
 * value is multiplied by coeff, or divided when devide is set, and every gun-damage path goes
 * through ChangeGunDamage.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public partial class GPEditor : MonoBehaviour
{
	public GameObject[] mobs;
	public GameObject[] towers;
	public GameObject[] guns;
	public int from;
	public int to;
	public LayerMask allLayers;
	public GameObject[] allObjectsWithMeshcollider;
	public GPEditType editType;
	public float coeff = 1;
	public bool devide;
	private bool showLoadWindow = true;

	/// <summary>
	/// Destroy takes effect at the end of the frame and also stops this coroutine, so the freeze
	/// below happens only for other edit types, three frames after start.
	/// </summary>
	public virtual IEnumerator Start()
	{
		if(editType == GPEditType.Nothing)
			Destroy(this);
		yield return null;
		yield return null;
		yield return null;
		Time.timeScale = 0;
	}

	/// <summary>
	/// Finds one AmmoScript for the gun and scales its damage, and separately scales a
	/// TowerTentakleScript's attackDamage, using the same coeff and devide rule as Scaled.
	/// </summary>
	public virtual void ChangeGunDamage(GameObject gun){
		AmmoScript ammo = null;
		ammo = null;
		// Sources are checked in order (ammoInit child, the gun itself, the WeaponScript's
		// AmmoShape), and a later match overwrites an earlier one.
		if(gun.transform.Find("ammoInit") && gun.transform.Find("ammoInit").GetComponent(typeof(AmmoScript))){
			print("ammoInit "+gun.name);
			ammo = (AmmoScript)gun.transform.Find("ammoInit").GetComponent(typeof(AmmoScript));
		}
		if(gun.GetComponent(typeof(AmmoScript))){
			print("na pushke "+gun.name);
			ammo = (AmmoScript)gun.GetComponent(typeof(AmmoScript));
		}
		if(gun.GetComponent(typeof(WeaponScript)) && ((WeaponScript)gun.GetComponent(typeof(WeaponScript))).AmmoShape){
			ammo = (AmmoScript)((WeaponScript)gun.GetComponent(typeof(WeaponScript))).AmmoShape.GetComponent(typeof(AmmoScript));
			print("shape "+gun.name);
		}
		var shachlo = (TowerTentakleScript)gun.GetComponent(typeof(TowerTentakleScript));
		if(shachlo)
			print("on shachlo");
		if(devide){
			if(ammo){
				ammo.attackParameters.damage = ammo.attackParameters.damage/coeff;
			}
			if(shachlo)
				shachlo.attackDamage = (int)(shachlo.attackDamage/coeff);
		}else{
			if(ammo){
				ammo.attackParameters.damage = ammo.attackParameters.damage*coeff;
			}
			if(shachlo)
				shachlo.attackDamage = (int)(shachlo.attackDamage*coeff);
		}
		ammo = null;
	}

	/// <summary>
	/// Multiplies or divides a value by coeff, as devide says, the way ChangeGunDamage does.
	/// </summary>
	private float Scaled(float value){
		// With coeff 2, a value of 10 becomes 5 when devide is set and 20 otherwise.
		if(devide)
			return value/coeff;
		return value*coeff;
	}

	/// <summary>
	/// Applies editType to the mobs, towers or guns with indices from `from` to `to` inclusive
	/// (the range is cut at the array's end). FindAllMeshColliders instead collects every object
	/// with a MeshCollider in allLayers into allObjectsWithMeshcollider.
	/// </summary>
	public virtual void ApplyEdit(){
		switch(editType){
			case GPEditType.FindAllMeshColliders:
				// FindObjectsOfTypeAll also returns inactive objects and assets, not only active
				// scene objects.
				var found = new UnityScript.Lang.Array();
				foreach(GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
					if(go.GetComponent("MeshCollider") && (allLayers.value & (1 << go.layer)) != 0)
						found.Add(go);
				allObjectsWithMeshcollider = found.ToBuiltin(typeof(GameObject)) as GameObject[];
				break;
			case GPEditType.MobsSpeedEdit:
				// If from is greater than to, nothing runs, and `to` past the end is clipped. Each
				// entry in range must carry a MobScript, or the access fails.
				for(int i = from; i <= to && i < mobs.Length; i++){
					MobScript ms = (MobScript)mobs[i].GetComponent(typeof(MobScript));
					ms.movingSpeed = Scaled(ms.movingSpeed);
				}
				break;
			case GPEditType.MobsDamageEdit:
				for(int i = from; i <= to && i < mobs.Length; i++){
					MobScript ms = (MobScript)mobs[i].GetComponent(typeof(MobScript));
					ms.attackDamage = Scaled(ms.attackDamage);
				}
				break;
			case GPEditType.MobsGunsDamageEdit:
				// Every gun listed on every mob in range is passed to ChangeGunDamage.
				for(int i = from; i <= to && i < mobs.Length; i++)
					foreach(WeaponScript gun in ((MobScript)mobs[i].GetComponent(typeof(MobScript))).Guns)
						ChangeGunDamage(gun.gameObject);
				break;
			case GPEditType.MobsHPEdit:
				for(int i = from; i <= to && i < mobs.Length; i++){
					LifeControl life = (LifeControl)mobs[i].GetComponent(typeof(LifeControl));
					life.hitPoints = Scaled(life.hitPoints);
				}
				break;
			case GPEditType.TowersHPEdit:
				for(int i = from; i <= to && i < towers.Length; i++){
					TowerLifeControl towerLife = (TowerLifeControl)towers[i].GetComponent(typeof(TowerLifeControl));
					towerLife.hitPoints = Scaled(towerLife.hitPoints);
					// Both values are scaled, so a tower's current-to-max ratio is kept.
					towerLife.maxHP = Scaled(towerLife.maxHP);
				}
				break;
			case GPEditType.TowersDamageEdit:
				// A tower's damage is that of the gun in its weapon slot.
				for(int i = from; i <= to && i < towers.Length; i++){
					TowerAI towerAI = (TowerAI)towers[i].GetComponent(typeof(TowerAI));
					// Towers without a TowerAI or an assigned weapon slot are skipped.
					if(towerAI && towerAI.weaponSlot)
						ChangeGunDamage(towerAI.weaponSlot);
				}
				break;
			case GPEditType.GunsDamageEdit:
				for(int i = from; i <= to && i < guns.Length; i++)
					ChangeGunDamage(guns[i]);
				break;
		}
	}

	public virtual void OnGUI(){
		if (showLoadWindow) {
			GUI.enabled = true;
			GUI.Box(new Rect(0,0,Screen.width, Screen.height), string.Empty);
			// The window's top-left corner sits at the screen centre, so the window lies in the
			// lower-right quarter.
			GUI.Window(0,new  Rect(Screen.width/2, Screen.height/2, 400, 200), DoMyWindow, "Apply Edit Gameplay Params?");
		}
	}

	/// <summary>
	/// Both buttons hide the prompt and restore timeScale to 1. Because showLoadWindow is then
	/// false, ApplyEdit runs at most once per component.
	/// </summary>
	public virtual void DoMyWindow(int windowID) {
		if (GUI.Button(new Rect(100, 20, 100, 30), "No")) {
			showLoadWindow=false;
			Time.timeScale = 1;
		}
		if (GUI.Button(new Rect(0, 20, 100, 30), "Yes")) {
			showLoadWindow=false;
			Time.timeScale = 1;
			ApplyEdit();
		}
	}

	public virtual void Main(){
	}
}
