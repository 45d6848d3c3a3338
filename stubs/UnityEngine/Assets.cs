// Stand-in for the Unity engine: the asset types Texture, Texture2D, Font, Material and Shader,
// written from the game's calls. Nothing is drawn: a texture is its size, a material its
// settings, a shader its name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture() { }

		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }

		public Material material { get; set; }
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		private Shader() { }

		// The shader of that name; the same object each time it is asked for.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		private Color m_Color = new Color(1f, 1f, 1f, 1f);
		// The order it is drawn in; 2000 is the engine's queue for solid geometry.
		private int m_RenderQueue = 2000;

		public Material(Shader shader)
		{
			this.shader = shader;
			if (shader != null) name = shader.name;
		}

		// A copy of the source's settings.
		public Material(Material source)
		{
			if (source != null)
			{
				shader = source.shader;
				m_Color = source.m_Color;
				m_RenderQueue = source.m_RenderQueue;
				mainTexture = source.mainTexture;
				name = source.name;
			}
		}

		public Shader shader { get; set; }

		public Color color { get { return m_Color; } set { m_Color = value; } }

		public Texture mainTexture { get; set; }

		public int renderQueue { get { return m_RenderQueue; } set { m_RenderQueue = value; } }
	}
}
