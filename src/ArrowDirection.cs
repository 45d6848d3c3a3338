/*
 * Serializable enum of four directions, in order Left, Right, Up, Down.
 */
using System;

[Serializable]
public enum ArrowDirection
{
    Left,
    Right,
    Up,
    Down
}
