using UnityEngine;
using System.Collections;
using System.Security;
using Mono.Xml;

/// <summary>
/// Root script of the login prefab UI/UserLoginPanel. It checks for a newer version (a newer
/// program or resources are offered, downloaded and unpacked on the update sub-panels while the
/// login waits behind them), holds the user agreement until it is accepted, shows the notice,
/// signs in (typed account name or SDK), fills the server list and logs in to the chosen server,
/// whose answer moves the game on to the main hall.
/// </summary>
public class UserLoginPanel : MonoBehaviour
{
    private GameObject m_goLoginPage;
    private GameObject m_goServerPage;
    private GameObject m_goLoading;
    private UILabel m_labelServerName;
    private UserLoginPanelSubAccount m_subAccount;
    private UserLoginPanelSubSelectServerPanel m_subSelectServer;
    private UserLoginPanelSubNotice m_subNotice;
    private UserLoginPanelSubUserAgreementPanel m_subUserAgreement;
    private UserLoginPanelSubBigVersionUpdate m_subBigVersionUpdate;
    private UserLoginPanelSubResVersionUpdate m_subResVersionUpdate;
    private UserLoginPanelSubDecompressFile m_subDecompressFile;

    void Awake()
    {
        CreateUI();

        EventDispatcher.GameWorld.Regist("LoginPanelShowLoading", OnShowLoading);
        EventDispatcher.GameWorld.Regist("LoginPanelHideLoading", OnHideLoading);
        EventDispatcher.GameWorld.Regist("userAgreementChanged", OnUserAgreementChanged);
        EventDispatcher.GameWorld.Regist("SDKLoginSuccess", OnSDKLoginSuccess);
        EventDispatcher.GameWorld.Regist("SDKLoginFail", OnSDKLoginFail);
        EventDispatcher.GameWorld.Regist("SDKLoginCancel", OnSDKLoginCancel);
        EventDispatcher.GameWorld.Regist("SDKLoginAutoFail", OnSDKLoginCancel);
        EventDispatcher.GameWorld.Regist("SDKLoginLogining", OnShowLoading);
        EventDispatcher.GameWorld.Regist("SDKLoginVerifySuccess", OnSDKLoginVerifySuccess);
        EventDispatcher.GameWorld.Regist("SDKLoginVerifyFail", OnSDKLoginVerifyFail);
        EventDispatcher.GameWorld.Regist("SDKLoginVerifyAppVersionError", OnSDKLoginVerifyVersionError);
        EventDispatcher.GameWorld.Regist("SDKLoginVerifyResVersionError", OnSDKLoginVerifyVersionError);
        EventDispatcher.GameWorld.Regist("strServerSelect", OnServerSelect);
        EventDispatcher.GameWorld.Regist("loginSuccess", OnLoginSuccess);
        EventDispatcher.GameWorld.Regist("loginFailByCommon", OnLoginFail);
        EventDispatcher.GameWorld.Regist("loginFailByRoleNotExist", OnLoginFail);
        EventDispatcher.GameWorld.Regist("clientConnetFail", OnConnectFail);
        EventDispatcher.GameWorld.Regist("strNewVersionBigVersionUpdate", OnNewVersionBigVersionUpdate);
        EventDispatcher.GameWorld.Regist("strNewVersionCheckUpdate", OnNewVersionCheckUpdate);
        EventDispatcher.GameWorld.Regist("strNewVersionCompressSync", OnNewVersionCompressSync);
        EventDispatcher.GameWorld.Regist("strLoginPanelDecompressFileSuccess", OnNewVersionSuccess);
        EventDispatcher.GameWorld.Regist("strNewVersionLoginPanelNewVersionSuccess", OnNewVersionSuccess);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoginPanelShowLoading", OnShowLoading);
        EventDispatcher.GameWorld.UnRegist("LoginPanelHideLoading", OnHideLoading);
        EventDispatcher.GameWorld.UnRegist("userAgreementChanged", OnUserAgreementChanged);
        EventDispatcher.GameWorld.UnRegist("SDKLoginSuccess", OnSDKLoginSuccess);
        EventDispatcher.GameWorld.UnRegist("SDKLoginFail", OnSDKLoginFail);
        EventDispatcher.GameWorld.UnRegist("SDKLoginCancel", OnSDKLoginCancel);
        EventDispatcher.GameWorld.UnRegist("SDKLoginAutoFail", OnSDKLoginCancel);
        EventDispatcher.GameWorld.UnRegist("SDKLoginLogining", OnShowLoading);
        EventDispatcher.GameWorld.UnRegist("SDKLoginVerifySuccess", OnSDKLoginVerifySuccess);
        EventDispatcher.GameWorld.UnRegist("SDKLoginVerifyFail", OnSDKLoginVerifyFail);
        EventDispatcher.GameWorld.UnRegist("SDKLoginVerifyAppVersionError", OnSDKLoginVerifyVersionError);
        EventDispatcher.GameWorld.UnRegist("SDKLoginVerifyResVersionError", OnSDKLoginVerifyVersionError);
        EventDispatcher.GameWorld.UnRegist("strServerSelect", OnServerSelect);
        EventDispatcher.GameWorld.UnRegist("loginSuccess", OnLoginSuccess);
        EventDispatcher.GameWorld.UnRegist("loginFailByCommon", OnLoginFail);
        EventDispatcher.GameWorld.UnRegist("loginFailByRoleNotExist", OnLoginFail);
        EventDispatcher.GameWorld.UnRegist("clientConnetFail", OnConnectFail);
        EventDispatcher.GameWorld.UnRegist("strNewVersionBigVersionUpdate", OnNewVersionBigVersionUpdate);
        EventDispatcher.GameWorld.UnRegist("strNewVersionCheckUpdate", OnNewVersionCheckUpdate);
        EventDispatcher.GameWorld.UnRegist("strNewVersionCompressSync", OnNewVersionCompressSync);
        EventDispatcher.GameWorld.UnRegist("strLoginPanelDecompressFileSuccess", OnNewVersionSuccess);
        EventDispatcher.GameWorld.UnRegist("strNewVersionLoginPanelNewVersionSuccess", OnNewVersionSuccess);
    }

