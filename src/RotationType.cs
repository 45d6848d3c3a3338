/*
 * Serializable enum of four values; byNormal is zero, the default.
 */
using System;

[Serializable]
public enum RotationType
{
    byNormal,
    likeTarget,
    nonRotation,
    likeBullet
}
