// Stand-in for the Unity engine: Renderer, MeshRenderer, Mesh, MeshFilter, Light, LightShadows,
// Camera and Projector, written from the game's calls. Nothing is drawn; the renderers keep their
// materials as the engine does (reading .material gives the renderer its own copy), and the
// camera projects between the world and the screen as a perspective camera.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool enabledFlag = true;
		Material mat;
		// Instance id of the renderer that made mat its own copy (0: mat is shared).
		int matOwner;

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

		/// <summary>Shown while enabled on an active object (nothing culls here).</summary>
		public bool isVisible { get { return enabledFlag && gameObject.activeInHierarchy; } }

		/// <summary>This renderer's own material: the first read copies the assigned one.</summary>
		public Material material
		{
			get
			{
				if (ReferenceEquals(mat, null)) return null;
				if (matOwner != GetInstanceID())
				{
					Material shared = mat;
					mat = (Material)shared.CloneAsset();
					mat.name = shared.name + " (Instance)";
					matOwner = GetInstanceID();
				}
				return mat;
			}
			set
			{
				mat = value;
				matOwner = 0;
			}
		}

		/// <summary>A new array of the renderer's materials (one slot); writing into it changes nothing.</summary>
		public Material[] materials { get { return new Material[] { material }; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int subMeshes = 1;

		public Mesh() { }

		public Vector2[] uv
		{
			get { return (Vector2[])uvs.Clone(); }
			set { uvs = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public int vertexCount { get { return verts.Length; } }
		public int subMeshCount { get { return subMeshes; } set { subMeshes = value; } }

		internal Mesh Copy()
		{
			Mesh m = (Mesh)CloneAsset();
			m.verts = (Vector3[])verts.Clone();
			m.uvs = (Vector2[])uvs.Clone();
			m.name = name + " Instance";
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh meshValue;
		int meshOwner;

		/// <summary>This filter's own mesh: the first read copies the shared one.</summary>
		public Mesh mesh
		{
			get
			{
				if (ReferenceEquals(meshValue, null)) return null;
				if (meshOwner != GetInstanceID())
				{
					meshValue = meshValue.Copy();
					meshOwner = GetInstanceID();
				}
				return meshValue;
			}
			set
			{
				meshValue = value;
				meshOwner = 0;
			}
		}

		public Mesh sharedMesh
		{
			get { return meshValue; }
			set
			{
				meshValue = value;
				meshOwner = 0;
			}
		}
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public class Light : Behaviour
	{
		float intensityValue = 1f;
		float rangeValue = 10f;
		LightShadows shadowsValue = LightShadows.None;

		public float intensity { get { return intensityValue; } set { intensityValue = value; } }
		public float range { get { return rangeValue; } set { rangeValue = value; } }
		public LightShadows shadows { get { return shadowsValue; } set { shadowsValue = value; } }
	}

	public class Projector : Behaviour
	{
		Material mat;

		public Material material { get { return mat; } set { mat = value; } }
	}

	/// <summary>A perspective camera filling the screen.</summary>
	public class Camera : Behaviour
	{
		float fov = 60f;
		internal float nearClipPlane = 0.3f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					if (!g.activeInHierarchy) continue;
					Camera c = g.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}

		internal float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		float TanHalf { get { return (float)Math.Tan(fov * 0.5 * Math.PI / 180.0); } }
		float Aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		/// <summary>The ray from the camera through a screen point (pixels, origin bottom-left),
		/// starting on the near plane.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = pixelWidth, h = pixelHeight;
			float nx = w > 0f ? position.x / w * 2f - 1f : 0f;
			float ny = h > 0f ? position.y / h * 2f - 1f : 0f;
			Vector3 local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
			Transform t = transform;
			Vector3 dir = t.rotation * local;
			return new Ray(t.position + dir * nearClipPlane, dir.normalized);
		}

		/// <summary>Screen pixels of a world point (origin bottom-left); z is its depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float sx = local.x / (local.z * TanHalf * Aspect);
			float sy = local.y / (local.z * TanHalf);
			return new Vector3((sx + 1f) * 0.5f * pixelWidth, (sy + 1f) * 0.5f * pixelHeight, local.z);
		}
	}
}
