using System;
using UnityEngine;

/// <summary>
/// On "MemoryManagement": counts the mobs alive on the scene and holds the cap that the mob
/// generators respect. LifeControl adds a mob in Awake and takes it off at its death;
/// MobDataContainer takes off the hidden reference copy it makes of each mob kind.
/// </summary>
[Serializable]
public class MemManagementScr : MonoBehaviour
{
	public int AliveMobsOnScene;

	// A generator skips its spawn tick while more mobs than this are alive.
	public int maxMobsOnScene = 40;
}
