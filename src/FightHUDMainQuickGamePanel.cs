/*
 * Shows the waiting panel of a quick match: the tier icon, how many players have signed up against
 * the total, and up to four rank rewards laid out symmetrically around the centre. Awake binds the
 * widgets, measures the spacing of the award slots as they are placed in the prefab, and
 * subscribes to two dispatcher events. Both events lead into UpdateUI, which rereads CData.fight
 * and the fast-match config on every call. When the match status reaches QUICK_GAME_GO the panel
 * destroys itself, and the close button leaves through the fight-over scene switch.
 */
using System;
using UnityEngine;

public class FightHUDMainQuickGamePanel : MonoBehaviour
{
    /// <summary>
    /// Fixed number of award slots; the three arrays below are indexed 0..3 and bound to the
    /// children Award1..Award4.
    /// </summary>
    private const int MAX_AWARD_ITEM = 4;
    private UISprite m_sprType;
    private UILabel m_lblCurNum;
    private UILabel m_lblTotalNum;
    private GameObject[] m_goAward = new GameObject[MAX_AWARD_ITEM];
    private UICommonItem[] m_uiItemAward = new UICommonItem[MAX_AWARD_ITEM];
    private UILabel[] m_lblAwardName = new UILabel[MAX_AWARD_ITEM];
    /// <summary>
    /// Horizontal gap between neighbouring award slots in local units; it keeps 120 only when Awake
    /// finds no slot, otherwise Awake recomputes it from the prefab layout.
    /// </summary>
    private float m_fAwardInterval = 120;

    void Awake()
    {
        Utils.AttachComponentByPath<UISprite>(ref m_sprType, transform, "Type", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_lblCurNum, transform, "Num/CurValue", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_lblTotalNum, transform, "Num/TotalValue", false, true);

        // Counts the slots actually found and tracks their leftmost and rightmost x; the ±10000
        // starting values are sentinels that any real position replaces.
        float nItemCount = 0f;
        float fMinAwardX = 10000f;
        float fMaxAwardX = -10000f;

        for (int i = 0; i < MAX_AWARD_ITEM; ++i)
        {
            Utils.AttachGameObjectByPath(ref m_goAward[i], transform, string.Format("Award{0:d}", i + 1), false, true);
            Utils.AttachComponentByPath<UICommonItem>(ref m_uiItemAward[i], m_goAward[i].transform, "Item", false, true);
            Utils.AttachComponentByPath<UILabel>(ref m_lblAwardName[i], m_goAward[i].transform, "Name", false, true);

            if (m_goAward[i] != null)
            {
                nItemCount++;
                if (m_goAward[i].transform.localPosition.x < fMinAwardX)
                    fMinAwardX = m_goAward[i].transform.localPosition.x;

                if (m_goAward[i].transform.localPosition.x > fMaxAwardX)
                    fMaxAwardX = m_goAward[i].transform.localPosition.x;
            }      
        }

        if (nItemCount > 0)
        {
            // Divides the spread by the number of gaps: slots at x -180, -60, 60 and 180 give (180
            // - (-180)) / (4 - 1) = 120.
            m_fAwardInterval = (fMaxAwardX - fMinAwardX) / (nItemCount - 1);
        }

        Utils.UIOnClick(gameObject, "BtnClose", OnClickBtnClose, true);

        // OnDestroy removes exactly these two handlers, so the dispatcher stops calling into this
        // panel once it is gone.
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.Regist("strFightDataFastMatchStatus", OnFightDataSyncStatus);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("strFightDataFastMatchStatus", OnFightDataSyncStatus);
    }

    private object OnShowUIToScreen(params object[] objs)
    {
        // Every panel receives ShowUIToScreen; argument 0 is the screen ID, and only this panel's
        // ID triggers a refresh.
        int nScreen = EventDispatcher.GetParamValue<int>(0, objs);
        if (nScreen == CUIIDDefine.UI_FIGHT_HUD_QUICK_GAME_PANEL_ID)
        {
            UpdateUI();
        }

        return null;
    }

    private object OnFightDataSyncStatus(params object[] objs)
    {
        // Every fast-match status sync redraws the panel, which also lets it close itself once the
        // match starts.
        UpdateUI();
        return null;
    }

