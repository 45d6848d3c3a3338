// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener and AudioRolloffMode,
// written from the game's calls. Nothing is heard; a playing source keeps its play position,
// which runs with unscaled time (as sound does in the engine) times the pitch, and it stops at the
// end of its clip unless it loops. Clips are blank placeholders with a name and a length.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}

	public class AudioClip : Object
	{
		float lengthValue;

		/// <summary>A placeholder clip of that many seconds (for the host).</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			lengthValue = length;
		}

		public float length { get { return lengthValue; } }
	}

	public class AudioListener : Behaviour
	{
		static float volumeValue = 1f;

		public static float volume { get { return volumeValue; } set { volumeValue = value; } }

		internal static void Reset() { volumeValue = 1f; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip clipValue;
		float volumeValue = 1f;
		float pitchValue = 1f;
		bool loopValue;
		int priorityValue = 128;
		AudioRolloffMode rolloffValue = AudioRolloffMode.Logarithmic;
		float dopplerValue = 1f;
		float panValue = 1f;
		bool ignoreListenerVolumeValue;

		bool playing;
		bool paused;
		double position;     // seconds into the clip
		double syncedAt;     // unscaled time of the last update of position

		public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
		public float volume { get { return volumeValue; } set { volumeValue = Math.Max(0f, Math.Min(1f, value)); } }
		public float pitch { get { return pitchValue; } set { Sync(); pitchValue = value; } }
		public bool loop { get { return loopValue; } set { Sync(); loopValue = value; } }
		public int priority { get { return priorityValue; } set { priorityValue = value; } }
		public AudioRolloffMode rolloffMode { get { return rolloffValue; } set { rolloffValue = value; } }
		public float dopplerLevel { get { return dopplerValue; } set { dopplerValue = value; } }
		public float panLevel { get { return panValue; } set { panValue = value; } }
		public bool ignoreListenerVolume { get { return ignoreListenerVolumeValue; } set { ignoreListenerVolumeValue = value; } }

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get { Sync(); return (float)position; }
			set
			{
				Sync();
				position = Math.Max(0.0, value);
			}
		}

		/// <summary>True while playing and not paused; false once a clip that does not loop has ended.</summary>
		public bool isPlaying { get { Sync(); return playing && !paused; } }

		/// <summary>Plays from the start, or from where it was paused (or from the time set while stopped).</summary>
		public void Play()
		{
			Sync();
			if (playing && !paused) position = 0.0;
			playing = true;
			paused = false;
			syncedAt = Time.realtime;
			if (clipValue == null) playing = false;
		}

		public void Pause()
		{
			Sync();
			if (playing) paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0.0;
			syncedAt = Time.realtime;
		}

		// Brings the play position up to now.
		void Sync()
		{
			double now = Time.realtime;
			double elapsed = now - syncedAt;
			syncedAt = now;
			if (!playing || paused || elapsed <= 0.0) return;
			position += elapsed * pitchValue;
			double length = clipValue == null ? 0.0 : clipValue.length;
			if (position < length) return;
			if (loopValue && length > 0.0) position %= length;
			else
			{
				playing = false;
				position = 0.0;
			}
		}

		/// <summary>Plays the clip from a new object at the point, which goes away when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}
	}
}
