/*
 * Bobs an object up and down on a sine wave around its starting height without rotating it, with
 * phase, amplitude and speed randomized in Awake within the public ranges.
 */
using UnityEngine;
using System;

[System.Serializable]
public class boltanka2 : MonoBehaviour
{
	private Vector3 startPos;
	private float amplitude = 1.2f;
	private float speedMoving= 70;
	private float curSinAngle; // текущая фаза синуса
	
	public float MinAmplitude =3;
	public float MaxAmplitude =5;

	public int MinSpeedMoving = 50;
	public int MaxSpeedMoving = 80;

	
	public virtual void Update () {
        curSinAngle += speedMoving * Time.deltaTime;
        if (curSinAngle >= 360) curSinAngle -= 360;
        // With the default amplitude of 3 to 5, the object travels up to that far above and below
        // the start height.
        var newY = startPos.y + amplitude * Math.Sin(curSinAngle * Mathf.Deg2Rad);
        transform.position = new Vector3(transform.position.x, (float)newY, transform.position.z);
	}

    public virtual void Awake()
    {
        startPos = transform.position;
        // The integer phase ranges over 0 to 359, since the maximum is excluded.
        curSinAngle = UnityEngine.Random.Range(0, 360);
        amplitude = UnityEngine.Random.Range(MinAmplitude, MaxAmplitude);
        speedMoving = UnityEngine.Random.Range(MinSpeedMoving, MaxSpeedMoving);
    }
}
