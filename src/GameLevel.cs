/*
 * Serializable level data pairing a game-states GameObject with a float maximum weight.
 */
using UnityEngine;

[System.Serializable]
public class GameLevel
{
	public GameObject gameStates;
	public float maxWeight;
}
