using UnityEngine;

[System.Serializable]
public class auxAmmoScript : MonoBehaviour
{
	//аддон для AmmoScript (позволяет ей располагаться отдельно от модели (например, на пулемете), но за это время
	//дочерняя модель пули не исчезнет
	public AmmoScript ammoScript;
	GameObject objectAS;
	public void Start (){
		objectAS=ammoScript.gameObject;
	}
	public void Update (){
		// Removes this object once the AmmoScript object has been destroyed.
		if(objectAS==null)Object.Destroy(gameObject);
	}
	public void LateUpdate (){
		// Keeps the AmmoScript object at this object's origin every frame after movement.
		if(objectAS!=null)objectAS.transform.localPosition=Vector3.zero;
	}
	/// <summary>
	/// Only for model ammo; the collision is forwarded to the AmmoScript as an ObjectAttack
	/// coroutine.
	/// </summary>
	public void OnCollisionEnter( Collision collision   ){
		if(ammoScript.ammoMainType==AmmoMainType.model){
			//если включена контактная физика, модель будет делать то же! (например, поставить деревянный заборчик, в который стреляет игрок)
			if(transform.rigidbody && ammoScript.stopOnCollision)transform.rigidbody.velocity = Vector3.zero;
			if(ammoScript!=null)ammoScript.StartCoroutine(ammoScript.ObjectAttack(collision));
		}
	}
}
