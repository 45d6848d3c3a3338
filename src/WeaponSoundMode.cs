/*
 * Serializable enum of five values; Attack is zero, the default.
 */
using System;

[Serializable]
public enum WeaponSoundMode
{
    Attack,
    NoAttack,
    Reload,
    Empty,
    Passive
}
