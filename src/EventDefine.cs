/// <summary>
/// Holds the string keys that name events for EventDispatcher: each public const is an event type
/// that Regist, UnRegist and DispatchEvent take, grouped by screen or subsystem. A listener
/// registered under a value runs only when DispatchEvent is called with the identical string. The
/// dispatcher's dictionary compares keys case-sensitively, so the literal, not the constant's name,
/// decides the match. Payloads travel as the params object array and are read back with
/// GetParamValue, and handler results come back in an EventRet keyed by each handler's type. The
/// class has no state or behavior of its own; every member is a compile-time constant.
/// </summary>
public class EventDefine
{
    // <summary>
    // UI相关
    // </summary>
    public const string STR_LOAD_UI_COMPLETE = "LoadUIComplete";                                    // UI加载完成
    /// <summary>
    /// A separate key from LoadUIComplete, not a suffix of it: the dispatcher matches whole
    /// strings, so a listener for one never hears the other, and code needing both must register
    /// for each.
    /// </summary>
    public const string STR_LOAD_UI_LATE_COMPLETE = "LoadUILateComplete";                           // UI加载完成Late
    public const string STR_PRE_LOAD_UI_COMPLETE = "PreLoadUIComplete";                             // PreLoadUI界面加载完成
    /// <summary>
    /// PreLoadUIComplete and PreLoadUICompleteDone are two keys; dispatching the first does not
    /// trigger the second, because DispatchEvent runs only the listeners of the exact key it is
    /// given, so any order between them comes from whoever dispatches.
    /// </summary>
    public const string STR_PRE_LOAD_UI_COMPLETE_DONE = "PreLoadUICompleteDone";                    // PreLoadUI界面加载完成，同时logic执行
    /// <summary>
    /// The delayed-load keys on this and the next two lines are independent strings; nothing in
    /// EventDispatcher chains one to the next, so if the callback and done events must follow the
    /// entry event, the dispatching code has to raise them in that order itself.
    /// </summary>
    public const string STR_DELAY_LOAD_UI_COMPLETE = "DelayLoadUIComplete";                         // UI加载完成,入口
    public const string STR_DELAY_LOAD_UI_CALLBACK = "DelayLoadUICallBack";                         // UI加载完成执行回调
    public const string STR_DELAY_LOAD_UI_COMPLETE_DONE = "DelayLoadUICompleteDone";                // UI加载完成,并执行回调
    /// <summary>
    /// DispatchEvent copies the listener list before calling it, so a handler that registers or
    /// unregisters on a key while that event is running changes only the next dispatch; a handler
    /// removed mid-dispatch still runs this time.
    /// </summary>
    public const string STR_SHOW_UI_TO_SCREEN = "ShowUIToScreen";                                   // 显示界面到屏幕上
    public const string STR_LOAD_UI_EFFECT_COMPLETE = "LoadUIEffectComplete";                       // UI加载完成
    public const string STR_PRE_LOAD_UI_LOAD_EVENT = "PreLoadUILoadEvent";                          // 触发加在UI模型
    /// <summary>
    /// The value reads RecoverLoadUILoadEvent, and the next line's value differs from it only by
    /// All; dispatch matches these literals exactly, so use the constant rather than retyping the
    /// text.
    /// </summary>
    public const string STR_RECOVER_LOAD_UI_COMPLETE = "RecoverLoadUILoadEvent";                    // 回收UI资源
    public const string STR_RECOVER_ALL_UI_COMPLETE = "RecoverAllUILoadEvent";                      // 回收UI资源
    /// <summary>
    /// Registering the same handler twice under this or any key makes DispatchEvent call that
    /// handler twice, since AddEventListener appends without checking for duplicates.
    /// </summary>
    public const string STR_LOAD_UI_LOAD_EVENT_STEP = "LoadUILoadEventStep";
    /// <summary>
    /// This value begins with a lowercase letter while the keys above begin with uppercase; the
    /// dispatcher's dictionary is case-sensitive, so loadCommonAltasComplete and
    /// LoadCommonAltasComplete would be two unrelated events.
    /// </summary>
    public const string STR_LOAD_COMMON_ALTAS_COMPLETE = "loadCommonAltasComplete";                 // 常差UI加载完成

    /// <summary>
    /// This key and the next two differ only in their verb; each is its own dictionary entry, so
    /// destroying, updating and hiding need separate registrations.
    /// </summary>
    public const string STR_DESTROY_UI = "DestroyUIPanel";                                         //  销毁指定UI
    public const string STR_UPDATE_UI = "UpdateUIPanel";                                           //  更新指定UI
    public const string STR_HIDE_UI = "HideUIPanel";                                               //  隐藏指定UI

    /// <summary>
    /// These two values use snake_case where many keys here use camelCase; the form means nothing
    /// to the dispatcher beyond being the exact text to match.
    /// </summary>
    public const string STR_OPEN_UI_ANIMATION = "str_open_ui_animation";                           //  打开界面操作
    public const string STR_CLOSE_UI_ANIMATION = "str_close_ui_animation";                         //  关闭界面操作

