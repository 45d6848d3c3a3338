/*
 * Checks whether a tower preview can be placed. While a trigger collider tagged Environment,
 * Player, clown1 or Tower overlaps it, every textured part is painted with LockMaterial and lock
 * is set. Awake saves each part's original material in xx so that Unlock can restore it. Unlock
 * does nothing until lockPause seconds have passed since the last Lock, so a contact refreshed
 * every physics step keeps the lock.
 */
using UnityEngine;
using UnityScript.Lang;

public class PlaceTowerChecker : MonoBehaviour{
	public bool @lock;
	public Material LockMaterial;
	private string[] collisionTags;
	Array colTagsArray = new Array();
	public GameObject[] texturedParts;
	public Material[] x;
	public Array xx = new Array();
	
	public float lockPause = 0.05f;
	public float lastLockTime;
	
	public bool nonCollide;
	public GameObject activeGO;
	public object forceUnlock;
	
	public void Awake(){
		colTagsArray[0] = "Environment";
		colTagsArray[1] = "Player";
		colTagsArray[2] = "clown1";
		colTagsArray[3] = "Tower";
		collisionTags = (string[])colTagsArray.ToBuiltin(typeof(string));
		
		// Index i in xx matches texturedParts[i], which Unlock relies on when restoring materials.
		for (int i=0; i<texturedParts.Length; i++){
			xx[i] = texturedParts[i].renderer.material;
		}
		x = (Material[])xx.ToBuiltin(typeof(Material));
	}

	
	
	
	public void ChangeMaterialToLocked(){
		foreach (GameObject texturedPart in texturedParts){
			texturedPart.renderer.material = LockMaterial;
		}
	}
	
	public void OnTriggerEnter(Collider col){
		if (CheckLock(col)){
			ChangeMaterialToLocked();
		}
		activeGO = col.gameObject;
	}
	
	public void OnTriggerStay(Collider col){
			if (CheckLock(col)){
				ChangeMaterialToLocked();
			}
	}
	
	public void OnTriggerExit(){
		Unlock();
		nonCollide = true;
	}
	
	/// <summary>
	/// Locks as a side effect on the first matching tag, so callers only have to repaint.
	/// </summary>
	public bool CheckLock(Collider col){
		foreach (string tag in collisionTags)
		{
			if (col.gameObject.CompareTag(tag)){
				Lock();
				return true;
			}
		}
		return false;
	}
	
	public void Lock(){
		if (!@lock){
			@lock = true;
		}
		lastLockTime = Time.time;
		nonCollide = false;
	}
	
	public void Unlock(){
		if (Time.time >= lastLockTime + lockPause)
			if (@lock){
				for (int i=0; i<texturedParts.Length; i++){
					texturedParts[i].renderer.material = (Material)xx[i];
				}
				@lock = false;
			}
	}
	
	/// <summary>
	/// While locked, unlocks if the last entered object has none of the blocking tags, or if a
	/// trigger exit happened after the last Lock. Both paths still wait out lockPause.
	/// </summary>
	public void Update(){
		if (@lock){
			forceUnlock = false;
			foreach (string tag in collisionTags)
			{
				if (activeGO != null && activeGO.CompareTag(tag)){
					forceUnlock = true;
					break;
				}
			}
			
			if (!(bool)forceUnlock)
				Unlock();
			if (nonCollide)
				Unlock();
		}
	}
}
