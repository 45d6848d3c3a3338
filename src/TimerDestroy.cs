/*
 * Destroys its own GameObject once the scaled game time since its first Update reaches timer, two
 * seconds by default.
 */
using UnityEngine;

[System.Serializable]
public class TimerDestroy : MonoBehaviour
{
	public float timer;
	private float timePassed;
	
	public TimerDestroy()
	{
		timer = 2.0f;
	}

	public virtual void Update()
	{
		// Accumulates scaled frame time, so with a time scale of 0 the countdown stops.
		timePassed += Time.deltaTime;
		if(timePassed >= timer)
			Object.Destroy(this.gameObject);
	}
}
