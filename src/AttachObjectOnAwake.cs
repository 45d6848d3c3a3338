using UnityEngine;

[System.Serializable]
public class AttachObjectOnAwake : MonoBehaviour{
	public Transform objectPrefab;
	public Vector3 objectShift;
	void Awake () {
		// The spawn point is this object's world position plus the shift, passed as a world position.
		Transform tObject=Instantiate(objectPrefab, transform.position+objectShift, transform.rotation) as Transform;
		// Parenting happens after spawning, so the child keeps the world pose it was spawned with.
		tObject.transform.parent=transform;
	}
	
}
