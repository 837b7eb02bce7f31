/*
 * Static entry points that open, delay-open and hide UI panels by passing CUIIDDefine ids to
 * CUIManager.singleton. The load call carries only the id, so panels that need input receive it
 * through static fields set here, either on the panel class (TipPanel, FightTipPanel,
 * CommonConfirmPanel) or on CGlobalData. Each of these fields is a single shared slot, so a later
 * call overwrites what an earlier one stored. ShowPanelWithIntervalByID and
 * DelayShowPanelWithIntervalByID share one timestamp through CheckTimeOpenPanel, which limits the
 * two of them together to one open per second.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI管理器
/// 管理UI界面的打开  关闭，以及整体流程的管理
/// </summary>
public class CUIPanelContral {

    //需要记录的时间
    private const float OPEN_PANEL_TIME_INTERVAL = 1f;

    /// <summary>
    /// Game time, read from Time.time, of the last open that passed CheckTimeOpenPanel; because it
    /// starts at 0, calls made in the first second of play are rejected as well.
    /// </summary>
    private static float fTimeLastOpenPanel = 0f;

    /// <summary>
    /// Returns false while no more than OPEN_PANEL_TIME_INTERVAL seconds have passed since the last
    /// accepted open, and updates the timestamp only on success. Example: with the last accept at
    /// 10.0, a call at 10.8 gives 0.8 &lt;= 1 and fails without moving the mark; a call at 11.5
    /// gives 1.5 and succeeds, recording 11.5. A gap of exactly 1.0 also fails.
    /// </summary>
    public static bool CheckTimeOpenPanel()
    {
        if ((Time.time - fTimeLastOpenPanel) <= OPEN_PANEL_TIME_INTERVAL)
        {
            return false;
        }
        fTimeLastOpenPanel = Time.time;
        return true;
    }
    // 通过ID 显示 UI界面
    public static int ShowPanelByID(int nPanelID)
    {
        if (nPanelID == CUIIDDefine.UI_NONE_ID)
        {
            return CUIIDDefine.UI_NONE_ID;
        }

        // 打开界面	
        CUIManager.singleton.LoadUIPanelToScene(nPanelID);
        // Returns the requested id once the load has been requested; the value does not report
        // whether CUIManager actually opened the panel.
        return nPanelID;
    }

    /// <summary>
    /// Same as ShowPanelByID, but goes through CUIManager.DelayLoadUIPanelToScene.
    /// </summary>
    public static int DelayShowPanelByID(int nPanelID)
    {
        if (nPanelID == CUIIDDefine.UI_NONE_ID)
        {
            return CUIIDDefine.UI_NONE_ID;
        }

        // 打开界面	
        CUIManager.singleton.DelayLoadUIPanelToScene(nPanelID);
        return nPanelID;
    }

    /// <summary>
    /// 打开界面 需要带有间隔的
    /// </summary>
    /// <param name="nPanelID"></param>
    /// <returns></returns>
    public static int ShowPanelWithIntervalByID(int nPanelID)
    {
        if (nPanelID == CUIIDDefine.UI_NONE_ID)
        {
            return CUIIDDefine.UI_NONE_ID;
        }

        // The UI_NONE_ID test comes first, so an empty request does not use up the one-second
        // window; a throttled call also returns UI_NONE_ID, so callers cannot tell the two cases
        // apart.
        if (!CheckTimeOpenPanel())
        {
            return CUIIDDefine.UI_NONE_ID;
        }

        // 打开界面	
        CUIManager.singleton.LoadUIPanelToScene(nPanelID);
        return nPanelID;
    }

    public static int DelayShowPanelWithIntervalByID(int nPanelID)
    {
        if (nPanelID == CUIIDDefine.UI_NONE_ID)
        {
            return CUIIDDefine.UI_NONE_ID;
        }

        if (!CheckTimeOpenPanel())
        {
            return CUIIDDefine.UI_NONE_ID;
        }

        // 打开界面	
        CUIManager.singleton.DelayLoadUIPanelToScene(nPanelID);
        return nPanelID;
    }

    public static void ShowTipByKey(string strKey, params object[] objs)
    {
        // strKey is resolved together with objs by CConfig.CString.FormatStr before it is
        // displayed.
        string tipStr = CConfig.CString.FormatStr(strKey, objs);

        ShowTip(tipStr);
    }

    public static void ShowTip(string strTip)
    {
        // The text travels through a static field on the panel class: the fight scene uses
        // FightTipPanel and its 2001 id, and any other scene uses TipPanel and 1007.
        if (Singleton<CSceneManager>.singleton.IsInFightScene())
        {
            //使用插入字插入
            FightTipPanel.s_strTipPanelTip = strTip;

            CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FIGHT_TIP_PANEL_ID);
        }
        else
        {
            //使用插入字插入
            TipPanel.s_strTipPanelTip = strTip;

            CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_COMMON_TIP_PANEL_ID);
        }
    }

    public static void HideTip()
    {
        // Checks the scene again at hide time, so it clears and hides the tip panel that matches
        // the scene current at this call.
        if (Singleton<CSceneManager>.singleton.IsInFightScene())
        {
            //清空显示字符串
            FightTipPanel.s_strTipPanelTip = string.Empty;

            CUIManager.singleton.HideUIByID(CUIIDDefine.UI_FIGHT_TIP_PANEL_ID);
        }
        else
        {
            //清空显示字符串
            TipPanel.s_strTipPanelTip = string.Empty;

            CUIManager.singleton.HideUIByID(CUIIDDefine.UI_COMMON_TIP_PANEL_ID);
        }
    }

    // 显示背包界面
    public static void ShowBag()
    {
        // Like the other single-line helpers below, this loads a fixed id with no UI_NONE_ID check
        // and no interval throttle.
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_BAG_PANEL_ID);
    }
    // 显示竞技中心界面
    public static void ShowAthleticsCenterPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_ATHLETICSCENTER_PANEL_ID);
    }
    // 显示免费抽奖界面
    public static void ShowFreeLuckDrawPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FREELUCKDRAW_PANEL_ID);
    }

    // 显示枪械解锁界面
    public static void ShowGunUnlockPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_GUN_UNLOCK_PANEL_ID);
    }

    //显示锻造界面
    public static void ShowForgePanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FORGE_PANEL_ID);
    }

    //显示3v3界面
    public static void ShowGrandPrixPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_GRANK_PRIX_PANEL_ID);
    }
    //显示大乱斗界面
    public static void ShowAllPeoplePanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_ALL_PEOPLE_PANEL_ID);
    }

    // 显示竞技场界面
    public static void ShowQuickGamePanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_QUECK_GAME_PANEL_ID);
    }

    //显示多天连续登陆奖励界面
    public static void ShowSignInPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_SIGNIN_PANEL_ID);
    }
    public static void ShowCommonConfirmPanelWithOkByKey(string strKey, params object[] objs)
    {
        string tipStr = CConfig.CString.FormatStr(strKey, objs);

        ShowCommonConfirmPanelWithOk(tipStr);
    }

    public static void ShowCommonConfirmPanelWithOk(string strTitle)
    {
        // Dialog type 1 with no handlers, closing on timeout and allowing close, through
        // ShowCommonConfirmPanel's defaults.
        ShowCommonConfirmPanel(1, strTitle);
    }

    public static void ShowCommonConfirmPanelOKWithoutTimeOut(string strTitle)
    {
        // Same as ShowCommonConfirmPanelWithOk, except that bTimeOutClose is false.
        ShowCommonConfirmPanel(1, strTitle, null, null, null, false);
    }

    public static void ShowCommonConfirmPanel(int nDialogType, string strTitle, VoidDelegateEventHandler eventHandlerOk = null, VoidDelegateEventHandler eventHandlerCancel = null, VoidDelegateEventHandler eventHandlerBtnClose = null, bool bTimeOutClose = true, bool bAllowClose=true)
    {
        // All seven CommonConfirmPanel statics are written on every call, so handlers left null
        // clear any that a previous dialog set.
        CommonConfirmPanel.s_nConfirmDialogType = nDialogType;
        CommonConfirmPanel.s_strDialogTitle = strTitle;
        CommonConfirmPanel.s_eventHandlerDialogOk = eventHandlerOk;
        CommonConfirmPanel.s_eventHandlerDialogCancel = eventHandlerCancel;
        CommonConfirmPanel.s_eventHandlerBtnClose = eventHandlerBtnClose;
        CommonConfirmPanel.s_bTimeOutClose = bTimeOutClose;
		CommonConfirmPanel.s_bAllowClose = bAllowClose;
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID);
    }

    /// <summary>
    /// The checks run in this order: an already visible recharge panel, then the recharge function
    /// switch, then the choice of panel. Only UI_RECHARGE_PANEL_ID is tested for visibility, not
    /// the first-time panel.
    /// </summary>
    public static void ShowUIRechargePanel(int nRechargType,bool IsFirstTimeRecharge = false, bool allowMultipleInstance =false)
    {
        // 如果已经打开了充值界面 并且不是多重允许界面 则不打开
        if (!allowMultipleInstance && CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_RECHARGE_PANEL_ID))
        {
            return;
        }

        //检查是否开启了购买功能
        if (!CConfig.Config.IsFunOpen(CConfigConfig.FUN_TYPE_RECHARGE))
        {
            // When recharge is switched off, the player gets an OK dialog instead, and
            // CGlobalData.n_RechargeType is left unchanged.
            string tipStr = CConfig.CString.FormatStr("str_Function_No_Open");
            ShowCommonConfirmPanelWithOk(tipStr);

            return;
        }

        // Set on both remaining paths, before either panel is loaded.
        CGlobalData.n_RechargeType = nRechargType;
        //已经充值过就不再检查
        if (IsFirstTimeRecharge)
        {
             CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_RECHARGE_PANEL_ID);
        }
        else if (CData.playerInfo.IsFirstTimeRecharge && CConfig.Config.IsFunOpen(CConfigConfig.FUN_TYPE_FIRST_CHARGE))
        {
            // Reached only when the caller passed IsFirstTimeRecharge false, the player's own
            // IsFirstTimeRecharge flag is set and the first-charge function is open. For example,
            // false, true and open gives the first-time panel, while false, true and closed falls
            // through to RechargePanel.
            ShowFirstTimeRechargePanel();
        }
        else
        {
            CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_RECHARGE_PANEL_ID);
        }
    }

    public static void ShowFirstTimeRechargePanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FIRSTTIMERESHARGR_PANEL_ID);
    }

    public static void ShowVIPPane(int nShowVipLev = 0)
    {
        // The default 0 is stored as well, replacing any level left by an earlier call.
        CGlobalData.nVIPpanelShowVIPLev = nShowVipLev;
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_VIP_PANEL_ID);
    }
    public static void ShowLevelUpPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_LEVEL_UP_PANEL_ID);
    }
    public static void ShowShopPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_SHOP_PANEL_ID);
    }
    public static void ShowMonthCardPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_MONTHCARD_PANEL_ID);
    }
    public static void ShowExchangePanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_EXCHANGE_PANEL_ID);
    }
    public static void ShowChargePanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_CHARGE_ID);
    }
    public static void ShowConversionPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_CONVERSION_PANEL_ID);
    }

    public static void ShowConversionRecordPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_CONVERSIONRECORD_PANEL_ID);
    }
    public static void ShowVIPLuckDrawPanel() 
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_VIPLUCKDRAW_PANEL_ID);
    }
    public static void ShowTaskPanel() 
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_TASK_PANEL_ID);
    }
    public static void ShowUiRankPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_RANK_PANEL_ID);
    }
    public static void ShowMailboxPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_MAILBOX_PANEL_ID);
    }
    public static void ShowFishPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FISH_PANEL_ID);
    }

    public static void ShowCommonAwardPanel(List<CItemUnitData> awardList, VoidDelegateEventHandler eventBtnGet = null, bool bShowVIPWord = false)
    {
        // The award list, get-button callback and VIP flag go to CGlobalData; they are assigned
        // after the load request, and each call replaces the previous values.
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_COMMON_AWARD_PANEL_ID);
        CGlobalData.lstCommonAward = awardList;
        CGlobalData.s_eventHandlerBtnGet = eventBtnGet;
        CGlobalData.bShowVIPDoubleAward = bShowVIPWord;
    }
    public static void ShowSystemSet()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_SYSTEM_SET_PANEL_ID);
    }
    public static void ShowChangeGunPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_CHANGE_GUN_PANEL_ID);
    }

    //显示规则界面
    public static void ShowGameRulePanel( CommonDefine.RULE_TYPE ruleType)
    {
        // Stored in CGlobalData.ruleType before the load request; a later call replaces it.
        CGlobalData.ruleType = ruleType;
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_GAMERULE_PANEL_ID);
    }
    //显示起名字界面
    public static void ShowSetNamePanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_SET_NAME_PANEL_ID);
    }

    //显示3v3结算界面
    public static void ShowGrandPrixResult()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FIGHT_RESULT_DAJIANG_MATCH_PANEL_ID);
    }

    //显示大混斗结算界面
    public static void ShowAllPeopleResult()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FIGHT_RESULT_ALLPEOPLE_MATCH_PANEL_ID);
    }

    //显示积分赛结算界面
    public static void ShowQuckGameResult()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FIGHT_RESULT_QUICKGAME_MATCH_PANEL_ID);
    }
    public static void ShowCommonBuyPanel(int nPrice, string strContent, VoidDelegateEventHandler eventHandler)
    {
        // Price, text and purchase callback are kept in CGlobalData before the load, replacing
        // those of any earlier purchase prompt.
        CGlobalData.nCommonBuyItemPrice = nPrice;
        CGlobalData.strCommonBuyContent = strContent;
        CGlobalData.eventHandlerCommonBuy = eventHandler;
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_COMMON_BUY_PANEL_ID);
    }

    public static void ShowChatPanel()
    {
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_CHAT_PANEL_ID);
    }

    public static void ShowDropInfoPanel()
    {
        // UI_DROPINFO_PANEL is this id's constant name as declared, without the _ID suffix.
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_DROPINFO_PANEL);
    }

    public static void ShowMessageBoardPanel()
    {
        // Opens MessageboardPanel, which CUIRegister registers with UI_PRELOAD.
        CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_MESSAGEBOARD_ID);
    }

}
