using UnityEngine;

[System.Serializable]
public class switchTrigger : MonoBehaviour//переключает collider обязательно в том GameObject, где лежит коллайдер в параметре 
{
	public Collider triggerToControl;
	Collider trigger;
	public ObjectId[] objectsMoveThrough; //те объекты, на которые триггер не будет реагировать такие, как отдельногастоящая пуля стрелка
	public AmmoScript ammoScript;
	/// <summary>
	/// Any entering collider sets the trigger flag, so the latest one decides whether
	/// triggerToControl passes objects through.
	/// </summary>
	public void OnTriggerEnter (Collider collider){
		if(ammoScript.enabled){ //обязательно!
			
			bool flIgnored=false;
			if(objectsMoveThrough!=null){
				foreach(var objTT in objectsMoveThrough){
					if(collider.tag==objTT.tag && collider.gameObject.layer==objTT.layer) {
						flIgnored=true;
						break;
					}
				}
			}
			// Listed objects turn the collider into a trigger so they pass through; any other
			// object makes it solid again.
			if(triggerToControl)triggerToControl.isTrigger=flIgnored;
		}
	}
}
