/*
 * Component with no fields or behaviour.
 */
using UnityEngine;

[System.Serializable]
public class RandomMobSpeed : MonoBehaviour
{
}
