/*
 * Serializable record pairing a name and combination string with a CheatFoo value.
 */
using System;

[Serializable]
public class Cheat
{
    public string name;
    public string combination;
    public CheatFoo funct;
}
