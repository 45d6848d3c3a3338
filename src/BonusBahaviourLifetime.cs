/*
 * Destroys its own object lifeTime seconds after Start, which defaults to ten.
 */
using System;

[Serializable]
public class BonusBahaviourLifetime : UnityEngine.MonoBehaviour
{
	public float lifeTime = 10;

	public virtual void Destroy()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Start()
	{
		Invoke("Destroy", lifeTime);
	}
}
