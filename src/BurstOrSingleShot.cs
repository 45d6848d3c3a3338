/*
 * Serializable enum with two values; zero, the default, is singleshot.
 */
using System;

[Serializable]
public enum BurstOrSingleShot
{
    singleshot,
    burst
}
