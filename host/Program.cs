using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start: boots the game at the main menu and takes typed commands in place of the mouse
	/// and keyboard. After each command it prints what OnGUI drew and the active 3D texts, where
	/// they changed.
	/// </summary>
	public static class Program
	{
		const string Help = "commands: click TEXT | clickat N | hover TEXT | mouse OBJECT [enter|down|up|exit] | key KEY | hold KEY | release KEY | "
			+ "type TEXT | axis NAME VALUE | run [N] | wait SECONDS | screen | help | quit";

		static string lastGui = "", lastTexts = "";
		static int lastLevel = -1;

		public static int Main(string[] args)
		{
			Launcher.Boot(0);
			Engine.Run(2);
			Console.WriteLine(Help);
			Print(true);
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0) continue;
				try
				{
					if (!Command(line)) break;
				}
				catch (Exception e)
				{
					Console.WriteLine("? " + e.Message);
				}
				Print(line == "screen");
			}
			if (Engine.QuitRequested) Console.WriteLine("[the game quit]");
			return 0;
		}

		/// <summary>Carries out one typed command; false to stop.</summary>
		public static bool Command(string line)
		{
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (verb)
			{
				case "quit": return false;
				case "help": Console.WriteLine(Help); return true;
				case "screen": return true;
				case "click": GUI.Click(rest); Engine.Run(2); break;
				case "clickat": GUI.ClickAt(int.Parse(rest)); Engine.Run(2); break;
				case "hover": GUI.Hover(rest.Length == 0 ? null : rest); Engine.Run(1); break;
				case "key": Input.PressKey(Key(rest)); Engine.Run(2); break;
				case "hold": Input.SetKey(Key(rest), true); Engine.Run(1); break;
				case "release": Input.SetKey(Key(rest), false); Engine.Run(1); break;
				case "type": Input.TypeText(rest); Engine.Run(1); break;
				case "axis":
					var parts = rest.Split(' ');
					Input.SetAxis(string.Join(" ", parts.Take(parts.Length - 1)), float.Parse(parts.Last(), CultureInfo.InvariantCulture));
					Engine.Run(1);
					break;
				case "run": Engine.Run(rest.Length == 0 ? 1 : int.Parse(rest)); break;
				case "wait": Engine.Run((int)Math.Ceiling(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameStep)); break;
				case "mouse": Mouse(rest); break;
				default: Console.WriteLine("? unknown command; " + Help); break;
			}
			return true;
		}

		static KeyCode Key(string name)
		{
			if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		/// <summary>The engine's mouse messages to an object by name: all three unless one is named.</summary>
		static void Mouse(string rest)
		{
			string[] words = rest.Split(' ');
			string[] which = { "enter", "down", "up", "exit" };
			string last = words.Last().ToLowerInvariant();
			bool named = words.Length > 1 && which.Contains(last);
			string path = named ? string.Join(" ", words.Take(words.Length - 1)) : rest;
			GameObject go = GameObject.Find(path);
			if (go == null) { Console.WriteLine("? no object " + path); return; }
			var collider = go.GetComponent(typeof(Collider)) as Collider;
			if (collider == null || !collider.enabled) { Console.WriteLine("? " + path + " can't be pointed at (no collider)"); return; }
			var messages = named ? new[] { last } : new[] { "enter", "down", "up" };
			foreach (string m in messages)
			{
				go.SendMessage("OnMouse" + char.ToUpper(m[0]) + m.Substring(1), SendMessageOptions.DontRequireReceiver);
				Engine.Run(1);
			}
			Engine.Run(1);
		}

		static void Print(bool always)
		{
			if (Application.loadedLevel != lastLevel)
			{
				lastLevel = Application.loadedLevel;
				Console.WriteLine("== scene " + Application.loadedLevel + " (" + Application.loadedLevelName + ")");
			}
			string gui = string.Join("\n", GUI.Drawn.Where(r => !string.IsNullOrEmpty(r.text) && r.kind != "Group")
				.Select(r => "  [" + r.kind + "] " + r.text.Replace("\n", " / ")).Distinct());
			string texts = string.Join("\n", Engine.AllObjects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents(typeof(TextMesh)).Cast<TextMesh>())
				.Where(t => !string.IsNullOrEmpty(t.text) && t.renderer != null && t.renderer.enabled).Select(t => "  <" + t.gameObject.name + "> " + t.text.Replace("\n", " / ")));
			if (always || gui != lastGui) Console.WriteLine("-- screen:\n" + (gui.Length == 0 ? "  (nothing drawn)" : gui));
			if (always || texts != lastTexts) Console.WriteLine("-- 3D texts:\n" + (texts.Length == 0 ? "  (none)" : texts));
			lastGui = gui;
			lastTexts = texts;
		}
	}
}
