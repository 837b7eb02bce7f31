/*
 * Shows a scrollable list of exchange offers paid for with one cost item, and opens the quantity
 * dialog for a chosen offer. When the panel finishes loading it asks CData.item for the offer
 * list, and the reply event stores the list before UpdateUI refreshes the cost count, icons and
 * cells. A successful exchange reruns UpdateUI with the stored list. A msg_exchange_item event
 * hands the item id and per-item number to ExchangeQuantityPanel and shows it. The scroll arrows
 * are reworked after each refresh and whenever the scroll view stops.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using MyExtensionMethod;

public class ExchangePanel : MonoBehaviour
{
    /// <summary>
    /// Horizontal distance per cell in scroll units, used with N_INVIEW to judge how far the view
    /// can scroll.
    /// </summary>
    private const int SPACING = 216;

    private const int N_INVIEW = 3;

    private UILabel m_num;
    private ExButton m_btnClose;

    private UIGrid m_grid;

    private UIScrollView m_scrollview;

    private GameObject m_cell;

    private UISprite sprLeft;

    private UISprite sprRigth;

    private UITexture m_topCostIcon;

    private UITexture m_bottomCostIcon;

    private UILabel m_desc;

    private MyExtensionMethod.ComponentList<ExchangeSubCell, stInitExchangeFishTicketSub> m_itemList;
    private List<stInitExchangeFishTicketSub> m_ItemDatas;

    private ExchangeQuantityPanel m_quantityPanel;

    private void FindObject(Transform tr)
    {
        tr.Find(ref m_num, "Top/Num");
        tr.Find(ref m_btnClose, "BtnClose");
        tr.Find(ref m_scrollview, "ScrollView");
        tr.Find(ref m_grid, "ScrollView/Grid");

        tr.Find(ref sprLeft, "Sprite_Left");
        tr.Find(ref sprRigth, "Sprite_Rigth");
        tr.Find(ref m_cell, "Cell");

        tr.Find(ref m_topCostIcon, "Top/Cost");
        tr.Find(ref m_bottomCostIcon, "Bottom/Cost");
        tr.Find(ref m_desc, "Bottom/Desc");

        tr.Find(ref m_quantityPanel, "ExchangeQuantityPanel");

        // The quantity dialog starts hidden and is shown only by OnExchangeItem.
        Utils.SetActiveSafety(m_quantityPanel.gameObject, false);

        //多于3个道具时，才可能会滑动
        m_scrollview.onDragFinished = OnStoppedMoving;
        m_scrollview.onStoppedMoving = OnStoppedMoving;
    }

    private void Awake()
    {
        FindObject(transform.Find("MainPanel"));

        EventDelegate.Set(m_btnClose.onClick, OnBtnCloseClick);

        m_itemList = new MyExtensionMethod.ComponentList<ExchangeSubCell, stInitExchangeFishTicketSub>(m_grid.gameObject, m_cell);

        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);

        EventDispatcher.GameWorld.Regist("msg_exchange_fish_ticket", OnMsgExchangeFishTicket);

        EventDispatcher.GameWorld.Regist("exchange_item_success", OnExchangeItemSuccess);

        EventDispatcher.GameWorld.Regist("msg_exchange_item", OnExchangeItem);
    }

    private void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);

        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);

        EventDispatcher.GameWorld.UnRegist("msg_exchange_fish_ticket", OnMsgExchangeFishTicket);

        EventDispatcher.GameWorld.UnRegist("exchange_item_success", OnExchangeItemSuccess);

        EventDispatcher.GameWorld.UnRegist("msg_exchange_item", OnExchangeItem);
    }

    private object OnLoadUIComplete(params object[] objs)
    {
        int index = EventDispatcher.GetParamValue<int>(0, objs);

        if (index != CUIIDDefine.UI_EXCHANGE_PANEL_ID)
        {
            return null;
        }

        CData.item.QueryExchangeFishTicket();

        return null;
    }

    private object OnEventShowUIToScreen(params object[] objs)
    {
        int index = EventDispatcher.GetParamValue<int>(0, objs);

        if (index != CUIIDDefine.UI_EXCHANGE_PANEL_ID)
        {
            return null;
        }

        EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_EXCHANGE_PANEL_ID);

        return null;
    }

    private object OnMsgExchangeFishTicket(params object[] objs)
    {
        // Kept so OnExchangeItemSuccess can redraw without a new query.
        m_ItemDatas = EventDispatcher.GetParamValue<List<stInitExchangeFishTicketSub>>(0, objs);

        UpdateUI();

        return null;
    }

    private object OnExchangeItemSuccess(params object[] objs)
    {
        UpdateUI();
        return null;
    }

    private object OnExchangeItem(params object[] objs)
    {
        uint itemID = EventDispatcher.GetParamValue<uint>(0, objs);
        uint numForSingleItem = EventDispatcher.GetParamValue<uint>(1, objs);
        if (m_quantityPanel == null)
        {
            return null;
        }
        m_quantityPanel.SetData(itemID,numForSingleItem);

        m_quantityPanel.gameObject.SetActive(true);

        return null;
    }

    private void UpdateUI()
    {
        // Config entry 1001's nData1 names the cost item; if either lookup fails, UpdateUI returns
        // before refreshing the cells or arrows.
        CConfigUnitConfig cfg = CConfig.Config.GetConfigUnit(1001);
        if (cfg == null)
        {
            return;
        }

        CXMLItemUnitConfig item = CConfig.XMLItem.GetSingleItem(cfg.nData1);
        if (item == null)
        {
            return;
        }

        int itemNum = CData.item.GetBagItemNum(cfg.nData1);

        m_num.text = itemNum.ToString();

        m_desc.text = CConfig.CString.GetStr("exchange_item_desc");

        CResManager.singleton.LoadItemUIRes(m_topCostIcon, item.nPropID);
        CResManager.singleton.LoadItemUIRes(m_bottomCostIcon, item.nPropID);


        if (m_ItemDatas != null)
        {
            m_itemList.RefreshData(m_ItemDatas);
            m_grid.Reposition();
        }

        OnStoppedMoving();
    }

    private void OnBtnCloseClick()
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_EXCHANGE_PANEL_ID);
    }

    void OnStoppedMoving()
    {
        ShowDirection();
    }

    /// <summary>
    /// Arrows depend on how many cells lie beyond the N_INVIEW visible ones and on the scroll
    /// view's x offset. With 5 cells fLeft is 2: x at or above -108 counts as the start (right
    /// arrow only), x at or below -216 * 1.5 = -324 as the end (left arrow only), and anything
    /// between shows both; 3 or fewer cells hide both.
    /// </summary>
    private void ShowDirection()
    {
        float fLeft = m_itemList.Count() - N_INVIEW;

        if (fLeft <= 0)
        {
            sprLeft.gameObject.SetActive(false);
            sprRigth.gameObject.SetActive(false);
            return;
        }

        Vector3 localPos = m_scrollview.transform.localPosition;

        // SPACING / 2 is integer division, giving 108, so up to half a cell of drag still counts
        // as the start.
        if (localPos.x >= -SPACING / 2)
        {
            sprLeft.gameObject.SetActive(false);
            sprRigth.gameObject.SetActive(true);
            return;
        }
        if (m_scrollview.transform.localPosition.x <= -SPACING * (fLeft - 0.5f))
        {
            sprLeft.gameObject.SetActive(true);
            sprRigth.gameObject.SetActive(false);
            return;
        }
        sprLeft.gameObject.SetActive(true);
        sprRigth.gameObject.SetActive(true);
    }
}
