/*
 * Serializable enum of three values; Plot is zero, the default.
 */
using System;

[Serializable]
public enum MsgType
{
    Plot,
    CurrentObjective,
    NewMob
}
