/*
 * A floating pickup that spins on an axis re-randomised each second and drifts horizontally at 2
 * units per second. Touching the Player spawns an effect, removes the pickup and adds its score.
 */
using UnityEngine;

[System.Serializable]
public class Dusha : MonoBehaviour
{
	public int speed;
	public Vector3 rotateVector;
	public float randScale;
	public Vector3 moveVector;
	public GameObject takeEffect;
	public int score;

	void Awake()
	{
		// Uniform random size from 0.3 to 0.62 on all axes; the height is forced to -4.2.
		randScale = Random.Range (0.3f, 0.62f);
		Vector3 position = transform.position;
		position.y = -4.2f;
		transform.position = position;
		// Integer Range excludes its top value, so the spin speed is 170 to 199 degrees per
		// second.
		speed = Random.Range (170, 200);
		rotateVector = Vector3.up;
		Vector3 scale = transform.localScale;
		scale.x = randScale;
		scale.y = randScale;
		scale.z = randScale;
		transform.localScale = scale;
		InvokeRepeating ("TurnAngles", 0, 1);
		// Picks a random horizontal direction and scales it to length 2. If both picks are 0,
		// normalizing gives zero and the pickup stays in place.
		moveVector.x = Random.Range(-180, 180);
		moveVector.z = Random.Range(-180, 180);
		moveVector = moveVector.normalized * 2;
	}

	void Update()
	{
		transform.Rotate(rotateVector, Time.deltaTime*speed);
		transform.Translate(moveVector * Time.deltaTime, Space.World);
	}

	void TurnAngles()
	{
		rotateVector.x = Random.Range(30, 180);
		rotateVector.y = Random.Range(30, 180);
		rotateVector.z = Random.Range(30, 180);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			Instantiate(takeEffect, transform.position, Quaternion.identity);
			// Destroy takes effect at the end of the frame, so the score below is still added.
			Destroy(gameObject);
			GameObject player = col.gameObject;
			PlayerScript ps = (PlayerScript)player.GetComponent(typeof(PlayerScript));
			ps.AddScore(score);
		}
	}
}
