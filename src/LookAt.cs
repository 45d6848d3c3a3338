using UnityEngine;

/// <summary>
/// Keeps pointing this object at the first object tagged Player found at Start.
/// </summary>
[System.Serializable]
public class LookAt : MonoBehaviour {
	//Object to which we will point the missle
	private GameObject  Object;
	
	// Use this for initialization
	void Start () {
		//Get the Aeroplane which we will aim towards
		Object = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void LateUpdate () {
		//Ensure our Aeroplane object does not equal null if we have destroyed it.
		if(Object != null)
		{
			//Point the missle towards the aeroplane
			transform.LookAt(Object.transform);
		}
	}
}
