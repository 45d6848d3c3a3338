/*
 * Kills its own object by sending ApplyDamage with 99999, either lifeTime seconds after Start
 * schedules Destroy through Invoke or when the component is disabled.
 */
using UnityEngine;

[System.Serializable]
public class KillMobLifeTime : MonoBehaviour {
	public float lifeTime;

	public KillMobLifeTime()
	{
		lifeTime = 5;
	}

	public void Destroy()
	{
		gameObject.SendMessage("ApplyDamage", 99999);
	}

	public void OnDisable () 
	{
		gameObject.SendMessage("ApplyDamage", 99999, SendMessageOptions.DontRequireReceiver);
	}

	public void Start () 
	{
		Invoke("Destroy", lifeTime);
	}
}
