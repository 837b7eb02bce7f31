/*
 * Exchanges a bag item for a phone top-up card. On load, InitShowData picks the config entry whose
 * ItemID matches CGlobalData.n_ConversionItemID, then fills the sub-item, fish icon and tip and
 * calls StorageList. The "storageUpdate" event redraws remaining exchanges and stock for the
 * carrier held in spType. The exchange button checks VIP level, bag count and remaining exchanges
 * before sending a request. "conversionDataUpdate" then shows the card details or a failure
 * message, deducts the required items locally on success and redraws stock.
 */
using System.Collections.Generic;
using Network;
using Protocol;
using UnityEngine;

public class ConversionPanel : MonoBehaviour
{
    #region  变量
    private string m_strCardType;
    private UILabel leftTimes;
    private GameObject item1;
    private UITexture fishIcon;
    private UILabel TipItem;
    /// <summary>
    /// Config entry chosen in InitShowData; the exchange button and the result handler both read
    /// it, so they depend on load having matched an entry.
    /// </summary>
    private CXMLPhoneCardUnitConfig m_itemConfig;    
    private ConversionPanelSubItem conversionSubItem = new ConversionPanelSubItem();
    /// <summary>
    /// Loaded from config when the component instance is constructed, before Awake runs.
    /// </summary>
    List<CXMLPhoneCardUnitConfig> listData = CConfig.XMLPhoneCard.GetPhoneCardData();
    /// <summary>
    /// Static, so the entry count is shared by all instances; StorageDate sets it, and it is passed
    /// on to ShowStorage.
    /// </summary>
    public static int listNum;
    private string failText;
    /// <summary>
    /// Selected carrier code, 1 to 3, set by OnSpSelectChanged; being static, the choice carries
    /// over to later panel instances, and it starts at 1.
    /// </summary>
    private static uint spType = 1;
    /// <summary>
    /// Toggle-name lookup, built on the first selection change.
    /// </summary>
    private static Dictionary<string, int> hz;
    #endregion

