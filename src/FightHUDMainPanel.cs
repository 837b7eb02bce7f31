/*
 * Drives the in-fight heads-up display. Awake looks up every child widget by path, hides most of
 * them, wires the click handlers and subscribes to game-world events, and OnDestroy removes the
 * same subscriptions. Fight events arrive through EventDispatcher as object arrays read by
 * position, and each handler forwards the values to one sub-panel component, often only when the
 * event's seat equals CData.fight.m_ucRoomTablePos. The room type from CData.fight decides which
 * left-side buttons, music and result panels appear. The three bottom item buttons share one flow:
 * use a bag item from an id pair, otherwise buy one and use it once the buy is confirmed, then run
 * a cooldown that Update redraws every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using MyExtensionMethod;

public class FightHUDMainPanel : MonoBehaviour
{
    /// <summary>
    /// Upper bound on how many drop sprites OnGetItem spawns for one item entry, so an entry with a
    /// count of 25 still shows only 10 sprites.
    /// </summary>
    const int MAX_GOLD_LINE_AMOUT = 10;
    /// <summary>
    /// rMin and rMax are the inner and outer radius handed to CalcPoint for the random jitter added
    /// to each drop sprite's start position.
    /// </summary>
    const float rMin = 0.05f;
    const float rMax = 0.1f;
    /// <summary>
    /// Child names under operaContainer. Awake resolves them into arrayOperaBtn in this order, and
    /// OnClickBtnOpera staggers the pop-in animation in the same order, 0.05 seconds apart.
    /// </summary>
    string[] arrayOperaPath = { "btnPay", "btnFish", "btnFight", "btnSet", "btnLeave" };
    FightHUDMainPanelSubRole uiSubRole;
    GameObject goContainer;
    /// <summary>
    /// Maps a fish id to the RealTime.time at which its last bubble was spawned. OnFishQiPao reads
    /// it to hold back repeat bubbles for the same fish within the configured cooldown.
    /// </summary>
    Dictionary<int, float> dictFishQiPaoTimeCreate = new Dictionary<int, float>();
    GameObject[] arrayOperaBtn;
    /// <summary>
    /// Last award type recorded by OnEventFreeDraw; it is -1 until the first such event.
    /// </summary>
    int nLotteryTipAwardType = -1;
    // 左侧按钮
    ExButton m_btnFish;
    ExButton m_btnFight;
    ExButton m_btnSet;
    ExButton m_btnPay;
    ExButton m_btnLeave;
    // Item的CD
    CTimer timerBingDongCD = new CTimer();
    CTimer timerSuoDingCD = new CTimer();
    CTimer timerHuLuCD = new CTimer();
    FightHUDMainPanelSubSuoDing uiSubSuoDing;
    FightHUDMainPanelSubHereTip uiSubHereTip;
    FightHUDMainPanelSubZhuanPan uiSubZhuanPan;
    FightHUDMainPanelSubYuChao uiSubYuChao;
    FightHUDMainPanelSubTaiBangLe uiSubTaiBangLe;
    FightHUDMainPanelSubQiPao uiSubQiPao;
    FightHUDMainPanelSubGold uiSubGold; // 金币飞到相机
    FightHUDMainPanelSubZhaDan uiSubZhaDan;
    FightHUDMainPanelSubHuLu uiSubHuLu;
    FightHUDMainPanelSubMask uiSubMask;
    FightHUDMainPanelSubLockInfo uiLockInfo;
    FightHUDMainPanelSubLockInfo2 uiLockInfo2;
    FightHUDMainPanelSubLockInfoPhoneCard uiPhoneCard;
    FightHUDMainPanelSubDaoDan uiSubDaoDan;
    FightHUDMainPanelSubBingDong uiSubBingDong;
    FightHUDMainPanelSubJinBi uiSubJinBi;
    FightHUDMainPanelSubItem uiSubItem;
    FightHUDMainPanelSubElectric uiSubElectric;
    /// <summary>
    /// Pools built in Awake from the hidden template widgets. Each spawned widget is handed its
    /// pool together with its data.
    /// </summary>
    CacheObject<FightHUDMainPanelSubGold> goldQueue;
    CacheObject<FightHUDMainPanelSubQiPao> qiPaoQueue;
    CacheObject<FightHUDMainPanelSubItem> itemQueue;
    /// <summary>
    /// Phone card config entries, fetched once when the panel is created. OnFightDataInit and
    /// OnGetItem read it by position, so the order matters: entries 0 to 4 pair with the five
    /// ordinary room types, and entries 0 to 2 are also matched against dropped item ids. A list
    /// with fewer than five entries makes those index reads throw.
    /// </summary>
    List<CXMLPhoneCardUnitConfig> listData = CConfig.XMLPhoneCard.GetPhoneCardData();
    // 左侧
    GameObject goLeftContainer;
    ExButton btnLock; // 银子锁定
    GameObject goLockEffect;
    ExButton btnLottery; // 每日奖励
    ExButton btnPhoneCard;  // 电话卡
    ExButton btnJingji;
    GameObject goLotteryEffect;
    GameObject goPhoneCardEffect;
    FightHUDMainPanelSubJiNeng uiSubJiNeng;
    FightHUDMainPanelSubFastMatchRank uiSubFastMatchRank;
    FightHUDMainPanelSubMatchBtn uiSubMatchBtn;
    UITexture TelCardICon;
    // 右侧
    GameObject goRightContainer;
    GameObject goOperaContainer;
    UISprite sprOpera;
    ExButton btnMsgBoard;
    // 道具区域
    GameObject goBottomContainer;
    UICommonItem uiItemJnBingDong;
    UICommonItem uiItemJnSuoDing;
    UICommonItem uiItemJnHuLu;
    UISprite sprBingDongCD;
    UISprite sprSuoDingCD;
    UISprite sprHuLuCD;
    UILabel lblBingDongCost;
    UILabel lblSuoDingCost;
    UILabel lblHuLuCost;
    FightHUDMainPanelSubMatchInfo uiSubMatchInfo;
    // 气泡
    GameObject goQiPaoContainer;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Mask
        Utils.AttachComponentByPath<FightHUDMainPanelSubMask>(ref uiSubMask, transform, "Mask");
        // 左侧
        Utils.AttachGameObjectByPath(ref goLeftContainer, transform, "LeftContainer");
        // The phone card icon texture sits under btnPhoneCard; UpdateTelCardInfo later loads the
        // current card's item image into it.
        goLeftContainer.transform.Find<UITexture>(ref TelCardICon, "btnPhoneCard/TelCardICon");
        Utils.AttachComponentByPath<FightHUDMainPanelSubJiNeng>(ref uiSubJiNeng, goLeftContainer.transform, "JiNeng");
        Utils.AttachComponentByPath<FightHUDMainPanelSubFastMatchRank>(ref uiSubFastMatchRank, goLeftContainer.transform, "FastMatchRank");
        Utils.AttachComponentByPath<ExButton>(ref btnLock, goLeftContainer.transform, "btnLock");
        Utils.AttachComponentByPath<ExButton>(ref btnLottery, goLeftContainer.transform, "btnLottery");
        Utils.AttachComponentByPath<ExButton>(ref btnPhoneCard, goLeftContainer.transform, "btnPhoneCard");
        // Each of the three left buttons has its own highlight child with the same name, so every
        // lookup is relative to its own button.
        Utils.AttachGameObjectByPath(ref goLockEffect, btnLock.transform, "UI_XingXing_small");
        Utils.AttachGameObjectByPath(ref goLotteryEffect, btnLottery.transform, "UI_XingXing_small");
        Utils.AttachGameObjectByPath(ref goPhoneCardEffect, btnPhoneCard.transform, "UI_XingXing_small");
        // 左侧弹出信息
        Utils.AttachComponentByPath<FightHUDMainPanelSubLockInfo>(ref uiLockInfo, goLeftContainer, "LockInfo");
        Utils.AttachComponentByPath<FightHUDMainPanelSubLockInfo2>(ref uiLockInfo2, goLeftContainer, "LockInfo2");
        Utils.AttachComponentByPath<FightHUDMainPanelSubLockInfoPhoneCard>(ref uiPhoneCard, goLeftContainer, "PhoneCard");
        Utils.AttachComponentByPath<FightHUDMainPanelSubMatchBtn>(ref uiSubMatchBtn, goLeftContainer.transform, "BtnMatch");
        // 事件注册
        Utils.UIOnClick(btnLock.gameObject, OnClickBtnGunUnlock);
        Utils.UIOnClick(btnLottery.gameObject, OnBtnLotteryClick);
        Utils.UIOnClick(btnPhoneCard.gameObject, OnBtnPhoneCardClick);
        // Every room-dependent part starts hidden. OnShowUIToScreen turns on the parts the current
        // room type needs.
        Utils.SetActiveSafety(uiSubFastMatchRank, false);
        Utils.SetActiveSafety(goLockEffect, false);
        Utils.SetActiveSafety(goLotteryEffect, false);
        Utils.SetActiveSafety(goPhoneCardEffect, false);
        Utils.SetActiveSafety(btnPhoneCard, false);
        Utils.SetActiveSafety(uiSubMatchBtn, false);
        // 右侧
        Utils.AttachGameObjectByPath(ref goRightContainer, transform, "RightContainer");
        Utils.AttachGameObjectByPath(ref goOperaContainer, goRightContainer.transform, "operaContainer");
        Utils.AttachComponentByPath<UISprite>(ref sprOpera, goRightContainer.transform, "btnOpera");
        Utils.AttachComponentByPath<ExButton>(ref btnJingji, goOperaContainer, "btnFight");
        Utils.AttachComponentByPath<ExButton>(ref btnMsgBoard, goRightContainer.transform, "btnMsgBoard");
        // arrayOperaBtn holds the five operation buttons in arrayOperaPath order. Each child must
        // exist, because Transform.Find returns null for a missing name and reading .gameObject
        // from it throws.
        Transform trOperaContainer = goRightContainer.transform.Find("operaContainer");
        arrayOperaBtn = new GameObject[arrayOperaPath.Length];
        for (int i = 0; i < arrayOperaPath.Length; ++i)
        {
            string path = arrayOperaPath[i];
            arrayOperaBtn[i] = trOperaContainer.Find(path).gameObject;
        }
        Utils.UIOnClick(goRightContainer, "btnOpera", OnClickBtnOpera);
        Utils.UIOnClick(btnMsgBoard.gameObject, OnBtnMsgBoardClick);
        Utils.UIOnClick(goOperaContainer, "btnFish", OnClickBtnFish);
        Utils.UIOnClick(goOperaContainer, "btnFight", OnClickBtnFight);
        Utils.UIOnClick(goOperaContainer, "btnSet", OnClickBtnSet);
        Utils.UIOnClick(goOperaContainer, "btnPay", OnClickBtnPay);
        Utils.UIOnClick(goOperaContainer, "btnLeave", OnClickBtnLeave);
        // The operation menu starts closed. OnClickBtnOpera relies on this: its first click reads
        // activeSelf as false and plays the open animation.
        Utils.SetActiveSafety(goOperaContainer, false);
        // 道具区域
        Utils.AttachGameObjectByPath(ref goBottomContainer, transform, "BottomContainer");
        Utils.AttachComponentByPath<UICommonItem>(ref uiItemJnBingDong, goBottomContainer.transform, "JnBingDong");
        Utils.AttachComponentByPath<UICommonItem>(ref uiItemJnSuoDing, goBottomContainer.transform, "JnSuoDing");
        Utils.AttachComponentByPath<UICommonItem>(ref uiItemJnHuLu, goBottomContainer.transform, "JnHuLu");
        Utils.AttachComponentByPath<UISprite>(ref sprBingDongCD, uiItemJnBingDong.transform, "cd");
        Utils.AttachComponentByPath<UISprite>(ref sprSuoDingCD, uiItemJnSuoDing.transform, "cd");
        Utils.AttachComponentByPath<UISprite>(ref sprHuLuCD, uiItemJnHuLu.transform, "cd");
        Utils.AttachComponentByPath<UILabel>(ref lblBingDongCost, uiItemJnBingDong.transform, "Cost");
        Utils.AttachComponentByPath<UILabel>(ref lblSuoDingCost, uiItemJnSuoDing.transform, "Cost");
        Utils.AttachComponentByPath<UILabel>(ref lblHuLuCost, uiItemJnHuLu.transform, "Cost");
        Utils.AttachComponentByPath<FightHUDMainPanelSubMatchInfo>(ref uiSubMatchInfo, goBottomContainer.transform, "MatchInfo");
        // The three item buttons use the custom button type with the by_btn_1 sprite. Their cd
        // overlays and cost labels start hidden; UpdateItem and the cooldown handlers show them
        // later.
        Utils.UIOnClick(uiItemJnBingDong.gameObject, OnClickBtnBingDong, true, ExButton.BtnType.Custom, "by_btn_1");
        Utils.UIOnClick(uiItemJnSuoDing.gameObject, OnClickBtnSuoDing, true, ExButton.BtnType.Custom, "by_btn_1");
        Utils.UIOnClick(uiItemJnHuLu.gameObject, OnClickBtnHuLu, true, ExButton.BtnType.Custom, "by_btn_1");
        Utils.SetActiveSafety(sprBingDongCD, false);
        Utils.SetActiveSafety(sprSuoDingCD, false);
        Utils.SetActiveSafety(sprHuLuCD, false);
        Utils.SetActiveSafety(lblBingDongCost, false);
        Utils.SetActiveSafety(lblSuoDingCost, false);
        Utils.SetActiveSafety(lblHuLuCost, false);
        Utils.SetActiveSafety(uiSubMatchInfo, false);
        // Item
        Utils.AttachGameObjectByPath(ref goContainer, transform, "Container");
        // Templates for the effect widgets. They are hidden here, and the event handlers either
        // drive them directly or clone them through the pools below.
        Utils.AttachComponentByPath<FightHUDMainPanelSubGold>(ref uiSubGold, goContainer.transform, "Gold");
        Utils.AttachComponentByPath<FightHUDMainPanelSubZhaDan>(ref uiSubZhaDan, goContainer.transform, "ZhaDan");
        Utils.AttachComponentByPath<FightHUDMainPanelSubSuoDing>(ref uiSubSuoDing, goContainer.transform, "SuoDing");
        Utils.AttachComponentByPath<FightHUDMainPanelSubHereTip>(ref uiSubHereTip, goContainer.transform, "HereTip");
        Utils.AttachComponentByPath<FightHUDMainPanelSubZhuanPan>(ref uiSubZhuanPan, goContainer.transform, "ZhuanPan");
        Utils.AttachComponentByPath<FightHUDMainPanelSubYuChao>(ref uiSubYuChao, goContainer.transform, "YuChao");
        Utils.AttachComponentByPath<FightHUDMainPanelSubTaiBangLe>(ref uiSubTaiBangLe, goContainer.transform, "TaiBangLe");
        Utils.AttachComponentByPath<FightHUDMainPanelSubHuLu>(ref uiSubHuLu, goContainer.transform, "HuLu");
        Utils.AttachComponentByPath<FightHUDMainPanelSubDaoDan>(ref uiSubDaoDan, goContainer.transform, "DaoDan");
        Utils.AttachComponentByPath<FightHUDMainPanelSubBingDong>(ref uiSubBingDong, goContainer.transform, "BingDong");
        Utils.AttachComponentByPath<FightHUDMainPanelSubJinBi>(ref uiSubJinBi, goContainer.transform, "JinBi");
        Utils.AttachComponentByPath<FightHUDMainPanelSubItem>(ref uiSubItem, goContainer, "Item");
        Utils.AttachComponentByPath<FightHUDMainPanelSubElectric>(ref uiSubElectric, goContainer, "Electric");
        Utils.SetActiveSafety(uiSubGold, false);
        Utils.SetActiveSafety(uiSubZhaDan, false);
        Utils.SetActiveSafety(uiSubSuoDing, false);
        Utils.SetActiveSafety(uiSubHereTip, false);
        Utils.SetActiveSafety(uiSubZhuanPan, false);
        Utils.SetActiveSafety(uiSubYuChao, false);
        Utils.SetActiveSafety(uiSubTaiBangLe, false);
        Utils.SetActiveSafety(uiSubHuLu, false);
        Utils.SetActiveSafety(uiSubDaoDan, false);
        Utils.SetActiveSafety(uiSubBingDong, false);
        Utils.SetActiveSafety(uiSubJinBi, false);
        Utils.SetActiveSafety(uiSubItem, false);
        Utils.SetActiveSafety(uiSubElectric, false);
        Utils.AttachComponentByPath<FightHUDMainPanelSubRole>(ref uiSubRole, transform, "RoleContainer");
        // 气泡
        Utils.AttachGameObjectByPath(ref goQiPaoContainer, transform, "QiPaoContainer");
        Utils.AttachComponentByPath<FightHUDMainPanelSubQiPao>(ref uiSubQiPao, goQiPaoContainer.transform, "QiPao");
        Utils.SetActiveSafety(uiSubQiPao, false);
        // 队列生产者
        goldQueue = new CacheObject<FightHUDMainPanelSubGold>(uiSubGold, goContainer, 5);
        qiPaoQueue = new CacheObject<FightHUDMainPanelSubQiPao>(uiSubQiPao, goQiPaoContainer, 5);
        itemQueue = new CacheObject<FightHUDMainPanelSubItem>(uiSubItem, goContainer, 5);
        // Every registration here has a matching UnRegist in OnDestroy, so keep the two lists in
        // step when adding or removing an event. Three different result events share
        // OnEventShowFightResult.
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.Regist("fightDataInitComplete", OnFightDataInit);
        EventDispatcher.GameWorld.Regist("strFightDataGetGold", OnGetGold);
        EventDispatcher.GameWorld.Regist("strFightDataGetGoldDone", OnGetGoldDone);
        EventDispatcher.GameWorld.Regist("strFightDataShowJinBiDa", OnShowJinBiDa);
        EventDispatcher.GameWorld.Regist("strFightDataShowJinBiXiao", OnShowJinBiXiao);
        EventDispatcher.GameWorld.Regist("strFightDataGetItem", OnGetItem);
        EventDispatcher.GameWorld.Regist("strFightDataQiPao", OnFishQiPao);
        EventDispatcher.GameWorld.Regist("strFightDataSynItem", OnSyncItem);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItem", OnSyncUseItem);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItemHuLu", OnSyncUseItemHuLu);
        EventDispatcher.GameWorld.Regist("strFightDataSyncBuyprop", OnSyncBuyProp);
        EventDispatcher.GameWorld.Regist("strFightDataSyncFishTargetChange", OnSyncFishTargetChange);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItemDaoDan", OnSyncUseItemDaoDan);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItemDaoDanFishCreate", OnSyncUseItemDaoDanFishCreate);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItemDaoDanDone", OnSyncUseItemDaoDanDone);
        EventDispatcher.GameWorld.Regist("strFightDataSyncZhuanPanGold", OnSyncZhuanPanGold);
        EventDispatcher.GameWorld.Regist("strFightDataSyncZhuanPanBullet", OnSyncZhuanPanBullet);
        EventDispatcher.GameWorld.Regist("strFightDataSyncTaiBangLe", OnSyncTaiBangLe);
        EventDispatcher.GameWorld.Regist("strFightDataSyncYuChao", OnSyncYuChao);
        EventDispatcher.GameWorld.Regist("fightDataSyncBombNet", OnFightSyncBombNet);
        EventDispatcher.GameWorld.Regist("fightDataSyncElectricNetLineBegin", OnFightSyncElectricNetBegin);
        EventDispatcher.GameWorld.Regist("fightDataSyncElectricNetLineAdd", OnFightSyncElectricNetAdd);
        EventDispatcher.GameWorld.Regist("event_big_reward_show_fight_result", OnEventShowFightResult);
        EventDispatcher.GameWorld.Regist("event_all_people_show_fight_result", OnEventShowFightResult);
        EventDispatcher.GameWorld.Regist("strFightDataFastMatchResult", OnEventShowFightResult);
        EventDispatcher.GameWorld.Regist("fightDataFreeDraw", OnEventFreeDraw);
        EventDispatcher.GameWorld.Regist("strFightDataPhoneAwardChange", OnEventDataFreeDrawChange);
        EventDispatcher.GameWorld.Regist("freeDrawSuccess", OnDrawSuccessEvent);
        EventDispatcher.GameWorld.Regist("event_gun_unlock_success", OnEventGunUnlockSuccess);
        EventDispatcher.GameWorld.Regist("rechargesucceed", OnEventRechargeSuccess);
    }
    /// <summary>
    /// Removes every subscription made in Awake, one for one, including the three result events
    /// that share OnEventShowFightResult.
    /// </summary>
    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("fightDataInitComplete", OnFightDataInit);
        EventDispatcher.GameWorld.UnRegist("strFightDataGetGold", OnGetGold);
        EventDispatcher.GameWorld.UnRegist("strFightDataGetGoldDone", OnGetGoldDone);
        EventDispatcher.GameWorld.UnRegist("strFightDataShowJinBiDa", OnShowJinBiDa);
        EventDispatcher.GameWorld.UnRegist("strFightDataShowJinBiXiao", OnShowJinBiXiao);
        EventDispatcher.GameWorld.UnRegist("strFightDataGetItem", OnGetItem);
        EventDispatcher.GameWorld.UnRegist("strFightDataQiPao", OnFishQiPao);
        EventDispatcher.GameWorld.UnRegist("strFightDataSynItem", OnSyncItem);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItem", OnSyncUseItem);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItemHuLu", OnSyncUseItemHuLu);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncBuyprop", OnSyncBuyProp);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncFishTargetChange", OnSyncFishTargetChange);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItemDaoDan", OnSyncUseItemDaoDan);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItemDaoDanFishCreate", OnSyncUseItemDaoDanFishCreate);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItemDaoDanDone", OnSyncUseItemDaoDanDone);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncZhuanPanGold", OnSyncZhuanPanGold);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncZhuanPanBullet", OnSyncZhuanPanBullet);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncTaiBangLe", OnSyncTaiBangLe);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncYuChao", OnSyncYuChao);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncBombNet", OnFightSyncBombNet);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncElectricNetLineBegin", OnFightSyncElectricNetBegin);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncElectricNetLineAdd", OnFightSyncElectricNetAdd);
        EventDispatcher.GameWorld.UnRegist("event_big_reward_show_fight_result", OnEventShowFightResult);
        EventDispatcher.GameWorld.UnRegist("event_all_people_show_fight_result", OnEventShowFightResult);
        EventDispatcher.GameWorld.UnRegist("strFightDataFastMatchResult", OnEventShowFightResult);
        EventDispatcher.GameWorld.UnRegist("fightDataFreeDraw", OnEventFreeDraw);
        EventDispatcher.GameWorld.UnRegist("strFightDataPhoneAwardChange", OnEventDataFreeDrawChange);
        EventDispatcher.GameWorld.UnRegist("freeDrawSuccess", OnDrawSuccessEvent);
        EventDispatcher.GameWorld.UnRegist("event_gun_unlock_success", OnEventGunUnlockSuccess);
        EventDispatcher.GameWorld.UnRegist("rechargesucceed", OnEventRechargeSuccess);
    }
    /// <summary>
    /// 点击右侧
    /// </summary>
    void OnClickBtnOpera(GameObject go)
    {
        // Toggles the operation menu. On opening, each button scales up from zero over 0.1
        // seconds, with delays of 0, 0.05, 0.1, 0.15 and 0.2 seconds across the five buttons.
        bool isOpen = goOperaContainer.activeSelf;
        Utils.SetActiveSafety(goOperaContainer, !isOpen);
        if (!isOpen)
        {
            float delay = 0;
            for (int i = 0; i < arrayOperaBtn.Length; ++i)
            {
                GameObject go1 = arrayOperaBtn[i];
                go1.ScaleFrom(Vector3.zero).EaseType(iTween.EaseType.easeInOutBack).Time(0.1f).Delay(delay).Play();
                delay += 0.05f;
            }
        }
        else
        {
            // On closing, any iTween still running on a button is removed and its scale is reset
            // to one. A button closed mid-animation is then at full scale again before the next
            // ScaleFrom.
            for (int i = 0; i < arrayOperaBtn.Length; ++i)
            {
                GameObject go1 = arrayOperaBtn[i];
                iTween tRemove = go1.GetComponent<iTween>();
                if (tRemove)
                {
                    GameObject.Destroy(tRemove);
                }
                go1.transform.localScale = Vector3.one;
            }
        }
        // The sprite follows the new state: cd1 when the menu is now closed, cd2 when it is open.
        sprOpera.spriteName = !goOperaContainer.activeSelf ? "cd1" : "cd2";
    }
    void OnBtnMsgBoardClick(GameObject go)
    {
        CUIPanelContral.ShowMessageBoardPanel();
    }
    void OnClickBtnFish(GameObject go)
    {
        CUIPanelContral.ShowFishPanel();
    }
    void OnClickBtnFight(GameObject go)
    {
        CUIPanelContral.ShowAthleticsCenterPanel();
    }
    void OnClickBtnSet(GameObject go)
    {
        CUIPanelContral.ShowSystemSet();
    }
    void OnClickBtnPay(GameObject go)
    {
        // Passes argument 0 to the recharge panel. The diamond shortfall prompts in the item
        // handlers pass 1 instead.
        CUIPanelContral.ShowUIRechargePanel(0);
    }
    void OnClickBtnLeave(GameObject go)
    {
        // When the own role has no gold left and the daily payment status is Normal or TooEarly,
        // the player confirms with the daily_payment_exit text and the method returns, skipping
        // the room-type rules below. A null role goes straight to those rules.
        CFightRoleData roleData = CData.fight.GetSelfFightRole();
        if (null != roleData && roleData.unGoldNum <= 0)
        {
            CPlayerInfoData.DailyPaymentData dp = CData.playerInfo.dailyPaymentData;
            if (dp.status == CPlayerInfoData.DailyPaymentStatus.Normal || dp.status == CPlayerInfoData.DailyPaymentStatus.TooEarly)
            {
                string str = CConfig.CString.GetStr("daily_payment_exit");
                CUIPanelContral.ShowCommonConfirmPanel(1, str,
                () =>
                {
                    Singleton<CSceneManager>.singleton.SwitchSceneByFightOver();
                });
                return;
            }
        }
        // Match and fast-match rooms ask for confirmation only while CData.fight.nMatchShoot is
        // above zero. When it is zero, and in every other room type, the scene switches at once.
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();
        switch (roomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                {
                    if (CData.fight.nMatchShoot > 0)
                    {
                        string strTips = CConfig.CString.GetStr("strExitGameFightTip4");
                        CUIPanelContral.ShowCommonConfirmPanel(0, strTips,
                        () =>
                        {
                            Singleton<CSceneManager>.singleton.SwitchSceneByFightOver();
                        });
                    }
                    else
                    {
                        Singleton<CSceneManager>.singleton.SwitchSceneByFightOver();
                    }
                }
                break;
            default:
                {
                    Singleton<CSceneManager>.singleton.SwitchSceneByFightOver();
                }
                break;
        }
    }
    /// <summary>
    /// 点击左侧
    /// </summary>
    void OnClickBtnGunUnlock(GameObject go)
    {
        // Each left button toggles its own pop-out panel: hide it when bOpen is set, otherwise
        // show it.
        if (uiLockInfo.bOpen)
        {
            uiLockInfo.HideLockInfo();
        }
        else
        {
            uiLockInfo.ShowLockInfo();
        }
    }
    void OnBtnLotteryClick(GameObject go)
    {
        if (uiLockInfo2.bOpen)
        {
            uiLockInfo2.HideLockInfo();
        }
        else
        {
            uiLockInfo2.ShowLockInfo();
        }
    }
    void OnBtnPhoneCardClick(GameObject go)
    {
        if (uiPhoneCard.bOpen)
        {
            uiPhoneCard.HideLockInfo();
        }
        else
        {
            uiPhoneCard.ShowLockInfo();
        }
    }
    /// <summary>
    /// 点击道具区域
    /// </summary>
    void OnClickBtnBingDong(GameObject go)
    {
        // Bag item 409 is used before 309. Only when the player holds neither does the handler buy
        // 309. A successful buy comes back through OnSyncBuyProp, which then requests use of the
        // bought id.
        int nBagItemCount1 = CData.item.GetBagItemNum(409);
        if (nBagItemCount1 > 0)
        {
            CData.fight.QueryUseItem(409);
            return;
        }
        int nBagItemCount2 = CData.item.GetBagItemNum(309);
        if (nBagItemCount2 > 0)
        {
            CData.fight.QueryUseItem(309);
            return;
        }
        CFightRoleData roleData = CData.fight.GetSelfFightRole();
        if (null == roleData)
            return;
        // The single-item price is compared with unSecondMoney. For example, a cost of 20 against
        // a balance of 15 shows the diamondInsufficient prompt, whose confirm opens the recharge
        // panel with argument 1, and no buy request is sent.
        int nSingleCost = CConfig.XMLItem.GetSingleItemCost(309);
        if (nSingleCost > roleData.unSecondMoney)
        {
            string str = CConfig.CString.GetStr("diamondInsufficient");
            CUIPanelContral.ShowCommonConfirmPanel(1, str,
            () =>
            {
                CUIPanelContral.ShowUIRechargePanel(1);
            });
            return;
        }
        CData.fight.QueryBuyProp(309);
    }
    /// <summary>
    /// 道具-锁定
    /// </summary>
    void OnClickBtnSuoDing(GameObject go)
    {
        // During the newbie guide step tied to the bet-open condition, the two local guide sync
        // calls replace the whole use-or-buy flow, and no item is queried.
        if (CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_OPEN))
        {
            // 新手第一场锁定
            CData.fight.SyncUseItemByNewbieGuide();
            CData.fight.SyncGunStatueAppearByNewbieGuide();
            return;
        }
        // Outside the guide, the bet must pass CheckBet, and CanShot must allow shooting, before
        // any item is used or bought. A failing CanShot returns without a tip.
        if (!CData.fight.CheckBet())
        {
            CUIPanelContral.ShowTipByKey("strFightDataBetValueNotAllow");
            return;
        }
        if (!CData.fight.CanShot())
        {
            return;
        }
        // Same bag order as the other item buttons: 410 before 310, otherwise buy 310 if the
        // player can afford it.
        int nBagItemCount1 = CData.item.GetBagItemNum(410);
        if (nBagItemCount1 > 0)
        {
            CData.fight.QueryUseItem(410);
            return;
        }
        int nBagItemCount2 = CData.item.GetBagItemNum(310);
        if (nBagItemCount2 > 0)
        {
            CData.fight.QueryUseItem(310);
            return;
        }
        CFightRoleData roleData = CData.fight.GetSelfFightRole();
        if (null == roleData)
            return;
        int nSingleCost = CConfig.XMLItem.GetSingleItemCost(310);
        if (nSingleCost > roleData.unSecondMoney)
        {
            string str = CConfig.CString.GetStr("diamondInsufficient");
            CUIPanelContral.ShowCommonConfirmPanel(1, str,
            () =>
            {
                CUIPanelContral.ShowUIRechargePanel(1);
            });
            return;
        }
        CData.fight.QueryBuyProp(310);
    }
    private void OnClickBtnHuLu(GameObject go)
    {
        // This button first asks CFightStage.CanCalSpeFish. If that refuses, the fishTooMany tip
        // is shown and nothing is used or bought.
        if (!CFightStage.singleton.CanCalSpeFish())
        {
            CUIPanelContral.ShowTip(CConfig.CString.FormatStr("fishTooMany"));
            return;
        }
        // Then 464 before 364, otherwise buy 364, as in the other two item handlers.
        int nBagItemCount1 = CData.item.GetBagItemNum(464);
        if (nBagItemCount1 > 0)
        {
            CData.fight.QueryUseItem(464);
            return;
        }
        int nBagItemCount2 = CData.item.GetBagItemNum(364);
        if (nBagItemCount2 > 0)
        {
            CData.fight.QueryUseItem(364);
            return;
        }
        CFightRoleData roleData = CData.fight.GetSelfFightRole();
        if (null == roleData)
            return;
        int nSingleCost = CConfig.XMLItem.GetSingleItemCost(364);
        if (nSingleCost > roleData.unSecondMoney)
        {
            string str = CConfig.CString.GetStr("diamondInsufficient");
            CUIPanelContral.ShowCommonConfirmPanel(1, str,
            () =>
            {
                CUIPanelContral.ShowUIRechargePanel(1);
            });
            return;
        }
        CData.fight.QueryBuyProp(364);
    }
    /// <summary>
    /// Reacts only when the shown UI id is this panel's; show events for other panels return null
    /// without changes.
    /// </summary>
    object OnShowUIToScreen(params object[] objs)
    {
        int nUIFormId = EventDispatcher.GetParamValue<int>(0, objs);
        if (CUIIDDefine.UI_FIGHT_HUD_MAIN_PANEL_ID == nUIFormId)
        {
            // The defaults suit the ordinary rooms that reach the default case: skills, lottery
            // and the fight button on, mask and match info off. The lock and phone card stay off
            // unless the default case turns them on.
            bool bShowMask = false;
            bool bShowJiNeng = true;
            bool bShowLock = false;
            bool bShowLottery = true;
            bool bShowMatchInfo = false;
            bool bShowJingji = true;
            bool bShowPhoneCard = false;
            CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();
            switch (roomType)
            {
                // ROOM_MATCH keeps the skill panel, hides lottery and the fight button, shows
                // match info, and shows the mask only when IsMatchSignUp returns false.
                case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                    {
                        bShowJiNeng = true;
                        bShowLock = false;
                        bShowLottery = false;
                        bShowMask = (!CData.fight.IsMatchSignUp());
                        bShowMatchInfo = true;
                        bShowJingji = false;
                        CSoundManager.singleton.PlayMusic("bgm_5");
                    }
                    break;
                // ROOM_ALL_PEOPLE_MATCH sets the same flags as ROOM_MATCH except that the skill
                // panel is hidden.
                case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                    {
                        bShowJiNeng = false;
                        bShowLock = false;
                        bShowLottery = false;
                        bShowMask = (!CData.fight.IsMatchSignUp());
                        bShowMatchInfo = true;
                        bShowJingji = false;
                        CSoundManager.singleton.PlayMusic("bgm_5");
                    }
                    break;
                // Fast-match rooms hide every optional part and instead show the fast-match rank
                // panel. That panel is activated here before its UpdateUI is called.
                case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
                case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
                case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
                case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                    {
                        bShowJiNeng = false;
                        bShowLock = false;
                        bShowLottery = false;
                        bShowMask = false;
                        bShowMatchInfo = false;
                        bShowJingji = false;
                        Utils.SetActiveSafety(uiSubFastMatchRank, true);
                        uiSubFastMatchRank.UpdateUI();
                        CSoundManager.singleton.PlayMusic("bgm_5");
                    }
                    break;
                default:
                    {
                        // Ordinary rooms show the lock button while the gun bet is below the
                        // config maximum. A bet of 500 against a maximum of 1000 shows it, and a
                        // bet of 1000 hides it. These rooms also show the phone card button and
                        // play bgm_9, while all other room types play bgm_5.
                        bShowLock = (CData.playerInfo.unGunBetValue < CConfig.XMLBatteryUp.nMaxBet);
                        CSoundManager.singleton.PlayMusic("bgm_9");
                        bShowPhoneCard = true;
                    }
                    break;
            }

            // The refreshes run after the flags are set. Item counts, the role panel and the
            // here-tip are refreshed in every room type; skills, mask and match info only when
            // they are shown.
            UpdateItem();
            uiSubRole.UpdateUI();
            uiSubHereTip.UpdateUI();
            if (bShowJiNeng)
            {
                Utils.SetActiveSafety(uiSubJiNeng, true);
                uiSubJiNeng.UpdateUI();
            }
            else
            {
                Utils.SetActiveSafety(uiSubJiNeng, false);
            }
            Utils.SetActiveSafety(btnLock, bShowLock);
            Utils.SetActiveSafety(btnLottery, bShowLottery);
            Utils.SetActiveSafety(btnPhoneCard, bShowPhoneCard);
            Utils.SetActiveSafety(uiPhoneCard, bShowPhoneCard);
            Utils.SetActiveSafety(uiSubMask, bShowMask);
            Utils.SetActiveSafety(uiSubMatchInfo, bShowMatchInfo);
            if (bShowMask)
            {
                uiSubMask.UpdateUI();
            }
            if (bShowMatchInfo)
            {
                uiSubMatchInfo.UpdateUI();
            }
            uiSubMatchBtn.UpdateUI();
            // uiLockInfo is refreshed before it is shown or hidden. uiLockInfo2 and uiPhoneCard
            // are shown or hidden first and then refreshed with true.
            if (null != uiLockInfo)
            {
                uiLockInfo.UpdateUI();
                if (bShowLock)
                {
                    uiLockInfo.ShowLockInfo();
                }
                else
                {
                    uiLockInfo.HideLockInfo();
                }
            }
            if (null != uiLockInfo2)
            {
                if (bShowLottery)
                {
                    uiLockInfo2.ShowLockInfo();
                }
                else
                {
                    uiLockInfo2.HideLockInfo();
                }
                uiLockInfo2.UpdateUI(true);
            }
            if (null != uiPhoneCard)
            {
                if (bShowPhoneCard)
                {
                    uiPhoneCard.ShowLockInfo();
                }
                else
                {
                    uiPhoneCard.HideLockInfo();
                }
                uiPhoneCard.UpdateUI(true);
            }
            // The fight button inside the operation menu is greyed and disabled in every room type
            // except the ordinary rooms.
            if (bShowJingji)
            {
                btnJingji.isGrayModel = false;
                btnJingji.isEnabled = true;
            }
            else
            {
                btnJingji.isGrayModel = true;
                btnJingji.isEnabled = false;
            }
            CData.fight.CheckCurPoolAwardInfo();
        }
        return null;
    }
    object OnFightDataInit(params object[] objs)
    {
        // Picks the phone card entry by room type: the five ordinary room types map in order to
        // listData entries 0 to 4. Room types not listed leave the phone card as it was.
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();
        switch (roomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
                UpdateTelCardInfo(listData[0]);
                break;
            case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
                UpdateTelCardInfo(listData[1]);
                break;
            case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
                UpdateTelCardInfo(listData[2]);
                break;
            case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
                UpdateTelCardInfo(listData[3]);
                break;
            case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
                UpdateTelCardInfo(listData[4]);
                break;
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                {
                    // Fast-match rooms show the quick game panel until the status reaches
                    // QUICK_GAME_GO, and destroy that panel once it has.
                    CommonDefine.QUICK_GAME_STATUS roomstatus = CData.fight.GetFastMatchStaus();
                    if (roomstatus != CommonDefine.QUICK_GAME_STATUS.QUICK_GAME_GO)
                    {
                        CUIPanelContral.ShowPanelByID(CUIIDDefine.UI_FIGHT_HUD_QUICK_GAME_PANEL_ID);
                    }
                    else
                    {
                        CUIManager.singleton.DestroyUIByID(CUIIDDefine.UI_FIGHT_HUD_QUICK_GAME_PANEL_ID);
                    }

                }
                break;
        }
        return null;
    }
    object OnGetGold(params object[] objs)
    {
        // Event layout is seat, fish id, gold type, gold amount, source type, then two viewport
        // positions. GetParamValue reads by index, so senders must keep this order.
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        ushort usFishID = EventDispatcher.GetParamValue<ushort>(1, objs);
        ushort usGoldType = EventDispatcher.GetParamValue<ushort>(2, objs);
        uint unGold = EventDispatcher.GetParamValue<uint>(3, objs);
        int nSourceType = EventDispatcher.GetParamValue<int>(4, objs);
        Vector3 posViewport1 = EventDispatcher.GetParamValue<Vector3>(5, objs);
        Vector3 posViewport2 = EventDispatcher.GetParamValue<Vector3>(6, objs);
        // Spawns one pooled gold widget per event and hands it the pool together with the event
        // data.
        if (null != uiSubGold)
        {
            FightHUDMainPanelSubGold goldItem = goldQueue.Spawn();
            goldItem.UpdateUI(posViewport1, posViewport2, ucPos, usFishID, usGoldType, unGold, nSourceType, goldQueue);
        }
        return null;
    }
    object OnGetGoldDone(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        uint unGold = EventDispatcher.GetParamValue<uint>(1, objs);
        // When the gold reaches its target, the amount is added to the role panel for the given
        // seat.
        if (null != uiSubRole)
        {
            uiSubRole.AddMoney(ucPos, unGold);
        }
        return null;
    }
    object OnShowJinBiDa(params object[] objs)
    {
        // The position is passed unchanged to the big coin effect; OnShowJinBiXiao does the same
        // for the small one.
        Vector3 currentPos = EventDispatcher.GetParamValue<Vector3>(0, objs);
        if (null != uiSubJinBi)
        {
            uiSubJinBi.AddDaItem(currentPos);
        }
        return null;
    }
    object OnShowJinBiXiao(params object[] objs)
    {
        Vector3 currentPos = EventDispatcher.GetParamValue<Vector3>(0, objs);
        if (null != uiSubJinBi)
        {
            uiSubJinBi.AddXiaoItem(currentPos);
        }
        return null;
    }

    private void UpdateTelCardInfo(CXMLPhoneCardUnitConfig uiData)
    {
        // Stores the card's room type in CGlobalData.n_PhoneCardRoomType, loads the card's
        // required item image into the left icon, and passes the data to the phone card pop-out.
        CGlobalData.n_PhoneCardRoomType = uiData.RoomType;
        CResManager.singleton.LoadItemUIRes(TelCardICon, uiData.Require_itemID, string.Empty);
        uiPhoneCard.ShowData(uiData);
    }

    object OnGetItem(params object[] objs)
    {
        // Each list entry pairs an item id (Key) with a count (Value).
        byte seat = EventDispatcher.GetParamValue<byte>(0, objs);   // 位置
        List<KeyValuePair<uint, uint>> listItem = EventDispatcher.GetParamValue<List<KeyValuePair<uint, uint>>>(1, objs);
        Vector3 posStart = EventDispatcher.GetParamValue<Vector3>(2, objs);
        Vector3 posEnd = EventDispatcher.GetParamValue<Vector3>(3, objs);

        // pk成功电话卡掉落
        float offset = 65;
        if (listItem != null)
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                var item = listItem[i];
                // Only the first three phone card entries are checked against dropped ids. A match
                // switches the icon and pop-out to that card even when the count is zero, because
                // this check runs before the zero-count skip.
                if (item.Key == listData[0].Require_itemID)
                {
                    UpdateTelCardInfo(listData[0]);
                }
                else if (item.Key == listData[1].Require_itemID)
                {
                    UpdateTelCardInfo(listData[1]);
                }
                else if (item.Key == listData[2].Require_itemID)
                {
                    UpdateTelCardInfo(listData[2]);
                }

                // A zero count skips both the drop effect and the phone card popup check for that
                // entry.
                if (item.Value == 0)
                    continue;
                // 掉落表现
                if (null != uiSubItem)
                {
                    // Each entry gets its own horizontal offset of 65 per list index, so the third
                    // entry (i = 2) is shifted 130 along x.
                    Vector3 offsetShow = new Vector3(i * offset, 0, 0);
                    // At most MAX_GOLD_LINE_AMOUT sprites are spawned per entry, and every sprite
                    // still receives the full count.
                    int amount = Mathf.Min((int)item.Value, MAX_GOLD_LINE_AMOUT);
                    for (int loop = 0; loop < amount; ++loop)
                    {
                        FightHUDMainPanelSubItem itemQueueItem = itemQueue.Spawn();
                        Vector2 offsetItem = CalcPoint(rMin, rMax);
                        // posStart is never reset inside the loops. Each sprite starts from the
                        // previous sprite's start plus a new random offset, and that drift carries
                        // on into later entries.
                        posStart += new Vector3(offsetItem.x, offsetItem.y, 0);
                        itemQueueItem.UpdateUI(posStart, posEnd, offsetShow, seat, (int)item.Key, (int)item.Value, itemQueue);
                    }
                }

                // 自己 选取获得的电话卡id
                if (seat == CData.fight.m_ucRoomTablePos && null != uiPhoneCard && uiPhoneCard.NeedPopUpOnItemChange((int)item.Key))
                {
                    ShowPhoneCardNotifyPanel();
                }
            }
        }

        return null;
    }

    Vector2 CalcPoint(float rMin, float rMax)
    {
        // Picks a random angle in degrees and a radius between rMin and rMax, then converts the
        // angle to radians for Sin and Cos, so angle 0 points along +y. For example, an angle of
        // 90 and a radius of 0.08 give about (0.08, 0).
        float nRand = UnityEngine.Random.Range(0f, 360f);
        float nRange = UnityEngine.Random.Range(rMin, rMax);
        return new Vector2()
        {
            x = Mathf.Sin(nRand * Mathf.PI / 180) * nRange,
            y = Mathf.Cos(nRand * Mathf.PI / 180) * nRange
        };
    }
    object OnFishQiPao(params object[] objs)
    {
        // Event layout is fish id, text, world position, the fish GameObject, and a flag that
        // bypasses the per-fish cooldown.
        int nFishID = EventDispatcher.GetParamValue<int>(0, objs);
        string strShowText = EventDispatcher.GetParamValue<string>(1, objs);
        Vector3 posWorld = EventDispatcher.GetParamValue<Vector3>(2, objs);
        GameObject goVictim = EventDispatcher.GetParamValue<GameObject>(3, objs);
        bool bImmediately = EventDispatcher.GetParamValue<bool>(4, objs);
        if (string.IsNullOrEmpty(strShowText))
        {
            return null;
        }
        // A fish that already had a bubble gets no new one until the configured cooldown has
        // passed. With a cooldown of 5, a last bubble at 100 s and a current time of 103 s, the
        // event is dropped. bImmediately skips this check.
        if (dictFishQiPaoTimeCreate.ContainsKey(nFishID) && !bImmediately)
        {
            if(RealTime.time - dictFishQiPaoTimeCreate[nFishID] <= CConfig.Config.GetQiPaoCDTime())
            {
                return null;
            }
        }
        if (null != uiSubQiPao && goVictim != null && !string.IsNullOrEmpty(strShowText))
        {
            FightHUDMainPanelSubQiPao qipao = qiPaoQueue.Spawn();
            qipao.UpdateUI(strShowText, posWorld, goVictim, qiPaoQueue);

            // The timestamp is written only when a bubble is actually spawned. An event dropped
            // because the fish GameObject is null therefore does not restart the cooldown.
            if (dictFishQiPaoTimeCreate.ContainsKey(nFishID))
            {
                dictFishQiPaoTimeCreate[nFishID] = RealTime.time;
            }
            else
            {
                dictFishQiPaoTimeCreate.Add(nFishID, RealTime.time);
            }
        }
        return null;
    }
    object OnSyncItem(params object[] objs)
    {
        // Item counts are refreshed only when the sync is for this client's own seat.
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        if (ucPos != CData.fight.m_ucRoomTablePos)
            return null;
        UpdateItem();
        return null;
    }
    object OnSyncUseItem(params object[] objs)
    {
        stUseProp useProp = EventDispatcher.GetParamValue<stUseProp>(0, objs);
        if (null == useProp)
            return null;
        // The seat is read from the upper four bits of ucPosResult; for example, 0x25 >> 4 gives
        // seat 2.
        if (useProp.ucPosResult >> 4 != CData.fight.m_ucRoomTablePos)
        {
            return null;
        }
        ushort nItemId = useProp.usPropID;
        // The two ids of a pair share one button and one cooldown, and the cooldown length is read
        // from the lower id of the pair. Only the 309/409 pair also refreshes the uiSubBingDong
        // effect.
        switch (nItemId)
        {
            case 309:
            case 409:
                {
                    if (null != uiSubBingDong)
                    {
                        uiSubBingDong.UpdateUI();
                    }

                    CXMLItemUnitConfig itemConfig = CConfig.XMLItem.GetSingleItem(309);
                    if (itemConfig != null)
                    {
                        Utils.SetActiveSafety(sprBingDongCD, true);
                        timerBingDongCD.Startup(itemConfig.nUseCDtime);
                    }
                }
                break;
            case 310:
            case 410:
                {
                    CXMLItemUnitConfig itemConfig = CConfig.XMLItem.GetSingleItem(310);
                    if (itemConfig != null)
                    {
                        Utils.SetActiveSafety(sprSuoDingCD, true);
                        timerSuoDingCD.Startup(itemConfig.nUseCDtime);
                    }
                }
                break;
            case 364:
            case 464:
                {
                    CXMLItemUnitConfig itemConfig = CConfig.XMLItem.GetSingleItem(364);
                    if (itemConfig != null)
                    {
                        Utils.SetActiveSafety(sprHuLuCD, true);
                        timerHuLuCD.Startup(itemConfig.nUseCDtime);
                    }
                }
                break;
        }
        // Calling UpdateItemCD here sets the fill for the new cooldown without waiting for the
        // next Update.
        UpdateItemCD();
        return null;
    }
    object OnSyncUseItemHuLu(params object[] objs)
    {
        stReleaseFish runeFish = EventDispatcher.GetParamValue<stReleaseFish>(0, objs);
        if (null == runeFish)
            return null;
        // The effect plays for any seat. The cooldown, which uses the config of 364, and the item
        // counts change only for this client's own seat.
        if (null != uiSubHuLu)
        {
            uiSubHuLu.UpdateUI(runeFish.ucPos, CFightStage.singleton.GetCannonViewportPos(runeFish.ucPos), runeFish.ucThrowPoint);
        }
        if (runeFish.ucPos == CData.fight.m_ucRoomTablePos)
        {
            CXMLItemUnitConfig itemConfig = CConfig.XMLItem.GetSingleItem(364);
            if (itemConfig != null)
            {
                Utils.SetActiveSafety(sprHuLuCD, true);
                timerHuLuCD.Startup(itemConfig.nUseCDtime);
            }
            UpdateItem();
            UpdateItemCD();
        }
        return null;
    }
    object OnSyncBuyProp(params object[] objs)
    {
        stBuyProp firstAttack = EventDispatcher.GetParamValue<stBuyProp>(0, objs);
        if (null == firstAttack)
            return null;
        // Finishes the buy path that the item click handlers start: when this client's buy
        // succeeds, the bought id is requested for use at once.
        if (firstAttack.ucPos == CData.fight.m_ucRoomTablePos)
        {
            CData.fight.QueryUseItem(firstAttack.usBuyPropID);
        }
        return null;
    }
    object OnSyncFishTargetChange(params object[] objs)
    {
        GameObject _goFish = EventDispatcher.GetParamValue<GameObject>(0, objs);
        GameObject _goNew = EventDispatcher.GetParamValue<GameObject>(1, objs);
        GameObject _goOld = EventDispatcher.GetParamValue<GameObject>(2, objs);

        // Passes the fish and the new and old GameObjects through unchanged, with no seat check.
        if (null != uiSubSuoDing)
        {
            uiSubSuoDing.UpdateUI(_goFish, _goNew, _goOld);
        }
        return null;
    }
    /// <summary>
    /// The DaoDan events come in three steps: UpdateUI with the target fish list, AddItem for each
    /// created fish, then DaoDanDone. This panel forwards each step without seat checks.
    /// </summary>
    object OnSyncUseItemDaoDan(params object[] objs)
    {
        List<CFightFish> listUseFish = EventDispatcher.GetParamValue<List<CFightFish>>(0, objs);
        if (null != uiSubDaoDan)
        {
            uiSubDaoDan.UpdateUI(listUseFish);
        }
        return null;
    }
    object OnSyncUseItemDaoDanFishCreate(params object[] objs)
    {
        GameObject fishGo = EventDispatcher.GetParamValue<GameObject>(0, objs);
        if (null != uiSubDaoDan)
        {
            uiSubDaoDan.AddItem(fishGo);
        }
        return null;
    }

    private IEnumerator WaitforSecond()
    {
        yield return new WaitForSeconds(3.0f);
    }

    object OnSyncUseItemDaoDanDone(params object[] objs)
    {
        ushort useItem = EventDispatcher.GetParamValue<ushort>(0, objs);
        if (null != uiSubDaoDan)
        {
            uiSubDaoDan.DaoDanDone();
        }
        return null;
    }
    object OnSyncZhuanPanGold(params object[] objs)
    {
        byte pos = EventDispatcher.GetParamValue<byte>(0, objs);
        uint gold = EventDispatcher.GetParamValue<uint>(1, objs);
        if (null != uiSubZhuanPan)
        {
            // The gold award also plays the CoinLightMove sound; the bullet award below updates
            // the panel without sound.
            uiSubZhuanPan.UpdateAwardGold(pos, gold);

            CSoundManager.singleton.PlayEffect("CoinLightMove");
        }
        return null;
    }
    object OnSyncZhuanPanBullet(params object[] objs)
    {
        byte pos = EventDispatcher.GetParamValue<byte>(0, objs);
        int num = EventDispatcher.GetParamValue<int>(1, objs);
        if (null != uiSubZhuanPan)
        {
            uiSubZhuanPan.UpdateAwardBullet(pos, num);
        }
        return null;
    }
    object OnSyncTaiBangLe(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        uint unGold = EventDispatcher.GetParamValue<uint>(1, objs);
        // Only this client's own seat gets the TaiBangLe effect.
        if (ucPos != CData.fight.m_ucRoomTablePos)
            return null;
        if (null != uiSubTaiBangLe)
        {
            uiSubTaiBangLe.UpdateUI(unGold);
        }
        return null;
    }
    object OnSyncYuChao(params object[] objs)
    {
        if (null != uiSubYuChao)
        {
            uiSubYuChao.UpdateUI();
        }
        return null;
    }
    object OnFightSyncBombNet(params object[] objs)
    {
        if (null != uiSubZhaDan)
        {
            uiSubZhaDan.UpdateUI();
        }
        return null;
    }
    /// <summary>
    /// The electric events arrive as one begin event and then line additions. They are forwarded to
    /// UpdateUI and, with start and end positions, to AddItem.
    /// </summary>
    object OnFightSyncElectricNetBegin(params object[] objs)
    {
        if (null != uiSubElectric)
        {
            uiSubElectric.UpdateUI();
        }
        return null;
    }
    object OnFightSyncElectricNetAdd(params object[] objs)
    {
        Vector3 posStart = EventDispatcher.GetParamValue<Vector3>(0, objs);
        Vector3 posEnd = EventDispatcher.GetParamValue<Vector3>(1, objs);
        if (null != uiSubElectric)
        {
            uiSubElectric.AddItem(posStart, posEnd);
        }
        return null;
    }
    /// <summary>
    /// Three result events share this handler. It marks the match as over before choosing the
    /// result panel.
    /// </summary>
    object OnEventShowFightResult(params object[] objs)
    {
        CData.fight.SetMatchOver(true);
        ShowResult();
        return null;
    }
    object OnEventFreeDraw(params object[] objs)
    {
        int type = CData.fight.GetCurAwardType();
        if (type != nLotteryTipAwardType)
        {
            nLotteryTipAwardType = type;
        }
        return null;
    }
    /// <summary>
    /// Match and fast-match rooms ignore the change. In all other rooms the lottery pop-out is
    /// refreshed and opened.
    /// </summary>
    object OnEventDataFreeDrawChange(params object[] objs)
    {
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();
        switch (roomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                break;
            default:
                if (null != uiLockInfo2)
                {
                    uiLockInfo2.UpdateUI();
                    uiLockInfo2.ShowLockInfo();
                }
                break;
        }
        return null;
    }
    /// <summary>
    /// Refreshes the phone card pop-out before opening it, and does nothing when that panel was not
    /// found.
    /// </summary>
    void ShowPhoneCardNotifyPanel()
    {
        if (null != uiPhoneCard)
        {
            uiPhoneCard.UpdateUI();
            uiPhoneCard.ShowLockInfo();
        }
    }

    object OnDrawSuccessEvent(params object[] objs)
    {
        stFreeLotteryDraw freeDraw = EventDispatcher.GetParamValue<stFreeLotteryDraw>(0, objs);
        if (freeDraw == null) return null;
        // The seat is read from the top two bits of ucSeatPosAndResult; for example, 0xC1 >> 6
        // gives 3. Draws for other seats are ignored, and the room handling matches
        // OnEventDataFreeDrawChange.
        byte seat = (byte)(freeDraw.ucSeatPosAndResult >> 6);
        if (seat != CData.fight.m_ucRoomTablePos) return null;
        switch (CData.fight.GetRoomType())
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                break;
            default:
                if (null != uiLockInfo2)
                {
                    uiLockInfo2.UpdateUI();
                    uiLockInfo2.ShowLockInfo();
                }
                break;
        }
        return null;
    }

    void ShowResult()
    {
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();
        // Ordinary rooms have no case here, so no result panel opens for them.
        switch (roomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                {
                    CUIPanelContral.ShowGrandPrixResult();
                }
                break;
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                {
                    CUIPanelContral.ShowAllPeopleResult();
                }
                break;
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                {
                    CUIPanelContral.ShowQuckGameResult();
                }
                break;
        }

    }
    /// <summary>
    /// Redraws the item cooldown overlays every frame.
    /// </summary>
    void Update()
    {
        UpdateItemCD();
    }
    /// <summary>
    /// Each button shows the combined count of its id pair but is keyed by the lower id. The cost
    /// label is priced from the lower id and shows only when the combined count is zero: 0 + 0
    /// shows it, and 0 + 2 hides it.
    /// </summary>
    void UpdateItem()
    {
        int nCountBingDong = CData.item.GetBagItemNum(309);
        int nCountBingDong2 = CData.item.GetBagItemNum(409);
        uiItemJnBingDong.SetData(309, nCountBingDong + nCountBingDong2, false);
        Utils.SetActiveSafety(lblBingDongCost, nCountBingDong + nCountBingDong2 == 0);
        lblBingDongCost.text = string.Format("{0:d}", CConfig.XMLItem.GetSingleItemCost(309));
        int nCountSuoDing = CData.item.GetBagItemNum(310);
        int nCountSuoDing2 = CData.item.GetBagItemNum(410);
        uiItemJnSuoDing.SetData(310, nCountSuoDing + nCountSuoDing2, false);
        Utils.SetActiveSafety(lblSuoDingCost, nCountSuoDing + nCountSuoDing2 == 0);
        lblSuoDingCost.text = string.Format("{0:d}", CConfig.XMLItem.GetSingleItemCost(310));
        int nCountHuLu = CData.item.GetBagItemNum(364);
        int nCountHuLu2 = CData.item.GetBagItemNum(464);
        uiItemJnHuLu.SetData(364, nCountHuLu + nCountHuLu2, false);
        Utils.SetActiveSafety(lblHuLuCost, nCountHuLu + nCountHuLu2 == 0);
        lblHuLuCost.text = string.Format("{0:d}", CConfig.XMLItem.GetSingleItemCost(364));
    }

    void UpdateItemCD()
    {
        // The fill is the remaining time divided by the interval, so 3 s left of 10 s gives 0.3.
        // The overlay is hidden on the frame the timer reports it is over.
        if (timerBingDongCD.IsActive())
        {
            sprBingDongCD.fillAmount = timerBingDongCD.GetRemain() / timerBingDongCD.GetInterval();
            if (timerBingDongCD.TimeOver())
            {
                Utils.SetActiveSafety(sprBingDongCD, false);
            }
        }
        if (timerSuoDingCD.IsActive())
        {
            sprSuoDingCD.fillAmount = timerSuoDingCD.GetRemain() / timerSuoDingCD.GetInterval();
            if (timerSuoDingCD.TimeOver())
            {
                Utils.SetActiveSafety(sprSuoDingCD, false);
            }
        }
        if (timerHuLuCD.IsActive())
        {
            sprHuLuCD.fillAmount = timerHuLuCD.GetRemain() / timerHuLuCD.GetInterval();
            if (timerHuLuCD.TimeOver())
            {
                Utils.SetActiveSafety(sprHuLuCD, false);
            }
        }
    }
    /// <summary>
    /// For this client's own seat, rechecks the lock button with the same bet test as the
    /// ordinary-room case of OnShowUIToScreen, without any room type check.
    /// </summary>
    object OnEventGunUnlockSuccess(params object[] objs)
    {
        Network.stNextUnlockBet data = EventDispatcher.GetParamValue<stNextUnlockBet>(0, objs);
        if(null !=data && data.ucPos == CData.fight.m_ucRoomTablePos)
        {
            bool bShowLock = (CData.playerInfo.unGunBetValue < CConfig.XMLBatteryUp.nMaxBet);
            Utils.SetActiveSafety(btnLock, bShowLock);
        }
        return null;
    }
    object OnEventRechargeSuccess(params object[] objs)
    {
        // After a recharge, the skill panel is refreshed only while it is active.
        if (null != uiSubJiNeng && uiSubJiNeng.gameObject.activeSelf)
        {
            uiSubJiNeng.UpdateUI();
        }
        return null;
    }
}
