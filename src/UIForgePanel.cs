/*
 * Lets the player raise the gun's bet multiple by spending materials from config, with an optional
 * essence item. When the panel is shown, InitScreen picks a first target bet from config, draws
 * the UI and asks the server for forge info. Server events then replace the target, adjust local
 * bag counts, redraw, and play a success or failure effect. m_nNextGunBet is the shared key every
 * handler uses to look up the config row. Each material slot is a ForgePanelSubItem that shows the
 * item with its owned and required counts.
 */
using System;
using UnityEngine;

/**
 * 锻造面板
 */
public class ForgePanel : MonoBehaviour
{
    /// <summary>
    /// Number of material slots; sizes m_arrForgeItems and the array sent with a forge request, and
    /// slot index 0..3 maps to config fields suffixed 1..4.
    /// </summary>
    private const int FORGE_ITEM_MAX = 4;

    /// <summary>
    /// Bet multiple the next forge would reach and the key for every GetForgeUnitConfig lookup; set
    /// from config in InitScreen, then replaced by each server reply.
    /// </summary>
    private int m_nNextGunBet = 0;
    /// <summary>
    /// Backing field for bUseAddItem; the forge click and success handlers read it directly to
    /// decide whether essence is sent and deducted.
    /// </summary>
    private bool m_bIsUseAddItem = false;   //是否使用增幅道具
    private UILabel m_labelCost;
    private UILabel m_labelTip;
    private UILabel m_labelAbility;
    private UILabel m_labelBet;
    private UILabel m_labelNextBet;
    private UISprite m_spriteCheck;
    private UISprite m_spriteMaxBet;
    private UITexture m_textureSeat;
    private UITexture m_textureGun;
    private ExButton m_btnForge;
    private GameObject m_goFxSuccess = null;    //特效-成功
    private GameObject m_goFxFail = null;       //特效-失败
    private ForgePanelSubItem m_forgeItemAdd;
    /// <summary>
    /// Filled in CreateUI from the ForgeItem_N paths; an entry whose path does not resolve stays
    /// null, which UpdateUI skips.
    /// </summary>
    private ForgePanelSubItem[] m_arrForgeItems = new ForgePanelSubItem[FORGE_ITEM_MAX];
    
    /// <summary>
    /// Widgets are bound before handlers are registered, because every handler ends in UpdateUI,
    /// which dereferences them.
    /// </summary>
    private void Awake()
    {
        CreateUI();

        // Shown events are broadcast for every panel; OnEventShowUIToScreen reacts only to this
        // panel's ID.
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);

