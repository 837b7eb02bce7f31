/*
 * Runs the startup version check and update flow through the GCloud Dolphin update service, then
 * repeatedly polls a server status endpoint and reports the result to the UI. Start either makes a
 * quick HTTP version check or goes straight to Dolphin. When Dolphin runs, it checks the program
 * first and then the source, and each Dolphin callback moves the flow to its next step. Update
 * must drive the service every frame. DolphinUpdateData supplies the versions and paths used both
 * in the check URLs and by Dolphin, and DolphinStaticData holds server overrides taken from the
 * version info.
 */
using System.Collections;
using System.Collections.Generic;
using banca;
using GCloud;
using GCloud.Dolphin;
using System.IO;
using UnityEngine;

public class DolphinMgr : MonoBehaviour, DolphinCallBackInterface
{
	/// <summary>
	/// PlayerPrefs key holding the bundle version whose first extract last succeeded;
	/// needFirstExtract compares it against the current version.
	/// </summary>
	private const string LAST_EXTRACT_VERSION_KEY = "last_extract_apk_ver";
	/// <summary>
	/// Raised from OnNoticeNewVersionInfo only when a program update is forced; the last flag comes
	/// from the gcloudAPK override parsed just before it is raised.
	/// </summary>
	public delegate void UpdateConfirmCallback(string newVersion, bool force, uint downloadSize,
											   bool isProgram, bool bUpdateByGcloud);
	/// <summary>
	/// The retry argument is true only when Dolphin asked for a retry-type message box.
	/// </summary>
	public delegate void MsgDlgCallback(string msg, bool retry, bool isError, uint erroCode);
	/// <summary>
	/// Receives the state and url from the status poll, or "-1" and an empty url when the request
	/// or its state field fails.
	/// </summary>
	public delegate void ServerGongGaoCallback(string state, string url);

	[SerializeField]
	public UpdateConfirmCallback m_updateConfirmEvent;
	[SerializeField]
	public MsgDlgCallback m_msgDlgEvent;
	[SerializeField]
	public ServerGongGaoCallback m_ServerGongGaoEvent;

	public string m_startScene;

	private DolphinUpdateData m_updateData = new DolphinUpdateData();

	/// <summary>
	/// Both flags are true when the current build is newest or the update is optional.
	/// </summary>
	private bool m_programNewest = false;
	private bool m_resourceNewest = false;
	private bool m_skipUpdating = false;
	private bool m_skipAPKUpdating = false;
	/// <summary>
	/// Set once in Start; it selects the pre-update URL for Dolphin and makes Start skip the HTTP
	/// version check.
	/// </summary>
	private bool m_usePreDownload = false;
	private bool m_updateAPKByGCloud = false;

	private bool m_isDownloading = false;
	private float m_progress = 0;

	private DolphinMgrInterface m_dolphinMgr;
	private NewVersionInfo m_newVerInfo;
	/// <summary>
	/// Read by OnNoticeUpdateSuccess to tell a finished source update from a finished program
	/// update.
	/// </summary>
	private UpdateInitType m_currUpdateType = UpdateInitType.UpdateInitType_Normal;

	private string m_updatingMsg = "Update checking,please wait";

	// Use this for initialization
	void Start()
	{
		// An empty directory (non-Android, or no mount point found) leaves pre-download off.
		var internalFilesDir = GetAndroidInternalFilesDir();
		m_usePreDownload = internalFilesDir.Length != 0 && File.Exists(internalFilesDir + "/pre_download.txt");

		if (m_usePreDownload)
		{
			StartDolphin();
		}
		else {
			StartCoroutine(UpdateChecking());
		}
	}

	void OnDestroy()
	{
		m_updateConfirmEvent = null;
		m_msgDlgEvent = null;
		m_ServerGongGaoEvent = null;
		CancelInvoke("StartShowServerGongGao");
	}

	public bool IsPreDownload()
	{
		return m_usePreDownload;
	}

	string GetUpdateURL()
	{
		if (m_usePreDownload)
			return DolphinConstants.PRE_UPDATE_URL;

		return DolphinConstants.UPDATE_URL;
	}