    //--------------------
    // LoginServer相关（可恢复）
    //--------------------
    public const string STR_CLIENT_DISCONNECT = "clientDisconnet";                                  // 与服务器断开连接
    /// <summary>
    /// UnRegist removes only the first matching occurrence of a handler, because List.Remove stops
    /// at the first match, so a handler added twice needs two UnRegist calls to stop receiving an
    /// event such as this one.
    /// </summary>
    public const string STR_CLIENT_CONNECT_FAIL = "clientConnetFail";                               // 连接服务器操作失败
    public const string STR_CLIENT_RECONNECT_FAIL = "clientReConnetFail";                           // 重新连接服务器失败
    public const string STR_CLIENT_RECONNECT_ROOM_SUCCESS = "clientReConnetRoomSuccess";            //重新连接房间成功

    // <summary>
    // 加载界面相关
    // </summary>
    public const string STR_LOAD_MANAGER_OCCUPIED_EVENT = "LoadManagerOccupiedEvent";               // 加载多资源占用事件
    /// <summary>
    /// LoadManagerDone and LoadManagerSync are separate from the occupied event above; if nothing
    /// is registered under a key, DispatchEvent returns an empty EventRet and its GetReturn gives
    /// null for every type.
    /// </summary>
    public const string STR_LOAD_MANAGER_DONE = "LoadManagerDone";                                  // 加载多资源占用事件完成
    public const string STR_LOAD_MANAGER_SYNC = "LoadManagerSync";                                  // 加载多资源占用事件完成(收到消息)
    /// <summary>
    /// If a listener throws, DispatchEvent does not catch it: the exception leaves DispatchEvent
    /// and listeners later in the list are not called for that dispatch.
    /// </summary>
    public const string STR_LOAD_CONFIG_COMPLETE = "loadConfigComplete";                            // 加载资源配置完成
    public const string STR_LOAD_MANAGER_LOADING_BG = "LoadManagerLoadingBG";                   // 加载界面背景显示进度

    // <summary>
    // 新版本相关
    // </summary>
    public const string STR_NEW_VERSION_DECOMPRESS_FILE_SUCCESS = "strNewVersionDecompressFileSuccess";  // 解压文件成功
    /// <summary>
    /// Any progress value arrives in the params object array; a listener reading it with
    /// GetParamValue&lt;T&gt; gets default(T) when the index is past the array or the cast fails.
    /// For example, a boxed int read with GetParamValue&lt;long&gt;(0, objs) fails to unbox and
    /// yields 0.
    /// </summary>
    public const string STR_NEW_VERSION_DECOMPRESS_FILE_SYNC = "strNewVersionDecompressFileSync";        // 解压文件进度
    public const string STR_NEW_VERSION_DECOMPRESS_FILE_FAIL = "strNewVersionDecompressFileFail";        // 解压文件失败

    public const string STR_NEW_VERSION_BIG_VERSION_UPDATE = "strNewVersionBigVersionUpdate";            //显示新资源大版本更新
    public const string STR_NEW_VERSION_CHECK_FAIL = "strNewVersionCheckFail";                           // 检查版本失败
    public const string STR_NEW_VERSION_CHECK_UPDATE = "strNewVersionCheckUpdate";                       // 检查版本资源更新
    public const string STR_NEW_VERSION_CHECK_NONE = "strNewVersionCheckNone";                           // 检查版本不需要更新
    /// <summary>
    /// CheckFail, CheckUpdate, CheckNone and CheckSuccess are four distinct keys; a listener that
    /// must react to every outcome has to register on each.
    /// </summary>
    public const string STR_NEW_VERSION_CHECK_SUCCESS = "strNewVersionCheckSuccess";                     // 检查版本更新成功

    public const string STR_NEW_VERSION_POINT_DOWN_SYNC = "strNewVersionPointDownSync";                  // 资源点下载文件进度
    public const string STR_NEW_VERSION_POINT_DOWN_FAIL = "strNewVersionPointDownFail";                  // 资源点下载文件失败

    public const string STR_NEW_VERSION_COMPRESS_SYNC = "strNewVersionCompressSync";                     // 压缩文件进度
    public const string STR_NEW_VERSION_COMPRESS_FAIL = "strNewVersionCompressFail";                     // 压缩文件失败
    /// <summary>
    /// Like every key here, this value must differ from all other values in the class, or listeners
    /// of both constants would share one list in the dispatcher and each dispatch would reach both.
    /// </summary>
    public const string STR_NEW_VERSION_LOGIN_PANEL_DOWN_NEW_VERSION = "strNewVersionLoginPanelDownNewVersion";       //用户下载新版本
    public const string STR_NEW_VERSION_LOGIN_PANEL_NEW_VERSION_SUCCESS = "strNewVersionLoginPanelNewVersionSuccess"; //新版本更新成功

    // <summary>
    // 登录相关
    // </summary>
    public const string STR_LOGIN_INIT_SDK_COMPLETE = "loginInitSDKComplete";                      // 初始化SDK完成
    public const string STR_LOGIN_TIP_PANEL_CLOSE = "loginTipPanelClose";                           // 关闭 loginTipPanel
    public const string STR_LOGIN_RESVERSION_PANEL_UPDATE = "loginResVersionPanelUpdate";           // 更新 loginResVersionPanel(显示消耗空间大小)
    /// <summary>
    /// The SDK keys drop the LOGIN_PANEL wording of their constant names, so the string
    /// SDKLoginVerifySuccess is what a listener must be registered under.
    /// </summary>
    public const string STR_LOGIN_PANEL_SDK_LOGIN_VERIFY_SUCCESS = "SDKLoginVerifySuccess";         // LP SDK登录验证（自动登录）成功
    public const string STR_LOGIN_PANEL_SDK_LOGIN_VERIFY_FAIL = "SDKLoginVerifyFail";               // LP SDK登录验证（自动登录）失败

