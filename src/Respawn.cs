/*
 * Moves this object back to RespPlace on any frame where its position is below the limit on an
 * axis whose flag is set; by default only Y is checked, against -100.
 */
using UnityEngine;

[System.Serializable]
public class Respawn : MonoBehaviour {

	public Vector3 RespPlace;
	public bool limitX = false;
	public bool limitY = true;
	public bool limitZ = false;
	public int XLimit = -100;
	public int YLimit = -100;
	public int ZLimit = -100;

	public virtual void Update () {
		if (limitX) if (transform.position.x < XLimit) transform.position = RespPlace;
		if (limitY) if (transform.position.y < YLimit) transform.position = RespPlace;
		if (limitZ) if (transform.position.z < ZLimit) transform.position = RespPlace;
	}
}
