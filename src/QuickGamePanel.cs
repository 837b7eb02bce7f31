/*
 * Drives a quick-match signup popup offering four tier buttons for one match size, eight or forty.
 * Awake finds the widgets by hierarchy path, hooks the click handlers and subscribes to
 * "LoadUIComplete". When that event names this panel's UI id, the panel takes the match size from
 * CData.fight, selects the first tier and redraws. Every redraw uses GetRoomType to map the match
 * size and selected button index to a room type, then reads the room, fast-match room and match
 * configs to fill in the schedule, entry conditions and rewards, and greys out tiers that have no
 * match config. Signing up checks the ticket cost and then enters the room or shows a confirm
 * dialog, and entering or closing pops the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuickGamePanel : MonoBehaviour
{
    /// <summary>
    /// Button indices are 1-based to match the Btn1..Btn4 children, and UpdateBtnStatus compares
    /// list position i + 1 against the selected index.
    /// </summary>
    private const int BTN_INDEX_1 = 1;
    private const int BTN_INDEX_2 = 2;
    private const int BTN_INDEX_3 = 3;
    private const int BTN_INDEX_4 = 4;
    /// <summary>
    /// Fixes how many reward rows exist, so any rewards past the fourth in a match config are never
    /// shown.
    /// </summary>
    private const int MAX_AWARD_ITEM = 4;

    private ExButton m_btnClose;
    private UILabel m_txtGameType;
    private UILabel m_txtGameOpenTime;
    private UILabel m_txtJoinConditonRenShu;
    private UILabel m_txtJoinConditonBet;

    private ExButton m_btn1;
    private UISprite m_sprSelect1;
    private UISprite m_sprGray1;
    private ExButton m_btn2;
    private UISprite m_sprSelect2;
    private UISprite m_sprGray2;
    private ExButton m_btn3;
    private UISprite m_sprSelect3;
    private UISprite m_sprGray3;
    private ExButton m_btn4;
    private UISprite m_sprSelect4;
    private UISprite m_sprGray4;

    private ExButton m_btnRule;
    private ExButton m_btnSign;
    private UISprite m_sprDetailTitle;
    private UITexture m_textureTicket;

    /// <summary>
    /// These five arrays run in parallel: slot i holds the widgets found under Container{i+1} in
    /// Awake.
    /// </summary>
    GameObject[] m_goJoinAward = new GameObject[MAX_AWARD_ITEM];
    UILabel[] m_txtJoinAwardConditon = new UILabel[MAX_AWARD_ITEM];
    UILabel[] m_txtJoinAwardConditonNum = new UILabel[MAX_AWARD_ITEM];
    UISprite[] m_sprJoinAwardConditonCoin = new UISprite[MAX_AWARD_ITEM];
    UITexture[] m_imgJoinAwardConditonCoin = new UITexture[MAX_AWARD_ITEM];

    /// <summary>
    /// The order here matters, because entry i is the highlight for button i + 1 when
    /// UpdateBtnStatus runs.
    /// </summary>
    List<UISprite> lstSprSelect = new List<UISprite>();

    //组队类型
    private CXMLFastMatchConfig.QUICK_TYPE m_nQuickGameType = CXMLFastMatchConfig.QUICK_TYPE.QUICK_EIGHT;
    /// <summary>
    /// The selected tier, which GetRoomType turns into a room type; it is reset to the first tier
    /// every time the panel finishes loading.
    /// </summary>
    private int m_nBtnIndex = BTN_INDEX_1;

    void Awake()
    {
        // Tapping the background mark closes the panel through the same handler as the close
        // button.
        GameObject goMark = transform.FindChild("sprMark").gameObject;
        UIEventListener.Get(goMark).onClick = OnBtnCloseclick;

        m_btnClose = transform.FindChild("MainPanel/Close").GetComponent<ExButton>();
        UIEventListener.Get(m_btnClose.gameObject).onClick = OnBtnCloseclick;
        m_txtGameType = transform.FindChild("MainPanel/SprTitle/Label").GetComponent<UILabel>();

        m_btn1 = transform.FindChild("MainPanel/Left/Btn1").GetComponent<ExButton>();
        m_btn1.onClick.Add(new EventDelegate(OnBtnclick1));
        m_sprSelect1 = m_btn1.transform.FindChild("Select").GetComponent<UISprite>();
        // The grey overlay is shown by UpdateUI whenever this tier has no match config for the
        // current match size.
        Utils.AttachComponentByPath<UISprite>(ref m_sprGray1, m_btn1.transform, "Gray");

        m_btn2 = transform.FindChild("MainPanel/Left/Btn2").GetComponent<ExButton>();
        m_btn2.onClick.Add(new EventDelegate(OnBtnclick2));
        m_sprSelect2 = m_btn2.transform.FindChild("Select").GetComponent<UISprite>();
        Utils.AttachComponentByPath<UISprite>(ref m_sprGray2, m_btn2.transform, "Gray");

        m_btn3 = transform.FindChild("MainPanel/Left/Btn3").GetComponent<ExButton>();
        m_btn3.onClick.Add(new EventDelegate(OnBtnclick3));
        m_sprSelect3 = m_btn3.transform.FindChild("Select").GetComponent<UISprite>();
        Utils.AttachComponentByPath<UISprite>(ref m_sprGray3, m_btn3.transform, "Gray");

        m_btn4 = transform.FindChild("MainPanel/Left/Btn4").GetComponent<ExButton>();
        m_btn4.onClick.Add(new EventDelegate(OnBtnclick4));
        m_sprSelect4 = m_btn4.transform.FindChild("Select").GetComponent<UISprite>();
        Utils.AttachComponentByPath<UISprite>(ref m_sprGray4, m_btn4.transform, "Gray");

        lstSprSelect.Add(m_sprSelect1);
        lstSprSelect.Add(m_sprSelect2);
        lstSprSelect.Add(m_sprSelect3);
        lstSprSelect.Add(m_sprSelect4);

        m_btnRule = transform.FindChild("MainPanel/Right/BtnRule").GetComponent<ExButton>();
        m_btnRule.onClick.Add(new EventDelegate(OnBtnRuleclick));
        m_btnSign = transform.FindChild("MainPanel/Right/BtnSign").GetComponent<ExButton>();
        m_btnSign.onClick.Add(new EventDelegate(OnBtnSignclick));
        m_sprDetailTitle = transform.FindChild("MainPanel/Right/Detail/SprTitle").GetComponent<UISprite>();

        Utils.AttachComponentByPath<UILabel>(ref m_txtGameOpenTime, transform, "MainPanel/Right/Time/Time");
        Utils.AttachComponentByPath<UILabel>(ref m_txtJoinConditonRenShu, transform, "MainPanel/Right/Detail/JoinConditon/Conditon1/Num");
        Utils.AttachComponentByPath<UILabel>(ref m_txtJoinConditonBet, transform, "MainPanel/Right/Detail/JoinConditon/Conditon2/Num");
        Utils.AttachComponentByPath<UITexture>(ref m_textureTicket, transform, "MainPanel/Right/BtnSign/TextureTicket");

        for (int i = 0; i < MAX_AWARD_ITEM; i++)
        {
            // i runs from 0, and "{0:d}" formats i + 1, so the loop finds Container1 through
            // Container4; the child lookups below are made under the container found here.
            Utils.AttachGameObjectByPath(ref m_goJoinAward[i], transform, string.Format("MainPanel/Right/Detail/AwardConditon/Container{0:d}", i + 1));
            Utils.AttachComponentByPath<UILabel>(ref m_txtJoinAwardConditon[i], m_goJoinAward[i].transform, "Conditon");
            Utils.AttachComponentByPath<UILabel>(ref m_txtJoinAwardConditonNum[i], m_goJoinAward[i].transform, "Num");
            Utils.AttachComponentByPath<UISprite>(ref m_sprJoinAwardConditonCoin[i], m_goJoinAward[i].transform, "Coin");
            Utils.AttachComponentByPath<UITexture>(ref m_imgJoinAwardConditonCoin[i], m_goJoinAward[i].transform, "Icon");
        }
        // The event is dispatched for every UI, and OnDestroy removes this handler so a destroyed
        // panel is no longer called.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
    }

    object OnLoadUIComplete(params object[] objs)
    {
        // The first event parameter is the id of the UI that finished loading, and the check below
        // ignores any id that is not this panel's.
        int iID = EventDispatcher.GetParamValue<int>(0, objs);
        if (iID != CUIIDDefine.UI_QUECK_GAME_PANEL_ID)
            return null;

        // The match size is read only here, so it stays fixed until the panel is loaded again.
        m_nQuickGameType = CData.fight.m_nQuickGameType;
        m_nBtnIndex = BTN_INDEX_1;
        UpdateUI();
        return null;
    }


    void UpdateUI()
    {
        // The integer value of the match size enum is passed to the "personNum" string.
        m_txtGameType.text = CConfig.CString.FormatStr("personNum", (int)m_nQuickGameType);

        string strTime = string.Empty;
        // The schedule comes from the room config of the selected tier; with no config the label
        // is set to an empty string.
        CXMLRoomUnitConfig roomConfig = CConfig.XMLRoom.GetRoomByType((int)GetRoomType(m_nBtnIndex));
        if (roomConfig != null)
        {
            // Open and end times are paired by index, and the loop stops at the shorter list, so
            // an unpaired time is dropped.
            for (int i = 0; i < roomConfig.listOpenTime.Count && i < roomConfig.listEndTime.Count; i++)
            {
                // For example, "09:00:00" and "10:30:00" become "09:00-10:30" followed by four
                // spaces, which separate it from the next pair.
                strTime += string.Format("{0}-{1}    ", StrTime(roomConfig.listOpenTime[i]), StrTime(roomConfig.listEndTime[i]));
            }
        }
        m_txtGameOpenTime.text = strTime;
        
        UpdateInfo();

        // Each of the four tiers is checked for the current match size; SelectPage uses the same
        // lookup to refuse a tier that has no match config.
        CXMLFastMatchMatchUnitConfig matchConfig = CConfig.XMLFastMatch.GetMatch((int)m_nQuickGameType, (int)GetRoomType(BTN_INDEX_1));
        Utils.SetActiveSafety(m_sprGray1.gameObject, matchConfig == null);
        matchConfig = CConfig.XMLFastMatch.GetMatch((int)m_nQuickGameType, (int)GetRoomType(BTN_INDEX_2));
        Utils.SetActiveSafety(m_sprGray2.gameObject, matchConfig == null);
        matchConfig = CConfig.XMLFastMatch.GetMatch((int)m_nQuickGameType, (int)GetRoomType(BTN_INDEX_3));
        Utils.SetActiveSafety(m_sprGray3.gameObject, matchConfig == null);
        matchConfig = CConfig.XMLFastMatch.GetMatch((int)m_nQuickGameType, (int)GetRoomType(BTN_INDEX_4));
        Utils.SetActiveSafety(m_sprGray4.gameObject, matchConfig == null);
    }

    void UpdateInfo()
    {
        UpdateRigtData();
        UpdateBtnStatus();
    }

    /// <summary>
    /// For eight-player matches tier 1 maps to ROOM_FAST_BEGIN. An index outside 1-4 falls back to
    /// the tier 1 room of its size, and any other quick type gets ROOM_FAST_BEGIN.
    /// </summary>
    CommonDefine.ROOM_TYPE GetRoomType(int nBtnIndex)
    {
        if (m_nQuickGameType == CXMLFastMatchConfig.QUICK_TYPE.QUICK_EIGHT)
        {
            switch (nBtnIndex)
            {
                case BTN_INDEX_1: return CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN;
                case BTN_INDEX_2: return CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI;
                case BTN_INDEX_3: return CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI;
                case BTN_INDEX_4: return CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING;
                default: return CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN;
            }
        }
        else if (m_nQuickGameType == CXMLFastMatchConfig.QUICK_TYPE.QUICK_FORTY)
        {
            switch (nBtnIndex)
            {
                case BTN_INDEX_1: return CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI;
                case BTN_INDEX_2: return CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI;
                case BTN_INDEX_3: return CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI;
                case BTN_INDEX_4: return CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING;
                default: return CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI;
            }
        }
        return CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN;
    }

    /// <summary>
    /// Takes a GameObject so that it can be set as a UIEventListener onClick handler for both the
    /// mark and the close button.
    /// </summary>
    void OnBtnCloseclick(GameObject go)
    {
        CUIManager.singleton.PopUIPanel(this.gameObject);
    }

    void OnBtnRuleclick()
    {
        // Any type other than QUICK_EIGHT shows the forty-player rules.
        if(m_nQuickGameType == CXMLFastMatchConfig.QUICK_TYPE.QUICK_EIGHT)
            CUIPanelContral.ShowGameRulePanel(CommonDefine.RULE_TYPE.FAST_MATCH_8);
        else
            CUIPanelContral.ShowGameRulePanel(CommonDefine.RULE_TYPE.FAST_MATCH_40);
    }

    void OnBtnSignclick()
    {
        // Any of the three config lookups failing makes the click do nothing; the fast-match room
        // config is only checked for null here.
        CXMLFastMatchRoomUnitConfig roomConfig = CConfig.XMLFastMatch.GetRoom((int)m_nQuickGameType);
        if (roomConfig == null)
            return;

        CXMLFastMatchMatchUnitConfig matchConfig = CConfig.XMLFastMatch.GetMatch((int)m_nQuickGameType, (int)GetRoomType(m_nBtnIndex));
        if (matchConfig == null)
            return;

        CXMLRoomUnitConfig config = CConfig.XMLRoom.GetRoomByType((int)GetRoomType(m_nBtnIndex));
        if (config == null)
            return;

        // The ticket check runs only when the room has both a gold cost and a ticket item id. If
        // the item config is missing or the player has a ticket, control falls through and enters
        // directly.
        if (config.nCostGold > 0 && config.nCostTicket != 0)
        {
            CXMLItemUnitConfig itemConfig = CConfig.XMLItem.GetSingleItem(config.nCostTicket);
            if (itemConfig != null)
            {
                int num = CData.item.GetBagItemNum(config.nCostTicket);
                if (num <= 0)
                {
                    // Both branches show the same purchase text with the same gold cost. With
                    // enough gold, confirming enters the room; without it, confirming opens the
                    // recharge panel.
                    if (CData.playerInfo.unMoney >= config.nCostGold)
                    {
                        CUIPanelContral.ShowCommonConfirmPanel(0, CConfig.CString.FormatStr("buyGoodsTip", itemConfig.strOne, config.nCostGold),
                            OnConfirmEnterRoom, null, null, true, true);
                    }
                    else
                    {
                        CUIPanelContral.ShowCommonConfirmPanel(0, CConfig.CString.FormatStr("buyGoodsTip", itemConfig.strOne, config.nCostGold),
                            OnGoRechargePanel, null, null, true, true);
                    }
                    // Returns so that the room is entered only from the dialog's confirm callback.
                    return;
                }
            }
        }

        OnConfirmEnterRoom();
        return;
    }

    void OnGoRechargePanel()
    {
        CUIPanelContral.ShowUIRechargePanel(0, false, false);
    }

    void OnConfirmEnterRoom()
    {
        // The room type is worked out from the selection when the player confirms, not from when
        // the dialog was opened.
        CData.playerInfo.QueryLoginRoomServer(GetRoomType(m_nBtnIndex));
        CUIManager.singleton.PopUIPanel(this.gameObject);
    }

    void OnBtnclick1()
    {
        SelectPage(BTN_INDEX_1);
    }

    void OnBtnclick2()
    {
        SelectPage(BTN_INDEX_2);
    }

    void OnBtnclick3()
    {
        SelectPage(BTN_INDEX_3);
    }

    void OnBtnclick4()
    {
        SelectPage(BTN_INDEX_4);
    }

    /// <summary>
    /// A tier with no match config shows the "not open" message and keeps the previous selection
    /// and display.
    /// </summary>
    void SelectPage(int nBtnIndex)
    {
        CXMLFastMatchMatchUnitConfig matchConfig = CConfig.XMLFastMatch.GetMatch((int)m_nQuickGameType, (int)GetRoomType(nBtnIndex));
        if (matchConfig == null)
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("str_Function_No_Open");
            return;
        }
        // Stored before UpdateUI, which reads m_nBtnIndex to pick the configs shown.
        m_nBtnIndex = nBtnIndex;
        UpdateUI();
    }

    /// <summary>
    /// The highlight of the selected tier gets alpha 1 and every other highlight gets 0.
    /// </summary>
    void UpdateBtnStatus()
    {
        for (int i = 0; i < lstSprSelect.Count; i++)
        {
            lstSprSelect[i].alpha = (i + 1 == m_nBtnIndex)? 1: 0;
        }
    }

    /// <summary>
    /// If any of the three configs is missing, the method returns before changing anything, so the
    /// right side keeps what it showed before.
    /// </summary>
    void UpdateRigtData()
    {
        CXMLFastMatchRoomUnitConfig roomConfig = CConfig.XMLFastMatch.GetRoom((int)m_nQuickGameType);
        if (roomConfig == null)
            return;

        CXMLFastMatchMatchUnitConfig matchConfig = CConfig.XMLFastMatch.GetMatch((int)m_nQuickGameType, (int)GetRoomType(m_nBtnIndex));
        if (matchConfig == null)
            return;

        CXMLRoomUnitConfig config = CConfig.XMLRoom.GetRoomByType((int)GetRoomType(m_nBtnIndex));
        if (config == null)
            return;

        // The ticket texture is cleared first so that a tier with no ticket does not keep showing
        // the icon of the previous tier.
        m_textureTicket.mainTexture = null;
        if (config.nCostTicket != 0)
            CResManager.singleton.LoadItemUIRes(m_textureTicket, config.nCostTicket);

        // Each tier has its own title sprite, and an index outside 1-4 leaves the sprite name
        // empty.
        string strTitle = string.Empty;
        if (m_nBtnIndex == BTN_INDEX_1)
            strTitle = "cjc2";
        else if(m_nBtnIndex == BTN_INDEX_2)
            strTitle = "zjc2";
        else if (m_nBtnIndex == BTN_INDEX_3)
            strTitle = "gjc2";
        else if (m_nBtnIndex == BTN_INDEX_4)
            strTitle = "jyc2";
        m_sprDetailTitle.spriteName = strTitle;

        m_txtJoinConditonRenShu.text = CConfig.CString.FormatStr("personNum", (int)m_nQuickGameType);
        // The bet condition shows the room's nEnterBatteryMin through the "multipleNum" string.
        m_txtJoinConditonBet.text = CConfig.CString.FormatStr("multipleNum", config.nEnterBatteryMin);

        for (int i = 0; i < MAX_AWARD_ITEM; i++)
        {
            CXMLFastMatchMatchRewardUnitConfig matchRewardConfig = null;
            // Rows past the end of lstReward keep a null reward and are hidden in the else branch.
            if (i < matchConfig.lstReward.Count)
            {
                matchRewardConfig = matchConfig.lstReward[i];
            }
            if (matchRewardConfig != null)
            {
                Utils.SetActiveSafety(m_goJoinAward[i], true);
                // A reward for one rank shows that rank alone; a range passes nRankUp and then
                // nRankDown to "rankingReward4".
                if (matchRewardConfig.nRankDown == matchRewardConfig.nRankUp)
                {
                    m_txtJoinAwardConditon[i].text = CConfig.CString.FormatStr("rankingReward3", matchRewardConfig.nRankDown);
                }
                else
                {
                    m_txtJoinAwardConditon[i].text = CConfig.CString.FormatStr("rankingReward4", matchRewardConfig.nRankUp, matchRewardConfig.nRankDown);
                }

                string strAwardNum = Utils.NumberToString(matchRewardConfig.nItemNum, false, false);
                // When the formatted number ends in three zeros they are replaced by K, so text of
                // "5000" is shown as "x5K" and "1500" stays "x1500"; this happens only once, so
                // "1000000" becomes "x1000K".
                if (strAwardNum.Length >= 3 && strAwardNum.Substring(strAwardNum.Length - 3) == "000")
                {
                    strAwardNum = strAwardNum.Remove(strAwardNum.Length - 3);
                    strAwardNum += "K";
                    m_txtJoinAwardConditonNum[i].text = string.Format("x{0:s}", strAwardNum);
                }
                else
                {
                    // Formats the number again without the K shortening.
                    m_txtJoinAwardConditonNum[i].text = string.Format("x{0:s}", Utils.NumberToString(matchRewardConfig.nItemNum, false, false));
                }

                // Item ids 0 and 1 use the built-in sprites "jb" and "zs" with the texture hidden;
                // any other id hides the sprite and loads that item's icon into the texture.
                if (matchRewardConfig.nItemID == 0)
                {
                    Utils.SetActiveSafety<UISprite>(m_sprJoinAwardConditonCoin[i], true);
                    Utils.SetActiveSafety<UITexture>(m_imgJoinAwardConditonCoin[i], false);
                    m_sprJoinAwardConditonCoin[i].spriteName = "jb";
                }
                else if (matchRewardConfig.nItemID == 1)
                { 
                    Utils.SetActiveSafety<UISprite>(m_sprJoinAwardConditonCoin[i], true);
                    Utils.SetActiveSafety<UITexture>(m_imgJoinAwardConditonCoin[i], false);
                    m_sprJoinAwardConditonCoin[i].spriteName = "zs";
                }
                else
                {
                    Utils.SetActiveSafety<UISprite>(m_sprJoinAwardConditonCoin[i], false);
                    Utils.SetActiveSafety<UITexture>(m_imgJoinAwardConditonCoin[i], true);
                    CResManager.singleton.LoadItemUIRes(m_imgJoinAwardConditonCoin[i], matchRewardConfig.nItemID);
                }
            }
            else
            {
                Utils.SetActiveSafety(m_goJoinAward[i], false);
            }
        }
    }

    /// <summary>
    /// Cuts "h:m:s" text down to "h:m", so "20:30:00" gives "20:30"; null, or text that splits into
    /// anything other than three parts, such as "20:30", gives an empty string.
    /// </summary>
    string StrTime(string str)
    {
        if (str == null)
        {
            return string.Empty;
        }
        string[] arrTime = str.Split(':');
        if (arrTime != null && arrTime.Length == 3)
        {
            return arrTime[0] + ":" + arrTime[1];
        }
        return string.Empty;
    }
}
