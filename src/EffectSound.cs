using UnityEngine;

/// <summary>
/// One sound of an effect (AudioForEffects): an AmmoSound's source, audio channel and play
/// settings. A negative index is filled in by the effect's users from the clip name.
/// </summary>
[System.Serializable]
public class EffectSound : AmmoSound
{
	public bool controllableByChannels = true;
}
