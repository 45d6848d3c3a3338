// Stand-in for the Unity engine: Screen, Resolution and QualitySettings, written from the game's calls.
// A screen of 1024x768 pixels in a window until the game asks for another mode.
using System;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		private const int DefaultWidth = 1024;
		private const int DefaultHeight = 768;

		private static int s_Width = DefaultWidth;
		private static int s_Height = DefaultHeight;
		private static bool s_FullScreen;
		private static bool s_ShowCursor = true;

		// The modes the display offers, smallest first (the engine lists them so).
		private static readonly int[,] s_Modes = new int[,]
		{
			{ 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1920, 1080 },
		};

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		public static Resolution[] resolutions
		{
			get
			{
				Resolution[] list = new Resolution[s_Modes.GetLength(0)];
				for (int i = 0; i < list.Length; i++)
				{
					list[i].width = s_Modes[i, 0];
					list[i].height = s_Modes[i, 1];
					list[i].refreshRate = 60;
				}
				return list;
			}
		}

		public static bool fullScreen { get { return s_FullScreen; } set { s_FullScreen = value; } }

		public static bool showCursor { get { return s_ShowCursor; } set { s_ShowCursor = value; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width <= 0 || height <= 0) return;
			s_Width = width;
			s_Height = height;
			s_FullScreen = fullscreen;
		}

		internal static void Reset()
		{
			s_Width = DefaultWidth;
			s_Height = DefaultHeight;
			s_FullScreen = false;
			s_ShowCursor = true;
		}
	}

	// The engine's six quality levels, 0 (fastest) to 5 (fantastic).
	public static class QualitySettings
	{
		private const int LevelCount = 6;
		private const int DefaultLevel = 3;
		private static int s_Level = DefaultLevel;

		public static int GetQualityLevel() { return s_Level; }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = Mathf.Clamp(index, 0, LevelCount - 1);
		}

		internal static void Reset() { s_Level = DefaultLevel; }
	}
}
