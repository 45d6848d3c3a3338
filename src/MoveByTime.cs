/*
 * Moves the object upward at distance/time units per second once enabled, then removes this
 * component once it has travelled the set distance from its start.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MoveByTime : MonoBehaviour
{
	public float time = 0;
	public float distance = 0;

	public MoveByTime()
	{
		time = 1;
		distance = 1;
	}

	public virtual IEnumerator Move()
	{
		var speed = distance / time;
		var sqrDistance = distance * distance;
		var startPos = transform.position;
		var startTime = Time.time;
		while (true)
		{
			transform.Translate(Vector3.up * speed * Time.deltaTime);
			// Compares squared lengths, so no square root is taken each frame.
			if ((startPos - transform.position).sqrMagnitude >= sqrDistance)
			{
				break;
			}

			yield return null;
		}

		Destroy(this);
	}

	public virtual void OnEnable()
	{
		StartCoroutine(Move());
	}
}
