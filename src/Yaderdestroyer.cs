/*
 * Destroys its object after timer frames, counting frames rather than seconds.
 */
using UnityEngine;

[System.Serializable]
public class Yaderdestroyer : MonoBehaviour
{
	public float timer;
	public float t;

	public void Update ()
	{
		if(t>=timer) Object.Destroy(gameObject);
		else t+=1;
	}
}
