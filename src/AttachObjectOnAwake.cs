using UnityEngine;

[System.Serializable]
public class AttachObjectOnAwake : MonoBehaviour{
	public Transform objectPrefab;
	public Vector3 objectShift;
	void Awake () {
		// The spawn point uses this object's local position plus the shift, and it is passed as a
		// world position, so it only lines up when this object has no parent or its parent sits at
		// the origin.
		Transform tObject=Instantiate(objectPrefab, transform.localPosition+objectShift, transform.rotation) as Transform;
		// Parenting happens after spawning, so the child keeps the world pose it was spawned with.
		tObject.transform.parent=transform;
	}
	
}
