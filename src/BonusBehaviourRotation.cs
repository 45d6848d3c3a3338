/*
 * Spins the object 50 degrees per second about its up axis and pins its Y to a fixed height each
 * frame.
 */
using System;

[Serializable]
public class BonusBehaviourRotation : UnityEngine.MonoBehaviour
{
	public virtual void Update()
	{
		transform.Rotate(UnityEngine.Vector3.up*UnityEngine.Time.deltaTime*50);
		var hoverY = -4.629064f;
		var pos = transform.position;
		pos.y = hoverY;
		transform.position = pos;
	}
}
