using UnityEngine;

[System.Serializable]
public class rotation_attack : MonoBehaviour {
	
//speed of rotation
public float speed = 20;

public WeaponScript weaponScript;


	// Update is called once per frame
	void Update () {
        
        // Spins only while the weapon is enabled and its shootingStatus is zero or more.
        if (weaponScript.enabled && weaponScript.shootingStatus>=0)
        {
		//Rotate around the Z axis of the LocalRotation
		transform.localEulerAngles = new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed * Time.deltaTime );
        }
	}
}
