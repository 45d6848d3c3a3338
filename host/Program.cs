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
		const string Help = "commands: click TEXT | clickat N | hover TEXT | point X Y | slider N VALUE | mouse OBJECT[#N] [enter|down|up|exit] | "
			+ "key KEY | hold KEY | release KEY | type TEXT | axis NAME VALUE | run [N] | wait SECONDS | screen | help | quit";
		/// <summary>The engine's mouse axes move by a tenth of the pixels the pointer moves.</summary>
		const float MouseSensitivity = 0.1f;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static string lastGui = "", lastTexts = "", lastOverlays = "", lastMusic = "";
		static int lastLevel = -1;

		public static int Main(string[] args)
		{
			// --edit EDIT: the levels get the balance editor (GPEditor) with that edit.
			int edit = Array.IndexOf(args, "--edit");
			if (edit >= 0 && edit + 1 < args.Length) LevelScene.BalanceEdit = (GPEditType)Enum.Parse(typeof(GPEditType), args[edit + 1], true);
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
				case "point": Point(rest); break;
				case "slider":
					string[] slider = rest.Split(' ');
					if (GUI.Drawn.ElementAtOrDefault(int.Parse(slider[0]))?.kind != "Slider") { Console.WriteLine("? no slider #" + slider[0]); return true; }
					GUI.SetSliderValueAt(int.Parse(slider[0]), float.Parse(slider[1], Inv));
					Engine.Run(2);
					break;
				case "key": Input.PressKey(Key(rest)); Engine.Run(2); break;
				case "hold": Input.SetKey(Key(rest), true); Engine.Run(1); break;
				case "release": Input.SetKey(Key(rest), false); Engine.Run(1); break;
				case "type": Input.TypeText(rest); Engine.Run(1); break;
				case "axis":
					var parts = rest.Split(' ');
					Input.SetAxis(string.Join(" ", parts.Take(parts.Length - 1)), float.Parse(parts.Last(), Inv));
					Engine.Run(1);
					break;
				case "run": Engine.Run(rest.Length == 0 ? 1 : int.Parse(rest)); break;
				case "wait": Engine.Run((int)Math.Ceiling(float.Parse(rest, Inv) / Engine.FrameStep)); break;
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

		/// <summary>Moves the pointer to X Y (screen pixels from the bottom left); the mouse axes move with it for a frame.</summary>
		static void Point(string rest)
		{
			string[] xy = rest.Split(' ');
			Vector3 from = Input.mousePosition, to = new Vector3(float.Parse(xy[0], Inv), float.Parse(xy[1], Inv), 0f);
			Input.SetMousePosition(to);
			Input.SetAxis("Mouse X", (to.x - from.x) * MouseSensitivity);
			Input.SetAxis("Mouse Y", (to.y - from.y) * MouseSensitivity);
			GUI.Hover(null);
			Engine.Run(1);
		}

		/// <summary>The engine's mouse messages to an object by name (OBJECT#N: the Nth active one of
		/// that name that has a collider): all three unless one is named.</summary>
		static void Mouse(string rest)
		{
			string[] words = rest.Split(' ');
			string[] which = { "enter", "down", "up", "exit" };
			string last = words.Last().ToLowerInvariant();
			bool named = words.Length > 1 && which.Contains(last);
			string path = named ? string.Join(" ", words.Take(words.Length - 1)) : rest;
			int hash = path.LastIndexOf('#');
			string name = hash > 0 ? path.Substring(0, hash) : path;
			GameObject go = hash > 0 && int.TryParse(path.Substring(hash + 1), out int nth)
				? Engine.AllObjects.Where(g => g.name == name && g.activeInHierarchy && Pointable(g)).ElementAtOrDefault(nth - 1)
				: GameObject.Find(path);
			if (go == null) { Console.WriteLine("? no object " + path); return; }
			if (!Pointable(go)) { Console.WriteLine("? " + path + " can't be pointed at (no collider)"); return; }
			var messages = named ? new[] { last } : new[] { "enter", "down", "up" };
			foreach (string m in messages)
			{
				go.SendMessage("OnMouse" + char.ToUpper(m[0]) + m.Substring(1), SendMessageOptions.DontRequireReceiver);
				Engine.Run(1);
			}
			Engine.Run(1);
		}

		static bool Pointable(GameObject go)
		{
			var collider = go.GetComponent(typeof(Collider)) as Collider;
			return collider != null && collider.enabled;
		}

		/// <summary>Prints the scene, OnGUI's rows, the 3D texts (a lit item's colour), the GUI overlays and the music, where they changed.</summary>
		public static void Print(bool always)
		{
			if (Application.loadedLevel != lastLevel)
			{
				lastLevel = Application.loadedLevel;
				Console.WriteLine("== scene " + Application.loadedLevel + " (" + Application.loadedLevelName + ")");
			}
			// A row drawn again at the same place (and kind) is printed once.
			string gui = string.Join("\n", GUI.Drawn.Select((r, i) => (r, i))
				.DistinctBy(x => (x.r.kind, x.r.text, x.r.image, x.r.rect.x, x.r.rect.y)).Select(x => Row(x.r, x.i)).Where(row => row != null));
			var shown = Engine.AllObjects.Where(g => g.activeInHierarchy).ToList();
			string texts = string.Join("\n", shown.SelectMany(g => g.GetComponents(typeof(TextMesh)).Cast<TextMesh>())
				.Where(t => !string.IsNullOrEmpty(t.text) && t.renderer != null && t.renderer.enabled).Select(t => "  <" + t.gameObject.name + "> " + t.text.Replace("\n", " / ") + Lit(t.renderer.material))
				// The pause menu's items carry no text here: their names stand for them.
				.Concat(shown.Where(g => g.GetComponent(typeof(GamePauseElements)) != null && g.GetComponent(typeof(TextMesh)) == null)
					.Select(g => "  <" + g.name + ">" + Lit(g.renderer.material))));
			string overlays = string.Join("\n", shown.SelectMany(g => g.GetComponents(typeof(GUIElement)).Cast<GUIElement>()).Where(e => e.enabled).Select(Overlay).Where(o => o != null));
			var audio = GameObject.Find("AudioManager");
			var source = audio == null ? null : ((AudioManager)audio.GetComponent(typeof(AudioManager)))?.musicSource;
			string music = source != null && source.isPlaying && source.clip != null ? source.clip.name : "(none)";
			if (always || gui != lastGui) Console.WriteLine("-- screen:\n" + (gui.Length == 0 ? "  (nothing drawn)" : gui));
			if (always || texts != lastTexts) Console.WriteLine("-- 3D texts:\n" + (texts.Length == 0 ? "  (none)" : texts));
			if (always || overlays != lastOverlays) Console.WriteLine("-- overlays:\n" + (overlays.Length == 0 ? "  (none)" : overlays));
			if (always || music != lastMusic) Console.WriteLine("-- music: " + music);
			lastGui = gui;
			lastTexts = texts;
			lastOverlays = overlays;
			lastMusic = music;
		}

		/// <summary>A drawn control's row: its text (a toolbar's chosen one marked), else its image and drawn
		/// size, else a button's number for `clickat`; a slider's value and its number for `slider`.</summary>
		static string Row(GUI.Record r, int index)
		{
			if (r.kind == "Slider") return "  [Slider #" + index + "] " + r.value.ToString("0.##", Inv);
			if (r.kind == "Group") return null;
			if (!string.IsNullOrEmpty(r.text)) return "  [" + r.kind + "] " + r.text.Replace("\n", " / ") + (r.kind == "Toolbar" && r.value == 1f ? " (chosen)" : "");
			// A button or toggle drawn by its style alone (an arrow, a switch): its number for `clickat`.
			if (r.image == null) return r.kind == "Button" || r.kind == "Toggle" ? "  [" + r.kind + " #" + index + "]" : null;
			return "  [" + r.kind + "] " + r.image.name + " " + Math.Round(r.rect.width) + "x" + Math.Round(r.rect.height);
		}

		/// <summary>A 3D item's colour where it is not the idle one (the menu's and the pause menu's items, pointed at).</summary>
		static string Lit(Material m)
		{
			if (m == null || m.color == MenuScene.Idle) return "";
			return " (lit " + string.Join(" ", new[] { m.color.r, m.color.g, m.color.b }.Select(v => v.ToString("0.##", Inv))) + ")";
		}

		/// <summary>A GUIText's text; a GUITexture's texture and its colour's alpha.</summary>
		static string Overlay(GUIElement e)
		{
			if (e is GUIText t) return string.IsNullOrEmpty(t.text) ? null : "  (" + e.gameObject.name + ") " + t.text.Replace("\n", " / ");
			var tex = (GUITexture)e;
			return "  (" + e.gameObject.name + ") " + (tex.texture != null ? tex.texture.name : "(no texture)") + " alpha " + tex.color.a.ToString("0.##", Inv);
		}
	}
}