	string GetUpdateCheckingURL()
	{
		// The query carries the current program and source versions, so the server can judge
		// whether this install is current.
		string strCheckURL = "http://" + DolphinConstants.UPDATE_URL + "/user/verconfig?";
		strCheckURL += "terrace=android";
		strCheckURL += "&releaseVer=" + m_updateData.GetCurrentProgramVersion();
		strCheckURL += "&sourceVer=" + m_updateData.GetCurrentSourceVersion();
		strCheckURL += "&channel=" + DolphinConstants.CHANNEL_ID;
		return strCheckURL;
	}

	IEnumerator UpdateChecking()
	{
		WWW verCheck = new WWW(GetUpdateCheckingURL());
		yield return verCheck;
		// A network error is not fatal: it falls back to the full Dolphin check.
		if (verCheck.error != null)
		{
			Debug.LogError("verCheck Err : " + verCheck.error);
			StartDolphin();
			yield break;
		}

		JSONNode json = banca.JSON.Parse(verCheck.text);
		if (json["result"] == null)
		{
			StartDolphin();
			yield break;
		}

		string result = (string)json["result"];

		// The server result must be "1" and no first extract may be pending before both Dolphin
		// and the update are bypassed.
		if (result == "1" && !needFirstExtract())
		{
			// Marks the session as skipped, which also lets UserConfirm enter the game even if an
			// update is forced.
			m_skipUpdating = true;
			FinishVersionUpdata();
			yield return null;
		}
		else {
			StartDolphin();
			yield return null;
		}
	}

	void StartDolphin()
	{
		InitializeInfo info = new InitializeInfo(
			DolphinConstants.GAME_ID,
			DolphinConstants.GAME_KEY);
		IGCloud.Instance.Initialize(info);
		GCloud.Dolphin.UpdateInitType updateType = UpdateInitType.UpdateInitType_OnlyProgram;

		var internalFilesDir = GetAndroidInternalFilesDir();
		// A donotupdate.txt flag file overwrites m_skipUpdating, so a skip decided by
		// UpdateChecking does not survive into this path.
		m_skipUpdating = internalFilesDir.Length != 0 && File.Exists(internalFilesDir + "/donotupdate.txt");

		// In either skip case the program check is bypassed and only the source check runs;
		// otherwise the program check runs first.
		if (m_skipUpdating || m_skipAPKUpdating)
		{
			updateType = UpdateInitType.UpdateInitType_OnlySource;
		}
		InitDolphin(updateType);
	}

	void CheckResourceUpdate()
	{
		// this will only trigger source update logic, but it will compare server version first
		Debug.LogError("FishUpdate:UpdateInitType_OnlySource");
		InitDolphin(UpdateInitType.UpdateInitType_OnlySource);
	}

	void InitDolphin(GCloud.Dolphin.UpdateInitType updateType)
	{
		// The previous manager is stopped and uninitialized first, so only one instance is ever
		// driven by Update and receives callbacks.
		if (m_dolphinMgr != null)
		{
			m_dolphinMgr.StopUpdateService();
			m_dolphinMgr.UninitUpdateMgr();
		}

		m_currUpdateType = updateType;

		DolphinFactory factory = new DolphinFactory();
		m_dolphinMgr = factory.CreateDolphinMgr(this, m_updateData);

		UpdateInitInfo info = new UpdateInitInfo();
		info.updateInitType = updateType;
		info.gameUpdateUrl = GetUpdateURL();
		info.updateChannelId = DolphinConstants.CHANNEL_ID;
		info.userId = "testid";
		info.worldId = "testserver";
		info.grayUpdate = false;
		// The first-extract flag is passed only for a source-only init, because the program pass
		// is always followed by a source pass.
		m_dolphinMgr.InitUpdateMgr(info, updateType == UpdateInitType.UpdateInitType_OnlySource && needFirstExtract(), StringInitType.English);

		m_dolphinMgr.StartUpdateService();
	}

	// Update is called once per frame
	void Update()
	{
		if (m_dolphinMgr != null)
		{
			// Dolphin makes progress and fires its callbacks only while this is pumped once per
			// frame.
			m_dolphinMgr.DriveUpdateService();
		}
	}

