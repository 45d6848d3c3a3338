/*
 * Pulses the local scale at a speed picked once in Start; flipScale sets nFlip to -1, which
 * mirrors every axis.
 */
using UnityEngine;

[System.Serializable]
public class SmoothGrowScale : MonoBehaviour {
	
	public bool flipScale;

	public float XscaleMin = 0.3f;

	/*скорость */
	public float speedMin = 0.3f;
	public float speedMax = 0.6f;

	private float speed;
	private float t;
	private int n = 1;
	private int nFlip = 1;

	// Use this for initialization
	void Start () {
		speed = Random.Range(speedMin,speedMax);
		if (flipScale) {nFlip = -1;}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 scale = transform.localScale;
		// With XscaleMin 0.3 and t = 1, x is 0.3 while y and z shrink a quarter as much, to 0.825.
		scale.x = nFlip - nFlip*(1-XscaleMin)*t;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y = nFlip - nFlip*(1-XscaleMin)*t/4;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.z = nFlip - nFlip*(1-XscaleMin)*t/4;
		transform.localScale = scale;

		// t rises past 1, then falls back below XscaleMin.
		t = t + n*speed*Time.deltaTime;
		if(t>1){n= -1;}
		if(t<XscaleMin){n=1;}
		
	}
}
