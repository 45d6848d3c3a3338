/*
 * Puts the animation in ping-pong wrap mode, then, while key 1, 2 or 3 is held, stops everything
 * and plays idle, UP, or idle with UP blended on top.
 */
using System;
using UnityEngine;

[Serializable]
public class BlendingTest : MonoBehaviour
{
    public virtual void Start()
    {
        base.animation.wrapMode = WrapMode.PingPong;
    }

    public virtual void Update()
    {
        if (Input.GetKey("1"))
        {
            base.animation["UP"].blendMode = AnimationBlendMode.Blend;
            base.animation.Stop();
            base.animation.Play("idle");
        }
        if (Input.GetKey("2"))
        {
            base.animation["UP"].blendMode = AnimationBlendMode.Blend;
            base.animation.Stop();
            base.animation.Play("UP");
        }
        if (Input.GetKey("3"))
        {
            // Additive makes UP add onto idle rather than share weight with it; keys 1 and 2 set
            // UP back to Blend.
            base.animation["UP"].blendMode = AnimationBlendMode.Additive;
            base.animation.Stop();
            base.animation.Play("idle");
            base.animation.Blend("UP");
        }
    }
}
