// Stands in for the engine's renderers, materials, line renderers, particle emitters and cameras:
// they keep the state the scripts give them; nothing is drawn on screen from them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials;
		[NonSerialized] bool m_own;

		public bool enabled { get; set; } = true;

		public Material material
		{
			get { return materials[0]; }
		}

		public Material[] materials
		{
			get
			{
				// A copy made by Instantiate shares the original's materials until it takes its own.
				if (m_materials == null) m_materials = new Material[] { new Material() };
				else if (!m_own) m_materials = Array.ConvertAll(m_materials, m => new Material(m));
				m_own = true;
				// Returns the renderer's own array, not a copy as Unity does, so writing an
				// element here changes the renderer directly.
				return m_materials;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] m_positions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_positions[index] = position;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_scales = new Dictionary<string, Vector2>(source.m_scales);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_colors = new Dictionary<string, Color>(source.m_colors);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string property, Texture texture)
		{
			m_textures[property] = texture;
		}

		public Texture GetTexture(string property)
		{
			Texture texture;
			m_textures.TryGetValue(property, out texture);
			return texture;
		}

		public void SetTextureScale(string property, Vector2 scale)
		{
			m_scales[property] = scale;
		}

		public Vector2 GetTextureScale(string property)
		{
			Vector2 scale;
			return m_scales.TryGetValue(property, out scale) ? scale : Vector2.one;
		}

		public void SetTextureOffset(string property, Vector2 offset)
		{
			m_offsets[property] = offset;
		}

		public void SetColor(string property, Color color)
		{
			m_colors[property] = color;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

		// The first enabled camera on an active object.
		public static Camera mainCamera
		{
			get
			{
				// Unity's main camera is an enabled camera tagged MainCamera, but this stub checks
				// no tag.
				foreach (GameObject go in Engine.Objects)
					if (go.active)
						foreach (Component c in go.components)
						{
							Camera camera = c as Camera;
							if (camera != null && camera.enabled) return camera;
						}
				return null;
			}
		}
	}
}