        // 注册消息
        EventDispatcher.GameWorld.Regist("event_query_forge_gun_info_success", OnEventQueryForgeGunInfo);
        EventDispatcher.GameWorld.Regist("event_forge_gun_success", OnEventForgeGunSuccess);
        EventDispatcher.GameWorld.Regist("event_forge_gun_fail", OnEventForgeGunFail);
        EventDispatcher.GameWorld.Regist("bagQuery", OnQueryBagSuccessEvent);
    }

    /// <summary>
    /// Removes each handler registered in Awake, by the same name and delegate, so a destroyed
    /// panel receives no further events.
    /// </summary>
    private void OnDestroy()
    {
        // 注销消息
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("event_query_forge_gun_info_success", OnEventQueryForgeGunInfo);
        EventDispatcher.GameWorld.UnRegist("event_forge_gun_success", OnEventForgeGunSuccess);
        EventDispatcher.GameWorld.UnRegist("event_forge_gun_fail", OnEventForgeGunFail);
        EventDispatcher.GameWorld.UnRegist("bagQuery", OnQueryBagSuccessEvent);
    }

    //创建UI
    private void CreateUI()
    { 
        Utils.AttachComponentByPath(ref m_labelCost, transform, "MainPanel/LabelCost");
        Utils.AttachComponentByPath(ref m_labelTip, transform, "MainPanel/LabelTip");
        Utils.AttachComponentByPath(ref m_labelAbility, transform, "MainPanel/LabelAbility");
        Utils.AttachComponentByPath(ref m_labelBet, transform, "MainPanel/LabelBet");
        Utils.AttachComponentByPath(ref m_labelNextBet, transform, "MainPanel/LabelNextBet");
        Utils.AttachComponentByPath(ref m_spriteCheck, transform, "MainPanel/SpriteCheck");
        Utils.AttachComponentByPath(ref m_spriteMaxBet, transform, "MainPanel/SpriteMaxBet");
        Utils.AttachComponentByPath(ref m_textureSeat, transform, "MainPanel/TextureSeat");
        Utils.AttachComponentByPath(ref m_textureGun, transform, "MainPanel/TextureGun");
        Utils.AttachComponentByPath(ref m_forgeItemAdd, transform, "MainPanel/ForgeItemAdd");
        Utils.AttachComponentByPath(ref m_btnForge, transform, "MainPanel/BtnForge");

        // Both result effects are bound here and hidden just below; the forge result handlers
        // later switch one of them on.
        Utils.AttachGameObjectByPath(
            ref m_goFxSuccess,
            transform,
            "MainPanel/UI_DuanZaoChenGong"
            );

        Utils.AttachGameObjectByPath(
            ref m_goFxFail,
            transform,
            "MainPanel/UI_DuanZaoShiBai"
            );

        //默认隐藏
        Utils.SetActiveSafety(
            m_goFxSuccess,
            false
            );
        Utils.SetActiveSafety(
            m_goFxFail,
            false
            );

        for (int i = 0; i < FORGE_ITEM_MAX; ++i)
        {
            // Uses i + 1, so index 0 binds "MainPanel/ForgeItem_1" and index 3 binds
            // "MainPanel/ForgeItem_4".
            string strPath = string.Format("MainPanel/ForgeItem_{0}", i + 1);
            Utils.AttachComponentByPath(ref m_arrForgeItems[i], transform, strPath);
        }

        Utils.UIOnClick(
            gameObject,
            "MainPanel/BtnCheck",
            OnClickCheckItemAdd);

        Utils.UIOnClick(
            gameObject,
            "MainPanel/BtnClose",
            OnClickBtnClose);

        Utils.UIOnClick(
            gameObject,
            "MainPanel/BtnForge",
            OnClickBtnForge);
    }

    //初始化界面
    private void InitScreen()
    {
        // Reset first so a target from an earlier opening is not kept when the bet is already at
        // max or config has no next step.
        m_nNextGunBet = 0;

        // The unsigned bet is cast to long before comparing with config limits; only a bet below
        // the maximum asks config for the following step.
        if ((long)CData.playerInfo.unGunBetValue < CConfig.XMLForge.nMaxMultiple)
        {
            CXMLForgeUnitConfig unitConfig
                = CConfig.XMLForge.GetNextBatteryMultipleUnitConfig((int)CData.playerInfo.unGunBetValue);

            if (unitConfig != null)
            {
                m_nNextGunBet = unitConfig.nBatteryMultiple;
            }
        }

        // Draws with the config-based target, then queries the server; OnEventQueryForgeGunInfo
        // overwrites m_nNextGunBet with the reply and redraws.
        UpdateUI();
        UpdateTip();

        // 同步数据
        CData.playerInfo.QueryForgeGunInfo();
    }

    //更新界面
    private void UpdateUI()
    {
        //如果已经是炮台满倍
        if ((long)CData.playerInfo.unGunBetValue >= CConfig.XMLForge.nMaxMultiple)
        {
            // Visibility is switched through alpha, not activation, so the max badge and next-bet
            // label swap places.
            m_spriteMaxBet.alpha = 1;
            m_labelNextBet.alpha = 0;
        }
        else
        {
            m_spriteMaxBet.alpha = 0;
            m_labelNextBet.alpha = 1;
        }

        //炮图
        CResManager.singleton.LoadCannonUIRes(
            m_textureGun,
            (int)CData.playerInfo.unEquipGunSeatId,
            string.Empty,
            false);

        //炮台位图
        CResManager.singleton.LoadCannonPlatformUIRes(
            m_textureSeat,
            CConfig.Config.GetCannonPlatformID(),
            string.Empty,
            false);

        m_labelBet.text = CData.playerInfo.unGunBetValue.ToString();

        // Ability text, essence slot, cost label and all material slots come from the config row
        // for the target bet.
        CXMLForgeUnitConfig unitConfig = CConfig.XMLForge.GetForgeUnitConfig(m_nNextGunBet);
        if (unitConfig != null)
        {
            m_labelAbility.alpha = 1;

            m_labelAbility.text = CConfig.CString.FormatStr(
                "str_Forge_Gun_Panel_Ability",
                unitConfig.nAddIntegral);

            m_labelNextBet.text = unitConfig.nBatteryMultiple.ToString();

            //增幅道具
            int nAddItemBag = CData.item.GetBagItemNum(unitConfig.nEssenceID);
            m_forgeItemAdd.SetData(
                unitConfig.nEssenceID,
                nAddItemBag,
                unitConfig.nEssenceNum);

            CXMLItemUnitConfig itemUnitConfig = CConfig.XMLItem.GetSingleItem(unitConfig.nEssenceID);
            if (itemUnitConfig != null)
            {
                m_labelCost.text = CConfig.CString.FormatStr(
                    "strForgeGunPanelCost",
                    itemUnitConfig.strOne,
                    unitConfig.nEssenceNum);
            }

            // Maps the four numbered config fields onto the slot array by index; an item ID of 0
            // means the slot is unused and gets hidden.
            for (int i = 0; i < FORGE_ITEM_MAX; ++i)
            {
                ForgePanelSubItem forgeItem = m_arrForgeItems[i];
                if (forgeItem == null)
                {
                    continue;
                }

                int nItemID = 0;
                int nItemNum = 0;

                if (i == 0)
                {
                    nItemID = unitConfig.nMatItemID1;
                    nItemNum = unitConfig.nMatItemNum1;
                }
                else if (i == 1)
                {
                    nItemID = unitConfig.nMatItemID2;
                    nItemNum = unitConfig.nMatItemNum2;
                }
                else if (i == 2)
                {
                    nItemID = unitConfig.nMatItemID3;
                    nItemNum = unitConfig.nMatItemNum3;
                }
                else if (i == 3)
                {
                    nItemID = unitConfig.nMatItemID4;
                    nItemNum = unitConfig.nMatItemNum4;
                }

                if (nItemID != 0)
                {
                    Utils.SetActiveSafety(forgeItem, true);

                    int nBagItemNum = CData.item.GetBagItemNum(nItemID);
                    forgeItem.SetData(nItemID, nBagItemNum, nItemNum);
                }
                else
                {
                    Utils.SetActiveSafety(forgeItem, false);
                }
            }
        }
        else
        {
            // Without a config row, the ability text and every material slot are hidden, while the
            // essence slot and cost label keep their earlier content.
            m_labelAbility.alpha = 0;

            for (int i = 0; i < FORGE_ITEM_MAX; ++i)
            {
                Utils.SetActiveSafety(m_arrForgeItems[i], false);
            }
        }

        // The button is only grayed when CheckCanForge fails; clicks still reach OnClickBtnForge,
        // which checks again.
        m_btnForge.SetGrayColor(
            CommonDefine.COLOR_BRIGHTNESS_NOT_TRANSLUCENT,
            CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT);
        m_btnForge.isGrayModel = !CheckCanForge();

        // Every redraw unticks the essence checkbox, including redraws from bag queries and forge
        // results, so it must be ticked again before each forge.
        bUseAddItem = false; //默认不使用增幅道具
    }

    //检测是否能锻造
    private bool CheckCanForge()
    {
        // True only when the bet lies between the initial and maximum multiple inclusive and the
        // bag holds each of the four materials in the required amount; essence is not checked
        // here.
        bool bResult = false;

        if ((long)CData.playerInfo.unGunBetValue >= CConfig.XMLForge.nInitMultiple
            && (long)CData.playerInfo.unGunBetValue <= CConfig.XMLForge.nMaxMultiple)
        {
            CXMLForgeUnitConfig unitConfig = CConfig.XMLForge.GetForgeUnitConfig(m_nNextGunBet);

            if (unitConfig != null
                && CData.item.GetBagItemNum(unitConfig.nMatItemID1) >= unitConfig.nMatItemNum1
                && CData.item.GetBagItemNum(unitConfig.nMatItemID2) >= unitConfig.nMatItemNum2
                && CData.item.GetBagItemNum(unitConfig.nMatItemID3) >= unitConfig.nMatItemNum3
                && CData.item.GetBagItemNum(unitConfig.nMatItemID4) >= unitConfig.nMatItemNum4)
            {
                bResult = true;
            }
        }

        return bResult;
    }

    //是否使用增幅装备
    private bool bUseAddItem
    {
        // Write through the property rather than the field so the check sprite always matches the
        // flag.
        get
        {
            return m_bIsUseAddItem;
        }

        set
        {
            m_bIsUseAddItem = value;
            m_spriteCheck.alpha = m_bIsUseAddItem ? 1 : 0 ;
        }
    }

    //更新提示
    private void UpdateTip()
    {
        if (m_labelTip == null)
        {
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so iRandom is 0 or 1 and each
        // tip is equally likely.
        const int RANDOM_RANGE = 2;
        int iRandom = UnityEngine.Random.Range(0, RANDOM_RANGE);
        if (iRandom == 0)
        {
            m_labelTip.text = CConfig.CString.GetStr("str_Forge_Gun_Panel_Tip_0");
        }
        else
        {
            m_labelTip.text = CConfig.CString.GetStr("str_Forge_Gun_Panel_Tip_1");
        }
    }

    //使用增幅道具
    private void OnClickCheckItemAdd(GameObject go)
    {
        // A ticked box always unticks with no checks; ticking requires a bet of at least the
        // initial multiple, below the maximum, and enough essence, otherwise a dialog explains
        // why.
        if (bUseAddItem)
        {
            bUseAddItem = false;
            return;
        }

        if ((long)CData.playerInfo.unGunBetValue < CConfig.XMLForge.nInitMultiple)
        {
            CUIPanelContral.ShowCommonConfirmPanel(
                (int)CONFORM_DIALOG_TYPE.CDT_OK,
                CConfig.CString.FormatStr(
                    "str_Forge_Gun_Panel_Min_Bet_Error",
                    CConfig.XMLForge.nInitMultiple),
                null,
                null,
                null,
                true,
                true);

            return;
        }

        if ((long)CData.playerInfo.unGunBetValue >= CConfig.XMLForge.nMaxMultiple)
        {
            CUIPanelContral.ShowCommonConfirmPanel(
                (int)CONFORM_DIALOG_TYPE.CDT_OK,
                CConfig.CString.GetStr("str_Forge_Gun_Panel_Max_Bet_Error"),
                null,
                null,
                null,
                true,
                true);

            return;
        }

        CXMLForgeUnitConfig unitConfig = CConfig.XMLForge.GetForgeUnitConfig(m_nNextGunBet);
        if (unitConfig != null)
        {
            int nTooltipsItemNum = CData.item.GetBagItemNum(unitConfig.nEssenceID);
            // For example, with 3 required and 2 owned the box stays unticked and the dialog shows
            // 3 and the item's name.
            if (nTooltipsItemNum >= unitConfig.nEssenceNum)
            {
                bUseAddItem = true;
            }
            else
            {
                bUseAddItem = false;
                CXMLItemUnitConfig itemUnitConfig = CConfig.XMLItem.GetSingleItem(unitConfig.nEssenceID);
                if (itemUnitConfig != null)
                {
                    CUIPanelContral.ShowCommonConfirmPanel(
                        (int)CONFORM_DIALOG_TYPE.CDT_OK,
                        CConfig.CString.FormatStr(
                            "str_Forge_Gun_Panel_Need_Essence_Error",
                            unitConfig.nEssenceNum,
                            itemUnitConfig.strOne),
                        null,
                        null,
                        null,
                        true,
                        true);
                }
            }
        }
    }

    //点击锻造
    private void OnClickBtnForge(GameObject go)
    {
        // The same range checks as the checkbox, but the maximum case uses the key-based dialog
        // helper.
        if ((long)CData.playerInfo.unGunBetValue < CConfig.XMLForge.nInitMultiple)
        {
            CUIPanelContral.ShowCommonConfirmPanel(
                (int)CONFORM_DIALOG_TYPE.CDT_OK,
                CConfig.CString.FormatStr(
                    "str_Forge_Gun_Panel_Min_Bet_Error",
                    CConfig.XMLForge.nInitMultiple),
                null,
                null,
                null,
                true,
                true);

            return;
        }

        if ((long)CData.playerInfo.unGunBetValue >= CConfig.XMLForge.nMaxMultiple)
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("str_Forge_Gun_Panel_Max_Bet_Error");
            return;
        }

        // When materials fall short, the click does nothing and shows no message.
        if (CheckCanForge())
        {
            CXMLForgeUnitConfig unitConfig = CConfig.XMLForge.GetForgeUnitConfig(m_nNextGunBet);
            if (unitConfig != null)
            {
                // Only the required counts go into the array, in slot order 1 to 4; item IDs are
                // not included.
                int[] arrItems = new int[FORGE_ITEM_MAX];
                arrItems[0] = unitConfig.nMatItemNum1;
                arrItems[1] = unitConfig.nMatItemNum2;
                arrItems[2] = unitConfig.nMatItemNum3;
                arrItems[3] = unitConfig.nMatItemNum4;
                // The essence count goes out only when the box is ticked, otherwise 0.
                int nAddItemNum = m_bIsUseAddItem ? unitConfig.nEssenceNum : 0;

                //升级
                CData.playerInfo.ForgeGun(m_nNextGunBet, arrItems, nAddItemNum);
            }
        }
    }

    //关闭界面
    private void OnClickBtnClose(GameObject go)
    {
        // Closing only dispatches the close animation event with this panel's ID; nothing is
        // deactivated here.
        EventDispatcher.GameWorld.DispatchEvent(
            "str_close_ui_animation",
            CUIIDDefine.UI_FORGE_PANEL_ID);
    }

    //显示界面, 处理一些隐性逻辑, 如加载相关资源
    private object OnEventShowUIToScreen(params object[] objs)
    {
        // The UI ID is read from parameter index 0; a different ID leaves this panel untouched.
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if(nUIID == CUIIDDefine.UI_FORGE_PANEL_ID)
        {
            InitScreen();
            EventDispatcher.GameWorld.DispatchEvent(
                "str_open_ui_animation",
                CUIIDDefine.UI_FORGE_PANEL_ID);
        }

        return null;
    }

    //查询锻造信息返回
    private object OnEventQueryForgeGunInfo(params object[] objs)
    {
        // A null payload is ignored, leaving the target and the display as they were.
        Network.stForgeGunInfo tmpInfo = EventDispatcher.GetParamValue<Network.stForgeGunInfo>(0, objs);

        if (tmpInfo != null)
        {
            m_nNextGunBet = tmpInfo.nNextGunBet;
            UpdateUI(); //检测页面
        }
        return null;
    }

    //锻造成功
    private object OnEventForgeGunSuccess(params object[] objs)
    {
        Network.stForgeGunInfo tmpInfo = EventDispatcher.GetParamValue<Network.stForgeGunInfo>(0, objs);

        if (tmpInfo != null)
        {
            // The bet is set to the target that was just forged, and the config row for that same
            // target is used for deduction, so the lookup must come before m_nNextGunBet is
            // replaced below.
            CData.playerInfo.unGunBetValue = (uint)m_nNextGunBet;

            CXMLForgeUnitConfig forgeUnitConfig = CConfig.XMLForge.GetForgeUnitConfig(m_nNextGunBet);
            if (forgeUnitConfig != null)
            {
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID1, -forgeUnitConfig.nMatItemNum1);
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID2, -forgeUnitConfig.nMatItemNum2);
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID3, -forgeUnitConfig.nMatItemNum3);
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID4, -forgeUnitConfig.nMatItemNum4);
                // Reads the field before UpdateUI resets it, so essence is taken only when it was
                // ticked for this forge.
                if (m_bIsUseAddItem)
                {
                    CData.item.UpdateItemNum(forgeUnitConfig.nEssenceID, -forgeUnitConfig.nEssenceNum);
                }
            }

            m_nNextGunBet = tmpInfo.nNextGunBet;
            UpdateUI(); //检测页面

            // Both effects are turned off first, so an effect already showing is switched off and
            // on again.
            Utils.SetActiveSafety(m_goFxSuccess, false);
            Utils.SetActiveSafety(m_goFxFail, false);

            Utils.SetActiveSafety(
            m_goFxSuccess,
            true
            );
        }

        return null;
    }

    //锻造失败
    private object OnEventForgeGunFail(params object[] objs)
    {
        Network.stForgeGunInfo tmpInfo = EventDispatcher.GetParamValue<Network.stForgeGunInfo>(0, objs);

        if (tmpInfo != null)
        {
            // On failure the bet stays the same; the same four materials are deducted, and the
            // essence count changes by the server's nNeedEssence exactly as received, whether or
            // not the box was ticked.
            CXMLForgeUnitConfig forgeUnitConfig = CConfig.XMLForge.GetForgeUnitConfig(m_nNextGunBet);
            if (forgeUnitConfig != null)
            {
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID1, -forgeUnitConfig.nMatItemNum1);
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID2, -forgeUnitConfig.nMatItemNum2);
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID3, -forgeUnitConfig.nMatItemNum3);
                CData.item.UpdateItemNum(forgeUnitConfig.nMatItemID4, -forgeUnitConfig.nMatItemNum4);
                CData.item.UpdateItemNum(forgeUnitConfig.nEssenceID, tmpInfo.nNeedEssence);
            }

            m_nNextGunBet = tmpInfo.nNextGunBet;
            UpdateUI(); //检测页面

            Utils.SetActiveSafety(m_goFxSuccess, false);
            Utils.SetActiveSafety(m_goFxFail, false);

            Utils.SetActiveSafety(
            m_goFxFail,
            true
            );
        }

        return null; 
    }

    //刷新背包物品
    private object OnQueryBagSuccessEvent(params object[] objs)
    {
        // A bag update redraws the counts and the button state, which also unticks the essence
        // checkbox.
        UpdateUI();
        return null;
    }
}

