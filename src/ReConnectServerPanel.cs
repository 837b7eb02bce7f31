/*
 * Runs automatic reconnection while this panel is on screen. On show, it loads the attempt limit,
 * timeout and retry delay from config and makes the first attempt at once; later attempts wait for
 * the delay timer. Each attempt stamps its start time, and Update counts the attempt as failed if
 * the timeout passes before a login-success event closes the panel. Once the limit is reached, or
 * outside the main and fight scenes, it closes and shows the disconnect confirmation.
 */
using UnityEngine;

public class ReConnectServerPanel : MonoBehaviour
{
    //重连服务器次数    
    int m_fTimeReConnectTimes = 0;
    //重连服务器启动时间
    float m_fTimeReConnectTime = 0f;

    //重连服务器最大次数
    int nReConnectServerTimes = 2;
    //重连服务器间隔时间
    float fReConnectServerTime = 30f;
    float fReConnectServerTimeInv = 6f;
    /// <summary>
    /// Delay timer for every retry after the first. It is started in ReConnectServer and polled in
    /// Update.
    /// </summary>
    CTimer m_timerReconnect = new CTimer();

    void Awake()
    {
        m_fTimeReConnectTimes = 0;
        m_fTimeReConnectTime = 0f;

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIEvent);
        EventDispatcher.GameWorld.Regist("loginLobbyServerSuccess", OnLoginServerSuccess);
        EventDispatcher.GameWorld.Regist("loginRoomServerSuccess", OnLoginServerSuccess);

        EventDispatcher.GameWorld.Regist("clientConnetFail", OnConnectServerFail);
        EventDispatcher.GameWorld.Regist("clientReConnetFail", OnReConnectServerFail);
    }
    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIEvent);
        EventDispatcher.GameWorld.UnRegist("loginLobbyServerSuccess", OnLoginServerSuccess);
        EventDispatcher.GameWorld.UnRegist("loginRoomServerSuccess", OnLoginServerSuccess);

        EventDispatcher.GameWorld.UnRegist("clientConnetFail", OnConnectServerFail);
        EventDispatcher.GameWorld.UnRegist("clientReConnetFail", OnReConnectServerFail);
    }
    object OnShowUIEvent(params object[] objs)
    {
        int msg = EventDispatcher.GetParamValue<int>(0, objs);

        if (msg == CUIIDDefine.UI_RECONNECTSERVER_PANEL_ID)
        {
            //连接登录服务器不连接此界面
            if (Singleton<CSceneManager>.singleton.IsInLoginScene())
            {
                CloseUI();
                return null;
            }
            // The defaults above are replaced from config every time the panel is shown.
            nReConnectServerTimes = CConfig.Config.GetRecconnectTimes();
            fReConnectServerTime = CConfig.Config.GetRecconnectTime();
            fReConnectServerTimeInv = CConfig.Config.GetRecconnectTimeInv();
            ReConnectServer();
        }

        return null;
    }

    //成功连接服务器
    object OnLoginServerSuccess(params object[] objs)
    {
        CloseUI();
        return null;
    }

    object OnConnectServerFail(params object[] objs)
    {
        ReConnectServerFail();
        return null;
    }

    object OnReConnectServerFail(params object[] objs)
    {
        // A reconnect failure reported by the client ends retrying at once, whatever the attempt
        // count.
        CloseUI();
        CData.playerInfo.ShowConfirmDisconnectServer();
        return null;
    }

    void Update()
    {
        //检查是否需要自动重连服务器
        if (!Mathf.Approximately(m_fTimeReConnectTime, 0f) &&
            RealTime.time - m_fTimeReConnectTime > fReConnectServerTime)
        {
            // Zero means no attempt is pending, so clearing it stops this check from firing again.
            // For example, an attempt at 100 with a 30-second timeout fails once RealTime passes
            // 130.
            m_fTimeReConnectTime = 0f;
            ReConnectServerFail();
        }

        //延时容错
        if (m_timerReconnect.TimeOver())
        {
            RealReconnectServer();
        }
    }

    void ReConnectServer()
    {
        // The count is 0 only before the first attempt, so only that attempt skips the delay.
        if (m_fTimeReConnectTimes <= 0)
        {
            RealReconnectServer();
        }
        else
        {
            m_timerReconnect.Startup(fReConnectServerTimeInv);
        }
    }
    void RealReconnectServer()
    {
        m_fTimeReConnectTimes++;
        m_fTimeReConnectTime = RealTime.time;
        if (Singleton<CSceneManager>.singleton.IsInMainScene())
        {
            CData.playerInfo.OnReLoginLobbyServer();
        }
        else if (Singleton<CSceneManager>.singleton.IsInFightScene())
        {
            CData.playerInfo.OnReLoginRoomServer();
        }
        else
        {
            CloseUI();
            CData.playerInfo.ShowConfirmDisconnectServer();
        }
    }
    void ReConnectServerFail()
    {
        //是否到达最大重连
        if (m_fTimeReConnectTimes >= nReConnectServerTimes)
        {
            // With a limit of 2, the first failure retries after the delay and the second gives
            // up.
            CloseUI();
            CData.playerInfo.ShowConfirmDisconnectServer();
        }
        else
        {
            ReConnectServer();
        }
    }
    void CloseUI()
    {
        CUIManager.singleton.DestroyUI(gameObject);
    }
}
