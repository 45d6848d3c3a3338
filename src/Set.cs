/*
 * Serializable enum of three values; none, one and two are 0, 1 and 2.
 */
using System;

[Serializable]
public enum Set
{
    none,
    one,
    two
}
