/*
 * Runs the main lobby HUD. Awake finds every widget under the seven corner containers by fixed
 * child paths, wires click handlers that open other panels or call the social SDK, and registers
 * for global game events; OnDestroy unregisters the same set. When this HUD panel is shown, it
 * fills in the player's name, icon and currency. It then opens at most one pending reward popup,
 * refreshes highlight effects and red points, and lays out the center-left and bottom buttons by
 * which functions are open. Closing one of those popups re-runs the check, so rewards appear one
 * after another. Currency, mail, recharge, rename and item-pickup events each update only their
 * own widgets.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

//游戏主界面
public class MainHUDMainPanel : MonoBehaviour {

    //每个角落
    private GameObject m_goTopLeft;
    private GameObject m_goTopRight;
    private GameObject m_goCenter;
    private GameObject m_goCenterLeft;
    private GameObject m_goCenterRight;
    private GameObject m_goBottom;
    private GameObject m_goBottomRight;

    //中奖预告
    MainHUDMainPanelSubAwardItem uiSubAwardItem;

    //顶部左边
    private UITexture m_roleIcon;
    private UILabel m_txtPlayerName;
    private UILabel m_txtMoney;
    private ExButton m_btnMoneyAdd;
    private UILabel m_txtEMoney;
    private ExButton m_btnEMoneyAdd;
    private ExButton m_btnFace;

    //顶部右边
    private ExButton m_btnSet;
    private ExButton m_btnMail;
    private ExButton m_btnMonthSign;
    private ExButton m_btnFBShare;
    private ExButton m_btnFBInvite;
    private MainHUDMainPanelSubDailyPayment m_btnJiuJiJin;
    private CTimeCountDown m_txtJiuJiJinTime;

    //中部左边
    private ExButton m_btnRank;
    private ExButton m_btnFirstCharge;
    private ExButton m_btnVIPLottey;
    private ExButton m_btnMonthGift;
    private ExButton m_btnVIP;
    /// <summary>
    /// The four center game-mode buttons in the order Jingji, JuBao, BaoZang, HaiDi, as filled in
    /// Awake; every move event is applied to all of them in this order.
    /// </summary>
    private List<MainHUDMainPanelSubCenterButton> lstCenterBtn = new List<MainHUDMainPanelSubCenterButton>();
    /// <summary>
    /// Vertical step between visible center-left buttons: with three buttons shown, they sit at the
    /// anchor y, y - 99 and y - 198.
    /// </summary>
    static int SPACEING_Y_CETNER_LEFT = 99;
    /// <summary>
    /// Anchor read from the rank button's starting position in Awake, before any re-layout; every
    /// center-left layout counts downward from it.
    /// </summary>
    private Vector3 m_posCenterLeftFirst;

    //中部中间
    private MainHUDMainPanelSubCenterButton m_btnJuBao;
    private MainHUDMainPanelSubCenterButton m_btnJingji;
    private MainHUDMainPanelSubCenterButton m_btnBaoZang;
    private MainHUDMainPanelSubCenterButton m_btnHaiDi;
    private MainHUDMainPanelSubCenterButton m_btnJinChan;
    private ExButton m_btnFriend;

    //底部左边
    private ExButton m_btnBag;
    private ExButton m_btnDuanZao;
    private GameObject m_goDuanZao;
    private ExButton m_btnTask;
    private GameObject m_goTask;
    private ExButton m_btnShop;
    private ExButton m_btnExchange;
    private ExButton m_btnSkill;
    private ExButton m_btnConversion;
    /// <summary>
    /// Anchor read from the bag button's starting position; bottom buttons are laid out to its
    /// right.
    /// </summary>
    private Vector3 m_posBottomFirst;
    /// <summary>
    /// Horizontal step between bottom buttons: the fifth entry lands at anchor x + 4 * 106 = anchor
    /// x + 424.
    /// </summary>
    static int SPACEING_X_BOTTOM = 106;

    //底部右边
    private ExButton m_btnStart;

    //特效
    GameObject m_goEffectDuanZao;
    GameObject m_goEffectTask;
    GameObject m_goLightEffectMonthGift;
    GameObject m_goLightEffectFirstCharge;
    GameObject m_goLightEffectJiuJiJin;
    GameObject m_goLightEffectMonthSign;
    GameObject m_goLightEffectMail;
    GameObject m_goLightEffectVIPLottey;

    //红点
    private GameObject m_redPoint;

    //兑换数据
    private List<stInitExchangeFishTicketSub> m_ItemDatas = new List<stInitExchangeFishTicketSub>();

    /// <summary>
    /// Resolves every widget by a fixed child path, so a node renamed in the prefab makes its
    /// FindChild return null and the member access after it throw. Ends by registering all event
    /// handlers, which OnDestroy must mirror exactly.
    /// </summary>
    void Awake()
    {
        GameObject goBg = null;
        Utils.AttachGameObjectByPath(ref goBg, transform, "BgPanel/Bg");
        // The background object is handed to the UI manager before any other lookups.
        CUIManager.singleton.SetHUDBG(goBg);

        // Child names of the effect objects; sEffTaskPath leads to a clickable copy of the forge
        // and task buttons inside the effect, wired further down.
        string sEffDuanZao = @"UI_ZhuJieMianTiShi"; 
        string sEffTaskPath = @"UI_ZhuJieMianTiShi/Effect/1/GameObject";
        string sLightEffectPath = @"UI_WuPinBeiJing";

        //大块 
        m_goTopLeft = transform.FindChild("TopLeftContainer").gameObject;
        m_goTopRight = transform.FindChild("TopRightContainer").gameObject;
        m_goCenter = transform.FindChild("CenterContainer").gameObject;
        m_goCenterLeft = transform.FindChild("CenterLeftContainer").gameObject;
        m_goCenterRight = transform.FindChild("CenterRightContainer").gameObject;
        m_goBottom = transform.FindChild("BottomContainer").gameObject;
        m_goBottomRight = transform.FindChild("BottomRightContainer").gameObject;

        // The red point under the panel acts as a template: it stays hidden, and SetRedPoint
        // clones it onto any button that needs a marker.
        m_redPoint = this.transform.FindChild("redPoint").gameObject;
        Utils.SetActiveSafety(m_redPoint, false);

        uiSubAwardItem = transform.FindChild("AwardItemPanel").GetComponent<MainHUDMainPanelSubAwardItem>();
        // The flying reward item stays hidden until OnGetItem activates it.
        Utils.SetActiveSafety(uiSubAwardItem, false);

        //顶部左边
        Utils.AttachComponentByPath(ref m_roleIcon, m_goTopLeft, "Role/Face");
        m_txtPlayerName = m_goTopLeft.transform.FindChild("Role/Name/Label").GetComponent<UILabel>();
        m_txtMoney = m_goTopLeft.transform.FindChild("Money/Value").GetComponent<UILabel>();
        m_btnMoneyAdd = m_goTopLeft.transform.FindChild("Money/BtnAdd").GetComponent<ExButton>();
        m_btnMoneyAdd.onClick.Add(new EventDelegate(OnBtnMoneyAddClick));
        m_txtEMoney = m_goTopLeft.transform.FindChild("EMoney/Value").GetComponent<UILabel>();
        m_btnEMoneyAdd = m_goTopLeft.transform.FindChild("EMoney/BtnAdd").GetComponent<ExButton>();
        m_btnEMoneyAdd.onClick.Add(new EventDelegate(OnBtnEMoneyAddClick));
        m_btnFace = m_goTopLeft.transform.FindChild("Role/Face").GetComponent<ExButton>();
        m_btnFace.onClick.Add(new EventDelegate(OnBtnFaceClick));

        //顶部右边
        m_btnSet = m_goTopRight.transform.FindChild("BtnSet").GetComponent<ExButton>();
        m_btnSet.onClick.Add(new EventDelegate(OnBtnSetClick));
        m_btnMail = m_goTopRight.transform.FindChild("Mail/BtnMail").GetComponent<ExButton>();
        m_btnMail.onClick.Add(new EventDelegate(OnBtnMailClick));
        m_btnMonthSign = m_goTopRight.transform.FindChild("MonthSign/BtnMonthSign").GetComponent<ExButton>();
        m_btnMonthSign.onClick.Add(new EventDelegate(OnBtnMonthSignClick));
        m_btnFBShare = m_goTopRight.transform.FindChild("FBShare/BtnFBShare").GetComponent<ExButton>();
        m_btnFBShare.onClick.Add(new EventDelegate(OnBtnFBShareClick));
        m_btnFBInvite = m_goTopRight.transform.FindChild("FBInvite/BtnFBInvite").GetComponent<ExButton>();
        m_btnFBInvite.onClick.Add(new EventDelegate(OnBtnFBInviteClick));
        m_btnJiuJiJin = m_goTopRight.transform.FindChild("JiuJiJin/BtnJiuJiJin").GetComponent<MainHUDMainPanelSubDailyPayment>();
        // This button takes a GameObject click handler through Utils.UIOnClick instead of onClick.
        // It starts hidden, and SetData shows it only when the player's money is zero.
        Utils.UIOnClick(m_btnJiuJiJin.gameObject, OnBtnJiuJiJinClick);
        Utils.SetActiveSafety(m_btnJiuJiJin.gameObject, false);

        // Countdown label under the daily payment button; SetJiuJiJinCountTime writes its value.
        m_txtJiuJiJinTime = m_btnJiuJiJin.transform.FindChild("txtTime").GetComponent<CTimeCountDown>();


            //邮件的特效
            m_goLightEffectMail = m_goTopRight.transform.FindChild("Mail/" + sLightEffectPath).gameObject;
        Utils.SetActiveSafety(m_goLightEffectMail, false);

        //月卡签到的特效
        Utils.AttachGameObjectByPath(ref m_goLightEffectMonthSign, m_goTopRight, "MonthSign/" + sLightEffectPath, false);
        // The sign-in and daily payment effects start hidden; SetButtonEffect turns them on or off
        // from sign-in and daily payment state.
        Utils.SetActiveSafety(m_goLightEffectMonthSign, false);

        //每日礼包的特效
        m_goLightEffectJiuJiJin = m_goTopRight.transform.FindChild("JiuJiJin/" + sLightEffectPath).gameObject;
        Utils.SetActiveSafety(m_goLightEffectJiuJiJin, false);

        //中部左边
        m_btnRank = m_goCenterLeft.transform.FindChild("BtnRank").GetComponent<ExButton>();
        m_btnRank.onClick.Add(new EventDelegate(OnBtnRankClick));
        m_btnFirstCharge = m_goCenterLeft.transform.FindChild("BtnFirstCharge").GetComponent<ExButton>();
        m_btnFirstCharge.onClick.Add(new EventDelegate(OnBtnFirstChargeClick));
        m_btnVIPLottey = m_goCenterLeft.transform.FindChild("BtnVIPLottery").GetComponent<ExButton>();
        m_btnVIPLottey.onClick.Add(new EventDelegate(OnBtnVIPLotteryClick));
        m_btnMonthGift = m_goCenterLeft.transform.FindChild("BtnMonthGift").GetComponent<ExButton>();
        m_btnMonthGift.onClick.Add(new EventDelegate(OnBtnMonthGiftClick));
        m_btnVIP = m_goCenterLeft.transform.FindChild("BtnVIP").GetComponent<ExButton>();
        m_btnVIP.onClick.Add(new EventDelegate(OnBtnVIPClick));


        //VIP礼包的特效
        Utils.AttachGameObjectByPath(ref m_goLightEffectVIPLottey, m_btnVIPLottey.transform, sLightEffectPath, false);
        Utils.SetActiveSafety(m_goLightEffectVIPLottey, false);

        // These two effects are not hidden here; SetData sets them from CGlobalData flags each
        // time the HUD is shown.
        m_goLightEffectMonthGift = m_goCenterLeft.transform.FindChild("BtnMonthGift/UI_WuPinBeiJing").gameObject;
        m_goLightEffectFirstCharge = m_goCenterLeft.transform.FindChild("BtnFirstCharge/UI_WuPinBeiJing").gameObject;

        // Taken here, once, so later layouts do not drift from positions they already moved.
        m_posCenterLeftFirst = m_btnRank.transform.localPosition;

        //中部中间
        m_btnJuBao = m_goCenter.transform.FindChild("BtnJuBao").GetComponent<MainHUDMainPanelSubCenterButton>();
        m_btnJingji = m_goCenter.transform.FindChild("BtnJingJi").GetComponent<MainHUDMainPanelSubCenterButton>();
        m_btnBaoZang = m_goCenter.transform.FindChild("BtnBaoZang").GetComponent<MainHUDMainPanelSubCenterButton>();
        m_btnHaiDi = m_goCenter.transform.FindChild("BtnHaiDi").GetComponent<MainHUDMainPanelSubCenterButton>();

        // The order in this list sets the order of MoveAct calls in OnCenterButtonMoveEvent.
        lstCenterBtn.Add(m_btnJingji);
        lstCenterBtn.Add(m_btnJuBao);
        lstCenterBtn.Add(m_btnBaoZang);
        lstCenterBtn.Add(m_btnHaiDi);

        //中部右边
        m_btnFriend = m_goCenterRight.transform.FindChild("BtnFriend").GetComponent<ExButton>();
        m_btnFriend.onClick.Add(new EventDelegate(OnBtnFriendClick));
        // The friend button starts hidden, and nothing in this class shows it again.
        Utils.SetActiveSafety(m_btnFriend.gameObject, false);

        //底部左边
        m_btnBag = m_goBottom.transform.FindChild("BtnBag").GetComponent<ExButton>();
        m_btnBag.onClick.Add(new EventDelegate(OnBtnBagClick));
        m_btnDuanZao = m_goBottom.transform.FindChild("Duanzao/BtnDuanzao").GetComponent<ExButton>();
        m_btnDuanZao.onClick.Add(new EventDelegate(OnBtnDuanZaoClick));
        m_btnTask = m_goBottom.transform.FindChild("Task/BtnTask").GetComponent<ExButton>();
        m_btnTask.onClick.Add(new EventDelegate(OnBtnTaskClick));
        m_btnShop = m_goBottom.transform.FindChild("BtnShop").GetComponent<ExButton>();
        m_btnShop.onClick.Add(new EventDelegate(OnBtnShopClick));
        m_btnExchange = m_goBottom.transform.FindChild("BtnExchange").GetComponent<ExButton>();
        m_btnExchange.onClick.Add(new EventDelegate(OnBtnExchangeClick));
        m_btnSkill = m_goBottom.transform.FindChild("BtnSkill").GetComponent<ExButton>();
        m_btnSkill.onClick.Add(new EventDelegate(OnBtnSKillClick));
        m_btnConversion = m_goBottom.transform.FindChild("BtnConversion").GetComponent<ExButton>();
        m_btnConversion.onClick.Add(new EventDelegate(OnBtnConversionClick));

        m_posBottomFirst = m_btnBag.transform.localPosition;
        // The forge and task entries in the bottom layout are these parent containers, so the
        // plain button and its effect copy move together.
        m_goDuanZao = m_goBottom.transform.FindChild("Duanzao").gameObject;
        m_goTask = m_goBottom.transform.FindChild("Task").gameObject;

        //底部右边
        m_btnStart = m_goBottomRight.transform.FindChild("BtnStart").GetComponent<ExButton>();
        m_btnStart.onClick.Add(new EventDelegate(OnBtnStartClick));

        //特效
        m_goEffectDuanZao = m_goBottom.transform.FindChild("Duanzao/" + sEffDuanZao).gameObject;
        Utils.SetActiveSafety(m_goEffectDuanZao, false);
        // The effect holds its own forge button. Routing it to the same handler keeps forge
        // clickable while SetButtonEffect hides the plain button and shows the effect.
        ExButton btnEffectDuanzao = m_goBottom.transform.FindChild("Duanzao/" + sEffTaskPath + "/BtnDuanzao").GetComponent<ExButton>();
        if (btnEffectDuanzao != null)
        {
            btnEffectDuanzao.onClick.Add(new EventDelegate(OnBtnDuanZaoClick));
            btnEffectDuanzao.SetBtnTypeToMainHud();
        }
        m_goEffectTask = m_goBottom.transform.FindChild("Task/" + sEffDuanZao).gameObject;
        Utils.SetActiveSafety(m_goEffectTask, false);
        ExButton btnEffectTask = m_goBottom.transform.FindChild("Task/" + sEffTaskPath + "/BtnTask").GetComponent<ExButton>();
        if (btnEffectTask != null)
        {
            btnEffectTask.onClick.Add(new EventDelegate(OnBtnTaskClick));
            btnEffectTask.SetBtnTypeToMainHud();
        }

        // Marks every main-HUD button with SetBtnTypeToMainHud; the two effect buttons above were
        // marked when they were found.
        SetBtnsType();

        // Each Regist here has a matching UnRegist in OnDestroy with the same handler, so keep the
        // two lists in step when adding events.
        EventDispatcher.GameWorld.Regist("LoadUIComplete",  OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen",  OnShowUIEvent);
        EventDispatcher.GameWorld.Regist("DestroyUIPanel",  OnDestroyUI);
        EventDispatcher.GameWorld.Regist("strShowMainHUDMainPanel", OnShowHUDPanelEvent);
        EventDispatcher.GameWorld.Regist("mainHudCenterButtonMove", OnCenterButtonMoveEvent);
        EventDispatcher.GameWorld.Regist("EVENT_ADD_MONEY", OnEventAddMoney);
        EventDispatcher.GameWorld.Regist("EVENT_ADD_EMONEY", OnEventAddEMoney);
        EventDispatcher.GameWorld.Regist("EVENT_SUB_MONEY", OnEventSubMoney);
        EventDispatcher.GameWorld.Regist("EVENT_SUB_EMONEY", OnEventSubEMoney);
        EventDispatcher.GameWorld.Regist("dailyPaymentDataUpdate", SetJiuJiJinCountTime);
        EventDispatcher.GameWorld.Regist("strMaintDataGetItem",OnGetItem);
        EventDispatcher.GameWorld.Regist("eventRecharge_firstTime", this.OnFirstTimeRechage);
        EventDispatcher.GameWorld.Regist("eventChangeName", this.OnChangeNameResEvent);
        EventDispatcher.GameWorld.Regist("mailbox_new_mail", OnNewMailEvent);
        EventDispatcher.GameWorld.Regist("loginLobbyServerSuccessQueryDataSuccess", this.OnQueryDataSuccess);
        // Role creation reuses the rename handler, so a new role's name and icon are refreshed the
        // same way as after a rename.
        EventDispatcher.GameWorld.Regist("createRoleSuccess", this.OnChangeNameResEvent);
        EventDispatcher.GameWorld.Regist("msg_exchange_fish_ticket", OnMsgExchangeEvent);
    }

    //设置按钮类型
    void SetBtnsType()
    {
        m_btnMoneyAdd.SetBtnTypeToMainHud(); 
        m_btnEMoneyAdd.SetBtnTypeToMainHud(); 
        m_btnFace.SetBtnTypeToMainHud();  
        m_btnSet.SetBtnTypeToMainHud();
        m_btnMail.SetBtnTypeToMainHud();
        m_btnMonthSign.SetBtnTypeToMainHud(); 
        m_btnRank.SetBtnTypeToMainHud();
        m_btnFirstCharge.SetBtnTypeToMainHud();
        m_btnVIPLottey.SetBtnTypeToMainHud();
        m_btnMonthGift.SetBtnTypeToMainHud(); 
        m_btnVIP.SetBtnTypeToMainHud(); 
        m_btnFriend.SetBtnTypeToMainHud();
        m_btnBag.SetBtnTypeToMainHud();
        m_btnDuanZao.SetBtnTypeToMainHud();
        m_btnTask.SetBtnTypeToMainHud();
        m_btnShop.SetBtnTypeToMainHud();
        m_btnExchange.SetBtnTypeToMainHud();
        m_btnSkill.SetBtnTypeToMainHud();
        m_btnStart.SetBtnTypeToMainHud();
    }

    /// <summary>
    /// Removes exactly the handler set registered in Awake.
    /// </summary>
    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIEvent);
        EventDispatcher.GameWorld.UnRegist("DestroyUIPanel",OnDestroyUI);
        EventDispatcher.GameWorld.UnRegist("strShowMainHUDMainPanel", OnShowHUDPanelEvent);
        EventDispatcher.GameWorld.UnRegist("mainHudCenterButtonMove", OnCenterButtonMoveEvent);
        EventDispatcher.GameWorld.UnRegist("EVENT_ADD_MONEY", OnEventAddMoney);
        EventDispatcher.GameWorld.UnRegist("EVENT_ADD_EMONEY", OnEventAddEMoney);
        EventDispatcher.GameWorld.UnRegist("EVENT_SUB_MONEY", OnEventSubMoney);
        EventDispatcher.GameWorld.UnRegist("EVENT_SUB_EMONEY", OnEventSubEMoney);
        EventDispatcher.GameWorld.UnRegist("dailyPaymentDataUpdate", SetJiuJiJinCountTime);
        EventDispatcher.GameWorld.UnRegist("strMaintDataGetItem", OnGetItem);
        EventDispatcher.GameWorld.UnRegist("eventRecharge_firstTime", this.OnFirstTimeRechage);
        EventDispatcher.GameWorld.UnRegist("eventChangeName", this.OnChangeNameResEvent);
        EventDispatcher.GameWorld.UnRegist("mailbox_new_mail", OnNewMailEvent);
        EventDispatcher.GameWorld.UnRegist("loginLobbyServerSuccessQueryDataSuccess", this.OnQueryDataSuccess);
        EventDispatcher.GameWorld.UnRegist("createRoleSuccess", this.OnChangeNameResEvent);
        EventDispatcher.GameWorld.UnRegist("msg_exchange_fish_ticket", OnMsgExchangeEvent);
    }

    object OnLoadUIComplete(params object[] objs)
    {
        int nPanelID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nPanelID != CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID) { return null;}

        return null;
    }

    /// <summary>
    /// Full refresh when this HUD is shown; events for other panel ids are ignored. SetData runs
    /// first, so labels, center buttons and the daily payment calculation are in place before the
    /// popup check, effects and layouts. ExchangeShowRedPoint only sends a query.
    /// </summary>
    object OnShowUIEvent(params object[] objs)
    {
        int nPanelID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nPanelID != CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID) { return null; }
        SetData();
        CheckAndShowAutoShowPanel();
        SetButtonEffect();
        SetButtonMenu();
        ExchangeShowRedPoint();
        // Restarts the lobby music every time the HUD is shown.
        CSoundManager.singleton.PlayMusic("bgm_4");
        return  null;
    }

    /// <summary>
    /// When one of these three panels closes, the auto-show check runs again. Each check opens at
    /// most one popup, so pending rewards follow one another as each popup is dismissed.
    /// </summary>
    object OnDestroyUI(params object[] objs)
    {
        int id = EventDispatcher.GetParamValue<int>(0, objs);
        switch (id)
        {
            case CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID:
            case CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID:
            case CUIIDDefine.UI_COMMON_AWARD_PANEL_ID:
                CheckAndShowAutoShowPanel();
                break;
        }
        return null;
    }

    /// <summary>
    /// A lighter refresh than OnShowUIEvent, with no panel id filter: only the effects and the
    /// center-left column are redone.
    /// </summary>
    object OnShowHUDPanelEvent(params object[] objs)
    {
        SetButtonEffect();
        SetButtonCenterLeftMenu();
        return null;
    }

    /// <summary>
    /// Parameters are item id, count and the start position v. The target is the bag button's
    /// position converted to viewport coordinates, and it stays at zero when there is no UI camera.
    /// </summary>
    object OnGetItem(params object[] objs)
    {
        int id = EventDispatcher.GetParamValue<int>(0, objs);
        int num = EventDispatcher.GetParamValue<int>(1, objs);
        Vector3 v = EventDispatcher.GetParamValue<Vector3>(2, objs);

        Vector3 vTargetWorldPos = Vector3.zero;
        if (UICamera.mainCamera != null)
        {
            vTargetWorldPos = UICamera.mainCamera.WorldToViewportPoint(m_btnBag.transform.position);
        }

        Utils.SetActiveSafety(uiSubAwardItem, true);
        uiSubAwardItem.UpdateUI(v, vTargetWorldPos, id, num);
        return null;
    }

    /// <summary>
    /// Applies one step in the given direction to every center button, and ignores a direction of
    /// 0. SetCenterButtonStatus raises this event to set the starting arrangement.
    /// </summary>
    object OnCenterButtonMoveEvent(params object[] objs)
    {
        float fDir = EventDispatcher.GetParamValue<float>(0, objs);
        if (fDir == 0) return null;
        for(int i = 0;i < lstCenterBtn.Count;i++)
        {
            lstCenterBtn[i].MoveAct(fDir);
            // The click sound plays inside the loop, once per button, so four times per move.
            CSoundManager.singleton.PlayEffect("by_lobby_btn_2");
        }

        return null;
    }

    /// <summary>
    /// Opens at most one popup per call, in priority order: VIP daily gift, continuous login
    /// reward, daily lottery, first recharge reward, month card reward. Each branch sets its
    /// CGlobalData flag before showing, so a popup shown once is skipped later and the next pending
    /// one wins on the following call. New roles and players in the newbie guide get nothing.
    /// </summary>
    void CheckAndShowAutoShowPanel()
    {

        if (CData.playerInfo.IsNewRole())
        {
            return;
        }
        if (CNewbieGuideManager.singleton.IsInNewbieGuide())
        {
            return;
        }

        bool bShowOther = false;
        // bShowOther is always false on this first test; it only matters for the branches below.
        if (!bShowOther && !CGlobalData.m_bCheckAndShowAutoShowPanelVIPGetReward && CData.playerInfo.IsDailyVipDraw())
        {
            //vip礼包
            bShowOther = true;
            CGlobalData.m_bCheckAndShowAutoShowPanelVIPGetReward = true;
            List<CItemUnitData> lstItem = new List<CItemUnitData>();

            // Config for the player's current VIP level. When it is missing, the method returns
            // with the VIP flag already set, so the later branches wait for the next call.
            CXMLVIPUnitConfig VIPConfig = CData.playerInfo.GetVipData(CData.playerInfo.PlayerVipLevel);
            if (VIPConfig == null)
            {
                return;
            }
            int Freegoldmax = 0;
            // Entries with item id 0 are gold and are summed into Freegoldmax; every other entry
            // becomes its own reward item.
            for (int i = 0; i < VIPConfig.listVipGive.Count; i++)
            {
                if (VIPConfig.listVipGive[i].ItemId == 0)
                {
                    Freegoldmax = Freegoldmax + VIPConfig.listVipGive[i].ItmeNum;
                }
                else
                {
                    CItemUnitData item = new CItemUnitData();
                    item.nItemID = VIPConfig.listVipGive[i].ItemId;
                    item.nAmount = VIPConfig.listVipGive[i].ItmeNum;
                    lstItem.Add(item);
                }
            }
            // When the level has a gold floor and current money plus listed gold is below it, the
            // gold reward becomes floor minus current money. Example: FreegoldMax 5000, unMoney
            // 1000, listed gold 2000; 3000 < 5000, so 4000 gold is shown. With unMoney 4000
            // instead, 6000 is not below 5000, and the listed 2000 is shown.
            if (VIPConfig.FreegoldMax != 0 && (CData.playerInfo.unMoney + Freegoldmax) < VIPConfig.FreegoldMax)
            {
                int Freegold = VIPConfig.FreegoldMax - (int)CData.playerInfo.unMoney;
                CItemUnitData item = new CItemUnitData();
                item.nItemID = 0;
                item.nAmount = Freegold;
                lstItem.Add(item);

            }
            else if(Freegoldmax>0)
            {
                CItemUnitData item = new CItemUnitData();
                item.nItemID = 0;
                item.nAmount = Freegoldmax;
                lstItem.Add(item);
            }

            // The gift is marked as taken in player data before the panel appears; the server
            // message is sent only from the award panel callback.
            CData.playerInfo.Vipdailygift = 1;


          CUIPanelContral.ShowCommonAwardPanel(lstItem, () =>
            {
                CMsgVipDailygift msgVipDailygift = new CMsgVipDailygift();
                msgVipDailygift.Create();
                NetworkMgr.singleton.SendMsg(msgVipDailygift);
            });
        }

        if (!bShowOther && !CGlobalData.m_bCheckAndShowAutoShowPanelContinosLoginReward && CData.playerInfo.HasContinuosLogin())
        {
            //每日签到礼包
            bShowOther = true;
            CGlobalData.m_bCheckAndShowAutoShowPanelContinosLoginReward = true;
            // This panel is in OnDestroyUI's list, so closing it re-runs this check.
            CUIPanelContral.ShowPanelByID(CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID);
        }   

        // Also needs the lucky draw function to be open in config. The lottery panel is not in
        // OnDestroyUI's list, so closing it does not trigger the next check by itself.
        if (!bShowOther && !CGlobalData.m_bCheckAndShowAutoShowPanelDailyLotteryDraw && CData.playerInfo.IsDailyLotteryDraw() && CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.openLuckDrow))
        {
            //转盘
            bShowOther = true;
            CGlobalData.m_bCheckAndShowAutoShowPanelDailyLotteryDraw = true;
            CUIPanelContral.ShowPanelByID(CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID);
        }

        if (!bShowOther && !CGlobalData.m_bCheckAndShowAutoShowPanelFirstTimeRechargeReward && CData.playerInfo.IsGetFirstTimeRechargeReward)
        {
            //首充大礼
            bShowOther = true;
            CGlobalData.m_bCheckAndShowAutoShowPanelFirstTimeRechargeReward = true;
            // The player-side flag is cleared too, so this reward does not come back from the same
            // state.
            CData.playerInfo.IsGetFirstTimeRechargeReward = false;

            List<CItemUnitData> lstItem = new List<CItemUnitData>();

            List<CXMLFirstTimeRechargeUnitConfig> li = CConfig.XMLFristreChargeConfig.listFristreChargeData;
            if (li == null)
            {
                return;
            }

            for (int i = 0; i < li.Count; i++)
            {
                CItemUnitData item = new CItemUnitData();
                item.nItemID = li[i].ItemID;
                item.nAmount = li[i].Num;
                lstItem.Add(item);
            }

            // No callback is passed, so no message is sent when this panel closes.
            CUIPanelContral.ShowCommonAwardPanel(lstItem,null);
        }

        if (!bShowOther && !CGlobalData.m_bCheckAndShowAutoShowPanelMonthCardGetReward && CData.playerInfo.IsDailyMouthCardDraw())
        {
            //月卡
            bShowOther = true;
            CGlobalData.m_bCheckAndShowAutoShowPanelMonthCardGetReward = true;
            List<CItemUnitData> lstItem = new List<CItemUnitData>();

            List<CXMLMonthCardRewardUnitConfig> li = CConfig.XMlMonthCard.GetMonthCardReward();
            if (li == null)
            {
                return;
            }

            for (int i = 0; i < li.Count; i++)
            {
                CItemUnitData item = new CItemUnitData();
                item.nItemID = li[i].MonthItemId;
                item.nAmount = li[i].MonthRewardNnm;
                lstItem.Add(item);
            }//从最终版配置表统计的东西

            // Marked as claimable in player data before showing; the claim message goes out from
            // the award panel callback.
            CData.playerInfo.MonthCardCanGetReward = 1;

            CUIPanelContral.ShowCommonAwardPanel(lstItem, () =>
            {
                CMsgGetMouthCardReward msgMonthCardReward = new CMsgGetMouthCardReward();
                msgMonthCardReward.Create();
                NetworkMgr.singleton.SendMsg(msgMonthCardReward);
            });
        }

    }    

    void OnBtnMoneyAddClick()
    {
        CUIPanelContral.ShowUIRechargePanel(RECHARGE_TYPE.MONEY);
    }

    void OnBtnEMoneyAddClick()
    {
        CUIPanelContral.ShowUIRechargePanel(RECHARGE_TYPE.GEM);
    }

    /// <summary>
    /// Tapping the portrait opens the bag, the same as the bag button.
    /// </summary>
    void OnBtnFaceClick()
    {
        CUIPanelContral.ShowBag();
    }

    void OnBtnSetClick()
    {
        CUIPanelContral.ShowSystemSet();
    }

    void OnBtnMailClick()
    {
        CUIPanelContral.ShowMailboxPanel();
    }

    void OnBtnMonthSignClick()
    {
        CUIPanelContral.ShowSignInPanel();
    }

    void OnBtnFBShareClick()
    {
        FaceBookSDKMgr.Share(string.Empty);
    }

    void OnBtnFBInviteClick()
    {
        FaceBookSDKMgr.Invite();
    }

    /// <summary>
    /// Forwarded to the daily payment component, which handles the click itself.
    /// </summary>
    void OnBtnJiuJiJinClick(GameObject go)
    {
        m_btnJiuJiJin.OnBtnClick();
    }

    /// <summary>
    /// Handler for dailyPaymentDataUpdate: pushes the receive time span into the countdown, then
    /// refreshes effects, because the daily payment highlight depends on its status.
    /// </summary>
    object SetJiuJiJinCountTime(params object[] objs)
    {
        CPlayerInfoData.DailyPaymentData data = CData.playerInfo.dailyPaymentData;
        m_txtJiuJiJinTime.SetValue(data.receiveTimeSpan);
        SetButtonEffect();
        return null;
    }

    void OnBtnRankClick()
    {
        CUIPanelContral.ShowUiRankPanel();
    }

    /// <summary>
    /// Opening the panel clears the session highlight flag, so SetData keeps this effect off on
    /// later shows.
    /// </summary>
    void OnBtnFirstChargeClick()
    {
        CUIPanelContral.ShowFirstTimeRechargePanel();
        CGlobalData.bFirstChargeShowEffect = false;
        Utils.SetActiveSafety(m_goLightEffectFirstCharge, false);
    }

    void OnBtnVIPLotteryClick()
    {
        CUIPanelContral.ShowVIPLuckDrawPanel();
    }

    /// <summary>
    /// Same pattern as first charge: once opened, the month card highlight stays off while the flag
    /// is false.
    /// </summary>
    void OnBtnMonthGiftClick()
    {
        CUIPanelContral.ShowMonthCardPanel();
        CGlobalData.bMonthGiftShowEffect = false;
        Utils.SetActiveSafety(m_goLightEffectMonthGift, false);
    }

    void OnBtnVIPClick()
    {
        CUIPanelContral.ShowVIPPane(0);
    }

    void OnBtnFriendClick()
    {
    }

    void OnBtnBagClick()
    {
        CUIPanelContral.ShowBag();
    }

    void OnBtnDuanZaoClick()
    {
        CUIPanelContral.ShowForgePanel();
    }

    void OnBtnTaskClick()
    {
        CUIPanelContral.ShowTaskPanel();
    }

    void OnBtnShopClick()
    {
        CUIPanelContral.ShowShopPanel();
    }

    void OnBtnExchangeClick()
    {
        CUIPanelContral.ShowExchangePanel();
    }

    void OnBtnSKillClick()
    {
    }

    void OnBtnConversionClick()
    {
        CUIPanelContral.ShowMessageBoardPanel();
    }

    /// <summary>
    /// Starts quick room entry from player data; no panel is opened here.
    /// </summary>
    void OnBtnStartClick()
    {
        CData.playerInfo.QuickEnterRoom();
    }


    /// <summary>
    /// Fills the icon, name and both currency labels from player data, recalculates daily payment
    /// data and resets the center buttons. The first charge and month card highlights follow their
    /// CGlobalData flags.
    /// </summary>
    void SetData()
    {
        CResManager.singleton.LoadRoleIconUIRes(m_roleIcon, (int)CData.playerInfo.nSex);
        m_txtPlayerName.text = CConfig.CString.FormatStr("strFontBold",CData.playerInfo.GetUserName());
        m_txtEMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unRedGem);
        m_txtMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unMoney);
        CData.playerInfo.CalculateDailyPaymentData(true);
        SetCenterButtonStatus();

        Utils.SetActiveSafety(m_goLightEffectFirstCharge, CGlobalData.bFirstChargeShowEffect);
        // A month card with days left clears the flag, and nothing in this class sets it back, so
        // the highlight stays off for the rest of the session.
        if (CData.playerInfo.MonthCardRemainDays > 0)
        {
            CGlobalData.bMonthGiftShowEffect = false;
        }
        Utils.SetActiveSafety(m_goLightEffectMonthGift, CGlobalData.bMonthGiftShowEffect);

        // Zero money reveals the daily payment button; a nonzero amount does not hide it again
        // here.
        if (CData.playerInfo.unMoney == 0u)
        {
            Utils.SetActiveSafety(m_btnJiuJiJin.gameObject, true);
        }
    }


    /// <summary>
    /// All four currency handlers re-read the current total from player data instead of using the
    /// event payload, so the add and subtract handlers behave the same.
    /// </summary>
    object OnEventAddMoney(params object[] objs)
    {
        m_txtMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unMoney);
        return null;
    }

    object OnEventSubMoney(params object[] objs)
    {
        m_txtMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unMoney);
        return null;
    }

    object OnEventAddEMoney(params object[] objs)
    {
        m_txtEMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unRedGem);
        return null;
    }

    object OnEventSubEMoney(params object[] objs)
    {
        m_txtEMoney.text = CConfig.CString.FormatStr("str_font_bag", CData.playerInfo.unRedGem);
        return null;
    }

   
    /// <summary>
    /// Total recharge decides which of the two buttons shows: none yet gives first charge, any
    /// amount gives VIP lottery. Positions are not recomputed here; SetButtonCenterLeftMenu places
    /// them.
    /// </summary>
    object OnFirstTimeRechage(object[] objs)
    {
        Utils.SetActiveSafety(m_btnFirstCharge.gameObject, CData.playerInfo.TotalInfullNum == 0);
        Utils.SetActiveSafety(m_btnVIPLottey.gameObject, CData.playerInfo.TotalInfullNum != 0);

        return null;
    }


    object OnChangeNameResEvent(params object[] objs)
    {
        m_txtPlayerName.text = CConfig.CString.FormatStr("strFontBold", CData.playerInfo.GetUserName());
        CResManager.singleton.LoadRoleIconUIRes(m_roleIcon, (int)CData.playerInfo.nSex);
        return null;
    }


    /// <summary>
    /// Only ever turns the mail red point on; SetButtonEffect turns it off once no unread mail
    /// remains.
    /// </summary>
    object OnNewMailEvent(params object[] objs)
    {
        SetRedPoint(m_btnMail.transform.parent.gameObject, true);
        return null;
    }

    /// <summary>
    /// Ignored unless the HUD is already visible. Otherwise it repeats the show refresh plus the
    /// newbie guide check, but without music, menu layout or the exchange query.
    /// </summary>
    object OnQueryDataSuccess(params object[] objs)
    {
        if (!CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID)) { return null; }
        CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
        SetData();
        CheckAndShowAutoShowPanel();
        SetButtonEffect();
        return null;
    }

    /// <summary>
    /// Re-inits the four center buttons with their game type, then picks move events from whichever
    /// one reports bLastEnter. JuBao or none sends -1 then +1, Jingji sends -1, BaoZang one +1 and
    /// HaiDi two +1. Each dispatch reaches OnCenterButtonMoveEvent, which moves all four buttons.
    /// </summary>
    private void SetCenterButtonStatus()
    {
       
        m_btnJingji.Init((int)CGlobalData.HUDGameType.JINGJI);
        m_btnJuBao.Init((int)CGlobalData.HUDGameType.JUBAO);
        m_btnBaoZang.Init((int)CGlobalData.HUDGameType.NETPARTY);
        m_btnHaiDi.Init((int)CGlobalData.HUDGameType.HAIDI);

        if(m_btnJuBao.bLastEnter || (!m_btnJuBao.bLastEnter && !m_btnJingji.bLastEnter && !m_btnBaoZang.bLastEnter && !m_btnHaiDi.bLastEnter))
        {
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", -1f); 
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", 1f); 
        }
        else if(m_btnJingji.bLastEnter)
        {
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", -1f); 
        }
        else if (m_btnBaoZang.bLastEnter)
        {
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", 1f); 
        }
        else if (m_btnHaiDi.bLastEnter)
        {
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", 1f);
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", 1f);
        }
    }

    /// <summary>
    /// Sets highlight state from player data: the daily payment effect when its status is Normal,
    /// the month sign effect until today's sign-in, and the mail red point by unread mail. The task
    /// and forge buttons are swapped for their effect versions when something can be claimed or
    /// forged.
    /// </summary>
    void SetButtonEffect()
    {
        
        //大礼包
        if (CData.playerInfo.dailyPaymentData.status == CPlayerInfoData.DailyPaymentStatus.Normal)
        {
            Utils.SetActiveSafety(m_goLightEffectJiuJiJin, true);
        }
        else
        {
            Utils.SetActiveSafety(m_goLightEffectJiuJiJin, false);
        }
        //月签到的特效
        if (!CData.signin.IsTodaySign)
        {
            Utils.SetActiveSafety(m_goLightEffectMonthSign, true);
        }
        else
        {
            Utils.SetActiveSafety(m_goLightEffectMonthSign, false);
        }
        //邮件是否有没读
        if (CData.mailbox.IsHaveNotReadMail())
        {
            SetRedPoint(m_btnMail.transform.parent.gameObject, true);
        }
        else
        {
            SetRedPoint(m_btnMail.transform.parent.gameObject, false);
        }

        if (CData.task.bHaveTaskNoviceCanReward || CData.task.bHaveTaskEveryDayCanReward)
        {
            Utils.SetActiveSafety(m_btnTask.gameObject, false);
            Utils.SetActiveSafety(m_goEffectTask, true);
        }
        else
        {
            Utils.SetActiveSafety(m_btnTask.gameObject, true);
            Utils.SetActiveSafety(m_goEffectTask, false);
        }

        // The VIP lottery effect is only updated after a recharge; with no recharge it keeps its
        // earlier state, which is hidden from Awake.
        if (CData.playerInfo.TotalInfullNum != 0)
        {
            //VIP转盘
            if (CData.playerInfo.GetVipLuckDrawTime() > 0)
            {
                Utils.SetActiveSafety(m_goLightEffectVIPLottey, true);
            }
            else
            {
                Utils.SetActiveSafety(m_goLightEffectVIPLottey, false);
            }
        }

        if (CData.playerInfo.CheckCanForge())
        {
            Utils.SetActiveSafety(m_btnDuanZao.gameObject, false);
            Utils.SetActiveSafety(m_goEffectDuanZao, true);
        }
        else
        {
            Utils.SetActiveSafety(m_btnDuanZao.gameObject, true);
            Utils.SetActiveSafety(m_goEffectDuanZao, false);
        }
    }
    //兑换红点
    object OnMsgExchangeEvent(object[] objs)
    {
        // Stores the exchange list from the event. The exchange red point shows if the bag holds
        // enough of the required item for any entry, and an empty list hides it. Example: an entry
        // needing 10 of an item with 12 in the bag turns the point on.
        m_ItemDatas = EventDispatcher.GetParamValue<List<stInitExchangeFishTicketSub>>(0, objs);
        bool bShowRedPoint = false;
        for (int i = 0; i < m_ItemDatas.Count; i++)
        {
            //如果道具大于指定数
            if (CData.item.GetBagItemNum(CConfig.XMLExchange.GetItem((int)m_ItemDatas[i].unItemID).Needitem) >= CConfig.XMLExchange.GetItem((int)m_ItemDatas[i].unItemID).Neednum)
            {
                bShowRedPoint = true;
            }
        }
        SetRedPoint(m_btnExchange.transform.transform.gameObject, bShowRedPoint);
        return null;
    }

    /// <summary>
    /// Only sends the query; the red point is set by OnMsgExchangeEvent when the
    /// msg_exchange_fish_ticket event fires.
    /// </summary>
    void ExchangeShowRedPoint()
    {
        //请求物品信息
        CData.item.QueryExchangeFishTicket(); 
    }

    /// <summary>
    /// Reuses a child named redPoint under obj or clones the hidden template, so repeated calls
    /// keep one marker per button. The marker is reparented and scaled to 1 before its visibility
    /// is set.
    /// </summary>
    void SetRedPoint(GameObject obj, bool pointShow)
    {
        Transform existing = obj.transform.FindChild("redPoint");
        GameObject instance = existing != null ? existing.gameObject : (GameObject)GameObject.Instantiate(m_redPoint);
        instance.name = "redPoint";
        instance.transform.parent = obj.transform;
        instance.transform.localPosition = m_btnExchange.transform.position + new Vector3(30f,30f,0);
        instance.transform.localScale = new Vector3(1f,1f,1f);
        Utils.SetActiveSafety(instance.gameObject, pointShow);
    }

    /// <summary>
    /// Runs when the HUD is shown; OnShowHUDPanelEvent redoes only the center-left column.
    /// </summary>
    private void SetButtonMenu()
    {
        SetButtonCenterLeftMenu();
        SetButtonBottomMenu();
    }

    /// <summary>
    /// Shows each center-left button whose function is open and stacks the visible ones from the
    /// anchor in the fixed order rank, VIP, month card, first charge, VIP lottery. Hidden buttons
    /// leave no gap. First charge needs zero total recharge and VIP lottery needs a nonzero one, so
    /// at most one of the two appears.
    /// </summary>
    private void SetButtonCenterLeftMenu()
    {
        List<GameObject> li = new List<GameObject>();

        if (CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.openTopList))
        {
            //排行
            Utils.SetActiveSafety(m_btnRank.gameObject, true);
            li.Add(m_btnRank.gameObject);
        }
        else
        {
            Utils.SetActiveSafety(m_btnRank.gameObject, false);
        }
        if (CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.openVIP))
        {
            //VIP
            Utils.SetActiveSafety(m_btnVIP.gameObject, true);
            li.Add(m_btnVIP.gameObject);
        }
        else
        {
            Utils.SetActiveSafety(m_btnVIP.gameObject, false);
        }
        if (CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.openMonthCard))
        {
            //月卡
            Utils.SetActiveSafety(m_btnMonthGift.gameObject, true);
            li.Add(m_btnMonthGift.gameObject);
        }
        else
        {
            Utils.SetActiveSafety(m_btnMonthGift.gameObject, false);
        }
        if (CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.open_fristRecharge) && CData.playerInfo.TotalInfullNum == 0)
        {
            //首冲
            Utils.SetActiveSafety(m_btnFirstCharge.gameObject, true);
            li.Add(m_btnFirstCharge.gameObject);
        }
        else
        {
            Utils.SetActiveSafety(m_btnFirstCharge.gameObject, false);
        }
        if (CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.open_Vip_luckdraw) && CData.playerInfo.TotalInfullNum != 0)
        {
            //vip转盘
            Utils.SetActiveSafety(m_btnVIPLottey.gameObject, true);
            li.Add(m_btnVIPLottey.gameObject);
        }
        else
        {
            Utils.SetActiveSafety(m_btnVIPLottey.gameObject, false);
        }

        // Example: with rank closed and VIP and month card open, VIP goes to the anchor and month
        // card sits 99 below it.
        for (int i = 0; i < li.Count; i++)
        {
            if (li[i] != null)
            {
                li[i].transform.localPosition = new Vector3(m_posCenterLeftFirst.x,
                    m_posCenterLeftFirst.y - i * SPACEING_Y_CETNER_LEFT, m_posCenterLeftFirst.z);
            }
        }
    }

    /// <summary>
    /// Bag, forge and task are always listed first, so shop and exchange take the fourth and fifth
    /// slots when open. Exchange moves one slot left when shop is closed.
    /// </summary>
    private void SetButtonBottomMenu()
    {
        List<GameObject> li = new List<GameObject>();
        li.Add(m_btnBag.gameObject);
        li.Add(m_goDuanZao);
        li.Add(m_goTask);

        if (CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.open_Mall))
        {
            //商城
            Utils.SetActiveSafety(m_btnShop.gameObject, true);
            li.Add(m_btnShop.gameObject);
        }
        else
        {
            Utils.SetActiveSafety(m_btnShop.gameObject, false);
        }
        if (CConfig.Config.IsFunOpen(CXMLFunctionOpenUnitConfig.finalOpenID.open_Exchange))
        {
            //礼券
            Utils.SetActiveSafety(m_btnExchange.gameObject, true);
            li.Add(m_btnExchange.gameObject);
        }
        else
        {
            Utils.SetActiveSafety(m_btnExchange.gameObject, false);
        }

        // Example: with shop closed, exchange is the fourth entry and sits at anchor x + 3 * 106 =
        // anchor x + 318.
        for (int i = 0; i < li.Count; i++)
        {
            if (li[i] != null)
            {
                li[i].transform.localPosition = new Vector3(m_posBottomFirst.x + i * SPACEING_X_BOTTOM,
                    m_posBottomFirst.y, m_posBottomFirst.z);
            }
        }
    }
}
