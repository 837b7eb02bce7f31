/*
 * Shows one selectable emoticon in the chat panel. SetData stores its chat config and loads the
 * icon texture. Clicking the icon sends that expression as a chat face from the local player's
 * seat; while the emoticon cooldown is still running, a tip is shown instead.
 */
using UnityEngine;

// 聊天panel的表情子项
public class ChatPanelSubEmoticonCell : MonoBehaviour 
{
    private UITexture m_icon;
    private ExButton m_btnIcon;

    private CXMLChatUnitConfig m_chatData;
    /// <summary>
    /// CreateUI runs from both Awake and SetData; this flag keeps the click handler from being
    /// added twice.
    /// </summary>
    private bool m_iconClickAdded;

    private void Awake()
    {
        CreateUI();
    }

    private void CreateUI()
    {
        Utils.AttachComponentByPath<UITexture>(ref m_icon, transform, "Icon");
        Utils.AttachComponentByPath<ExButton>(ref m_btnIcon, transform, "Icon");

        if (!m_iconClickAdded)
        {
            m_btnIcon.onClick.Add(new EventDelegate(OnBtnIconClick));
            m_iconClickAdded = true;
        }
    } 

    private void OnBtnIconClick()
    {
        if (!CData.playerInfo.CDTimechatEmoticon.TimeOver() && CData.playerInfo.CDTimechatEmoticon.IsActive())
        {
            CUIPanelContral.ShowTip(CConfig.XMLChat.strCDTimeExpressionDesc);
            return;
        }
        CData.playerInfo.PlayerChatFace(CData.playerInfo.GetRoomTablePos(),m_chatData.nExpression);
    }

    public void SetData(CXMLChatUnitConfig chatUnit)
    {
        CreateUI();
        m_chatData = chatUnit;
        CResManager.singleton.LoadEmoticonUIRes(m_icon, chatUnit.nExpression, string.Empty, false, true);
    }
}