    void Awake()
    {        
        TipItem = this.transform.Find("MainPanel/fishTexture/TipItem").GetComponent<UILabel>();
        item1 = transform.Find("MainPanel/item1").gameObject; ;
        leftTimes = transform.Find("MainPanel/LeftTimes/times").gameObject.GetComponent<UILabel>();
        fishIcon = transform.Find("MainPanel/fishTexture/fishIcon").GetComponent<UITexture>();
        
        var btnClose = transform.Find("MainPanel/btnClose").GetComponent<ExButton>();
        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));

        var btnConversion = transform.Find("MainPanel/btnConversion").GetComponent<ExButton>();
        btnConversion.onClick.Add(new EventDelegate(OnBtnConversionClick));

        var btnConversionRecord = transform.Find("MainPanel/btnConversionRecord").GetComponent<ExButton>();
        btnConversionRecord.onClick.Add(new EventDelegate(OnBtnConversionRecordClick));

        var btnPromoteVip = transform.Find("MainPanel/PromoteVip/btnPromoteVip").GetComponent<ExButton>();
        btnPromoteVip.onClick.Add(new EventDelegate(OnBtnPromoteVipClick));

        var viettelToggle = transform.Find("MainPanel/SpList/viettel").GetComponent<UIToggle>();
        // Each change handler receives its own toggle, so that object's name picks the carrier.
        EventDelegate.Set(viettelToggle.onChange, () => OnSpSelectChanged(viettelToggle));

        var mobifoneToggle = transform.Find("MainPanel/SpList/mobifone").GetComponent<UIToggle>();
        EventDelegate.Set(mobifoneToggle.onChange, () => OnSpSelectChanged(mobifoneToggle));

        var vinaphoneToggle = transform.Find("MainPanel/SpList/vinaphone").GetComponent<UIToggle>();
        EventDelegate.Set(vinaphoneToggle.onChange, () => OnSpSelectChanged(vinaphoneToggle));

        // The same objects also carry buttons; their clicks redraw stock for the current spType
        // from the stored storage list.
        var btnViettel = transform.Find("MainPanel/SpList/viettel").GetComponent<ExButton>();
        btnViettel.onClick.Add(new EventDelegate(OnBtnViettelClick));

        var btnMobifone = transform.Find("MainPanel/SpList/mobifone").GetComponent<ExButton>();
        btnMobifone.onClick.Add(new EventDelegate(OnBtnMobifoneClick));

        var btnVinaphone = transform.Find("MainPanel/SpList/vinaphone").GetComponent<ExButton>();
        btnVinaphone.onClick.Add(new EventDelegate(OnBtnVinaphoneClick));

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.Regist("LoadUIComplete", InitShowData);
        EventDispatcher.GameWorld.Regist("storageUpdate", StorageDate);
        EventDispatcher.GameWorld.Regist("conversionDataUpdate", ConversionData);
    }
    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", InitShowData);
        EventDispatcher.GameWorld.UnRegist("storageUpdate", StorageDate);
        EventDispatcher.GameWorld.UnRegist("conversionDataUpdate", ConversionData);
    }

    void OnBtnViettelClick()
    {
        ShowStorage(CData.Conversion.GetStorageList(), (int)spType, listNum);
    }
    void OnBtnMobifoneClick()
    {
        ShowStorage(CData.Conversion.GetStorageList(), (int)spType, listNum);
    }
    void OnBtnVinaphoneClick()
    {
        ShowStorage(CData.Conversion.GetStorageList(), (int)spType, listNum);
    }
    /// <summary>
    /// 设置鱼的图片接口(传进鱼的类型)
    /// </summary>
    void SetFishTexture(int fishType)
    {
        Utils.AttachComponentByPath<UITexture>(ref fishIcon, this.transform, "TextureFish");
        CResManager.singleton.LoadFishUIRes(fishIcon, fishType);
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    private object StorageDate(object[] objs)
    {
        List<CXMLPhoneCardUnitConfig> itemList = CConfig.XMLPhoneCard.GetPhoneCardData();
        if (null == itemList)
        {
            return null;
        }


        // Refreshes the shared entry count, then redraws remaining exchanges and stock for the
        // current carrier.
        listNum = itemList.Count;
        Debug.Log("spType: " + spType);
        ShowStorage(CData.Conversion.GetStorageList(), (int)spType, listNum);
        return null;
    }

    /// <summary>
    /// 兑换数据
    /// </summary>
    private object ConversionData(object[] objs)
    {
        stExchangeTelCard st = CData.Conversion.GetConversionList();
        // A positive card count means success. Each returned card whose carrier and value match
        // the current selection is shown with its card number and password.
        if( st.m_numNum > 0)
        {
            for(int i = 0; i < st.m_numNum; i++)
            {
                TelCardInfo tt = st.m_listInfo[i];
                if (tt.m_type == spType && tt.m_num == m_itemConfig.Value)
                {
                    string msg = CConfig.CString.FormatStr("conversion_successed", tt.m_mcard, tt.m_password);
                    CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(msg);
                }
            }
            // The required items for the matching entry are subtracted locally by passing a
            // negative amount, e.g. Require_itemNum 5 becomes -5. The sub-item is then redrawn, so
            // its owned/required ratio updates.
            for(int i = 0; i < listData.Count; i++)
            {
                if(listData[i].ItemID == m_itemConfig.ItemID)
                {
                    CData.item.UpdateItemNum(listData[i].Require_itemID, (-1 * listData[i].Require_itemNum));
                    conversionSubItem.ShowData(listData[i]);
                }
            }

        }
        else
        {
            // On failure, result codes 1 to 5 each select their own message key, and any other
            // code selects the default key.
            switch (st.m_unResult)
            {
                case 1:
                    failText = CConfig.CString.FormatStr("conversion_failed_one");
                    break;
                case 2:
                    failText = CConfig.CString.FormatStr("conversion_failed_two");
                    break;
                case 3:
                    failText = CConfig.CString.FormatStr("conversion_failed_three");
                    break;
                case 4:
                    failText = CConfig.CString.FormatStr("conversion_failed_four");
                    break;
                case 5:
                    failText = CConfig.CString.FormatStr("conversion_failed_five");
                    break;
                default:
                    failText = CConfig.CString.FormatStr("covnersion_failed_default");
                    break;
            }

            CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(failText);
        }
        // The success and failure paths both end here, calling StorageList and redrawing stock for
        // the current carrier.
        CData.Conversion.StorageList();

        ShowStorage(CData.Conversion.GetStorageList(), (int)spType, listNum);

        return null;
    }
    /// <summary>
    /// 初始化显示界面
    /// </summary>
    private object InitShowData(object[] objs)
    {
        // Takes the sub-item component from item1; the matching loop below fills it.
        conversionSubItem = item1.GetComponent<ConversionPanelSubItem>();
        if (null == listData)
        {
            return null;
        }

        for (int i = 0; i < listData.Count; i++)
        {
            // If several entries share the ID, the last one wins; if none matches, m_itemConfig
            // keeps its earlier value.
            if (listData[i].ItemID == CGlobalData.n_ConversionItemID)
            {
                m_itemConfig = listData[i];
                conversionSubItem.ShowData(listData[i]);
                SetFishTexture(listData[i].FishID);
                TipItem.text = listData[i].Dex;
            }
        }
        CData.Conversion.StorageList();
        return null;
        
    }
    /// <summary>
    /// 选择运营商
    /// </summary>
    /// <param name="spSelector"></param>
    void OnSpSelectChanged(UIToggle spSelector)
    {
        Debug.Log("spSelector.name" + spSelector.name);
        string name = spSelector.name;
        if (name != null)
        {
            int num;
            if (hz == null)
            {
                hz = new Dictionary<string, int>(3) { 
                {"viettel", 0},
                {"mobifone", 1},
                {"vinaphone", 2}
                };
            }

            // Names map to 0 to 2 and then to carrier codes 1 to 3, so the second toggle sets
            // spType 2; an unknown name leaves spType unchanged.
            if (hz.TryGetValue(name, out num))
            {
                switch (num)
                {
                    case 0:
                        spType = 1;
                        break;
                    case 1:
                        spType = 2;
                        break;
                    case 2:
                        spType = 3;
                        break;
                }
            }
        }
    }
    private object OnEventShowUIToScreen(params object[] objs)
    {
        int uiId = EventDispatcher.GetParamValue<int>(0, objs);
        if (uiId == CUIIDDefine.UI_CONVERSION_PANEL_ID)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", new object[] { CUIIDDefine.UI_CONVERSION_PANEL_ID });
        }
        return null;
    }
    #region 顶部按钮
    /// <summary>
    /// 关闭
    /// </summary>
    void OnBtnCloseClick()
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", new object[] { CUIIDDefine.UI_CONVERSION_PANEL_ID });
    }
    /// <summary>
    /// 兑换
    /// </summary>
    void OnBtnConversionClick()
    {
        // All three conditions must hold before a request is sent. leftTimes.text is parsed as the
        // remaining count, so it must hold an integer, which ShowStorage writes.
        if (CData.playerInfo.PlayerVipLevel >= m_itemConfig.Minvip && CData.item.GetBagItemNum(m_itemConfig.Require_itemID) >= m_itemConfig.Require_itemNum && int.Parse(leftTimes.text) > 0)
        {
            CData.Conversion.ConversionList(spType, (uint)m_itemConfig.Value);
        }
        else
        {
            // Failures are checked in the order VIP, remaining exchanges, then item count, so only
            // the first failing rule is shown. They use the same keys as server result codes 5, 3
            // and 2.
            if(CData.playerInfo.PlayerVipLevel < m_itemConfig.Minvip)
            {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("conversion_failed_five"));
            }
            else if(int.Parse(leftTimes.text) <= 0)
            {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("conversion_failed_three"));
            }
            else if(CData.item.GetBagItemNum(m_itemConfig.Require_itemID) < m_itemConfig.Require_itemNum)
            {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("conversion_failed_two"));
            }           
            
        }
            
    }
    /// <summary>
    /// 兑换记录
    /// </summary>
    void OnBtnConversionRecordClick()
    {
        CUIPanelContral.ShowConversionRecordPanel();
    }

    /// <summary>
    /// VIP提升
    /// </summary>
    void OnBtnPromoteVipClick()
    {
        CUIPanelContral.ShowUIRechargePanel(1);
    }
    #endregion
    #region
    /// <summary>
    /// 库存
    /// </summary>
    void ShowStorage(Network.stTelcardStorage st, int spType, int count)
    {
        // The remaining exchange count is stored as label text, which the exchange button later
        // parses.
        leftTimes.text = st.m_left.ToString();

        for (int i = 0; i < st.m_numStorageInfo; i++)
        {
            GameObject priceNum = item1.transform.Find("ExchangeNum").gameObject;
            string num = priceNum.GetComponent<UILabel>().text;
            // Turns the label back into a full value: "50K" loses its last character and gains
            // "000", giving "50000", which is compared as text with each storage entry's value.
            num = num.Remove(num.Length - 1) + "000";
            // Only an entry matching both that value and the spType parameter writes its stock
            // count into the row's StockNum label.
            if (num == st.m_lstStrageInfo[i].m_value.ToString() && st.m_lstStrageInfo[i].m_type == spType)
            {
                priceNum.transform.parent.Find("Stock/StockNum").GetComponent<UILabel>().text = st.m_lstStrageInfo[i].m_storage.ToString();
            }
        }
    }
    #endregion 
}
