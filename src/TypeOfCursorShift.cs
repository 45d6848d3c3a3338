/*
 * Serializable enum of three values; fixedShift is zero, the default.
 */
using System;

[Serializable]
public enum TypeOfCursorShift
{
    fixedShift,
    shiftToCenter,
    nonShift
}
