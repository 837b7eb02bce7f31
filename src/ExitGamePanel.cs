/*
 * An exit-confirmation dialog that waits for the global "LoadUIComplete" event carrying its own
 * panel id, then chooses the message, which buttons are visible and what confirm does from the
 * current scene and player state. Confirm either quits the application or ends the fight and
 * returns to the lobby. Each button runs its stored action, if one was set, and then destroys the
 * panel. A countdown started with the text refreshes a label every frame and closes the panel when
 * it ends, without running any action. "ShowUIToScreen" with the same id lifts the panel above the
 * loading panel during a loading scene.
 */
using UnityEngine;

public class ExitGamePanel : MonoBehaviour
{
    /// <summary>
    /// Countdown length handed to the timer in UpdateUI; the remaining value is rounded to a whole
    /// number only for display.
    /// </summary>
    private const int TotalTime = 10;

    UILabel m_content;
    UILabel m_countdown;

    ExButton m_btnClose;
    ExButton m_btnConfirm;
    ExButton m_btnConfirm1;
    ExButton m_btnCancel;

    /// <summary>
    /// Actions chosen by UpdateUI for each button; a null entry means that button only closes the
    /// panel.
    /// </summary>
    VoidDelegateEventHandler m_eventHandlerDialogOk;
    VoidDelegateEventHandler m_eventHandlerDialogCancel;
    VoidDelegateEventHandler m_eventHandlerDialogClose;
    CTimer m_timerCountdown = new CTimer();

    void Awake()
    {
        m_content = transform.FindChild("Texts/Content").GetComponent<UILabel>();
        m_countdown = transform.FindChild("Texts/Countdown").GetComponent<UILabel>();

        m_btnClose = transform.FindChild("Btns/btn_close").GetComponent<ExButton>();
        m_btnConfirm = transform.FindChild("Btns/btn_confirm").GetComponent<ExButton>();
        m_btnConfirm1 = transform.FindChild("Btns/btn_confirm1").GetComponent<ExButton>();
        m_btnCancel = transform.FindChild("Btns/btn_Cancel").GetComponent<ExButton>();

        // Both confirm buttons share one handler; UpdateUI shows only one of them, depending on
        // scene and player state.
        m_btnClose.onClick.Add(new EventDelegate(OnClickClose));
        m_btnConfirm.onClick.Add(new EventDelegate(OnClickConfirm));
        m_btnConfirm1.onClick.Add(new EventDelegate(OnClickConfirm));
        m_btnCancel.onClick.Add(new EventDelegate(OnClickCancel));

        // These are global events fired for every UI, so both handlers check the id first;
        // OnDestroy removes them so the dispatcher stops calling this destroyed panel.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIEvent);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIEvent);
    }

    object OnLoadUIComplete(object[] objs)
    {
        int id = EventDispatcher.GetParamValue<int>(0, objs);
        if (id != CUIIDDefine.UI_EXIT_GAME_PANEL_ID)
        {
            return null;
        }

        UpdateUI();

        return null;
    }

    object OnShowUIEvent(params object[] objs)
    {
        int id = EventDispatcher.GetParamValue<int>(0, objs);
        if (id != CUIIDDefine.UI_EXIT_GAME_PANEL_ID)
        {
            return null;
        }

        TopPanel();
        return null;
    }

    private void TopPanel()
    {
        // Only during a loading scene: e.g. a loading panel at depth 50 puts this panel at 150, so
        // it draws on top of the loading screen.
        if (Singleton<CSceneManager>.singleton.IsInLoadingScene())
        {
            GameObject root = CUIManager.singleton.GetLoadingPanel();
            if (root != null)
            {
                UIPanel panel1 = root.GetComponent<UIPanel>();
                UIPanel panel2 = gameObject.GetComponent<UIPanel>();
                if (panel1 != null && panel2 != null)
                {
                    panel2.depth = panel1.depth + 100;
                }
            }
        }
    }

    void Update()
    {
        // Expiry is checked first so the panel closes when time runs out; otherwise the label uses
        // the ceiling, so 9.2 remaining still shows 10.
        if (m_timerCountdown.TimeOver())
        {
            CloseUI();
        }
        else if (m_timerCountdown.IsActive())
        {
            m_countdown.text = CConfig.CString.FormatStr("count_down", Mathf.CeilToInt(m_timerCountdown.GetRemain()));
        }
    }

