using UnityEngine;

[System.Serializable]
public class RandomRotation : MonoBehaviour {

	// Максимальный угол вращения по y
	public float yRotationMax;
	
	/// <summary>
	/// Random in 0..yRotationMax degrees; other axes keep their scene values.
	/// </summary>
	private float yRotation; 

	// Use this for initialization
	void Start () {
		// rondom y axis rotation update
		yRotation = Random.Range(0,yRotationMax);
		
		// Only the yaw is replaced.
		Quaternion rotation = transform.rotation;
		Vector3 angles = rotation.eulerAngles;
		angles.y = yRotation;
		rotation.eulerAngles = angles;
		transform.rotation = rotation;
		
	}
}
