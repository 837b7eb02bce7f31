/*
 * Bridges the Unity game to an Android-side SDK and holds the client's login, server list and
 * reporting state. Most public methods fetch the current activity through UnityPlayer and call a
 * named Java method on it. The string-taking result methods accept replies in the packed format
 * UnPackageParam reads and turn them into GameWorld events. Login credentials (UIN and session)
 * are cleared when a login starts, filled by LoginResult or LoginResultByNormalLogin, forwarded by
 * LoginVerify, and wiped by a failed verify or a logout. The server list is filled through
 * AddServer and grouped by LoadServerListDone, and each query filters it by whitelisted device,
 * review version and open time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
                  
/// <summary>
/// MonoBehaviour whose instance is published by Awake. Other classes, and several methods here,
/// reach it through the static singleton property rather than through this.
/// </summary>
public class CSDKInterface : MonoBehaviour
{
    /// <summary>
    /// IsBasePlatform returns true for exactly these three codes and false for every other platform
    /// code.
    /// </summary>
    public const int PLATFORM_CODE_GENERAL_WAI = 9997;			/// E代理（港澳台）
    public const int PLATFORM_CODE_GENERAL_SHANGWU = 9998;		/// E代理（商务）
    public const int PLATFORM_CODE_GENERAL = 9999;				/// E代理
	
	/// <summary>
	/// Result codes read from the first packed field in LoginResult. A missing field counts as
	/// LOGIN_RESULT_FAIL, and a code not listed here is ignored there.
	/// </summary>
	public const int LOGIN_RESULT_SUCCESS = 1;
	public const int LOGIN_RESULT_FAIL = 2;
	public const int LOGIN_RESULT_CANCEL = 3;
	public const int LOGIN_RESULT_LOGINING = 4;
	public const int LOGIN_RESULT_AUTO_FAIL = 5;
	public const int LOGIN_RESULT_CHECKRELOGIN = 11;
	public const int LOGIN_RESULT_SUCCESS_BY_CHANGE = 12;
	
	/// <summary>
	/// Codes read by PayResult, where only PAY_RESULT_SUCCESS leads to any action.
	/// </summary>
	public const int PAY_RESULT_SUCCESS = 1;
	public const int PAY_RESULT_FAIL = 2;
	public const int PAY_RESULT_CANCEL = 3;
	public const int PAY_RESULT_DOING = 4;
	public const int PAY_RESULT_FAIL_CHECK = 5;
	
	/// <summary>
	/// Codes read by LoginVerifyResult, which falls back to LOGIN_VERIFY_RESULT_FAIL when the
	/// packed string holds no fields.
	/// </summary>
	public const int LOGIN_VERIFY_RESULT_SUCCESS = 1;
	public const int LOGIN_VERIFY_RESULT_FAIL = 2;
	public const int LOGIN_VERIFY_RESULT_APP_VERSION_ERROR = 3;
	public const int LOGIN_VERIFY_RESULT_RES_VERSION_ERROR = 4;
	
    public const int OPT_RESULT_SUCCESS = 1;
    public const int OPT_RESULT_FAIL = 2;
        
    public const int LOGIN_TYPE_NONE = 0;			/// 进入游戏后展示的登陆方式（打开登陆界面）
    public const int LOGIN_TYPE_QQ = 1;				/// 进入游戏后展示的登陆方式
    public const int LOGIN_TYPE_WX = 2;				/// 进入游戏后展示的登陆方式
		
	/// <summary>
	/// SyncLogoutServer reports an unfinished duplicate with error code 3, which is the value of
	/// LEVEL_FAIL_OFFLINE.
	/// </summary>
	public const int LEVEL_FAIL_COMMON = 1;			//副本进度统计：过关失败
	public const int LEVEL_FAIL_NETDISCONNECT = 2;	//副本进度统计：过关失败
	public const int LEVEL_FAIL_OFFLINE = 3;		//副本进度统计：过关失败
	
	/// <summary>
	/// SyncLogoutServer reports an unfinished new-task step with error code 2, which is the value
	/// of NEW_TASK_FAIL_OFFLINE.
	/// </summary>
	public const int NEW_TASK_FAIL_COMMON = 1;		//新手引导统计：失败
	public const int NEW_TASK_FAIL_OFFLINE = 2;		//新手引导统计：失败

    private const string DEFAULT_LOGIN_EVENT = "LoginEvent{0:d}";
    private const int MIN_LOGIN_EVENT_TIME = 1;

    [DllImport("ZipUpdate", EntryPoint = "TELDAVEL_UnCompress")]
    public static extern int TELDAVEL_UnCompress(string strSrcFile, string strDestDire);
    [DllImport("ZipEncode", EntryPoint = "SELLALIN_GetZipEncode")]
    public static extern IntPtr SELLALIN_GetZipEncode();
    [DllImport("ZipEncode", EntryPoint = "SELLALIN_GetZipSign")]
    public static extern IntPtr SELLALIN_GetZipSign();
    [DllImport("ZipEncode", EntryPoint = "SELLALIN_GetZipMD5")]
    public static extern IntPtr SELLALIN_GetZipMD5(string strSign, string strTime, string strRoleID);
                    
    #region Singleton
                
    /// <summary>
    /// Set by Awake and null until an instance has woken. A later Awake replaces the earlier
    /// instance without any check.
    /// </summary>
    private static CSDKInterface _singleton;
    public static CSDKInterface singleton
    {
        get
        {
            return _singleton;
        }
    }
                
    void Awake()
    {
        _singleton = this;
    }
                
    #endregion

    /// ----------------------------------------------------------------------
    /// Init
    /// ----------------------------------------------------------------------
    private bool    bInitStatSDK = false;
    public bool IsInitStatSDK()
    {
        return bInitStatSDK;
    }
    /// <summary>
    /// Guarded so that repeat calls are ignored. The flag is set before SyncInit runs.
    /// </summary>
    public void InitStatSDK()
    {
        if (bInitStatSDK)
            return;

        bInitStatSDK = true;
        SyncInit();
    }
    private bool bInitSDK = false;
    public bool IsInitSDK()
    {
        return bInitSDK;
    }
    /// <summary>
    /// Runs once. The flag is set before the Java call, so a call that throws is not retried.
    /// UnInitSDK leaves the flag set, so a later InitSDK also returns early.
    /// </summary>
    public void InitSDK()
    {
        if (bInitSDK)
            return;
        bInitSDK = true;

        SDKDebug();

        // Same pattern as every Java call in this class: get the UnityPlayer class, read its
        // currentActivity, then call a method by name on it. The using blocks dispose both
        // handles.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SDKInit");
            }
        }
    }
    /// ----------------------------------------------------------------------
    public void InitSDKComplete(string strParam)
    {
        // The parameter is not read; this only raises loginInitSDKComplete.
        EventDispatcher.GameWorld.DispatchEvent("loginInitSDKComplete");
    }
    /// <summary>
    /// Tears down in this order: SDK uninit on the Java side, then SyncLogoutServer to flush
    /// pending duplicate and new-task reports and submit logout data of type 3, then SyncUnInit.
    /// </summary>
    public void UnInitSDK()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SDKUnInit");
            }
        }
        SyncLogoutServer();
        SyncUnInit();
    }
                
    /// ----------------------------------------------------------------------
    /// PlatformCode
    /// ----------------------------------------------------------------------
    
    private int nPlatformCode = 0;
    /// <summary>
    /// Both codes are filled by the same Java call in ReGetPlatform, so they always hold the same
    /// value.
    /// </summary>
    private int nRealPlatformCode = 0;
    /// <summary>
    /// Cached after the first positive answer. While the Java side returns zero or a negative code,
    /// the query repeats on every call.
    /// </summary>
    public int GetPlatform()
    {
        if (nPlatformCode <= 0)
        {
            ReGetPlatform();
        }
        return nPlatformCode;
    }
    public int GetRealPlatform()
    {
        if (nRealPlatformCode <= 0)
        {
            ReGetPlatform();
        }
        return nRealPlatformCode;
    }
    /// <summary>
    /// Queries GetPlatform on the activity and copies the result into both caches.
    /// </summary>
    private void ReGetPlatform()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                nPlatformCode = jo.Call<int>("GetPlatform");

                nRealPlatformCode = nPlatformCode;
            }
        }
    }

    public bool IsBasePlatform()
    {
        // Reads through the static singleton, not this instance.
        int nPlatformCode = singleton.GetPlatform();

        if (nPlatformCode == PLATFORM_CODE_GENERAL
            || nPlatformCode == PLATFORM_CODE_GENERAL_SHANGWU
            || nPlatformCode == PLATFORM_CODE_GENERAL_WAI)
        {
            return true;
        }
        return false;
    }

    /// ----------------------------------------------------------------------
    public string GetDevice()
    {
        // Returns whatever GetDeviceName yields on the Java side, including null.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<string>("GetDeviceName");
            }
        }
    }
    public string GetDeviceCode()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The ID goes through string.Format, which turns a null from Java into an empty
                // string.
                string strID = jo.Call<string>("GetDeviceID");
                return string.Format("{0}", strID);
            }
        }
    }
    /// ----------------------------------------------------------------------
    public string GetOS()
    {
        // Fixed value, because this class only drives the Android SDK.
        return "Android";
    }
    /// <summary>
    /// Channel and sub-channel names are fetched from the Java side on every call and are not
    /// cached.
    /// </summary>
    public string GetChannel()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<string>("GetChannelName");
            }
        }
    }

    public string GetSubChannel()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<string>("GetSubChannelName");
            }
        }
    }
                
    /// ----------------------------------------------------------------------
    /// WWW
    /// ----------------------------------------------------------------------
    private string GetNewOrderID()
    {
        // Concatenates platform code, server ID, server timestamp and user ID with no separators.
        // For example, platform 9999, server 12, timestamp 345 and user 678 give 999912345678.
        return string.Format("{0:d}{1:d}{2:d}{3}",
            GetPlatform(),
            singleton.GetServerID(),
            Utils.GetServerTimeWithTimeStamp(),
            CData.playerInfo.GetUserID().ToString()
            );
    }

    /// ----------------------------------------------------------------------
    /// ServerList
    /// ----------------------------------------------------------------------
    public void ClearServerList()
    {
        // Clears both maps together, so the group map does not outlive the server map it was built
        // from.
        mapServerList.Clear();

        mapGroupServerList.Clear();
    }
    /// <summary>
    /// Servers keyed by nID. AddServer replaces an entry with the same ID instead of adding a
    /// duplicate.
    /// </summary>
    private Dictionary<int, ServerList> mapServerList = new Dictionary<int, ServerList>();
    public Dictionary<int, ServerList> GetServerList()
    {
        return mapServerList;
    }
                
    /// <summary>
    /// ID of the selected server, 0 until SetServerID is called. While no stored server has this
    /// ID, GetCurServer returns null and GetCurServerName returns an empty string.
    /// </summary>
    private int nServerID = 0;
    public void SetServerID(int nID)
    {
        nServerID = nID;
    }
    public int GetServerID()
    {
        return nServerID;
    }
    public ServerList GetCurServer()
    {
        return GetServerByID(nServerID);
    }
    public string GetCurServerName()
    {
        ServerList serverList = GetServerByID(nServerID);
        if (serverList != null)
            return serverList.strName;
        return string.Empty;
    }

    /// <summary>
    /// The parameter shadows the field of the same name, so this looks up the ID that was passed
    /// in.
    /// </summary>
    public ServerList GetServerByID(int nServerID)
    {
        if (mapServerList.ContainsKey(nServerID))
        {
            return mapServerList[nServerID];
        }
        return null;
    }
    /// <summary>
    /// Counts every stored server, ignoring whitelist, review and open-time filters.
    /// </summary>
    public int GetServerAmount()
    {
        return mapServerList.Count;
    }
    /// <summary>
    /// Null input is ignored. A server whose nID is already present overwrites the old entry.
    /// </summary>
    public void AddServer(ServerList serverList)
    {
        if (serverList == null)
            return;

        if (mapServerList.ContainsKey(serverList.nID))
        {
            mapServerList[serverList.nID] = serverList;
        }
        else
        {
            mapServerList.Add(serverList.nID, serverList);
        }
    }

    /// ----------------------------------------------------------------------
    private Dictionary<int, List<int>> mapGroupServerList = new Dictionary<int, List<int>>();
    /// <summary>
    /// Splits the visible servers into pages of ten IDs, keyed 1, 2, ... for normal servers and
    /// 10000, 10001, ... for review servers. The lists come from GetAllServerList, so they arrive
    /// in descending ID order and, unless the device is whitelisted, already filtered by open time.
    /// For example, 23 normal servers give groups 1 and 2 with ten IDs each and group 3 with three.
    /// Existing keys are overwritten; keys beyond the new count keep their old lists unless
    /// ClearServerList ran first.
    /// </summary>
    public void LoadServerListDone()
    {
        List<ServerList> lstNormalServerList = new List<ServerList>();
        List<ServerList> lstReviewServerList = new List<ServerList>();
        singleton.GetAllServerList(ref lstNormalServerList, ref lstReviewServerList);
        
        int nNormalGroup = 1;
        List<int> lstServerNormalTemp = null;
        for (int i = 0; i < lstNormalServerList.Count; i++)
        {
            // Each index divisible by ten starts a new page. The previous page is stored before
            // the counter advances. The first page is not stored here because the temp list is
            // still null at that point.
            if ((i % 10) == 0)
            {
                if (lstServerNormalTemp != null)
                {
                    if (mapGroupServerList.ContainsKey(nNormalGroup))
                    {
                        mapGroupServerList[nNormalGroup] = lstServerNormalTemp;
                    }
                    else
                    {
                        mapGroupServerList.Add(nNormalGroup, lstServerNormalTemp);
                    }
                    nNormalGroup++;
                }
                lstServerNormalTemp = new List<int>();
            }

            ServerList server = lstNormalServerList[i];
            if (server != null && lstServerNormalTemp != null)
            {
                lstServerNormalTemp.Add(server.nID);
            }
        }
        // Stores the last, possibly short, page. With an empty list the temp stays null and no
        // group is written.
        if (lstServerNormalTemp != null)
        {
            if (mapGroupServerList.ContainsKey(nNormalGroup))
            {
                mapGroupServerList[nNormalGroup] = lstServerNormalTemp;
            }
            else
            {
                mapGroupServerList.Add(nNormalGroup, lstServerNormalTemp);
            }
        }

        // Review pages start at 10000, which keeps their keys apart from normal pages as long as
        // there are fewer than 10000 normal pages.
        int nReviewGroup = 10000; 
        List<int> lstServerReviewTemp = null;
        for (int i = 0; i < lstReviewServerList.Count; i++)
        {
            if ((i % 10) == 0)
            {
                if (lstServerReviewTemp != null)
                {
                    if (mapGroupServerList.ContainsKey(nReviewGroup))
                    {
                        mapGroupServerList[nReviewGroup] = lstServerReviewTemp;
                    }
                    else
                    {
                        mapGroupServerList.Add(nReviewGroup, lstServerReviewTemp);
                    }
                    nReviewGroup++;
                }
                lstServerReviewTemp = new List<int>();
            }

            ServerList server = lstReviewServerList[i];
            if (server != null && lstServerReviewTemp != null)
            {
                lstServerReviewTemp.Add(server.nID);
            }
        }
        if (lstServerReviewTemp != null)
        {
            if (mapGroupServerList.ContainsKey(nReviewGroup))
            {
                mapGroupServerList[nReviewGroup] = lstServerReviewTemp;
            }
            else
            {
                mapGroupServerList.Add(nReviewGroup, lstServerReviewTemp);
            }
        }
    }
    /// ----------------------------------------------------------------------
    /// ----------------------------------------------------------------------

    public List<ServerList> GetRecommendServerList()
    {
        // Keeps only servers flagged bRecommend from the lists allowed by CheckServerListState,
        // then orders them new-first. For example, ID 9 (not new), ID 5 (new) and ID 7 (new) come
        // out as 7, 5, 9.
        bool bAddWhiteList = false;
        bool bAddNormalServer = false;
        bool bAddReivewServer = false;
        singleton.CheckServerListState(ref bAddWhiteList, ref bAddNormalServer, ref bAddReivewServer);

        List<ServerList> lstNormalServerList = new List<ServerList>();
        List<ServerList> lstReviewServerList = new List<ServerList>();
        singleton.GetAllServerList(ref lstNormalServerList, ref lstReviewServerList);

        List<ServerList> lstRecommentServerList = new List<ServerList>();

        if (bAddNormalServer)
        {
            foreach (ServerList serverList in lstNormalServerList)
            {
                if (serverList == null)
                    continue;
                if (serverList.bRecommend)
                    lstRecommentServerList.Add(serverList);
            }
        }
        if (bAddReivewServer)
        {
            foreach(ServerList serverList in lstReviewServerList)
            {
                if (serverList == null)
                    continue;
                if (serverList.bRecommend)
                    lstRecommentServerList.Add(serverList);
            }
        }

        lstRecommentServerList.Sort(SortServerByFlag);
        return lstRecommentServerList;
    }
    public List<ServerList> GetMyServerList()
    {
        // Walks the server IDs stored locally for past logins and drops IDs no longer in the
        // server map. A whitelisted device gets every match. Other devices lose servers of a
        // category they may not see, or whose open time is still after the current server-list
        // time. The output order follows the stored ID list.
        bool bAddWhiteList = false;
        bool bAddNormalServer = false;
        bool bAddReivewServer = false;
        singleton.CheckServerListState(ref bAddWhiteList, ref bAddNormalServer, ref bAddReivewServer);

        List<ServerList> lstMyServerList = new List<ServerList>();
        foreach (int nServerID in Singleton<CLocalDataManager>.singleton.GetLoginServerIDList())
        {
            ServerList serverList = GetServerByID(nServerID);
            if (serverList == null)
                continue;

            if (bAddWhiteList)
            {
                lstMyServerList.Add(serverList);
            }
            else
            {
                if (!bAddNormalServer && serverList.IsNormalServer())
                    continue;
                if (!bAddReivewServer && serverList.IsReviewServer())
                    continue;

                if (singleton.GetCurServerListTime() >= serverList.GetOpenTime())
                {
                    lstMyServerList.Add(serverList);
                }
            }
        }
        return lstMyServerList;
    }
    /// <summary>
    /// Picks the first recommended server. Failing that, it picks the highest-ID allowed normal
    /// server, then the highest-ID allowed review server, and returns 0 when nothing is visible.
    /// </summary>
    public int GetNewServerID()
    {
        List<ServerList> lstRecommentServerList = GetRecommendServerList();
        if (lstRecommentServerList.Count > 0)
        {
            return lstRecommentServerList[0].nID;
        }

        bool bAddWhiteList = false;
        bool bAddNormalServer = false;
        bool bAddReivewServer = false;
        singleton.CheckServerListState(ref bAddWhiteList, ref bAddNormalServer, ref bAddReivewServer);

        List<ServerList> lstNormalServerList = new List<ServerList>();
        List<ServerList> lstReviewServerList = new List<ServerList>();
        singleton.GetAllServerList(ref lstNormalServerList, ref lstReviewServerList);

        if (bAddNormalServer)
        {
            if (lstNormalServerList.Count > 0)
            {
                return lstNormalServerList[0].nID;
            }
        }
        if (bAddReivewServer)
        {
            if (lstReviewServerList.Count > 0)
            {
                return lstReviewServerList[0].nID;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns a new map holding the group pages this device may see. The page lists are the same
    /// objects stored in mapGroupServerList, so editing them changes the stored groups.
    /// </summary>
    public Dictionary<int, List<int>> GetServerGroupList()
    {
        bool bAddWhiteList = false;
        bool bAddNormalServer = false;
        bool bAddReivewServer = false;
        singleton.CheckServerListState(ref bAddWhiteList, ref bAddNormalServer, ref bAddReivewServer);

        Dictionary<int, List<int>> mapTemp = new Dictionary<int, List<int>>();
        foreach (KeyValuePair<int, List<int>> kv in mapGroupServerList)
        {
            if (bAddWhiteList)
            {
                mapTemp.Add(kv.Key, kv.Value);
            }
            else if (bAddNormalServer && ServerList.IsNormalServer(kv.Key))
            {
                mapTemp.Add(kv.Key, kv.Value);
            }
            else if (bAddReivewServer && ServerList.IsReviewServer(kv.Key))
            {
                mapTemp.Add(kv.Key, kv.Value);
            }
        }
        return mapTemp;
    }
    /// <summary>
    /// Returns the stored list itself, or null for an unknown group. Unlike GetServerGroupList, no
    /// visibility filter is applied.
    /// </summary>
    public List<int> GetServerListByGroup(int nGroup)
    {
        if (mapGroupServerList.ContainsKey(nGroup))
        {
            return mapGroupServerList[nGroup];
        }
        return null;
    }
    /// <summary>
    /// Comparison for List.Sort that puts higher IDs first. For IDs 3 and 8 it returns 1, so 8
    /// sorts before 3.
    /// </summary>
    public static int SortServerByID(ServerList s1, ServerList s2)
    {
        if (s1.nID > s2.nID)
            return -1;
        if (s1.nID < s2.nID)
            return 1;
        return 0;
    }
    /// <summary>
    /// New servers come first. Among servers with the same bNew value, higher IDs come first.
    /// </summary>
    public static int SortServerByFlag(ServerList s1, ServerList s2)
    {
        if (s1.bNew && !s2.bNew)
            return -1;
        if (!s1.bNew && s2.bNew)
            return 1;

        if (s1.nID > s2.nID)
            return -1;
        if (s1.nID < s2.nID)
            return 1;
        return 0;
    }
    /// <summary>
    /// Review builds see only review servers, and other builds see only normal servers; a
    /// whitelisted device sees both. All three out flags are always assigned, so the values callers
    /// pass in do not matter.
    /// </summary>
    public void CheckServerListState(ref bool bWhiteList, ref bool bAddNormalServer, ref bool bAddReivewServer)
    {
        bWhiteList = IsWhiteDevice();

        if (Singleton<CVersionManager>.singleton.IsReviewVersion())
        {
            bAddReivewServer = true;
            bAddNormalServer = false;
        }
        else
        {
            bAddReivewServer = false;
            bAddNormalServer = true;
        }

        if (bWhiteList)
        {
            bAddReivewServer = true;
            bAddNormalServer = true;
        }
    }
    /// <summary>
    /// Appends to the caller's lists rather than replacing them. It skips null entries and, on
    /// non-whitelisted devices, servers whose open time is after the current server-list time. A
    /// server goes into each list whose category test it passes, and both lists end sorted by
    /// descending ID.
    /// </summary>
    public void GetAllServerList(ref List<ServerList> lstNormalServerList, ref List<ServerList> lstReviewServerList)
    {
        bool bWhiteDevice = IsWhiteDevice();
        foreach (KeyValuePair<int, ServerList> kv in GetServerList())
        {
            ServerList serverList = kv.Value;
            if (serverList == null)
                continue;

            if (!bWhiteDevice)
            {
                if (singleton.GetCurServerListTime() < serverList.GetOpenTime())
                    continue;
            }

            if (serverList.IsNormalServer())
            {
                lstNormalServerList.Add(serverList);
            }
            if (serverList.IsReviewServer())
            {
                lstReviewServerList.Add(serverList);
            }
        }
        lstNormalServerList.Sort(SortServerByID);
        lstReviewServerList.Sort(SortServerByID);
    }

    /// ----------------------------------------------------------------------
    List<string> lstWhiteDevice = new List<string>();
    /// <summary>
    /// Replaces the whitelist with the comma-separated entries, dropping empty ones without
    /// trimming. For example, a,,b gives a and b, while a, b gives a and a value with a leading
    /// space.
    /// </summary>
    public void SetWhiteDevice(string strDevice) 
    {
        lstWhiteDevice.Clear();

        string[] strList = strDevice.Split(new char[] { ',' });
        foreach (string value in strList)
        {
            if (!string.IsNullOrEmpty(value))
            {
                lstWhiteDevice.Add(value);
            }
        }
    }
    /// <summary>
    /// Stores the server-list time text and the local moment it was received. GetCurServerListTime
    /// advances the text's time by the local time elapsed since that moment.
    /// </summary>
    string strServerListTime = string.Empty;
    DateTime dateTimeServerListTimeSync = DateTime.Now;
    /// <summary>
    /// Each call restarts the elapsed-time base at local now.
    /// </summary>
    public void SetServerListTime(string strServerTime)
    {
        strServerListTime = strServerTime;
        dateTimeServerListTimeSync = DateTime.Now;
    }
    /// <summary>
    /// If the stored text parses to T and 90 seconds of local time have passed since
    /// SetServerListTime, this returns T plus 90 seconds. Empty or unparseable text falls back to
    /// local now. If the local clock reads earlier than the sync moment, T is returned unchanged.
    /// DateTime.Parse follows the current culture.
    /// </summary>
    public DateTime GetCurServerListTime()
    {
        if (string.IsNullOrEmpty(strServerListTime))
            return DateTime.Now;

        DateTime dateTime = DateTime.Now;
        try
        {
            dateTime = DateTime.Parse(strServerListTime);
        }
        catch (Exception)
        {
            return DateTime.Now;
        }
        if (DateTime.Now > dateTimeServerListTimeSync)
        {
            return dateTime + (DateTime.Now - dateTimeServerListTimeSync);
        }
        return dateTime;
    }
    /// <summary>
    /// Compares each entry exactly and case-sensitively with the locally stored device code,
    /// fetching that code again for every entry. An empty whitelist always gives false.
    /// </summary>
    public bool IsWhiteDevice()
    {
        foreach (string strDeviceCode in lstWhiteDevice)
        {
            if (strDeviceCode.Equals(Singleton<CLocalDataManager>.singleton.GetDeviceCode()))
                return true;
        }

        return false;
    }

    /// ----------------------------------------------------------------------
    string strDeviceSign = string.Empty;
    public string GetDeviceSign()
    {
        return strDeviceSign;
    }
    /// ----------------------------------------------------------------------
    public void WWWGetByURL(string strURL)
    {
        // Fire-and-forget GET; no caller receives the response.
        StartCoroutine(WWWGet(strURL));
    }
    /// <summary>
    /// Ends early on a request error; otherwise it disposes the WWW object after completion. The
    /// downloaded data is not read in either case.
    /// </summary>
    IEnumerator WWWGet(string strURL)
    {
        /// 启动WWW
        WWW getData = new WWW(strURL);

        /// 等待WWW结束
        yield return getData;

        /// 如果有错误，则取消coroutine
        if (getData.error != null)
        {
            yield break;
        }
        getData.Dispose();
    }
    /// <summary>
    /// Fire-and-forget POST; no caller receives the response.
    /// </summary>
    public void WWWPostByURL(string strURL, Dictionary<string, string> mapField)
    {
        StartCoroutine(WWWPost(strURL, mapField));
    }
    IEnumerator WWWPost(string strURL, Dictionary<string, string> mapField)
    {
        /// 启动WWW
        WWWForm form = new WWWForm();
        // A null field map sends an empty form.
        if (mapField != null)
        {
            foreach (KeyValuePair<string, string> kv in mapField)
            {
                form.AddField(kv.Key, kv.Value);
            }
        }
        WWW getData = new WWW(strURL, form);

        /// 等待WWW结束
        yield return getData;

        /// 如果有错误，则取消coroutine
        if (getData.error != null)
        {
            yield break;
        }
        getData.Dispose();
    }

    /// ----------------------------------------------------------------------
    /// Message
    /// ----------------------------------------------------------------------
    public void ExecuteBigPackage(string strPath)
    {
        // Hands the file path to the Java side's ExecuteBigPackage; nothing comes back.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ExecuteBigPackage", strPath);
            }
        }
    }
                
    /// ----------------------------------------------------------------------
    /// Exit Dailog
    /// ----------------------------------------------------------------------
    public bool IsExistSDKExitDailog()
    {
        // Asks the Java side whether it supplies its own exit dialog, which ShowSDKExitDailog then
        // opens.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<bool>("IsExistSDKExitDailog");
            }
        }
    }
    public void ShowSDKExitDailog()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowSDKExitDailog");
            }
        }
    }

    /// ----------------------------------------------------------------------
    /// User Center
    /// ----------------------------------------------------------------------
    public bool IsShowSDKUserCenter()
    {
        // Each of these visibility queries goes to the Java side on every call and is not cached.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<bool>("IsShowSDKUserCenter");
            }
        }
    }
    public void ShowSDKUserCenter()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowSDKUserCenter");
            }
        }
    }
    public bool IsShowSDKQuitLogin()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<bool>("IsShowSDKQuitLogin");
            }
        }
    }

    /// ----------------------------------------------------------------------
    /// Pay
    /// ----------------------------------------------------------------------
    public bool IsSDKWaitPayVerify()
    {
        // PayResult and PayToTheAccount both consult this to decide whether the loading panel
        // stays up until the payment is credited.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<bool>("IsSDKWaitPayVerify");
            }
        }
    }

    /// ----------------------------------------------------------------------
    /// AutoLogin
    /// ----------------------------------------------------------------------
    private bool bForbidAutoLoginSDK = false;
    /// <summary>
    /// Set only by LoginResult when an account change succeeds outside the login scene. It stays
    /// set until ClearForbidAutoLoginSDK runs.
    /// </summary>
    public bool IsForbidAutoLoginSDK()
    {
        return bForbidAutoLoginSDK;
    }
    public void ClearForbidAutoLoginSDK()
    {
        bForbidAutoLoginSDK = false;
    }

    /// ----------------------------------------------------------------------
    /// AiBeiPay
    /// ----------------------------------------------------------------------
    public bool IsSupportAiBeiPay()
    {
        return false;
    }
    /// <summary>
    /// Returns false for players at or above the configured level. Below that level, the
    /// restriction applies when today's DAY_OF_WEEK value shares a bit with the configured weekday
    /// mask and the server time of day, in seconds, lies inside the inclusive begin-to-end range.
    /// </summary>
    public bool IsRestrictionAiBeiPay()
    {
        if (CData.playerInfo.GetLev() >= CConfig.Config.GetPayAiBeiLevLimit())
            return false;

        int nWeekday = CConfig.Config.GetPayAiBeiWeekdayLimit();
        int nTimeBegin = CConfig.Config.GetPayAiBeiTimeStartLimit();
        int nTimeEnd = CConfig.Config.GetPayAiBeiTimeEndLimit();

        DateTime dateTime = Utils.GetServerTimeWithDateTime();

        // Seconds since midnight. For example, 14:30:05 gives 14*3600 + 30*60 + 5 = 52205.
        int nTimeCur = dateTime.Hour * 3600 + dateTime.Minute * 60 + dateTime.Second;

        CommonDefine.DAY_OF_WEEK dayOfWeek = CommonDefine.DAY_OF_WEEK.NONE;
        // Every System.DayOfWeek value is mapped, so NONE never reaches the test below.
        switch (dateTime.DayOfWeek)
        {
            case System.DayOfWeek.Monday:
                dayOfWeek = CommonDefine.DAY_OF_WEEK.MONDAY;
                break;
            case System.DayOfWeek.Tuesday:
                dayOfWeek = CommonDefine.DAY_OF_WEEK.TUESDAY;
                break;
            case System.DayOfWeek.Wednesday:
                dayOfWeek = CommonDefine.DAY_OF_WEEK.WEDNESDAY;
                break;
            case System.DayOfWeek.Thursday:
                dayOfWeek = CommonDefine.DAY_OF_WEEK.THURSDAY;
                break;
            case System.DayOfWeek.Friday:
                dayOfWeek = CommonDefine.DAY_OF_WEEK.FRIDAY;
                break;
            case System.DayOfWeek.Saturday:
                dayOfWeek = CommonDefine.DAY_OF_WEEK.SATURDAY;
                break;
            case System.DayOfWeek.Sunday:
                dayOfWeek = CommonDefine.DAY_OF_WEEK.SUNDAY;
                break;
        }
                    
        if (((int)dayOfWeek & nWeekday) > 0 
            && nTimeCur >= nTimeBegin 
            && nTimeCur <= nTimeEnd)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The answer arrives later as one of the two events raised below, not as a return value.
    /// </summary>
    public void CheckSupportAiBeiPayByIP()
    {
        StartCoroutine(OnCheckSupportAiBeiPayByIP());
    }
    /// <summary>
    /// Raises exactly one of the allow and not-allow events per check. A network error, a reply
    /// that is not a JSON object, an allow value of 0, or any exception while parsing all lead to
    /// not-allow.
    /// </summary>
    IEnumerator OnCheckSupportAiBeiPayByIP()
    {
        WWW www = new WWW(CConfig.CString.GetStr("aibeiCheckURLPath"));
        yield return www;

        if (www.error != null)
        {
            CheckSupportAiBeiPayByIPNotAllow();
            yield break;
        }

        try
        {
            string strValue = Encoding.UTF8.GetString(www.bytes);

            SimpleJson.JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject(strValue) as SimpleJson.JsonObject;

            int nAllow = 0;
            if (jsonObject != null)
            {
                // Reads allow through ToString and int.Parse, so a number or numeric text both
                // work. Anything else throws into the catch below.
                nAllow = int.Parse(jsonObject["allow"].ToString());
            }

            if (nAllow != 0)
            {
                CheckSupportAiBeiPayByIPAllow();
            }
            else
            {
                CheckSupportAiBeiPayByIPNotAllow();
            }
        }
        catch (Exception)
        {
            CheckSupportAiBeiPayByIPNotAllow();
            yield break;
        }
    }
    void CheckSupportAiBeiPayByIPNotAllow()
    {
        EventDispatcher.GameWorld.DispatchEvent("strRechargeBuyItemAiBeiNotAllow");
    }
    void CheckSupportAiBeiPayByIPAllow()
    {
        EventDispatcher.GameWorld.DispatchEvent("strRechargeBuyItemAiBeiAllow");
    }
    /// ----------------------------------------------------------------------
    /// 直接参数
    /// ----------------------------------------------------------------------
    List<string> UnPackageParam(string strParam)
    {
        // Decodes the packed format: two decimal digits give the field count, then each field is
        // four decimal digits of length followed by that many characters. For example,
        // 020001100003abc decodes to 1 and abc. Lengths count string characters, not bytes.
        // Reading stops early when a header or value would run past the end and returns the fields
        // decoded so far; an empty string gives an empty list.
        List<string> lstParam = new List<string>();
        if (strParam.Length <= 0)
            return lstParam;

        int nIndex = 0;
        int nLen = strParam.Length;
        // Convert.ToUInt32 parses decimal text and throws on non-digits, so a malformed header
        // propagates to the caller.
        int nParmNum = (int)Convert.ToUInt32(strParam.Substring(nIndex, 2));
        nIndex += 2;

        for (int i = 0; i < nParmNum; i++)
        {
            if (nIndex + 4 > nLen)
                break;

            int nValueLen = (int)Convert.ToUInt32(strParam.Substring(nIndex, 4));
            nIndex += 4;

            if (nIndex + nValueLen > nLen)
                break;
            string strValue = strParam.Substring(nIndex, nValueLen);
            nIndex += nValueLen;
            lstParam.Add(strValue);
        }
        return lstParam;
    }

    /// ----------------------------------------------------------------------
    /// SDK
    /// ----------------------------------------------------------------------
    private void SDKDebug()
    {
    }
    
    /// <summary>
    /// UIN and session from the latest login. An empty UIN is what CheckUserLogin treats as logged
    /// out.
    /// </summary>
    private string strUIN = string.Empty;
    private string strSession = string.Empty;
    public string GetUserUin()
    {
        return strUIN;
    }
    public string GetUserSession()
    {
        return strSession;
    }
    public bool CheckUserLogin()
    {
        if (!string.IsNullOrEmpty(strUIN))
        {
            return true;
        }
        return false;
    }
    public void ClearLoginState()
    {
        strUIN = string.Empty;
        strSession = string.Empty;
    }
    /// <summary>
    /// Wipes the credentials before the SDK call, so CheckUserLogin reads false until LoginResult
    /// stores new ones.
    /// </summary>
    public void Login()
    {
        strUIN = string.Empty;
        strSession = string.Empty;
        
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SDKLogin");
            }
        }
    }
    /// <summary>
    /// Same as Login, except that nType is forwarded unchecked as an int to SDKLoginByType.
    /// </summary>
    public void LoginByType(int nType)
    {/// 指定登陆方式
        strUIN = string.Empty;
        strSession = string.Empty;
        
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SDKLoginByType", nType);
            }
        }
    }
    /// <summary>
    /// Dispatches on the first packed field. Success and success-by-change store fields 1 and 2 as
    /// UIN and session when present. A relogin check inside the login scene is handled as a
    /// success; outside it, the client logs out to the login scene. A success-by-change outside the
    /// login scene sets the auto-login block and reloads the login scene instead of raising
    /// SDKLoginSuccess. Fail passes field 1 as the reason.
    /// </summary>
    public void LoginResult(string strParam)
    {/// [int]{nResult}
        
        List<string> lstParam = UnPackageParam(strParam);
        int nResult = LOGIN_RESULT_FAIL;
        if (lstParam.Count > 0)
        {
            // Convert.ToInt32 throws on non-numeric text rather than falling back to fail.
            nResult = Convert.ToInt32(lstParam[0]);
        }

        if (nResult == LOGIN_RESULT_SUCCESS)
        {
            if (lstParam.Count > 1)
            {
                strUIN = lstParam[1];
            }
            if (lstParam.Count > 2)
            {
                strSession = lstParam[2];
            }
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginSuccess");
        }
        else if (nResult == LOGIN_RESULT_FAIL)
        {
            string strReason = string.Empty;
            if (lstParam.Count > 1)
            {
                strReason = lstParam[1];
            }
            // The reason is an empty string when the reply carries only the result code.
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginFail", new object[] { strReason });
        }
        else if (nResult == LOGIN_RESULT_CANCEL)
        {
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginCancel");
        }
        else if (nResult == LOGIN_RESULT_LOGINING)
        {
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginLogining");
        }
        else if (nResult == LOGIN_RESULT_AUTO_FAIL)
        {
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginAutoFail");
        }
        else if (nResult == LOGIN_RESULT_CHECKRELOGIN)
        {
            if (Singleton<CSceneManager>.singleton.IsInLoginScene())
            {
                if (lstParam.Count > 1)
                {
                    strUIN = lstParam[1];
                }
                if (lstParam.Count > 2)
                {
                    strSession = lstParam[2];
                }
                EventDispatcher.GameWorld.DispatchEvent("SDKLoginSuccess");
            }
            else
            {
                ReLoginGame();
            }
        }
        else if (nResult == LOGIN_RESULT_SUCCESS_BY_CHANGE)
        {
            if (lstParam.Count > 1)
            {
                strUIN = lstParam[1];
            }
            if (lstParam.Count > 2)
            {
                strSession = lstParam[2];
            }

            if (Singleton<CSceneManager>.singleton.IsInLoginScene())
            {
                EventDispatcher.GameWorld.DispatchEvent("SDKLoginSuccess");
            }
            else
            {
                // The flag must be set before the scene load so the reloaded login scene can see
                // it through IsForbidAutoLoginSDK.
                bForbidAutoLoginSDK = true;
                Singleton<CSceneManager>.singleton.LoadLoginScene();
            }
        }
    }
    /// <summary>
    /// Bypasses the SDK. The given value becomes the UIN and the session is the fixed text
    /// NormalLogin, which LoginVerify then forwards.
    /// </summary>
    public void LoginResultByNormalLogin(string strValue)
    {
        strUIN = strValue;
        strSession = "NormalLogin";
        EventDispatcher.GameWorld.DispatchEvent("SDKLoginSuccess");
    }
    /// <summary>
    /// Sends server ID, UIN, platform code, session, app version and resource version to the Java
    /// side. The answer comes back through LoginVerifyResult.
    /// </summary>
    public void LoginVerify(string strServerID)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SDKLoginVerify", strServerID, strUIN, GetPlatform().ToString(), strSession, 
                    Singleton<CVersionManager>.singleton.GetAppVersion(),
                    Singleton<CVersionManager>.singleton.GetResVersion().ToString()
                        );
            }
        }
    }
    /// <summary>
    /// A success replaces the UIN only when field 1 is non-empty. Only a plain failure clears the
    /// credentials; app and resource version errors keep them and only raise their events.
    /// </summary>
    public void LoginVerifyResult(string strParam)
    {/// [int]{nResult}
        List<string> lstParam = UnPackageParam(strParam);
        int nResult = LOGIN_VERIFY_RESULT_FAIL;
        if (lstParam.Count > 0)
        {
            nResult = Convert.ToInt32(lstParam[0]);
        }

        if (nResult == LOGIN_VERIFY_RESULT_SUCCESS)
        {
            if (lstParam.Count > 1 && !string.IsNullOrEmpty(lstParam[1]))
            {
                strUIN = lstParam[1];
            }

            EventDispatcher.GameWorld.DispatchEvent("SDKLoginVerifySuccess");
            // Runs after the success event, so event handlers still see the state from before this
            // sync step.
            SyncLoginVerifyResult();
        }
        else if (nResult == LOGIN_VERIFY_RESULT_FAIL)
        {
            ClearLoginState();
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginVerifyFail");
        }
        else if (nResult == LOGIN_VERIFY_RESULT_APP_VERSION_ERROR)
        {
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginVerifyAppVersionError");
        }
        else if (nResult == LOGIN_VERIFY_RESULT_RES_VERSION_ERROR)
        {
            EventDispatcher.GameWorld.DispatchEvent("SDKLoginVerifyResVersionError");
        }
    }
    /// <summary>
    /// Shows the loading panel, then calls SDKPay with 19 arguments whose order and types must
    /// match the Java method: strings first, then int nExtend and float fAmount. The order ID comes
    /// from GetNewOrderID, and the other fields come from the current server and player data.
    /// </summary>
    public void Pay(string strProductID, string strProductName, string strProductDesc, float fAmount,int nPayType)
    {
        string strOrderID = GetNewOrderID();

        int nServerID = GetServerID();
        string strServerID = nServerID.ToString();
        string strServerName = GetCurServerName();

        string strAccount = CData.playerInfo.GetAccountName();

        int nPlayerID = CData.playerInfo.GetUserID();
        string strPlayerID = nPlayerID.ToString();
        string strPlayerName = CData.playerInfo.GetUserName();
        uint uiPlayerLev = CData.playerInfo.GetLev();
        string strPlayerLev = uiPlayerLev.ToString();
        int nPlayerVipLev = CData.playerInfo.PlayerVipLevel;
        string strPlayerVipLev = nPlayerVipLev.ToString();
        string strBalance = CData.playerInfo.unMoney.ToString();
        string strRoleName = "empty";
        string strPayItem = strProductName;
        string strCreateTime = Utils.GetServerTimeWithTimeStamp().ToString();
        string strPayName = CConfig.CString.GetStr("strPlatformSDKPayName");
        string strPayQuantifier = CConfig.CString.GetStr("strPlatformSDKPayQuantifierEx");
        int nExtend = 0;
        CUIManager.singleton.ShowPanelLoadingPanel();
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SDKPay", strProductID, strProductName, strProductDesc, strOrderID,
                                        strServerID, strServerName,
                                        strAccount,
                                        strPlayerID, strPlayerName, strPlayerLev,
                                        strPlayerVipLev, strBalance,
                                        strRoleName, strPayItem,
                                        strCreateTime, strPayName, strPayQuantifier,
                                        nExtend, fAmount);
            }
        }
    }
    /// <summary>
    /// Hides the panel that Pay showed. On success it shows the panel again when the SDK waits for
    /// server verification, leaving PayToTheAccount to hide it.
    /// </summary>
    public void PayResult(string strParam)
    {
        CUIManager.singleton.HidePanelLoadingPanel();

        List<string> lstParam = UnPackageParam(strParam);
        int nResult = PAY_RESULT_FAIL;
        if (lstParam.Count > 0)
        {
            nResult = Convert.ToInt32(lstParam[0]);
        }
        if (nResult == PAY_RESULT_SUCCESS)
        {
            if (IsSDKWaitPayVerify())
            {
                CUIManager.singleton.ShowPanelLoadingPanel();
            }
        }
        else if (nResult == PAY_RESULT_FAIL)
        {
        }
        else if (nResult == PAY_RESULT_CANCEL)
        { }
        else if (nResult == PAY_RESULT_DOING)
        { }
        else if (nResult == PAY_RESULT_FAIL_CHECK)
        { }
    }
    /// <summary>
    /// Closes the panel that PayResult showed again, but only under the same verification
    /// condition, so the two calls stay paired.
    /// </summary>
    public void PayToTheAccount(int nRechargeID, int nEMoney, string strOrderIDServer)
    {
        if (IsSDKWaitPayVerify())
        {
            CUIManager.singleton.HidePanelLoadingPanel();
        }
    }
    /// <summary>
    /// When SDKLogout returns true, the local logout runs at once; on false, nothing local changes
    /// here.
    /// </summary>
    public void Logout()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                bool bResult = jo.Call<bool>("SDKLogout");
                if (bResult)
                {
                    LogoutSuccess(string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Clears the credentials and returns to the login scene unless it is already loaded.
    /// </summary>
    public void LogoutSuccess(string strParam)
    {
        ClearLoginState();
        if (!Singleton<CSceneManager>.singleton.IsInLoginScene())
        {
            Singleton<CSceneManager>.singleton.LoadLoginScene();
        }
    }
    /// <summary>
    /// Same as a logout success. LoginResult calls it for a relogin check outside the login scene.
    /// </summary>
    public void ReLoginGame()
    {
        LogoutSuccess(string.Empty);
    }
    public void QuitGame()
    {
        CGameApp.singleton.Quit();
    }
    /// ----------------------------------------------------------------------
    /// Sync
    /// ----------------------------------------------------------------------
    private void SyncInit()
    {
    }
    private void SyncLoginVerifyResult()
    {
    }
    public void SyncUnInit()
    {
    }

    /// <summary>
    /// Clears the new-version package record, then submits data of type 0. The submission types
    /// used in this class are 0 on entering a server, 1 on role creation, 2 on level change and 3
    /// on logout.
    /// </summary>
    public void SyncLoginServer()
    {
        Singleton<CVersionManager>.singleton.ClearNewVersionPackage();
        SynSubmitData(0);
    }
    /// <summary>
    /// Reports any unfinished duplicate (code 3) and new-task step (code 2) as failed, which also
    /// clears them, before submitting logout data of type 3.
    /// </summary>
    public void SyncLogoutServer()
    {
        if (nDuplicateLast != 0)
        {
            SyncDuplicateFail(nDuplicateLast, 3);
        }
        if (!string.IsNullOrEmpty(strNewTaskLast))
        {
            SyncNewTaskFail(strNewTaskLast, 2);
        }
        SyncEMoney();
        SynSubmitData(3);
    }

    /// <summary>
    /// Skipped while the player has no user name. Otherwise it sends the same user ID as both
    /// account ID and role ID, empty type and create-role time, and the player's server timestamp
    /// as create time, with nType last. The argument order must match SubmitExtendData on the Java
    /// side.
    /// </summary>
    public void SynSubmitData(int nType)
    {
        if (string.IsNullOrEmpty(CData.playerInfo.GetUserName()))
            return;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string strID = CData.playerInfo.GetUserID().ToString();
                string strRoleID = CData.playerInfo.GetUserID().ToString();
                string strRoleName = CData.playerInfo.GetUserName();
                string strRoleLevel = CData.playerInfo.GetLev().ToString();
                string strVipLevel = CData.playerInfo.PlayerVipLevel.ToString();
                string strServerID = singleton.GetServerID().ToString();
                string strServerName = singleton.GetCurServerName();
                string strMoney = CData.playerInfo.unMoney.ToString();

                string strType = string.Empty;

                string strCreateRoleTime = string.Empty;
                string strCreateTime = CData.playerInfo.GetServerTimeStamp().ToString();
                string strSex = CData.playerInfo.nSex.ToString();
                jo.Call("SubmitExtendData", strID,
                    strRoleID, strRoleName, strRoleLevel, strVipLevel, 
                    strServerID, strServerName, strMoney, 
                    strType, 
                    strCreateRoleTime,
                    strCreateTime,
                    nType);
            }
        }
    }


    /// ----------------------------------------------------------------------
    /// ----------------------------------------------------------------------
    private int nDuplicateLast = 0;
    /// <summary>
    /// Remembers the duplicate in progress so that a logout can report it; 0 means none is tracked.
    /// </summary>
    public void SyncDuplicateBegin(int nDuplicateID)
    {
        nDuplicateLast = nDuplicateID;
    }
    /// <summary>
    /// Clears the tracked duplicate whatever ID is given.
    /// </summary>
    public void SyncDuplicateComplete(int nDuplicateID)
    {
        nDuplicateLast = 0;
    }
    public void SyncDuplicateFail(int nDuplicateID, int nErrorCode)
    {
        nDuplicateLast = 0;
    }
                
    /// ----------------------------------------------------------------------
    private string strNewTaskLast = string.Empty;
    /// <summary>
    /// Starting the step already tracked is ignored; any other step replaces it.
    /// </summary>
    public void SyncNewTaskBegin(string strNewTask)
    {
        if (strNewTaskLast.Equals(strNewTask))
            return;

        strNewTaskLast = strNewTask;
    }
    /// <summary>
    /// Clears the tracked step whatever name is given.
    /// </summary>
    public void SyncNewTaskComplete(string strNewTask)
    {
        strNewTaskLast = string.Empty;
    }
    public void SyncNewTaskFail(string strNewTask, int nErrorCode)
    {
        strNewTaskLast = string.Empty;
    }

    /// ----------------------------------------------------------------------
    public void SyncSex(int nFace)
    {
    }

    /// ----------------------------------------------------------------------
    public void SyncCreateRole()
    {/// 角色名要取中文
        // Submits type 1 using the current player data.
        SynSubmitData(1);
    }
                
    /// ----------------------------------------------------------------------
    public void SyncGuide()
    {
    }
                
    /// ----------------------------------------------------------------------
    public void SyncLevel(int nLevel)
    {
        // Submits type 2; the level comes from player data, not from nLevel.
        SynSubmitData(2);
    }
    /// ----------------------------------------------------------------------
    public void SyncEMoney()
    {
    }
    public void SyncEMoneyConsumeByLotteryItemExtreme(int nEMoney)
    {
    }
    public void SyncEMoneyConsumeByLotteryItem(int nEMoney)
    {
    }
    public void SyncEMoneyConsumeByLotteryGenerals(int nEMoney)
    {
    }
    public void SyncEMoneyPay(string strOrderIDServer, float fPayFee, int nEMoney, string itemName)
    {
    }

    /// ----------------------------------------------------------------------
    /// ----------------------------------------------------------------------
}
