/*
 * Serializable enum of three values; Playing is zero, the default.
 */
using System;

[Serializable]
public enum soundStatus
{
    Playing,
    Paused,
    Stopped
}
