// Stand-in for the engine's asset classes (Unity engine): UnityEngine.Texture, TextAsset, AudioClip, Material,
// Shader, Font.
// There is no art here; these are blank objects that keep what the game sets on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public FilterMode filterMode { get; set; }

		public TextureWrapMode wrapMode { get; set; }
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];

		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
	}

	public class AudioClip : Object
	{
		// A blank clip is a second of silence, so an effect's source lasts as long as it plays.
		public float length { get { return 1f; } }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_dictProperties = new Dictionary<string, object>();

		public Color color { get; set; }

		public int renderQueue { get; set; }

		public Shader shader { get; set; }

		public void SetFloat(string propertyName, float value)
		{
			m_dictProperties[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_dictProperties[propertyName] = texture;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_dictProperties[propertyName + "_ST"] = scale;
		}
	}

	public class Shader : Object
	{
		// A blank shader of the name; there is nothing to compile or draw.
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Font : Object
	{
		// The characters asked for so far: what a dynamic font would have rendered into its texture.
		internal readonly HashSet<char> m_setCharacters = new HashSet<char>();

		public void RequestCharactersInTexture(string characters)
		{
			if (characters != null)
				m_setCharacters.UnionWith(characters);
		}
	}

	public enum FilterMode
	{
		Point
	}

	public enum TextureWrapMode
	{
		Clamp
	}
}
