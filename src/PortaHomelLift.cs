/*
 * Holds two lift flags; Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class PortaHomelLift : MonoBehaviour
{
	public bool startMode;

	public bool FlyAwayMode;

	public virtual void Update()
	{

	}
}