    void CreateUI()
    {
        Utils.AttachGameObjectByPath(ref m_goLoginPage, transform, "LoginPage");
        Utils.AttachGameObjectByPath(ref m_goServerPage, transform, "ServerPage");
        Utils.AttachGameObjectByPath(ref m_goLoading, transform, "Loading");
        Utils.AttachComponentByPath<UILabel>(ref m_labelServerName, transform, "ServerPage/LabelServerName");

        m_subAccount = AttachSubPanel<UserLoginPanelSubAccount>("AccountPanel");
        m_subSelectServer = AttachSubPanel<UserLoginPanelSubSelectServerPanel>("SelectServerPanel");
        m_subNotice = AttachSubPanel<UserLoginPanelSubNotice>("NoticePanel");
        m_subUserAgreement = AttachSubPanel<UserLoginPanelSubUserAgreementPanel>("UserAgreementPanel");
        m_subBigVersionUpdate = AttachSubPanel<UserLoginPanelSubBigVersionUpdate>("BigVersionUpdatePanel");
        m_subResVersionUpdate = AttachSubPanel<UserLoginPanelSubResVersionUpdate>("ResVersionUpdatePanel");
        m_subDecompressFile = AttachSubPanel<UserLoginPanelSubDecompressFile>("DecompressFilePanel");
        // The resource update panel looks its progress panel up among its children.
        UserLoginPanelSubResVersionUpdateResLoad subResLoad = null;
        Utils.AttachComponentByPath<UserLoginPanelSubResVersionUpdateResLoad>(ref subResLoad, m_subResVersionUpdate.transform, "ResLoadPanel");

        Utils.UIOnClick(gameObject, "LoginPage/BtnAccountLogin", OnBtnAccountLoginClick);
        Utils.UIOnClick(gameObject, "LoginPage/BtnSDKLogin", OnBtnSDKLoginClick);
        Utils.UIOnClick(gameObject, "LoginPage/BtnQQLogin", OnBtnQQLoginClick);
        Utils.UIOnClick(gameObject, "LoginPage/BtnWXLogin", OnBtnWXLoginClick);
        Utils.UIOnClick(gameObject, "ServerPage/BtnChangeServer", OnBtnChangeServerClick);
        Utils.UIOnClick(gameObject, "ServerPage/BtnEnter", OnBtnEnterClick);
        Utils.UIOnClick(gameObject, "BtnNotice", OnBtnNoticeClick);
        Utils.UIOnClick(gameObject, "BtnUserAgreement", OnBtnUserAgreementClick);

        Utils.SetActiveSafety(m_goLoading, false);
        Utils.SetActiveSafety(m_goLoginPage, true);
        Utils.SetActiveSafety(m_goServerPage, false);
    }