    public const string STR_LOGIN_PANEL_SDK_LOGIN_VERIFY_APP_VERSION_ERROR = "SDKLoginVerifyAppVersionError"; // LP SDK登录验证（自动登录）游戏大版本错误
    public const string STR_LOGIN_PANEL_SDK_LOGIN_VERIFY_RES_VERSION_ERROR = "SDKLoginVerifyResVersionError"; // LP SDK登录验证（自动登录）游戏小版本错误

    public const string STR_LOGIN_PANEL_SHOW_LOADING = "LoginPanelShowLoading";                     // LP 显示登录转圈
    public const string STR_LOGIN_PANEL_HIDE_LOADING = "LoginPanelHideLoading";                     // LP 隐藏登录转圈
    public const string STR_LOGIN_PANEL_NOTICE_SELECT = "LoginPanelNoticeSelect";                   // LP 选中公告
    public const string STR_LOGIN_PANEL_DECOMPRESS_FILE_SUCCESS = "strLoginPanelDecompressFileSuccess";  // LP 解压文件成功

    public const string STR_LOGIN_PANEL_SDK_LOGIN_SUCCESS = "SDKLoginSuccess";                     // LP SDK登录成功
    public const string STR_LOGIN_PANEL_SDK_LOGIN_FAIL = "SDKLoginFail";                           // LP SDK登录失败
    public const string STR_LOGIN_PANEL_SDK_LOGIN_CANCEL = "SDKLoginCancel";                       // LP SDK登录取消
    public const string STR_LOGIN_PANEL_SDK_LOGIN_LOGINING = "SDKLoginLogining";                   // LP SDK登录正在进行
    public const string STR_LOGIN_PANEL_SDK_LOGIN_AUTO_FAIL = "SDKLoginAutoFail";                   // LP SDK登录失败（自动登录时候使用）

    /// <summary>
    /// Each failure reason below has its own key rather than one key with a reason argument, so a
    /// listener for all login failures registers once per key.
    /// </summary>
    public const string STR_LOGIN_SUCCESS = "loginSuccess";                                         // 登录成功
    public const string STR_LOGIN_FAIL_ROLE_NOT_EXIST = "loginFailByRoleNotExist";                  // 登录失败角色不存在
    public const string STR_LOGIN_FAIL_PROHIBIT = "loginFailByProhibit";                            // 登录失败有禁言封号
    public const string STR_LOGIN_FAIL_COMMON = "loginFailByCommon";                                // 登录失败参数错误
    public const string STR_LOGIN_FAIL_WALLOW = "loginFailByWallow";                                // 登录失败防沉迷限制
    /// <summary>
    /// The value spells Version in full while the constant name does not; only the value takes part
    /// in matching.
    /// </summary>
    public const string STR_LOGIN_FAIL_LOW_VERION = "loginFailByLowVersion";                        // 登录失败版本过低
    public const string STR_LOGIN_FAIL_ONLINE_FULL = "loginFailByOnlineFull";                       // 登录失败在线消耗已满
    public const string STR_LOGIN_FAIL_REGISTER_FULL = "loginFailByRegisterFull";                   // 登录失败玩家创角已满
    /// <summary>
    /// Lobby and room success are separate keys from loginSuccess above; dispatching one triggers
    /// none of the others.
    /// </summary>
    public const string STR_LOGIN_LOBBY_SERVER_SUCCESS = "loginLobbyServerSuccess";                 // 大厅登录成功
    public const string STR_LOGIN_LOBBY_SERVER_QUERY_DATA_SUCCESS = "loginLobbyServerSuccessQueryDataSuccess";// 大厅登录成功并数据返回成功
    public const string STR_LOGIN_ROOM_SERVER_SUCCESS = "loginRoomServerSuccess";                   // 房间登录成功

    // <summary>
    // 设置界面通知相关
    // </summary>
    public const string STR_SOUND_SETTING_CHANGE = "soundSettingChange";                           // 声音设置修改
    /// <summary>
    /// The setting keys define no payload layout here; what objs holds is agreed between the
    /// dispatching code and its listeners, and a missing argument reads as default(T) through
    /// GetParamValue rather than throwing.
    /// </summary>
    public const string STR_DEFINITION_SETTING_CHANGE = "definitionSettingChange";                 // 清晰度设置修改
    public const string STR_GAME_EFFECT_SETTING_CHANGE = "gameEffectSettingChange";                 // 动效设置修改

    // <summary>
    // 同步
    // </summary>
    public const string STR_PLAYER_INFO_ATTRIB_CHANGE = "playerInfoAttribChange";                   // 玩家信息属性修改s

    //创建角色相关
    public const string STR_CREATE_ROLE_SUCCESS = "createRoleSuccess";
    /// <summary>
    /// The value is userAgreementChanged, past tense, unlike the Change form of the constant name.
    /// </summary>
    public const string STR_USER_AGREEMENT_CHANGE = "userAgreementChanged";

