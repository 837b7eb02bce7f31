using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Finds the game's resource files. A file brought by an update lies in the persistent Version
/// folder and wins over the copy shipped in the data folder.
/// Also checks the update host for newer versions and fetches them: a major update (a package the
/// login panel offers with its brief, downloads and then unpacks through RunDecompressFile) or a
/// resource update (a package downloaded and unpacked at once). Packages are zip files saved in
/// the Version folder and unpacked into it.
/// </summary>
public class CVersionManager : Singleton<CVersionManager>
{
    /*
     * The channel list (GetChannelDownloadURL) is the update host's XML about its newest versions:
     *
     * <Channel>
     *   <Version app="1.1.38.0" review="1.1.39.0" res="2" ressize="1024"/>
     *   <UpdateBrief title="http://127.0.0.1:7601/brief/title.png">
     *     <Img>http://127.0.0.1:7601/brief/1.png</Img>
     *   </UpdateBrief>
     *   <Setting>
     *     <SDK id="9999"><channel name="*" subname="*"><URL>http://127.0.0.1:7601/pak/1.1.38.0.zip</URL></channel></SDK>
     *   </Setting>
     * </Channel>
     *
     * Version@app        the newest program; one newer than GetAppVersion is a major update. Its package
     *                    is the Setting's URL for this SDK and channel (UserLoginPanelSubBigVersionUpdate),
     *                    else GetPakUpdateURL: pak/<app>.zip on the update host.
     * Version@review     the program version under store review: that build lists the review servers.
     * Version@res        the newest resource version (a whole number); its package is res/<res>.zip on
     *                    the update host, @ressize bytes long.
     * UpdateBrief        optional: the pictures of the major-update panel, a title and one Img a page.
     */
    private const string PAK_PACKAGE_FILE = "NewVersionPak.zip";
    private const string RES_PACKAGE_FILE = "NewVersionRes.zip";
    // The installed resource update's version, kept as the shipped version file names it.
    private const string RES_VERSION_KEY = "ResVesion";
    private const int UNPACK_FAIL_PACKAGE = 1;
    private const int UNPACK_FAIL_ENTRY = 2;

    private static readonly HttpClient s_http = new HttpClient();

    public int nUpdateBriefImgNum = 0;
    public bool bLoadUpdateBriefSuccess = false;
    public string strUpdateBriefTitleImg = string.Empty;
    public List<string> lstStrUpdateBriefImg = new List<string>();

    private string m_strNewAppVersion = string.Empty;
    private string m_strReviewVersion = string.Empty;
    private int m_nNewResVersion = 0;
    private int m_nNewResSize = 0;
    private string m_strPakURL = string.Empty;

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
    /// The shipped resource version, or the resource update installed since, whichever is newer.
    /// </summary>
    public int GetResVersion()
    {
        return Math.Max(CGameApp.singleton.GetResVersion(), PlayerPrefs.GetInt(RES_VERSION_KEY));
    }

    /// <summary>
    /// This build is the one under store review, as the channel list last said.
    /// </summary>
    public bool IsReviewVersion()
    {
        return m_strReviewVersion.Length > 0 && m_strReviewVersion == GetAppVersion();
    }

    /// <summary>
    /// The login notice (XML) lies on the update host, beside the other update addresses.
    /// </summary>
    public string GetNoticeURL()
    {
        return CConfig.CString.GetStr(CStringDefine.UPDATE_URL_HOST_NORMAL) + CConfig.CString.GetStr(CStringDefine.NOTICE_URL_PATH);
    }

    public string GetChannelDownloadURL()
    {
        return CConfig.CString.GetStr(CStringDefine.UPDATE_URL_HOST_NORMAL) + CConfig.CString.GetStr(CStringDefine.CHANNEL_URL_PATH);
    }

    /// <summary>
    /// The major update's package when the channel list names none for this client.
    /// </summary>
    public string GetPakUpdateURL()
    {
        return CConfig.CString.GetStr(CStringDefine.UPDATE_URL_HOST_PERMANENT) + CConfig.CString.GetStr(CStringDefine.PAK_UPDATE_URL_PATH) + m_strNewAppVersion + ".zip";
    }

    /// <summary>
    /// Reads the channel list and tells which update is due: strNewVersionBigVersionUpdate,
    /// strNewVersionCheckUpdate (new resource version, package size) or strNewVersionCheckNone;
    /// strNewVersionCheckFail when the list cannot be had.
    /// </summary>
    public void CheckNewVersion()
    {
        CGameApp.singleton.StartCoroutine(CheckNewVersionCoroutine());
    }

