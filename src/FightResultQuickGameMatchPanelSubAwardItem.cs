/*
 * Fills one row of a quick-match result list. A caller passes the rank, player data, score and
 * reward config, and UpdateUI writes them into child widgets that Awake looked up by path under
 * this object. Awake must run before UpdateUI, because the widget fields are only assigned there.
 */
using UnityEngine;

public class FightResultQuickGameMatchPanelSubAwardItem : MonoBehaviour
{
    private UILabel m_lblScore;
    private UILabel m_lblAward;
    private UISprite m_sprAward;
    private UITexture m_imgAward;
    private UILabel m_lblName;
    private UILabel m_lblRank;
    private UISprite m_sprRank;

	// Use this for initialization
    void Awake()
    {
        Utils.AttachComponentByPath<UILabel>(ref m_lblScore, transform, "Score");
        Utils.AttachComponentByPath<UILabel>(ref m_lblAward, transform, "Award");
        Utils.AttachComponentByPath<UISprite>(ref m_sprAward, transform, "Award/img");
        Utils.AttachComponentByPath<UITexture>(ref m_imgAward, transform, "Award/Icon");
        Utils.AttachComponentByPath<UILabel>(ref m_lblName, transform, "Name");
        Utils.AttachComponentByPath<UILabel>(ref m_lblRank, transform, "Rank");
        Utils.AttachComponentByPath<UISprite>(ref m_sprRank, transform, "Rank/img");
    }

    public void UpdateUI(int nRank,CFightFastMatchPlayerUnitData player,int nScore,CXMLFastMatchMatchRewardUnitConfig award)
    {
        // A null player or award leaves the row exactly as it was, score included, because nothing
        // is written before these checks.
        if (player == null) return;
        if (award == null) return;
        m_lblScore.text = string.Format("{0:d}", nScore);
        Utils.SetActiveSafety(m_lblAward, true);
        m_lblAward.text = string.Format("{0:d}", award.nItemNum);
        // Item IDs 0 and 1 are drawn with fixed atlas sprites. Any other ID hides the sprite and
        // loads an item texture through the resource manager instead.
        if (award.nItemID == 0)
        {
            Utils.SetActiveSafety(m_sprAward, true);
            Utils.SetActiveSafety(m_imgAward, false);
            m_sprAward.spriteName = "jb";
        }
        else if (award.nItemID == 1)
        {
            Utils.SetActiveSafety(m_sprAward, true);
            Utils.SetActiveSafety(m_imgAward, false);
            m_sprAward.spriteName = "zs";
        }
        else
        {
            Utils.SetActiveSafety(m_sprAward, false);
            Utils.SetActiveSafety(m_imgAward, true);
            CResManager.singleton.LoadItemUIRes(m_imgAward, award.nItemID, string.Empty);
        }
        m_lblName.text = player.m_strPlayerNameOne;
        // Ranks 1 to 3 use a sprite named after the rank digit and blank the label, so rank 2
        // shows sprite "2". Rank 7 hides the sprite and prints "7" in the label.
        if (nRank == 1 || nRank == 2 || nRank == 3)
        {
            Utils.SetActiveSafety(m_sprRank, true);
            m_sprRank.spriteName = string.Format("{0:d}",nRank);
            m_lblRank.text = string.Empty;
        }
        else
        {
            Utils.SetActiveSafety(m_sprRank, false);
            m_lblRank.text = string.Format("{0:d}",nRank);
        }
    }
}
