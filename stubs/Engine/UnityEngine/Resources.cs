// Stand-in for UnityEngine.Resources (Unity engine): assets by path. A text file at <dataPath>/Resources/<path>
// (.txt, .bytes, .xml, .json) is a TextAsset; a file there without those endings is a placeholder file (see
// Placeholders); any other path is a blank GameObject placeholder named after its last step.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] TEXT_ENDINGS = { ".txt", ".bytes", ".xml", ".json" };
		private static readonly Dictionary<string, Object> s_dictLoaded = new Dictionary<string, Object>();

		internal static void Reset()
		{
			s_dictLoaded.Clear();
		}

		public static Object Load(string path)
		{
			Object obj;
			if (s_dictLoaded.TryGetValue(path, out obj) && obj)
				return obj;
			string strBase = Path.Combine(Application.dataPath, "Resources", path);
			string strName = Path.GetFileName(path);
			obj = null;
			foreach (string strEnding in TEXT_ENDINGS)
			{
				if (File.Exists(strBase + strEnding))
				{
					TextAsset ta = new TextAsset();
					ta.m_bytes = File.ReadAllBytes(strBase + strEnding);
					ta.name = strName;
					obj = ta;
					break;
				}
			}
			if (obj == null)
				obj = Placeholders.MakeAsset(strName, File.Exists(strBase) ? File.ReadAllText(strBase) : null);
			s_dictLoaded[path] = obj;
			return obj;
		}

		// Lets go of what Load has cached; objects the game still holds stay as they are.
		public static void UnloadUnusedAssets()
		{
			s_dictLoaded.Clear();
		}
	}
}