    /// <summary>
    /// These two keys start with MAIN_DATA rather than STR_, yet their values start with str;
    /// prefixes in names and values follow no shared rule, so copy the constant.
    /// </summary>
    public const string MAIN_DATA_GET_ITEM = "strMaintDataGetItem";
    public const string MAIN_DATA_GET_ITEM_PALYENG = "strMaintDataGetItemPalyEnd";

    // <summary>
    // 新手引导相关
    // </summary>
    public const string STR_NEWBIE_GUIDE_SHOW_WIDGET = "strNewbieGuideShowWidget";                           // 显示组件
    public const string STR_NEWBIE_GUIDE_CLEAR_WIDGET = "strNewbieGuideClearWidget";                         // 清空显示组件
    /// <summary>
    /// The literal must be matched character for character as strNewbieGuidenNextWidget; a string
    /// retyped from the constant name reaches no listener.
    /// </summary>
    public const string STR_NEWBIE_GUIDE_NEXT_WIDGET = "strNewbieGuidenNextWidget";                          // 下一个组件
    public const string STR_NEWBIE_GUIDE_PRE_SHOW_WIDGET = "strNewbieGuidePreShowWidget";                    // 预先显示组件
    public const string STR_NEWBIE_GUIDE_DO_STEP_DONE = "strNewbieGuideDoStepDone";                          // 操作新手引导每一步完成
    public const string STR_NEWBIE_GUIDE_EXIT_STEP = "strNewbieGuideExitStep";                               // 退出当前阶段
    /// <summary>
    /// This value and the next begin with sync rather than strNewbieGuide like the other guide
    /// keys, so a search by that prefix will not find them.
    /// </summary>
    public const string STR_NEWBIE_GUIDE_FLAG_SYNC = "syncNewbieGuideFlag";                                 // 同步新手引导阶段
    public const string STR_NEWBIE_GUIDE_FUN4_LUCKY_DONE = "syncNewbieGuideLuckyDone";                     // 幸运操作完成

    // <summary>
    // 主面板UI模组界面相关
    // </summary>
    public const string SHOW_MAIN_HUD_MAIN_PANEL = "strShowMainHUDMainPanel";                               // 显示界面
    public const string HIDE_MAIN_HUD_MAIN_PANEL = "strHideMainHUDMainPanel";                               // 隐藏界面

    // <summary>
    // loading界面UI模组界面相关
    // </summary>
    public const string STR_SHOW_PANEL_LOADING_PANEL     = "showPanelLoadingPanel";                           // 显示界面
    public const string STR_HIDDEN_PANEL_LOADING_PANEL   = "hiddenPanelLoadingPanel";                         // 隐藏界面

    // <summary>
    // 区服选择界面UI模组界面相关
    // </summary>
    public const string STR_SERVER_SELECT            = "strServerSelect";                              // 点击服务器列表中服务器
    public const string STR_SERVER_SELECT_GROUP_CHANGE = "str_server_select_group_change";             //切换查看服务器组

    // <summary>
    // vipluckdraw界面相关
    // </summary>
    public const string HIDDEN_ITEM_TIPS_PANEL = "strHiddenItemTipsPanel";                      // 隐藏物品信息界面

    // <summary>
    // 购买道具确认界面UI模组界面相关
    // </summary>
    public const string STR_RECHARGE_BUY_ITEM_AI_BEI_ALLOW  = "strRechargeBuyItemAiBeiAllow";         // 游戏币与砖块转化时伴随4倍
    public const string STR_RECHARGE_BUY_ITEM_AI_BEI_NOTALLOW = "strRechargeBuyItemAiBeiNotAllow";    // 游戏币与砖块转化时不伴随4倍

    // <summary>
    // FightData数据相关
    // </summary>
    public const string FIGHT_DATA_INIT_COMPLETE    = "fightDataInitComplete";                      // 战斗数据初始化完成
    public const string FIGHT_DATA_CREATE_FISH      = "strFightDataCreateFish";                     // 战斗数据创建鱼
    public const string FIGHT_DATA_DEAD_FISH        = "strFightDataDeadFish";                       // 战斗数据死亡鱼

    public const string FIGHT_DATA_BULLET_HIT_FISH          = "fightDataBulletHitFish";             // 子弹碰撞
    public const string FIGHT_DATA_DESTROY_FISH             = "fightDataDestroyFish";               // 子弹碰撞的时候渔网碰到死亡鱼
    public const string FIGHT_DATA_LOAD_BULLET_MODEL_SUCCESS= "fightDataLoadBulletModelSuccess";    // 子弹模型加载完成
    public const string FIGHT_DATA_SYNC_SPE_FISH            = "fightDataSyncSpeFish";               // 同步金鲨鱼呼啸死亡
    /// <summary>
    /// The value is fightDataSyncMoneyForce, longer than the constant name; register with the
    /// constant so the match holds.
    /// </summary>
    public const string FIGHT_DATA_SYNC_MONEY               = "fightDataSyncMoneyForce";            // 同步金钱
    public const string FIGHT_DATA_SYNC_ZS                  = "fightDataSyncZS";                    // 同步钻石