	public void UserConfirm(bool isContinue, bool isProgram, bool updateByGcloud, bool isError)
	{
		Debug.LogError("FishUpdate:UserConfirm " + isContinue);
		// A program update that GCloud does not handle is sent to the store page and the game
		// quits; a source update or GCloud-handled update falls through.
		if (!updateByGcloud)
		{
			if (isProgram)
			{
				UpdateViaPlayStore();
				ExitGame();
			}
		}

		if (isError)
		{
			ExitGame();
		}
		if (isContinue)
		{
			Debug.LogError("FishUpdate:DolphinContinue ");
			// Lets Dolphin go on with the download it paused for confirmation.
			m_dolphinMgr.Continue();
		}
		else
		{
			m_dolphinMgr.StopUpdateService();
			// Relies on m_newVerInfo having been set by OnNoticeNewVersionInfo. Declining an
			// optional update, or any update in a skipped session, still enters the game.
			if (!m_newVerInfo.isForce || m_skipUpdating)
			{
				Debug.LogError("FishUpdate:EnterGame ");
				FinishVersionUpdata();
			}
			else {
				Debug.LogError("FishUpdate:ExitGame ");
				ExitGame();
			}
		}
	}

	void UpdateViaPlayStore()
	{
		Debug.Log("UpdateViaPlayStore()");
		// Builds a market: URL from the bundle identifier and leaves the update to the device's
		// store app.
		Application.OpenURL("market://details?id=" + CurrentBundleVersion.bundleIdentifier);
	}

	#region DolphinCallBackInterface 回调
	public void OnNoticeNewVersionInfo(NewVersionInfo info)
	{
		Debug.Log("OnNotifyNewVersionInfo ver:" + info.versionStr + " isforce: " + info.isForce + " download size :" + info.needDownloadSize);
		m_newVerInfo = info;

		if (info.updateType == UpdateType.UpdateType_Program)
		{
			// Example: a forced update with isCurrentNewest false gives false; a non-forced update
			// always gives true.
			m_programNewest = info.isCurrentNewest || (!info.isForce);
		}
		if (info.updateType == UpdateType.UpdateType_Source)
		{
			m_resourceNewest = info.isCurrentNewest || (!info.isForce);
		}
		// userDefineStr is JSON whose m_custom_str field is itself a JSON string, so parsing takes
		// two passes.
		JSONNode json = JSON.Parse(info.userDefineStr);
		if (json != null)
		{
			if (json["m_custom_str"] != null)
			{
				ParseUserDefineStr((string)json["m_custom_str"]);
			}
			else {
				Debug.LogError("Could not get m_custom_str on gcloud userdefstr");
			}
		}
		else {
			Debug.LogError("parse gcloud userdefstr failed");
		}

		if (info.updateType == UpdateType.UpdateType_Program)
		{
			// This parse runs before the confirm event, so m_updateAPKByGCloud is up to date when
			// passed to the UI.
			if (info.isCurrentNewest || (!info.isForce))
			{
				//无需提示更新，可以直接后台下载
				CheckResourceUpdate();
			}
			else if (m_updateConfirmEvent != null)
			{
				m_updateConfirmEvent(info.versionStr, info.isForce, info.needDownloadSize, info.updateType == UpdateType.UpdateType_Program, m_updateAPKByGCloud);
			}
		}
		else {
			// A needed source update always downloads without a prompt, because m_resourceNewest
			// is false only when the update is forced.
			if (m_resourceNewest)
			{
				FinishVersionUpdata();
			}
			else
			{
				//强制更新就直接开始下载，不询问玩家
				Debug.LogError("Res Upadating Dolphin Continue");
				m_dolphinMgr.Continue();
			}
		}
	}

	void ParseUserDefineStr(string userDefStr)
	{
		// Null or empty input leaves every stored override unchanged.
		if (userDefStr == null || userDefStr.Length == 0)
			return;

		JSONNode json = banca.JSON.Parse(userDefStr);
		if (json[DolphinStaticData.OverrideServerListKey] != null)
			DolphinStaticData.SetValue(DolphinStaticData.OverrideServerListKey, (string)json[DolphinStaticData.OverrideServerListKey].Value);
		else
			Debug.LogError("parse json failed : " + userDefStr);

		if (json[DolphinStaticData.UpdateApkByGCloud] != null)
		{
			DolphinStaticData.SetValue(DolphinStaticData.UpdateApkByGCloud, json[DolphinStaticData.UpdateApkByGCloud].Value);
			// Matches case-insensitively, so "True" also enables GCloud APK updates; any other
			// value leaves the flag as it was.
			if (json[DolphinStaticData.UpdateApkByGCloud].Value.ToLower() == "true")
				m_updateAPKByGCloud = true;
		}

		if (json[DolphinStaticData.OverriderPaySeverKey] != null)
			DolphinStaticData.SetValue(DolphinStaticData.OverriderPaySeverKey, (string)json[DolphinStaticData.OverriderPaySeverKey].Value);

		// current version notice url
		if (json[DolphinStaticData.VerNoticeProgramKey] != null)
		{
			Debug.LogError("GetVerNoticeURL : " + (string)json[DolphinStaticData.VerNoticeProgramKey].Value);
			DolphinStaticData.SetValue(DolphinStaticData.VerNoticeProgramKey, (string)json[DolphinStaticData.VerNoticeProgramKey].Value);
		}
		if (json[DolphinStaticData.VerNoticeSourceKey] != null)
		{
			Debug.LogError("GetResNoticeURL : " + (string)json[DolphinStaticData.VerNoticeSourceKey].Value);
			DolphinStaticData.SetValue(DolphinStaticData.VerNoticeSourceKey, (string)json[DolphinStaticData.VerNoticeSourceKey].Value);
		}
	}

