/*
 * Drives a two-tab mail panel where tab 0 and tab 1 each show the mail of that type in a scroll
 * view whose cells are recycled by a WrapList. A tab click records the current type in
 * CData.mailbox. It then either fills the list from mail already held there or requests a count
 * for that type. Dispatcher events for message and count updates decide whether to rebuild the
 * cells, refresh them or request more mail, and they are dropped when their type is not the
 * current tab. Awake must run first, since it finds the child objects and builds the toggle and
 * list that every handler uses.
 */
using System.Collections.Generic;
using UnityEngine;
using MyExtensionMethod;

public class MailboxPanel : MonoBehaviour
{
    #region Private Member Variables

    /// <summary>
    /// Cells per page; the thresholds below work out to 5 for one page and 10 for two.
    /// </summary>
    private const int PerPageCount = 5;

    private GameObject m_btnActiveMsg;
    /// <summary>
    /// Img2 under each tab button is the image shown while that tab is selected and Img1 the one
    /// shown otherwise, as wired into the toggle in Awake.
    /// </summary>
    private GameObject m_activeMsgAct;
    private GameObject m_activeMsgDeAct;
    private GameObject m_btnSystemMsg;
    private GameObject m_systemMsgAct;
    private GameObject m_systemMsgDeAct;
    private ExButton m_btnClose;

    private UIScrollView m_sv;
    private GameObject m_cell;
    private Transform m_fill;
    /// <summary>
    /// Shown while the scroll view coasts after a drag and hidden once it stops, through the
    /// callbacks set in Awake.
    /// </summary>
    private GameObject m_moveMask;

    private MyExtensionMethod.ToggledObjects<GameObject> m_toggle;
    /// <summary>
    /// Binds MailboxPanelSubCell views to mail records, using the scroll view, fill and cell
    /// template passed in Awake.
    /// </summary>
    private MyExtensionMethod.WrapList<MailboxPanelSubCell, Network.stRequestMailsSubInfo> m_itemList;

    #endregion
    #region Private Member Methods


    /// <summary>
    /// All paths are relative to the MainPanel child passed in from Awake.
    /// </summary>
    private void FindObject(Transform tr)
    {
        tr.Find(ref m_btnActiveMsg, "Top/BtnActiveMsg");
        tr.Find(ref m_activeMsgDeAct, "Top/BtnActiveMsg/Img1");
        tr.Find(ref m_activeMsgAct, "Top/BtnActiveMsg/Img2");
        tr.Find(ref m_btnSystemMsg, "Top/BtnSystemMsg");
        tr.Find(ref m_systemMsgDeAct, "Top/BtnSystemMsg/Img1");
        tr.Find(ref m_systemMsgAct, "Top/BtnSystemMsg/Img2");
        tr.Find(ref m_moveMask, "Top/MoveMask");
        tr.Find(ref m_btnClose, "BtnClose");

        tr.Find(ref m_sv, "ScrollView");
        tr.Find(ref m_cell, "ScrollView/Cell");
        tr.Find(ref m_fill, "ScrollView/Fill");

    }

    #endregion
    #region MonoBehaviour Methods

    private void Awake()
    {
        // These lookups must come before every use below, because the buttons, scroll view and
        // toggle nodes are fields filled here.
        FindObject(this.transform.Find("MainPanel"));
        EventDelegate.Set(m_btnClose.onClick, OnBtnCloseClick);

        UIEventListener.Get(m_btnActiveMsg).onClick = OnBtnActiveMsgClick;
        UIEventListener.Get(m_btnSystemMsg).onClick = OnBtnSystemMsgClick;
        m_btnActiveMsg.GetComponent<ExButton>().SetBtnType(ExButton.BtnType.TabBttton, string.Empty);
        m_btnSystemMsg.GetComponent<ExButton>().SetBtnType(ExButton.BtnType.TabBttton, string.Empty);

        m_itemList = new MyExtensionMethod.WrapList<MailboxPanelSubCell, Network.stRequestMailsSubInfo>(m_sv, m_fill, m_cell);

        m_sv.onStoppedMoving = new UIScrollView.OnDragNotification(() => { m_moveMask.SetActive(false); });
        m_sv.onMomentumMove = new UIScrollView.OnDragNotification(() => { m_moveMask.SetActive(true); });

        m_toggle = new MyExtensionMethod.ToggledObjects<GameObject>();
        // The last argument marks the first tab as the starting selection and the second tab as
        // not selected.
        m_toggle.AddToggledNode(m_btnActiveMsg, new GameObject[] { m_activeMsgAct }, new GameObject[] { m_activeMsgDeAct }, true);
        m_toggle.AddToggledNode(m_btnSystemMsg, new GameObject[] { m_systemMsgAct }, new GameObject[] { m_systemMsgDeAct }, false);

        // Each name must match the dispatching side exactly, including mailbox_messag_num_update
        // as written, and each is removed in OnDestroy with the same handler.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.Regist("mailbox_message_update", OnMailboxMessageUpdate);
        EventDispatcher.GameWorld.Regist("mailbox_messag_num_update", OnMailboxMessageNumUpdate);
    }

