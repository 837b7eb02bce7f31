/*
 * Acts as the app-wide entry component. Awake stores it as the static singleton, builds the path
 * strings, reads the resource version from a text asset and registers code-page encodings. Start
 * brings up the network, picks a normal or high definition tier from the hardware, and pushes
 * memory limits from config into the resource, sound and UI managers. Each frame, Update runs any
 * asset unload requested through AddAssetsLoadCount or TryToUnloadMemory, then pumps local data
 * saving, the network client and data timers, and handles the Escape key. Pause and resume record
 * a timestamp to decide whether a long absence ends the session, and quitting releases the SDK and
 * network, saves settings and kills the process.
 */
using System;
using System.IO;
using UnityEngine;
using System.Diagnostics;


public class CGameApp : MonoBehaviour
{
    /// <summary>
    /// Compared against the difference of two Utils.GetTimeStamp values, so its unit is whatever
    /// that helper returns.
    /// </summary>
    private const int MAX_PAUSE_TIME = 900;    //暂停时间超过MAX_PAUSE_TIME，则设置为主动断线

    /// <summary>
    /// Parsed once in LoadVersion as newline-separated key=value lines, of which only the ResVesion
    /// key is used.
    /// </summary>
    public TextAsset assetVersion;

    /// <summary>
    /// Assigned in Awake, so singleton is null before this component wakes, and a second instance
    /// would replace the first.
    /// </summary>
    private static CGameApp _singleton;

    private int nResVersion = 0;
    private bool bPause = false;
    private int nPauseTime = 0;
    private bool bUnloadMemory = false;
    private int nScreenSleepTimeoutInit = 0;
    
    private bool bInitEnv = false;
    private bool bInitLua = false;

    /// <summary>
    /// Number of executed unloads between forced garbage collections. It must be nonzero because
    /// Update uses it as a modulo divisor. These statics hold their defaults until
    /// InitAssetsLoadLimit overwrites them from config.
    /// </summary>
    public static int UNLOAD_UNUSED_ASSETS_LIMIT = 100;
    public static int UNLOAD_UNUSED_ASSETS_NORMAL = 40;
    public static int UNLOAD_UNUSED_ASSETS_HIGH = 100;

    /// <summary>
    /// Selectors for GetGameFrameRate; any value other than FRAME_RATE_TYPE_FIGHT yields the UI
    /// frame rate.
    /// </summary>
    public static int FRAME_RATE_TYPE_NORMAL = 1;
    public static int FRAME_RATE_TYPE_FIGHT = 2;

    private CommonDefine.DEFINITION_TYPE nDefinitionType;
    
    private int nAssetsLoadCount = 0;
    /// <summary>
    /// Chosen by definition tier in InitAssetsLoadLimit. Until then it is 0, so every
    /// AddAssetsLoadCount call requests an unload.
    /// </summary>
    private int nAssetsLoadLimit;

    /// <summary>
    /// Counts unloads actually run by Update, to space out the forced garbage collections.
    /// </summary>
    private int nUnloadUnusedAssetsCount = 0;

    /// <summary>
    /// Cache of the ResVersion.txt contents; an empty value makes GetDolphinResVersion read the
    /// file.
    /// </summary>
    private string DolphinResVersion = string.Empty;

    public static CGameApp singleton
    {
        get
        {
            return _singleton;
        }
    }
        
    void Awake()
    {
        _singleton = this;     
        Init();
    }

    void Init()
    {
        CleanNotificationMessage();      //清楚后台服务器通知
        // InitPath runs first so the path properties are filled before later startup code can read
        // them.
        InitPath();
        LoadVersion();
        Singleton<CLoadingModelLoadManager>.singleton.Init();
        InitEnv();
    }

    public void InitEnv()
    {
        // Makes code-page encodings such as GB18030 available to Encoding.GetEncoding; it must run
        // before those tables are decoded, and IsInitEnv reports that it has.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);    // GB18030 config tables
        bInitEnv = true;
    }

    public bool IsInitEnv()
    {
        return bInitEnv;
    }

    public void InitOptimize()
    {
        // InitSystemCheck must come first, because InitAssetsLoadLimit picks its limit from the
        // tier it sets.
        InitSystemCheck();
        InitAssetsLoadLimit();
    }

    public void InitLua()
    {
        bInitLua = true;
    }

    public bool IsInitLua()
    {
        return bInitLua;
    }
        
