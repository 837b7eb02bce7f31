/*
 * Renders one row of the chat list as either a text message or an emoticon. Each comes in a
 * local-player layout or an other-player layout, chosen by comparing the sender seat ucPos with
 * the local player's room table position. CreateUI resolves the child widgets by path, both on
 * Awake and at the start of SetContent and SetEmoticon. Those two setters switch on the matching
 * subtree, fill in the sender name, size the background sprite around it and record the mode in
 * m_bContent. GetCellHeight then reports the height of whichever background was left visible.
 */
using UnityEngine;

// 聊天panel的聊天横条
public class ChatPanelSubChatCell : MonoBehaviour
{
    /// <summary>
    /// Height in pixels of one line of chat text. SetContent treats any measured label taller than
    /// this as wrapped text, and subtracts it when growing the background, so a one-line message
    /// keeps the background at its initial height.
    /// </summary>
    private int nBaseContentHeight = 28;							//基础高度为28

    private GameObject m_goContent;
    private GameObject m_goMyContent;
    private UISprite m_sprMyContentBg;
    private UILabel m_txtMyContentName;								//自己的对话者名称
    private UILabel m_txtMyContent;									//对话框对话
    private GameObject m_goOtherContent;
    private UISprite m_sprOtherContentBg;
    private UILabel m_txtOtherContentName;							//其他玩家的对话者名称
    private UILabel m_txtOtherContent;
    /// <summary>
    /// Base background size, read from the local-player text background in CreateUI; both branches
    /// of SetContent add text and name widths on top of it.
    /// </summary>
    private int nInitContentBGHeight;
    private int nInitContentBGWidth;
    /// <summary>
    /// Static, so it is shared by every cell. Each CreateUI call overwrites it with the current
    /// width of the local-player text label, and SetContent uses it as the full line width
    /// available to the name plus the message.
    /// </summary>
    private static int nLineWidth;

    /// <summary>
    /// True after SetContent and false after SetEmoticon; GetCellHeight uses it to pick which
    /// background to measure.
    /// </summary>
    private bool m_bContent = true;

    private GameObject m_goEmoticon;
    private GameObject m_goMyEmoticon;
    private UITexture m_iconMy;
    private UILabel m_txtMyName;									//自己发的表情对话名称
    private UISprite m_sprMyEmoticonBg;
    private GameObject m_goOtherEmoticon;
    private UITexture m_iconOther;
    private UILabel m_txtOtherName;									//其他玩家发的表情对话名称
    private UISprite m_sprOtherEmoticonBg;
    private void Awake()
    {
        CreateUI();
    }

    private void CreateUI()
    {
        Utils.AttachGameObjectByPath(ref m_goContent, transform, "Content");
        Utils.AttachGameObjectByPath(ref m_goMyContent, transform, "Content/MyContent");
        Utils.AttachComponentByPath<UISprite>(ref m_sprMyContentBg, m_goMyContent.transform, "Bg");
        Utils.AttachComponentByPath<UILabel>(ref m_txtMyContentName, m_goMyContent.transform, "Name");
        Utils.AttachComponentByPath<UILabel>(ref m_txtMyContent, m_goMyContent.transform, "Content");
        Utils.AttachGameObjectByPath(ref m_goOtherContent, transform, "Content/OtherContent");
        Utils.AttachComponentByPath<UISprite>(ref m_sprOtherContentBg, m_goOtherContent.transform, "Bg");
        Utils.AttachComponentByPath<UILabel>(ref m_txtOtherContentName, m_goOtherContent.transform, "Name");
        Utils.AttachComponentByPath<UILabel>(ref m_txtOtherContent, m_goOtherContent.transform, "Content");
        nInitContentBGHeight = m_sprMyContentBg.height;
        nInitContentBGWidth = m_sprMyContentBg.width;
        nLineWidth = m_txtMyContent.width;

        Utils.AttachGameObjectByPath(ref m_goEmoticon, transform, "Emoticon");
        Utils.AttachGameObjectByPath(ref m_goMyEmoticon, m_goEmoticon.transform, "MyEmoticon");
        Utils.AttachComponentByPath<UITexture>(ref m_iconMy, m_goMyEmoticon.transform, "Icon");
        Utils.AttachComponentByPath<UILabel>(ref m_txtMyName, m_goMyEmoticon.transform, "Name");
        Utils.AttachComponentByPath<UISprite>(ref m_sprMyEmoticonBg, m_goMyEmoticon.transform, "Bg");
        Utils.AttachGameObjectByPath(ref m_goOtherEmoticon, m_goEmoticon.transform, "OtherEmoticon");
        Utils.AttachComponentByPath<UITexture>(ref m_iconOther, m_goOtherEmoticon.transform, "Icon");
        Utils.AttachComponentByPath<UILabel>(ref m_txtOtherName, m_goOtherEmoticon.transform, "Name");
        Utils.AttachComponentByPath<UISprite>(ref m_sprOtherEmoticonBg, m_goOtherEmoticon.transform, "Bg");
    }

