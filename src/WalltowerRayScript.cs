/*
 * Stores the wall tower this ray points to, set by SetRays.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class WalltowerRayScript : MonoBehaviour
{
	public GameObject connectedWall;

	public virtual void Main()
	{
	}
}
