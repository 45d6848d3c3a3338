/*
 * Handles a level exit point. On start it spawns an effect and a help arrow, then destroys towers
 * within 7 units. It then walks colliders within 1000 units on layer 0, waiting five frames before
 * each one, and gives every gravUp it finds infinite damage. When the player enters the trigger,
 * it saves progress toward the next scene and tells the pause screen the level ended. Each frame,
 * Update keeps the arrow at the player, turned toward the direction from this object to the
 * player.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GoToLevel : MonoBehaviour
{
	public int nextSceneIndex ;
	public int nextLevelGamestatesIndex ;

	public float colliderGrowingSpeed = .5f;
	public GameObject magia;
	public GameObject helpArrow;
	
	private GamePauseGUI pauseScr;
	private Transform player;
	private Transform helpArrowInst;
	
	public LayerMask towerLayer;
	
	private bool working;
	private bool alreadyTriggered;

	public virtual IEnumerator Start(){
		player = MainSettingsController.registry.player.transform;
		
		//magia
		GameObject.Instantiate(magia, transform.position, transform.rotation);
		helpArrowInst = ((GameObject)(GameObject.Instantiate(helpArrow, transform.position, transform.rotation))).transform;
		pauseScr = MainSettingsController.registry.pauseScr;
		working = true;
		
		var tws = Physics.OverlapSphere(transform.position,7,towerLayer);
		foreach(var tw in tws)
			((TowerLifeControl)(tw.gameObject.GetComponent(typeof(TowerLifeControl)))).ApplyDamage(Mathf.Infinity);
		
		// Mask value 1 selects only layer 0.
		var evn = Physics.OverlapSphere(transform.position,1000,1);
		foreach(var ev in evn){
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			// The waits above give the collider time to be destroyed, so it is checked before use.
			if(!ev)
				continue;
			if(ev.gameObject.GetComponent(typeof(gravUp)))
				((gravUp)(ev.gameObject.GetComponent(typeof(gravUp)))).StartCoroutine(((gravUp)(ev.gameObject.GetComponent(typeof(gravUp)))).ApplyDamage(Mathf.Infinity));
		}
	}

	/// <summary>
	/// Calls Save on the object named "Save" with true, the next scene index and the next
	/// gamestates index.
	/// </summary>
	public virtual void SaveNext(){
		((nz)(GameObject.Find("Save").GetComponent(typeof(nz)))).Save(true,nextSceneIndex,nextLevelGamestatesIndex);
	}

	public virtual void OnTriggerEnter (Collider col){
		// alreadyTriggered ensures the save and level end happen only once, even if the player
		// re-enters.
		if(col.gameObject.CompareTag("Player") && working && !alreadyTriggered){
			alreadyTriggered = true;
			SaveNext();
			pauseScr.LevelEnd(nextSceneIndex);
		}
	}

	public virtual void Update(){
		if(!working)
			return;
		if(!player){
			print("//////// !player ==  destroy this");
			// Cleanup happens only while the arrow exists; otherwise Update just returns each
			// frame.
			if(helpArrowInst){
				Destroy(helpArrowInst.gameObject);
				Destroy(gameObject);
			}
			return;
		}
		
		if(helpArrowInst){
			helpArrowInst.position = player.position;
			var smoothRot = Quaternion.LookRotation(player.position-transform.position, Vector3.up);
			// Slerp with deltaTime times 3 eases the arrow toward the target instead of snapping.
			helpArrowInst.rotation = Quaternion.Slerp(helpArrowInst.rotation, smoothRot, Time.deltaTime * 3);
		}
	}

	public virtual void Main(){
	}
}
