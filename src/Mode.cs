/*
 * Serializable enum of five values; walk is zero, the default.
 */
using System;

[Serializable]
public enum Mode
{
    walk,
    closeAttack,
    farAttack,
    idle,
    AbilityMode
}
