/*
 * Serializable settings and runtime state for one ammo sound: its audio source, volume-change
 * timing flags, pitch settings and rolloff mode.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AmmoSound {
	public AudioSource audio;
	public int index = -1;
	public bool playOnce;
	public float timer;
	public bool incrFlag = true;
	public bool decrFlag = true;
	public float changeVolumeTime;
	public PitchSettings    pitchSettings;
	public AudioRolloffMode rollOffMode = AudioRolloffMode.Logarithmic;

	[HideInInspector]
	public  soundClass soundObject;

}