    // 射击相关
    public const string FIGHT_DATA_SHOT                     = "fightDataQueryShot";                 // 请求射击（成功产生子弹）
    /// <summary>
    /// The sync-shot keys on this and the next four lines are separate strings; listeners of the
    /// plain sync key are not called for the fail, dead or net variants.
    /// </summary>
    public const string FIGHT_DATA_SYNC_SHOT                = "fightDataSyncShot";                  // 同步射击（成功产生子弹）
    public const string FIGHT_DATA_SYNC_SHOT_FAIL           = "fightDataSyncShotFail";              // 同步射击（不可产生子弹）——无效射击
    public const string FIGHT_DATA_SYNC_SHOT_DEAD           = "fightDataSyncShotDead";              // 同步射击（可产生子弹，但是服务器玩家死亡）——玩家死亡导致无效射击
    public const string FIGHT_DATA_SYNC_SHOT_NET            = "fightDataSyncShotNet";               // 同步射击产生的拦网
    public const string FIGHT_DATA_SYNC_SHOT_NET_DEAD       = "fightDataSyncShotNetDead";           // 同步射击产生的拦网但是服务器死亡

    // 渔网
    public const string FIGHT_DATA_SYNC_YWDJ_NET_CLEAR_POS  = "fightDataSyncYWDJNetClearPos";       // 同步渔网导弹特效（添加了4个空白，同时清空这些位置的子弹）

    // 电网
    public const string FIGHT_DATA_QUERY_ELECTRIC_NET       = "fightDataQueryElectricNet";          // 请求顶电网
    public const string FIGHT_DATA_QUERY_ELECTRIC_NET_DEAD  = "fightDataQueryElectricNetDead";      // 请求顶电网但是自己死亡了
    public const string FIGHT_DATA_QUERY_BOMB_NET           = "fightDataQueryBombNet";              // 请求顶核弹网

    public const string FIGHT_DATA_SYNC_ELECTRIC_NET        = "fightDataSyncElectricNet";           // 同步顶电网
    /// <summary>
    /// DispatchEvent keeps no state between calls, so a listener that handles both the Begin and
    /// Add keys and needs data from Begin has to keep it between dispatches.
    /// </summary>
    public const string FIGHT_DATA_SYNC_ELECTRIC_NET_LINE_BEGIN = "fightDataSyncElectricNetLineBegin";          // 同步顶电网点散射线句子开始
    public const string FIGHT_DATA_SYNC_ELECTRIC_NET_LINE_ADD   = "fightDataSyncElectricNetLineAdd";           // 同步顶电网点散射线句子添加
    public const string FIGHT_DATA_SYNC_BOMB_NET            = "fightDataSyncBombNet";               // 同步顶核弹网成功，开始结算

    // 进入房间角色相关
    public const string FIGHT_DATA_SYNC_ROOM_ROLE = "fightDataSyncRoomRole";                   // 同步房间角色
    public const string FIGHT_DATA_SYNC_ROOM_ROLE_LEAVE = "fightDataSyncRoomRoleLeave";        // 同步房间角色离开
    public const string FIGHT_DATA_SYNC_ROOM_ROLE_EQUIP = "fightDataSyncRoomRoleEquip";        // 同步房间角色装备

    /// <summary>
    /// GetGold and GetGoldDone are two keys; the Done event needs its own DispatchEvent call, as
    /// the dispatcher raises nothing by itself.
    /// </summary>
    public const string FIGHT_DATA_GET_GOLD                 = "strFightDataGetGold";                // 战斗数据请求飞金币
    public const string FIGHT_DATA_GET_GOLD_DONE            = "strFightDataGetGoldDone";            // 战斗数据创建金币完成
    public const string FIGHT_DATA_GET_ITEM                 = "strFightDataGetItem";                // 战斗数据获取道具

    public const string FIGHT_DATA_FISH_QIPAO = "strFightDataQiPao";                                // 战斗数据鱼死亡产生冒泡
    public const string FIGHT_DATA_SHOW_JINBI_DA = "strFightDataShowJinBiDa";                       // 大金币特效
    public const string FIGHT_DATA_SHOW_JINBI_XIAO = "strFightDataShowJinBiXiao";                   // 小金币特效

    public const string FIGHT_DATA_SYNC_ITEM = "strFightDataSynItem";                               // 战斗数据同步道具状态
    /// <summary>
    /// A static method registered on a key has its return stored under Method.DeclaringType, so
    /// GetReturn&lt;T&gt; with that class finds it the same way as an instance handler's class.
    /// </summary>
    public const string FIGHT_DATA_SYNC_USE_ITEM = "strFightDataSyncUseItem";                       // 战斗数据客户端发：请求使用道具
    public const string FIGHT_DATA_SYNC_USE_ITEM_HULU = "strFightDataSyncUseItemHuLu";              // 战斗数据服务器返：使用道具葫芦
    public const string FIGHT_DATA_SYNC_BUY_PROP = "strFightDataSyncBuyprop";                       // 战斗数据服务器返：快速的购买
    public const string FIGHT_DATA_SYNC_USE_ITEM_DAODAN = "strFightDataSyncUseItemDaoDan";          // 战斗数据服务器返：使用道具导弹
    public const string FIGHT_DATA_SYNC_USE_ITEM_DAODAN_FISH_CREATE = "strFightDataSyncUseItemDaoDanFishCreate";   // 战斗数据服务器返：使用道具导弹并且创建鱼
    public const string FIGHT_DATA_SYNC_USE_ITEM_DAODAN_DONE = "strFightDataSyncUseItemDaoDanDone"; // 战斗数据服务器返：使用道具导弹成功
    public const string FIGHT_DATA_SYNC_USE_SKILL = "strFightDataSyncUseSkill";                     // 同步使用技能

