/*
 * Shop window with two tabs, whose contents are the ShopPanelSubGun and ShopPanelSubProp
 * containers. Each time the UI manager reports this panel loaded, it fills both containers and
 * returns to the gun tab. It listens for "SHOPGUN" to remember the selected offer in m_itemConfig.
 * The two "strRechargeBuyItemAiBei..." events read that remembered offer to start a payment
 * through CSDKInterface. Close and show use "str_close_ui_animation" and "str_open_ui_animation"
 * events rather than destroying or showing the panel directly.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    ShopPanelSubGun m_goGunContainer;
    ShopPanelSubProp m_goPropContainer;

    ExButton m_btnClose;

    ExButton m_btnGun;
    UISprite m_sprBtnGunBg;
    UISprite m_sprBtnGunName;
    ExButton m_btnProp;
    UISprite m_sprBtnPropBg;
    UISprite m_sprBtnPropName;

    /// <summary>
    /// Either SHOP_TYPE_GUN (1) or SHOP_TYPE_PROP (2). SetButtonStatus reads it to style both tab
    /// buttons.
    /// </summary>
    int m_nShopType = SHOP_TYPE_GUN;

    /// <summary>
    /// Set by the "SHOPGUN" event and read by both payment handlers. If no offer has arrived yet,
    /// those handlers do nothing.
    /// </summary>
    CXMLRechargeUnitCorfig m_itemConfig;

    private static int SHOP_TYPE_GUN = 1;
    private static int SHOP_TYPE_PROP = 2;

    void Awake()
    {
        m_goGunContainer = transform.Find("MainPanel/GunContainer").GetComponent<ShopPanelSubGun>();
        m_goPropContainer = transform.Find("MainPanel/PropContainer").GetComponent<ShopPanelSubProp>();

        m_btnClose = transform.FindChild("MainPanel/Close").GetComponent<ExButton>();
        UIEventListener.Get(m_btnClose.gameObject).onClick = OnBtnCloseClick;

        m_btnGun = transform.FindChild("MainPanel/Buttons/BtnGun").GetComponent<ExButton>();
        m_btnGun.onClick.Add(new EventDelegate(OnBtnGunClick));
        m_sprBtnGunBg = m_btnGun.transform.GetComponent<UISprite>();
        m_sprBtnGunName = m_btnGun.transform.FindChild("SprName").GetComponent<UISprite>();
        m_btnProp = transform.FindChild("MainPanel/Buttons/BtnProp").GetComponent<ExButton>();
        m_btnProp.onClick.Add(new EventDelegate(OnBtnPropClick));
        m_sprBtnPropBg = m_btnProp.transform.GetComponent<UISprite>();
        m_sprBtnPropName = m_btnProp.transform.FindChild("SprName").GetComponent<UISprite>();
        // Both buttons are given the TabBttton type.
        m_btnGun.SetBtnType(ExButton.BtnType.TabBttton);
        m_btnProp.SetBtnType(ExButton.BtnType.TabBttton);

        // Every event registered here is removed in OnDestroy.
        EventDispatcher.GameWorld.Regist("SHOPGUN", OnShopGun);
        EventDispatcher.GameWorld.Regist("strRechargeBuyItemAiBeiNotAllow", OnShowBuyPanelAiBeiNotAllow);
        EventDispatcher.GameWorld.Regist("strRechargeBuyItemAiBeiAllow", OnShowBuyPanelAiBeiAllow);
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete); //界面加载完毕
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);  //显示UIToScreen
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("SHOPGUN", OnShopGun);
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("strRechargeBuyItemAiBeiNotAllow", OnShowBuyPanelAiBeiNotAllow);
        EventDispatcher.GameWorld.UnRegist("strRechargeBuyItemAiBeiAllow", OnShowBuyPanelAiBeiAllow);
    }

    object OnLoadUIComplete(params object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nUIID != CUIIDDefine.UI_SHOP_PANEL_ID)
        {
            return null;
        }

        // Each load resets to the gun tab and refills both containers, so reopening the shop never
        // keeps the previous tab.
        m_nShopType = SHOP_TYPE_GUN;
        SetButtonStatus();
        m_goGunContainer.SetData();
        m_goPropContainer.SetData();
        Utils.SetActiveSafety(m_goGunContainer.gameObject, true);
        Utils.SetActiveSafety(m_goPropContainer.gameObject, false);
        return null;
    }

    object OnEventShowUIToScreen(params object[] objs)//显示界面事件回调
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nUIID == CUIIDDefine.UI_SHOP_PANEL_ID)
        {
            // The open animation is requested only for this panel's ID. Other panels' show events
            // are ignored.
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_SHOP_PANEL_ID);
        }
        return null;
    }

    void OnBtnCloseClick(GameObject go)
    {
        // Closing only dispatches the close-animation event for this panel ID. The panel itself is
        // not destroyed here.
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_SHOP_PANEL_ID);
    }

    object OnShopGun(params object[] objs)
    {
        // A null offer leaves m_itemConfig null, which also disables both payment handlers until a
        // valid offer arrives.
        m_itemConfig = EventDispatcher.GetParamValue<CXMLRechargeUnitCorfig>(0, objs);
        if (m_itemConfig == null)
        {
            return null;
        }
        OpenPayDlg();

        return null;
    }

    object OnShowBuyPanelAiBeiNotAllow(params object[] objs)//页游支付
    {
        if (m_itemConfig == null)
        {
            return null;
        }

        CUIManager.singleton.HidePanelLoadingPanel();
        // Pays with the remembered offer's ID as a string plus its name, description and price.
        // The final argument is 0.
        CSDKInterface.singleton.Pay(m_itemConfig.ID.ToString(),
                m_itemConfig.GoodsName, m_itemConfig.Describe,
                m_itemConfig.Price, 0);
        return null;
    }

    object OnShowBuyPanelAiBeiAllow(params object[] objs)//页游支付
    {
        if (m_itemConfig == null)
        {
            return null;
        }

        // This handler pays only when CSDKInterface reports IsRestrictionAiBeiPay as true.
        // Otherwise it returns without hiding the loading panel.
        if (!CSDKInterface.singleton.IsRestrictionAiBeiPay())
        {
            return null;
        }

        CUIManager.singleton.HidePanelLoadingPanel();
        CSDKInterface.singleton.Pay(m_itemConfig.ID.ToString(),
                m_itemConfig.GoodsName, m_itemConfig.Describe,
                m_itemConfig.Price, 0);
        return null;
    }

    void OnBtnGunClick()
    {
        m_nShopType = SHOP_TYPE_GUN;
        SetButtonStatus();
        Utils.SetActiveSafety(m_goGunContainer.gameObject, true);
        Utils.SetActiveSafety(m_goPropContainer.gameObject, false);
    }

    void OnBtnPropClick()
    {
        m_nShopType = SHOP_TYPE_PROP;
        SetButtonStatus();
        Utils.SetActiveSafety(m_goGunContainer.gameObject, false);
        Utils.SetActiveSafety(m_goPropContainer.gameObject, true);
    }

    /// <summary>
    /// The active tab gets "cvbcg", its "…1" name sprite and a width of 74. The inactive tab gets
    /// "cvbcg2", its "…2" sprite and a width of 58.
    /// </summary>
    void SetButtonStatus()
    {
        m_sprBtnGunBg.spriteName = (m_nShopType == SHOP_TYPE_GUN) ? "cvbcg" : "cvbcg2";
        m_sprBtnGunName.spriteName = (m_nShopType == SHOP_TYPE_GUN) ? "zdf1" : "zdf2";
        m_sprBtnGunBg.width = (m_nShopType == SHOP_TYPE_GUN) ? 74 : 58;
        m_sprBtnPropBg.spriteName = (m_nShopType == SHOP_TYPE_PROP) ? "cvbcg" : "cvbcg2";
        m_sprBtnPropName.spriteName = (m_nShopType == SHOP_TYPE_PROP) ? "zghgh1" : "zghgh2";
        m_sprBtnPropBg.width = (m_nShopType == SHOP_TYPE_PROP) ? 74 : 58;
    }

    void OpenPayDlg()
    {
       
    }
}
