/*
 * Turns toward the object tagged Player, which is found once at Start.
 */
using UnityEngine;

[System.Serializable]
public class LookingEye : MonoBehaviour
{
	GameObject @object;
	float speed;
	Quaternion targetRotation;

    void Start ()
    {
        @object = GameObject.FindWithTag("Player");
        // Keeps the first frame's delta time as a fixed slerp fraction, so the per-frame turn does
        // not change with later frame rates.
        speed = Time.deltaTime;
    }

    void Update ()
    {
        if (@object != null)
        {
            targetRotation = Quaternion.LookRotation (@object.transform.position - transform.position, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, speed);
        }
    }
}
