/*
 * Serializable enum of ten values; Null comes first, so it is the zero default.
 */
using System;

[Serializable]
public enum BehaviourFunction
{
    Null,
    ActivateGun,
    Teleport,
    Jump,
    InstBehaviourGO,
    DodgeTeleport,
    SpeedUp,
    Deactivate,
    setActiveRecursivelySummoner_False,
    setActiveRecursivelySummoner_True
}
