using UnityEngine;

[System.Serializable]
public class diskInAim : MonoBehaviour
{
	public float delayInst;
	public float delayDel;
	float timeInst=-1;
	float timeDel=-1;
	public Transform prefab;
	public Vector3 auxRotation=new Vector3(0,0,0);
	bool flInst=false;
	public float percentShiftToCenter=0;
	/// <summary>
	/// The delay counts from Awake.
	/// </summary>
	public void Awake (){
		timeInst=Time.time+delayInst;
	}
	public void Update (){
		// The marker is spawned once after delayInst, and the holder is destroyed delayDel seconds
		// after that spawn.
		if(Time.time >= timeInst){ //Установка реального прицела
			if(!flInst){
				//взять box collider родителя и сместить objInst на (position collider)-центр объекта * % 
				Transform parentTransform=transform.parent;
				Vector3 shiftVector=new Vector3(0,0,0);
				if(parentTransform){
					//коллайдера может и не быть...
					BoxCollider boxCollider = parentTransform.GetComponent("BoxCollider") as BoxCollider;
					if(boxCollider){
						// With percentShiftToCenter 50, the marker moves halfway toward the
						// parent's position plus the collider center; center is local and added
						// unrotated.
						shiftVector=(parentTransform.position + boxCollider.center - transform.position)*percentShiftToCenter/100;//центр коллайдера,а не центр модели
					}
					print(shiftVector);
				}
				// The prefab is parented to this object, so destroying this object also removes
				// the marker.
				Transform objInst = Object.Instantiate(prefab,transform.position+shiftVector,transform.rotation*Quaternion.Euler(auxRotation)) as Transform; 
				objInst.parent=transform;
				timeDel=Time.time+delayDel;
				flInst=true;
			}
			
			if(Time.time >= timeDel ){ //удаление временной марки
				Object.Destroy(gameObject);
			}
		}
	}
}
