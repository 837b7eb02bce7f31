using System.Collections.Generic;
using UnityEngine;
using Network;

/// <summary>
/// The logged-in player: the account and its lobby / room login, and the player's state as the
/// server sends it (stLogin, stUserAuthen, stCreateRole and later messages).
/// </summary>
public class CPlayerInfoData : Singleton<CPlayerInfoData>
{
    public enum NETMSG_CONNECT_RESULT
    {
        NETMSG_CONNSUCC,
        NETMSG_CONNFAILED,
        NETMSG_DISCONN,
    }

    public enum DailyPaymentStatus
    {
        Normal,
        TooEarly,
        NotTimes,
        GoldTooMuch,
        InsufficientLevel,
        Unknown,
    }

    /// <summary>
    /// Relief gold: whether it can be claimed now, and the seconds until it can.
    /// </summary>
    public class DailyPaymentData
    {
        public DailyPaymentStatus status = DailyPaymentStatus.Unknown;
        public int receiveTimeSpan = 0;
    }

    /// <summary>
    /// What the connection being made is for: the request sent once it is up.
    /// </summary>
    enum LOGIN_TYPE
    {
        NONE,
        LOGIN_LOBBY,
        RELOGIN_LOBBY,
        RELOGIN_ROOM,
    }

    const float KEEP_LIVE_TIME = 10f;           // 心跳间隔(秒)
    const float KEEP_LIVE_TIME_OUT = 30f;       // 超过此时间没有心跳回应视为断线

    const int PANEL_ID_RECONNECT_SERVER = 2008;

    LOGIN_TYPE m_eLoginType = LOGIN_TYPE.NONE;
    bool m_bLoginedLobbyServer = false;
    bool m_bLoginedRoomServer = false;
    float m_fTimeKeepLiveSend = 0f;
    float m_fTimeKeepLiveBack = 0f;

    // 账号
    string m_strAccountName = string.Empty;
    int m_nUserID = 0;
    string m_strToken = string.Empty;
    bool m_bNewRole = false;

    // 角色
    string m_strUserName = string.Empty;
    public uint nSex = 0;
    uint m_unLevel = 0;
    public uint unBuYuExperience = 0;
    public uint unMoney = 0;
    public uint unRedGem = 0;
    public uint unGunBetValue = 0;
    public uint unEquipGunSeatId = 0;
    public uint unLastEnterRoomType = 0;

    // 服务器时间: 登录时服务器的时间戳, 之后按本地流逝的时间推算
    int m_nServerTimeStamp = 0;
    int m_nLocalTimeStampAtSync = 0;
    public uint nServerTimeLastQuery = 0;

    // 充值 / 月卡 / 每日奖励
    public int TotalInfullNum = 0;
    public bool IsGetFirstTimeRechargeReward = false;
    public int MonthCardRemainDays = 0;
    public int MonthCardCanGetReward = 0;
    public int ContinousLoginDays = 0;
    bool m_bContinousLoginReceived = false;
    bool m_bDailyLotteryDraw = false;
    int m_nVipLotteryNum = 0;
    public int Vipdailygift = 0;
    public DailyPaymentData dailyPaymentData = new DailyPaymentData();

    // 救济金: 今天还能领的次数, 下次可领的服务器时间, 服务器上次拒绝的原因(等级只有服务器知道)
    int m_nDailyPaymentRemainTimes = 0;
    int m_nDailyPaymentNextTime = 0;
    DailyPaymentStatus m_eDailyPaymentRefused = DailyPaymentStatus.Normal;

    // 房间
    CommonDefine.ROOM_TYPE m_eRoomType;
    byte m_ucRoomTablePos = 0;
    stEnterRoomSuccess m_stEnterRoomSuccess = null;

    // 聊天
    public CTimer CDTimechatContent = new CTimer();
    public CTimer CDTimechatEmoticon = new CTimer();
    List<CChatUnitData> m_lstChatInfo = new List<CChatUnitData>();

    public CPlayerInfoData()
    {
    }

    //-------------------------------------------------------------
    // 连接与登录
    //-------------------------------------------------------------

    /// <summary>
    /// Logs the SDK's account in to the selected server, connecting first when no connection is up.
    /// </summary>
    public void LoginLobbyServer()
    {
        m_eLoginType = LOGIN_TYPE.LOGIN_LOBBY;
        m_strAccountName = CSDKInterface.singleton.GetUserUin();

        if (NetworkMgr.singleton.IsConnect())
        {
            QueryLoginLobbyServer();
        }
        else
        {
            ConnectServer();
        }
    }

    public void OnReLoginLobbyServer()
    {
        m_eLoginType = LOGIN_TYPE.RELOGIN_LOBBY;
        ConnectServer();
    }

