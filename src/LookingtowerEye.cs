/*
 * Turns quickly toward a target, keeping full tilt.
 */
using UnityEngine;

[System.Serializable]
public class LookingtowerEye : MonoBehaviour
{
    public Transform @object;

    void Update()
    {
        if (@object)
        {
            Quaternion rotation = Quaternion.LookRotation(@object.position - transform.position, Vector3.up);
            // At 60 fps the fraction is about 0.83. At 50 fps or slower it reaches 1, and Slerp
            // snaps straight to the target.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime / 0.02f);
        }
    }
}
