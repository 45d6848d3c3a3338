/*
 * Same pickup as Dusha, but it keeps its spawn height and Update only spins it, so it stays where
 * it was placed.
 */
using UnityEngine;

[System.Serializable]
public class Dusha_help : MonoBehaviour
{
	public int speed;
	public Vector3 rotateVector;
	public float randScale;
	public Vector3 moveVector;
	public GameObject takeEffect;
	public int score;

	void Awake()
	{
		randScale = Random.Range(0.3f, 0.62f);
		speed = Random.Range(170, 200);
		rotateVector = Vector3.up;
		Vector3 scale = transform.localScale;
		scale.x = randScale;
		scale.y = randScale;
		scale.z = randScale;
		transform.localScale = scale;
		// Calls TurnAngles immediately and then once a second, each time choosing integer axis
		// components from 30 to 179.
		InvokeRepeating ("TurnAngles", 0, 1);
		moveVector.x = Random.Range(-180, 180);
		moveVector.z = Random.Range(-180, 180);
		moveVector = moveVector.normalized * 2;
	}

	void Update()
	{
		transform.Rotate(rotateVector, Time.deltaTime*speed);
	}

	void TurnAngles()
	{
		rotateVector.x = Random.Range(30, 180);
		rotateVector.y = Random.Range(30, 180);
		rotateVector.z = Random.Range(30, 180);
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.CompareTag("Player"))
		{
			Instantiate(takeEffect, transform.position, Quaternion.identity);
			// Destroy is deferred to the end of the frame, so the score below is still awarded.
			Destroy(gameObject);
			GameObject player = col.gameObject;
			PlayerScript ps = player.GetComponent(typeof(PlayerScript)) as PlayerScript;
			ps.AddScore(score);
		}
	}
}
