/*
 * Shows the grand prix panel: the player's best score and rank, the champion, the first-place
 * reward, a horizontal row of rank reward cells, and a sign-up or challenge button. When this
 * panel's ID is shown, OnShowUIToScreen rebuilds everything through UpdateUI and UpdateRankItem.
 * The sign-up and challenge buttons both lead to SignBigRewardMatch. When
 * EVENT_SIGN_UP_BIG_REWARD_MATCH_SUCCESS reports this player's seat, the content is hidden, the
 * countdown object is shown and a 3.2 s timer starts; Update pops the panel once that timer is
 * over.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public class GrandPrixPanel : MonoBehaviour
{
    #region data

    /// <summary>
    /// Left offset of the first rank cell; cell i sits at i × cell width + this value.
    /// </summary>
    const int SCROLL_ITEM_POS_X = -180;
    /// <summary>
    /// Seconds the countdown stays up after a successful sign-up before Update closes the panel.
    /// </summary>
    const float DEFAULT_START_TIME = 3.2f;

    #endregion

    #region attribute

    GameObject m_goContainer;
    GameObject m_goStart;
    UILabel m_labelScoreAward;
    UILabel m_labelScoreAwardNum;
    UILabel m_labelScore;
    UILabel m_labelRank;
    UILabel m_labelTime;
    UILabel m_labelWeakName;
    UILabel m_labelWeakScore;
    UILabel m_labelChallengeCost;
    UILabel m_labelTitle;
    UICommonItem m_awardIcon;
    UISprite m_spriteChallenging;
    ExButton m_btnSign;
    ExButton m_btnChallenge;
    ExButton m_btnLeft;
    ExButton m_btnRight;
    GameObject m_goScroll;
    GameObject m_goCell;

    /// <summary>
    /// Cells cloned from m_goCell, kept so UpdateRankItem can destroy them before rebuilding.
    /// </summary>
    List<GameObject> m_lstGoScroll = new List<GameObject>();

    /// <summary>
    /// Started by OnEventSignUpSuccess, polled each frame in Update and cleared in UpdateUI.
    /// </summary>
    CTimer m_timerStart = new CTimer();

    #endregion

    #region interface

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref m_goContainer, this.transform, "Container");
        Utils.AttachGameObjectByPath(ref m_goStart, this.transform, "CountDown");
        Utils.SetActiveSafety(m_goStart, false);

        Utils.AttachComponentByPath<UILabel>(ref m_labelScoreAward, m_goContainer.transform, "LabelScoreAward");
        Utils.AttachComponentByPath<UILabel>(ref m_labelScoreAwardNum, m_goContainer.transform, "LabelScoreAwardNum");
        Utils.AttachComponentByPath<UILabel>(ref m_labelScore, m_goContainer.transform, "LabelScore");
        Utils.AttachComponentByPath<UILabel>(ref m_labelRank, m_goContainer.transform, "LabelRank");
        Utils.AttachComponentByPath<UILabel>(ref m_labelTime, m_goContainer.transform, "LabelTime");
        Utils.AttachComponentByPath<UILabel>(ref m_labelWeakName, m_goContainer.transform, "LabelWeakName");
        Utils.AttachComponentByPath<UILabel>(ref m_labelWeakScore, m_goContainer.transform, "LabelWeakScore");
        Utils.AttachComponentByPath<ExButton>(ref m_btnSign, m_goContainer.transform, "BtnSignUp");
        Utils.AttachComponentByPath<ExButton>(ref m_btnChallenge, m_goContainer.transform, "BtnChallenge");
        Utils.AttachComponentByPath<UILabel>(ref m_labelChallengeCost, m_goContainer.transform, "BtnChallenge/LabelChallengeCost");
        Utils.AttachComponentByPath<UISprite>(ref m_spriteChallenging, m_goContainer.transform, "SpriteChallenging");
        Utils.AttachComponentByPath<UICommonItem>(ref m_awardIcon, m_goContainer.transform, "AwardIcon");
        Utils.AttachComponentByPath<ExButton>(ref m_btnLeft, m_goContainer.transform, "BtnLeft");
        Utils.AttachComponentByPath<ExButton>(ref m_btnRight, m_goContainer.transform, "BtnRight");
        Utils.AttachComponentByPath<UILabel>(ref m_labelTitle, m_goContainer.transform, "LabelTitle");

        Utils.AttachGameObjectByPath(ref m_goScroll, m_goContainer.transform, "GrandPrix/Scroll View");
        // Template cell for the rank row; it is hidden below and cloned once per config entry.
        Utils.AttachGameObjectByPath(ref m_goCell, m_goContainer.transform, "GrandPrix/Scroll View/RankCell");
        
        Utils.UIOnClick(m_goContainer.gameObject, "BtnClose", OnBtnCloseClick);
        Utils.UIOnClick(m_goContainer.gameObject, "BtnSignUp", OnBtnSignUpClick);
        Utils.UIOnClick(m_goContainer.gameObject, "BtnChallenge", OnBtnChallengeClick);
        Utils.UIOnClick(m_goContainer.gameObject, "BtnHelp", OnClickBtnHelp);

        Utils.SetActiveSafety(m_goCell, false);
        // The left and right arrows are hidden here and bound to no handler.
        Utils.SetActiveSafety(m_btnLeft, false);
        Utils.SetActiveSafety(m_btnRight, false);

        EventDispatcher.GameWorld.Regist(EventDefine.STR_SHOW_UI_TO_SCREEN, this.OnShowUIToScreen);
        EventDispatcher.GameWorld.Regist(EventDefine.EVENT_SIGN_UP_BIG_REWARD_MATCH_SUCCESS, this.OnEventSignUpSuccess);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist(EventDefine.STR_SHOW_UI_TO_SCREEN, this.OnShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist(EventDefine.EVENT_SIGN_UP_BIG_REWARD_MATCH_SUCCESS, this.OnEventSignUpSuccess);
    }

    void Update()
    {
        // Checked every frame; closes the panel after the sign-up countdown.
        if (m_timerStart.TimeOver())
        {
            CUIManager.singleton.PopUIPanel(this.gameObject);
        }
    }

    #endregion

    #region click event

    void OnBtnCloseClick(GameObject go)
    {
        CUIManager.singleton.PopUIPanel(this.gameObject);
    }

    void OnBtnSignUpClick(GameObject go)
    {
        CData.fight.SignBigRewardMatch(CData.fight.m_ucRoomTablePos);
    }

    void OnBtnChallengeClick(GameObject go)
    {
        // Both player records are needed; if either is missing, the click does nothing.
        CFightMyUnitData myData = CData.fight.GetSelfFightMy();
        CFightRoleData roleData = CData.fight.GetSelfFightRole();

        if (myData == null || roleData == null)
        {
            return;
        }

        // With no sign-up yet, the first entry is sent with no cost check. Later entries are
        // limited by nRestartTimes when it is positive: with a limit of 3, counts 1 and 2 may
        // retry and count 3 gets the tip. A retry needs unSecondMoney of at least nRedStoneNum;
        // otherwise the gem recharge panel opens.
        if (myData.unMatchSignupCount > 0)
        {
            if (!(CConfig.XMLGrandPrix.nRestartTimes > 0 && (long)myData.unMatchSignupCount >= CConfig.XMLGrandPrix.nRestartTimes))           // nRestartTimes - 后台填写次数，客户端根据次数控制按钮状态
            {   // 是否重新挑战
                if ((long)roleData.unSecondMoney >= CConfig.XMLGrandPrix.nRedStoneNum)
                {
                    CData.fight.SignBigRewardMatch(CData.fight.m_ucRoomTablePos);
                }
                else
                {
                    CUIPanelContral.ShowUIRechargePanel(RECHARGE_TYPE.GEM);           // 弹出充值面板
                }
            }
            else
            {
                CUIPanelContral.ShowTipByKey("str_all_people_sign_up_time_error");
            }
        }
        else
        {                                                                       // 是否报名
            CData.fight.SignBigRewardMatch(CData.fight.m_ucRoomTablePos);
        }
    }

    void OnClickBtnHelp(GameObject go)
    {
        CUIPanelContral.ShowGameRulePanel(CommonDefine.RULE_TYPE.GRAND_PRIX);
    }
    #endregion

    #region show ui

    void UpdateUI()
    {
        Utils.SetActiveSafety(m_goContainer, true);
        Utils.SetActiveSafety(m_goStart, false);
        // Resets the countdown timer that Update polls.
        m_timerStart.Clear();
        
        CFightMyUnitData myData = CData.fight.GetSelfFightMy();
        if (myData == null)
        {
            return;
        }

        // Without rank info the container stays visible, but the labels and rank cells keep their
        // old content.
        if (CData.fight.matchRankInfoData == null)
        {
            return;
        }

        m_labelScore.text = Utils.GetBoldFontText(myData.unMaxMatchPoint.ToString());
        m_labelRank.text = Utils.GetBoldFontText(CData.fight.matchRankInfoData.nCurSelfRank.ToString());

        // The time label joins the configured open and end times with a dash, so an open time of
        // 10:00 and an end time of 22:00 give 10:00-22:00.
        m_labelTime.text = string.Format("[b]{0}-{1}[-]", CConfig.XMLGrandPrix.strOpenTime, CConfig.XMLGrandPrix.strEndTime);
        m_labelWeakName.text = CData.fight.matchRankInfoData.strPlayerNameChampion;
        m_labelWeakScore.text = Utils.GetBoldFontText(CData.fight.matchRankInfoData.unChampionPoint.ToString());
        
        m_labelScoreAward.text = CConfig.CString.FormatStr("str_grand_prix_first_score_award", CConfig.XMLGrandPrix.nFirstRewardIntergral);
        m_labelScoreAwardNum.text = CConfig.XMLGrandPrix.nFirstRewardNum.ToString();
        m_awardIcon.SetData(CConfig.XMLGrandPrix.nFirstRewardItemID, 0);

        System.DateTime dateTime = Utils.GetServerTimeWithDateTime();
        // The title uses today's month and day from server time, not the device clock.
        m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_title", dateTime.Month, dateTime.Day);

        // Shots left means a match is under way: both buttons hide and the challenging sprite
        // shows. Otherwise, an earlier sign-up shows the challenge button with its cost, and no
        // sign-up shows the sign-up button.
        if (myData.unMatchLeftShotNum > 0)
        {
            Utils.SetActiveSafety(m_btnChallenge, false);
            Utils.SetActiveSafety(m_btnSign, false);
            m_spriteChallenging.alpha = 1;
        }
        else
        {
            m_spriteChallenging.alpha = 0;

            if (myData.unMatchSignupCount > 0)
            {
                Utils.SetActiveSafety(m_btnChallenge, true);
                Utils.SetActiveSafety(m_btnSign, false);
                m_labelChallengeCost.text = CConfig.XMLGrandPrix.nRedStoneNum.ToString();
            }
            else
            {
                Utils.SetActiveSafety(m_btnChallenge, false);
                Utils.SetActiveSafety(m_btnSign, true);
            }
        }

        UpdateRankItem();
        
    }

    void UpdateRankItem()
    {
        // Old cells are destroyed first so repeated shows do not stack duplicates.
        foreach (GameObject go in m_lstGoScroll)
        {
            Destroy(go);
        }

        m_lstGoScroll.Clear();

        if (CData.fight.matchRankInfoData == null)
        {
            return;
        }


        // One cell is built per config rank entry, in list order.
        List<CXMLGrandPrixUnitRankConfig> lstRank = CConfig.XMLGrandPrix.GetAllRankItems();

        if (lstRank == null)
        {
            return;
        }

        for (int i = 0; i < lstRank.Count; i++)
        {
            CXMLGrandPrixUnitRankConfig rankConfig = lstRank[i];

            if (rankConfig == null)
            {
                continue;
            }

            GrandPrixPanelSubRankItemData data = new GrandPrixPanelSubRankItemData();
            data.config = rankConfig;

            // Only configs with nRankUp 1, 2 or 3 get a player name; the others leave it unset.
            switch (rankConfig.nRankUp)
            {
                case 1:
                    data.strPlayerName = CData.fight.matchRankInfoData.subPlayerInfoOne.strPlayerName;
                    break;
                case 2:
                    data.strPlayerName = CData.fight.matchRankInfoData.subPlayerInfoTwo.strPlayerName;
                    break;
                case 3:
                    data.strPlayerName = CData.fight.matchRankInfoData.subPlayerInfoThree.strPlayerName;
                    break;
            }

            // The score is taken by list index, not by nRankUp: the cell at index 2 gets
            // arrRankPoint[2], and an index past the array's end gets 0.
            if (i < CData.fight.matchRankInfoData.arrRankPoint.Length)
            {
                data.unScore = CData.fight.matchRankInfoData.arrRankPoint[i];
            }
            else
            {
                data.unScore = 0;
            }

            GameObject go = NGUITools.AddChild(m_goScroll, m_goCell);      
            if (go != null)
            {   
                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget != null)
                {
                    // With a cell width of 120, cells land at x = -180, -60, 60 and so on. A cell
                    // without a UIWidget stays where AddChild puts it.
                    go.transform.localPosition = new Vector3(i * widget.width + SCROLL_ITEM_POS_X, 0, 0);
                }

                GrandPrixPanelSubRankItem subItem = go.GetComponent<GrandPrixPanelSubRankItem>();
                if (subItem != null)
                {
                    // The template was deactivated in Awake and its clone copies that state, so
                    // the clone is activated before its data is set.
                    Utils.SetActiveSafety(subItem, true);
                    subItem.SetData(data);
                }

                m_lstGoScroll.Add(go);
            }
        }
    }
    #endregion

    #region event

    object OnShowUIToScreen(params object[] objs)
    {
        int name = EventDispatcher.GetParamValue<int>(0, objs);
        // Reacts only when the panel being shown is this one.
        if (name == CUIIDDefine.UI_GRANK_PRIX_PANEL_ID)
        {
            UpdateUI();
        }

        return null;
    }

    object OnEventSignUpSuccess(params object[] objs)
    {
        stMatchSignUp data = EventDispatcher.GetParamValue<stMatchSignUp>(0, objs);

        // Sign-ups for other seats are ignored; only this player's seat starts the countdown.
        if (data != null && data.ucPos == CData.fight.m_ucRoomTablePos)
        {
            Utils.SetActiveSafety(m_goContainer, false);
            Utils.SetActiveSafety(m_goStart, false);
            Utils.SetActiveSafety(m_goStart, true);

            m_timerStart.Startup(DEFAULT_START_TIME);
        }

        return null;
    }
    #endregion
}
