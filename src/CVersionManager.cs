using System.IO;

/// <summary>
/// Finds the game's resource files. A file brought by an update lies in the persistent Version
/// folder and wins over the copy shipped in the data folder.
/// </summary>
public class CVersionManager : Singleton<CVersionManager>
{
    /// <summary>
    /// strFileName is relative, e.g. "Config/item.xml". On success strFilePathName holds the path
    /// to read; when neither copy exists it is left as it was.
    /// </summary>
    public bool IsResFileExist(string strFileName, ref string strFilePathName)
    {
        string strPath = CGameApp.singleton.strPersistentDataVersionPath + strFileName;
        if (File.Exists(strPath))
        {
            strFilePathName = strPath;
            return true;
        }

        strPath = CGameApp.singleton.strDataPath + "/" + strFileName;
        if (File.Exists(strPath))
        {
            strFilePathName = strPath;
            return true;
        }

        return false;
    }

    /// <summary>
    /// The URL a WWW loads the file from, by the same rule as IsResFileExist. A file found in
    /// neither place gets the shipped URL, so the WWW reports the missing file.
    /// </summary>
    public string GetWWWFilePath(string strFileName)
    {
        if (File.Exists(CGameApp.singleton.strPersistentDataVersionPath + strFileName))
        {
            return CGameApp.singleton.strWWWPersistentDataVersionPath + strFileName;
        }

        return "file://" + CGameApp.singleton.strDataPath + "/" + strFileName;
    }

    public string GetAppVersion()
    {
        return CurrentBundleVersion.version;
    }

    /// <summary>
    /// The login notice (XML) lies on the update host, beside the other update addresses.
    /// </summary>
    public string GetNoticeURL()
    {
        return CConfig.CString.GetStr(CStringDefine.UPDATE_URL_HOST_NORMAL) + CConfig.CString.GetStr(CStringDefine.NOTICE_URL_PATH);
    }
}
