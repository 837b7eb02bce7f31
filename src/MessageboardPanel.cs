/*
 * Message board panel. Awake wires the close and send buttons, a WrapList that recycles copies of
 * the hidden "LeaveMessage" template, and the cost options from config. It also subscribes to the
 * panel and board events. A send becomes PlayerChat with the chosen cost option. The server result
 * arrives as "eventMessageBoardupdate": on success the first page is reloaded and the cost is
 * deducted locally; on failure an error is shown. "eventMessageBoard" redraws the list from the
 * notice list.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public class MessageboardPanel : MonoBehaviour
{
    ExButton m_btnClose;
    UIInput m_input;
    ExButton btnSend;

    UIScrollView scrollView;
    GameObject prefab;
    /// <summary>
    /// Page size used for the first request and for the WrapList.
    /// </summary>
    private const int PerPageCount = 3;
    Transform pfbParent;

    /// <summary>
    /// Fetched once in the field initializer and passed as is to every later Init and RefreshData.
    /// </summary>
    private List<PlayerNoticeInfo> msgList = CData.msgboard.GetNoticeInfoList();
    private List<CXMLMsgBoardUnitConfig> listData = new List<CXMLMsgBoardUnitConfig>();
    /// <summary>
    /// Recycles MessageboardPanelSubItem rows, each bound to one PlayerNoticeInfo.
    /// </summary>
    MyExtensionMethod.WrapList<MessageboardPanelSubItem, PlayerNoticeInfo> m_itemList;

    public int costItem;
    UITexture goodsIcon;
    UILabel goodsNum;
    /// <summary>
    /// Maximum message length in characters; longer input is refused rather than cut.
    /// </summary>
    int strlength = 60;

    void Awake()
    {
        Utils.AttachComponentByPath<ExButton>(ref m_btnClose, transform, "MainPanel/Close");
        m_btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));

        Utils.AttachComponentByPath<UIInput>(ref m_input, transform, "MainPanel/BottomContainer/Input");
        Utils.AttachComponentByPath<ExButton>(ref btnSend, transform, "MainPanel/BottomContainer/BtnSend");
        btnSend.onClick.Add(new EventDelegate(OnBtnSendClick));

        goodsIcon = this.transform.FindChild("MainPanel/BottomContainer/BtnSend/Texture").GetComponent<UITexture>();
        goodsNum = this.transform.FindChild("MainPanel/BottomContainer/BtnSend/Label").GetComponent<UILabel>();

        scrollView = this.transform.FindChild("MainPanel/ScrollViewPanel").GetComponent<UIScrollView>();
        prefab = scrollView.transform.FindChild("LeaveMessage").gameObject;
        prefab.SetActive(false);
        pfbParent = scrollView.transform.FindChild("GameObject").transform;
        // The template is deactivated above, so only the list's copies are shown.
        m_itemList = new MyExtensionMethod.WrapList<MessageboardPanelSubItem, PlayerNoticeInfo>(scrollView, pfbParent, prefab);

        listData = CConfig.XMLMsgBoard.GetMsgBoardData();

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.Regist("LoadUIComplete", InitShowData);
        EventDispatcher.GameWorld.Regist("eventMessageBoard", MessageBoardData);
        EventDispatcher.GameWorld.Regist("eventMessageBoardupdate", MessageBoardDataUpdate);
        EventDispatcher.GameWorld.Regist("eventSyncMessageBoardupdate", MessageSyncBoardDataUpdate);

    }
    void Start()
    {
        // Needs at least two config entries. Entry 0's item is shown as the cost only when the bag
        // holds more than one of it; otherwise entry 1 is shown and costItem selects it.
        if (CData.item.GetBagItemNum(listData[0].Itemid) > 1)
        {
            costItem = 0;
            CResManager.singleton.LoadItemUIRes(goodsIcon, listData[0].Itemid);
            goodsNum.text = listData[0].Num.ToString();
        }
        else
        {
            costItem = 1;
            CResManager.singleton.LoadItemUIRes(goodsIcon, listData[1].Itemid);
            goodsNum.text = listData[1].Num.ToString();
        }
    }


    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        // Each Regist in Awake has a matching UnRegist here so no handler outlives the panel.
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", InitShowData);
        EventDispatcher.GameWorld.UnRegist("eventMessageBoard", MessageBoardData);
        EventDispatcher.GameWorld.UnRegist("eventMessageBoardupdate", MessageBoardDataUpdate);
        EventDispatcher.GameWorld.UnRegist("eventSyncMessageBoardupdate", MessageSyncBoardDataUpdate);
    }
    object OnEventShowUIToScreen(params object[] objs)
    {
        int nPanelId = EventDispatcher.GetParamValue<int>(0, objs);
        if (nPanelId == CUIIDDefine.UI_MESSAGEBOARD_ID)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_MESSAGEBOARD_ID);
        }
        return null;
    }
    void OnBtnCloseClick()
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_MESSAGEBOARD_ID);
    }

    object MessageBoardData(params object[] objs)
    {
        ShowMessageBoardData(CData.msgboard.GetMsgBoardList());
        return null;
    }

    object MessageBoardDataUpdate(params object[] objs)
    {
        CData.msgboard.Clear();
        // Input is cleared for any result code, including failures.
        m_input.value = null;
        switch (CData.msgboard.GetMsgReq().ucode)
        {
            case 0:
                    // Result code 0 is success: the first page is requested again and the cost is
                    // charged locally.
                    CData.msgboard.ChatList(0, PerPageCount);
                    for (int i = 0; i < listData.Count; i++)
                    {
                        // Deducts only the config entries whose Itemkey matches the item type of
                        // the sent request; each match subtracts Num from EMoney and consumes Num
                        // of that item.
                        if (listData[i].Itemkey == (int)CData.msgboard.GetMsgReq().m_itemType)
                        {
                            CData.playerInfo.ChangeEMoney(-listData[i].Num);
                            CData.fight.ConsumeItem(CData.fight.m_ucRoomTablePos, listData[i].Itemid, listData[i].Num);
                        }
                    }
                break;
            case 1:
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("msgboard_unknowerror"));
                break;
            case 2:
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("msgboard_diamond_insufficient"));
                break;
            case 3:
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("msgboard_prop_insufficient"));
                break;
        }
        return null;
    }

    object MessageSyncBoardDataUpdate(params object[] objs)
    {
        CData.msgboard.Clear();
        CData.msgboard.ChatList(0, PerPageCount);
        return null;
    }

    /// <summary>
    /// Runs on every "LoadUIComplete" with no panel-id check. It draws from the cached list when
    /// that list has entries, otherwise it asks for the first page.
    /// </summary>
    object InitShowData(params object[] objs)
    {
        CData.msgboard.Clear();
        if (msgList.Count > 0)
        {
            m_itemList.Init(PerPageCount, msgList, 0, 0);
        }
        else
        {
            CData.msgboard.ChatList(0, PerPageCount);
        }
        return null;
    }

    void ShowMessageBoardData(stMessageBoard st)
    {
        // The passed board's notice list is replaced with the current one before the count checks.
        st.lstNotice = CData.msgboard.GetNoticeInfoList();
        // More than 6 notices keeps the current scroll position via RefreshData. Up to 3 with more
        // than 3 messages counted by the mailbox requests entries 3 to 6. All other cases restart
        // the list from the top.
        if (st.lstNotice.Count > 6)
        {
            m_itemList.RefreshData(msgList, -1);
        }
        else if (st.lstNotice.Count <= 3 && 3 < CData.mailbox.currMsgNum)
        {
            CData.msgboard.ChatList(3, 6);
        }
        else
        {
            m_itemList.Init(PerPageCount, msgList, 0, 0);
        }

    }

    void OnBtnSendClick()
    {
        // Empty input sends nothing and shows no message.
        if (string.IsNullOrEmpty(m_input.value))
        {
            return;
        }
        string strName = m_input.value;

        if (m_input.value.Length > strlength)
        {
            CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("msgboard_content_length_byd"));
        }
        else
        {
            // costItem was chosen in Start and decides which cost entry the request uses.
            CData.msgboard.PlayerChat(costItem, m_input.value);
        }
        

    }
}
