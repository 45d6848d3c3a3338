/*
 * Serializable enum with two values, random and nearest; zero is random.
 */
using System;

[Serializable]
public enum AimingType
{
    random,
    nearest
}