    public void InitSystemCheck()
    {       
        // One weak metric is enough for the normal tier. Cores use a strict comparison and both
        // memories an inclusive one. With a core limit of 4 and a memory limit of 2048, a device
        // with 4 cores passes the core check, but one with exactly 2048 memory is rated normal.
        if (SystemInfo.processorCount < CConfig.Config.GetSystemInfoProcessorCountLimit()
            || SystemInfo.systemMemorySize <= CConfig.Config.GetSystemInfoMemorySizeLimit()
            || SystemInfo.graphicsMemorySize <= CConfig.Config.GetSystemInfoGraphicMemorySizeLimit())
        {
            nDefinitionType = CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_NORMAL;
        }
        else
        {
            nDefinitionType = CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH;
        }
    }

    public CommonDefine.DEFINITION_TYPE GetSystemDefinitionType()
    {
        return nDefinitionType;
    }

    public void InitAssetsLoadLimit()
    {
        // Copies every config limit into static fields of this class and of the resource, sound
        // and UI managers. It then sets this class's load limit by tier and has each manager
        // recompute its own from the statics just written.
        UNLOAD_UNUSED_ASSETS_LIMIT = CConfig.Config.GetGameAppUnloadUnUsedAssetsLimit();
        UNLOAD_UNUSED_ASSETS_NORMAL = CConfig.Config.GetGameAppUnloadUnUsedAssetsNormal();
        UNLOAD_UNUSED_ASSETS_HIGH = CConfig.Config.GetGameAppUnloadUnUsedAssetsHigh();

        CResManager.UNLOAD_UNUSED_ASSETS_NORMAL = CConfig.Config.GetResUnloadUnUsedAssetsNormal();
        CResManager.UNLOAD_UNUSED_ASSETS_HIGH = CConfig.Config.GetResUnloadUnUsedAssetsHigh();
        CResManager.MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL = CConfig.Config.GetResMaxCacheAmountNormal();
        CResManager.MAX_UIRESIFNO_CACHE_AMOUNT_HIGH = CConfig.Config.GetResMaxCacheAmountHigh();

        CSoundManager.UNLOAD_UNUSED_ASSETS_NORMAL = CConfig.Config.GetSoundUnloadUnUsedAssetsNormal();
        CSoundManager.UNLOAD_UNUSED_ASSETS_HIGH = CConfig.Config.GetSoundUnloadUnUsedAssetsHigh();
        CSoundManager.MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL = CConfig.Config.GetSoundMaxCacheAmountNormal();
        CSoundManager.MAX_UIRESIFNO_CACHE_AMOUNT_HIGH = CConfig.Config.GetSoundMaxCacheAmountHigh();
        CSoundManager.MIN_SOUND_THRESHOLD = CConfig.Config.GetSoundMinSoundThreshold();

        CUIManager.UNLOAD_UNUSED_ASSETS_NORMAL = CConfig.Config.GetUIUnloadUnUsedAssetsNormal();
        CUIManager.UNLOAD_UNUSED_ASSETS_HIGH = CConfig.Config.GetUIUnloadUnUsedAssetsHigh();
        CUIManager.MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL = CConfig.Config.GetUIMaxCacheAmountNormal();
        CUIManager.MAX_UIRESIFNO_CACHE_AMOUNT_HIGH = CConfig.Config.GetUIMaxCacheAmountHigh();
        CUIManager.MAX_UIEFFECT_CACHE_AMOUNT_NORMAL = CConfig.Config.GetUIEffectMaxCacheAmountNormal();
        CUIManager.MAX_UIEFFECT_CACHE_AMOUNT_HIGH = CConfig.Config.GetUIEffectMaxCacheAmountHigh();

        if (GetSystemDefinitionType() == CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH)
        {
            nAssetsLoadLimit = UNLOAD_UNUSED_ASSETS_HIGH;
        }
        else
        {
            nAssetsLoadLimit = UNLOAD_UNUSED_ASSETS_NORMAL;
        }
        
        CResManager.singleton.InitAssetsLoadLimit();
        CSoundManager.singleton.InitAssetsLoadLimit();
        CUIManager.singleton.InitAssetsLoadLimit();
    }

