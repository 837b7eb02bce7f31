/*
 * Shows one server row. SetData sets up its widgets on first use, stores the ID, and picks the
 * state and tag sprites by name. A click on the row dispatches strServerSelect with that ID.
 */
using UnityEngine;

public class UserLoginPanelSubSelectServerPanelServerItem : MonoBehaviour
{
    private int m_nServerID;
    private UISprite m_spriteTag;
    private UISprite m_spriteServerState;
    private UILabel m_labelName;
    private UISprite m_spriteBg;
    /// <summary>
    /// Format patterns: state 2 gives sprite "state2" and tag "state2_tag".
    /// </summary>
    private string STR_SPRITE_NAME_STATE = "state{0}";
    private string STR_SPRITE_NAME_TAG_STATE = "state{0}_tag";
    private string STR_SPRITE_NAME_TAG_NEW = "new_tag";
    /// <summary>
    /// Stays true until CreateUI has run; SetData and SelectServer check it, so a pooled row finds
    /// its widgets once.
    /// </summary>
    private bool m_bCreateUI = true;

    private void CreateUI()
    {
        Utils.AttachComponentByPath<UISprite>(ref m_spriteTag, transform, "SpriteTag", false, true);
        Utils.AttachComponentByPath<UISprite>(ref m_spriteServerState, transform, "SpriteState", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_labelName, transform, "LabelName", false, true);
        Utils.AttachComponentByPath<UISprite>(ref m_spriteBg, transform, null, false, true);
        Utils.UIOnClick(gameObject, OnClickItem);
        m_bCreateUI = false;
    }

    public void SetData(int nServerID, int nServerState, bool bNew, string strName)
    {
        if (m_bCreateUI)
        {
            CreateUI();
        }
        m_nServerID = nServerID;

        string strSpriteServerState = string.Format(STR_SPRITE_NAME_STATE, nServerState);
        string strSpriteTag = string.Format(STR_SPRITE_NAME_TAG_STATE, nServerState);

        // Any state below SERVER_MAINTAINED is shown with the maintained sprites, so only states
        // from maintained upward get their own images.
        if (nServerState < (int)ServerItemState.SERVER_MAINTAINED)
        {
            strSpriteServerState = string.Format(STR_SPRITE_NAME_STATE, (int)ServerItemState.SERVER_MAINTAINED);
            strSpriteTag = string.Format(STR_SPRITE_NAME_TAG_STATE, (int)ServerItemState.SERVER_MAINTAINED);
        }

        m_spriteServerState.gameObject.SetActive(true);
        m_spriteServerState.spriteName = strSpriteServerState;

        //new_tag优先级大于页面状态tag
        if (bNew)
        {
            m_spriteTag.spriteName = STR_SPRITE_NAME_TAG_NEW;
        }
        else
        {
            m_spriteTag.spriteName = strSpriteTag;
        }

        m_labelName.text = strName;
    }

    public void SelectServer(bool isSelect)
    {
        if (m_bCreateUI)
        {
            CreateUI();
        }
    }

    private void OnClickItem(GameObject go)
    {
        // Sends the ID from the latest SetData.
        EventDispatcher.GameWorld.DispatchEvent("strServerSelect", m_nServerID);
    }
}
