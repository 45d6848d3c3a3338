/*
 * Serializable enum of five values; normal is zero, the default.
 */
using System;

[Serializable]
public enum musicMode
{
    normal,
    silence,
    calm,
    dynamic,
    mainMenu
}
