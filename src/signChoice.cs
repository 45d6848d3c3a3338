/*
 * Serializable enum of three values: plus at zero, minus, random.
 */
using System;

[Serializable]
public enum signChoice
{
    plus,
    minus,
    random
}
