// Stand-in for the Unity engine (UnityEngine.Time), written from the game's calls.
// Engine.Step advances the clock by a fixed 0.02 s a frame, scaled by timeScale.
using System;

namespace UnityEngine
{
	public sealed class Time
	{
		internal static double now;             // scaled game time at the start of this frame
		internal static double levelLoadTime;   // game time when the current level was loaded
		internal static double realtime;        // unscaled seconds since start
		internal static float delta = Engine.FrameStep;
		internal static float fixedDelta = Engine.FrameStep;
		internal static float scale = 1f;
		internal static int frames;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }

		public static float fixedDeltaTime
		{
			get { return fixedDelta; }
			set { fixedDelta = value > 0.0001f ? value : 0.0001f; }
		}

		/// <summary>0 stops game time (pause); values are clamped to 0..100 as in the engine.</summary>
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : (value > 100f ? 100f : value); }
		}

		public static int frameCount { get { return frames; } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }

		internal static void Reset()
		{
			now = 0; levelLoadTime = 0; realtime = 0;
			delta = Engine.FrameStep; fixedDelta = Engine.FrameStep; scale = 1f; frames = 0;
		}
	}
}
