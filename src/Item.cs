using System;
using UnityEngine;

/// <summary>
/// A perk-store item: the prefabs instantiated for each of its levels, and the level bought so
/// far (0 = not bought; level n has applied action[0] to action[n-1]).
/// </summary>
[Serializable]
public class Item
{
	public int level;
	public GameObject[] action;
}