    public void OnReLoginRoomServer()
    {
        m_eLoginType = LOGIN_TYPE.RELOGIN_ROOM;
        ConnectServer();
    }

    void ConnectServer()
    {
        if (!NetworkMgr.singleton.ConnectServer(CSDKInterface.singleton.GetCurServer()))
        {
            EventDispatcher.GameWorld.DispatchEvent("clientConnetFail");
        }
    }

    void QueryLoginLobbyServer()
    {
        CMsgLogin msg = new CMsgLogin();
        msg.Create(m_strAccountName, CSDKInterface.singleton.GetUserSession());
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// Called by NetClient.ProcessClient on the main thread when a connect succeeds or fails, or
    /// an open connection is lost.
    /// </summary>
    public void ConnectResult(NETMSG_CONNECT_RESULT eResult, string strParam)
    {
        switch (eResult)
        {
            case NETMSG_CONNECT_RESULT.NETMSG_CONNSUCC:
                if (m_eLoginType == LOGIN_TYPE.LOGIN_LOBBY)
                {
                    QueryLoginLobbyServer();
                }
                else if (m_eLoginType == LOGIN_TYPE.RELOGIN_LOBBY)
                {
                    CMsgLobbyReconnect msg = new CMsgLobbyReconnect();
                    msg.Create(m_strAccountName, m_strToken);
                    NetworkMgr.singleton.SendMsg(msg);
                }
                else if (m_eLoginType == LOGIN_TYPE.RELOGIN_ROOM)
                {
                    CMsgReconnect msg = new CMsgReconnect();
                    msg.Create((uint)m_nUserID, m_strToken);
                    NetworkMgr.singleton.SendMsg(msg);
                }
                break;
            case NETMSG_CONNECT_RESULT.NETMSG_CONNFAILED:
                EventDispatcher.GameWorld.DispatchEvent("clientConnetFail");
                break;
            case NETMSG_CONNECT_RESULT.NETMSG_DISCONN:
                OnDisconnect();
                break;
        }
    }

    /// <summary>
    /// A lost connection opens the reconnect panel (2008) in the hall or a fight; while loading,
    /// the loading screen is let through and the panel opens once the scene is up. A connection
    /// lost while the panel is already trying counts as a failed attempt.
    /// </summary>
    void OnDisconnect()
    {
        bool bLogined = m_bLoginedLobbyServer || m_bLoginedRoomServer;
        m_bLoginedLobbyServer = false;
        m_bLoginedRoomServer = false;

        EventDispatcher.GameWorld.DispatchEvent("clientDisconnet");

        if (m_eLoginType == LOGIN_TYPE.NONE)
        {
            return;
        }

        CSceneManager sceneManager = Singleton<CSceneManager>.singleton;
        if (sceneManager.IsInActiveScene())
        {
            if (!bLogined && CUIManager.singleton.IsUIPanelVisiableByID(PANEL_ID_RECONNECT_SERVER))
            {
                EventDispatcher.GameWorld.DispatchEvent("clientConnetFail");
            }
            else
            {
                CUIPanelContral.ShowPanelByID(PANEL_ID_RECONNECT_SERVER);
            }
        }
        else if (sceneManager.IsInLoadingScene())
        {
            CLoadingManager.singleton.ForceLoadComplete();
            sceneManager.ForceLoadComplete();
        }
    }

    /// <summary>
    /// The reconnect gave up: the player confirms and is logged out.
    /// </summary>
    public void ShowConfirmDisconnectServer()
    {
        CUIPanelContral.ShowCommonConfirmPanel(1, CConfig.CString.GetStr("strDisconnectServer"),
            () => { CSDKInterface.singleton.Logout(); }, null, null, false, false);
    }

    /// <summary>
    /// Loading the login scene: leave the server and forget the player.
    /// </summary>
    public void ClearDataByLogoutServer()
    {
        m_eLoginType = LOGIN_TYPE.NONE;
        NetworkMgr.singleton.Close();
        CData.Clear(false);
        CGlobalData.Clear(false);
        CNewbieGuideManager.singleton.Clear();
    }

    /// <summary>
    /// Keeps the connection alive while logged in, and treats a silent server as lost.
    /// </summary>
    public void OnTimer()
    {
        CheckEnterRoomSuccess();

        if (!m_bLoginedLobbyServer && !m_bLoginedRoomServer)
        {
            return;
        }

        float fTimeNow = Time.realtimeSinceStartup;
        if (fTimeNow - m_fTimeKeepLiveSend >= KEEP_LIVE_TIME)
        {
            m_fTimeKeepLiveSend = fTimeNow;
            CMsgKeepLive msg = new CMsgKeepLive();
            msg.Create();
            NetworkMgr.singleton.SendMsg(msg);
        }

        if (fTimeNow - m_fTimeKeepLiveBack > KEEP_LIVE_TIME_OUT)
        {
            NetworkMgr.singleton.DisConnect();
        }
    }

    public void SyncKeepLive()
    {
        m_fTimeKeepLiveBack = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Answer to the lobby login. A new account (TYPE_LOGIN_CREATE_USER) enters the hall to
    /// create its role; the player's data follows as stUserAuthen.
    /// </summary>
    public void SyncLogin(stLogin st)
    {
        if (st.nResult != (int)stLogin.TYPE.TYPE_LOGIN && st.nResult != (int)stLogin.TYPE.TYPE_LOGIN_CREATE_USER)
        {
            EventDispatcher.GameWorld.DispatchEvent(st.nResult == (int)stLogin.TYPE.TYPE_LOGIN_NO_REGISTER ? "loginFailByRoleNotExist" : "loginFailByCommon");
            return;
        }

        m_nUserID = st.nUserID;
        m_strToken = st.strToken;
        m_bNewRole = st.nResult == (int)stLogin.TYPE.TYPE_LOGIN_CREATE_USER;
        OnLoginLobbyServerSuccess();

        if (Singleton<CSceneManager>.singleton.IsInLoginScene())
        {
            // The hall's loading waits for the login events, so it starts before they are sent.
            Singleton<CSceneManager>.singleton.LoadSocialScene(0);
        }
        EventDispatcher.GameWorld.DispatchEvent("loginSuccess");
        EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "loginLobbyServerSuccess");
        EventDispatcher.GameWorld.DispatchEvent("loginLobbyServerSuccess", "loginLobbyServerSuccess");
    }

    public void SyncReLoginLobby(stLogin st)
    {
        if (st.nResult != (int)stLogin.TYPE.TYPE_LOGIN && st.nResult != (int)stLogin.TYPE.TYPE_LOGIN_CREATE_USER)
        {
            EventDispatcher.GameWorld.DispatchEvent("clientReConnetFail");
            return;
        }

        m_strToken = st.strToken;
        OnLoginLobbyServerSuccess();
        EventDispatcher.GameWorld.DispatchEvent("loginLobbyServerSuccess", "loginLobbyServerSuccess");
    }

    public void SyncReLoginRoom(stLogin st)
    {
        if (st.nResult != (int)stLogin.TYPE.TYPE_LOGIN)
        {
            EventDispatcher.GameWorld.DispatchEvent("clientReConnetFail");
            return;
        }

        m_strToken = st.strToken;
        m_bLoginedRoomServer = true;
        m_eLoginType = LOGIN_TYPE.RELOGIN_ROOM;
        m_fTimeKeepLiveBack = Time.realtimeSinceStartup;
        EventDispatcher.GameWorld.DispatchEvent("clientReConnetRoomSuccess");
        EventDispatcher.GameWorld.DispatchEvent("loginRoomServerSuccess", "loginRoomServerSuccess");
    }

    void OnLoginLobbyServerSuccess()
    {
        m_bLoginedLobbyServer = true;
        m_bLoginedRoomServer = false;
        // A connection lost from here on is won back with the lobby reconnect.
        m_eLoginType = LOGIN_TYPE.RELOGIN_LOBBY;
        m_fTimeKeepLiveBack = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// The player's data after a lobby login.
    /// </summary>
    public void SyncUserAuthen(stUserAuthen st)
    {
        m_strUserName = st.strUserName;
        nSex = st.unSex;
        unMoney = st.unMoney;
        m_unLevel = st.unBuYuLevel;
        unBuYuExperience = st.unBuYuExperience;
        unGunBetValue = st.unGunBetValue;
        m_nServerTimeStamp = (int)st.unServerTimeStamp;
        m_nLocalTimeStampAtSync = Utils.GetLocalTimeWithTimeStamp();
        nServerTimeLastQuery = st.unServerTimeStamp;
        TotalInfullNum = (int)st.unTotalInfullNum;
        unEquipGunSeatId = st.unEquipGunSeatId;
        ContinousLoginDays = (int)st.unContinousLoginDays;
        MonthCardRemainDays = (int)st.unMonthCardRemainDays;
        m_bDailyLotteryDraw = st.unIsDailyLotteryDraw != 0;
        m_nVipLotteryNum = (int)st.unVipLotteryNum;
        Vipdailygift = (int)st.unVipdailygift;
        m_bContinousLoginReceived = st.unIsContinousLoginReceived != 0;
        unRedGem = st.unRedGem;
        MonthCardCanGetReward = (int)st.unMonthCardCanGetReward;
        unLastEnterRoomType = st.unLastEnterRoomType;
        m_nDailyPaymentRemainTimes = (int)st.unRemainReceiveTimes;
        m_nDailyPaymentNextTime = 0;
        m_eDailyPaymentRefused = DailyPaymentStatus.Normal;
        CNewbieGuideManager.singleton.Init(st.strNewbieInfo, (int)st.newbieRewardInfo);
        Singleton<CLocalDataManager>.singleton.ExtractLocalData();

        EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "loginLobbyServerSuccessQueryDataSuccess");
        EventDispatcher.GameWorld.DispatchEvent("loginLobbyServerSuccessQueryDataSuccess");
        // The bag (and the cannon it equips) belongs to the player's data too.
        CData.item.QueryBagItem();
    }

    public void QueryCreateRole(string strName, uint nRoleSex)
    {
        CMsgCreateCharacterReq msg = new CMsgCreateCharacterReq();
        msg.Create(strName, nRoleSex);
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// A refused name leaves the create-role panel open and says the name is taken.
    /// </summary>
    public void SyncCreateRole(stCreateRole st)
    {
        if (st.nResult != 0)
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strSetNameExisted");
            return;
        }

        m_strUserName = st.strPlayerName;
        nSex = (uint)st.ucSex;
        m_nUserID = st.nUserID;
        if (!string.IsNullOrEmpty(st.strToken))
        {
            m_strToken = st.strToken;
        }
        m_bNewRole = false;
        CNewbieGuideManager.singleton.CheckNewbieGuide(true);
        CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();

        EventDispatcher.GameWorld.DispatchEvent("createRoleSuccess");
        CSDKInterface.singleton.SyncCreateRole();
    }

    public void QueryChangeName(string strName, int nRoleSex)
    {
        CMsgChangeNameReq msg = new CMsgChangeNameReq();
        msg.Create(strName, (uint)nRoleSex);
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// Forgets the player; a relogin to the same server keeps the account and its token.
    /// </summary>
    public void Clear(bool bReLoginServer)
    {
        if (!bReLoginServer)
        {
            m_strAccountName = string.Empty;
            m_nUserID = 0;
            m_strToken = string.Empty;
        }
        m_bLoginedLobbyServer = false;
        m_bLoginedRoomServer = false;
        m_bNewRole = false;
        m_strUserName = string.Empty;
        nSex = 0;
        m_unLevel = 0;
        unBuYuExperience = 0;
        unMoney = 0;
        unRedGem = 0;
        unGunBetValue = 0;
        unEquipGunSeatId = 0;
        unLastEnterRoomType = 0;
        m_nServerTimeStamp = 0;
        m_nLocalTimeStampAtSync = 0;
        nServerTimeLastQuery = 0;
        TotalInfullNum = 0;
        IsGetFirstTimeRechargeReward = false;
        MonthCardRemainDays = 0;
        MonthCardCanGetReward = 0;
        ContinousLoginDays = 0;
        m_bContinousLoginReceived = false;
        m_bDailyLotteryDraw = false;
        m_nVipLotteryNum = 0;
        Vipdailygift = 0;
        dailyPaymentData = new DailyPaymentData();
        m_nDailyPaymentRemainTimes = 0;
        m_nDailyPaymentNextTime = 0;
        m_eDailyPaymentRefused = DailyPaymentStatus.Normal;
        m_ucRoomTablePos = 0;
        m_stEnterRoomSuccess = null;
        CDTimechatContent.Clear();
        CDTimechatEmoticon.Clear();
        m_lstChatInfo.Clear();
    }

    //-------------------------------------------------------------
    // 取得数据
    //-------------------------------------------------------------
    public int GetUserID()
    {
        return m_nUserID;
    }

    public string GetAccountName()
    {
        return m_strAccountName;
    }

    public string GetUserName()
    {
        return m_strUserName;
    }

    public uint GetLev()
    {
        return m_unLevel;
    }

    /// <summary>
    /// A role not created yet: the account logged in as TYPE_LOGIN_CREATE_USER.
    /// </summary>
    public bool IsNewRole()
    {
        return m_bNewRole;
    }

    public bool IsLoginedRoomServer()
    {
        return m_bLoginedRoomServer;
    }

    /// <summary>
    /// The server's time now, from its time at login and the local time passed since.
    /// </summary>
    public int GetServerTimeStamp()
    {
        return m_nServerTimeStamp + (Utils.GetLocalTimeWithTimeStamp() - m_nLocalTimeStampAtSync);
    }

    /// <summary>
    /// Asks the server for a seat in a room of this type (990 CMsgEnterRoom, any room and table).
    /// </summary>
    public void QueryLoginRoomServer(CommonDefine.ROOM_TYPE eRoomType)
    {
        m_eRoomType = eRoomType;
        CMsgEnterRoom msg = new CMsgEnterRoom();
        msg.Create((uint)eRoomType);
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// Start button: the highest hall room (roomInfo.xml) whose coins and gun bet the player meets;
    /// the beginners' card leads to the newbie room while the gun bet is within its limit, as the
    /// room cards do.
    /// </summary>
    public void QuickEnterRoom()
    {
        CommonDefine.ROOM_TYPE[] arrRoomType = { CommonDefine.ROOM_TYPE.ROOM_ZHANGYU, CommonDefine.ROOM_TYPE.ROOM_ZHONGJI, CommonDefine.ROOM_TYPE.ROOM_CHUJI };
        CommonDefine.ROOM_TYPE eRoomType = CommonDefine.ROOM_TYPE.ROOM_XINSHOU;
        for (int i = 0; i < arrRoomType.Length; ++i)
        {
            if (CConfig.XMLRoom.GetRoomByType((int)arrRoomType[i]) != null && CheckCanEnterRoom((int)arrRoomType[i]))
            {
                eRoomType = arrRoomType[i];
                break;
            }
        }

        if (eRoomType == CommonDefine.ROOM_TYPE.ROOM_CHUJI && unGunBetValue <= CConfig.XMLRoom.GetNewbieRoomBatteryLimit())
        {
            eRoomType = CommonDefine.ROOM_TYPE.ROOM_XINSHOU;
        }
        QueryLoginRoomServer(eRoomType);
    }

    /// <summary>
    /// The seat the server gave (990 answer, stEnterRoom; unResult 0 = seated). The fight scene's
    /// loading starts before the room's pushes (stEnterRoomSuccess, the seats) come in.
    /// </summary>
    public void SyncEnterRoom(stEnterRoom st)
    {
        if (st.unResult != 0)
        {
            return;
        }

        m_ucRoomTablePos = st.ucTablePos;
        m_bLoginedLobbyServer = false;
        m_bLoginedRoomServer = true;
        m_eLoginType = LOGIN_TYPE.RELOGIN_ROOM;
        CData.fight.SyncRoomType();
        Singleton<CSceneManager>.singleton.LoadFightScene((int)m_eRoomType);
    }

    /// <summary>
    /// The room's state on entering, applied once the loading screen is up: EnterRoom loads the
    /// cannons of the next scene only there, and the state may come in the tick that started it.
    /// </summary>
    public void SyncEnterRoomSuccess(stEnterRoomSuccess st)
    {
        m_stEnterRoomSuccess = st;
        CheckEnterRoomSuccess();
    }

    void CheckEnterRoomSuccess()
    {
        if (m_stEnterRoomSuccess != null && Singleton<CSceneManager>.singleton.IsInLoadingScene())
        {
            stEnterRoomSuccess st = m_stEnterRoomSuccess;
            m_stEnterRoomSuccess = null;
            CData.fight.EnterRoom(st);
        }
    }

    public CommonDefine.ROOM_TYPE GetRoomType()
    {
        return m_eRoomType;
    }

    public byte GetRoomTablePos()
    {
        return m_ucRoomTablePos;
    }

    public void SetEquipGunSeatID(uint unID)
    {
        unEquipGunSeatId = unID;
    }

    public void ChangeMoney(int nValue)
    {
        unMoney = nValue < 0 && (uint)(-nValue) > unMoney ? 0 : (uint)(unMoney + nValue);
        EventDispatcher.GameWorld.DispatchEvent(nValue >= 0 ? "EVENT_ADD_MONEY" : "EVENT_SUB_MONEY");
    }

    public void ChangeEMoney(int nValue)
    {
        unRedGem = nValue < 0 && (uint)(-nValue) > unRedGem ? 0 : (uint)(unRedGem + nValue);
        EventDispatcher.GameWorld.DispatchEvent(nValue >= 0 ? "EVENT_ADD_EMONEY" : "EVENT_SUB_EMONEY");
    }

    //-------------------------------------------------------------
    // 救济金
    //-------------------------------------------------------------

    /// <summary>
    /// Relief gold is for a player out of coins: those of the hall (bLobby) or of the own seat in
    /// a room. The server's rule on level is known from its last refusal only.
    /// </summary>
    public void CalculateDailyPaymentData(bool bLobby)
    {
        uint unGold = unMoney;
        if (!bLobby)
        {
            CFightRoleData roleData = CData.fight.GetSelfFightRole();
            if (roleData == null)
            {
                dailyPaymentData.status = DailyPaymentStatus.Unknown;
                EventDispatcher.GameWorld.DispatchEvent("dailyPaymentDataUpdate");
                return;
            }
            unGold = roleData.unGoldNum;
        }

        int nTimeSpan = m_nDailyPaymentNextTime - GetServerTimeStamp();
        dailyPaymentData.receiveTimeSpan = Mathf.Max(0, nTimeSpan);
        if (unGold > 0)
        {
            dailyPaymentData.status = DailyPaymentStatus.GoldTooMuch;
        }
        else if (m_eDailyPaymentRefused == DailyPaymentStatus.InsufficientLevel)
        {
            dailyPaymentData.status = DailyPaymentStatus.InsufficientLevel;
        }
        else if (m_nDailyPaymentRemainTimes <= 0)
        {
            dailyPaymentData.status = DailyPaymentStatus.NotTimes;
        }
        else if (nTimeSpan > 0)
        {
            dailyPaymentData.status = DailyPaymentStatus.TooEarly;
        }
        else
        {
            dailyPaymentData.status = DailyPaymentStatus.Normal;
        }
        EventDispatcher.GameWorld.DispatchEvent("dailyPaymentDataUpdate");
    }

    /// <summary>
    /// Asks for relief gold: in a room the seat's coins get it (PLAYCARD_), else the hall's.
    /// </summary>
    public void ReceiveDailyPayment()
    {
        CMsgDailyPayment msg = new CMsgDailyPayment();
        msg.Create(m_bLoginedRoomServer);
        NetworkMgr.singleton.SendMsg(msg);
    }

    /// <summary>
    /// The server's answer (stDailyPayment / stDailyPaymentRoom): unResult is a DailyPaymentStatus,
    /// Normal when paid; unGoldMoney is the player's coins after it.
    /// </summary>
    public void SyncDailyPayment(uint unResult, uint unReceiveGoldMoney, uint unGoldMoney, uint unNextReceiveTimeSpan, bool bRoom)
    {
        m_nDailyPaymentNextTime = GetServerTimeStamp() + (int)unNextReceiveTimeSpan;
        m_eDailyPaymentRefused = (DailyPaymentStatus)unResult;
        if (m_eDailyPaymentRefused == DailyPaymentStatus.Normal)
        {
            m_nDailyPaymentRemainTimes--;
            if (bRoom)
            {
                CData.fight.FightRoleDailyPayment(CData.fight.m_ucRoomTablePos, unReceiveGoldMoney);
            }
        }
        else if (m_eDailyPaymentRefused == DailyPaymentStatus.NotTimes)
        {
            m_nDailyPaymentRemainTimes = 0;
        }
        if (!bRoom && unGoldMoney != unMoney)
        {
            ChangeMoney((int)unGoldMoney - (int)unMoney);
        }

        CalculateDailyPaymentData(!bRoom);
        if (m_eDailyPaymentRefused == DailyPaymentStatus.Normal)
        {
            EventDispatcher.GameWorld.DispatchEvent("dailyPaymentReceiveBack", unReceiveGoldMoney);
        }
    }

    //-------------------------------------------------------------
    // 升级
    //-------------------------------------------------------------

    /// <summary>
    /// The own level and experience from stCurrentPlayerLevel.
    /// </summary>
    public void SyncLevelUp(stCurrentPlayerLevel st)
    {
        m_unLevel = st.usPlayerLevel;
        unBuYuExperience = st.unPlayerExp;
    }

    /// <summary>
    /// The rewards of roleUp.xml for reaching the player's level.
    /// </summary>
    public List<CItemUnitData> GetLevUpReward()
    {
        List<CItemUnitData> lstItem = new List<CItemUnitData>();
        foreach (CXMLRoleUpRewardUnitConfig reward in CConfig.XMLRoleUp.GetLevUpReward((int)m_unLevel))
        {
            CItemUnitData item = new CItemUnitData();
            item.nItemID = reward.nRewardID;
            item.nAmount = reward.nRewardNum;
            lstItem.Add(item);
        }
        return lstItem;
    }

    //-------------------------------------------------------------
    // VIP: 等级由累计充值额对照 vip.xml 的 sum 得出
    //-------------------------------------------------------------
    public int PlayerVipLevel
    {
        get
        {
            int nLevel = 0;
            foreach (CXMLVIPUnitConfig config in CConfig.XMLVIPConfig.GetAllVipData())
            {
                if (TotalInfullNum >= config.NeedMinMoney && config.VipLevel > nLevel)
                {
                    nLevel = config.VipLevel;
                }
            }
            return nLevel;
        }
    }

    public int MaxVipLevel
    {
        get
        {
            int nLevel = 0;
            foreach (CXMLVIPUnitConfig config in CConfig.XMLVIPConfig.GetAllVipData())
            {
                if (config.VipLevel > nLevel)
                {
                    nLevel = config.VipLevel;
                }
            }
            return nLevel;
        }
    }

    public List<CXMLVIPUnitConfig> AllVIpData
    {
        get { return CConfig.XMLVIPConfig.GetAllVipData(); }
    }

    public CXMLVIPUnitConfig GetVipData(int nVipLevel)
    {
        foreach (CXMLVIPUnitConfig config in CConfig.XMLVIPConfig.GetAllVipData())
        {
            if (config.VipLevel == nVipLevel)
            {
                return config;
            }
        }
        return null;
    }

    public CXMLVIPUnitConfig GetVipData(uint unVipLevel)
    {
        return GetVipData((int)unVipLevel);
    }

    public CXMLVIPUnitConfig GetCurrVipConfig()
    {
        return GetVipData(PlayerVipLevel);
    }

    /// <summary>
    /// Recharge still needed for the next VIP level; 0 at the top level.
    /// </summary>
    public int NeedRechargeMeony()
    {
        CXMLVIPUnitConfig config = GetVipData(PlayerVipLevel + 1);
        if (config == null)
        {
            return 0;
        }
        return Mathf.Max(0, config.NeedMinMoney - TotalInfullNum);
    }

    /// <summary>
    /// VIP lucky draws left today: the level's daily draws less those taken.
    /// </summary>
    public int GetVipLuckDrawTime()
    {
        CXMLVIPUnitConfig config = GetCurrVipConfig();
        if (config == null)
        {
            return 0;
        }
        return Mathf.Max(0, config.LuckDrawNum - m_nVipLotteryNum);
    }

    public bool IsFirstTimeRecharge
    {
        get { return TotalInfullNum == 0; }
    }

    public bool IsHaveMonthCard
    {
        get { return MonthCardRemainDays > 0; }
    }

    // 今天的VIP礼包还没领
    public bool IsDailyVipDraw()
    {
        return PlayerVipLevel > 0 && Vipdailygift == 0;
    }

    // 今天的月卡奖励还没领
    public bool IsDailyMouthCardDraw()
    {
        return MonthCardRemainDays > 0 && MonthCardCanGetReward == 0;
    }

    // 今天的转盘还没转
    public bool IsDailyLotteryDraw()
    {
        return !m_bDailyLotteryDraw;
    }

    // 连续登录奖励还没领 (ContinousLoginDays counts the run's days already taken, 0 on its first day)
    public bool HasContinuosLogin()
    {
        return !m_bContinousLoginReceived;
    }

    //-------------------------------------------------------------
    // 炮倍与房间
    //-------------------------------------------------------------

    /// <summary>
    /// The largest gun bet of batteryUp.xml not above nValue; 0 when none is.
    /// </summary>
    public int GetGunBetLimit(int nValue)
    {
        return CConfig.XMLBatteryUp.GetGunBetLimit(nValue);
    }

    public void GetGunBetRegion(int nCurrent, ref int nMin, ref int nMax)
    {
        CConfig.XMLBatteryUp.GetGunBetRegion(nCurrent, ref nMin, ref nMax);
    }

    /// <summary>
    /// The gun bet the room asks for when the player's is below it, else 0.
    /// </summary>
    public int GetLockBattery(int nRoomType)
    {
        CXMLRoomUnitConfig room = CConfig.XMLRoom.GetRoomByType(nRoomType);
        if (room != null && unGunBetValue < room.nEnterBatteryMin)
        {
            return room.nEnterBatteryMin;
        }
        return 0;
    }

    /// <summary>
    /// The coins the player lacks to enter the room, else 0.
    /// </summary>
    public int GetEnterNeedMoney(int nRoomType)
    {
        CXMLRoomUnitConfig room = CConfig.XMLRoom.GetRoomByType(nRoomType);
        if (room != null && unMoney < room.nGoldMin)
        {
            return (int)(room.nGoldMin - unMoney);
        }
        return 0;
    }

    public bool CheckCanEnterRoom(int nRoomType)
    {
        return GetLockBattery(nRoomType) == 0 && GetEnterNeedMoney(nRoomType) == 0;
    }

    /// <summary>
    /// The bag holds the materials to forge the next gun bet, as UIForgePanel checks them.
    /// </summary>
    public bool CheckCanForge()
    {
        if ((long)unGunBetValue < CConfig.XMLForge.nInitMultiple || (long)unGunBetValue > CConfig.XMLForge.nMaxMultiple)
        {
            return false;
        }

        CXMLForgeUnitConfig unitConfig = CConfig.XMLForge.GetNextBatteryMultipleUnitConfig((int)unGunBetValue);
        return unitConfig != null
            && CData.item.GetBagItemNum(unitConfig.nMatItemID1) >= unitConfig.nMatItemNum1
            && CData.item.GetBagItemNum(unitConfig.nMatItemID2) >= unitConfig.nMatItemNum2
            && CData.item.GetBagItemNum(unitConfig.nMatItemID3) >= unitConfig.nMatItemNum3
            && CData.item.GetBagItemNum(unitConfig.nMatItemID4) >= unitConfig.nMatItemNum4;
    }

    public void QueryForgeGunInfo()
    {
        CMsgForgeGunInfo msg = new CMsgForgeGunInfo();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void ForgeGun(int nNextGunBet, int[] arrNeedMaterial, int nNeedEssence)
    {
        CMsgForgeGun msg = new CMsgForgeGun();
        msg.Create(nNextGunBet, arrNeedMaterial, nNeedEssence);
        NetworkMgr.singleton.SendMsg(msg);
    }

    //-------------------------------------------------------------
    // 聊天
    //-------------------------------------------------------------
    public void PlayerChat(byte ucPos, string strContent)
    {
        CMsgPlayerChat msg = new CMsgPlayerChat();
        msg.Create(ucPos, strContent);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void PlayerChatFace(byte ucPos, int nFaceID)
    {
        CMsgPlayerChatFace msg = new CMsgPlayerChatFace();
        msg.Create(ucPos, nFaceID);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void BeginCDTimeChatContent()
    {
        CDTimechatContent.Startup(CConfig.XMLChat.nCDTimeContent);
    }

    public void BeginCDTimeChatEmoticon()
    {
        CDTimechatEmoticon.Startup(CConfig.XMLChat.nCDTimeExpression);
    }

    public List<CChatUnitData> GetLstChatInfo()
    {
        return m_lstChatInfo;
    }

    //------------------------------------------------------------- fight room

    /// <summary>
    /// A seat's chat line or emoticon: kept for the chat panel's history, then told to the seat's
    /// bubble and the open chat panel.
    /// </summary>
    public void SyncPlayerChat(stPlayerChat st)
    {
        CChatUnitData data = new CChatUnitData();
        data.ucPos = st.nPos;
        data.strContent = st.strContent;
        m_lstChatInfo.Add(data);
        EventDispatcher.GameWorld.DispatchEvent("eventPlayerChat", st.nPos, st.strContent);
    }

    public void SyncPlayerChatFace(stPlayerChatFace st)
    {
        CChatUnitData data = new CChatUnitData();
        data.ucPos = st.nPos;
        data.bContent = false;
        data.nEmoticonID = st.nFaceID;
        m_lstChatInfo.Add(data);
        EventDispatcher.GameWorld.DispatchEvent("eventPlayerChatFace", st.nPos, st.nFaceID);
    }

    //------------------------------------------------------------- shop, bag, recharge, forge

    //------------------------------------------------------------- tasks, mail, rank, exchange, message board

    //------------------------------------------------------------- sign-in, daily rewards, VIP, settings, guide
    // stActivationCode.unResult 1..3; any other refusal reads as activation_code_none.
    static readonly string[] s_arrActivationCodeError = { "activation_code_not_exist", "activation_code_already_use", "activation_code_expired" };

    /// <summary>
    /// The day's continuous-login reward was granted; ContinuosLoginRewardPanel adds it and moves
    /// its day on.
    /// </summary>
    public void SyncContinueLoginReward(stContinueLoginReward st)
    {
        if (st.ucResult != 0)
        {
            return;
        }
        m_bContinousLoginReceived = true;
        EventDispatcher.GameWorld.DispatchEvent("continuosLoginReward_get");
    }

    /// <summary>
    /// The wheel's slot (daliylanddraw.xml id) and amount the server drew; the panel spins to it,
    /// and the award panel's Get adds the prize.
    /// </summary>
    public void SyncDailyLottery(stDailyLottery st)
    {
        if (st.unResult != 0)
        {
            return;
        }
        m_bDailyLotteryDraw = true;
        EventDispatcher.GameWorld.DispatchEvent("event_everyday_luckdraw", st);
    }

    /// <summary>
    /// A VIP draw: its cost in coins is paid and one of the day's draws used; the award panel's
    /// Get adds the slot's (vipluckdraw.xml id) prize.
    /// </summary>
    public void SyncVipLottery(stVipLottery st)
    {
        if (st.unResult != 0)
        {
            return;
        }
        ChangeMoney(-(int)st.unSpendMoney);
        m_nVipLotteryNum++;
        EventDispatcher.GameWorld.DispatchEvent("event_vipluckdraw", st);
    }

    public void SyncActivationCode(stActivationCode st)
    {
        if (st.unResult != 0)
        {
            int nError = (int)st.unResult - 1;
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey(nError < s_arrActivationCodeError.Length ? s_arrActivationCodeError[nError] : "activation_code_none");
            return;
        }
        CData.item.UpdateActionCodeItemData(st);
    }

    /// <summary>
    /// A refused name leaves the rename panel open and says the name is taken.
    /// </summary>
    public void SyncChangeName(stChangeName st)
    {
        if (st.ucResult != 0)
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strSetNameExisted");
            return;
        }
        m_strUserName = st.strPlayerName;
        nSex = (uint)st.ucSex;
        EventDispatcher.GameWorld.DispatchEvent("eventChangeName");
    }

    //------------------------------------------------------------- matches
}