    /// <summary>
    /// Sub-panels are hidden before their component is taken, so their Awake and OnEnable (the
    /// notice starts loading there) wait until the panel is first shown.
    /// </summary>
    T AttachSubPanel<T>(string strPath) where T : Component
    {
        GameObject goPanel = null;
        Utils.AttachGameObjectByPath(ref goPanel, transform, strPath);
        Utils.SetActiveSafety(goPanel, false);

        T t = null;
        Utils.AttachComponentByPath<T>(ref t, goPanel.transform);
        return t;
    }

    void Start()
    {
        CSDKInterface.singleton.InitSDK();
        CVersionManager.singleton.CheckNewVersion();

        if (UserAgreement.IsUserAgreementAccepted())
        {
            Utils.SetActiveSafety(m_subNotice, true);
        }
        else
        {
            Utils.SetActiveSafety(m_subUserAgreement, true);
        }

        StartCoroutine(LoadServerList());
    }

    /// <summary>
    /// Declining the agreement keeps the player out: every way in shows the agreement again
    /// instead.
    /// </summary>
    bool CheckUserAgreement()
    {
        if (UserAgreement.IsUserAgreementAccepted())
        {
            return true;
        }

        Utils.SetActiveSafety(m_subUserAgreement, true);
        return false;
    }

    object OnUserAgreementChanged(params object[] objs)
    {
        if (UserAgreement.IsUserAgreementAccepted())
        {
            Utils.SetActiveSafety(m_subNotice, true);
        }
        return null;
    }

    object OnNewVersionBigVersionUpdate(params object[] objs)
    {
        Utils.SetActiveSafety(m_subBigVersionUpdate, true);
        m_subBigVersionUpdate.UpdateUI();
        return null;
    }

    object OnNewVersionCheckUpdate(params object[] objs)
    {
        Utils.SetActiveSafety(m_subResVersionUpdate, true);
        m_subResVersionUpdate.UpdateUI(EventDispatcher.GetParamValue<int>(0, objs), EventDispatcher.GetParamValue<int>(1, objs));
        return null;
    }

    /// <summary>
    /// A major update's package is down: it is unpacked next. A resource update unpacks by itself.
    /// </summary>
    object OnNewVersionCompressSync(params object[] objs)
    {
        if (m_subBigVersionUpdate.gameObject.activeSelf)
        {
            Utils.SetActiveSafety(m_subBigVersionUpdate, false);
            Utils.SetActiveSafety(m_subDecompressFile, true);
            m_subDecompressFile.UpdateUI();
        }
        return null;
    }

    /// <summary>
    /// The update is in place: the login goes on, with the tables read again from the new files.
    /// </summary>
    object OnNewVersionSuccess(params object[] objs)
    {
        Utils.SetActiveSafety(m_subDecompressFile, false);
        Utils.SetActiveSafety(m_subResVersionUpdate, false);
        CConfigLoader.ReLoadConfigData();
        return null;
    }

    object OnShowLoading(params object[] objs)
    {
        Utils.SetActiveSafety(m_goLoading, true);
        return null;
    }

    object OnHideLoading(params object[] objs)
    {
        Utils.SetActiveSafety(m_goLoading, false);
        return null;
    }

    void OnBtnNoticeClick(GameObject go)
    {
        Utils.SetActiveSafety(m_subNotice, true);
    }

    void OnBtnUserAgreementClick(GameObject go)
    {
        Utils.SetActiveSafety(m_subUserAgreement, true);
    }

    void OnBtnAccountLoginClick(GameObject go)
    {
        if (!CheckUserAgreement())
        {
            return;
        }

        Utils.SetActiveSafety(m_subAccount, true);
        m_subAccount.UpdateUI();
    }

    void OnBtnSDKLoginClick(GameObject go)
    {
        if (!CheckUserAgreement())
        {
            return;
        }

        EventDispatcher.GameWorld.DispatchEvent("LoginPanelShowLoading");
        CSDKInterface.singleton.Login();
    }

    void OnBtnQQLoginClick(GameObject go)
    {
        LoginByType(CSDKInterface.LOGIN_TYPE_QQ);
    }

    void OnBtnWXLoginClick(GameObject go)
    {
        LoginByType(CSDKInterface.LOGIN_TYPE_WX);
    }

    void LoginByType(int nType)
    {
        if (!CheckUserAgreement())
        {
            return;
        }

        EventDispatcher.GameWorld.DispatchEvent("LoginPanelShowLoading");
        CSDKInterface.singleton.LoginByType(nType);
    }