	void FinishVersionUpdata()
	{
		Debug.LogError("FinishVersionUpdata");
		// Both the fast path and the Dolphin path end here, which starts the repeating status
		// poll.
		StartShowServerGongGao();
	}

	public void StartShowServerGongGao()
	{
		// Each call starts one request and schedules itself again in 10 seconds, so polling
		// repeats until OnDestroy cancels it by name; renaming the method breaks the Invoke
		// string.
		StartCoroutine(ServerGongGao());
		Invoke("StartShowServerGongGao", 10.0f);
	}

	public void EnterGame()
	{
		Debug.Log("Update finished enter game!");
		// Loads the scene named in m_startScene.
		Application.LoadLevel(m_startScene);
	}

	void ExitGame()
	{
		Debug.Log("ExitGame called");
		Application.Quit();
	}

	string GetServerGongGaoUrl()
	{
		// Uses the same host and query as the version check, with a different endpoint.
		string strCheckURL = "http://" + DolphinConstants.UPDATE_URL + "/user/verserverstat?";
		strCheckURL += "terrace=android";
		strCheckURL += "&releaseVer=" + m_updateData.GetCurrentProgramVersion();
		strCheckURL += "&sourceVer=" + m_updateData.GetCurrentSourceVersion();
		strCheckURL += "&channel=" + DolphinConstants.CHANNEL_ID;
		return strCheckURL;
	}

	IEnumerator ServerGongGao()
	{
		WWW verServerGongGao = new WWW(GetServerGongGaoUrl());
		yield return verServerGongGao;
		if (verServerGongGao.error != null)
		{
			Debug.LogError("verServerGongGao Err : " + verServerGongGao.error);
			if (m_ServerGongGaoEvent != null)
				m_ServerGongGaoEvent("-1", string.Empty);
			yield break;
		}

		Debug.LogError("ServerGonggao Content: " + verServerGongGao.text);
		JSONNode json = JSON.Parse(verServerGongGao.text);

		string state = "-1";
		string url = string.Empty;

		// A missing state is reported exactly like a failed request, as "-1" with an empty url.
		if (json["state"] == null)
		{
			Debug.LogError("json state Error: " + (string)json["state"]);
			if (m_ServerGongGaoEvent != null)
				m_ServerGongGaoEvent("-1", string.Empty);
			yield break;
		}
		else {
			state = (string)json["state"];
		}

		// url is optional and stays empty when absent.
		if (json["url"] != null)
		{
			url = (string)json["url"];
		}
		Debug.LogError("Send Server Gonggao Event url:" + url);
		if (m_ServerGongGaoEvent != null)
			m_ServerGongGaoEvent(state, url);

	}

	public void OnUpdateProgressInfo(string msg, uint nowSize, uint totalSize, bool isDownloading)
	{
		m_updatingMsg = msg;
		// Example: 512 of 2048 gives 0.25. A totalSize of zero makes this float division give NaN
		// or infinity instead of a fraction.
		m_progress = (float)nowSize / (float)totalSize;
		m_isDownloading = isDownloading;
	}

	public void OnUpdateMessageBoxInfo(string msg, MessageBoxType msgBoxType, bool isError, uint errorCode)
	{
		if (isError)
		{
			Debug.LogError("FishUpdate:OnUpdateMessageBoxInfo msg:" + msg);
		}
		else {
			Debug.LogError("FishUpdate:OnUpdateMessageBoxInfo msg:" + msg + " errorCode:" + errorCode);
		}

		if (m_msgDlgEvent != null)
		{
			// Only the Retry box type maps to retry true; every other type is passed as false.
			m_msgDlgEvent(msg, msgBoxType == MessageBoxType.MessageBoxType_Retry, isError, errorCode);
		}
	}

