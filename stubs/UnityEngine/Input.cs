// Stand-in for the Unity engine: Input, written from the game's calls.
// There is no keyboard or mouse: the host says what is held, pressed, moved and typed, and
// the game reads it back as the engine would answer. "Down" and "up" come from comparing the
// held keys with those held at the end of the previous frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Prev = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_ReleaseAtEnd = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		private static readonly Dictionary<string, float> s_PrevAxes = new Dictionary<string, float>();
		private static string s_InputString = string.Empty;
		private static Vector3 s_MousePosition = Vector3.zero;

		// The input manager's virtual axes and buttons: the keys that drive each one.
		private static readonly Dictionary<string, KeyCode[]> s_PositiveKeys = new Dictionary<string, KeyCode[]>
		{
			{ "Horizontal", new KeyCode[] { KeyCode.D, KeyCode.RightArrow } },
			{ "Vertical", new KeyCode[] { KeyCode.W, KeyCode.UpArrow } },
			{ "Fire1", new KeyCode[] { KeyCode.Mouse0, KeyCode.LeftControl } },
			{ "Fire2", new KeyCode[] { KeyCode.Mouse1, KeyCode.LeftAlt } },
			{ "Fire3", new KeyCode[] { KeyCode.Mouse2, KeyCode.LeftApple } },
			{ "Jump", new KeyCode[] { KeyCode.Space } },
			{ "Mouse X", new KeyCode[0] },
			{ "Mouse Y", new KeyCode[0] },
			{ "Mouse ScrollWheel", new KeyCode[0] },
		};

		private static readonly Dictionary<string, KeyCode[]> s_NegativeKeys = new Dictionary<string, KeyCode[]>
		{
			{ "Horizontal", new KeyCode[] { KeyCode.A, KeyCode.LeftArrow } },
			{ "Vertical", new KeyCode[] { KeyCode.S, KeyCode.DownArrow } },
		};

		private static KeyCode[] PositiveKeys(string name)
		{
			KeyCode[] keys;
			if (name == null || !s_PositiveKeys.TryGetValue(name, out keys))
				throw new ArgumentException("Input Axis " + name + " is not setup.");
			return keys;
		}

		private static KeyCode[] NegativeKeys(string name)
		{
			KeyCode[] keys;
			if (s_NegativeKeys.TryGetValue(name, out keys)) return keys;
			return new KeyCode[0];
		}

		private static bool AnyIn(HashSet<KeyCode> set, KeyCode[] keys)
		{
			foreach (KeyCode k in keys) if (set.Contains(k)) return true;
			return false;
		}

		private static float AxisValue(string axisName, HashSet<KeyCode> keys, Dictionary<string, float> axes)
		{
			KeyCode[] pos = PositiveKeys(axisName);
			float set;
			if (axes.TryGetValue(axisName, out set) && set != 0f) return set;
			float v = 0f;
			if (AnyIn(keys, pos)) v += 1f;
			if (AnyIn(keys, NegativeKeys(axisName))) v -= 1f;
			return v;
		}

		public static float GetAxis(string axisName) { return AxisValue(axisName, s_Held, s_Axes); }

		// A virtual button is held while one of its keys is held or its axis is off zero.
		private static bool ButtonHeld(string buttonName, HashSet<KeyCode> keys, Dictionary<string, float> axes)
		{
			KeyCode[] pos;
			if (buttonName == null || !s_PositiveKeys.TryGetValue(buttonName, out pos))
				throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			if (AnyIn(keys, pos) || AnyIn(keys, NegativeKeys(buttonName))) return true;
			float v;
			return axes.TryGetValue(buttonName, out v) && v != 0f;
		}

		public static bool GetButton(string buttonName) { return ButtonHeld(buttonName, s_Held, s_Axes); }

		public static bool GetButtonDown(string buttonName)
		{
			return ButtonHeld(buttonName, s_Held, s_Axes) && !ButtonHeld(buttonName, s_Prev, s_PrevAxes);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !ButtonHeld(buttonName, s_Held, s_Axes) && ButtonHeld(buttonName, s_Prev, s_PrevAxes);
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Prev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Prev.Contains(key); }

		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

		public static bool GetMouseButtonDown(int button) { return GetKeyDown(MouseKey(button)); }

		private static KeyCode MouseKey(int button)
		{
			if (button < 0 || button > 6) throw new ArgumentException("Invalid mouse button index.");
			return KeyCode.Mouse0 + button;
		}

		public static bool anyKey { get { return s_Held.Count > 0; } }

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in s_Held) if (!s_Prev.Contains(k)) return true;
				return false;
			}
		}

		// The characters typed this frame ("\b" for backspace, "\n" for return).
		public static string inputString { get { return s_InputString; } }

		// In pixels, from the bottom left corner of the screen.
		public static Vector3 mousePosition { get { return s_MousePosition; } }

		// The engine's names for keys, as GetKey("...") takes them.
		internal static KeyCode KeyFromName(string name)
		{
			KeyCode key;
			if (name != null && s_KeyNames.TryGetValue(name.ToLowerInvariant(), out key)) return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		private static readonly Dictionary<string, KeyCode> s_KeyNames = BuildKeyNames();

		private static Dictionary<string, KeyCode> BuildKeyNames()
		{
			Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>();
			for (char c = 'a'; c <= 'z'; c++) d[c.ToString()] = KeyCode.A + (c - 'a');
			for (int i = 0; i <= 9; i++)
			{
				d[i.ToString()] = KeyCode.Alpha0 + i;
				d["[" + i + "]"] = KeyCode.Keypad0 + i;
			}
			for (int i = 1; i <= 15; i++) d["f" + i] = KeyCode.F1 + (i - 1);
			for (int i = 0; i <= 6; i++) d["mouse " + i] = KeyCode.Mouse0 + i;
			d["[.]"] = KeyCode.KeypadPeriod;
			d["[/]"] = KeyCode.KeypadDivide;
			d["[*]"] = KeyCode.KeypadMultiply;
			d["[-]"] = KeyCode.KeypadMinus;
			d["[+]"] = KeyCode.KeypadPlus;
			d["equals"] = KeyCode.KeypadEquals;
			d["enter"] = KeyCode.KeypadEnter;
			d["up"] = KeyCode.UpArrow;
			d["down"] = KeyCode.DownArrow;
			d["left"] = KeyCode.LeftArrow;
			d["right"] = KeyCode.RightArrow;
			d["space"] = KeyCode.Space;
			d["escape"] = KeyCode.Escape;
			d["return"] = KeyCode.Return;
			d["tab"] = KeyCode.Tab;
			d["backspace"] = KeyCode.Backspace;
			d["delete"] = KeyCode.Delete;
			d["insert"] = KeyCode.Insert;
			d["home"] = KeyCode.Home;
			d["end"] = KeyCode.End;
			d["page up"] = KeyCode.PageUp;
			d["page down"] = KeyCode.PageDown;
			d["left shift"] = KeyCode.LeftShift;
			d["right shift"] = KeyCode.RightShift;
			d["left ctrl"] = KeyCode.LeftControl;
			d["right ctrl"] = KeyCode.RightControl;
			d["left alt"] = KeyCode.LeftAlt;
			d["right alt"] = KeyCode.RightAlt;
			d["left cmd"] = KeyCode.LeftApple;
			d["right cmd"] = KeyCode.RightApple;
			d["-"] = KeyCode.Minus;
			d["="] = KeyCode.Equals;
			d[","] = KeyCode.Comma;
			d["."] = KeyCode.Period;
			d["/"] = KeyCode.Slash;
			d[";"] = KeyCode.Semicolon;
			d["'"] = KeyCode.Quote;
			d["["] = KeyCode.LeftBracket;
			d["]"] = KeyCode.RightBracket;
			d["\\"] = KeyCode.Backslash;
			d["`"] = KeyCode.BackQuote;
			return d;
		}

		// ---- The host's side: what the player does. ----

		// Holds the key down (held = true) or lets it go, from this frame on.
		public static void SetKey(KeyCode key, bool held)
		{
			if (held) s_Held.Add(key);
			else s_Held.Remove(key);
			s_ReleaseAtEnd.Remove(key);
		}

		// Presses the key for one frame: down this frame, up the next.
		public static void PressKey(KeyCode key)
		{
			s_Held.Add(key);
			s_ReleaseAtEnd.Add(key);
		}

		// One click: the button goes down this frame and up the next.
		public static void ClickMouse(int button) { PressKey(MouseKey(button)); }

		// Sets a virtual axis; "Mouse X", "Mouse Y" and "Mouse ScrollWheel" last one frame,
		// the others stay until set again.
		public static void SetAxis(string axisName, float value)
		{
			PositiveKeys(axisName);
			s_Axes[axisName] = value;
		}

		// The characters arrive as this frame's inputString.
		public static void TypeText(string text)
		{
			if (text != null) s_InputString += text;
		}

		public static void SetMousePosition(Vector3 position) { s_MousePosition = position; }

		// ---- The engine's side. ----

		// At the end of each frame: what is held now is what the next frame compares with.
		internal static void EndFrame()
		{
			s_Prev.Clear();
			s_Prev.UnionWith(s_Held);
			s_Held.ExceptWith(s_ReleaseAtEnd);
			s_ReleaseAtEnd.Clear();
			s_PrevAxes.Clear();
			foreach (KeyValuePair<string, float> kv in s_Axes) s_PrevAxes[kv.Key] = kv.Value;
			// Mouse movement is a per-frame delta.
			s_Axes.Remove("Mouse X");
			s_Axes.Remove("Mouse Y");
			s_Axes.Remove("Mouse ScrollWheel");
			s_InputString = string.Empty;
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_Prev.Clear();
			s_ReleaseAtEnd.Clear();
			s_Axes.Clear();
			s_PrevAxes.Clear();
			s_InputString = string.Empty;
			s_MousePosition = Vector3.zero;
		}
	}
}
