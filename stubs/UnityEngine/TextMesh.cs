// Stand-in for the Unity engine: TextMesh, GUIElement, GUIText and GUITexture, written from the
// game's calls. Nothing is drawn; they keep what the game sets (the host prints the texts).
using System;

namespace UnityEngine
{
	/// <summary>3D text; it comes with the MeshRenderer that would draw it.</summary>
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		string textValue = "";
		Font fontValue;
		TextAnchor anchorValue = TextAnchor.UpperLeft;

		public string text { get { return textValue; } set { textValue = value; } }
		public Font font { get { return fontValue; } set { fontValue = value; } }
		public TextAnchor anchor { get { return anchorValue; } set { anchorValue = value; } }
	}

	/// <summary>
	/// Empty here, whereas Unity's GUIElement has HitTest and GetScreenRect for testing screen
	/// points against the element.
	/// </summary>
	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		string textValue = "";
		Material materialValue;
		Font fontValue;
		TextAnchor anchorValue = TextAnchor.UpperLeft;
		TextAlignment alignmentValue;
		FontStyle fontStyleValue;
		Vector2 pixelOffsetValue = Vector2.zero;
		int fontSizeValue;
		float lineSpacingValue = 1f;
		float tabSizeValue = 4f;

		public string text { get { return textValue; } set { textValue = value; } }
		public Font font { get { return fontValue; } set { fontValue = value; } }

		/// <summary>The material set, else the font's.</summary>
		public Material material
		{
			get { return materialValue != null ? materialValue : (fontValue != null ? fontValue.material : null); }
			set { materialValue = value; }
		}

		public TextAnchor anchor { get { return anchorValue; } set { anchorValue = value; } }
		public TextAlignment alignment { get { return alignmentValue; } set { alignmentValue = value; } }
		public FontStyle fontStyle { get { return fontStyleValue; } set { fontStyleValue = value; } }
		public Vector2 pixelOffset { get { return pixelOffsetValue; } set { pixelOffsetValue = value; } }
		public int fontSize { get { return fontSizeValue; } set { fontSizeValue = value; } }
		public float lineSpacing { get { return lineSpacingValue; } set { lineSpacingValue = value; } }
		public float tabSize { get { return tabSizeValue; } set { tabSizeValue = value; } }
	}

	public class GUITexture : GUIElement
	{
		Texture textureValue;
		Color colorValue = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		Rect pixelInsetValue;

		public Texture texture { get { return textureValue; } set { textureValue = value; } }
		public Color color { get { return colorValue; } set { colorValue = value; } }
		public Rect pixelInset { get { return pixelInsetValue; } set { pixelInsetValue = value; } }
	}
}
