/*
 * Rotates this object toward the target of the TowerAI component on AiGO, which Start looks up
 * once. Each frame Update reads target and turnSpeed through late-bound property access. It slerps
 * from the current rotation toward a look rotation at the target by turnSpeed times deltaTime.
 * Only the y component of that quaternion is copied into the current rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class TowerTurnBaseToTarget : MonoBehaviour
{
    public Transform @object;
    private Quaternion targetRotation;
    public object towerAIScr;
    public GameObject AiGO;

    public virtual void Start()
    {
        this.towerAIScr = (TowerAI) this.AiGO.GetComponent(typeof(TowerAI));
    }

    public virtual void Update()
    {
        // When target is missing or converts to false, the rotation is left alone for that frame.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.towerAIScr, "target")))
        {
            this.targetRotation = Quaternion.LookRotation((Vector3) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.towerAIScr, "target"), "position"), base.transform.position), Vector3.up);
            float num = Quaternion.Slerp(base.transform.rotation, this.targetRotation, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Time.deltaTime, UnityScript.Lang.UnityRuntimeServices.GetProperty(this.towerAIScr, "turnSpeed")))).y;
            Quaternion rotation = base.transform.rotation;
            // The x, z and w components of the current quaternion stay as they were; only y takes
            // the slerped value.
            rotation.y = num;
            base.transform.rotation = rotation;
        }
    }
}
