/*
 * Spawns each listed prefab once, at this object's position and rotation, after that entry's own
 * delay from Start, then destroys this object once the latest delay has passed.
 */
using UnityEngine;

[System.Serializable]
public class ObjectToInstantiate
{
	public GameObject @object;
	public float timer=0;
	[HideInInspector]
	public bool activated=false;
	[HideInInspector]
	public float time;
}

[System.Serializable]
public class BH_detectCollision : MonoBehaviour
{
	public ObjectToInstantiate[] objects;
	private float maxTime = -1;

	public void Start (){
		foreach(var objectInst in objects){
			objectInst.activated=false;
			objectInst.time=Time.time+objectInst.timer;
			// maxTime starts at -1, so an empty array leaves it there and the object is destroyed
			// on the first Update.
			if(objectInst.time>maxTime)maxTime=objectInst.time;
		}
	}
	public void Update (){
		if(Time.time>maxTime)Object.Destroy(gameObject);
		foreach(var objectInst in objects){
			if( objectInst.time<Time.time && !objectInst.activated){
				objectInst.activated=true;
				Object.Instantiate(objectInst.@object,transform.position, transform.rotation);
			}
		}
	}
}
