/*
 * Serializable enum of three values; active is zero, the default.
 */
using System;

[Serializable]
public enum TypeOfParticlesEffect
{
    active,
    passive,
    semiActive
}
