/*
 * Serializable enum of three values; top is zero, the default.
 */
using System;

[Serializable]
public enum CameraWatchMode
{
    top,
    back,
    towerPlacing
}
