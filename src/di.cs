/*
 * Spins the object about its local Y axis at a fixed 30 degrees per second and moves it by
 * moveVector world units per second.
 */
using UnityEngine;

[System.Serializable]
public class di : MonoBehaviour
{
	public int speed;
	public Vector3 rotateVector;
	public float randScale;
	public Vector3 moveVector;
	
	public GameObject takeEffect;
	
	public di()
	{
		
		
	}

	public virtual void Awake()
	{
		// Equal bounds always give 30.
		speed = UnityEngine.Random.Range(30,30); 
		rotateVector = Vector3.up;
		// TurnAngles runs at once and then every second, each time setting the same axis (0, 10,
		// 0).
		InvokeRepeating("TurnAngles",0,1f);
	}

	public virtual void Update ()
	{
		transform.Rotate(rotateVector, Time.deltaTime*speed);
		transform.Translate(moveVector*Time.deltaTime, Space.World);
	}
	
	
	public virtual void TurnAngles()
	{
		rotateVector.x = UnityEngine.Random.Range(0,0);
		rotateVector.y = UnityEngine.Random.Range(10,10);
		rotateVector.z = UnityEngine.Random.Range(0,0);
	}
}
