using System;
using UnityEngine;

/// <summary>
/// Instantiates its objects (a state's objective message, a mob's effects) where it stands when
/// its object comes into play. MainSettingsController also reads GO of earlier states on a load,
/// to bring back the last objective message.
/// </summary>
[Serializable]
public class InstantiateGOOnLoad : MonoBehaviour
{
	public GameObject[] GO = new GameObject[0];

	public virtual void Start()
	{
		for (int i = 0; i < GO.Length; i++)
		{
			if (GO[i] != null) Instantiate(GO[i], transform.position, transform.rotation);
		}
	}
}
