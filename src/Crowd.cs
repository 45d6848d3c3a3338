/*
 * Declares settings for clamping generation-point counts, and a crowd component whose Awake copies
 * inspector-set mob prefabs and per-type counts into UnityScript arrays.
 */
using UnityEngine;
using System;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GenPointsClampSettings
{
	public bool clamp;
	public int fixedNumberClamp;
	public bool random;
	public int randomMinGenPoints=1;
	public int randomMaxGenPoints=3;
}

[Serializable]
public class CrowdScript : MonoBehaviour
{
	public Transform[] TypesOfMobs;
	public int[] CountOfTypes;
	public bool manualSet;
	
	public Array mobTypes = new Array(); // Mobs types.
	public Array mobCount = new Array(); // How much mobs of each type.
	
	public virtual void Awake()
	{
		// Entries pair by index: mobCount[i] is the count for mobTypes[i].
		mobTypes = TypesOfMobs;
		mobCount = CountOfTypes;
	}
}
