/*
 * Serializable enum of nine values; Nothing is zero, the default for fields.
 */
using System;

[Serializable]
public enum GPEditType
{
    Nothing,
    FindAllMeshColliders,
    MobsSpeedEdit,
    MobsDamageEdit,
    MobsGunsDamageEdit,
    MobsHPEdit,
    TowersHPEdit,
    TowersDamageEdit,
    GunsDamageEdit
}