    public const string FIGHT_DATA_SYNC_GUN_STATUS_APPEAR_NOTICE    = "strFightDataSyncGunStatusAppearNotice";     // 武器状态出现了
    public const string FIGHT_DATA_SYNC_GUN_STATUS_DISAPPEAR_NOTICE = "strFightDataSyncGunStatusDisappearNotice";  // 武器状态消失了

    /// <summary>
    /// The value says FishTargetChange, while the appear and disappear values on the next two lines
    /// leave Fish out of their text, so the literals are not a mechanical copy of the constant
    /// names.
    /// </summary>
    public const string FIGHT_DATA_SYNC_FISH_TARGET_CHANGE = "strFightDataSyncFishTargetChange";   // 基础鱼的包状态发生改变
    public const string FIGHT_DATA_SYNC_FISH_STATUS_APPEAR_NOTICE    = "strFightDataSyncStatusAppear";     // 基础鱼的状态出现了
    public const string FIGHT_DATA_SYNC_FISH_STATUS_DISAPPEAR_NOTICE = "strFightDataSyncStatusDisAppear";  // 基础鱼的状态消失了

    public const string FIGHT_DATA_SYNC_GOLD_NOTICE         = "strFightDataSyncGold";               // 战斗数据角色金币非实时，有一定的延迟

    /// <summary>
    /// This key and FIGHT_DATA_SELF_CHANGE_BET below are different strings, so a view that updates
    /// on either needs both registrations.
    /// </summary>
    public const string FIGHT_DATA_SYNC_CHANGE_BET          = "strFightDataSyncChangeBet";          // 战斗数据修改炮台倍率
    public const string FIGHT_DATA_SYNC_ZHUAN_PAN_GOLD      = "strFightDataSyncZhuanPanGold";       // 同步转盘金币
    public const string FIGHT_DATA_SYNC_ZHUAN_PAN_BULLET    = "strFightDataSyncZhuanPanBullet";     // 同步转盘子弹
    public const string FIGHT_DATA_SYNC_TAIBANGLE           = "strFightDataSyncTaiBangLe";          // 同步太棒了
    public const string FIGHT_DATA_SYNC_SKANE               = "strFightDataSyncSkane";              // 同步雪花
    public const string FIGHT_DATA_SYNC_YU_CHAO             = "strFightDataSyncYuChao";             // 同步鱼潮

    public const string FIGHT_DATA_SELF_CHANGE_BET          = "strFightDataSelfChangeBet";          // 战斗数据客户端修改炮台倍率(为了解决客户端要求同时更改炮台金币表现)
    public const string FIGHT_DATA_BET_LOCK                 = "fightDataBetLock";                   // 战斗数据锁定倍率
    public const string FIGHT_DATA_FREE_DRAW                = "fightDataFreeDraw";                  // 战斗数据免费领取

    /// <summary>
    /// The value carries PhoneAward, not FreeDraw as in the constant name; only the constant gives
    /// the right text. The format in the comment describes what objs carries, read back by index
    /// with GetParamValue.
    /// </summary>
    public const string FIGHT_DATA_FREE_DRAW_CHANGE         = "strFightDataPhoneAwardChange";               // 格式：属性ID & 变化的值 (武器等级)
    public const string FIGHT_DATA_AUTO_SHOT_CHANGE = "strFightDataAutoShotChange";                         // 格式：是否为自动射击   (武器自动射击）

    /// <summary>
    /// HUD mask values are snake_case; show, hide and click are three keys with no link between
    /// them in the dispatcher.
    /// </summary>
    public const string FIGHT_HUD_SHOW_TOP_MASK             = "fight_hud_show_top_mask";            // 战斗数据显示顶层遮挡
    public const string FIGHT_HUD_HIDE_TOP_MASK             = "fight_hud_hide_top_mask";            // 战斗数据隐藏顶层遮挡
    public const string FIGHT_HUD_CLICK_TOP_MASK            = "fight_hud_click_top_mask";           // 战斗数据顶层遮挡被点击

    //大奖赛事件定义
    public const string EVENT_SIGN_UP_BIG_REWARD_MATCH_SUCCESS      = "event_sign_up_big_reward_match_success";     // 大奖赛成功报名
    public const string EVENT_QUERY_BIG_REWARD_MATCH_INFO_SUCCESS   = "event_query_big_reward_match_info_success";  // 大奖赛获取比赛信息
    public const string EVENT_BIG_REWARD_SHOW_FIGHT_RESULT          = "event_big_reward_show_fight_result";         // 大奖赛显示比赛结果
    public const string EVENT_BIG_REWARD_MATCH_RANDOM_TASK_START    = "event_big_reward_match_random_task_start";   // 大奖赛显示开始随机任务动画
    public const string EVENT_BIG_REWARD_MATCH_RANDOM_TASK_FINISH   = "event_big_reward_match_random_task_finish";  // 大奖赛显示结束随机任务动画

    //全民奔星事件定义
    public const string EVENT_SIGN_UP_ALL_PEOPLE_MATCH_SUCCESS      = "event_sign_up_all_people_match_success";     // 全名星成功报名
    public const string EVENT_QUERY_ALL_PEOPLE_MATCH_INFO_SUCCESS   = "event_query_all_people_match_info_success";  // 全名星获取比赛信息
    public const string EVENT_ALL_PEOPLE_SHOW_FIGHT_RESULT          = "event_all_people_show_fight_result";         // 全名星显示比赛结果
    public const string EVENT_ALL_PEOPLE_SHOW_TIP                   = "event_all_people_show_tip";         // 全名星显示提示


