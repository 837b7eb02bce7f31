/*
 * Gives CUIManager a load mode and a resource name for each panel id, through one RegisterUIName
 * call per panel inside a single static method. The modes in use are UI_RESIDENT for the main and
 * fight HUD carriers, UI_VIDEO_PLAY for the newbie guide and UI_AUTO_CLEAR for role creation.
 * UI_NOT_PRELOAD covers tips, dialogs, loading, exit, reconnect and level-up, and UI_PRELOAD
 * covers the rest. Every fixed id that CUIPanelContral loads or hides is registered here, so
 * running this before those helpers gives each of them an entry.
 */
using UnityEngine;


/// <summary>
/// Stateless holder. Each call passes a CUIIDDefine id, an enUILoadMode value cast to int, and the
/// panel's name string. The names are literals written only here, so renaming a panel's resource
/// means editing its string in this file. Adding a panel takes a new constant in CUIIDDefine plus a
/// call here.
/// </summary>
public class CUIRegister
{
    /// <summary>
    /// 给UI系统 注册 UI所对应的资源目录
    /// </summary>
    public static void RegisterUIName()
    {
        //==================================================================
        // 注册主界面元素载体界面          
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID, (int)enUILoadMode.UI_RESIDENT, "MainHUDMainPanel");

        // 注册战斗界面元素载体界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FIGHT_HUD_MAIN_PANEL_ID, (int)enUILoadMode.UI_RESIDENT, "FightHUDMainPanel");

        // 注册新手教程界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID, (int)enUILoadMode.UI_VIDEO_PLAY, "NewbieGuidePanel");

        // 注册 退出游戏界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_EXIT_GAME_PANEL_ID, (int)enUILoadMode.UI_NOT_PRELOAD, "ExitGamePanel");

        // The reconnect panel uses a 2000-series id, but it sits with the exit panel in the group
        // that is not preloaded.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_RECONNECTSERVER_PANEL_ID, (int)enUILoadMode.UI_NOT_PRELOAD, "ReConnectServerPanel");

        // Both tip panels, this one (1007) and FightTipPanel (2001), are UI_NOT_PRELOAD; ShowTip
        // picks between them by scene.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_COMMON_TIP_PANEL_ID, (int)enUILoadMode.UI_NOT_PRELOAD, "TipPanel");

        // 注册通用异步加载界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_COMMON_PANEL_LOADING_PANEL_ID, (int)enUILoadMode.UI_NOT_PRELOAD, "CommonPanelLoadingPanel");

        // 注册背包     
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_BAG_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "BagPanel");

        // 注册竞技中心界面  //增加预加载界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_ATHLETICSCENTER_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "AthleticsCenterPanel");

        // 注册免费抽奖界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FREELUCKDRAW_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "FreeLuckyDrawPanel");

        // 注册枪械解锁界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_GUN_UNLOCK_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "GunUnlockPanel");

        // ForgePanel is preloaded and opened by ShowForgePanel.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FORGE_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "ForgePanel");

        // 注册竞技场界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_QUECK_GAME_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "QuickGamePanel");

        // 注册多天连续登陆奖励界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_SIGNIN_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "SignInPanel");
        //==================================================================
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FIGHT_TIP_PANEL_ID, (int)enUILoadMode.UI_NOT_PRELOAD, "FightTipPanel");

        // 注册快速对战界面         
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FIGHT_HUD_QUICK_GAME_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "FightHUDQuickGamePanel");

        //==================================================================
        // 注册创建角色界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_CREATE_ROLE_PANEL_ID, (int)enUILoadMode.UI_AUTO_CLEAR, "CreateRolePanel");

        // No CUIPanelContral helper names this id, so there it can be reached only by passing 1035
        // to ShowPanelByID or its variants.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "ContinuosLoginRewardPanel");


        //公共消耗钻石确认确认界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID, (int)enUILoadMode.UI_NOT_PRELOAD, "CommonConfirmPanel");

        // 注册充值界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FIRSTTIMERESHARGR_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "FirstTimeRechargePanel");
        // RechargePanel (1020) is separate from ChargePanel (1026); ShowUIRechargePanel picks
        // between this panel and FirstTimeRechargePanel (1019) above.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_RECHARGE_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "RechargePanel");
        // 注册vip界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_VIP_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "VIPPanel");
        // 注册等级提升界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_LEVEL_UP_PANEL_ID, (int)enUILoadMode.UI_NOT_PRELOAD, "LevelUpPanel");
        // 注册商店界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_SHOP_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "ShopPanel");
        // 注册月卡购买界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_MONTHCARD_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "MonthCardPanel");
        // 注册兑换界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_EXCHANGE_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "ExchangePanel");
        // 注册 充值界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_CHARGE_ID, (int)enUILoadMode.UI_PRELOAD, "ChargePanel");

        // 注册战斗结果界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FIGHT_RESULT_DAJIANG_MATCH_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "FightResultDaJiangMatchPanel");
        // Opened by ShowQuckGameResult; the 3v3 result above it keeps DaJiang in both its constant
        // and its resource name.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FIGHT_RESULT_QUICKGAME_MATCH_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "FightResultQuickGameMatchPanel");
        // Opened by ShowAllPeopleResult; all three result panels are preloaded.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FIGHT_RESULT_ALLPEOPLE_MATCH_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "FightResultAllPeopleMatchPanel");

        // 注册3v3界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_GRANK_PRIX_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "GrandPrixPanel");
        // Registered under the 3v3 heading, but this is the brawl panel, opened by
        // ShowAllPeoplePanel.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_ALL_PEOPLE_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "AllPeoplePanel");
        //注册VIP抽奖界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_VIPLUCKDRAW_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "VIPLuckDrawPanel");
        //注册任务界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_TASK_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "TaskPanel");
        //注册每日抽奖界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "EverydayLuckDrawPanel");
        //注册榜界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_RANK_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "RankPanel");
        //注册邮箱界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_MAILBOX_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "MailboxPanel");
        //注册鱼界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_FISH_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "FishPanel");
        //注册通用获得奖励界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_COMMON_AWARD_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "CommonAwardPanel");
        //注册系统设置界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_SYSTEM_SET_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "SystemSetPanel");
        // The weapon selection panel, opened by ShowChangeGunPanel and preloaded like its
        // neighbours.
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_CHANGE_GUN_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "ChangeGunPanel");

        //注册规则界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_GAMERULE_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "GameRulePanel");
        //注册起名字界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_SET_NAME_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "SetNamePanel");

        // 注册 公用便宜物品购买界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_COMMON_BUY_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "CommonBuyPanel");

        // 注册 聊天界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_CHAT_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "ChatPanel");

        //注册留言板
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_MESSAGEBOARD_ID, (int)enUILoadMode.UI_PRELOAD, "MessageboardPanel");

        //转换界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_CONVERSION_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "ConversionPanel");
        // V4
        // 话费兑换记录界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_CONVERSIONRECORD_PANEL_ID, (int)enUILoadMode.UI_PRELOAD, "TelcardRecordPanel");

        // V4 
        // 充值掉落界面
        CUIManager.singleton.RegisterUIName(CUIIDDefine.UI_DROPINFO_PANEL, (int)enUILoadMode.UI_PRELOAD, "DropInfoPanel");
    }
}
