/*
 * Serializable enum of four values; Main is zero, the default.
 */
using System;

[Serializable]
public enum GPType
{
    Main,
    TowerDefence,
    Survival,
    Rush
}
