/*
 * Serializable enum of three values; wheel is zero, the default.
 */
using System;

[Serializable]
public enum SwichInputDevice
{
    wheel,
    key,
    script
}
