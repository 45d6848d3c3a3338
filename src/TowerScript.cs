/*
 * Holds a placeable tower's store and help data, and on Start builds a child trigger box on layer
 * 15 sized from towerTall and the sphere radius. SetTowerEditor later shows or hides that box.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent (typeof(SphereCollider))] 
public class TowerScript : MonoBehaviour {
	public int scoreCost;
	public int storeScoreCost;
	public Texture2D icon;
	public Texture2D iconForBigStore;
	public GameObject[] Parts;
	public bool turnOffAttackScripts;
	public float weight;
	public AudioClip placingTowerSound;
	public string helpText;
	public int indexInLang;
	public GameObject boundingBox;
	public float towerTall=5;
	
	/// <summary>
	/// A negative indexInLang makes localizeTower leave helpText unchanged.
	/// </summary>
	public TowerScript(){
		indexInLang=-1;
	}
	
	public void  localizeTower (){
		if (indexInLang >= 0) {
			// Finds the settings object by its hierarchy path to reach its localization pack.
			GameObject isSaved = GameObject.Find ("Technical/MainSettingsController");
			MainSettingsController msc = (isSaved.GetComponent (typeof(MainSettingsController))) as MainSettingsController;
			Localization langPack = msc.localization;
			helpText = langPack.GetLangString (indexInLang);
		}
	}
	
	public void  Start (){
		var towerPosition = gameObject.transform.position;
		boundingBox = new GameObject("boundingBox");
		boundingBox.layer = 15;
		boundingBox.AddComponent(typeof(BoxCollider));
		var bc = (BoxCollider) boundingBox.GetComponent(typeof(BoxCollider));
		bc.isTrigger=true;
		boundingBox.transform.parent=gameObject.transform;
		boundingBox.transform.localPosition = Vector3.zero;
		Vector3 center = bc.center;
		// Centering at half the height makes the box rise from the tower's base: towerTall 5 gives
		// center y 2.5, spanning local y 0 to 5.
		center.y = towerTall / 2;
		bc.center = center;
		Vector3 size = bc.size;
		size.y = towerTall;
		bc.size = size;
		size = bc.size;
		// Width scales the box's current x size by the sphere's diameter, so a size of 1 with
		// radius 3 gives 6.
		size.x = ( bc.size.x * (((SphereCollider)gameObject.GetComponent(typeof(SphereCollider))).radius*2));
		bc.size = size;
		size = bc.size;
		size.z = ( bc.size.z * (((SphereCollider)gameObject.GetComponent(typeof(SphereCollider))).radius*2));
		bc.size = size;
		
		// The box starts hidden when the store is disabled or when this is the store's active
		// tower.
		if (!MainSettingsController.registry.towerStore.storeEnabled || MainSettingsController.registry.towerStore.ActiveTower.gameObject == gameObject)
			boundingBox.SetActiveRecursively(false);
	}
	
	public void  SetTowerEditor ( bool state  ){
		if (boundingBox)
		boundingBox.SetActiveRecursively(state);
	}
	
	public void  Main (){
	}
}
