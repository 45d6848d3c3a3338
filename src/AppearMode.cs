/*
 * Serializable enum with two values; zero, the default, is appear.
 */
using System;

[Serializable]
public enum AppearMode
{
    appear,
    disappear
}
