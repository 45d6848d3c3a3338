using System;
using UnityEngine;

/// <summary>
/// Moves the aim object (tagged GunAim) the player's guns shoot at and the player turns to onto
/// the scene point under the cursor: the first collider on layerMask hit by the camera ray. In
/// FPSmode (CameraScript's back mode, where the mouse turns the camera) the ray goes through the
/// centre of the screen. While blockPositioning is set the aim stays where it is, and when the
/// ray hits nothing it keeps its last place.
/// </summary>
[Serializable]
public class DrawCrossAim : MonoBehaviour
{
	public bool FPSmode;

	public bool blockPositioning;

	public LayerMask layerMask = -1;

	public virtual void Update()
	{
		if (blockPositioning || !Camera.main)
		{
			return;
		}
		Vector3 screenPoint = FPSmode ? new Vector3((float)Screen.width / 2f, (float)Screen.height / 2f, 0f) : Input.mousePosition;
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
		{
			transform.position = hit.point;
		}
	}
}