    // 血战到底事件定义
    public const string FIGHT_DATA_SYNC_FAST_MATCH_STATUS       = "strFightDataFastMatchStatus";            // 快速匹配-状态通知
    public const string FIGHT_DATA_SYNC_FAST_MATCH_RANK_NOTICE  = "strFightDataFastMatchRankNotice";    // 快速匹配-排名通知
    public const string FIGHT_DATA_SYNC_FAST_MATCH_RESULT       = "strFightDataFastMatchResult";            // 快速匹配-结果通知

    // <summary>
    // GameData数据相关
    // </summary>
    public const string STR_PRE_LOAD_MAIN_TEXTURE_COMPLETE          = "preLoadMainTextureLoaderSuccess";        // 动态加载主界面大图资源成功
    public const string STR_PRE_LOAD_CANNON_COMPLETE                = "preLoadCannonLoaderSuccess";             // 动态加载炮台资源成功
    public const string STR_PRE_LOAD_NEWBIEGUIDEPANEL_COMPLETE      = "preLoadNewbieGuidePanelLoaderSuccess";   // 动态加载新手引导面板资源成功

    // 玩家数据
    public const string STAGE_MAIN_TEXTURE_LOADER_SUCCESS   = "stageMainTextureLoaderSuccess";     // 动态加载主界面大图资源成功
    public const string STAGE_CANNON_LOADER_SUCCESS         = "stageCannonLoaderSuccess";           // 动态加载炮台资源成功
    public const string STAGE_CANNON_BARBETTE_LOADER_SUCCESS= "stageCannonBarbetteLoaderSuccess";   // 动态加载炮台炮托资源成功

    //Fish模型
    public const string STR_FIGHT_ROLE_MODEL_EFFECT_LOADER  = "fightRoleModelEffectLoaderComplete"; // 动态加载角色头像和特效资源成功

    //颜色&材质
    public const string STAGE_MATERIAL_LOADER_SUCCESS = "stageMaterialLoaderSuccess";               // 动态加载材质资源成功

    /// <summary>
    /// No description accompanies this key in this class; its value is the camelCase form of the
    /// name.
    /// </summary>
    public const string MAIN_HUD_CENTER_BUTTON_MOVE = "mainHudCenterButtonMove";

    //背包
    public const string BAG_SELECT_ITEM = "bagSelectItem";
    public const string BAG_QUERY = "bagQuery";
    public const string BAG_BUY_ITEM = "bagBuyItem";
    public const string BAG_OPEN_SEND_PANEL = "bagOpenSendPanel";
    public const string BAG_POP_UI_PANEL = "bagPopUiPanel";
    public const string BAG_DECOMPOSE_ITEM = "bagDecomposeItem";
    public const string BAG_SEND_PRESENT = "bagSendPresent";
    public const string BAG_GET_NICK_NAME = "bagGetNickName";
    /// <summary>
    /// BagEquipGun starts uppercase while the other bag values start lowercase, and EquipGun on the
    /// following lines is a different key that BagEquipGun listeners do not receive.
    /// </summary>
    public const string BAG_EQUIP_GUN = "BagEquipGun";

    public const string EQUIP_GUN = "EquipGun";                                                     // 背包或者商城装备
    /// <summary>
    /// The value is all uppercase with no underscore; case-sensitive matching means ShopGun or
    /// shopgun would reach no listener.
    /// </summary>
    public const string SHOP_GUN = "SHOPGUN";                                                       // 豪华兑换

    // <summary>
    //  签到模块消息定义
    // </summary>
    public const string SIGNIN_BTN = "signinBtn";                           // 点击签到按钮
    public const string SIGNIN_LOAD = "signinLoad";                         // 加载剩余时间
    /// <summary>
    /// The value keeps the continuosLoginReward spelling plus an underscore and must be reproduced
    /// exactly.
    /// </summary>
    public const string CONTINUOSLOGINREWARD_GET = "continuosLoginReward_get";   // 领取连续登陆奖励


    // <summary>
    // 免费抽奖
    // <summary>
    public const string FREE_DRAW_HIDE_DRAW_PANEL   = "freeDrawHideDrawPanel";  // 关闭免费抽奖界面
    public const string FREE_DRAW_FLIP_ALL          = "freeDrawFlipAll";        // 全部翻牌
    /// <summary>
    /// This key and the next share a description but have different values, so they are distinct
    /// events.
    /// </summary>
    public const string FREE_DRAW_START_ITEM_INFO_RES       = "freeDrawStartItemInfoRes";   // 开始抽奖
    public const string FREE_DRAW_START_SELECT = "freeDrawStartSelect";                 // 开始抽奖
    public const string FREE_DRAW_SUCCESS   = "freeDrawSuccess";        // 免费抽奖成功

    // <summary>
    //  武器解锁
    // </summary>
    public const string EVENT_GUN_UNLOCK_SUCCESS = "event_gun_unlock_success";