    void UpdateUI()
    {
        // Cleared on every load so actions from a previous showing never carry over into a branch
        // that leaves one unset.
        m_eventHandlerDialogOk = null;
        m_eventHandlerDialogCancel = null;
        m_eventHandlerDialogClose = null;
        string strContent = string.Empty;

        // In a fight, confirm always returns to the lobby; only the message differs, chosen by
        // gold count and daily payment status, and a missing fight role falls through to the third
        // message.
        if (Singleton<CSceneManager>.singleton.IsInFightScene())
        {
            m_btnConfirm.gameObject.SetActive(false);
            m_btnCancel.gameObject.SetActive(true);
            m_btnConfirm1.gameObject.SetActive(true);

            CFightRoleData fightRoleData = CData.fight.GetSelfFightRole();
            if (fightRoleData != null && fightRoleData.unGoldNum <= 0)
            {
                CPlayerInfoData.DailyPaymentData dailyPaymentData = CData.playerInfo.dailyPaymentData;
                if (dailyPaymentData.status == CPlayerInfoData.DailyPaymentStatus.NotTimes)
                {
                    strContent = CConfig.CString.GetStr("strExitGameFightTip1");
                    m_eventHandlerDialogOk = OnConfirmReturnLobby;
                }
                else
                {
                    strContent = CConfig.CString.GetStr("strExitGameFightTip2");
                    m_eventHandlerDialogOk = OnConfirmReturnLobby;
                }
            }
            else
            {
                strContent = CConfig.CString.GetStr("strExitGameFightTip3");
                m_eventHandlerDialogOk = OnConfirmReturnLobby;
            }
        }
        else if (Singleton<CSceneManager>.singleton.IsInMainScene())
        {
            bool bNewRole = CData.playerInfo.IsNewRole();
            // A returning role not logged into the room server sees only the single confirm
            // button, and closing the dialog also quits; a new role skips both of the first two
            // cases.
            if (!bNewRole && !CData.playerInfo.IsLoginedRoomServer())
            {
                m_btnConfirm.gameObject.SetActive(true);
                m_btnCancel.gameObject.SetActive(false);
                m_btnConfirm1.gameObject.SetActive(false);
                strContent = CConfig.CString.GetStr("strExitGameMainTip4");
                m_eventHandlerDialogOk = OnConfirmExitGame;
                m_eventHandlerDialogClose = OnConfirmExitGame;
            }
            else if (!bNewRole && CData.playerInfo.unMoney <= 0)
            {
                m_btnConfirm.gameObject.SetActive(false);
                m_btnCancel.gameObject.SetActive(true);
                m_btnConfirm1.gameObject.SetActive(true);

                if (CData.playerInfo.dailyPaymentData.status == CPlayerInfoData.DailyPaymentStatus.NotTimes)
                {
                    strContent = CConfig.CString.GetStr("strExitGameMainTip1");
                    m_eventHandlerDialogOk = OnConfirmExitGame;
                }
                else
                {
                    strContent = CConfig.CString.GetStr("strExitGameMainTip2");
                    m_eventHandlerDialogOk = OnConfirmExitGame;
                }
            }
            else
            {
                m_btnConfirm.gameObject.SetActive(false);
                m_btnCancel.gameObject.SetActive(true);
                m_btnConfirm1.gameObject.SetActive(true);
                strContent = CConfig.CString.GetStr("strExitGameMainTip3");
                m_eventHandlerDialogOk = OnConfirmExitGame;
            }
        }
        else
        {
            m_btnConfirm.gameObject.SetActive(false);
            m_btnCancel.gameObject.SetActive(true);
            m_btnConfirm1.gameObject.SetActive(true);
            strContent = CConfig.CString.GetStr("strExitGameCommonTip1");
            m_eventHandlerDialogOk = OnConfirmExitGame;
        }

        m_content.text = strContent;

        // The countdown restarts on every load; the first label uses rounding, e.g. a fresh 10
        // shows 10 before Update takes over.
        m_timerCountdown.Startup(TotalTime);
        m_countdown.text = CConfig.CString.FormatStr("count_down", Mathf.RoundToInt(m_timerCountdown.GetRemain()));
    }

    void OnConfirmExitGame()
    {
        CGameApp.singleton.Quit();
    }

    void OnConfirmReturnLobby()
    {
        Singleton<CSceneManager>.singleton.SwitchSceneByFightOver();
    }

    void OnConfirmQuickEnterRoom()
    {
        CData.playerInfo.QuickEnterRoom();
    }

    void OnClickCancel()
    {
        // The action runs before the panel is destroyed, so it still sees this dialog alive.
        if (m_eventHandlerDialogCancel != null)
        {
            m_eventHandlerDialogCancel();
        }
        CloseUI();
    }
    void OnClickClose()
    {
        if (m_eventHandlerDialogClose != null)
        {
            m_eventHandlerDialogClose();
        }
        CloseUI();
    }
    void OnClickConfirm()
    {
        if (m_eventHandlerDialogOk != null)
        {
            m_eventHandlerDialogOk();
        }
        CloseUI();
    }

    void CloseUI()
    {
        // Every way out, button or timeout, ends here.
        CUIManager.singleton.DestroyUI(gameObject, false);
    }
}
