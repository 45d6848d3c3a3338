// Stand-in for the Unity engine's legacy animation: Animation, AnimationState, AnimationClip,
// TrackedReference and the enums WrapMode, PlayMode, QueueMode, AnimationBlendMode, written from
// the game's calls. Nothing moves; each state keeps its time, which runs with game time times its
// speed while it plays. A clip that does not loop stops (and rewinds) at its end; CrossFade lets
// the others on the layer play out the fade; queued clips start when the others have stopped.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return !ReferenceEquals(r, null); }
	}

	public class AnimationClip : Object
	{
		float lengthValue;

		/// <summary>A placeholder clip of that many seconds (for the host).</summary>
		public AnimationClip(string name, float length)
		{
			this.name = name;
			lengthValue = length;
		}

		public float length { get { return lengthValue; } }
	}

	public class AnimationState : TrackedReference
	{
		internal Animation owner;
		internal string stateName;
		internal AnimationClip clipValue;
		internal float speedValue = 1f;
		internal double timeValue;
		internal bool playing;
		internal float weight = 1f;
		internal int layerValue;
		internal WrapMode wrapValue = WrapMode.Default;
		internal AnimationBlendMode blendValue = AnimationBlendMode.Blend;
		internal double fadeOutEnd = -1.0;   // game time at which a crossfaded-out state stops

		internal AnimationState Copy(Animation newOwner)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = newOwner;
			return s;
		}

		public AnimationClip clip { get { return clipValue; } }
		public float length { get { return clipValue == null ? 0f : clipValue.length; } }

		public float speed
		{
			get { return speedValue; }
			set { owner.Sync(); speedValue = value; }
		}

		public float time
		{
			get { owner.Sync(); return (float)timeValue; }
			set { owner.Sync(); timeValue = value; }
		}

		/// <summary>time / length (above 1 after a looping clip has wrapped).</summary>
		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}

		public int layer
		{
			get { return layerValue; }
			set { owner.Sync(); layerValue = value; }
		}

		public WrapMode wrapMode
		{
			get { return wrapValue; }
			set { owner.Sync(); wrapValue = value; }
		}

		public AnimationBlendMode blendMode { get { return blendValue; } set { blendValue = value; } }

		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapValue != WrapMode.Default) return wrapValue;
				if (owner.wrapValue != WrapMode.Default) return owner.wrapValue;
				return WrapMode.Once;
			}
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		int statesOwner;       // instance id the states belong to (a clone copies them on first use)
		AnimationClip clipValue;
		internal WrapMode wrapValue = WrapMode.Default;
		double syncedAt;       // game time of the last update of the states
		List<Queued> queue = new List<Queued>();

		struct Queued
		{
			public AnimationState state;
			public float fade;
			public PlayMode mode;
		}

		/// <summary>The default clip, played by Play(); it gets a state of its own name.</summary>
		public AnimationClip clip
		{
			get { return clipValue; }
			set
			{
				clipValue = value;
				if (value != null)
				{
					Sync();
					if (Find(value.name) == null) AddClip(value, value.name);
				}
			}
		}

		public WrapMode wrapMode
		{
			get { return wrapValue; }
			set { Sync(); wrapValue = value; }
		}

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string name]
		{
			get { Sync(); return Find(name); }
		}

		public bool isPlaying
		{
			get
			{
				Sync();
				foreach (AnimationState s in states) if (s.playing) return true;
				return false;
			}
		}

		/// <summary>Adds a clip under a state name (for the host); the first becomes the default clip.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			Sync();
			AnimationState s = Find(newName);
			if (s == null)
			{
				s = new AnimationState();
				s.owner = this;
				s.stateName = newName;
				states.Add(s);
			}
			s.clipValue = clip;
			if (clipValue == null) clipValue = clip;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public bool Play() { return clipValue != null && Play(clipValue.name); }

		/// <summary>Plays the state, stopping the others on its layer (or all); one already playing
		/// is not rewound.</summary>
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			Sync();
			AnimationState s = Find(animation);
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && (mode == PlayMode.StopAll || o.layerValue == s.layerValue)) StopState(o);
			Start(s, 1f);
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Sync();
			AnimationState s = Find(animation);
			if (s == null) return;
			FadeIn(s, fadeLength, mode);
		}

		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			Sync();
			AnimationState s = Find(animation);
			if (s == null) return;
			Start(s, targetWeight);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f,
			QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return Enqueue(animation, fadeLength, queue, mode);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers,
			PlayMode mode = PlayMode.StopSameLayer)
		{
			return Enqueue(animation, 0f, queue, mode);
		}

		/// <summary>Stops every state and rewinds it.</summary>
		public void Stop()
		{
			Sync();
			foreach (AnimationState s in states) StopState(s);
			queue.Clear();
		}

		public void Stop(string name)
		{
			Sync();
			AnimationState s = Find(name);
			if (s != null) StopState(s);
		}

		public void Rewind()
		{
			Sync();
			foreach (AnimationState s in states) s.timeValue = 0.0;
		}

		public void Rewind(string name)
		{
			Sync();
			AnimationState s = Find(name);
			if (s != null) s.timeValue = 0.0;
		}

		// ---- inside ----

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states)
				if (s.stateName == name) return s;
			return null;
		}

		static void StopState(AnimationState s)
		{
			s.playing = false;
			s.timeValue = 0.0;
			s.fadeOutEnd = -1.0;
		}

		static void Start(AnimationState s, float weight)
		{
			s.playing = true;
			s.weight = weight;
			s.fadeOutEnd = -1.0;
		}

		void FadeIn(AnimationState s, float fadeLength, PlayMode mode)
		{
			foreach (AnimationState o in states)
			{
				if (o == s || !o.playing) continue;
				if (mode != PlayMode.StopAll && o.layerValue != s.layerValue) continue;
				if (fadeLength <= 0f) StopState(o);
				else if (o.fadeOutEnd < 0.0) o.fadeOutEnd = Time.now + fadeLength;
			}
			Start(s, 1f);
		}

		AnimationState Enqueue(string animation, float fade, QueueMode queueMode, PlayMode mode)
		{
			Sync();
			AnimationState s = Find(animation);
			if (s == null) return null;
			bool othersPlaying = false;
			foreach (AnimationState o in states) if (o.playing) othersPlaying = true;
			if (queueMode == QueueMode.PlayNow || !othersPlaying)
			{
				if (fade > 0f) FadeIn(s, fade, mode);
				else Play(animation, mode);
				return s;
			}
			Queued q = new Queued();
			q.state = s;
			q.fade = fade;
			q.mode = mode;
			queue.Add(q);
			return s;
		}

		/// <summary>Brings every state's time up to the current game time.</summary>
		internal void Sync()
		{
			if (statesOwner != GetInstanceID()) TakeStates();
			double now = Time.now;
			double elapsed = now - syncedAt;
			syncedAt = now;
			if (elapsed <= 0.0 || !enabled || gameObject == null || !gameObject.activeInHierarchy) return;
			foreach (AnimationState s in states)
			{
				if (!s.playing) continue;
				if (s.fadeOutEnd >= 0.0 && now >= s.fadeOutEnd)
				{
					StopState(s);
					continue;
				}
				s.timeValue += elapsed * s.speedValue;
				WrapMode wrap = s.EffectiveWrap;
				if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong) continue;
				double length = s.length;
				if ((s.speedValue >= 0f && s.timeValue >= length) || (s.speedValue < 0f && s.timeValue <= 0.0))
					StopState(s);
			}
			if (queue.Count == 0) return;
			foreach (AnimationState s in states) if (s.playing) return;
			Queued next = queue[0];
			queue.RemoveAt(0);
			if (next.fade > 0f) FadeIn(next.state, next.fade, next.mode);
			else
			{
				foreach (AnimationState o in states)
					if (o != next.state && (next.mode == PlayMode.StopAll || o.layerValue == next.state.layerValue)) StopState(o);
				Start(next.state, 1f);
			}
		}

		// After Instantiate the clone shares the original's state objects: give it its own copies.
		void TakeStates()
		{
			List<AnimationState> own = new List<AnimationState>();
			Dictionary<AnimationState, AnimationState> map = new Dictionary<AnimationState, AnimationState>();
			foreach (AnimationState s in states)
			{
				AnimationState c = s.Copy(this);
				map[s] = c;
				own.Add(c);
			}
			List<Queued> q = new List<Queued>();
			foreach (Queued e in queue)
			{
				Queued c = e;
				if (map.TryGetValue(e.state, out AnimationState m)) c.state = m;
				q.Add(c);
			}
			states = own;
			queue = q;
			statesOwner = GetInstanceID();
		}
	}
}
