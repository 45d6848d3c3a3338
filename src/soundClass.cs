using UnityEngine;

/// <summary>
/// One sound as CastSound plays it: the source, its audio channel id, how long it plays, its fades
/// and pitch. CastSound's Play/Pause/Stop coroutines drive status; isStopped() tells the owner
/// (AudioManager for the music) that the sound has ended.
/// </summary>
[System.Serializable]
public class soundClass
{
	public AudioSource audioSource;
	public soundStatus status;
	// CastSound.Play waits (about 20 frames) for this flag before it starts the sound.
	public bool initiated;
	// Index into AudioManager.audioChannels; -1 means no channel.
	public int id = -1;
	// Seconds to play; 0 on a non-looping source means the clip's length.
	public float playTime;
	public float pitch = 1;
	public PitchSettings pitchSettings;
	public AudioRolloffMode rollOffMode = AudioRolloffMode.Logarithmic;
	public float maxVolume = 1;
	// Volume change per second during the fades, set by CastSound.
	public float stepVolume;
	public float changeVolumeTime;
	public bool increaseVolume;
	public bool decreaseVolume;
	// The source's GameObject is destroyed once the sound ends.
	public bool playOnce;
	// Whether AudioManager's channels limit how many copies of this clip play at once.
	public bool controllableByChannels;
	private bool music;

	// Inspector-made sounds (TimeBomb) are set up by their owner, which marks them initiated.
	public soundClass()
	{
	}

	/// <summary>
	/// A ready sound: Stopped and initiated, so CastSound.Play starts it at once. Its full volume is
	/// the source's volume now. Without an id (below zero) the channel is the one whose clip name
	/// matches the source's clip, as AudioManager.getChannelID finds it, or stays -1.
	/// </summary>
	public soundClass(AudioSource audioSource, int id, float playTime, bool increaseVolume, bool decreaseVolume, float changeVolumeTime, PitchSettings pitchSettings, AudioRolloffMode rollOffMode, bool playOnce)
	{
		this.audioSource = audioSource;
		this.id = id;
		this.playTime = playTime;
		this.increaseVolume = increaseVolume;
		this.decreaseVolume = decreaseVolume;
		this.changeVolumeTime = changeVolumeTime;
		this.pitchSettings = pitchSettings;
		this.rollOffMode = rollOffMode;
		this.playOnce = playOnce;
		if (audioSource != null)
		{
			maxVolume = audioSource.volume;
			if (this.id < 0)
				this.id = ChannelOf(audioSource.clip);
		}
		status = soundStatus.Stopped;
		initiated = true;
	}

	private static int ChannelOf(AudioClip clip)
	{
		if (clip == null || AudioManager.audioChannels == null)
			return -1;
		for (int i = 0; i < AudioManager.audioChannels.Length; i++)
			if (AudioManager.audioChannels[i].name == clip.name)
				return i;
		return -1;
	}

	// Music is not paused with the game and its pitch does not follow Time.timeScale.
	public virtual bool isMusic()
	{
		return music;
	}

	public virtual void setIsMusic(bool isMusic)
	{
		music = isMusic;
	}

	public virtual bool isStopped()
	{
		return status == soundStatus.Stopped;
	}
}
