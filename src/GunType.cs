/*
 * Serializable enum with three values; player is zero, the default.
 */
using System;

[Serializable]
public enum GunType
{
    player,
    tower,
    mob
}