    public void SetContent(int ucPos,string strContent)
    {
        CreateUI();
        Utils.SetActiveSafety(m_goContent, true);
        Utils.SetActiveSafety(m_goEmoticon, false);
        // Only one of the two text layouts is shown: the local-player one when the sender seat
        // equals the local seat, the other-player one otherwise.
        Utils.SetActiveSafety(m_goMyContent, CData.playerInfo.GetRoomTablePos() == ucPos);
        Utils.SetActiveSafety(m_goOtherContent, !(CData.playerInfo.GetRoomTablePos() == ucPos));
        m_bContent = true;

        int nDivideHeight = 0;
        int nDivideWidth = 0;
        if (CData.playerInfo.GetRoomTablePos() == ucPos)
        {	
			//设置名字和内容以及简单的一行对话的UI，如果需要多行，需要区分高度情况，截取后面纯内容部分并设置语句框大小
            m_txtMyContent.text = strContent;
            m_txtMyContentName.text = CConfig.CString.FormatStr("strChatContent", string.Empty, CData.playerInfo.GetUserName());
            Vector3 pos = m_txtMyContent.transform.localPosition;
            // The name label sits in front of the message, so the message is shifted left by the
            // name width and its width is reduced by the same amount, keeping name plus message
            // within nLineWidth.
            m_txtMyContent.transform.localPosition = new Vector3(pos.x - m_txtMyContentName.width, pos.y, pos.z);
            m_txtMyContent.width = nLineWidth - m_txtMyContentName.width;

            Vector2 vContentSize = Utils.GetLabelSize(m_txtMyContent, strContent);
            // A measured height above one line means the message wraps, so the background spans
            // the full line width and the label pivot becomes Left. Otherwise the background hugs
            // the text: base width 30, text 100 and name 60 give a width of 190.
            if (vContentSize.y > nBaseContentHeight)
            {
                m_txtMyContent.pivot = UIWidget.Pivot.Left;
                nDivideWidth = nInitContentBGWidth + nLineWidth;
            }
            else
            {
                nDivideWidth = nInitContentBGWidth + (int)vContentSize.x + m_txtMyContentName.width;
            }

            // The background grows by however much the label exceeds one line: a label height of
            // 56 (two lines of 28) gives the initial height plus 28.
            nDivideHeight = nInitContentBGHeight + m_txtMyContent.height - nBaseContentHeight;
            m_sprMyContentBg.SetDimensions(nDivideWidth, nDivideHeight);
        }
        else
        {	//设置名字和内容以及简单的一行对话的UI，如果需要多行，需要区分高度情况，截取后面纯内容部分并设置语句框大小
            m_txtOtherContent.text = strContent;
            // If the seat has no role data, the name label keeps whatever text it already had.
            CFightRoleData role = CData.fight.GetRoleData(ucPos);
            if (role != null)
            {
                m_txtOtherContentName.text = CConfig.CString.FormatStr("strChatContent", role.strName, string.Empty);
            }
            Vector3 otherPos = m_txtOtherContent.transform.localPosition;
            // Mirror of the local-player case: the message moves right by the name width. The
            // background width is always base plus measured text plus name width, with no separate
            // multi-line case.
            m_txtOtherContent.transform.localPosition = new Vector3(otherPos.x + m_txtOtherContentName.width, otherPos.y, otherPos.z);
            m_txtOtherContent.width = nLineWidth - m_txtOtherContentName.width;

            nDivideWidth = nInitContentBGWidth + (int)Utils.GetLabelSize(m_txtOtherContent, strContent).x + m_txtOtherContentName.width;
            nDivideHeight = nInitContentBGHeight + (int)Utils.GetLabelSize(m_txtOtherContent, strContent).y - nBaseContentHeight;
            m_sprOtherContentBg.SetDimensions(nDivideWidth, nDivideHeight);
        }
    }

    public void SetEmoticon(int ucPos , int nEmoticonID)
    {
        CreateUI();
        Utils.SetActiveSafety(m_goContent, false);
        Utils.SetActiveSafety(m_goEmoticon, true);
        Utils.SetActiveSafety(m_goMyEmoticon, CData.playerInfo.GetRoomTablePos() == ucPos);
        Utils.SetActiveSafety(m_goOtherEmoticon, !(CData.playerInfo.GetRoomTablePos() == ucPos));
        m_bContent = false;

        if (CData.playerInfo.GetRoomTablePos() == ucPos)
        {
            m_txtMyName.text = CConfig.CString.FormatStr("strChatContent" , string.Empty,CData.playerInfo.GetUserName());
            // The background is widened by the name width, starting from its current width. The
            // icon is then moved by the same amount so it clears the name: left here, right in the
            // other-player branch.
            m_sprMyEmoticonBg.SetDimensions(m_sprMyEmoticonBg.width+m_txtMyName.width,m_sprMyEmoticonBg.height);
            CResManager.singleton.LoadEmoticonUIRes(m_iconMy, nEmoticonID);
            Vector3 pos = m_iconMy.transform.localPosition;
            m_iconMy.transform.localPosition = new Vector3(pos.x - m_txtMyName.width,pos.y,pos.z);
        }
        else
        {
            CFightRoleData role = CData.fight.GetRoleData(ucPos);
            if (role != null)
            {
                m_txtOtherName.text = CConfig.CString.FormatStr("strChatContent", role.strName , string.Empty);
            }
            m_sprOtherEmoticonBg.SetDimensions(m_sprOtherEmoticonBg.width + m_txtOtherName.width, m_sprOtherEmoticonBg.height);
            CResManager.singleton.LoadEmoticonUIRes(m_iconOther, nEmoticonID);
            Vector3 pos = m_iconOther.transform.localPosition;
            m_iconOther.transform.localPosition = new Vector3(pos.x + m_txtOtherName.width, pos.y, pos.z);
        }
    }

    public bool bContent
    {
        get
        {
            return m_bContent;
        }
    }

    /// <summary>
    /// Returns the height of the background that belongs to the mode and layout the last SetContent
    /// or SetEmoticon call made active.
    /// </summary>
    public int GetCellHeight()
    {
        if (m_bContent)
        {
            if (m_goMyContent.activeSelf)
                return m_sprMyContentBg.height;
            else
                return m_sprOtherContentBg.height;
        }
        else
        {
            if (m_goMyEmoticon.activeSelf)
                return m_sprMyEmoticonBg.height;
            else
                return m_sprOtherEmoticonBg.height;
        }
    }
}
