/*
 * Serializable enum of four values; its default zero value is Null.
 */
using System;

[Serializable]
public enum AbilityEvent
{
    Null,
    PlayerRangeLessThan,
    PlayerRangeModeThan,
    GotHit
}
