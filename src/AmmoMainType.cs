/*
 * Serializable enum of five values; a field left unset reads model.
 */
using System;

[Serializable]
public enum AmmoMainType
{
    model,
    raycast,
    particles,
    staticModel,
    fluidParticles
}
