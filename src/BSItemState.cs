/*
 * Serializable enum of seven states; Idle is zero and Null is five.
 */
using System;

[Serializable]
public enum BSItemState
{
    Idle,
    NewLisensed,
    Lisensed,
    Baught,
    Active,
    Null,
    NewLevel
}