    // Use this for initialization
    void Start()
    {
        Network.NetworkMgr.singleton.Init();
        // After every manager's Awake: the limits are copied into CResManager, CSoundManager and CUIManager.
        InitOptimize();
        Singleton<CLocalDataManager>.singleton.LoadSetting();
        // Keeps the OS screen sleep timeout from before the game changes it, so OnApplicationQuit
        // can restore it.
        nScreenSleepTimeoutInit = UnityEngine.Screen.sleepTimeout;
    }

    void OnEnable()
    {
        bPause = false;
    }

    void OnLevelWasLoaded(int level)
    {       
        Singleton<CSceneManager>.singleton.OnSceneLoaded();
    }

    void OnApplicationPause(bool isPause)
    {   
        bPause = isPause;
        if (isPause)
        {
            // A fight in progress is paused when the app goes to the background.
            if (Singleton<CSceneManager>.singleton.IsInFightScene())
            {
                CData.fight.GamePause();
            }            

            nPauseTime = Utils.GetTimeStamp(System.DateTime.Now);
            NotificationMessage();
        }
        else
        {
            CleanNotificationMessage();
            int timestamp = Utils.GetTimeStamp(System.DateTime.Now);
            // A resume ends the session only when a pause was recorded, the absence exceeds
            // MAX_PAUSE_TIME and the network is disconnected. For example, paused at 1000 and
            // resumed at 2000 gives 1000 > 900: a disconnected client has all UI destroyed and is
            // logged out through the SDK, while a connected one carries on.
            if (nPauseTime != 0
                && timestamp - nPauseTime  > MAX_PAUSE_TIME
                && Network.NetworkMgr.singleton.IsDisconnect())
            {
                CUIManager.singleton.DestroyAllUI();
                CSDKInterface.singleton.Logout();
            }
        }
    }
    
    void NotificationMessage()
    {
        return;
    }

    public void NotificationMessageWithDelay(string strTitle, string strContent, int nTime)
    {
        if (string.IsNullOrEmpty(strTitle) || string.IsNullOrEmpty(strContent))
        {
            return;
        }
    }

    void CleanNotificationMessage()
    {
        return;
    }

    public bool IsGamePause()
    {
        return bPause;
    }

    public void AddAssetsLoadCount()
    {
        // With a limit of 40, the 40th call resets the count to 0 and calls TryToUnloadMemory. The
        // count resets even when that request is dropped outside the main scene.
        nAssetsLoadCount++;
        if (nAssetsLoadCount != 0
            && nAssetsLoadCount >= nAssetsLoadLimit)
        {
            nAssetsLoadCount = 0;
            TryToUnloadMemory();
        }
    }

