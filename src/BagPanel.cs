/*
 * Runs the bag window: a player header on the left, an item grid on the right, and the tip and
 * send sub-panels. Awake caches every widget, hides the sub-panels and the item template, and
 * registers game-world event handlers that OnDestroy removes again. When LoadUIComplete names the
 * bag panel, SetData fills the header and the bag is queried; the bagQuery event then copies the
 * item list and SetScViewData lays out pooled cells from it. Buy, decompose, send, equip, rename
 * and recharge results adjust cells or item counts, show a confirm tip and close the sub-panels
 * they concern.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagPanel : MonoBehaviour 
{
	GameObject                  m_goMainPanel;
    /// <summary>
    /// Tip sub-panel, shown with an item's data on bagSelectItem and hidden again after buy,
    /// decompose, equip-renewal and similar results.
    /// </summary>
    BagPanelSubTip              m_goTipPanel;
    /// <summary>
    /// Send sub-panel, opened on bagOpenSendPanel and hidden after a decompose or send result.
    /// </summary>
    BagPanelSubSend             m_goSendPanel;

	GameObject					m_goLeft;
	GameObject					m_goRight;
	UILabel						m_txtMoneyTop;
	UILabel						m_txtEMoneyTop;
	ExButton					m_btnMoneyAdd;
	ExButton					m_btnEMoneyAdd;
	UITexture					m_roleIcon;
	UILabel						m_txtPlayerName;
	UILabel						m_txtLev;
	UILabel						m_txtExp;
    UIProgressBar               m_progressLev;
	UILabel						m_txtAccountID;
	UILabel						m_txtMoney;
	UILabel						m_txtEMoney;
	GameObject					m_goVIP;
	UILabel						m_txtVIP;
	ExButton					m_btnVIP;
	GameObject					m_goGuizu;
	UILabel						m_txtGuizu;
	ExButton					m_btnGuizu;
	ExButton					m_btnChangeCode;
	ExButton					m_btnSetName;
    /// <summary>
    /// Vertical step between the VIP and Guizu rows when SetFunOpen stacks them below m_posFirst.
    /// </summary>
    static int SPACEING_Y = 44;
    /// <summary>
    /// Start position of the VIP row, read in Awake before SetFunOpen moves anything, so the first
    /// visible row always lands there.
    /// </summary>
    Vector3                     m_posFirst;

    /// <summary>
    /// Pool of item cells; cells stay in the list when hidden and are reused by GetCell on the next
    /// layout.
    /// </summary>
    List<BagPanelSubItem>       m_lstCell = new List<BagPanelSubItem>();
    List<CItemUnitData>         m_lstItem = new List<CItemUnitData>();
    /// <summary>
    /// Used as both the column step to the right and the row step downward in SetScViewData.
    /// </summary>
    int                         m_nSpacing = 100; //两个Item之间的间距.
    const int EVERY_ROW_AMOUNT    = 3;
    UIScrollView                m_scView = null;
    GameObject                  m_itemCell = null; //根据ItemCell来进行clone的.
    /// <summary>
    /// Next pool slot GetCell hands out; SetScViewData resets it to 0 before each layout.
    /// </summary>
    int                         m_nIndex            = 0;
    ExButton                    m_btnClose;

	void Awake() 
	{
        m_goMainPanel               = transform.FindChild("MainPanel").gameObject;
		m_goTipPanel                = transform.FindChild("TipPanel").GetComponent<BagPanelSubTip>();
		// Both sub-panels start hidden and are only shown by their events.
		Utils.SetActiveSafety(m_goTipPanel.gameObject, false);
        m_goSendPanel               = transform.FindChild("SendPanel").GetComponent<BagPanelSubSend>();
		Utils.SetActiveSafety(m_goSendPanel.gameObject, false);

        m_goLeft                    = m_goMainPanel.transform.FindChild("Left").gameObject;
        m_goRight                   = m_goMainPanel.transform.FindChild("Right").gameObject;
        m_btnClose = m_goRight.transform.FindChild("Close").GetComponent<ExButton>();
        m_btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));

		m_txtMoneyTop		= m_goMainPanel.transform.FindChild("Money/Value").GetComponent<UILabel>();
		m_txtEMoneyTop		= m_goMainPanel.transform.FindChild("EMoney/Value").GetComponent<UILabel>();
        m_btnMoneyAdd       = m_goMainPanel.transform.FindChild("Money/BtnAdd").GetComponent<ExButton>();
        m_btnMoneyAdd.onClick.Add(new EventDelegate(OnBtnMoneyAddClick));
        m_btnEMoneyAdd		= m_goMainPanel.transform.FindChild("EMoney/BtnAdd").GetComponent<ExButton>();
        m_btnEMoneyAdd.onClick.Add(new EventDelegate(OnBtnEMoneyAddClick));

		Utils.AttachComponentByPath(ref m_roleIcon, m_goLeft, "Face", false, true);
		m_txtPlayerName		= m_goLeft.transform.FindChild("Name").GetComponent<UILabel>();
		m_txtLev			= m_goLeft.transform.FindChild("Lev/LevValue").GetComponent<UILabel>();
		m_txtExp			= m_goLeft.transform.FindChild("Lev/ExpValue").GetComponent<UILabel>();
        m_progressLev       = m_goLeft.transform.FindChild("Lev/Progress Bar").GetComponent<UIProgressBar>();
		m_txtAccountID		= m_goLeft.transform.FindChild("AccountID").GetComponent<UILabel>();
		m_txtMoney			= m_goLeft.transform.FindChild("Money").GetComponent<UILabel>();
		m_txtEMoney			= m_goLeft.transform.FindChild("EMoney").GetComponent<UILabel>();
		Utils.AttachGameObjectByPath(ref m_goVIP, m_goLeft.transform, "VIP", false, true);
		m_txtVIP 			= m_goLeft.transform.FindChild("VIP/Value").GetComponent<UILabel>();
		Utils.AttachGameObjectByPath(ref m_goGuizu, m_goLeft.transform, "Guizu", false, true);
		m_txtGuizu			= m_goLeft.transform.FindChild("Guizu/Value").GetComponent<UILabel>();
		m_btnVIP            = m_goLeft.transform.FindChild("VIP/BtnLook").GetComponent<ExButton>();
        m_btnVIP.onClick.Add(new EventDelegate(OnBtnVipClick));
		m_btnGuizu          = m_goLeft.transform.FindChild("Guizu/BtnLook").GetComponent<ExButton>();
        m_btnGuizu.onClick.Add(new EventDelegate(OnBtnGuizuClick));
		m_btnChangeCode     = m_goLeft.transform.FindChild("BtnChangeCode").GetComponent<ExButton>();
		// The change-code button is hidden here and nothing in this class shows it again.
		Utils.SetActiveSafety(m_btnChangeCode.gameObject, false);
        m_btnSetName        = m_goLeft.transform.FindChild("BtnSetName").GetComponent<ExButton>();
        m_btnSetName.onClick.Add(new EventDelegate(OnBtnSetNameClick));
        m_posFirst          = m_goVIP.transform.localPosition;

        m_scView            = m_goRight.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        m_itemCell          = m_scView.transform.FindChild("ItemCell").gameObject;
        // The template cell stays hidden; GetCell clones it, and SetScViewData activates each
        // clone it uses.
        Utils.SetActiveSafety(m_itemCell, false);

        // Drag start does nothing; the end of a drag, momentum movement and stopping all re-check
        // which cells show their effect.
        m_scView.onDragStarted = OnCheckEffectInAreaBegin;
        m_scView.onDragFinished = OnCheckEffectInAreaEnd;
        m_scView.onMomentumMove = OnCheckEffectInArea;
        m_scView.onStoppedMoving = OnCheckEffectInArea;

        m_btnMoneyAdd.SetBtnTypeToMainHud();
        m_btnEMoneyAdd.SetBtnTypeToMainHud();
        // Each event name registered here is unregistered in OnDestroy with the same handler.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("bagSelectItem", OnBagSelectItemEvent);
        EventDispatcher.GameWorld.Regist("bagQuery", OnQueryBagSuccessEvent);
        EventDispatcher.GameWorld.Regist("bagBuyItem", OnBuySuccessEvent);
        EventDispatcher.GameWorld.Regist("bagOpenSendPanel", OnOpenSendPanelEvent);
        EventDispatcher.GameWorld.Regist("bagPopUiPanel", OnPopUIPanelEvent);
        EventDispatcher.GameWorld.Regist("bagDecomposeItem", OnDecomposeEvent);
        EventDispatcher.GameWorld.Regist("bagSendPresent", OnSendPresentEvent);
        EventDispatcher.GameWorld.Regist("BagEquipGun", OnBagEquipGunEvent);
        EventDispatcher.GameWorld.Regist("eventChangeName", OnChangeNameResEvent);
        EventDispatcher.GameWorld.Regist("rechargesucceed", OnRenewalSuccessEvent);
	}

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("bagSelectItem", OnBagSelectItemEvent);
        EventDispatcher.GameWorld.UnRegist("bagQuery", OnQueryBagSuccessEvent);
        EventDispatcher.GameWorld.UnRegist("bagBuyItem", OnBuySuccessEvent);
        EventDispatcher.GameWorld.UnRegist("bagOpenSendPanel", OnOpenSendPanelEvent);
        EventDispatcher.GameWorld.UnRegist("bagPopUiPanel", OnPopUIPanelEvent);
        EventDispatcher.GameWorld.UnRegist("bagDecomposeItem", OnDecomposeEvent);
        EventDispatcher.GameWorld.UnRegist("bagSendPresent", OnSendPresentEvent);
        EventDispatcher.GameWorld.UnRegist("BagEquipGun", OnBagEquipGunEvent);
        EventDispatcher.GameWorld.UnRegist("eventChangeName", OnChangeNameResEvent);
        EventDispatcher.GameWorld.UnRegist("rechargesucceed", OnRenewalSuccessEvent);
    }

    object OnLoadUIComplete(params object[] objs)
    {
        int nPanelId = EventDispatcher.GetParamValue<int>(0, objs);
        // After the header is filled, the grid is rebuilt only in OnQueryBagSuccessEvent, when the
        // bagQuery event arrives.
        if (nPanelId != CUIIDDefine.UI_BAG_PANEL_ID) //不是背包的UI则直接返回.
        {
            return null;
        }

        SetData();
        CData.item.QueryBagItem();
        return null;
    }

    object OnBagSelectItemEvent(params object[] objs)
    {
        CItemUnitData itemData      = EventDispatcher.GetParamValue<CItemUnitData>(0, objs);
        Utils.SetActiveSafety(m_goTipPanel.gameObject, true);
        m_goTipPanel.SetData(itemData);
        return null;
    }

    object OnQueryBagSuccessEvent(params object[] objs)
    {
        // The item list is replaced, not merged, and the whole grid is laid out again from it.
        m_lstItem = CData.item.GetBagItem();
        SetScViewData();
        return null;
    }

    object OnBuySuccessEvent(params object[] objs)
    {
        Network.stBuyItem st = EventDispatcher.GetParamValue<Network.stBuyItem>(0, objs);

        // Only the first cell whose item ID matches gets the new count from the buy result.
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            if (m_lstCell[i].itemConfig.nItemID == st.unItemID)
            {
                m_lstCell[i].UpdateData((int)st.unItemNum);
                break;
            }
        }
		Utils.SetActiveSafety<BagPanelSubTip>(m_goTipPanel, false);
        return null;
    }

    object OnOpenSendPanelEvent(params object[] objs)
    {
        CItemUnitData itemData = EventDispatcher.GetParamValue<CItemUnitData>(0, objs);
        bool bGive         = EventDispatcher.GetParamValue<bool>(1, objs);
        Utils.SetActiveSafety(m_goSendPanel.gameObject, true);
        m_goSendPanel.SetData(itemData, bGive);
        return null;
    }

    object OnPopUIPanelEvent(params object[] objs)
    {
        CUIManager.singleton.PopUIPanel(this.gameObject);
        return null;
    }

    object OnDecomposeEvent(params object[] objs)
    {
        Network.stDecomposeMaterial st = EventDispatcher.GetParamValue<Network.stDecomposeMaterial>(0, objs);
        string strTip = string.Empty;
        // A result of 0 counts as success; any other value only shows the failure tip.
        if (st.nResult == 0)
        {
            strTip = CConfig.CString.FormatStr("strBagDecomposeItemSuccess");
            CXMLDecomposeUnitConfig configDe = CData.item.decomposeInfo;
            if (configDe != null)
            {
                // The decomposed amount is taken off the source item and the amount received is
                // added to the new item, both from values stored in CData.item.
                CData.item.UpdateItemNum(configDe.nItemID, -CData.item.nDecomposeNum);
                CData.item.UpdateItemNum(configDe.nNewItemID, CData.item.nNewItemGet);
                if (CData.item.GetBagItemNum(configDe.nItemID) == 0)
                {
                    CData.item.RemoveBagItemIfZeroAmount(configDe.nItemID);
                }
                // Called with no arguments to reload the bag list and rebuild the grid; the stored
                // decompose state is cleared afterwards.
                OnQueryBagSuccessEvent();
                CData.item.decomposeInfo = null;
                CData.item.nDecomposeNum = 0;
            } 
        }
        else
        {
            strTip = CConfig.CString.FormatStr("strBagDecomposeItemFail");
        }
        // The tip is shown and both sub-panels are hidden whether the decompose succeeded or
        // failed.
        CUIPanelContral.ShowCommonConfirmPanel(1, strTip, null, null, null, true, true);
        Utils.SetActiveSafety<BagPanelSubTip>(m_goTipPanel, false);
		Utils.SetActiveSafety<BagPanelSubSend>(m_goSendPanel, false);
        return null;
    }

    object OnSendPresentEvent(params object[] objs)
    {
        Network.stSendPresent st = EventDispatcher.GetParamValue<Network.stSendPresent>(0, objs);
        string strTip = string.Empty;
        if (st.nResult == 0)
        {
            strTip = CConfig.CString.FormatStr("strBagSendPresentSuccess");
        }
        else
        {
            strTip = CConfig.CString.FormatStr("strBagSendPresentFail");
        }
        CUIPanelContral.ShowCommonConfirmPanel(1, strTip, null, null, null, true, true);
        // The bag is queried again after a success or failure, so the grid is refreshed through
        // the bagQuery event.
        CData.item.QueryBagItem();
        Utils.SetActiveSafety<BagPanelSubSend>(m_goSendPanel, false);
        return null;
    }

    object OnBagEquipGunEvent(params object[] objs)
    {
        Network.stEquipGun st = EventDispatcher.GetParamValue<Network.stEquipGun>(0, objs);
        if (st == null)
        {
            return null;
        }

        string strTip = string.Empty;
        if (st.unResult == 0) // 装备成功
        {
            int nType = CData.item.GetTypeIDByID((int)st.unIDKey);
            if (nType != 0) //否则为装备座椅在服务器已经修改了isEquip的值.
            {
                CData.playerInfo.SetEquipGunSeatID((uint)nType);
            }

            // A type ID of 1000 shows the unequip-success text; any other successful result shows
            // the equip-success text.
            if (nType == 1000)
            {
                strTip = CConfig.CString.FormatStr("strBagUnEquipGunSuccess");
            }
            else
            {
                strTip = CConfig.CString.FormatStr("strBagEquipGunSuccess");
            }
        }
        else
        {
            strTip = CConfig.CString.FormatStr("strBagEquipGunFail");
        }
        CUIPanelContral.ShowCommonConfirmPanel(1, strTip, null, null, null, true, true);
        // Runs for success and failure alike: the tip panel's equip button is reset and every cell
        // updates its equipped flag for this ID key.
        m_goTipPanel.ResetBtnEquipStatus();
        CData.item.UpdateEquipedInfoByID((int)st.unIDKey);
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            m_lstCell[i].UpdateEquipedFlag((int)st.unIDKey);
        }
		return null;
    }

    object OnChangeNameResEvent(params object[] objs)
    {
		m_txtPlayerName.text = CData.playerInfo.GetUserName();
		CResManager.singleton.LoadRoleIconUIRes(m_roleIcon, (int)CData.playerInfo.nSex, string.Empty, false, true);
        return null;
    }

    object OnRenewalSuccessEvent(params object[] objs)
    {
        // Acts only while CGlobalData.bBagBatteryRenewal is set, and clears it, so later
        // rechargesucceed events are ignored until the flag is set again.
        if (CGlobalData.bBagBatteryRenewal)
        {
            string strTip = CConfig.CString.FormatStr("strCommonBuyRenewalSuccess");
            CUIPanelContral.ShowCommonConfirmPanel(1, strTip, null, null, null, true, true);
            Utils.SetActiveSafety<BagPanelSubTip>(m_goTipPanel, false);
            CGlobalData.bBagBatteryRenewal = false;
        }
        return null;
    }

	void OnBtnCloseClick()
	{
		CUIManager.singleton.PopUIPanel(gameObject);
	}

	void OnBtnMoneyAddClick()
	{
		// The first argument picks the top-up currency: 0 for the money button, 1 for the EMoney
		// button.
		CUIPanelContral.ShowUIRechargePanel(0, false, false);
	}

	void OnBtnEMoneyAddClick()
	{
		CUIPanelContral.ShowUIRechargePanel(1, false, false);
	}

	void OnBtnVipClick()
	{
		CUIPanelContral.ShowVIPPane(0);
	}

	void OnBtnGuizuClick()
	{
		CUIPanelContral.ShowMonthCardPanel();
	}

	void OnBtnSetNameClick()
	{
		CUIPanelContral.ShowSetNamePanel();
	}

	void SetData() 
	{
		// The top bar and the left panel show the same money and red gem values.
		m_txtMoneyTop.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unMoney);
		m_txtEMoneyTop.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unRedGem);

		CResManager.singleton.LoadRoleIconUIRes(m_roleIcon, (int)CData.playerInfo.nSex, string.Empty, false, true);
        m_txtPlayerName.text = CConfig.CString.FormatStr("strFontBold", CData.playerInfo.GetUserName());
		m_txtLev.text = CConfig.CString.FormatStr("strFontBold", CConfig.CString.FormatStr("commLevelEn", CData.playerInfo.GetLev()));
		m_txtAccountID.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.GetUserID());
		m_txtMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unMoney);
		m_txtEMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unRedGem);
        if (CData.playerInfo.PlayerVipLevel != 0)
        {
            m_txtVIP.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.PlayerVipLevel);
        }
        else 
        {
            m_txtVIP.text = CConfig.CString.FormatStr("strFontBold", CConfig.CString.FormatStr("strBagVipZero"));
        }
        uint nBuYuExpericeCur = CData.playerInfo.unBuYuExperience;
        int  nBuYuExpericeMax = CConfig.XMLRoleUp.GetExpTotalValueByCurLev((int)CData.playerInfo.GetLev());
		m_txtExp.text = CConfig.CString.FormatStr("strFontBold", nBuYuExpericeCur + "/" + nBuYuExpericeMax);
        // Example: 50 experience of a 200 total gives a bar value of 0.25; the experience text is
        // filled but hidden on the next line.
        m_progressLev.value = (float)nBuYuExpericeCur / nBuYuExpericeMax;
		Utils.SetActiveSafety(m_txtExp.gameObject, false);

		string strDays = CConfig.CString.FormatStr("commDayEn", CData.playerInfo.MonthCardRemainDays);
		string strZeroTime = CConfig.CString.FormatStr("strBagMonthCardTimeZero");
		// Zero remaining month-card days shows the zero-time string instead of a day count.
		m_txtGuizu.text = CData.playerInfo.MonthCardRemainDays == 0 ? CConfig.CString.FormatStr("strFontBold", strZeroTime) :
                                                                      CConfig.CString.FormatStr("strFontBold", strDays);

		// The set-name button is visible only while the player has no name.
		Utils.SetActiveSafety(m_btnSetName.gameObject, string.IsNullOrEmpty(CData.playerInfo.GetUserName()));

        // Runs last, after all header texts, to decide which of the VIP and Guizu rows are shown
        // and where they sit.
        SetFunOpen();
	}

    void SetScViewData()
    {
        m_nIndex = 0;
        Vector3 itemClonePos = m_itemCell.transform.localPosition;
        // Hidden cells are moved back to the template position so none stays outside the clip
        // area, and the pool index restarts at 0.
        m_scView.ResetPosition();
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            Utils.SetActiveSafety(m_lstCell[i].gameObject, false);
            m_lstCell[i].transform.localPosition = itemClonePos; //重置一个位置,防止别的位置会把超出clipPanel的区域显示出来.
        }

        for (int i = 0; i < m_lstItem.Count; i++)
        {
            BagPanelSubItem cell = GetCell();
            if (cell != null)
            {
                Utils.SetActiveSafety(cell.gameObject, true);
                // Three cells per row; e.g. item 4 lands in row 1, column 1, at the template
                // position plus 100 on x and minus 100 on y.
                int nRow = i / EVERY_ROW_AMOUNT;
                int nColumn = i % EVERY_ROW_AMOUNT;
                cell.transform.localPosition = new Vector3(itemClonePos.x + m_nSpacing * nColumn, itemClonePos.y - m_nSpacing * nRow, itemClonePos.z);
                // The second argument is true only for the first 12 items, which fill the first
                // four rows.
                cell.SetData(m_lstItem[i], i < 12);
            }
        }
    }

    BagPanelSubItem GetCell()
    {
        BagPanelSubItem item;
        // Reuses an existing cell when the pool has one at m_nIndex; otherwise clones the template
        // under the scroll view and adds it to the pool.
        if (m_lstCell.Count > m_nIndex)
        {
            item = m_lstCell[m_nIndex];
        }
        else
        {
            item = NGUITools.AddChild(m_scView.gameObject, m_itemCell).GetComponent<BagPanelSubItem>();
            m_lstCell.Add(item);
        }
        m_nIndex++;
        return item;
    }

    void OnCheckEffectInAreaBegin()
    {
    }

    void OnCheckEffectInAreaEnd()
    {
        OnCheckEffectInArea();
    }

    void OnCheckEffectInArea()
    {
        // Each pooled cell, shown or hidden, gets UpdateEffect with the result of the visibility
        // test on its position.
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            BagPanelSubItem cell = m_lstCell[i];
            if (null != cell)
            {
                bool bInVisiableArea = IsInVisiableArea(cell.transform.localPosition.x, cell.transform.localPosition.y);
                cell.UpdateEffect(bInVisiableArea);
            }
        }
    }

    bool IsInVisiableArea(float nPosX, float nPosY)
    {
        UIScrollView scview = m_scView;

        if (null == m_scView)
        {
            return false;
        }

        // Only the Y coordinate is compared. With a 410 view height and 100 cell height the band
        // is -155 to 155, shifted by the panel center's local Y; e.g. an offset of 20 gives -135
        // to 175.
        int iHight = 410;
        int iCellHeight = 100; //每个cell的高度.
        Vector3[] corners = scview.panel.worldCorners;
        // The center of the clip panel is taken from its world corners and turned into the panel's
        // local space, so scrolling moves the band along with the content.
        Vector3 center = (corners[2] + corners[0]) * 0.5f;
        Transform wdTransform = scview.panel.cachedTransform;
        Vector3 cOff = wdTransform.InverseTransformPoint(center);
        int roationMax = -iHight / 2;
        int roationMin = iHight / 2;
        roationMax += iCellHeight / 2;
        roationMin -= iCellHeight / 2;
        roationMax += (int)cOff.y;
        roationMin += (int)cOff.y;

        bool bInVisiableArea = false;
        if (nPosY >= roationMax && nPosY <= roationMin)
        {
            bInVisiableArea = true;
        }

        return bInVisiableArea;
    }

    void SetFunOpen()
    {
        List<GameObject> lstObject = new List<GameObject>();
        // Each row is shown and queued for stacking only if its function ID is open in the config.
        if (CConfig.Config.IsFunOpen(10010))
        {
            Utils.SetActiveSafety(m_goVIP, true);
            lstObject.Add(m_goVIP);
        }
        else
        {
            Utils.SetActiveSafety(m_goVIP, false);
        }

        if (CConfig.Config.IsFunOpen(10002))
        {
            Utils.SetActiveSafety(m_goGuizu, true);
            lstObject.Add(m_goGuizu);
        }
        else
        {
            Utils.SetActiveSafety(m_goGuizu, false);
        }

        for (int i = 0; i < lstObject.Count; i++)
        {
            if (lstObject[i] != null)
            {
                // Visible rows are stacked downward from m_posFirst in 44 steps, so if only Guizu
                // is open it takes the VIP row's place.
                lstObject[i].transform.localPosition = new Vector3(m_posFirst.x, m_posFirst.y - SPACEING_Y * i, m_posFirst.z);
            }
        }
    }
}
