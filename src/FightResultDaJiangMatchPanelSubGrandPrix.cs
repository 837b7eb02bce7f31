/*
 * Fills the grand prix result view from CData.fight.matchEndData and the grand prix config. It
 * shows the raw catch score, three bonus percentages (gun bet, VIP and challenge), the boosted
 * round score, the week's best score, the rank and the challenge cost. UpdateUI is driven by the
 * parent panel; it grants any gem award first and then calls UpdateAward to show the item for the
 * player's rank band, or the no-award sprite. The mask requests rank info behind a loading panel.
 * The challenge button signs up again when the player's money covers the cost and opens recharge
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightResultDaJiangMatchPanelSubGrandPrix : MonoBehaviour
{
    private UILabel m_labelFishScore;                   // 捕获积分
    private UILabel m_labelGunBouns;                    // 炮倍加成
    private UILabel m_labelVipBouns;                    // vip加成
    private UILabel m_labelChallengeBouns;              // 挑战加成
    private UILabel m_labelMyScore;                     // 本轮赛事积分
    private UILabel m_labelHiScore;                     // 本周最高积分
    private UILabel m_labelRank;                        // 本周大奖赛排名

    private UILabel m_labelCost;                        // 挑战消耗钻石

    private UILabel m_labelAwardNum;                    // 奖励数量

    private UITexture m_textureAward;
    private UISprite m_spriteNoAward;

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
        Utils.AttachComponentByPath<UILabel>(ref m_labelFishScore, transform,"LabeFishScore",false,true);             // 捕获积分
        Utils.AttachComponentByPath<UILabel>(ref m_labelGunBouns, transform, "LabelGunBouns", false, true);           // 炮倍加成
        Utils.AttachComponentByPath<UILabel>(ref m_labelVipBouns, transform, "LabelVipBouns", false, true);           // vip加成
        Utils.AttachComponentByPath<UILabel>(ref m_labelChallengeBouns, transform, "LabelChallengeBouns", false, true); // 挑战加成
        Utils.AttachComponentByPath<UILabel>(ref m_labelMyScore, transform, "LabelMylScore", false, true);             // 本轮赛事积分
        Utils.AttachComponentByPath<UILabel>(ref m_labelHiScore, transform, "LabelHiScore", false, true);              // 本周最高积分
        Utils.AttachComponentByPath<UILabel>(ref m_labelRank, transform, "LabelRank", false, true);                    // 本周排名

        Utils.AttachComponentByPath<UITexture>(ref m_textureAward, transform, "TextureAward", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_labelAwardNum, transform, "TextureAward/LabelNum", false, true);
        Utils.AttachComponentByPath<UISprite>(ref m_spriteNoAward, transform, "SpriteNoAward", false, true);

        Utils.AttachComponentByPath<UILabel>(ref m_labelCost, transform, "LabelCost", false, true);

        Utils.UIOnClick(gameObject, "Mask", OnClickMask);
        Utils.UIOnClick(gameObject, "BtnChallenge", OnClickBtnChallenge);
    }

    public void UpdateUI()
    {
        if (CData.fight.matchEndData == null)
            return;

        if (CData.fight.matchEndData.usGemAwardNum > 0)
        {
            CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, 1, CData.fight.matchEndData.usGemAwardNum, true, POS_ZS_AWARD);
        }

        int intFishPonit = (int)CData.fight.matchEndData.unMatchPoint;
        // Each coefficient is in tenths of a percent and is truncated by integer division, so 205
        // shows as 20%.
        int intGunBouns = CData.fight.matchEndData.usGunBetAdditionCoeff / 10;
        int intVipBouns = CData.fight.matchEndData.usVipAdditionCoeff / 10;
        int intSignBouns = CData.fight.matchEndData.usSignupAdditionCoeff / 10;
        // The three bonuses multiply rather than add: 20%, 10% and 0% give about 1.2 * 1.1 * 1.0 =
        // 1.32, so 100 points show as about 132 after the truncating cast.
        float fBouns = (100 + intGunBouns) * 0.01f * (100 + intVipBouns) * 0.01f * (100 + intSignBouns) * 0.01f;
        // A multiplier of about 1 keeps the raw point value as it is.
        if(!Mathf.Approximately(fBouns, 1))
        {
            float fResult = (int)CData.fight.matchEndData.unMatchPoint * fBouns;
            intFishPonit = (int)fResult;        
        }

        m_labelFishScore.text = CData.fight.matchEndData.unMatchPoint.ToString();
        m_labelGunBouns.text = string.Format("{0}%", intGunBouns);
        m_labelVipBouns.text = string.Format("{0}%", intVipBouns);
        m_labelChallengeBouns.text = string.Format("{0}%", intSignBouns);
        m_labelMyScore.text = intFishPonit.ToString();
        // The best score this week comes straight from the end data, not from this round's boosted
        // value.
        m_labelHiScore.text = CData.fight.matchEndData.unCurWeekMatchPoint.ToString();
        m_labelRank.text = CData.fight.matchEndData.unCurRank.ToString();

        // The cost is the config's nRedStoneNum, the same value the challenge button compares
        // against the player's money.
        m_labelCost.text = CConfig.XMLGrandPrix.nRedStoneNum.ToString();

        UpdateAward();
    }

    private void UpdateAward()
    {
        List<CXMLGrandPrixUnitRankConfig> lstInfo = CConfig.XMLGrandPrix.GetAllRankItems();
        // Relies on UpdateUI's null check, so matchEndData must already be set before this runs.
        if (lstInfo == null)
            return;

        int nItemID = 0;
        int nItemNum = 0;

        for (int i = 0; i < lstInfo.Count; ++i)
        {
            CXMLGrandPrixUnitRankConfig xmlConfig = lstInfo[i];
            if (xmlConfig == null)
                continue;

            // Matches bands inclusively, and the first band in list order that contains the rank
            // wins: rank 2 with bands 1-1 and 2-5 takes the second band.
            if (xmlConfig.nRankUp <= CData.fight.matchEndData.unCurRank && CData.fight.matchEndData.unCurRank <= xmlConfig.nRankDown)
            {
                nItemID = xmlConfig.nRewardItemID;
                nItemNum = xmlConfig.nRewardItemNum;
                break;
            }
        }

        // Item ID 0 also covers a rank outside every band; the icon is hidden with alpha and the
        // no-award sprite is shown in its place.
        if (nItemID == 0)
        {
            m_textureAward.alpha = 0;
            m_spriteNoAward.alpha = 1;
        }
        else
        {
            m_textureAward.alpha = 1;
            m_spriteNoAward.alpha = 0;
            CResManager.singleton.LoadItemUIRes(m_textureAward, nItemID, string.Empty, false);// 加载道具
            m_labelAwardNum.text = nItemNum.ToString();
        }
    }

    private void OnClickMask(GameObject go)
    {
        // Requests the rank info and shows a loading panel; the parent panel pops itself on
        // event_query_big_reward_match_info_success.
        CData.fight.QueryMatchRankInfo(CData.fight.m_ucRoomTablePos);
        CUIManager.singleton.ShowPanelLoadingPanel();
    }

    private void OnClickBtnChallenge(GameObject go)
    {
        // Equal money is enough: with a cost of 10, a balance of 10 signs up while 9 opens the
        // recharge panel.
        if (CData.playerInfo.unMoney >= CConfig.XMLGrandPrix.nRedStoneNum)
        {
            CData.fight.SignBigRewardMatch(CData.fight.m_ucRoomTablePos);
        }
        else
        {
            CUIPanelContral.ShowUIRechargePanel(1);
        }
    }
}
