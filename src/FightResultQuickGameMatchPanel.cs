/*
 * Shows the final ranking of a quick match once the screen event names this panel. It walks the
 * player and rank-point arrays in parallel, builds one row per ranked player from a template, and
 * records the local player's rank. The Award view appears when the local player is among the
 * ranked rows, and the NoAward view appears otherwise. Both views' buttons leave through the
 * fight-over scene switch.
 */
using System;
using UnityEngine;

public class FightResultQuickGameMatchPanel : MonoBehaviour
{
    /// <summary>
    /// Vertical step between rows in local units; row n sits (n - 1) * 44 below the template.
    /// </summary>
    private const int DEFAULT_ITEM_HEIGHT = 44;
    private GameObject m_goAward;
    private GameObject m_goNotAward;
    private UILabel m_lblCurRank;           // 当前Rank
    private GameObject m_goAwardContainer;
    private GameObject m_goAwardItem;       // 模板Item

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref m_goAward, transform, "Award", false, true);
        Utils.AttachGameObjectByPath(ref m_goNotAward, transform, "NoAward", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_lblCurRank, m_goAward.transform, "LabelCurRank", false, true);
        Utils.AttachGameObjectByPath(ref m_goAwardContainer, m_goAward.transform, "PlayerAward", false, true);
        Utils.AttachGameObjectByPath(ref m_goAwardItem, m_goAward.transform, "PlayerAward/PlayerAwardItem", false, true);

        Utils.UIOnClick(m_goAward, "BtnAward", OnClickBtnAwrad);
        Utils.UIOnClick(m_goNotAward, "BtnAward", OnClickBtnAwrad);

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
    }

    private object OnShowUIToScreen(params object[] objs)
    {
        int nScreen = EventDispatcher.GetParamValue<int>(0, objs);

        if (nScreen != CUIIDDefine.UI_FIGHT_RESULT_QUICKGAME_MATCH_PANEL_ID)
            return null;

        // With no players, the template row is hidden so an empty list shows no placeholder row.
        if(CData.fight.m_arrQuickGamePlayer.Length <= 0)
        {
            m_goAwardItem.SetActive(false);
        }

        // Rewards come from the same fast-match config as the HUD panel, keyed by quick game type
        // and room type; without that config nothing is updated.
        CXMLFastMatchMatchUnitConfig xmlInfo = CConfig.XMLFastMatch.GetMatch((int)CData.fight.m_nQuickGameType, (int)CData.fight.GetRoomType());
        if (xmlInfo == null)
            return null;

        bool bFind = false;
        int nFindRank = 0;

        CFightRoleData mySelf = CData.fight.GetSelfFightRole();

        // nRank counts only players that got a row, so null slots and players with no configured
        // award do not use up a rank number.
        int nRank = 1;
        // Reads at most 8 entries and never goes past the shorter of the two arrays, which share
        // the index i.
        for (int i = 0; i < 8 && i < CData.fight.m_arrQuickGamePlayer.Length && i < CData.fight.m_arrQuickGameRankPoint.Length; ++i)
        {
            if (CData.fight.m_arrQuickGamePlayer[i] == null)
                continue;
            
            CXMLFastMatchMatchRewardUnitConfig xmlAward = xmlInfo.GetAwardByRank(nRank);
            if (xmlAward == null)
                continue;

            GameObject go = null;

            // Rank 1 reuses the template itself; every later rank clones it under PlayerAward.
            if (nRank != 1)
            {
                go = NGUITools.AddChild(m_goAwardContainer, m_goAwardItem);
            }
            else
            { 
                go = m_goAwardItem;
            }

            if (go == null)
                continue;

            go.SetActive(true);
            // Rows stack downward from the template: rank 3 sits at template y - 2 * 44 = y - 88.
            go.transform.localPosition = new Vector3(m_goAwardItem.transform.localPosition.x, m_goAwardItem.transform.localPosition.y - ((nRank - 1) * DEFAULT_ITEM_HEIGHT), m_goAwardItem.transform.localPosition.z);

            FightResultQuickGameMatchPanelSubAwardItem info = go.GetComponent<FightResultQuickGameMatchPanelSubAwardItem>();
            if (info == null)
                continue;

            info.UpdateUI(nRank, CData.fight.m_arrQuickGamePlayer[i], (int)CData.fight.m_arrQuickGameRankPoint[i], xmlAward);

            // The local player is matched by display name against the entry's m_strPlayerNameOne.
            if (mySelf != null && mySelf.strName.Equals(CData.fight.m_arrQuickGamePlayer[i].m_strPlayerNameOne))
            {
                bFind = true;
                nFindRank = nRank;
            }

            nRank++;
        }

        // Stays 0 when the local player is not among the rows; the label lives under Award, which
        // is hidden in that case.
        m_lblCurRank.text = string.Format("{0:d}", nFindRank);

        Utils.SetActiveSafety(m_goAward, bFind);
        Utils.SetActiveSafety(m_goNotAward, !bFind);
        return null;
    }

    private void OnClickBtnAwrad(GameObject go)
    {
        CSceneManager.singleton.SwitchSceneByFightOver();
    }
}
