/*
 * Drives the fight HUD bar for two skill buttons and up to four shell item buttons, each with a
 * cooldown overlay. Awake binds the widgets and click handlers and subscribes to the use-item and
 * use-skill sync events, which OnDestroy removes. UpdateUI places the bar by room type, collapses
 * the item container and refreshes the buttons. Click handlers only validate and send requests.
 * Cooldowns start when a sync event arrives for this player's seat; that event sets a CTimer and
 * shows the overlay, and Update shrinks each overlay's fill every frame until its timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightHUDMainPanelSubJiNeng : MonoBehaviour 
{
    /// <summary>
    /// Horizontal step between packed item buttons; the background also shrinks by this amount for
    /// each slot left empty.
    /// </summary>
    private static int SPACEING_X_ITEM_JN = 85;

    /// <summary>
    /// Top-level button that shows or hides goContainer; it is a different object from the
    /// "btnZiDan1" item inside the container.
    /// </summary>
    private GameObject goJnBtn1;
    private GameObject goContainer;
    private UICommonItem uiItemJn11;
    private UICommonItem uiItemJn12;
    private UICommonItem uiItemJn13;
    private UICommonItem uiItemJn14;
    private UICommonSkill uiItemJn2;
    private UICommonSkill uiItemJn3;
    private UISprite sprJn11;
    private UISprite sprJn12;
    private UISprite sprJn13;
    private UISprite sprJn14;
    private UISprite sprJn2;
    private UISprite sprJn3;
    private UISprite sprJnBg;

    /// <summary>
    /// Layout anchor captured in Awake: the first visible item button is placed here and the rest
    /// step right from it.
    /// </summary>
    private Vector3 posUIItemJn11;

    /// <summary>
    /// Background width as authored, which fits four item buttons; UpdatePaoDan subtracts from this
    /// value, never from the current width.
    /// </summary>
    private int m_nInitJnBgWidth;

    /// <summary>
    /// Tier skill IDs chosen by UpdateJiNeng; they stay 0 until then, and the click handlers do
    /// nothing while they are 0.
    /// </summary>
    private int nSkillID2;
    private int nSkillID3;

    /// <summary>
    /// One timer for each cooldown overlay: four items and two skills.
    /// </summary>
    private CTimer timerJn11 = new CTimer();
    private CTimer timerJn12 = new CTimer();
    private CTimer timerJn13 = new CTimer();
    private CTimer timerJn14 = new CTimer();
    private CTimer timerJn2 = new CTimer();
    private CTimer timerJn3 = new CTimer();

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goJnBtn1, transform, "btnZiDan1");
        Utils.AttachComponentByPath<UICommonSkill>(ref uiItemJn2, transform, "btnZiDan2");
        Utils.AttachComponentByPath<UICommonSkill>(ref uiItemJn3, transform, "btnZiDan3");

        Utils.AttachGameObjectByPath(ref goContainer, transform, "Container");
        // The item buttons are found under Container, so toggling goContainer shows or hides all
        // four at once.
        Utils.AttachComponentByPath<UICommonItem>(ref uiItemJn11, goContainer.transform, "btnZiDan1");
        Utils.AttachComponentByPath<UICommonItem>(ref uiItemJn12, goContainer.transform, "btnZiDan2");
        Utils.AttachComponentByPath<UICommonItem>(ref uiItemJn13, goContainer.transform, "btnZiDan3");
        Utils.AttachComponentByPath<UICommonItem>(ref uiItemJn14, goContainer.transform, "btnZiDan4");
        Utils.AttachComponentByPath<UISprite>(ref sprJn11, uiItemJn11.transform, "cd");
        Utils.AttachComponentByPath<UISprite>(ref sprJn12, uiItemJn12.transform, "cd");
        Utils.AttachComponentByPath<UISprite>(ref sprJn13, uiItemJn13.transform, "cd");
        Utils.AttachComponentByPath<UISprite>(ref sprJn14, uiItemJn14.transform, "cd");

        Utils.AttachComponentByPath<UISprite>(ref sprJn2, uiItemJn2.transform, "cd");
        Utils.AttachComponentByPath<UISprite>(ref sprJn3, uiItemJn3.transform, "cd");
        // Overlays stay hidden until a sync event starts a cooldown.
        Utils.SetActiveSafety(sprJn11, false);
        Utils.SetActiveSafety(sprJn12, false);
        Utils.SetActiveSafety(sprJn13, false);
        Utils.SetActiveSafety(sprJn14, false);
        Utils.SetActiveSafety(sprJn2, false);
        Utils.SetActiveSafety(sprJn3, false);

        Utils.AttachComponentByPath<UISprite>(ref sprJnBg, goContainer.transform, "bg");
        // Read once, before any layout change, so later width changes always start from the
        // authored size.
        m_nInitJnBgWidth = sprJnBg.width;

        posUIItemJn11 = uiItemJn11.transform.localPosition;

        Utils.UIOnClick(goJnBtn1, OnClickBtnJiNeng1, true, ExButton.BtnType.ScaleButton, string.Empty);
        Utils.UIOnClick(uiItemJn11.gameObject, OnClickBtnJiNeng11, true, ExButton.BtnType.NormalButton, string.Empty);
        Utils.UIOnClick(uiItemJn12.gameObject, OnClickBtnJiNeng12, true, ExButton.BtnType.NormalButton, string.Empty);
        Utils.UIOnClick(uiItemJn13.gameObject, OnClickBtnJiNeng13, true, ExButton.BtnType.NormalButton, string.Empty);
        Utils.UIOnClick(uiItemJn14.gameObject, OnClickBtnJiNeng14, true, ExButton.BtnType.NormalButton, string.Empty);
        Utils.UIOnClick(uiItemJn2.gameObject, OnClickBtnJiNeng2, true, ExButton.BtnType.NormalButton, string.Empty);
        Utils.UIOnClick(uiItemJn3.gameObject, OnClickBtnJiNeng3, true, ExButton.BtnType.NormalButton, string.Empty);

        // The handlers run whenever these events fire while the component exists; OnDestroy
        // removes both.
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItem", OnSyncUseItem);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseSkill", OnSyncUseSkill);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItem", OnSyncUseItem);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseSkill", OnSyncUseSkill);
    }

    void Update()
    {
        UpdateItemCD();
    }

    private object OnSyncUseItem(params object[] objs)
    {
        Network.stUseProp oPropUse = EventDispatcher.GetParamValue<Network.stUseProp>(0, objs);
        if (oPropUse == null) return null;

        // Only the bits above the low four of ucPosResult are compared with this player's seat, so
        // item use by other seats never starts a cooldown here.
        if ((oPropUse.ucPosResult >> 4) != CData.fight.m_ucRoomTablePos)
        {
            return null;
        }

        CXMLItemUnitConfig singleItem = null;
        // Item IDs 368, 606, 607 and 608 each map to one overlay and timer, with the length taken
        // from nUseCDtime in the item config. An unknown ID, or a missing config entry, starts
        // nothing, but the counts below are still refreshed.
        switch (oPropUse.usPropID)
        {
            case 368:
                singleItem = CConfig.XMLItem.GetSingleItem(368);
                if (singleItem != null)
                {
                    Utils.SetActiveSafety(sprJn11, true);
                    timerJn11.Startup(singleItem.nUseCDtime);
                }
                break;
            case 606:
                singleItem = CConfig.XMLItem.GetSingleItem(606);
                if (singleItem != null)
                {
                    Utils.SetActiveSafety(sprJn12, true);
                    timerJn12.Startup(singleItem.nUseCDtime);
                }
                break;
            case 607:
                singleItem = CConfig.XMLItem.GetSingleItem(607);
                if (singleItem != null)
                {
                    Utils.SetActiveSafety(sprJn13, true);
                    timerJn13.Startup(singleItem.nUseCDtime);
                }
                break;
            case 608:
                singleItem = CConfig.XMLItem.GetSingleItem(608);
                if (singleItem != null)
                {
                    Utils.SetActiveSafety(sprJn14, true);
                    timerJn14.Startup(singleItem.nUseCDtime);
                }
                break;
        }

        // The refresh updates bag counts after the use, and the immediate UpdateItemCD draws the
        // new overlay fill this frame instead of waiting for Update.
        UpdateItem();
        UpdateItemCD();

        return null;
    }

    private object OnSyncUseSkill(params object[] objs)
    {
        Network.stUseSkillNotice openSkillUse =
            EventDispatcher.GetParamValue<Network.stUseSkillNotice>(0, objs);
        if (openSkillUse == null) return null;

        if (openSkillUse.ucPos != CData.fight.m_ucRoomTablePos)
        {
            return null;
        }

        // Without a skill config the handler returns before any overlay or refresh work.
        CXMLSkillUnitConfig skillConfig = CConfig.XMLSkill.GetSkillConfigBySkillID(openSkillUse.ucSkillID);
        if (skillConfig == null)
        {
            return null;
        }

        // Both KuangBao tier IDs share sprJn2 and timerJn2, and both FenShen tier IDs share sprJn3
        // and timerJn3. A skill ID matching none of the four starts no cooldown.
        if (openSkillUse.ucSkillID == CConfig.Config.GetKuangBaoSkillID1())
        {
            Utils.SetActiveSafety(sprJn2, true);
            timerJn2.Startup(skillConfig.nCDTime);
        }
        else if (openSkillUse.ucSkillID == CConfig.Config.GetKuangBaoSkillID2())
        {
            Utils.SetActiveSafety(sprJn2, true);
            timerJn2.Startup(skillConfig.nCDTime);
        }
        else if (openSkillUse.ucSkillID == CConfig.Config.GetFenShenSkillID1())
        {
            Utils.SetActiveSafety(sprJn3, true);
            timerJn3.Startup(skillConfig.nCDTime);
        }
        else if (openSkillUse.ucSkillID == CConfig.Config.GetFenShenSkillID2())
        {
            Utils.SetActiveSafety(sprJn3, true);
            timerJn3.Startup(skillConfig.nCDTime);
        }

        UpdateItemCD();
        return null;
    }

    public void UpdateUI()
    {
        // Inner Panel Set Pos
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();
        // Only ROOM_MATCH uses the big-reward position; every other room type uses the normal one.
        switch (roomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                transform.localPosition = CConfig.Config.GetBigRewardMatchJiNengUIPos();
                break;
            default:
                transform.localPosition = CConfig.Config.GetNormalMatchJiNengUIPos();
                break;
        }

        // Reset to init Status
        Utils.SetActiveSafety(goContainer, false);
        // The item container is collapsed on each UpdateUI, so the player has to press goJnBtn1
        // again to open it.
        UpdateItem();
    }

    private void UpdateItem()
    {
        UpdateJiNeng();
        UpdatePaoDan();
    }

    private void UpdateJiNeng()
    {
        // When function 10010 is closed, both skill buttons are hidden and the tier selection is
        // skipped, leaving nSkillID2 and nSkillID3 as they were.
        if (!CConfig.Config.IsFunOpen(10010))
        {
            Utils.SetActiveSafety(uiItemJn2.gameObject, false);
            Utils.SetActiveSafety(uiItemJn3.gameObject, false);
            return;
        }

        int nPlayerVipLevel = CData.playerInfo.PlayerVipLevel;
        //技能2
        if (nPlayerVipLevel < CConfig.Config.GetKuangBaoNeedVip1())
        {
            nSkillID2 = CConfig.Config.GetKuangBaoSkillID1();
            uiItemJn2.SetData(nSkillID2);
            uiItemJn2.isLock = true;
        }
        else if (nPlayerVipLevel < CConfig.Config.GetKuangBaoNeedVip2())
        {
            nSkillID2 = CConfig.Config.GetKuangBaoSkillID1();
            uiItemJn2.SetData(nSkillID2);
            uiItemJn2.isLock = false;
        }
        else
        {
            nSkillID2 = CConfig.Config.GetKuangBaoSkillID2();
            uiItemJn2.SetData(nSkillID2);
            uiItemJn2.isLock = false;
        }

        //技能3
        if (nPlayerVipLevel < CConfig.Config.GetFenShenNeedVip1())
        {
            nSkillID3 = CConfig.Config.GetFenShenSkillID1();
            uiItemJn3.SetData(nSkillID3);
            uiItemJn3.isLock = true;
        }
        else if (nPlayerVipLevel < CConfig.Config.GetFenShenNeedVip2())
        {
            nSkillID3 = CConfig.Config.GetFenShenSkillID1();
            uiItemJn3.SetData(nSkillID3);
            uiItemJn3.isLock = false;
        }
        else
        {
            nSkillID3 = CConfig.Config.GetFenShenSkillID2();
            uiItemJn3.SetData(nSkillID3);
            uiItemJn3.isLock = false;
        }
    }

    private void UpdatePaoDan()
    {
        // 设置按钮状态
        bool bHasItem = true;
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();
        // Every listed match room type hides the shell toggle and skips the item layout; all other
        // room types show it.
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
                bHasItem = false;
                break;
            default:
                bHasItem = true;
                break;
        }
        Utils.SetActiveSafety(goJnBtn1, bHasItem);

        // 设置炮弹
        if (bHasItem)
        {
            // Collects the visible item buttons in display order so they can be packed left to
            // right without gaps.
            List<GameObject> lstItems = new List<GameObject>();

            // Only item 368 can be hidden by config; 606, 607 and 608 are always added.
            if (CConfig.Config.GetNuclearBombIsShow())
            {
                Utils.SetActiveSafety(uiItemJn11.gameObject, true);
                lstItems.Add(uiItemJn11.gameObject);
                int nItemNum = CData.item.GetBagItemNum(368);
                uiItemJn11.SetData(368, nItemNum);
            }
            else
            {
                Utils.SetActiveSafety(uiItemJn11.gameObject, false);
            }

            int p1 = CData.item.GetBagItemNum(606);
            uiItemJn12.SetData(606, p1);
            lstItems.Add(uiItemJn12.gameObject);

            int p2 = CData.item.GetBagItemNum(607);
            uiItemJn13.SetData(607, p2);
            lstItems.Add(uiItemJn13.gameObject);

            int p3 = CData.item.GetBagItemNum(608);
            uiItemJn14.SetData(608, p3);
            lstItems.Add(uiItemJn14.gameObject);

            for (int i = 0; i < lstItems.Count; ++i)
            {
                // For example, with 368 hidden the list holds three buttons, at anchor x + 0, + 85
                // and + 170.
                lstItems[i].transform.localPosition = new Vector3(posUIItemJn11.x + i * SPACEING_X_ITEM_JN, posUIItemJn11.y , posUIItemJn11.z);
            }

            // For example, with three buttons the width is the initial width − (4−3)·85, so the
            // background is 85 narrower; with four it keeps the initial width.
            sprJnBg.width = m_nInitJnBgWidth - (4 - lstItems.Count) * SPACEING_X_ITEM_JN;
        }
    }

    /// <summary>
    /// Fill is remaining time over the interval, for example remain 15 of 30 gives 0.5. Each
    /// overlay is hidden once its timer reports TimeOver, and inactive timers are skipped.
    /// </summary>
    private void UpdateItemCD()
    {
        if (timerJn11.IsActive())
        {
            sprJn11.fillAmount = (float)timerJn11.GetRemain() / (float)timerJn11.GetInterval();
            if (timerJn11.TimeOver())
            {
                Utils.SetActiveSafety(sprJn11, false);
            }
        }

        if (timerJn12.IsActive())
        {
            sprJn12.fillAmount = (float)timerJn12.GetRemain() / (float)timerJn12.GetInterval();
            if (timerJn12.TimeOver())
            {
                Utils.SetActiveSafety(sprJn12, false);
            }
        }

        if (timerJn13.IsActive())
        {
            sprJn13.fillAmount = (float)timerJn13.GetRemain() / (float)timerJn13.GetInterval();
            if (timerJn13.TimeOver())
            {
                Utils.SetActiveSafety(sprJn13, false);
            }
        }

        if (timerJn14.IsActive())
        {
            sprJn14.fillAmount = (float)timerJn14.GetRemain() / (float)timerJn14.GetInterval();
            if (timerJn14.TimeOver())
            {
                Utils.SetActiveSafety(sprJn14, false);
            }
        }

        if (timerJn2.IsActive())
        {
            sprJn2.fillAmount = (float)timerJn2.GetRemain() / (float)timerJn2.GetInterval();
            if (timerJn2.TimeOver())
            {
                Utils.SetActiveSafety(sprJn2, false);
            }
        }

        if (timerJn3.IsActive())
        {
            sprJn3.fillAmount = (float)timerJn3.GetRemain() / (float)timerJn3.GetInterval();
            if (timerJn3.TimeOver())
            {
                Utils.SetActiveSafety(sprJn3, false);
            }
        }
    }

    private void OnClickBtnJiNeng1(GameObject go)
    {
        // Toggling also refreshes the counts and layout, so the opened container shows current bag
        // numbers.
        Utils.SetActiveSafety(goContainer, !goContainer.activeSelf);

        UpdateItem();
    }

    private void OnClickBtnJiNeng11(GameObject go)
    {
        // 检查vip限制
        if (!CData.item.IsCanUseItem(368))
        {
            return;
        }

        // 检查道具是否足够
        int goodsnum = CData.item.GetBagItemNum(368);
        if (goodsnum <= 0)
        {
            CUIPanelContral.ShowTipByKey("strFightNoItem");
            return;
        }

        // Item 368 goes through its own request with no item ID; the other three items pass their
        // ID to QueryFishBombByDanTou.
        CFightStage.singleton.QueryFishBombByHeDanDanTou();
    }

    private void OnClickBtnJiNeng12(GameObject go)
    {
        // 检查vip限制
        if (!CData.item.IsCanUseItem(606))
        {
            return;
        }

        // 检查道具是否足够
        int goodsnum = CData.item.GetBagItemNum(606);
        if (goodsnum <= 0)
        {
            CUIPanelContral.ShowTipByKey("strFightNoItem");
            return;
        }

        CFightStage.singleton.QueryFishBombByDanTou(606);
    }

    private void OnClickBtnJiNeng13(GameObject go)
    {
        // 检查vip限制
        if (!CData.item.IsCanUseItem(607))
        {
            return;
        }

        // 检查道具是否足够
        int goodsnum = CData.item.GetBagItemNum(607);
        if (goodsnum <= 0)
        {
            CUIPanelContral.ShowTipByKey("strFightNoItem");
            return;
        }

        CFightStage.singleton.QueryFishBombByDanTou(607);
    }

    private void OnClickBtnJiNeng14(GameObject go)
    {
        // 检查vip限制
        if (!CData.item.IsCanUseItem(608))
        {
            return;
        }

        // 检查道具是否足够
        int goodsnum = CData.item.GetBagItemNum(608);
        if (goodsnum <= 0)
        {
            CUIPanelContral.ShowTipByKey("strFightNoItem");
            return;
        }

        CFightStage.singleton.QueryFishBombByDanTou(608);
    }

    private void OnClickBtnJiNeng2(GameObject go)
    {
        // Checks run in this order: bet allowed, can shoot, skill chosen, config found, VIP tier,
        // consume item. Only the bet and VIP failures show a message to the player.
        if (!CData.fight.CheckBet())
        {
            CUIPanelContral.ShowTipByKey("strFightDataBetValueNotAllow");
            return;
        }

        if (!CData.fight.CanShot())
        {
            return;
        }

        if (nSkillID2 == 0)
        {
            return;
        }

        CXMLSkillUnitConfig skillt = CConfig.XMLSkill.GetSkillConfigBySkillID(nSkillID2);
        if (skillt == null)
        {
            return;
        }

        int nValue = CData.playerInfo.PlayerVipLevel;

        // The VIP level is checked again at click time; if it is below the chosen tier's
        // requirement, a confirm panel shows the required level and the skill name instead of
        // sending a request.
        if (nSkillID2 == CConfig.Config.GetKuangBaoSkillID1()
            && nValue < CConfig.Config.GetKuangBaoNeedVip1())
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("str_cast_skill_vip_error",
                CConfig.Config.GetKuangBaoNeedVip1(), skillt.strName);
            return;
        }

        if (nSkillID2 == CConfig.Config.GetKuangBaoSkillID2()
            && nValue < CConfig.Config.GetKuangBaoNeedVip2())
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("str_cast_skill_vip_error",
                CConfig.Config.GetKuangBaoNeedVip2(), skillt.strName);
            return;
        }

        if (!CData.fight.IsConsumeItemEnough(skillt.nConsumeitemID, skillt.nConsumeitemNum))
        {
            return;
        }

        // The skill ID is sent as a byte. The cooldown is not started here; it waits for the
        // "strFightDataSyncUseSkill" event for this seat.
        CData.fight.QueryUseSkillReq(CData.fight.m_ucRoomTablePos, (byte)nSkillID2);
    }

    /// <summary>
    /// Same validation chain as OnClickBtnJiNeng2, using the FenShen skill and its VIP thresholds.
    /// </summary>
    private void OnClickBtnJiNeng3(GameObject go)
    {
        if (!CData.fight.CheckBet())
        {
            CUIPanelContral.ShowTipByKey("strFightDataBetValueNotAllow");
            return;
        }

        if (!CData.fight.CanShot())
        {
            return;
        }

        if (nSkillID3 == 0)
        {
            return;
        }

        CXMLSkillUnitConfig skillt = CConfig.XMLSkill.GetSkillConfigBySkillID(nSkillID3);
        if (skillt == null)
        {
            return;
        }

        int nValue = CData.playerInfo.PlayerVipLevel;

        if (nSkillID3 == CConfig.Config.GetFenShenSkillID1()
            && nValue < CConfig.Config.GetFenShenNeedVip1())
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("str_cast_skill_vip_error",
                CConfig.Config.GetFenShenNeedVip1(), skillt.strName);
            return;
        }

        if (nSkillID3 == CConfig.Config.GetFenShenSkillID2()
            && nValue < CConfig.Config.GetFenShenNeedVip2())
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("str_cast_skill_vip_error",
                CConfig.Config.GetFenShenNeedVip2(), skillt.strName);
            return;
        }

        if (!CData.fight.IsConsumeItemEnough(skillt.nConsumeitemID, skillt.nConsumeitemNum))
        {
            return;
        }

        if (!CData.fight.IsConsumeItemEnough(skillt.nConsumeitemID, skillt.nConsumeitemNum))
        {
            return;
        }

        // As with skill 2, the cooldown overlay starts only when the sync event comes back for
        // this seat.
        CData.fight.QueryUseSkillReq(CData.fight.m_ucRoomTablePos, (byte)nSkillID3);
    }
}