    IEnumerator CheckNewVersionCoroutine()
    {
        WWW www = new WWW(GetChannelDownloadURL());
        yield return www;
        if (null != www.error || !LoadChannel(www.bytes))
        {
            CheckNewVersionFail();
            yield break;
        }

        Version newApp;
        Version curApp;
        if (Version.TryParse(m_strNewAppVersion, out newApp) && Version.TryParse(GetAppVersion(), out curApp) && newApp > curApp)
        {
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_BIG_VERSION_UPDATE);
        }
        else if (m_nNewResVersion > GetResVersion())
        {
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_CHECK_UPDATE, m_nNewResVersion, m_nNewResSize);
        }
        else
        {
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_CHECK_NONE);
        }
    }

    bool LoadChannel(byte[] bytes)
    {
        try
        {
            Mono.Xml.SecurityParser securityParser = new Mono.Xml.SecurityParser();
            securityParser.LoadXml(Encoding.UTF8.GetString(bytes).Trim());
            SecurityElement xeRoot = securityParser.ToXml();
            SecurityElement xeVersion = xeRoot.SearchForChildByTag("Version");
            if (null == xeVersion)
            {
                return false;
            }

            m_strNewAppVersion = xeVersion.Attribute("app") ?? string.Empty;
            m_strReviewVersion = xeVersion.Attribute("review") ?? string.Empty;
            m_nNewResVersion = Convert.ToInt32(xeVersion.Attribute("res"));
            m_nNewResSize = Convert.ToInt32(xeVersion.Attribute("ressize"));

            SecurityElement xeBrief = xeRoot.SearchForChildByTag("UpdateBrief");
            bLoadUpdateBriefSuccess = null != xeBrief;
            strUpdateBriefTitleImg = bLoadUpdateBriefSuccess ? xeBrief.Attribute("title") ?? string.Empty : string.Empty;
            lstStrUpdateBriefImg.Clear();
            if (bLoadUpdateBriefSuccess && null != xeBrief.Children)
            {
                foreach (SecurityElement xe in xeBrief.Children)
                {
                    if (xe.Tag == "Img")
                    {
                        lstStrUpdateBriefImg.Add(xe.Text);
                    }
                }
            }
            nUpdateBriefImgNum = lstStrUpdateBriefImg.Count;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// The version check has failed for good (the channel list, or the download after its retries).
    /// </summary>
    public void CheckNewVersionFail()
    {
        EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_CHECK_FAIL);
    }

    public void DownloadPakNewVersionPackage(string strURL)
    {
        m_strPakURL = strURL;
        DownloadPakNewVersionPackage();
    }

    /// <summary>
    /// Downloads the major update's package from the address last given (a retry gives none).
    /// Progress comes as strNewVersionPointDownSync, a failure as strNewVersionPointDownFail; a
    /// complete package as strNewVersionCompressSync, for the login panel to unpack it
    /// (RunDecompressFile).
    /// </summary>
    public void DownloadPakNewVersionPackage()
    {
        string strFile = CGameApp.singleton.strPersistentDataVersionPath + PAK_PACKAGE_FILE;
        CGameApp.singleton.StartCoroutine(DownloadCoroutine(m_strPakURL, strFile, OnPakDownloaded, null));
    }

    void OnPakDownloaded()
    {
        EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_COMPRESS_SYNC);
    }

    /// <summary>
    /// Downloads the resource update the last check found and unpacks it: progress, then
    /// strNewVersionCompressSync when unpacking starts, strNewVersionCheckSuccess when done or
    /// strNewVersionCompressFail with the failure's code. A failed download ends the check.
    /// </summary>
    public void DownloadResNewVersionPackage()
    {
        string strURL = CConfig.CString.GetStr(CStringDefine.UPDATE_URL_HOST_NORMAL) + CConfig.CString.GetStr(CStringDefine.RES_UPDATE_URL_PATH) + m_nNewResVersion + ".zip";
        string strFile = CGameApp.singleton.strPersistentDataVersionPath + RES_PACKAGE_FILE;
        CGameApp.singleton.StartCoroutine(DownloadCoroutine(strURL, strFile, OnResDownloaded, CheckNewVersionFail));
    }

    void OnResDownloaded()
    {
        EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_COMPRESS_SYNC);
        int nNewResVersion = m_nNewResVersion;
        CGameApp.singleton.StartCoroutine(UnpackCoroutine(RES_PACKAGE_FILE, null, EventDefine.STR_NEW_VERSION_COMPRESS_FAIL, delegate()
        {
            PlayerPrefs.SetInt(RES_VERSION_KEY, nNewResVersion);
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_CHECK_SUCCESS);
        }));
    }

    /// <summary>
    /// Unpacks the downloaded major update into the Version folder: strNewVersionDecompressFileSync
    /// (files done, files in all), then strNewVersionDecompressFileSuccess, or
    /// strNewVersionDecompressFileFail with the failure's code. With no package there is nothing
    /// left to unpack.
    /// </summary>
    public void RunDecompressFile()
    {
        if (!File.Exists(CGameApp.singleton.strPersistentDataVersionPath + PAK_PACKAGE_FILE))
        {
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_DECOMPRESS_FILE_SUCCESS);
            return;
        }

        CGameApp.singleton.StartCoroutine(UnpackCoroutine(PAK_PACKAGE_FILE, EventDefine.STR_NEW_VERSION_DECOMPRESS_FILE_SYNC, EventDefine.STR_NEW_VERSION_DECOMPRESS_FILE_FAIL, delegate()
        {
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_DECOMPRESS_FILE_SUCCESS);
        }));
    }

    /// <summary>
    /// Once logged in to a server the downloaded packages are no longer needed (their files stay).
    /// </summary>
    public void ClearNewVersionPackage()
    {
        File.Delete(CGameApp.singleton.strPersistentDataVersionPath + PAK_PACKAGE_FILE);
        File.Delete(CGameApp.singleton.strPersistentDataVersionPath + RES_PACKAGE_FILE);
    }

    /// <summary>
    /// The download runs on a worker; each frame reports the bytes so far and the size (0 while
    /// unknown) on the main thread.
    /// </summary>
    IEnumerator DownloadCoroutine(string strURL, string strFile, Action onDone, Action onFail)
    {
        long[] arrProgress = new long[2];
        Task<bool> task = Task.Run(() => DownloadFile(strURL, strFile, arrProgress));
        long lReported = -1;
        while (true)
        {
            bool bDone = task.IsCompleted;
            long lCount = Interlocked.Read(ref arrProgress[0]);
            if (lCount != lReported)
            {
                lReported = lCount;
                EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_POINT_DOWN_SYNC, lCount, Interlocked.Read(ref arrProgress[1]));
            }

            if (bDone)
            {
                break;
            }
            yield return null;
        }

        if (task.Result)
        {
            onDone();
            yield break;
        }

        EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEW_VERSION_POINT_DOWN_FAIL);
        if (null != onFail)
        {
            onFail();
        }
    }

    static bool DownloadFile(string strURL, string strFile, long[] arrProgress)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            using (HttpResponseMessage response = s_http.Send(new HttpRequestMessage(HttpMethod.Get, strURL), HttpCompletionOption.ResponseHeadersRead))
            {
                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }

                Interlocked.Exchange(ref arrProgress[1], response.Content.Headers.ContentLength ?? 0);
                using (Stream input = response.Content.ReadAsStream())
                using (FileStream output = File.Create(strFile))
                {
                    byte[] buffer = new byte[65536];
                    int nRead;
                    while ((nRead = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, nRead);
                        Interlocked.Add(ref arrProgress[0], nRead);
                    }
                }
            }
            return true;
        }
        catch (Exception)
        {
            // A broken download leaves no package behind.
            try
            {
                File.Delete(strFile);
            }
            catch (Exception)
            {
            }
            return false;
        }
    }

    /// <summary>
    /// Unpacks one entry a frame into the Version folder, reporting (entries done, entries in all)
    /// by strSyncEvent when one is given.
    /// </summary>
    IEnumerator UnpackCoroutine(string strPackageFile, string strSyncEvent, string strFailEvent, Action onDone)
    {
        string strDir = Path.GetFullPath(CGameApp.singleton.strPersistentDataVersionPath);
        ZipFile zip;
        try
        {
            zip = new ZipFile(strDir + strPackageFile);
        }
        catch (Exception)
        {
            EventDispatcher.GameWorld.DispatchEvent(strFailEvent, UNPACK_FAIL_PACKAGE);
            yield break;
        }

        using (zip)
        {
            int nTotal = (int)zip.Count;
            for (int i = 0; i < nTotal; i++)
            {
                if (!UnpackEntry(zip, zip[i], strDir))
                {
                    EventDispatcher.GameWorld.DispatchEvent(strFailEvent, UNPACK_FAIL_ENTRY);
                    yield break;
                }

                if (null != strSyncEvent)
                {
                    EventDispatcher.GameWorld.DispatchEvent(strSyncEvent, i + 1, nTotal);
                }
                yield return null;
            }
        }
        onDone();
    }

    static bool UnpackEntry(ZipFile zip, ZipEntry entry, string strDir)
    {
        try
        {
            string strPath = Path.GetFullPath(Path.Combine(strDir, entry.Name));
            // An entry naming a place outside the folder is a broken package.
            if (!strPath.StartsWith(strDir))
            {
                return false;
            }

            if (entry.IsDirectory)
            {
                Directory.CreateDirectory(strPath);
                return true;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            using (Stream input = zip.GetInputStream(entry))
            using (FileStream output = File.Create(strPath))
            {
                input.CopyTo(output);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
