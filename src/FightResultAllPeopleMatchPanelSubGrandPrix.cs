/*
 * Fills the all-people match result view from CData.fight.allPeopleMatchEndData and the all-people
 * config. It shows the raw catch score, the sign-up bonus percentage, the boosted round score, the
 * rank, the cost and the daily first-round tips. UpdateUI is called by the parent panel and first
 * grants any gem award through CData.fight.AwardItem, so that grant runs again on every call.
 * UpdateAward then finds the rank band that contains the player's rank and shows either its item
 * icon and count or the no-award sprite. Clicking the mask requests rank info and shows a loading
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightResultAllPeopleMatchPanelSubGrandPrix : MonoBehaviour
{
    private UILabel m_labelFishScore;                   // 捕获积分
    private UILabel m_labelChallengeBouns;              // 报名奖励加成
    private UILabel m_labelMyScore;                     // 本轮赛事积分
    private UILabel m_labelRank;                        // 本轮排名

    private UILabel m_labelCost;                        // 报名消耗钻石

    private UILabel m_labelAwardNum;                    // 奖励数量
    private UILabel m_labelTip;                         // 提示语
    private UILabel m_labelFirstScoreTip;               // 单日首轮满分
    private UILabel m_labelFirstScoreAward;             // 单日首轮满分奖励

    private UITexture m_textureAward;
    private UISprite m_spriteNoAward;

    /// <summary>
    /// Passed to AwardItem as the position argument for the gem award.
    /// </summary>
    private Vector3 POS_ZS_AWARD = new Vector3(0.5f, 0.5f, 0);

    void Awake()
    {
        CreateUI();
    }

    void OnDestroy()
    {

    }

    private void CreateUI()
    {
        Utils.AttachComponentByPath<UILabel>(ref m_labelFishScore, transform,"LabeFishScore",false,true);               // 捕获积分
        Utils.AttachComponentByPath<UILabel>(ref m_labelChallengeBouns, transform, "LabelChallengeBouns", false, true); // 报名奖励加成
        Utils.AttachComponentByPath<UILabel>(ref m_labelMyScore, transform, "LabelMyScore", false, true);               // 本轮赛事积分
        Utils.AttachComponentByPath<UILabel>(ref m_labelRank, transform, "LabelRank", false, true);                     // 本轮排名

        Utils.AttachComponentByPath<UILabel>(ref m_labelAwardNum, transform, "TextureAward/LabelNum", false, true);        // 奖励数量

        Utils.AttachComponentByPath<UITexture>(ref m_textureAward, transform, "TextureAward", false, true);
        Utils.AttachComponentByPath<UISprite>(ref m_spriteNoAward, transform, "SpriteNoAward", false, true);

        Utils.AttachComponentByPath<UILabel>(ref m_labelCost, transform, "LabelCost", false, true);

        Utils.AttachComponentByPath<UILabel>(ref m_labelTip, transform, "LabelTip", false, true);

        Utils.AttachComponentByPath<UILabel>(ref m_labelFirstScoreTip, transform, "LabelFirstScoreTip", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_labelFirstScoreAward, transform, "LabeFirstScoreAward", false, true);

        Utils.UIOnClick(gameObject, "Mask", OnClickMask);
    }

    public void UpdateUI()
    {
        // Without end data nothing is drawn, and the labels keep whatever they last showed.
        if (CData.fight.allPeopleMatchEndData == null)
            return;

        // Gems are granted only when the end data carries a positive count.
        if (CData.fight.allPeopleMatchEndData.usGemAwardNum > 0)
        {
            CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, 1, CData.fight.allPeopleMatchEndData.usGemAwardNum, true, POS_ZS_AWARD);
        }

        int intFishPonit = (int)CData.fight.allPeopleMatchEndData.unMatchPoint;
        // The coefficient is kept in tenths of a percent, and integer division drops the
        // remainder: 155 becomes 15, shown as 15%.
        int intSignBouns = CData.fight.allPeopleMatchEndData.usSignupAdditionCoeff / 10;
        // The multiplier is (100 + percent) / 100: a 50% bonus gives 150 * 0.01f ≈ 1.5, so 200
        // points become about 300 after the truncating int cast.
        float fBouns = (100 + intSignBouns)* 0.01f;
        // With no bonus the multiplier is about 1, and the raw point value is kept without a float
        // round trip.
        if(!Mathf.Approximately(fBouns, 1))
        {
            float fResult = (int)CData.fight.allPeopleMatchEndData.unMatchPoint * fBouns;
            intFishPonit = (int)fResult;        
        }

        // The raw point value goes to the catch score label, while the boosted value goes to the
        // round score label.
        m_labelFishScore.text = CData.fight.allPeopleMatchEndData.unMatchPoint.ToString();
        m_labelChallengeBouns.text = string.Format("{0}%", intSignBouns);
        m_labelMyScore.text = intFishPonit.ToString();

        m_labelRank.text = CData.fight.allPeopleMatchEndData.unCurRank.ToString();

        m_labelCost.text = CConfig.XMLAllPeople.nRedStoneNum.ToString();
        m_labelFirstScoreTip.text = CConfig.CString.FormatStr("str_all_people_first_score_award", CConfig.XMLAllPeople.nDailyRewardScore);
        // The daily reward number is wrapped by GetBoldFontText before it is displayed.
        m_labelFirstScoreAward.text = Utils.GetBoldFontText(CConfig.XMLAllPeople.nDailyReward.ToString());

        m_labelTip.text = CConfig.CString.GetStr("str_all_people_result_tip");

        UpdateAward();
    }

    private void UpdateAward()
    {
        List<CXMLAllPeopleUnitRankConfig> lstInfo = CConfig.XMLAllPeople.GetAllRankItems();
        // Checks the end data again because the band search below reads the current rank from it.
        if (lstInfo == null || CData.fight.allPeopleMatchEndData == null)
            return;

        int nItemID = 0;
        int nItemNum = 0;

        for (int i = 0; i < lstInfo.Count; ++i)
        {
            CXMLAllPeopleUnitRankConfig xmlConfig = lstInfo[i];
            if (xmlConfig == null)
                continue;

            // The first band whose inclusive range nRankUp..nRankDown contains the current rank
            // wins: with bands 1-3 and 4-10, rank 5 takes the second band's item.
            if (xmlConfig.nRankUp <= CData.fight.allPeopleMatchEndData.unCurRank && CData.fight.allPeopleMatchEndData.unCurRank <= xmlConfig.nRankDown)
            {
                nItemID = xmlConfig.nRewardItemID;
                nItemNum = xmlConfig.nRewardItemNum;
                break;
            }
        }

        // Item ID 0 covers both a rank outside every band and a band whose item is 0; the icon is
        // hidden by alpha rather than deactivated, and the no-award sprite is shown in its place.
        if (nItemID == 0)
        {
            m_textureAward.alpha = 0;
            m_spriteNoAward.alpha = 1;
        }
        else
        {
            m_textureAward.alpha = 1;
            m_spriteNoAward.alpha = 0;
            // The count label is a child of the award texture, so it is updated only when the
            // texture is shown.
            CResManager.singleton.LoadItemUIRes(m_textureAward, nItemID, string.Empty, false);// 加载道具
            m_labelAwardNum.text = nItemNum.ToString();
        }
    }

    private void OnClickMask(GameObject go)
    {
        // Requests the all-people rank info and covers the wait with a loading panel; the parent
        // panel closes itself on event_query_all_people_match_info_success.
        CData.fight.QueryAllPeopleMatchRankInfo(CData.fight.m_ucRoomTablePos);
        CUIManager.singleton.ShowPanelLoadingPanel();
    }
}
