/*
 * Tumbles the object at 170 to 199 degrees per second about an axis that changes randomly every
 * second, and moves it by moveVector world units per second.
 */
using UnityEngine;

[System.Serializable]
public class krutilka : MonoBehaviour
{
	public int speed;
	public Vector3 rotateVector;
	public float randScale;
	public Vector3 moveVector;
	
	public GameObject takeEffect;
	
	public krutilka()
	{
		
		
	}

	public virtual void Awake()
	{
		speed = UnityEngine.Random.Range(170,200); 
		rotateVector = Vector3.up;
		InvokeRepeating("TurnAngles",0,1f);
	}

	public virtual void Update ()
	{
		// The axis is local; its length does not change the angle turned.
		transform.Rotate(rotateVector, Time.deltaTime*speed);
		transform.Translate(moveVector*Time.deltaTime, Space.World);
	}
	
	
	public virtual void TurnAngles()
	{
		// Each component is drawn from 30 to 179, so the axis always points into the positive
		// octant.
		rotateVector.x = UnityEngine.Random.Range(30,180);
		rotateVector.y = UnityEngine.Random.Range(30,180);
		rotateVector.z = UnityEngine.Random.Range(30,180);
	}
}
