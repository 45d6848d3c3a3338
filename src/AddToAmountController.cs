using UnityEngine;

/// <summary>
/// Registers this object with the named ObjectAmountController.
/// </summary>
[System.Serializable]
public class AddToAmountController : MonoBehaviour {

	public string amountControllerName;
	private GameObject amountControllerGameObject;
	private ObjectAmountController amountController;
	
	/// <summary>
	/// Looked up in Awake so the controller is ready before Start.
	/// </summary>
	void Awake(){
		amountControllerGameObject = GameObject.Find(amountControllerName);
		if(amountControllerGameObject!=null){
			amountController = amountControllerGameObject.GetComponent(typeof(ObjectAmountController)) as ObjectAmountController;
		}
	}
	
	// Use this for initialization
	void Start () {
		//make the object deleted if it has fallen by accident
		//e.g because of the huge player speed
		if(amountController!=null){
			// Run on the controller so the coroutine keeps going if this object is destroyed.
			amountController.StartCoroutine(amountController.AddToQueue(this.gameObject));	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