    /// <summary>
    /// These four values repeat their constant names in uppercase; adding and subtracting each
    /// currency are separate keys.
    /// </summary>
    public const string EVENT_ADD_MONEY = "EVENT_ADD_MONEY";//获得游戏币
    public const string EVENT_SUB_MONEY = "EVENT_SUB_MONEY";//消耗游戏币
    public const string EVENT_ADD_EMONEY = "EVENT_ADD_EMONEY";//获得钻石
    public const string EVENT_SUB_EMONEY = "EVENT_SUB_EMONEY";//消耗钻石

    // <summary>
    // 武器融合
    // </summary>
    public const string EVENT_QUERY_FORGE_GUN_INFO_SUCCESS  = "event_query_forge_gun_info_success";    // 查询武器融合信息
    public const string EVENT_FORGE_GUN_SUCCESS             = "event_forge_gun_success";               // 武器融合成功
    public const string EVENT_FORGE_GUN_FAIL                = "event_forge_gun_fail";                  // 武器融合失败

    // <summary>
    // 每日充值
    // </summary>
    public const string DAILY_PAYMENT_DATA_UPDATE = "dailyPaymentDataUpdate";           // 每日充值界面数据更新
    /// <summary>
    /// This key shares its neighbour's description, yet dispatching it does not notify listeners of
    /// dailyPaymentDataUpdate.
    /// </summary>
    public const string DAILY_PAYMENT_RECEIVE_BACK = "dailyPaymentReceiveBack";            // 每日充值界面数据更新

    // <summary>
    // 兑奖中心--描述
    // </summary>
    public const string EVENT_SHOP_SHOW_DESCRIBE = "eventShopShowDescribe";                 // 显示兑奖中心描述界面
    public const string MSG_EXCHANGE_FISH_TICKET = "msg_exchange_fish_ticket";              // 兑换鱼票
    public const string MSG_EXCHANGE_ITEM = "msg_exchange_item";                            // 兑换物品
    public const string EXCHANGE_ITEM_SUCCESS = "exchange_item_success";                    // 兑换物品成功

    // <summary>
    // 道具转换界面相关
    // </summary>
    public const string EVENT_VIPLUCKDRAW           = "event_vipluckdraw";
    public const string EVENT_EVERYDAY_LUCKDRAW            = "event_everyday_luckdraw";//签到抽奖
    public const string BROADCAST_MESSAGE           = "broadcast_message";              // 广播消息，用来同步玩家VIP消息
    public const string TELCARD_RECORD_RECIVED      = "telcardrecord_recived";

    public const string MAILBOX_MESSAGE_UPDATE      = "mailbox_message_update";         // 邮箱消息更新
    /// <summary>
    /// The literal is mailbox_messag_num_update, matching the spelling in the constant name; it
    /// must be used as written.
    /// </summary>
    public const string MAILBOX_MESSAG_NUM_UPDATE   = "mailbox_messag_num_update";      // 邮箱消息数量更新
    public const string MAILBOX_RECEIVE_SUCCESS     = "mailbox_receive_success";        // 邮箱消息领取成功
    public const string MAILBOX_NEW_MAIL            = "mailbox_new_mail";               // 邮箱有新邮件

    //推广界面
    public  const string EVENT_TASK_REQUEST_FINISHED = "eventTaskRequestFinished";
    public const string EVENT_TASK_NEWER_REWARD_SUCCESS = "eventTaskNewerRewardSuccess";
    public const string EVENT_TASK_EVERY_DAY_REWARD_SUCCESS = "eventTaskEveryDayRewardSuccess";
    public const string EVENT_TASK_EVERY_DAY_REWARD = "eventTaskEveryDayReward";
    //排行
    public  const string EVENT_RANK_QUERY = "eventRankQuery";
    public const string EVENT_RANK_MAXNUM = "eventRankMaxNum";
    /// <summary>
    /// The value mixes camelCase with an underscore, eventRecharge_firstTime, and is matched with
    /// both kept.
    /// </summary>
    public const string EVENT_RECHARGE_FIRSTTIME = "eventRecharge_firstTime";
    //公告界面
    public const string NOTICE_PAGE_CHANGE = "notice_page_change";

    //计费点
    public const string EVENT_RECHARGER_MONTHCARD = "rechargerMonthCard";

    //充值
    public const string EVENT_RECHARGE_SUCEED = "rechargesucceed";
    // <summary>
    // 修改名字
    // </summary>
    public const string EVENT_CHANGE_NAME = "eventChangeName";

    //聊天界面
    public const string EVENT_PLAYER_CHAT = "eventPlayerChat";
    /// <summary>
    /// Chat and chat-face are separate keys, so a chat view needs a registration for each.
    /// </summary>
    public const string EVENT_PLAYER_CHAT_FACE = "eventPlayerChatFace";

    //兑换中心数据更新
    public const string CONVERSION_DATA_UPDATE = "conversionDataUpdate";

    //仓库更新
    public const string STORAGE_UPDATE = "storageUpdate";
    //留言界面
    public const string EVENT_MESSAGEBOARD = "eventMessageBoard";
    /// <summary>
    /// Both update values end in lowercase update, as in eventMessageBoardupdate; matching is
    /// case-sensitive, so that case must be kept.
    /// </summary>
    public const string EVENT_MESSAGEBOARD_UPDATE = "eventMessageBoardupdate";
    public const string EVENT_SYNC_MESSAGEBOARD_UPDATE = "eventSyncMessageBoardupdate";
}
