/*
 * Only stores an AmmoScript reference set in the inspector and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class pointersAmmoContainer : MonoBehaviour
{
	public AmmoScript ammoScript;
}
