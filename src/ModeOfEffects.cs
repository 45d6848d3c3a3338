/*
 * Serializable enum with two values; standart is zero, the default.
 */
using System;

[Serializable]
public enum ModeOfEffects
{
    standart,
    child
}
