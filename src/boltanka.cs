/*
 * Makes an object bob up and down on a sine wave around its starting height while it spins about
 * its local Y axis. Awake randomizes the phase, the starting yaw, the amplitude and both speeds
 * within the public ranges, so copies of one object move out of step.
 */
using UnityEngine;
using System;

[System.Serializable]
public class boltanka : MonoBehaviour
{
	/// <summary>
	/// Degrees per second of yaw.
	/// </summary>
	private float speedRotate = 50;
	private Vector3 startPos;
	private float amplitude = 1.2f;
	/// <summary>
	/// Degrees of sine phase per second; at 70 a full bob takes about 5.1 s.
	/// </summary>
	private float speedMoving= 70;
	private float curSinAngle; // текущая фаза синуса
	
	public float MinAmplitude =0.5f;
	public float MaxAmplitude = 1f;

	public int MinSpeedMoving = 50;
	public int MaxSpeedMoving = 80;

	public int MinSpeedRotate = 50;
	public int MaxSpeedRotate = 60;
	
	public virtual void Update () {
	    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + Time.deltaTime * speedRotate, transform.localEulerAngles.z);
        curSinAngle += speedMoving * Time.deltaTime;
        // Wrapping keeps the phase within 0 to 360.
        if (curSinAngle >= 360) curSinAngle -= 360;
        var newY = startPos.y + amplitude * Math.Sin(curSinAngle * Mathf.Deg2Rad);
        // X and Z are read from the current position, so horizontal motion from elsewhere is kept.
        transform.position = new Vector3(transform.position.x, (float)newY, transform.position.z);
	}

    public virtual void Awake()
    {
        startPos = transform.position;
        // Integer Random.Range excludes its maximum, so this gives 0 to 359 and the yaw below 10
        // to 179.
        curSinAngle = UnityEngine.Random.Range(0, 360);
        int ugol = UnityEngine.Random.Range(10, 180);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, ugol, transform.localEulerAngles.z);
        amplitude = UnityEngine.Random.Range(MinAmplitude, MaxAmplitude);
        // Integer limits here too, so the defaults give 50 to 79.
        speedMoving = UnityEngine.Random.Range(MinSpeedMoving, MaxSpeedMoving);
        speedRotate = UnityEngine.Random.Range(MinSpeedRotate, MaxSpeedRotate);
    }
}
