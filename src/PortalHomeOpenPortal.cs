/*
 * Waits five frames after Start, then tells the object named Home to open its portal and passes it
 * the next scene and level indices in a hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Collections;

[System.Serializable]
public class PortalHomeOpenPortal : MonoBehaviour
{
	public int nextSceneIndex;

	public int nextLevelGamestatesIndex;

	public virtual void Start()
	{
		StartCoroutine(OpenPortal());	
	}

	public virtual IEnumerator OpenPortal()
	{
		// Home is looked up only after these frames pass.
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		
		GameObject home = GameObject.Find("Home");
		home.BroadcastMessage("OpenPortal");
		Hashtable hash = new Hashtable();
		hash["nextSceneIndex"] = nextSceneIndex;
		hash["nextLevelGamestatesIndex"] = nextLevelGamestatesIndex;
		
		home.BroadcastMessage("setNextSceneAddress", hash);
	}
}
