// Stand-in for the Unity engine: GUIContent, GUIStyle, GUIStyleState, GUISkin and RectOffset,
// written from the game's calls. Styles hold their settings; text is measured as a plain
// fixed-width font: a character is half the font size wide, a line the font size high
// (16 pixels when no size is set).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }

		public GUIContent() : this(string.Empty, null, string.Empty) { }
		public GUIContent(string text) : this(text, null, string.Empty) { }
		public GUIContent(Texture image) : this(string.Empty, image, string.Empty) { }
		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public static GUIContent none { get { return new GUIContent(string.Empty); } }
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() { }

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f, 1f);
	}

	[Serializable]
	public class GUIStyle
	{
		private const int DefaultFontSize = 16;

		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public TextClipping clipping;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;

		public GUIStyle() { }

		// A style named by a string is the current skin's style of that name.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		private float Size { get { return fontSize > 0 ? fontSize : DefaultFontSize; } }
		private float CharWidth { get { return Size / 2f; } }

		public float lineHeight { get { return Size; } }

		// The width and height the content needs on one line per text line.
		public Vector2 CalcSize(GUIContent content)
		{
			string text = content != null && content.text != null ? content.text : string.Empty;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			float w = longest * CharWidth;
			float h = text.Length == 0 ? 0f : lines.Length * lineHeight;
			Texture image = content != null ? content.image : null;
			if (image != null)
			{
				w += image.width;
				h = Math.Max(h, image.height);
			}
			if (fixedWidth > 0f) w = fixedWidth; else w += padding.horizontal;
			if (fixedHeight > 0f) h = fixedHeight; else h += padding.vertical;
			return new Vector2(w, h);
		}

		// The height the content needs at this width: its lines, word-wrapped when wordWrap is on.
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0f) return fixedHeight;
			string text = content != null && content.text != null ? content.text : string.Empty;
			float room = width - padding.horizontal;
			int lines = 0;
			foreach (string paragraph in text.Split('\n'))
			{
				lines += wordWrap ? WrappedLines(paragraph, room) : 1;
			}
			float h = lines * lineHeight;
			Texture image = content != null ? content.image : null;
			if (image != null) h = Math.Max(h, image.height);
			return h + padding.vertical;
		}

		// Lines one paragraph takes when words are carried over at the width; a word longer
		// than a line is broken.
		private int WrappedLines(string paragraph, float room)
		{
			int perLine = Math.Max(1, (int)Math.Floor(room / CharWidth));
			int lines = 1;
			int used = 0;
			foreach (string word in paragraph.Split(' '))
			{
				int len = word.Length;
				int need = used == 0 ? len : used + 1 + len;
				if (need <= perLine)
				{
					used = need;
					continue;
				}
				if (used > 0) lines++;
				while (len > perLine)
				{
					lines++;
					len -= perLine;
				}
				used = len;
			}
			return lines;
		}
	}

	// The skin's styles for each kind of control; a script's own styles are usually made from these.
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = MakeStyle("box", TextAnchor.UpperCenter);
		public GUIStyle button = MakeStyle("button", TextAnchor.MiddleCenter);
		public GUIStyle toggle = MakeStyle("toggle", TextAnchor.UpperLeft);
		public GUIStyle label = MakeStyle("label", TextAnchor.UpperLeft);
		public GUIStyle textField = MakeStyle("textfield", TextAnchor.UpperLeft);
		public GUIStyle horizontalSlider = MakeStyle("horizontalslider", TextAnchor.UpperLeft);
		public GUIStyle horizontalSliderThumb = MakeStyle("horizontalsliderthumb", TextAnchor.UpperLeft);
		public GUIStyle window = MakeStyle("window", TextAnchor.UpperCenter);

		public GUISkin() { name = "GameSkin"; }

		private static GUIStyle MakeStyle(string name, TextAnchor alignment)
		{
			GUIStyle s = new GUIStyle();
			s.name = name;
			s.alignment = alignment;
			s.normal.textColor = new Color(1f, 1f, 1f, 1f);
			s.padding = new RectOffset(4, 4, 2, 2);
			s.wordWrap = name == "label";
			return s;
		}

		// The skin's style of that name (case does not matter), or an empty style.
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in new GUIStyle[] { box, button, toggle, label, textField, horizontalSlider, horizontalSliderThumb, window })
			{
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			}
			return new GUIStyle();
		}
	}
}
