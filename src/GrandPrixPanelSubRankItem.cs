/*
 * Fills one row of a grand prix ranking list. Awake resolves the row's sprites, labels and reward
 * texture once. SetData then chooses the frame sprite, rank badge, title and name text according
 * to the row's configured nRankUp value. Ranks 1 to 3 each get their own frame and badge and show
 * the player name. Ranks 4 to 6 and all other values hide the badge and show a score string
 * formatted from the rank instead. The reward icon, the reward count and the bold score are set
 * the same way for every rank, after the branch.
 */
using UnityEngine;

public class GrandPrixPanelSubRankItem : MonoBehaviour
{
    private UISprite m_sprite;
    private UISprite m_spriteRank;
    private UILabel m_labelTitle;
    private UILabel m_labelName;
    private UILabel m_labelScore;
    private UILabel m_labelNum;
    private UITexture m_texture;

    void Awake()
    {
        CreateUI();
    }

    void OnDestroy()
    {
    }

    private void CreateUI()
    {
        Utils.AttachComponentByPath(ref m_sprite, transform, null);
        Utils.AttachComponentByPath(ref m_spriteRank, transform, "SpriteRank");
        Utils.AttachComponentByPath(ref m_labelTitle, transform, "LabelTitle");
        Utils.AttachComponentByPath(ref m_labelName, transform, "LabelName");
        Utils.AttachComponentByPath(ref m_labelScore, transform, "LabelScore");
        Utils.AttachComponentByPath(ref m_labelNum, transform, "LabelNum");
        Utils.AttachComponentByPath(ref m_texture, transform, "Texture");
    }

    public void SetData(GrandPrixPanelSubRankItemData data)
    {
        // Null data or a null config returns before anything is touched, so the row keeps whatever
        // it showed before.
        if (data == null || data.config == null)
        {
            return;
        }
        // Ranks 1, 2 and 3 differ only in the digit of the frame and badge sprite names. Each
        // makes the badge visible with alpha 1 and formats the title from nRankUp alone.
        if (data.config.nRankUp == 1)
        {
            m_sprite.spriteName = "cgf1";
            m_spriteRank.alpha = 1;
            m_spriteRank.spriteName = "cvc1";
            m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp);
            m_labelName.text = data.strPlayerName;
            // A score of 0 is shown as the "no data" string, replacing the player name assigned
            // just above; any other score shows the name.
            if (data.unScore == 0)
            {
                m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
            }
            else
            {
                m_labelName.text = data.strPlayerName;
            }
        }
        else if (data.config.nRankUp == 2)
        {
            m_sprite.spriteName = "cgf2";
            m_spriteRank.alpha = 1;
            m_spriteRank.spriteName = "cvc2";
            m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp);
            m_labelName.text = data.strPlayerName;
            if (data.unScore == 0)
            {
                m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
            }
            else
            {
                m_labelName.text = data.strPlayerName;
            }
        }
        else if (data.config.nRankUp == 3)
        {
            m_sprite.spriteName = "cgf3";
            m_spriteRank.alpha = 1;
            m_spriteRank.spriteName = "cvc3";
            m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp);
            m_labelName.text = data.strPlayerName;
            if (data.unScore == 0)
            {
                m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
            }
            else
            {
                m_labelName.text = data.strPlayerName;
            }
        }
        else if (data.config.nRankUp == 4 || data.config.nRankUp == 5 || data.config.nRankUp == 6)
        {
            m_sprite.spriteName = "cgf3";
            m_spriteRank.alpha = 0;
            // For example, nRankUp 4 and nRankDown 10 both go to the title format, where the top
            // three pass only their single rank.
            m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp, data.config.nRankDown);
            m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
            if (data.unScore == 0)
            {
                m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
            }
            else
            {
                m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
            }
        }
        else
        {
            m_sprite.spriteName = "cgf3";
            m_spriteRank.alpha = 0;
            m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title_1", data.config.nRankUp, data.config.nRankDown);
            m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
            if (data.unScore == 0)
            {
                m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
            }
            else
            {
                m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
            }
        }

        // Runs for every rank that passed the null check. The count gets a plus prefix, so a
        // reward of 50 shows as "+50".
        CResManager.singleton.LoadItemUIRes(m_texture, data.config.nRewardItemID, string.Empty, false, false);
        m_labelNum.text = string.Format("+{0}", data.config.nRewardItemNum);
        m_labelScore.text = Utils.GetBoldFontText(data.unScore.ToString());
    }
}
