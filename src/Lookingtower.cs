/*
 * Turns smoothly toward a target, then strips tilt so it only turns about the vertical.
 */
using UnityEngine;

[System.Serializable]
public class Lookingtower : MonoBehaviour
{
	public Transform @object;

	void Update ()
	{
		if (@object)
		{
			Quaternion rotation = Quaternion.LookRotation( @object.position - transform.position, Vector3.up );
			// At 60 fps the fraction is about 0.028 of the remaining angle per frame.
			transform.rotation = Quaternion.Slerp( transform.rotation, rotation, Time.deltaTime/0.6f);
            
            // Zeroing the quaternion's x and z parts leaves only rotation about the vertical axis.
            Quaternion flat = transform.rotation;
            flat.x = 0;
            transform.rotation = flat;
            flat = transform.rotation;
            flat.z = 0;
            transform.rotation = flat;
		}
	}
}
