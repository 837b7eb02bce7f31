/*
 * Defines the integer ids that name each UI panel; CUIRegister pairs them with a load mode and
 * resource name, and CUIPanelContral passes them to CUIManager to open or hide panels. Zero means
 * no panel. The 1000 series holds the HUD carriers and the main-interface panels, and the 2000
 * series holds the fight tip, match and result panels plus the reconnect panel.
 */
using UnityEngine;

public class CUIIDDefine {

    /// <summary>
    /// Sentinel for no panel: the ShowPanel…ByID methods return it without loading anything when
    /// given it, and the interval variants also return it when they are throttled.
    /// </summary>
    public const int UI_NONE_ID = 0;

    /// <summary>
    /// All values here are distinct, because each one is the key under which a panel is registered
    /// and later loaded; a new panel needs a value not used yet, such as one of the gaps at 1001,
    /// 1002, 1005 or 1010.
    /// </summary>
    public const int UI_MAIN_HUD_MAIN_PANEL_ID = 1000;                    // 主界面元素载体ID                                   
    public const int UI_FIGHT_HUD_MAIN_PANEL_ID = 1003;                    // 战斗界面元素载体ID
    public const int UI_NEWBIE_GUIDE_PANEL_ID = 1004;                   // 新手教程界面ID	
    public const int UI_EXIT_GAME_PANEL_ID = 1006;                   // 退出游戏界面ID
    public const int UI_COMMON_TIP_PANEL_ID = 1007;                   // 普通弹出显示框ID
    public const int UI_COMMON_PANEL_LOADING_PANEL_ID = 1008;                   // 主界面通用加载界面ID
    public const int UI_BAG_PANEL_ID = 1009;                  // 背包界面ID
    public const int UI_FREELUCKDRAW_PANEL_ID = 1011;          // 免费抽奖界面ID
    public const int UI_GUN_UNLOCK_PANEL_ID = 1012;          // 枪支解锁界面ID
    public const int UI_ATHLETICSCENTER_PANEL_ID = 1013;          //竞技中心界面ID                     
    public const int UI_QUECK_GAME_PANEL_ID = 1014;          //快速对战界面ID;
    public const int UI_SIGNIN_PANEL_ID = 1015;          //V4多天连续签到ID;
    public const int UI_CREATE_ROLE_PANEL_ID = 1016;          //创建角色界面ID

    public const int UI_COMMONCONFIRM_PANEL_ID = 1017;          //普通确认对话框
    public const int UI_FORGE_PANEL_ID = 1018;          //锻造界面ID
    public const int UI_FIRSTTIMERESHARGR_PANEL_ID = 1019;          //首冲商城界面ID
    public const int UI_RECHARGE_PANEL_ID = 1020;          //充值界面ID
    public const int UI_LEVEL_UP_PANEL_ID = 1021;          //升级界面ID

    public const int UI_VIP_PANEL_ID = 1022;           //  VIP界面	
    public const int UI_SHOP_PANEL_ID = 1023;           //  商城界面
    public const int UI_MONTHCARD_PANEL_ID = 1024;           //  月卡购买界面
    public const int UI_EXCHANGE_PANEL_ID = 1025;           //  兑换界面
    /// <summary>
    /// Distinct from UI_RECHARGE_PANEL_ID (1020): this id is registered to ChargePanel and opened
    /// by ShowChargePanel, while 1020 maps to RechargePanel.
    /// </summary>
    public const int UI_CHARGE_ID = 1026;           //  充值界面
    public const int UI_CONVERSION_PANEL_ID = 1027;           //  话费兑换界面
    public const int UI_CONVERSIONRECORD_PANEL_ID = 1028;           //  话费兑换记录界面
    public const int UI_DROPINFO_PANEL = 1029;           //  掉落信息界面
    public const int UI_TASK_PANEL_ID = 1031;           //  任务界面
    public const int UI_VIPLUCKDRAW_PANEL_ID = 1032;           //  VIP抽奖界面
    public const int UI_EVERYDAYLUCKDRAW_PANEL_ID = 1033;           //  每日抽奖界面
    public const int UI_CONTINOSLOGINREWARD_PANEL_ID = 1035;           //  V5多天连续登陆奖励界面	
    public const int UI_RANK_PANEL_ID = 1036;           //  榜界面
    public const int UI_MAILBOX_PANEL_ID = 1040;           //  邮箱界面
    public const int UI_FISH_PANEL_ID = 1041;     //部落能量鱼界面
    public const int UI_COMMON_AWARD_PANEL_ID = 1042;//通用的奖励获得界面
    public const int UI_CHANGE_GUN_PANEL_ID = 1043;//武器选择界面
    public const int UI_SYSTEM_SET_PANEL_ID = 1044;//系统设置
    public const int UI_GAMERULE_PANEL_ID = 1045;     //规则
    public const int UI_SET_NAME_PANEL_ID = 1046;     //起名字
    public const int UI_MOUTH_CARD_GERDWARD_ID = 1047; //月卡奖励
    public const int UI_COMMON_BUY_PANEL_ID = 1048;   //通用购买界面
    public const int UI_CHAT_PANEL_ID = 1049;   //私聊
    public const int UI_MESSAGEBOARD_ID = 1050;   //留言板

    /// <summary>
    /// 2001 is the tip panel that ShowTip chooses inside fight scenes, in place of
    /// UI_COMMON_TIP_PANEL_ID (1007).
    /// </summary>
    public const int UI_FIGHT_TIP_PANEL_ID = 2001;   //战斗中Tip界面
    public const int UI_FIGHT_HUD_QUICK_GAME_PANEL_ID = 2002;   //快速对战界面 
    public const int UI_FIGHT_RESULT_DAJIANG_MATCH_PANEL_ID = 2003;   //3v3匹配结果界面
    public const int UI_FIGHT_RESULT_QUICKGAME_MATCH_PANEL_ID = 2004;   //快速对战匹配结果界面
    public const int UI_FIGHT_RESULT_ALLPEOPLE_MATCH_PANEL_ID = 2005;   //6v6匹配结果界面

    public const int UI_GRANK_PRIX_PANEL_ID = 2006;   //3v3界面
    public const int UI_ALL_PEOPLE_PANEL_ID = 2007;   //大乱斗界面

    /// <summary>
    /// Registered with UI_NOT_PRELOAD under the name ReConnectServerPanel; no CUIPanelContral
    /// helper opens it by this constant.
    /// </summary>
    public const int UI_RECONNECTSERVER_PANEL_ID = 2008;   //重连恢复到链接服务器界面

}
