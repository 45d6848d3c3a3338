/*
 * Spawns a prefab at this object's pose when the chosen key goes down; with disposable, it then
 * removes itself so it fires once.
 */
using UnityEngine;

[System.Serializable]
public class InstantiateByButton : MonoBehaviour
{
	public GameObject objectToInstantiate;
	public KeyCode button;
	public bool disposable = true;

	void Update ()
	{
		// 0 is KeyCode.None, meaning no key is assigned.
		if (button != 0 && Input.GetKeyDown(button))
		{
			Instantiate(objectToInstantiate, transform.position, transform.rotation);
			if (disposable)
				Destroy(gameObject);
		}
	}
}
