/*
 * Empty behaviour whose Update does nothing each frame.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class NewBehaviourScript : MonoBehaviour
{
    public virtual void Update()
    {
    }
}
