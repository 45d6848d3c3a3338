/*
 * Serializable enum of seven values, from hp at zero to killAll.
 */
using System;

[Serializable]
public enum CheatFoo
{
    hp,
    perkBar,
    gold,
    souls,
    ammo,
    towerStore,
    killAll
}