    private void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        // Removes the same four handlers registered in Awake, so the dispatcher keeps no callbacks
        // into this destroyed panel.
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("mailbox_message_update", OnMailboxMessageUpdate);
        EventDispatcher.GameWorld.UnRegist("mailbox_messag_num_update", OnMailboxMessageNumUpdate);
    }



    #endregion
    #region Event Handlers

    private object OnLoadUIComplete(params object[] objs)
    {
        // Events for other UI IDs are ignored; the callback given to InitState ignores its index
        // and runs the first tab's click handler.
        int uiID = EventDispatcher.GetParamValue<int>(0, objs);
        if (uiID == CUIIDDefine.UI_MAILBOX_PANEL_ID)
        {
            m_toggle.InitState((int idx) => { OnBtnActiveMsgClick(m_btnActiveMsg); });
        }
        return null;
    }

    private object OnEventShowUIToScreen(params object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nUIID == CUIIDDefine.UI_MAILBOX_PANEL_ID)
        {
            // Only starts the open animation through an event; nothing else happens when the panel
            // is shown.
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_MAILBOX_PANEL_ID);
        }
        return null;
    }

    private object OnMailboxMessageUpdate(object[] objs)
    {
        int type = EventDispatcher.GetParamValue<int>(0, objs);
        // Updates for a type other than the selected tab are dropped.
        if (type != CData.mailbox.currType)
            return null;
        List<Network.stRequestMailsSubInfo> data = CData.mailbox.GetMsgList(-1);
        // For example, with 12 cached mails the existing cells are refreshed in place. With 7
        // cached, or with 3 cached when the total is at most 5, the list is rebuilt from index 0.
        // With 3 cached out of a total of 12, a query is made with 5 and 10 for the current type
        // instead.
        if (data.Count > PerPageCount * 2)
        {
            m_itemList.RefreshData(data, -1);
        }
        else if (data.Count > PerPageCount || PerPageCount >= CData.mailbox.currMsgNum)
        {
            m_itemList.Init(PerPageCount, data, 0, 0);
        }
        else
        {
            CData.mailbox.QueryMsg(PerPageCount, PerPageCount * 2, type);
        }
        return null;
    }

    private object OnMailboxMessageNumUpdate(object[] objs)
    {
        Network.stRequestMailsNum data = EventDispatcher.GetParamValue<Network.stRequestMailsNum>(0, objs);
        // A count for the other tab is ignored; a null count or zero mail ends in hiding every cell,
        // leaving an empty tab.
        if (data != null && data.nMailType != CData.mailbox.currType)
            return null;
        if (data != null && data.nMailType == CData.mailbox.currType && data.nNum > 0)
        {
            List<Network.stRequestMailsSubInfo> msgList = CData.mailbox.GetMsgList(-1);
            // With a positive count, any cached list is shown; if nothing is cached, the first
            // page, 0 to 5, is requested for that type.
            if (msgList.Count > 0)
            {
                m_itemList.Init(PerPageCount, msgList, 0, 0);
            }
            else
            {
                CData.mailbox.QueryMsg(0, PerPageCount, data.nMailType);
            }
        }
        else
        {
            m_itemList.HideAll();
        }
        return null;
    }

    private void OnBtnActiveMsgClick(GameObject go)
    {
        // Tab images are swapped first, then the current type is set before the list is read,
        // since GetMsgList is given no type. Without cached mail, only a count request for type 0
        // is sent and the cells are left as they were.
        m_toggle.UpdateState(go);
        CData.mailbox.SetCurrType(0);
        List<Network.stRequestMailsSubInfo> msgList = CData.mailbox.GetMsgList(-1);
        if (msgList.Count > 0)
        {
            m_itemList.Init(PerPageCount, msgList, 0, 0);
        }
        else
        {
            CData.mailbox.QueryMsgNum(0);
        }
    }

    private void OnBtnSystemMsgClick(GameObject go)
    {
        // Same steps as the first tab, for type 1.
        m_toggle.UpdateState(go);
        CData.mailbox.SetCurrType(1);
        List<Network.stRequestMailsSubInfo> msgList = CData.mailbox.GetMsgList(-1);
        if (msgList.Count > 0)
        {
            m_itemList.Init(PerPageCount, msgList, 0, 0);
        }
        else
        {
            CData.mailbox.QueryMsgNum(1);
        }
    }

    private void OnBtnCloseClick()
    {
        // Closing is left to whichever listener handles the close animation event; the panel is
        // not hidden here.
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_MAILBOX_PANEL_ID);
    }

    #endregion
}
