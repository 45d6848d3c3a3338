using UnityEngine;

/// <summary>
/// The music tracks of each music mode. AudioManager.Awake keys these lists by musicMode in a
/// Hashtable and picks a random track of the current mode (audioClips serve musicMode.normal).
/// </summary>
[System.Serializable]
public class MusicContainer
{
	public AudioClip[] mainMenuClips = new AudioClip[0];
	public AudioClip[] audioClips = new AudioClip[0];
	public AudioClip[] calmClips = new AudioClip[0];
	public AudioClip[] dynamicClips = new AudioClip[0];
	public AudioClip[] silenceClips = new AudioClip[0];
}
