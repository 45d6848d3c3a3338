// Stand-in for the Unity engine: the immediate-mode GUI (GUI, Event), written from the game's calls.
// Nothing is drawn. Each frame's OnGUI pass is recorded control by control (GUI.Drawn) so the
// host can print the screen and tests can read it; the host clicks a control by its text
// (GUI.Click), hovers it (GUI.Hover, or by the mouse position), and types into text fields
// through Input.TypeText. The pass is the engine's Repaint event.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Event
	{
		private static Event s_Current;

		public EventType type { get; set; }

		// In GUI space: pixels from the top left corner of the screen.
		public Vector2 mousePosition { get; set; }

		// The event being handled; there is one only while OnGUI runs.
		public static Event current { get { return s_Current; } set { s_Current = value; } }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		// One control drawn in an OnGUI pass: its kind ("Label", "Box", "Button", "Toggle",
		// "Toolbar" (one a choice), "TextField", "Slider", "Texture", "Group", "ScrollView",
		// "Window"), its text (a GUIContent's text, "" for an image, the field's text for a
		// TextField), its place on the screen (group offsets applied), and its tooltip.
		public class Record
		{
			public string kind;
			public string text;
			public Rect rect;
			public string tooltip;
			public Texture image;
			// A toggle's state or whether a toolbar's choice is the chosen one (1 or 0), a
			// slider's value.
			public float value;
			// GUI.enabled when it was drawn: a disabled button cannot be clicked.
			public bool enabled;
			public int depth;

			public override string ToString()
			{
				string s = kind + " \"" + text + "\"";
				if (!string.IsNullOrEmpty(tooltip)) s += " tooltip \"" + tooltip + "\"";
				if (image != null) s += " image " + image.name;
				if (kind == "Toggle" || kind == "Toolbar" || kind == "Slider") s += " value " + value.ToString(CultureInfo.InvariantCulture);
				if (!enabled) s += " (disabled)";
				return s;
			}
		}

		// The controls of the last completed OnGUI pass, in the order they were drawn.
		public static List<Record> Drawn = new List<Record>();

		private static List<Record> s_Building = new List<Record>();
		private static readonly List<Vector2> s_Offsets = new List<Vector2>();
		private static string s_PendingClick;
		private static int s_PendingClickIndex = -1;
		private static bool s_ClickUsed;
		private static string s_Hover;
		private static bool s_SliderSet;
		private static float s_SliderValue;
		private static int s_SliderIndex = -1;
		private static GUISkin s_Skin;
		private static string s_Tooltip = string.Empty;

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null) s_Skin = new GUISkin();
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		public static int depth { get; set; }

		private static bool s_Enabled = true;
		public static bool enabled { get { return s_Enabled; } set { s_Enabled = value; } }

		// True once a control has changed its value in this pass.
		public static bool changed { get; set; }

		// The tooltip of the control under the mouse, once that control has been drawn.
		public static string tooltip
		{
			get { return s_Tooltip; }
			set { s_Tooltip = value ?? string.Empty; }
		}

		// ---- The host's side. ----

		// The next Button/Toggle/Toolbar choice whose text or tooltip is this answers as
		// clicked (once), if it is drawn while GUI.enabled in the coming pass.
		public static void Click(string text)
		{
			s_PendingClick = text;
			s_PendingClickIndex = -1;
		}

		// Clicks the control at that index of GUI.Drawn, when the coming pass draws it again
		// (for controls without text, such as the settings' toggles).
		public static void ClickAt(int index)
		{
			s_PendingClick = null;
			s_PendingClickIndex = index;
		}

		// Whether the last click asked for found its control.
		public static bool LastClickHit { get; private set; }

		// Puts the mouse over the control with this text or tooltip, in every pass from now on;
		// null takes it away.
		public static void Hover(string text) { s_Hover = text; }

		// The next slider drawn returns this value (once).
		public static void SetNextSliderValue(float value)
		{
			s_SliderSet = true;
			s_SliderValue = value;
			s_SliderIndex = -1;
		}

		// The slider at that index of GUI.Drawn returns this value (once), when the coming pass
		// draws it again.
		public static void SetSliderValueAt(int index, float value)
		{
			SetNextSliderValue(value);
			s_SliderIndex = index;
		}

		// ---- The engine's side: one pass of OnGUI a frame. ----

		internal static void BeginFrame()
		{
			s_Building = new List<Record>();
			s_Offsets.Clear();
			s_Tooltip = string.Empty;
			s_Enabled = true;
			changed = false;
			Vector3 m = Input.mousePosition;
			Event e = new Event();
			e.type = EventType.Repaint;
			e.mousePosition = new Vector2(m.x, Screen.height - m.y);
			Event.current = e;
		}

		// Before each component's OnGUI: each has its own tooltip and groups, as in the engine.
		internal static void BeginOnGUI()
		{
			s_Offsets.Clear();
			s_Tooltip = string.Empty;
			s_Enabled = true;
		}

		internal static void EndFrame()
		{
			Drawn = s_Building;
			if (s_PendingClick != null || s_PendingClickIndex >= 0) LastClickHit = s_ClickUsed;
			s_PendingClick = null;
			s_PendingClickIndex = -1;
			s_ClickUsed = false;
			s_SliderSet = false;
			Event.current = null;
		}

		internal static void Reset()
		{
			Drawn = new List<Record>();
			s_Building = new List<Record>();
			s_Offsets.Clear();
			s_PendingClick = null;
			s_PendingClickIndex = -1;
			s_ClickUsed = false;
			LastClickHit = false;
			s_Hover = null;
			s_SliderSet = false;
			s_Skin = null;
			s_Tooltip = string.Empty;
			s_Enabled = true;
			depth = 0;
			changed = false;
			Event.current = null;
		}

		// ---- Recording. ----

		private static Vector2 Offset
		{
			get { return s_Offsets.Count == 0 ? Vector2.zero : s_Offsets[s_Offsets.Count - 1]; }
		}

		private static Record Add(string kind, Rect position, GUIContent content)
		{
			Vector2 o = Offset;
			Record r = new Record();
			r.kind = kind;
			r.rect = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
			r.text = content != null && content.text != null ? content.text : string.Empty;
			r.tooltip = content != null && content.tooltip != null ? content.tooltip : string.Empty;
			r.image = content != null ? content.image : null;
			r.enabled = s_Enabled;
			r.depth = depth;
			s_Building.Add(r);
			if (r.tooltip.Length > 0 && IsHovered(r)) s_Tooltip = r.tooltip;
			return r;
		}

		private static bool IsHovered(Record r)
		{
			if (s_Hover != null) return r.text == s_Hover || r.tooltip == s_Hover;
			Vector3 m = Input.mousePosition;
			return r.rect.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		// Whether the host clicked this control (just recorded as the last one).
		private static bool TakeClick(Record r)
		{
			if (!s_Enabled || s_ClickUsed) return false;
			bool hit;
			if (s_PendingClickIndex >= 0) hit = s_Building.Count - 1 == s_PendingClickIndex;
			else hit = s_PendingClick != null && (r.text == s_PendingClick || r.tooltip == s_PendingClick);
			if (hit) s_ClickUsed = true;
			return hit;
		}

		private static void PushOffset(float x, float y)
		{
			Vector2 o = Offset;
			s_Offsets.Add(new Vector2(o.x + x, o.y + y));
		}

		private static void PopOffset()
		{
			if (s_Offsets.Count > 0) s_Offsets.RemoveAt(s_Offsets.Count - 1);
		}

		// ---- Controls. ----

		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", position, new GUIContent(text)); }

		public static void Box(Rect position, string text) { Add("Box", position, new GUIContent(text)); }

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return TakeClick(Add("Button", position, content));
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, new GUIContent(text), style); }

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Record r = Add("Toggle", position, content);
			if (TakeClick(r))
			{
				value = !value;
				changed = true;
			}
			r.value = value ? 1f : 0f;
			return value;
		}

		// A row of buttons, one a text, side by side in position; returns the index of the one
		// clicked, else selected.
		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			int chosen = selected;
			float w = position.width / Math.Max(1, texts.Length);
			for (int i = 0; i < texts.Length; i++)
			{
				Record r = Add("Toolbar", new Rect(position.x + w * i, position.y, w, position.height), new GUIContent(texts[i]));
				if (TakeClick(r)) chosen = i;
				r.value = i == selected ? 1f : 0f;
			}
			if (chosen != selected) changed = true;
			return chosen;
		}

		// Takes this frame's typed characters: "\b" deletes the last one, line breaks are
		// dropped, and the text is kept within maxLength (when that is not negative).
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			string value = text ?? string.Empty;
			if (s_Enabled)
			{
				foreach (char c in Input.inputString)
				{
					if (c == '\b') { if (value.Length > 0) value = value.Substring(0, value.Length - 1); }
					else if (c == '\n' || c == '\r') { }
					else if (maxLength < 0 || value.Length < maxLength) value += c;
				}
			}
			if (value != (text ?? string.Empty)) changed = true;
			Add("TextField", position, new GUIContent(value));
			return value;
		}

		// Returns the value, or the one the host set for it (kept between the two ends).
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Record r = Add("Slider", position, GUIContent.none);
			if (s_SliderSet && s_Enabled && (s_SliderIndex < 0 || s_Building.Count - 1 == s_SliderIndex))
			{
				s_SliderSet = false;
				float lo = Math.Min(leftValue, rightValue);
				float hi = Math.Max(leftValue, rightValue);
				float v = Mathf.Clamp(s_SliderValue, lo, hi);
				if (v != value) changed = true;
				value = v;
			}
			r.value = value;
			return value;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Add("Texture", position, new GUIContent(image));
		}

		// ---- Groups, scroll views, windows: what is drawn inside is placed relative to them. ----

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, null); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position, new GUIContent(text), null); }
		public static void BeginGroup(Rect position, GUIContent content) { BeginGroup(position, content, null); }

		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
		{
			Add("Group", position, content);
			PushOffset(position.x, position.y);
		}

		public static void EndGroup() { PopOffset(); }

		// The view's content at viewRect coordinates shows inside position, moved by the scroll.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Add("ScrollView", position, GUIContent.none);
			PushOffset(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y);
			return scrollPosition;
		}

		public static void EndScrollView() { PopOffset(); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, new GUIContent(text), null); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, new GUIContent(text), style); }

		// Draws the window (placed on the screen, not in the groups around it) and runs its
		// function at once, inside it.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
		{
			List<Vector2> outer = new List<Vector2>(s_Offsets);
			s_Offsets.Clear();
			Add("Window", clientRect, content);
			PushOffset(clientRect.x, clientRect.y);
			try
			{
				if (func != null) func(id);
			}
			finally
			{
				s_Offsets.Clear();
				s_Offsets.AddRange(outer);
			}
			return clientRect;
		}
	}
}
