/*
 * Item detail popup for the bag. SetData builds a fresh CItemUnitData from the XML config:
 * equipment keeps the end timestamp it was given, other items come from the item XML. It then
 * fills in the name, remaining time and description, loads the icon, and calls SetButtons.
 * SetButtons decides which action buttons are visible and lays them out in a row in a fixed order.
 * The buttons either raise events handled elsewhere ("bagOpenSendPanel" with a decompose flag,
 * "bagPopUiPanel") or send requests through CData.item and CSDKInterface.
 * CGlobalData.bBagBatteryRenewal is set when a renewal payment starts and cleared when the popup
 * closes.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 背包子页面->详细提示
/// </summary>
public class BagPanelSubTip : MonoBehaviour 
{
    private GameObject goMask;
    private ExButton m_btnClose;

    private UILabel txtName;    
    private UILabel txtLeftTime;
    private UILabel txtDesc;

    private UITexture m_icon;
    private Vector3 m_posDesc1;
    private Vector3 m_posDesc2;

    /// <summary>
    /// Holds the visible buttons in left-to-right order. SetButtons rebuilds it on each call and
    /// uses it only for layout.
    /// </summary>
    private List<ExButton> m_lstBtn = new List<ExButton>();
    /// <summary>
    /// Layout anchors: one button sits at m_pos1, two start at m_pos2 spaced 170 apart, and three
    /// or more start at m_pos3 spaced 130 apart. For example, three buttons land at x = -145, -15
    /// and 115.
    /// </summary>
    private Vector3 m_pos1 = new Vector3(-15, -150, 0);
    private Vector3 m_pos2 = new Vector3(-100, -150, 0);
    private int m_nSpaceX2 = 170;
    private Vector3 m_pos3 = new Vector3(-145, -150, 0);
    private int m_nSpaceX3 = 130;

    private ExButton m_btnSend;
    private ExButton m_btnBuy;
    private ExButton m_btnFenjie;
    private ExButton m_btnUse;
    private ExButton m_btnEquip;
    private ExButton m_btnRenewal;
    private UICommonItem m_item;

    private CItemUnitData m_itemConfig;

    //初始化
    void Awake()
    {
        this.goMask = this.transform.FindChild("sprMark").gameObject;
        UIEventListener.Get(goMask).onClick = this.OnBtnCloseClick;
        this.m_btnClose = this.transform.FindChild("Close").GetComponent<ExButton>();
        UIEventListener.Get(this.m_btnClose.gameObject).onClick = this.OnBtnCloseClick;

        this.m_btnSend = this.transform.FindChild("BtnSend").GetComponent<ExButton>();
        this.m_btnSend.onClick.Add(new EventDelegate(this.OnBtnSendClick));
        this.m_btnBuy = this.transform.FindChild("BtnBuy").GetComponent<ExButton>();
        this.m_btnBuy.onClick.Add(new EventDelegate(this.OnBtnBuyClick));
        this.m_btnFenjie = this.transform.FindChild("BtnFenjie").GetComponent<ExButton>();
        this.m_btnFenjie.onClick.Add(new EventDelegate(this.OnBtnFenjieClick));
        this.m_btnUse = this.transform.FindChild("BtnUse").GetComponent<ExButton>();
        this.m_btnUse.onClick.Add(new EventDelegate(this.OnBtnUseClick));
        this.m_btnEquip = this.transform.FindChild("BtnEquip").GetComponent<ExButton>();
        this.m_btnEquip.onClick.Add(new EventDelegate(this.OnBtnEquipClick));
        this.m_btnRenewal = this.transform.FindChild("BtnRenewal").GetComponent<ExButton>();
        this.m_btnRenewal.onClick.Add(new EventDelegate(this.OnBtnRenewalClick));

        this.txtName = this.transform.FindChild("Detail/Name").GetComponent<UILabel>();
        this.txtLeftTime = this.transform.FindChild("Detail/Desc/Scroll View/Value").GetComponent<UILabel>();
        this.txtDesc = this.transform.FindChild("Detail/Desc/Scroll View/Content").GetComponent<UILabel>();
        this.m_item = this.transform.FindChild("Detail/Item").GetComponent<UICommonItem>();
        this.m_icon = this.transform.FindChild("Detail/Item/Icon").GetComponent<UITexture>();

        // Captures the starting positions of both labels. SetData moves the description into the
        // remaining-time slot when there is no time to show.
        this.m_posDesc1 = this.txtLeftTime.transform.localPosition;
        this.m_posDesc2 = this.txtDesc.transform.localPosition;
    }

    void OnBtnCloseClick(GameObject go)
    {
        // Closing resets the renewal flag, whether or not a payment was started.
        CGlobalData.bBagBatteryRenewal = false;
        this.gameObject.SetActive(false);
    }

    void OnBtnSendClick()
    {
        int num = CData.item.GetBagItemNum(m_itemConfig.nItemID);
        // The player's TotalInfullNum is checked against XMLItem.nSendLimitNum first. Only after
        // that passes does the bag count get compared with the item's nCanSendLimit.
        if (CData.playerInfo.TotalInfullNum < CConfig.XMLItem.nSendLimitNum)
        {
            string strCountTips = CConfig.CString.FormatStr("strBagSendNeedCondition", CConfig.XMLItem.nSendLimitNum);
            CUIPanelContral.ShowCommonConfirmPanel(1, strCountTips);
        }
        else if (num < m_itemConfig.nCanSendLimit)
        {
            string strCountTips = CConfig.CString.FormatStr("strBagSendItemNumLimit", m_itemConfig.nCanSendLimit);
            CUIPanelContral.ShowCommonConfirmPanel(1, strCountTips);
        }
        else
        {
            //进入发送面板
            EventDispatcher.GameWorld.DispatchEvent("bagOpenSendPanel", this.m_itemConfig, false);
        }
    }

    void OnBtnBuyClick()
    {
        CData.item.SendShopBuyItemMsg(m_itemConfig.nItemID);
    }

    void OnBtnFenjieClick()
    {
        //显示分解界面
        EventDispatcher.GameWorld.DispatchEvent("bagOpenSendPanel", this.m_itemConfig, true);
    }

    void OnBtnUseClick()
    {
        // Opens the forge panel, then dispatches "bagPopUiPanel".
        CUIPanelContral.ShowForgePanel();
        EventDispatcher.GameWorld.DispatchEvent("bagPopUiPanel");
    }

    void OnBtnEquipClick()
    {
        // If this item is the one equipped, the button equips the default cannon instead. Both
        // paths turn an item type ID into an ID with GetIDByItemTypeID before sending.
        if (CData.playerInfo.unEquipGunSeatId == m_itemConfig.nItemID)
        {
            int nID = CData.item.GetIDByItemTypeID(CConfig.Config.GetCannonDefaultID());
            CData.item.SendEquipedGunMsg(nID);
        }
        else
        {
            int nID = CData.item.GetIDByItemTypeID(m_itemConfig.nItemID);
            CData.item.SendEquipedGunMsg(nID);
        }
    }

    void CommonRenewalEvent()
    {
        // Items with no battery config do nothing, even though the buy panel was already
        // confirmed.
        var config = CConfig.XMLRecharger.GetBatteryUnitConfigByID(m_itemConfig.nItemID);
        if (config == null)
            return;

        if (CSDKInterface.singleton.IsBasePlatform())
            return;

        //判断一下渠道要不要检查接口
        CGlobalData.bBagBatteryRenewal = true;
        if (CSDKInterface.singleton.IsSupportAiBeiPay())
        {
            CUIManager.singleton.ShowPanelLoadingPanel();
            CSDKInterface.singleton.CheckSupportAiBeiPayByIP();
        }
        else
        {
            // The price comes from the battery config, not the discounted price shown in the buy
            // panel.
            CSDKInterface.singleton.Pay(config.ID.ToString(), config.GoodsName, config.Describe, config.Price, 0);
        }
    }

    void OnBtnRenewalClick()
    {
        // The literal 30 is passed as the second format argument of the renewal text.
        string renewStr = CConfig.CString.FormatStr("strCommonBuyContentRenewal", m_itemConfig.strName, 30);

        //炮台的优惠价格应该是拿炮台ID号的...
        int nNowPrice = CConfig.XMLRecharger.GetBatteryFavorablePriceByGunID(this.m_itemConfig.nItemID);

        CUIPanelContral.ShowCommonBuyPanel(nNowPrice, renewStr, this.CommonRenewalEvent);
    }

    //外部更换按钮的状态
    public void ResetBtnEquipStatus()
    {
        UISprite sprit = this.m_btnEquip.GetComponent<UISprite>();
        if (sprit != null)
        {
            // Uses the same sprite rule as SetButtons, so it can be called after an equip change
            // to refresh the icon without rebuilding the buttons.
            sprit.spriteName = CData.playerInfo.unEquipGunSeatId == m_itemConfig.nItemID ? "xx" : "zb";
        }
    }

    private void SetButtons()
    {
        this.m_lstBtn.Clear();
        int num = CData.item.GetBagItemNum(m_itemConfig.nItemID);
        // The order of the checks below sets the on-screen order: send, renewal, buy, decompose,
        // use, equip.
        if (m_itemConfig.nCanPrecent > 0)
        {
            Utils.SetActiveSafety(this.m_btnSend.gameObject, true);
            m_lstBtn.Add(this.m_btnSend);
        }
        else
        {
            Utils.SetActiveSafety(this.m_btnSend.gameObject, false);
        }

        //是否显示续费按钮
        bool isbYeXu = false;
        // Renewal shows only for equipment that has a non-zero end timestamp which the last server
        // time has reached or passed. When it shows, the equip button is hidden.
        if (m_itemConfig.bEquip && m_itemConfig.unEndTimeStamp != 0 && CData.playerInfo.nServerTimeLastQuery >=  m_itemConfig.unEndTimeStamp)
        {
            Utils.SetActiveSafety(this.m_btnRenewal.gameObject, true);
            m_lstBtn.Add(this.m_btnRenewal);
            isbYeXu = true;
        }
        else
        {
            Utils.SetActiveSafety(this.m_btnRenewal.gameObject, false);
        }

        if (num == 0)
        {
            Utils.SetActiveSafety(this.m_btnBuy.gameObject, true);
            m_lstBtn.Add(this.m_btnBuy);
        }
        else
        {
            Utils.SetActiveSafety(this.m_btnBuy.gameObject, false);
        }
        // The decompose range is 350 to 353 and the use range is 350 to 354, so item 354 gets Use
        // but not Decompose. Both need at least one in the bag.
        if (350 <= m_itemConfig.nItemID && m_itemConfig.nItemID <= 353 && num > 0 )
        {
            Utils.SetActiveSafety(this.m_btnFenjie.gameObject, true);
            m_lstBtn.Add(this.m_btnFenjie);
        }
        else
        {
            Utils.SetActiveSafety(this.m_btnFenjie.gameObject, false);
        }

        if (350 <= m_itemConfig.nItemID && m_itemConfig.nItemID <= 354 && num > 0)
        {
            Utils.SetActiveSafety(this.m_btnUse.gameObject, true);
            m_lstBtn.Add(this.m_btnUse);
        }
        else
        {
            Utils.SetActiveSafety(this.m_btnUse.gameObject, false);
        }
        if (m_itemConfig.bEquip && isbYeXu == false)
        {
            UISprite sprit = this.m_btnEquip.GetComponent<UISprite>();
            if (sprit != null)
            {
                sprit.spriteName = CData.playerInfo.unEquipGunSeatId == m_itemConfig.nItemID ? "xx" : "zb";
            }
            Utils.SetActiveSafety(this.m_btnEquip.gameObject, true);
            m_lstBtn.Add(this.m_btnEquip);
        }
        else
        {
            Utils.SetActiveSafety(this.m_btnEquip.gameObject, false);
        }

        // With no visible buttons the final loop does nothing.
        if (this.m_lstBtn.Count == 1)
        {
            this.m_lstBtn[0].transform.localPosition = m_pos1;
        }
        else if (this.m_lstBtn.Count == 2)
        {
            for (int i = 0; i < this.m_lstBtn.Count; i++)
            {
                this.m_lstBtn[i].transform.localPosition = new Vector3(m_pos2.x + m_nSpaceX2 * i,m_pos2.y,m_pos2.z);
            }
        }
        else
        {
            for (int i = 0; i < this.m_lstBtn.Count; i++)
            {
                this.m_lstBtn[i].transform.localPosition = new Vector3(m_pos3.x + m_nSpaceX3 * i, m_pos3.y, m_pos3.z);
            }
        }
    }
    public void SetData(CItemUnitData item)
    {
        // A new object is built on every call, so this popup's copy is separate from the bag's
        // item data.
        CItemUnitData tipItem = new CItemUnitData();
        if (item.bEquip)
        {
            tipItem.InitDataFromConfigXML(item.nItemID);
            tipItem.unEndTimeStamp = item.unEndTimeStamp;
        }
        else
        {
            tipItem.InitDataFromItemXML(item.nItemID);
        }
        this.m_itemConfig = tipItem;
        txtName.text = m_itemConfig.strName;

        // The remaining time comes from the bag's own entry, not from tipItem.
        CItemUnitData BagItem = CData.item.GetBagItemByID(m_itemConfig.nItemID);
        //剩余时间		
        if (BagItem != null && BagItem.unEndTimeStamp != 0)
        {
            string strLeftTime = Utils.FormatString(0, CConfig.CString.FormatStr("day_other"));
            // An expired item keeps the default text, which is built from 0 and the "day_other"
            // string.
            if (BagItem.unEndTimeStamp > Utils.GetLocalTimeWithTimeStamp())
            {
                strLeftTime = Utils.FormatTimeBySec(BagItem.unEndTimeStamp - Utils.GetLocalTimeWithTimeStamp());
            }
            txtLeftTime.text = CConfig.CString.FormatStr("strBagItemLeftTime", strLeftTime);
        }
        else
        {
            txtLeftTime.text = string.Empty;
        }
        //文字描述		
        string strDesc = string.Empty;
        if (m_itemConfig.nValue != 0)
        {
            string strValue = m_itemConfig.nValue.ToString();
            // Strips one trailing "000": 5000 becomes "5K" and 15000 becomes "15K". A value like
            // 2500 stays as it is, and 1000000 becomes "1000K".
            if (strValue.Length > 3 && strValue.Substring(strValue.Length - 3) == "000")
            {
                strValue = strValue.Remove(strValue.Length - 3);
                strValue += "K";
            }
            strDesc += CConfig.CString.FormatStr("strBagItemValue", strValue);
        }
        strDesc += m_itemConfig.strDesc;
        txtDesc.text = strDesc;
        // Without a remaining time, the description moves up to where the time label sat.
        txtDesc.transform.localPosition = (BagItem == null || BagItem.unEndTimeStamp == 0) ? m_posDesc1 : m_posDesc2;

        // The common item is cleared with ID 0. The real icon is loaded separately into m_icon
        // below.
        m_item.SetData(0, 0, false,true);
        SetButtons();

        CResManager.singleton.LoadItemUIRes(this.m_icon, m_itemConfig.nItemID);
    }
}
