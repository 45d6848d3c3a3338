/*
 * Turns on the linked tentacle tower's attack mode when a clown1-tagged collider enters this
 * trigger. The tower's script is looked up once in Start.
 */
using UnityEngine;

public class TowerTentscleMobListener : MonoBehaviour{
	public GameObject TentacleSlot;
	private object TentacleSlotScr;

	public void Start(){
		TentacleSlotScr = TentacleSlot.GetComponent(typeof(TowerTentakleScript));
	}
	
	public void OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag("clown1"))
			((TowerTentakleScript)TentacleSlotScr).attackMode = true;
	}
}
