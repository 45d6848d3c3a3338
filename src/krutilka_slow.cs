/*
 * Tumbles the object at the inspector speed about an axis that changes randomly every second, and
 * moves it by moveVector world units per second.
 */
using UnityEngine;

[System.Serializable]
public class krutilka_slow : MonoBehaviour
{
	public int speed;
	public Vector3 rotateVector;
	public float randScale;
	public Vector3 moveVector;
	
	public GameObject takeEffect;
	
	public krutilka_slow()
	{
		
		
	}

	/// <summary>
	/// The speed is not set here, so the inspector value is used; 0 leaves the object unrotated.
	/// </summary>
	public virtual void Awake()
	{
		rotateVector = Vector3.up;
		InvokeRepeating("TurnAngles",0,1f);
	}

	public virtual void Update ()
	{
		transform.Rotate(rotateVector, Time.deltaTime*speed);
		transform.Translate(moveVector*Time.deltaTime, Space.World);
	}
	
	
	public virtual void TurnAngles()
	{
		rotateVector.x = UnityEngine.Random.Range(30,180);
		rotateVector.y = UnityEngine.Random.Range(30,180);
		rotateVector.z = UnityEngine.Random.Range(30,180);
	}
}
