/*
 * Animates local scale once. It grows from the start scale times minScaleCoefIncrease to the start
 * scale times maxScaleCoef over increaseScaleTime seconds. It then shrinks to the start scale
 * times minScaleCoefDecrease over decreaseScaleTime and stops.
 */
using UnityEngine;

[System.Serializable]
public class GrowCollider : MonoBehaviour
{
	public float increaseScaleTime = 1.5f;
	public float minScaleCoefIncrease = 1.0f;
	public float maxScaleCoef = 1.5f;
	public float decreaseScaleTime = 0.5f;
	public float minScaleCoefDecrease = 0.0f;

	float timeEndIncr = -1;
	float timeEndDecr = -1;

	Vector3 stepIncr = Vector3.zero;
	Vector3 stepDecr = Vector3.zero;
	Vector3 initScale = Vector3.zero;
	Vector3 minScale = Vector3.zero;
	Vector3 maxScale = Vector3.zero;

	void Awake()
	{
	}

	void Start () {
		timeEndIncr = Time.time + increaseScaleTime;
		timeEndDecr = timeEndIncr + decreaseScaleTime;

		initScale = transform.localScale * minScaleCoefIncrease;
		minScale = transform.localScale * minScaleCoefDecrease;
		maxScale = transform.localScale * maxScaleCoef;

		// These are per-second rates, so both times must be nonzero. With scale 1 and the
		// defaults, it starts at 1, grows 0.333 per second for 1.5 s to 1.5, then shrinks 3 per
		// second for 0.5 s to 0. Frame steps accumulate, so the end values are approximate.
		stepIncr = (maxScale - initScale) / increaseScaleTime;
		stepDecr = (minScale - maxScale) / decreaseScaleTime;

		transform.localScale = initScale;
	}

	void Update () {
		if (Time.time < timeEndDecr)
		{
			if (Time.time < timeEndIncr)
				transform.localScale += stepIncr * Time.deltaTime;
			else 
				transform.localScale += stepDecr * Time.deltaTime;
		}
	}
}
