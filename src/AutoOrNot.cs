/*
 * Serializable enum with two values; its default zero value is auto.
 */
using System;

[Serializable]
public enum AutoOrNot
{
    auto,
    nonauto
}
