// Stand-in for UnityEngine.Renderer, SpriteRenderer and RenderSettings (Unity engine): nothing is drawn; the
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
		}

		public Material[] materials { get { return new Material[] { material }; } }

		public Material sharedMaterial { get { return m_sharedMaterial; } }
	}

	public class SpriteRenderer : Renderer
	{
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
