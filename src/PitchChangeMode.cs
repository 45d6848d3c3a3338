/*
 * Serializable enum of four values; NoChange is zero, the default.
 */
using System;

[Serializable]
public enum PitchChangeMode
{
    NoChange,
    SetConstant,
    SetRandomize,
    SetDependOnLength
}
