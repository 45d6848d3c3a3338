/*
 * On Awake, sets the idle animation's speed to three times aniSpeed, only when an idle clip
 * exists.
 */
using System;
using UnityEngine;

[Serializable]
public class treesAnimSpeed : MonoBehaviour
{
    public float aniSpeed;

    public virtual void Awake()
    {
        if (base.gameObject.animation["idle"] != null)
        {
            base.animation["idle"].speed = this.aniSpeed * 3f;
        }
    }
}
