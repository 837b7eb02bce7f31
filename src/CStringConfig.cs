/*
 * Loads a CSV of key/value strings into a dictionary and serves them by key. LoaderConfig requests
 * the file through LoadConfigData, and LoaderSuccess parses the returned bytes, turning literal
 * "\n" sequences into line breaks and filling in the four app placeholders before each value is
 * stored. GetStr falls back to a localization term prefixed "Cof_" when a key was not loaded,
 * while GetStrI and FormatStr build on the same dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStringConfig : SingletonConfig< CStringConfig >, IConfigLoaderInTime
{
	public string strFileName = "string.csv";

	/// <summary>
	/// Filled only by LoaderSuccess, where a later row with the same key overwrites an earlier one.
	/// </summary>
	Dictionary<string, string> dictKey = new Dictionary<string, string>();
	
	public string PRE_STRING_APPNAME = "{AppName}";

	public string PRE_STRING_APPPLATFORM = "{AppPlatform}";

	public string PRE_STRING_APPOS = "{AppOS}";

	public string PRE_STRING_APPVERSION = "{AppVersion}";

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        CSVFileHelper helper = new CSVFileHelper();
        bool bLoad = helper.open(buf);
        if (!bLoad)
        {
            // If parsing fails, nothing is added and any existing entries stay as they were.
            return;
        }
        foreach (KeyValuePair<int, CSVFileHelper.stTrunkData> kp in helper.mapData)
        {
            CSVFileHelper.stTrunkData data = kp.Value;
            int idx = 0;
            // Column 0 is the key and column 1 is the value, and any further columns are ignored.
            string strKey = data.GetValue(idx++);
            string strValue = data.GetValue(idx++);

            if (!string.IsNullOrEmpty(strValue))
            {
                strValue = strValue.Replace("\\n", "\n");
                strValue = ReplaceEscapeCharacter(strValue);
            }

            if (dictKey.ContainsKey(strKey))
            {
                dictKey[strKey] = strValue;
            }
            else
            {
                dictKey.Add(strKey, strValue);
            }
        }
    }

	public string ReplaceEscapeCharacter(string strValue)
	{
		string renewValue = strValue;
		renewValue = renewValue.Replace(PRE_STRING_APPNAME, CurrentBundleVersion.productName);
		renewValue = renewValue.Replace(PRE_STRING_APPPLATFORM, CSDKInterface.singleton.GetPlatform().ToString());
		renewValue = renewValue.Replace(PRE_STRING_APPOS, CSDKInterface.singleton.GetOS());
		renewValue = renewValue.Replace(PRE_STRING_APPVERSION, Singleton<CVersionManager>.singleton.GetAppVersion());

		return renewValue;
	}

    private string GetValue(string strKey)
    {
        string value;
        if (dictKey.TryGetValue(strKey, out value))
        {
            return value;
        }

        // Used only when the key was not loaded, so key "Title" looks up "Cof_Title".
        value = I2.Loc.ScriptLocalization.Get("Cof_" + strKey);
		if(value != string.Empty){
			return value;
		}

        return string.Empty;
    }

    /// <summary>
    /// 获取字符串 如果有需要替代的字符 需要自行替代 
    /// </summary>
	public string GetStr(string strKey)
    {
        return GetValue(strKey);
    }

    public int GetStrI(string strKey)
    {
        string value;
        if (dictKey.TryGetValue(strKey, out value) && !string.IsNullOrEmpty(value))
        {
            // Reads only the dictionary, with no localization fallback, and a non-numeric value
            // makes Convert.ToInt32 throw.
            return System.Convert.ToInt32(value);
        }
        return 0;
    }

    /// <summary>
    /// 获取字符串并格式化 
    /// </summary>
    public string FormatStr(string strKey, params object[] objs)
    {
        string str = GetStr(strKey);
        try
        {
            // An empty or missing string, or a format error such as "{1}" with one argument,
            // yields an empty result.
            if (str.Length > 0)
            {
                return string.Format(str, objs);
            }
        }
        catch (System.Exception)
        {

        }
        
        return string.Empty;
    }

}
