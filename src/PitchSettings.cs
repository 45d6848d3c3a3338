using UnityEngine;

/// <summary>
/// How a sound's pitch is chosen when CastSound starts it: kept, set to pitchConstant, drawn
/// between minPitch and maxPitch, or fitted so the clip lasts the sound's play time. A struct, so
/// an unset field (default(PitchSettings)) is a working NoChange setting.
/// </summary>
[System.Serializable]
public struct PitchSettings
{
	public PitchChangeMode pitchChange;
	public float pitchConstant;
	public float minPitch;
	public float maxPitch;

	public PitchSettings(PitchChangeMode pitchChange, float pitchConstant, float minPitch, float maxPitch)
	{
		this.pitchChange = pitchChange;
		this.pitchConstant = pitchConstant;
		this.minPitch = minPitch;
		this.maxPitch = maxPitch;
	}
}