    object OnSDKLoginSuccess(params object[] objs)
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        Utils.SetActiveSafety(m_subAccount, false);
        Utils.SetActiveSafety(m_goLoginPage, false);
        Utils.SetActiveSafety(m_goServerPage, true);
        UpdateServerName();
        return null;
    }

    object OnSDKLoginFail(params object[] objs)
    {
        string strReason = EventDispatcher.GetParamValue<string>(0, objs);
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        CUIPanelContral.ShowTipByKey("strLoginSDKLoginFail", strReason);
        return null;
    }

    object OnSDKLoginCancel(params object[] objs)
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        Utils.SetActiveSafety(m_goLoginPage, true);
        Utils.SetActiveSafety(m_goServerPage, false);
        return null;
    }

    object OnSDKLoginVerifySuccess(params object[] objs)
    {
        ConnectServer();
        return null;
    }

    /// <summary>
    /// A failed verification has already cleared the login state, so the player signs in again.
    /// </summary>
    object OnSDKLoginVerifyFail(params object[] objs)
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        CUIPanelContral.ShowTipByKey("strLoginSDKLoginVerifyFail");
        Utils.SetActiveSafety(m_goLoginPage, true);
        Utils.SetActiveSafety(m_goServerPage, false);
        return null;
    }

    object OnSDKLoginVerifyVersionError(params object[] objs)
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        CUIPanelContral.ShowTipByKey("strLoginSDKLoginVerifyVersionError");
        return null;
    }

    void OnBtnChangeServerClick(GameObject go)
    {
        Utils.SetActiveSafety(m_subSelectServer, true);
        m_subSelectServer.UpdateUI(CSDKInterface.singleton.GetServerID());
    }

    object OnServerSelect(params object[] objs)
    {
        int nServerID = EventDispatcher.GetParamValue<int>(0, objs);
        CSDKInterface.singleton.SetServerID(nServerID);
        Utils.SetActiveSafety(m_subSelectServer, false);
        UpdateServerName();
        return null;
    }

    void UpdateServerName()
    {
        m_labelServerName.text = CSDKInterface.singleton.GetCurServerName();
    }

    void OnBtnEnterClick(GameObject go)
    {
        if (!CheckUserAgreement())
        {
            return;
        }

        if (!CSDKInterface.singleton.CheckUserLogin())
        {
            Utils.SetActiveSafety(m_goLoginPage, true);
            Utils.SetActiveSafety(m_goServerPage, false);
            return;
        }

        ServerList server = CSDKInterface.singleton.GetCurServer();
        if (null == server)
        {
            CUIPanelContral.ShowTipByKey("strLoginNoServer");
            return;
        }

        EventDispatcher.GameWorld.DispatchEvent("LoginPanelShowLoading");
        // An SDK account is verified by the SDK for the chosen server first; a typed account name
        // (session "NormalLogin") goes straight to the server.
        if (CSDKInterface.singleton.GetUserSession() == "NormalLogin")
        {
            ConnectServer();
        }
        else
        {
            CSDKInterface.singleton.LoginVerify(server.nID.ToString());
        }
    }

    /// <summary>
    /// Connects to the chosen server and logs the signed-in account in; on the server's answer
    /// CPlayerInfoData.SyncLogin starts the move to the main hall, which opens the create-role panel
    /// first for a new account (CSceneManager.OnSceneLoaded).
    /// </summary>
    void ConnectServer()
    {
        CData.playerInfo.LoginLobbyServer();
    }

    /// <summary>
    /// The server has taken the login: the chosen server becomes the remembered last server and one
    /// of "my servers".
    /// </summary>
    object OnLoginSuccess(params object[] objs)
    {
        int nServerID = CSDKInterface.singleton.GetServerID();
        CLocalDataManager.singleton.SaveServerIDChange(nServerID);
        CLocalDataManager.singleton.ChangeLoginServerID(nServerID);
        CLocalDataManager.singleton.SaveSettingRightNow();

        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        return null;
    }

    object OnLoginFail(params object[] objs)
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        CUIPanelContral.ShowTipByKey("strLoginFail");
        return null;
    }

    object OnConnectFail(params object[] objs)
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        CUIPanelContral.ShowTipByKey("strLoginConnectFail");
        return null;
    }

    /*
     * What the login screen asks of the server stand-in's HTTP side (plain GET, answer 200 with a
     * UTF-8 body; any other answer or an unreadable body counts as a failed load):
     *
     * 1. Server list, fetched once when the panel starts (LoadServerList below):
     *    GET CString("serverURLHostNormal") + CString("serverURLPath"), e.g.
     *        http://127.0.0.1:7601/serverlist.xml
     *
     *    <ServerList time="2025-01-01 12:00:00" white="DEVICECODE1,DEVICECODE2">
     *      <Server id="1" name="Server 1" ip="127.0.0.1" port="7600"
     *              open="2020-01-01 00:00:00" pub="2020-01-01 00:00:00" new="1" recommend="1" state="1"/>
     *    </ServerList>
     *
     *    root (any tag)@time   the server's current time, yyyy-MM-dd HH:mm:ss; a server whose open time
     *                          is later stays hidden except on a white-listed device. Empty: local clock.
     *    root@white            comma-separated device codes of the white list (may be empty).
     *    Server@id             1-9999 a normal server, 10000-19999 a review server (required).
     *    Server@ip, @port      the game server's TCP address (required).
     *    Server@open           opening time, yyyy-MM-dd HH:mm:ss (required: an empty one reads as "now",
     *                          which can hide the server).
     *    Server@pub            publishing time (optional).
     *    Server@new, @recommend   "1" for yes (optional); recommended servers are listed apart.
     *    Server@state          drawn as sprite "state{n}"; 0 (the default) is SERVER_MAINTAINED, so a
     *                          running server gives 1 or more.
     *    Other child elements are skipped.
     *
     * 2. Notice, fetched each time the notice panel opens (UserLoginPanelSubNotice.LoadNotice):
     *    GET CVersionManager.GetNoticeURL() = CString("updateURLHostNormal") + CString("noticeURLPath"),
     *        e.g. http://127.0.0.1:7601/notice.xml
     *
     *    <Notices>
     *      <Notice><Title>Welcome</Title><Tab>News</Tab><Time>2025-01-01</Time><Content>One\nTwo</Content></Notice>
     *    </Notices>
     *
     *    Only Notice elements under the root (a notice's page is picked by its position among all the
     *    root's children). A Notice's children are read by position, tags free: the heading, the
     *    tab's label, the time, the text (the two characters \n make a line break). One tab per Notice.
     */
    IEnumerator LoadServerList()
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelShowLoading");
        string strURL = CConfig.CString.GetStr(CStringDefine.SERVER_URL_HOST_NORMAL) + CConfig.CString.GetStr(CStringDefine.SERVER_URL_PATH);
        WWW www = new WWW(strURL);
        yield return www;

        if (null != www.error)
        {
            OnLoadServerListFail();
            yield break;
        }

        try
        {
            string strServerList = System.Text.Encoding.UTF8.GetString(www.bytes).Trim();
            SecurityParser securityParser = new SecurityParser();
            securityParser.LoadXml(strServerList);
            SecurityElement xeRoot = securityParser.ToXml();

            CSDKInterface.singleton.ClearServerList();
            CSDKInterface.singleton.SetServerListTime(xeRoot.Attribute("time") ?? string.Empty);
            CSDKInterface.singleton.SetWhiteDevice(xeRoot.Attribute("white") ?? string.Empty);
            if (null != xeRoot.Children)
            {
                foreach (SecurityElement xe in xeRoot.Children)
                {
                    if (xe.Tag != "Server")
                    {
                        continue;
                    }

                    ServerList server = new ServerList();
                    server.nID = System.Convert.ToInt32(xe.Attribute("id"));
                    server.strName = xe.Attribute("name") ?? string.Empty;
                    server.strIP = xe.Attribute("ip") ?? string.Empty;
                    server.nPort = System.Convert.ToInt32(xe.Attribute("port"));
                    server.strOpenTime = xe.Attribute("open") ?? string.Empty;
                    server.strPubTime = xe.Attribute("pub") ?? string.Empty;
                    server.bNew = xe.Attribute("new") == "1";
                    server.bRecommend = xe.Attribute("recommend") == "1";
                    server.nState = System.Convert.ToInt32(xe.Attribute("state"));
                    CSDKInterface.singleton.AddServer(server);
                }
            }
            CSDKInterface.singleton.LoadServerListDone();
        }
        catch (System.Exception)
        {
            OnLoadServerListFail();
            yield break;
        }

        // The last server this device entered stays chosen while the list still has it; otherwise
        // the newest recommended one.
        int nServerID = CLocalDataManager.singleton.GetServerID();
        if (null == CSDKInterface.singleton.GetServerByID(nServerID))
        {
            nServerID = CSDKInterface.singleton.GetNewServerID();
        }
        CSDKInterface.singleton.SetServerID(nServerID);
        UpdateServerName();

        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
    }

    void OnLoadServerListFail()
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        CUIPanelContral.ShowTipByKey("strLoginServerListFail");
    }
}
