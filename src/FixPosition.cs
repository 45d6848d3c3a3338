/*
 * Pins the object to the world position it had in Start. Any later move is undone in LateUpdate,
 * which runs after the Update calls of the frame.
 */
using Boo.Lang.Runtime;
using System;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class FixPosition : MonoBehaviour
{
    private Vector3 startPos;

    public virtual void Start()
    {
        this.startPos = this.transform.position;
    }

    public virtual void LateUpdate()
    {
        if (this.transform.position != this.startPos)
            this.transform.position = this.startPos;
    }

    public virtual void Main()
    {
    }
}