    void Update()
    {
        // Unload requests run here on the next frame, at most one per frame however many requests
        // arrived.
        if (bUnloadMemory)
        {
            Resources.UnloadUnusedAssets();
            bUnloadMemory = false;

            nUnloadUnusedAssetsCount++;
            // With a limit of 100, every hundredth unload also forces a full garbage collection
            // and restarts the count.
            if (nUnloadUnusedAssetsCount % UNLOAD_UNUSED_ASSETS_LIMIT == 0)
            {
                nUnloadUnusedAssetsCount = 0;
                System.GC.Collect();
            }
        }

        Singleton<CLocalDataManager>.singleton.OnCheckWriteToDisk();
        Network.NetworkMgr.singleton.ProcessClient();
        CData.OnTimer();
        // Escape shows the SDK's own exit dialog when it offers one. Otherwise it opens the exit
        // panel, loading it only if it is not already visible.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!CSDKInterface.singleton.IsExistSDKExitDailog())
            {
                if (!CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_EXIT_GAME_PANEL_ID))
                {
                    CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_EXIT_GAME_PANEL_ID);
                }
            }
            else
            {
                CSDKInterface.singleton.ShowSDKExitDailog();
            }
        }
    }

    public void TryToUnloadMemory()
    {
        // Only the main scene accepts unload requests; elsewhere the request is discarded, not
        // queued.
        if (Singleton<CSceneManager>.singleton.IsInMainScene())
        {
            bUnloadMemory = true;
        }
    }

    public void OptimizeMemory(bool bClearGameData)
    {
        // Clearing lighting effects and models first lets the unload release the assets they held.
        // Unlike TryToUnloadMemory, this unloads and collects at once, in any scene.
        if (bClearGameData)
        {
            Singleton<CStageLightingEffectManager>.singleton.Clear();
            CModelManager.singleton.ClearAll();
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void OptimizeMemory()
    {
        OptimizeMemory(true);
    }

    public void Quit()
    {
        Application.Quit();
    }

    void OnApplicationQuit()
    {
        // Teardown order: Lua flag off, screen sleep restored, SDK and network released, settings
        // saved. Killing the process last means nothing runs after this method.
        bInitLua = false;

        Screen.sleepTimeout = GetScreenSleepTimeoutInit();
        
        CSDKInterface.singleton.UnInitSDK();

        Network.NetworkMgr.singleton.Release();
        Network.NetworkMgr.ReleaseInstance();

        CleanNotificationMessage();
        NotificationMessage();
        Singleton<CLocalDataManager>.singleton.SaveSetting();
        Process.GetCurrentProcess().Kill();
    }

    public int GetScreenSleepTimeoutInit()
    {
        return nScreenSleepTimeoutInit;
    }

    public int GetGameFrameRate(int rateType)
    {
        // Both rates come from config, and only FRAME_RATE_TYPE_FIGHT selects the fight rate.
        if (rateType == FRAME_RATE_TYPE_FIGHT)
        {
            return CConfig.Config.GetSystemFrameFight();
        }

        return CConfig.Config.GetSystemFrameUI();
    }

    private void LoadVersion()
    {
        if (null != assetVersion)
        {
            string strText = assetVersion.text;
            // Removing carriage returns lets CRLF text split cleanly on newlines.
            strText = strText.Replace("\r", string.Empty);
            string[] strItems = strText.Split(new char[]{'\n'});
            foreach (string item in strItems)
            {
                string[] texts = item.Split(new char[] { '=' });
                // Lines without '=' are skipped. Only the text between the first and any second
                // '=' is parsed, so ResVesion=12=3 gives 12. Convert.ToInt32 throws
                // FormatException on a non-numeric value, and a later matching line overrides an
                // earlier one.
                if (texts.Length > 1)
                {
                    if (texts[0].Equals("ResVesion"))
                    {
                        nResVersion = Convert.ToInt32(texts[1]);
                    }
                }
            }
        }
    }

    public int GetResVersion()
    {
        return nResVersion;
    }

    public string GetDolphinResVersion()
    {
        // The file is read on first use and cached as is, including any trailing newline;
        // File.ReadAllText throws if the file does not exist.
        if (DolphinResVersion == string.Empty)
        {
            string Path = Application.persistentDataPath + "/Version/ResVersion.txt";
            DolphinResVersion = File.ReadAllText(Path);
        }
        return DolphinResVersion;
    }

    public void SetDolphinResVersion(string newResVersion)
    {
        // Updates the cache and the file together; File.WriteAllText throws
        // DirectoryNotFoundException if the Version folder does not exist.
        DolphinResVersion = newResVersion;
        string Path = Application.persistentDataPath + "/Version/ResVersion.txt";
        File.WriteAllText(Path, newResVersion);
    }

    string mstrDataPath = string.Empty;
    string mstrWWWDataPath = string.Empty;
    string mstrPersistentDataPath = string.Empty;
    string mstrWWWPersistentDataPath = string.Empty;
    string mstrPersistentDataVersionPath = string.Empty;
    string mstrWWWPersistentDataVersionPath = string.Empty;

    private void InitPath()
    {
        mstrDataPath = Application.dataPath;
        mstrWWWDataPath = "jar:file://" + mstrDataPath + "!/assets/";
        mstrPersistentDataPath = Application.persistentDataPath + "/";
        mstrWWWPersistentDataPath = "file://" + Application.persistentDataPath + "/";
        mstrPersistentDataVersionPath = mstrPersistentDataPath + "Version/";
        mstrWWWPersistentDataVersionPath = mstrWWWPersistentDataPath + "Version/";
    }

    public string strDataPath
    {
        get { return mstrDataPath; }
    }

    public string strWWWDataPath
    {
        get { return mstrWWWDataPath; }
    }

    public string strPersistentDataPath
    {
        get { return mstrPersistentDataPath; }
    }

    public string strWWWPersistentDataPath
    {
        get { return mstrWWWPersistentDataPath; }
    }

    public string strPersistentDataVersionPath
    {
        get { return mstrPersistentDataVersionPath; }
    }

    public string strWWWPersistentDataVersionPath
    {
        get { return mstrWWWPersistentDataVersionPath; }
    }
}
