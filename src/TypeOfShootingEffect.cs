/*
 * Serializable enum with two values; particles is zero, the default.
 */
using System;

[Serializable]
public enum TypeOfShootingEffect
{
    particles,
    light
}
