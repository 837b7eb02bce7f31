// Stand-in for UnityEngine.Renderer, SpriteRenderer, LineRenderer and RenderSettings (Unity engine): nothing is drawn; the
// materials and settings keep what the game sets.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_sharedMaterial = new Material();
		[System.NonSerialized]
		private Material m_material;

		// The renderer's own copy of its shared material, made on first use as the engine does.
		public Material material
		{
			get
			{
				if (m_material == null)
				{
					m_material = (Material)Object.Instantiate(m_sharedMaterial);
					m_sharedMaterial = m_material;
				}
				return m_material;
			}
			set
			{
				m_material = value;
				m_sharedMaterial = value;
			}
		}

		public Material[] materials { get { return new Material[] { material }; } }

		public Material sharedMaterial { get { return m_sharedMaterial; } }
	}

	public class SpriteRenderer : Renderer
	{
	}

	// Keeps the line's points and widths; nothing is drawn.
	public class LineRenderer : Renderer
	{
		private Vector3[] m_positions = new Vector3[0];
		private float m_fStartWidth;
		private float m_fEndWidth;

		public void SetVertexCount(int nCount)
		{
			System.Array.Resize(ref m_positions, nCount);
		}

		public void SetPosition(int nIndex, Vector3 position)
		{
			m_positions[nIndex] = position;
		}

		public void SetWidth(float fStart, float fEnd)
		{
			m_fStartWidth = fStart;
			m_fEndWidth = fEnd;
		}
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static FogMode fogMode { get; set; }

		public static Color fogColor { get; set; }

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; }

		public static Color ambientLight { get; set; }
	}

	public enum FogMode
	{
		Linear
	}
}
