/*
 * Holds two inspector-filled lists of destructible objects, with floor objects kept separate.
 */
using UnityEngine;

[System.Serializable]
public class ManualDestructibleObjects : MonoBehaviour {
	public GameObject[] destructibleFloorObjects;
	public GameObject[] destructibleObjects;
}
