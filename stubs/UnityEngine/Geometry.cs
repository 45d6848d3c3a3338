// Stand-in for the Unity engine: LayerMask, Bounds and Ray, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A bit set of layers (bit n = layer n), interchangeable with int.
	[Serializable]
	public struct LayerMask
	{
		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

		// The project's layer names: the engine's built-in ones, and those the game names.
		// "AimedLayer" is where mobs live (the 1 << 8 masks), "TowersLayer" holds towers
		// (the 1 << 15 masks), "buildings" is the third layer player and tower shots hit (20).
		private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "AimedLayer", 8 },
			{ "TowersLayer", 15 },
			{ "buildings", 20 },
		};

		// The layer's number, or -1 for a name the project has not defined.
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (layerName != null && s_Layers.TryGetValue(layerName, out layer)) return layer;
			return -1;
		}
	}

	// An axis-aligned box by its center and half-size.
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
	}

	// A half-line from origin along a unit direction.
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
	}
}
