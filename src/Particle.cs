/*
 * Holds Unity-serializable data for one particle effect: two timing values, two flags, and its
 * emitter, animator and renderer, with no behavior of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Particle
{
    public bool isDiscrete;
    public float attackTime;
    public float idleTime;
    public bool fromIdle;
    public ParticleEmitter emitter;
    public ParticleAnimator animator;
    public ParticleRenderer renderer;
}
