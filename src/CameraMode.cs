/*
 * Serializable enum with two values, normal at zero and lookAt.
 */
using System;

[Serializable]
public enum CameraMode
{
    normal,
    lookAt
}
