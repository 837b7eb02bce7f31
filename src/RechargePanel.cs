/*
 * Drives the recharge screen. On the panel's load event it chooses which payment buttons to show
 * from a build flag and the player's level. It then fills a reusable list of purchase tiles from
 * gold or diamond config for the selected payment method, and refreshes the VIP or first-charge
 * header. Clicking a tile stores the chosen tier in rechargeUnit; PurchaseItem then shows a
 * loading overlay and hands off either to a native Android activity call or to a coroutine that
 * fetches a payment URL over HTTP. The dispatcher handlers registered in Awake share that stored
 * tier and the overlay timer, and OnDestroy removes every one of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class RechargePanel : MonoBehaviour {
    /// <summary>
    /// Seconds the loading overlay may stay up: ShowLoading starts timerLoading with this value,
    /// and Update hides the overlay once it runs out.
    /// </summary>
    private const float TIME_LOADING = 60.0f; // 支付界面时间限制

    /// <summary>
    /// Init replaces this whenever the static-data override lookup returns non-null; otherwise the
    /// default stays.
    /// </summary>
    private string cStrIosPayPreUrl = "http://version.example/";

    #region CONTROL
    private GameObject goVIPInfo;
    private GameObject goFirstCharge;
    private ExButton btnPlayStore;
    private ExButton btnVISA;
    private ExButton btnPhoneCard;
    private GameObject slideBtnObj;

    private GameObject uiSubLoading;

    private ExButton btnClose;
    private ExButton btnInfo;

    private GameObject goVIP;
    private UILabel txtProgresValue;
    private UISprite sprProgressValue;
    private UILabel txtVIPCur;
    private UILabel txtVIPNext;
    private UISprite sprMaxLev;
    #endregion

    #region PRIVATE_ATTRIBUTE
    private GameObject BGSprite;
    private UIScrollView scrollView;
    private GameObject phoneCardView;
    private GameObject itemPfb;
    private UIGrid pfbParent;
    /// <summary>
    /// HideLoading clears it, so OnPaymentFinished and the VISA branch stop the countdown before it
    /// expires.
    /// </summary>
    private CTimer timerLoading = new CTimer();    // 支付界面不消息计时器，超过1分钟，支付界面自动弹出
    /// <summary>
    /// Pool of tile components that ShowUI only ever grows and reuses in order, so tile i always
    /// shows config entry i.
    /// </summary>
    private System.Collections.Generic.List<RechargePanelSubItem> rechargShowData = new System.Collections.Generic.List<RechargePanelSubItem>();

    /// <summary>
    /// Set on every tile click and read by both SDK pay callbacks; until the first click it is
    /// null, and those callbacks then return early.
    /// </summary>
    private CXMLRechargeUnitCorfig rechargeUnit;    // 当前购买的档次
    #endregion

    #region MODEL_ATTRIBUTE
    private enum PaymentMethod {
		PAYMENT_PLAY,     // Google InApp
		PAYMENT_VISA,     // VISA
		PAYMENT_CARD      // 话费卡
    }
    /// <summary>
    /// Starts on the store method; ShowOnlyOnePayMethod moves it to the card method when the store
    /// button is hidden, and the three button handlers overwrite it.
    /// </summary>
    private PaymentMethod paymentMethod = PaymentMethod.PAYMENT_PLAY;
    #endregion

    #region SYSTEM_FUNCTION
    /// <summary>
    /// Resolves every child by a fixed hierarchy path, so renaming a node in the prefab makes these
    /// lookups fail here. The tile template itme1 is hidden and only cloned. All dispatcher
    /// handlers are registered here, before any load event can reach the panel.
    /// </summary>
    void Awake()
    {
        slideBtnObj = gameObject.transform.FindChild("MainPanel/SlideBtn").gameObject;
        BGSprite = transform.FindChild("MainPanel/BGSprite").gameObject;
        Utils.AttachGameObjectByPath(ref goVIPInfo, transform, "MainPanel/VIPInfo");
        Utils.AttachGameObjectByPath(ref goFirstCharge, transform, "MainPanel/FirstChargeInfo");
        btnPlayStore = transform.FindChild("MainPanel/SlideBtn/BtnPlay").gameObject.GetComponent<ExButton>();
        btnVISA = transform.FindChild("MainPanel/SlideBtn/BtnVISA").gameObject.GetComponent<ExButton>();
        btnPhoneCard = transform.FindChild("MainPanel/SlideBtn/BtnCard").gameObject.GetComponent<ExButton>();
        UIEventListener.Get(btnPlayStore.gameObject).onClick = BtnPlayStore;
        UIEventListener.Get(btnVISA.gameObject).onClick = BtnVISA;
        UIEventListener.Get(btnPhoneCard.gameObject).onClick = BtnPhoneCard;

        Utils.AttachGameObjectByPath(ref uiSubLoading, transform, "LoadingPanel");


        //4关闭按钮
        btnClose = transform.FindChild("MainPanel/Btns/btn_Close").gameObject.GetComponent<ExButton>();
        btnInfo = goFirstCharge.transform.FindChild("btn_Info").gameObject.GetComponent<ExButton>();
        scrollView = transform.FindChild("MainPanel/Scroll View").gameObject.GetComponent<UIScrollView>();
        phoneCardView = transform.FindChild("MainPanel/PhoneCardCharge").gameObject;
        itemPfb = scrollView.transform.FindChild("itme1").gameObject;
        itemPfb.SetActive(false);
        Utils.SetActiveSafety(uiSubLoading, false);
        pfbParent = scrollView.transform.FindChild("GameObject").GetComponent<UIGrid>();
        //VIPInfo

        Utils.AttachGameObjectByPath(ref goVIP, goVIPInfo.transform, "VIP");
        Utils.AttachComponentByPath<UILabel>(ref txtProgresValue, goVIP.transform, "ProgressValue");
        Utils.AttachComponentByPath<UISprite>(ref sprProgressValue, goVIP.transform, "ProgressBar/Sprite");
        Utils.AttachComponentByPath<UILabel>(ref txtVIPCur, goVIP.transform, "VIP1/Label");
        Utils.AttachComponentByPath<UILabel>(ref txtVIPNext, goVIP.transform, "VIP2/Label");
        Utils.AttachComponentByPath<UISprite>(ref sprMaxLev, goVIPInfo.transform, "sprMaxLev");

        UIEventListener.Get(btnClose.gameObject).onClick = this.BtnClose;
        UIEventListener.Get(btnInfo.gameObject).onClick = this.BtnInfo;
        // 监听初始化面板
        EventDispatcher.GameWorld.Regist("LoadUIComplete", Init);
        //监听打开界面
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.Regist("rechargerMonthCard", ShowGetRewardUI);
        // Second handler on the same event: OnEventShowUIToScreen plays this panel's open
        // animation, while this one hides the panel when the first-recharge panel is shown.
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", this.OnShowUIToScreen);
        EventDispatcher.GameWorld.Regist("eventRecharge_firstTime", this.OnFirstTimeRechageGiftBag);
        EventDispatcher.GameWorld.Regist("rechargesucceed", UpdateShoweUI);
        EventDispatcher.GameWorld.Regist("strRechargeBuyItemAiBeiNotAllow", OnShowBuyPanelAiBeiNotAllow);  // 重新购买
        EventDispatcher.GameWorld.Regist("strRechargeBuyItemAiBeiAllow", OnShowBuyPanelAiBeiAllow);  // 重新购买
    }

    /// <summary>
    /// Mirrors every Regist in Awake with the same delegate, so no handler stays registered after
    /// the panel is destroyed.
    /// </summary>
    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", Init);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("rechargerMonthCard", ShowGetRewardUI);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", this.OnShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("eventRecharge_firstTime", this.OnFirstTimeRechageGiftBag);
        EventDispatcher.GameWorld.UnRegist("rechargesucceed", UpdateShoweUI);
        EventDispatcher.GameWorld.UnRegist("strRechargeBuyItemAiBeiNotAllow", OnShowBuyPanelAiBeiNotAllow);  // 重新购买
        EventDispatcher.GameWorld.UnRegist("strRechargeBuyItemAiBeiAllow", OnShowBuyPanelAiBeiAllow);  // 重新购买
    }

    /// <summary>
    /// Polls the overlay timer each frame; once it reports over, the overlay is hidden even if no
    /// payment result arrived.
    /// </summary>
    void Update() {
        if (timerLoading.TimeOver()) {
            HideLoading();
        }
    }

    /// <summary>
    /// Public entry point for the payment-result path; it drops the overlay and stops the timer.
    /// </summary>
    public void OnPaymentFinished() {
        HideLoading();
    }

    /// <summary>
    /// Runs for every LoadUIComplete event. InitPaymentMethod runs before the ID check, so button
    /// visibility is refreshed even when another panel finished loading. The tile list, VIP header
    /// and pay URL prefix refresh only for this panel's ID.
    /// </summary>
    private object Init(params object[] objs)
    {
        InitPaymentMethod();
        int nType = EventDispatcher.GetParamValue<int>(0, objs);
        if (nType != CUIIDDefine.UI_RECHARGE_PANEL_ID)
        {
            return null;
        }

        InitShowData();
        UpdateVipInfo();

        cStrIosPayPreUrl = DolphinStaticData.GetValue(DolphinStaticData.OverriderPaySeverKey) ?? cStrIosPayPreUrl;

        return null;
    }

    /// <summary>
    /// Chooses gold data when n_RechargeType is 0 and diamond data otherwise, in the variant for
    /// the current method. The card method matches no case, so the list stays null and the tiles
    /// are left untouched.
    /// </summary>
    private void InitShowData()
    {
        if (CGlobalData.n_RechargeType == 0)
        {
            // 金币充值
            var goldData = (List<CXMLRechargeUnitCorfig>)null;
            switch (paymentMethod)
            {
                case PaymentMethod.PAYMENT_PLAY:
                    goldData = CConfig.XMLRecharger.GetGoldData();
                    break;
                case PaymentMethod.PAYMENT_VISA:
                    goldData = CConfig.XMLRecharger.GetGoldDataVISA();
                    break;
            }
            if (goldData == null) return;
            ShowUI(goldData);            
        }
        else
        {
            // 钻石充值
            var diamondData = (List<CXMLRechargeUnitCorfig>)null;
            switch (paymentMethod)
            {
                case PaymentMethod.PAYMENT_PLAY:
                    diamondData = CConfig.XMLRecharger.GetDiamondData();
                    break;
                case PaymentMethod.PAYMENT_VISA:
                    diamondData = CConfig.XMLRecharger.GetDiamondDataVISA();
                    break;
            }
            if (diamondData == null) return;
            ShowUI(diamondData);           
        }
    }


    object OnShowUIToScreen(params object[] objs) {
        int nType = EventDispatcher.GetParamValue<int>(0, objs);
        if (nType == CUIIDDefine.UI_FIRSTTIMERESHARGR_PANEL_ID) {
            CUIManager.singleton.HideUI(gameObject);
        }
        return null;
    }

    /// <summary>
    /// Hides every pooled tile, clones only the missing ones, then fills as many tiles as there are
    /// entries. For example, with 3 pooled and 5 entries, all 3 are hidden, 2 are cloned and
    /// appended, and indices 0 to 4 get ShowData. With 5 pooled and 3 entries, nothing is cloned
    /// and tiles 3 and 4 stay hidden.
    /// </summary>
    private void ShowUI(List<CXMLRechargeUnitCorfig> listData) {
        for (var i = 0;i < rechargShowData.Count;++i) {
            rechargShowData[i].gameObject.SetActive(false);
        }

        if (rechargShowData.Count < listData.Count)
        {
            var count = listData.Count - rechargShowData.Count;
            for (var i=0; i<count;++i)
            {
                // 创建item
                var obj = (GameObject)Instantiate(itemPfb);
                obj.transform.parent = pfbParent.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                // Names come from the loop counter, so they restart at 0 each time the pool grows
                // and can repeat; nothing here looks tiles up by name.
                obj.name = i.ToString();
                var buyChooseUI = obj.GetComponent<RechargePanelSubItem>();
                rechargShowData.Add(buyChooseUI);
                // Each tile reports its click back to BtnClickRechatge.
                buyChooseUI.On_Recharge = this.BtnClickRechatge;
            }
        }

        for (var i = 0; i < rechargShowData.Count && i < listData.Count; ++i)
        {
            rechargShowData[i].ShowData(listData[i]);
        }

        // Asks the grid to lay out the tiles again because the set of visible tiles changed.
        pfbParent.repositionNow = true;
    }

    /// <summary>
    /// Recharge-success handler. It refreshes existing tiles in place without growing or hiding the
    /// pool, then updates the VIP header. Any method other than VISA, including the card method,
    /// reads the store lists here.
    /// </summary>
    private object UpdateShoweUI(params object[] objs)
    {
        if (CGlobalData.n_RechargeType == 0)
        {
            // 金币充值
            var goldData = paymentMethod == PaymentMethod.PAYMENT_VISA ? CConfig.XMLRecharger.GetGoldDataVISA() : CConfig.XMLRecharger.GetGoldData();
            if (goldData == null) return null;
            for (var i = 0; i < rechargShowData.Count && i < goldData.Count; ++i)
            {
                rechargShowData[i].ShowData(goldData[i]);
            }
        }
        else
        {
            // 钻石充值
            var diamondData = paymentMethod == PaymentMethod.PAYMENT_VISA ? CConfig.XMLRecharger.GetDiamondDataVISA() : CConfig.XMLRecharger.GetDiamondData();
            if (diamondData == null) return null;
            for (var i = 0; i < rechargShowData.Count && i < diamondData.Count; ++i)
            {
                rechargShowData[i].ShowData(diamondData[i]);
            }
        }

        UpdateVipInfo();
        return null;
    }
    
	#endregion

    #region FUNC_CALLBACK

    
    /// <summary>
    /// SDK callback that always pays: hides the loading panel and calls Pay with the tier the
    /// player last clicked.
    /// </summary>
    private object OnShowBuyPanelAiBeiNotAllow(params object[] objs)
    {
        if (rechargeUnit == null)
        {
            return null;
        }

        CUIManager.singleton.HidePanelLoadingPanel();
        // 没有实名认证
        CSDKInterface.singleton.Pay(rechargeUnit.ID.ToString(), rechargeUnit.GoodsName, rechargeUnit.Describe,
                rechargeUnit.Price, 0);
        return null;
    }

    /// <summary>
    /// Hides the loading panel in both branches; Pay is called only when IsRestrictionAiBeiPay
    /// returns true.
    /// </summary>
    private object OnShowBuyPanelAiBeiAllow(params object[] objs)
    {
        if (rechargeUnit == null) { return null; }

        // 没有实名认证
		if (!CSDKInterface.singleton.IsRestrictionAiBeiPay()) {
			CUIManager.singleton.HidePanelLoadingPanel();
		} else {
			CUIManager.singleton.HidePanelLoadingPanel();
			CSDKInterface.singleton.Pay(rechargeUnit.ID.ToString(), rechargeUnit.GoodsName, rechargeUnit.Describe, rechargeUnit.Price, 0); 
		}

        return null;
    }

    /// <summary>
    /// Stores the clicked tile's tier first, because PurchaseItem and the SDK callbacks read
    /// rechargeUnit instead of taking an argument. A tile with no data does nothing.
    /// </summary>
    private void BtnClickRechatge(RechargePanelSubItem obj)
    {
        rechargeUnit = obj.RechargeData;
        if (rechargeUnit != null) {
            // 产生订单信息
            PurchaseItem();
			return;
        }
    }

    /// <summary>
    /// Shows the overlay first, so the store branch waits for OnPaymentFinished or the timeout. The
    /// VISA branch hides it at once because no order id comes back. The card method falls to
    /// default, which only logs and leaves the overlay up until the timer expires.
    /// </summary>
    private void PurchaseItem() {
        // 显示loading界面
        ShowLoading();

        // 产生订单信息
        switch (paymentMethod) {
            case PaymentMethod.PAYMENT_PLAY:
                PurchaseItemByGooglePay();
                break;
            case PaymentMethod.PAYMENT_VISA:
                PurchaseItemByVISA();
                HideLoading();  // VISA没有orderid，所以不等待服务器的反馈信息
                break;
            default:
                Debug.LogError("payment method setting is wrong!");
                break;
        }        
    }

    /// <summary>
    /// Calls PurchaseItem on the current Android activity with the account name, tier ID, SKU and
    /// cost, all as strings. The using blocks release the Java references after the call.
    /// AndroidJavaClass works only on Android.
    /// </summary>
    private void PurchaseItemByGooglePay() {
        string accountName = CData.playerInfo.GetAccountName();

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PurchaseItem",accountName, rechargeUnit.ID.ToString(), rechargeUnit.Sku, rechargeUnit.CostEmoney.ToString());
            }
        }
    }

    /// <summary>
    /// Tells the player the request was sent before the coroutine starts; VISAChargeRequest reports
    /// the outcome later.
    /// </summary>
    private void PurchaseItemByVISA() {
        CUIPanelContral.ShowCommonConfirmPanelWithOk(CConfig.CString.GetStr("strChargeRequestSent"));
        StartCoroutine(VISAChargeRequest());
        Debug.Log("Log out VISA charge");
    }

   
    /// <summary>
    /// Fills a configured format string with, in order, the price, a fresh GUID, the URL-escaped
    /// account and the tier ID. A transport error, an unparsable body, or a missing code or content
    /// field shows the generic failure. A code other than "0" shows content as the message, and
    /// code "0" opens content as a URL.
    /// </summary>
    private IEnumerator VISAChargeRequest() {
        System.Guid newGUID = System.Guid.NewGuid();
        string account = WWW.EscapeURL(CData.playerInfo.GetAccountName());
        string waresType = rechargeUnit.ID.ToString();    // 金币1、钻石2
        string price = rechargeUnit.CostEmoney.ToString();

		string requestURL = string.Format(SingletonConfig<CStringConfig>.singleton.GetStr("VISAChargeURL"), price, newGUID.ToString(), account, waresType);
        Debug.Log("request url : " + requestURL);
        WWW httpRequest = new WWW(requestURL);
        yield return httpRequest;

        if (httpRequest.error != null) {
            CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.GetStr("strChargeFailed"));
        } else {
            SimpleJson.JsonObject responseJson = SimpleJson.SimpleJson.DeserializeObject(httpRequest.text) as SimpleJson.JsonObject;
            if (responseJson == null ||
                !responseJson.ContainsKey("code") ||
                !responseJson.ContainsKey("content")) {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.GetStr("strChargeFailed"));
            } else if (responseJson["code"].ToString() != "0") {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(responseJson["content"].ToString());
            } else {
                Application.OpenURL(responseJson["content"].ToString());
            }
        }
    }

    private void OpenPayDlg() {

    }

    /// <summary>
    /// Without store support, only the VISA and card buttons show. Otherwise players at or above
    /// PaymentUnlockLv get all three buttons, and lower-level players get no buttons and the store
    /// view.
    /// </summary>
    private void InitPaymentMethod() {
        if (!BuildConfig.PlayStoreEnabled) {
            ShowOnlyOnePayMethod();
            return;
        }
        if (CData.playerInfo.GetLev() >= SingletonConfig<CXMLRechargerConfig>.singleton.PaymentUnlockLv) {
            ShowAllMethod();
        } else {
            ShowOnlyGooglePayMethod();
        }
    }

    private void ShowAllMethod() {
        btnPlayStore.gameObject.SetActive(true);
        btnVISA.gameObject.SetActive(true);
        btnPhoneCard.gameObject.SetActive(true);
        ShowPaymentMethod(this.paymentMethod);
    }

    private void ShowOnlyOnePayMethod() {
        btnPlayStore.gameObject.SetActive(false);
        btnVISA.gameObject.SetActive(true);
        btnPhoneCard.gameObject.SetActive(true);

        // The store button is hidden here, so a store selection moves to the card method and the
        // card view opens.
        if (this.paymentMethod == PaymentMethod.PAYMENT_PLAY) {
            this.paymentMethod = PaymentMethod.PAYMENT_CARD;
        }

        ShowPaymentMethod(this.paymentMethod);
    }

    /// <summary>
    /// InitShowData, reached through ShowPlayStoreView, reads the stored paymentMethod, which this
    /// method leaves unchanged.
    /// </summary>
    private void ShowOnlyGooglePayMethod() {
        btnPlayStore.gameObject.SetActive(false);
        btnVISA.gameObject.SetActive(false);
        btnPhoneCard.gameObject.SetActive(false);
        ShowPlayStoreView();
    }

    private void ShowPaymentMethod(PaymentMethod method) {
        switch (method) {
            case PaymentMethod.PAYMENT_CARD:
                ShowPhoneCardView();
                break;
            case PaymentMethod.PAYMENT_PLAY:
                ShowPlayStoreView();
                break;
            case PaymentMethod.PAYMENT_VISA:
                ShowVISAView();
                break;            
        }
    }

    /// <summary>
    /// The store and VISA views share one tile list; InitShowData picks the data set from
    /// paymentMethod, which callers set before calling this.
    /// </summary>
    void ShowPlayStoreView() {
        BGSprite.gameObject.SetActive(true);
        scrollView.gameObject.SetActive(true);
        phoneCardView.gameObject.SetActive(false);

        InitShowData();
    }

    void ShowVISAView() {
        BGSprite.gameObject.SetActive(true);
        scrollView.gameObject.SetActive(true);
        phoneCardView.gameObject.SetActive(false);

        InitShowData();
    }

    /// <summary>
    /// Swaps the tile list and background for the card entry form and loads no tile data.
    /// </summary>
    void ShowPhoneCardView() {
        BGSprite.gameObject.SetActive(false);
        scrollView.gameObject.SetActive(false);
        phoneCardView.gameObject.SetActive(true);
    }

    void BtnPlayStore(GameObject go) {
        paymentMethod = PaymentMethod.PAYMENT_PLAY;
        ShowPlayStoreView();
    }

    void BtnVISA(GameObject go) {
        paymentMethod = PaymentMethod.PAYMENT_VISA;
        ShowVISAView();
    }

    void BtnPhoneCard(GameObject go) {
        paymentMethod = PaymentMethod.PAYMENT_CARD;
        ShowPhoneCardView();
    }

    /// <summary>
    /// Closing goes through the dispatcher's close-animation event rather than hiding the panel
    /// directly.
    /// </summary>
    void BtnClose(GameObject go) {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", (CUIIDDefine.UI_RECHARGE_PANEL_ID));
    }
    /// <summary>
    /// Plays the open animation only when the panel being shown is this one.
    /// </summary>
    object OnEventShowUIToScreen(object[] objs) {
        int nType = EventDispatcher.GetParamValue<int>(0, objs);
        if (nType == CUIIDDefine.UI_RECHARGE_PANEL_ID) {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", (CUIIDDefine.UI_RECHARGE_PANEL_ID));
        }
        return null;
    }

    void BtnInfo(GameObject go) {
        CUIPanelContral.ShowFirstTimeRechargePanel();
    }

    #endregion

    #region MONTH_CARD_REWARD

    /// <summary>
    /// Shows the success dialog only when the event's first parameter is false; true shows nothing.
    /// </summary>
    private object ShowGetRewardUI(params object[] objs)
    {
        bool extened = EventDispatcher.GetParamValue<bool>(0, objs);
        // 充值成功
        var text = CConfig.CString.FormatStr("rechargeSuccess");
        if (!extened)
        {
            CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, text, null, null, null, true, true);
        }
        return null;
    }

    /// <summary>
    /// Builds the month-card reward list from config and sets MonthCardCanGetReward to 1 before the
    /// award panel opens. The claim message is sent only when the panel's callback fires.
    /// </summary>
    void EventHandlerGetReward() {
        List<CItemUnitData> listItemsData = new List<CItemUnitData>();
        var rechargerMonthCardConfigs = CConfig.XMlMonthCard.GetMonthCardReward();
        if (rechargerMonthCardConfigs == null) return;
        for (var i = 0; i < rechargerMonthCardConfigs.Count; ++i) {
            CItemUnitData itemdata = new CItemUnitData();
            itemdata.nItemID = rechargerMonthCardConfigs[i].MonthItemId;
            itemdata.nAmount = rechargerMonthCardConfigs[i].MonthRewardNnm;
            listItemsData.Add(itemdata);
        }
        CData.playerInfo.MonthCardCanGetReward = 1; 
        CUIPanelContral.ShowCommonAwardPanel(listItemsData, () => {
            CMsgGetMouthCardReward msg = new CMsgGetMouthCardReward();
            msg.Create();
            NetworkMgr.singleton.SendMsg(msg);
        }, false);
	}
    /* 
     * 开启first_time_charge
     */
    private object OnFirstTimeRechageGiftBag(params object[] objs)
    {
        // Turns each first-charge config entry into an item and amount pair and shows them with no
        // callback. It sets the same MonthCardCanGetReward flag as the month-card path.
        List<CItemUnitData> listItemsData = new List<CItemUnitData>();
        var fristreChargeConfigs = CConfig.XMLFristreChargeConfig.listFristreChargeData;
        if (fristreChargeConfigs == null) return null;
        for (int i = 0; i < fristreChargeConfigs.Count; ++i)
        {
            CItemUnitData itemdata = new CItemUnitData();
            itemdata.nItemID = fristreChargeConfigs[i].ItemID;
            itemdata.nAmount = fristreChargeConfigs[i].Num;
            listItemsData.Add(itemdata);
        }
        CData.playerInfo.MonthCardCanGetReward = 1;
        CUIPanelContral.ShowCommonAwardPanel(listItemsData, null, false);
        return null;
    }

    #endregion

    #region UIInterface

    /// <summary>
    /// Restarts the timer on every call, so a second purchase resets the 60-second window.
    /// </summary>
    public void ShowLoading() {
        this.uiSubLoading.SetActive(true);
        timerLoading.Startup(TIME_LOADING);
    }

    public void HideLoading() {
        this.uiSubLoading.SetActive(false);
        timerLoading.Clear();
    }

    #endregion

    #region VIPInfo
	// 更新VIP信息
	private void UpdateVipInfo() 
	{
		// At most one header shows: the first-charge banner while total recharge is 0, or the VIP
		// block once it is positive, each also gated by its function-open switch.
		Utils.SetActiveSafety (goFirstCharge, CData.playerInfo.TotalInfullNum == 0 && CConfig.Config.IsFunOpen(CXMLFunctionOpen.FunctionID.FirstTimeRecharge));
		Utils.SetActiveSafety(goVIPInfo, CData.playerInfo.TotalInfullNum > 0 && CConfig.Config.IsFunOpen(CXMLFunctionOpen.FunctionID.VipData));
		
		if (CData.playerInfo.TotalInfullNum > 0) {
			
			int curVIPLev = CData.playerInfo.PlayerVipLevel;
			// 如果已经达到最高级，则显示“满了”
			if (curVIPLev == CData.playerInfo.MaxVipLevel) {
				Utils.SetActiveSafety(goVIP, false);
				Utils.SetActiveSafety(sprMaxLev.gameObject, true);
				sprProgressValue.fillAmount = 1;
			} else {
				Utils.SetActiveSafety(goVIP, true);
				Utils.SetActiveSafety(sprMaxLev.gameObject, false);
				txtVIPCur.text = curVIPLev.ToString();
				txtVIPNext.text = (curVIPLev+1).ToString();
				
				// 计算百分比
				CXMLVIPUnitConfig vipData = CData.playerInfo.GetVipData((uint)(curVIPLev+1));
				
				if (vipData != null) {
					// Progress is total recharge divided by the next level's NeedMinMoney. For
					// example, 150 of 500 gives 0.3 and the label "150/500". The float cast keeps
					// integer division from truncating to 0. When vipData is null, the bar and
					// label keep their old values.
					float f = (float) CData.playerInfo.TotalInfullNum/ vipData.NeedMinMoney;
					sprProgressValue.fillAmount = f;
					txtProgresValue.text = CData.playerInfo.TotalInfullNum + "/" + vipData.NeedMinMoney;
				}
			}
		}
	}
    #endregion
}