	public void OnNoticeInstallApk(string apkPath)
	{
		Debug.LogError("FishUpdate:OnNoticeInstallApk : " + apkPath);
		// A failed install leaves no way to continue, so the game quits.
		if (!InstallApk(apkPath))
		{
			Debug.LogError("Install apk : " + apkPath + "failed!");
			ExitGame();
		}

	}

	public void OnNoticeUpdateSuccess()
	{
		Debug.LogError("FishUpdate:UpdateSuccess");
		if (m_currUpdateType == UpdateInitType.UpdateInitType_OnlySource)
		{
			// just source updated, cool!
			Debug.LogError("FishUpdate:OnNoticeUpdateSuccess source");
			FinishVersionUpdata();
		}
		else {
			// seems we have updated programs, need checking resource updating,
			// each time programs have updated, we have to check source again
			Debug.LogError("FishUpdate:OnNoticeUpdateSuccess program");
			CheckResourceUpdate();
		}
	}

	public void OnNoticeChangeSourceVersion(string newVersionStr)
	{
		// Persists the new version to ResVersion.txt, so later checks send it as sourceVer.
		m_updateData.setDolphinResVersion(newVersionStr);
	}


	public void OnNoticeFirstExtractSuccess()
	{
		Debug.LogError("FishUpdate:FirstExtractSuccess");
		// we have updated source succussfully !
		PlayerPrefs.SetString(LAST_EXTRACT_VERSION_KEY, CurrentBundleVersion.version);
	}

	/// <summary>
	/// Returns false if any Java object is missing or the native installAPK call returns nonzero;
	/// only a result of 0 counts as success.
	/// </summary>
	public bool InstallApk(string path)
	{

		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		if (cls_UnityPlayer == null)
		{
			return false;
		}

		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		if (obj_Activity == null)
		{
			return false;
		}

		AndroidJavaObject obj_Tool = new AndroidJavaObject("com.tencent.gcloud.dolphin.CuIIPSMobile", new object[0]);
		if (obj_Tool == null)
		{
			return false;
		}

		int result = obj_Tool.Call<int>("installAPK", new object[2]
		{
				path,
				obj_Activity
		});
		if (result != 0)
		{
			return false;
		}
		return true;
	}

	#endregion

	/// <summary>
	/// Returns true unless the stored extract version equals the current bundle version and
	/// ResVersion.txt exists. Example: stored "1.2" with current "1.3" gives true, and a matching
	/// version with the file deleted also gives true.
	/// </summary>
	public bool needFirstExtract()
	{
		string lastSourceVersionPath = m_updateData.getDataPath() + "ResVersion.txt";
		string lastExtractApkVersion = string.Empty;
		if (PlayerPrefs.HasKey(LAST_EXTRACT_VERSION_KEY))
		{
			lastExtractApkVersion = PlayerPrefs.GetString(LAST_EXTRACT_VERSION_KEY);
		}
		if (lastExtractApkVersion == CurrentBundleVersion.version && File.Exists(lastSourceVersionPath))
		{
			// we've get this version before
			// don't extract first time again
			return false;
		}

		return true;
	}

	/// <summary>
	/// updatingMsg, isDownloading and progress expose the latest values from OnUpdateProgressInfo
	/// for reading each frame.
	/// </summary>
	public string updatingMsg {
		get { return m_updatingMsg; }
	}

	public bool isDownloading {
		get { return m_isDownloading; }
	}

	public float progress {
		 get { return m_progress; }
	}

	/// <summary>
	/// Probes fixed storage mount points in order and returns the first that exists, only on
	/// Android; otherwise it returns an empty string, which callers treat as no flag files.
	/// </summary>
	private static string GetAndroidInternalFilesDir()
	{
		string[] candidatePath = {
			"/mnt/sdcard",
			"/sdcard",
			"/storage/sdcard0",
			"/storage/sdcard1",
		};
		if (Application.platform == RuntimePlatform.Android)
		{
			for (int i = 0; i < candidatePath.Length; i++)
			{
				if (Directory.Exists(candidatePath[i]))
				{
					return candidatePath[i];
				}
			}
		}
		return string.Empty;
	}
}

