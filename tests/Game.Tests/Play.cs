using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// What a player does, through the host's scenes: a fresh save folder (HOME), the game booted
	/// at a scene, frames run, GUI clicked, keys pressed, objects moused.
	/// </summary>
	public static class Play
	{
		public static readonly string Home = Path.Combine(Path.GetTempPath(), "game-tests-home-" + Environment.ProcessId);

		/// <summary>The save folder the game uses outside the editor (~/GameSaves).</summary>
		public static string SaveDir { get { return Path.Combine(Home, "GameSaves"); } }

		/// <summary>A scratch copy of data/: the game writes its hall of fame (scData.k) beside its data;
		/// each test starts from the table the game ships.</summary>
		static string data, shippedScores;

		public static void Fresh(int scene = 0, Action<string> prepare = null)
		{
			if (data == null)
			{
				data = Home + "-data";
				shippedScores = File.ReadAllText(Path.Combine(Engine.DataPath, "scData.k"));
				foreach (var f in Directory.GetFiles(Engine.DataPath, "*", SearchOption.AllDirectories))
				{
					var to = Path.Combine(data, Path.GetRelativePath(Engine.DataPath, f));
					Directory.CreateDirectory(Path.GetDirectoryName(to));
					File.Copy(f, to, true);
				}
				Engine.DataPath = data;
			}
			File.WriteAllText(Path.Combine(data, "scData.k"), shippedScores);
			if (Directory.Exists(Home)) Directory.Delete(Home, true);
			Directory.CreateDirectory(Home);
			Environment.SetEnvironmentVariable("HOME", Home);
			Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Home);
			if (prepare != null)
			{
				Directory.CreateDirectory(SaveDir);
				prepare(SaveDir);
			}
			UnityEngine.Random.seed = 1;
			Host.Launcher.Boot(scene);
		}

		public static void Frames(int n) { Engine.Run(n); }

		public static T Get<T>(GameObject go) where T : Component { return (T)go.GetComponent(typeof(T)); }

		public static PlayerScript Ps { get { return Get<PlayerScript>(Host.LevelScene.Player); } }

		/// <summary>Asserts the game's callbacks threw nothing, showing the first errors.</summary>
		public static void NoErrors(ITestOutputHelper output)
		{
			foreach (var e in Engine.Errors.Distinct().Take(5)) output.WriteLine(e.Length > 1500 ? e.Substring(0, 1500) : e);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>Clicks the OnGUI control with that text (or tooltip) and runs a frame.</summary>
		public static void Click(string text, int frames = 2)
		{
			GUI.Click(text);
			Engine.Run(frames);
		}

		public static void Key(KeyCode key, int frames = 2)
		{
			Input.PressKey(key);
			Engine.Run(frames);
		}

		/// <summary>Sends the mouse messages the engine sends to the collider under the cursor.</summary>
		public static void Mouse(string path, params string[] messages)
		{
			var go = GameObject.Find(path);
			Assert.True(go != null, "no object " + path);
			var collider = go.GetComponent(typeof(Collider)) as Collider;
			Assert.True(collider != null && collider.enabled, path + " has no collider to point at");
			foreach (var m in messages.Length == 0 ? new[] { "OnMouseEnter", "OnMouseDown", "OnMouseUp" } : messages)
				go.SendMessage(m, SendMessageOptions.DontRequireReceiver);
			Engine.Run(2);
		}

		public static bool Shows(string text)
		{
			return GUI.Drawn.Any(r => r.text != null && r.text.Contains(text));
		}

		public static string Screen()
		{
			return string.Join(" | ", GUI.Drawn.Where(r => !string.IsNullOrEmpty(r.text)).Select(r => r.text));
		}
	}
}