    private void UpdateUI()
    {
        CommonDefine.QUICK_GAME_STATUS status = CData.fight.GetFastMatchStaus();
        // When the match begins, the waiting panel is removed and nothing else is drawn.
        if (status == CommonDefine.QUICK_GAME_STATUS.QUICK_GAME_GO)
        {
            CUIManager.singleton.DestroyUI(gameObject, false);
            return;
        }

        m_lblCurNum.text = CData.fight.m_usQuickGameSignUpNum.ToString();
        // The total comes from the applyNum format string, filled with the quick game type as an
        // integer.
        m_lblTotalNum.text = CConfig.CString.FormatStr("applyNum", (int)CData.fight.m_nQuickGameType);

        // Room types fall into four tiers, with the 8 and 40 room variants sharing one sprite; an
        // unlisted room type keeps the previous sprite name.
        switch (CData.fight.GetRoomType())
        {
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN: // 入门场（初级场）
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
                {
                    m_sprType.spriteName = "cjc";
                }
                break;
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI: // 中级场
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
                {
                    m_sprType.spriteName = "zjc";
                }
                break;
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI: // 高级场
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
                {
                    m_sprType.spriteName = "gjc";
                }
                break;
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING: // 精英场
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING: 
                {
                    m_sprType.spriteName = "jjc";
                }
                break;
        }

        // 初始化图标信息
        for (int i = 0; i < MAX_AWARD_ITEM; ++i)
        {
            // Every slot is hidden first, so slots beyond the configured rewards, or slots whose
            // entry is null, stay hidden.
            Utils.SetActiveSafety(m_goAward[i], false);
        }

        // Reward list for this quick game type and room; without it, all slots stay hidden and
        // their positions are left unchanged.
        CXMLFastMatchMatchUnitConfig xmlInfo = CConfig.XMLFastMatch.GetMatch((int)CData.fight.m_nQuickGameType, (int)CData.fight.GetRoomType());
        if (xmlInfo == null)
            return;

        for (int i = 0; i < MAX_AWARD_ITEM; ++i)
        {
            if (i >= xmlInfo.lstReward.Count)
                break;

            CXMLFastMatchMatchRewardUnitConfig xmlAward = xmlInfo.lstReward[i];
            if (xmlAward == null)
                continue;

            Utils.SetActiveSafety(m_goAward[i], true);

            // Equal bounds mean a single rank such as 1; otherwise the label shows the range from
            // nRankUp to nRankDown.
            if (xmlAward.nRankDown == xmlAward.nRankUp)
            {
                m_lblAwardName[i].text = CConfig.CString.FormatStr("rankingReward1", xmlAward.nRankDown);
            }
            else
            {
                m_lblAwardName[i].text = CConfig.CString.FormatStr("rankingReward2", xmlAward.nRankUp, xmlAward.nRankDown);
            }

            m_uiItemAward[i].SetData(xmlAward.nItemID, xmlAward.nItemNum, false);
        }

        int nCount = xmlInfo.lstReward.Count;
        // Centres the shown slots on x = 0. With an even count of four and an interval of 120,
        // nMiddles = 2, so slot i sits at 120 * (i - 2 + 0.5), giving -180, -60, 60 and 180.
        if (nCount % 2 == 0) // 偶数
        {
            int nMiddles = nCount / 2;
            for (int i = 0; i < MAX_AWARD_ITEM && i < xmlInfo.lstReward.Count; ++i)
            {
                float fPos = m_fAwardInterval * ((i - nMiddles) + 0.5f);

                if (m_goAward[i] != null)
                {
                    m_goAward[i].transform.localPosition = new Vector3(fPos, m_goAward[i].transform.localPosition.y, m_goAward[i].transform.localPosition.z);
                }
            }
        }
        else // 奇数
        {
            // An odd count puts the middle slot at 0: three rewards give nMiddle = 1 and x = -120,
            // 0, 120. Only x changes; y and z keep their prefab values.
            int nMiddle = nCount / 2;
            for (int i = 0; i < MAX_AWARD_ITEM && i < xmlInfo.lstReward.Count; ++i)
            {
                float fPos = m_fAwardInterval * ((i - nMiddle) + 0);
                if(m_goAward[i] != null)
                {
                    m_goAward[i].transform.localPosition = new Vector3(fPos, m_goAward[i].transform.localPosition.y, m_goAward[i].transform.localPosition.z);
                }
            }
        }
    }

    private void OnClickBtnClose(GameObject go)
    {
        // Leaves the quick match by switching scene as at the end of a fight.
        CSceneManager.singleton.SwitchSceneByFightOver();
    }
}
