// Stand-in for UnityEngine.AssetBundle (Unity engine): a bundle read from a placeholder file holds one main asset
// named after the file (see Placeholders for what the file's content selects).
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private Object m_mainAsset;

		internal AssetBundle(string strName, string strKind)
		{
			name = strName;
			m_mainAsset = Placeholders.MakeAsset(strName, strKind);
		}

		public Object mainAsset { get { return m_mainAsset; } }

		public Object Load(string name)
		{
			return m_mainAsset != null && m_mainAsset.name == name ? m_mainAsset : null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && m_mainAsset != null)
				EngineRuntime.DestroyNow(m_mainAsset);
			m_mainAsset = null;
			m_bDestroyed = true;
		}
	}
}
