/*
 * Serializable enum of three values: Easy is zero, then Normal, Hard.
 */
using System;

[Serializable]
public enum Difficulity
{
    Easy,
    Normal,
    Hard
}
