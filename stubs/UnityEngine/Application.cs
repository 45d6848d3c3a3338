// Stand-in for the Unity engine (UnityEngine.Application), written from the game's calls.
// Level loads are recorded and carried out by Engine at the end of the frame (Engine.SceneLoader
// builds the scene); Quit and OpenURL are recorded for the host.
using System;

namespace UnityEngine
{
	public sealed class Application
	{
		/// <summary>Set by Engine on a load request, or by the host (see Engine.SetLoadedLevel).</summary>
		public static int loadedLevel { get; set; }
		public static string loadedLevelName { get; set; } = "";

		public static string dataPath { get { return Engine.DataPath; } }
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(-1, name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, null); }

		public static void OpenURL(string url) { Engine.LastOpenedURL = url; }
		public static void Quit() { Engine.QuitRequested = true; }
	}
}
