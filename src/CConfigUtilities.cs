/// <summary>
/// Strings starting with /# are looked up through I2 localization without that prefix; any other
/// string comes back unchanged.
/// </summary>
internal class CConfigUtilities
{
	/// <summary>
	/// 本地化配置文档的字符串
	/// </summary>
	/// <param name="src">原始字符串。以/#开头时本地化,否则不用本地化</param>
	public static string LocalizeConfigStr(string src) 
	{
		if (src.Length >= 2) 
		{
			if( src[0] == '/' && src[1] == '#') 
			{				
				return I2.Loc.ScriptLocalization.Get( src.Substring(2) );
			}
		}
		return src;
	}
}