/// <summary>
/// Process-wide store of string overrides from the server, shared through static members and kept
/// for the life of the app.
/// </summary>
class DolphinStaticData
{
	public static string OverrideServerListKey = "OverrideServerList";
	public static string UpdateApkByGCloud = "gcloudAPK";
	public static string OverriderPaySeverKey = "OverridePayServer";
	public static string VerNoticeProgramKey = "VerNoticeProgram";
	public static string VerNoticeSourceKey = "VerNoticeSource";
	private static Dictionary<string, string> m_valueMap = new Dictionary<string, string>();

	/// <summary>
	/// Returns null for a key that was never set.
	/// </summary>
	public static string GetValue(string key)
	{
		string value = null;
		if (m_valueMap.TryGetValue(key, out value))
		{
			return value;
		}
		return null;
	}

	/// <summary>
	/// Overwrites any earlier value for the key.
	/// </summary>
	public static void SetValue(string key, string value)
	{
		Debug.LogError("set value key " + key + " value " + value);
		m_valueMap[key] = value;
	}
}

/// <summary>
/// Supplies Dolphin and the check URLs with the current versions and the storage folders under
/// persistentDataPath, creating each folder on first use.
/// </summary>
class DolphinUpdateData : DolphinDateInterface
{
	string m_dataPath;
	/// <summary>
	/// Built and created once, then cached; ends with a slash, so callers append bare file names.
	/// </summary>
	public string getDataPath() {
		if (m_dataPath == null)
		{
			m_dataPath = Application.persistentDataPath + "/Version/";
			if (!Directory.Exists(m_dataPath))
			{
				Directory.CreateDirectory(m_dataPath);
			}
		}
		return m_dataPath;
	}
	public string getDolphinResVersion()
	{
		string versionPath = getDataPath() + "/ResVersion.txt";
		if (File.Exists(versionPath))
		{
			Debug.LogError("FishUpdate:getDolphinResVersion return version read file");
			return File.ReadAllText(versionPath);
		}
		Debug.LogError("FishUpdate:getDolphinResVersion return initVersion : " + CurrentBundleVersion.resVersion);
		return CurrentBundleVersion.resVersion;
	}
	public void setDolphinResVersion(string newVersion)
	{
		Debug.LogError("FishUpdate:SetDolphinResVersion " + newVersion);
		string versionPath = getDataPath() + "/ResVersion.txt";
		File.WriteAllText(versionPath, newVersion);
	}
	public string GetUpdateTempPath()
	{
		// The folder is rechecked, and created if missing, on every call.
		string tempPath = Application.persistentDataPath + "/UpdateTemp/";
		if (!Directory.Exists(tempPath))
		{
			Debug.LogError("FishUpdate:CreateTempPath :" + tempPath);
			Directory.CreateDirectory(tempPath);
		}
		Debug.LogError("FishUpdate:GetUpdateTempPath :" + tempPath);
		return tempPath;
	}

	public string GetUpdateSourceSavePath()
	{
		// Downloaded sources go into the same Version folder that holds ResVersion.txt.
		string sourcePath = getDataPath();
		Debug.LogError("FishUpdate:GetUpdateSourceSavePath :" + sourcePath);

		return sourcePath;
	}
	public string GetUpdateApolloPath()
	{
		string apolloPath = Application.persistentDataPath + "/ApolloInfo/";
		if (!Directory.Exists(apolloPath))
		{
			Directory.CreateDirectory(apolloPath);
		}
		Debug.LogError("FishUpdate:GetUpdateApolloPath :" + apolloPath);
		return apolloPath;
	}
	public string GetUserDateString()
	{
		return string.Empty;
	}
	public string GetCurrentSourceVersion()
	{
		Debug.LogError("FishUpdate:GetCurrentSourceVersion Bgein");
		// Reads the file on each call, so it reflects any version just written by
		// setDolphinResVersion.
		string strResVersion = getDolphinResVersion();
		Debug.LogError("FishUpdate:GetCurrentSourceVersion :" + strResVersion);
		return strResVersion;
	}
	public string GetCurrentProgramVersion()
	{
		Debug.LogError("FishUpdate:GetCurrentProgramVersion :" + CurrentBundleVersion.version);
		return (CurrentBundleVersion.version);
	}
}
