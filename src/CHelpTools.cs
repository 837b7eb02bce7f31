using System.Globalization;

/// <summary>
/// Small parsing helpers for config text.
/// </summary>
public class CHelpTools
{
	/// <summary>
	/// Reads a decimal number written with a dot, whatever the machine's culture; surrounding blanks
	/// are allowed. Empty or non-numeric text throws, which the config loaders catch and log.
	/// </summary>
	public static float StringToFloat(string strValue)
	{
		return float.Parse(strValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}
