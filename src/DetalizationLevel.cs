/*
 * Serializable enum of three levels; as integers low < medium < high.
 */
using System;

[Serializable]
public enum DetalizationLevel
{
    low,
    medium,
    high
}
