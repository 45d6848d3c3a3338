using System;
using UnityEngine;

/// <summary>
/// On a wave state: the guide to upgrading towers. HelpConditions shows it when the player
/// starts placing a tower and hides it once a tower stands; hiding also removes this component,
/// so the guide is shown only once.
/// </summary>
[Serializable]
public class GuideOnTowerUpgr : MonoBehaviour
{
	// The prefab of the guide.
	public GameObject helpObject;

	private GameObject helpInstance;

	public virtual void ShowHelpObject(bool state)
	{
		if (state)
		{
			if (!helpInstance) helpInstance = Instantiate(helpObject, transform.position, transform.rotation) as GameObject;
		}
		else
		{
			if (helpInstance) Destroy(helpInstance);
			Destroy(this);
		}
	}
}