//锻造子项
public class ForgePanelSubItem : MonoBehaviour
{
    /// <summary>
    /// Arguments are color tag, owned count, required count; owned 2 with 5 needed gives
    /// "[FFFFFF]2/5", owned 5 with 5 needed gives "[bbff79]5/5".
    /// </summary>
    private const string STR_NUM = "{0}{1}/{2}";
    private UICommonItem m_commonItem;
    private UILabel m_labelNum;


    /// <summary>
    /// Binds its child widgets as soon as it wakes, so SetData can use them when ForgePanel calls
    /// it from UpdateUI.
    /// </summary>
    private void Awake()
    {
        CreateUI();
    }
    
    private void OnDestroy()
    { 
        
    }
    
    private void CreateUI()
    {
        // Both lookups are relative to this slot's own transform, so every ForgeItem_N object
        // needs children named UICommonItem and LabelNum.
        Utils.AttachComponentByPath(ref m_commonItem, transform, "UICommonItem");
        Utils.AttachComponentByPath(ref m_labelNum, transform, "LabelNum");
    }

    /// <summary>
    /// The white tag is used when owned is below required, and the light green tag otherwise,
    /// including an exact match; the whole text is wrapped by GetBoldFontText.
    /// </summary>
    public void SetData(int nItemID, int nNum, int nNeedNum)
    {
        m_commonItem.SetData(nItemID, 0, false, true);

        string stringColor = nNum < nNeedNum ? "[FFFFFF]" : "[bbff79]";
        m_labelNum.text = Utils.GetBoldFontText(
            string.Format(
            STR_NUM,
            stringColor,
            nNum,
            nNeedNum));
    }
}
