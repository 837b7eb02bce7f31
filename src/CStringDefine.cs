/// <summary>
/// Gives each name in the code a fixed text token, grouped under headings by screen or feature:
/// server and update address keys, login and update progress, payment, bag, matches, sign-in, mail,
/// chat and result codes. The class holds only public const strings. C# treats these as static, so
/// they are read as CStringDefine.NAME and no instance is ever needed. Const values are copied into
/// each compiled user, so an edited value reaches another assembly only after that assembly is
/// rebuilt. A value cannot be worked out from its constant's name, because casing, separators and
/// prefixes change from group to group. Read the literal itself before relying on it.
/// </summary>
public class CStringDefine
{
	// URL
	public const string SERVER_URL_HOST_NORMAL = "serverURLHostNormal";
	public const string UPDATE_URL_HOST_NORMAL = "updateURLHostNormal";
	public const string UPDATE_URL_HOST_PERMANENT = "updateURLHostPermanent";
	public const string SERVER_URL_PATH = "serverURLPath";
    public const string NOTICE_URL_PATH = "noticeURLPath";
    public const string CHANNEL_URL_PATH = "channelURLPath";
    public const string PAK_UPDATE_URL_PATH = "pakUpdateURLPath";
    public const string RES_UPDATE_URL_PATH = "resUpdateURLPath";
    public const string AIBEI_CHECK_URL_PATH = "aibeiCheckURLPath";

    public const string STR_RECONNECT_SERVER_PANEL_TIP = "reconncetServerPanelTip";
	public const string STR_RECONNECT_SERVER_PANEL_AUTO_MAX = "reconncetServerPanelAutoMax";
    public const string SERVER_CLOSE_TIP = "serverCloseTip";
    public const string APP_NAME = "appName";
    public const string LOADING_BG = "loadingBg";

    /// <summary>
    /// Share values are not a mechanical conversion of their names. SHARE_LINK_DESC holds
    /// 'shareLinkDescription', and SHARE_PIC_URL holds 'sharePicURL'. To map a value back to its
    /// constant, search for the literal.
    /// </summary>
    public const string SHARE_LINK = "shareLink";
    public const string SHARE_LINK_NAME = "shareLinkName";
    public const string SHARE_LINK_CAPTION = "shareLinkCaption";
    public const string SHARE_LINK_DESC = "shareLinkDescription";
    public const string SHARE_PIC_URL = "sharePicURL";
    public const string SHARE_MEDIA_SOURCE = "shareMediaSource";
    public const string SHARE_ACTION_NAME = "shareActionName";
    public const string SHARE_ACTION_LINK = "shareActionLink";
    public const string SHARE_REFERENCE = "shareReference";
    public const string INVITE_MSG = "inviteMsg";
    public const string INVITE_TITLE = "inviteTitle";

    /// <summary>
    /// The literal is exactly 'contectCS_URL', mixing camel case with an underscore and capitals.
    /// Default C# string equality is case-sensitive, so the casing must be copied exactly.
    /// </summary>
    public const string CONTECT_CS_URL = "contectCS_URL";
    
    /// <summary>
    /// These two use a 'comm_' prefix with underscores, unlike the camel-case entries around them.
    /// The two values differ only by the letter 'e'.
    /// </summary>
    public const string EMONEY = "comm_emoney";
    public const string MONEY = "comm_money";
	// 人物
	public const string CHARACTER_NUMBER_0 = "characterNumber0";
	/// <summary>
	/// The eleven constants numbered 0 through 10, this one and the one above included, follow one
	/// rule: the value is 'characterNumber' followed by the index in decimal. Index 7 gives
	/// 'characterNumber7' and index 10 gives 'characterNumber10'. No constant exists past 10.
	/// </summary>
	public const string CHARACTER_NUMBER_1 = "characterNumber1";
	public const string CHARACTER_NUMBER_2 = "characterNumber2";
	public const string CHARACTER_NUMBER_3 = "characterNumber3";
	public const string CHARACTER_NUMBER_4 = "characterNumber4";
	public const string CHARACTER_NUMBER_5 = "characterNumber5";
	public const string CHARACTER_NUMBER_6 = "characterNumber6";
	public const string CHARACTER_NUMBER_7 = "characterNumber7";
	public const string CHARACTER_NUMBER_8 = "characterNumber8";
	public const string CHARACTER_NUMBER_9 = "characterNumber9";
	public const string CHARACTER_NUMBER_10 = "characterNumber10";

	// 通用消息
	public const string COMM_LEVEL_EN = "commLevelEn";
    /// <summary>
    /// Within the common group, only COMM_LEVEL_EN and COMM_DAY_EN carry 'comm' in camel form
    /// ('commLevelEn', 'commDayEn'). 'buySuccess' and 'buyFail' have no prefix, and the two number
    /// entries below use 'comm_num_' with underscores.
    /// </summary>
    public const string BUY_SUCCESS = "buySuccess";
    public const string BUY_FAIL = "buyFail";

    public const string STR_COMM_WAN = "comm_num_wan";
	public const string STR_COMM_YI = "comm_num_yi";
	public const string COUNT_DOWN = "count_down";
    public const string COMM_DAY_EN = "commDayEn";
    
	// 消息定义
	public const string STR_GOLDISUFFICIENT = "strgoldInsufficient";
	/// <summary>
	/// The shortage entries do not share one pattern. The gold one above holds
	/// 'strgoldInsufficient' with a lowercase 'g' after 'str', while diamond, item and bet drop
	/// 'str' altogether. STR_GOLDINSUFFICIENT further down holds 'goldInsufficient', which is a
	/// different string from the gold one above.
	/// </summary>
	public const string STR_DIAMINSUFFICIENT = "diamondInsufficient";
	public const string STR_ITEMINSUFFICIENT = "itemInsufficient";
	public const string STR_BETINSUFFICIENT = "betInsufficient";
	public const string STR_DISCONNECT_SERVER = "strDisconnectServer";
    public const string STR_FONT_BOLD = "strFontBold";

    public const string DAY_OTHER = "day_other";
    public const string HOUR = "hour";
    public const string MINITUNES = "minitunes";
    public const string SECONDS = "seconds";
    public const string NOT_LIMIT = "notLimit";
    //Login Panel
    public const string STR_LOGIN_LOAD_SERVER_LIST_FAIL = "loginLoadServerListFail";
	/// <summary>
	/// Login failure values are 'loginFailBy' plus a reason in camel case, with no 'str' prefix.
	/// From STR_LOGIN_DECOMPRESS_FILE_FAIL onward, the values start with 'strLogin'.
	/// STR_LOGIN_DOWNLOAD_URL_FAIL fits neither form: its value begins with 'load', giving
	/// 'loadDownloadURLFail'.
	/// </summary>
	public const string STR_LOGIN_FAIL_BY_USER_ERROR = "loginFailByUserError";
	public const string STR_LOGIN_FAIL_BY_USER_PROHIBIT = "loginFailByUserProhibit";
	public const string STR_LOGIN_FAIL_BY_LOW_VERSION = "loginFailByLowVersion";
	public const string STR_LOGIN_FAIL_BY_WALLOW = "loginFailByWallow";
	public const string STR_LOGIN_FAIL_BY_COMMON = "loginFailByCommon";
    public const string STR_LOGIN_FAIL_BY_CHEAT = "loginFailByCheat";
    public const string STR_LOGIN_SERVER_ERROR = "loginServerError";
	public const string STR_LOGIN_SERVER_RELOGIN_TIMEOUT = "loginServerReLoginTimeOut";
	public const string STR_LOGIN_DOWNLOAD_URL_FAIL = "loadDownloadURLFail";
	public const string STR_LOGIN_DECOMPRESS_FILE_FAIL = "strLoginDecompressFileFail";
	public const string STR_LOGIN_NEW_VERSION_FAIL = "strLoginNewVersionFail";
	public const string STR_LOGIN_NEW_VERSION = "strLoginNewVersion";
	public const string STR_LOGIN_NEW_VERSION_SIZE = "strLoginNewVersionSize";
	public const string STR_LOGIN_NEW_VERSION_DOWN_PRECENT = "strLoginNewVersionDownPrecent";
	public const string STR_LOGIN_NEW_VERSION_DOWN_DONE = "strLoginNewVersionDownDone";
	public const string STR_LOGIN_NEW_VERSION_DOWN = "strLoginNewVersionDown";
	public const string STR_LOGIN_NEW_VERSION_UNCOMPRESS = "strLoginNewVersionUnCompress";
	public const string STR_LOGIN_NEW_VERSION_UNCOMPRESS_ERROR = "strLoginNewVersionUnCompressError";
	public const string STR_LOGIN_NEW_VERSION_SUCCESS = "strLoginNewVersionSuccess";
	public const string STR_LOGIN_NEW_BIG_VERSION_DOWNLOAD = "strLoginNewBigVersionDownload";
	public const string STR_LOGIN_LINCENSE_TITLE = "strLoginLincenseTitle";
	public const string STR_LOGIN_LINCENSE_TIP = "strLoginLincenseTip";

	//Pay platform sdk
	public const string STR_PLATFORM_ANDROID_LOGIN_FAIL = "strPlatformAndroidLoginFail";
	/// <summary>
	/// Every entry in this group starts with 'strPlatform'. The first three continue with
	/// 'AndroidLogin' and the rest with 'SDKPay'. STR_PLATFORM_SDK_PAY_ING is not built from its
	/// name: its literal is 'strPlatformSDKPaying'.
	/// </summary>
	public const string STR_PLATFORM_ANDROID_LOGIN_CANCEL = "strPlatformAndroidLoginCancel";
	public const string STR_PLATFORM_ANDROID_LOGIN_LOGINING = "strPlatformAndroidLoginLogining";
	public const string STR_PLATFORM_SDK_PAY_NOT_OPEN = "strPlatformSDKPayNotOpen";
	public const string STR_PLATFORM_SDK_PAY_SUCCESS = "strPlatformSDKPaySuccess";
	public const string STR_PLATFORM_SDK_PAY_FAIL = "strPlatformSDKPayFail";
	public const string STR_PLATFORM_SDK_PAY_CANCEL = "strPlatformSDKPayCancel";
	public const string STR_PLATFORM_SDK_PAY_FAIL_CHECK = "strPlatformSDKPayFailCheck";
	public const string STR_PLATFORM_SDK_PAY_ING = "strPlatformSDKPaying";
	public const string STR_PLATFORM_SDK_PAY_NAME = "strPlatformSDKPayName";
	public const string STR_PLATFORM_SDK_PAY_QUANTIFIER = "strPlatformSDKPayQuantifier";
    public const string STR_PLATFORM_SDK_PAY_QUANTIFIER_EX = "strPlatformSDKPayQuantifierEx";
    public const string STR_PLATFORM_SDK_PAY_AIBEI_TIP = "strPlatformSDKPayAiBeiTip";
    public const string STR_PUBLICATION = "strPublication";

    public const string STR_LOGIN_SERVER_GROUP_TITLE = "strLoginServerGroupTitle";
    public const string STR_LOGIN_SERVER_GROUP_TEST_TITLE = "strLoginServerGroupTestTitle";


	/// <summary>
	/// This is the only constant here whose name is not in capitals, and its value repeats that
	/// name exactly. CUSTOMER_SERVICE two lines below holds the separate snake-case string
	/// 'customer_service'.
	/// </summary>
	public const string CustomerServiceURL = "CustomerServiceURL";
	public const string VERSION_CHECK_URL = "VersionCheckURL";
	public const string CUSTOMER_SERVICE = "customer_service";

    public const string STR_FACEBOOK_LOGOUT = "strFacebook_logout";

    //Exit Game Panel
    public const string STR_EXIT_GAME_FIGHT_TIP1 = "strExitGameFightTip1";
	/// <summary>
	/// The exit tips come in three sets: fight and main each run from 1 to 4, while common has only
	/// 1. Each value is 'strExitGame', then the set name in Pascal case, then 'Tip' and the number.
	/// For example, the third main tip is 'strExitGameMainTip3'.
	/// </summary>
	public const string STR_EXIT_GAME_FIGHT_TIP2 = "strExitGameFightTip2";
	public const string STR_EXIT_GAME_FIGHT_TIP3 = "strExitGameFightTip3";
	public const string STR_EXIT_GAME_FIGHT_TIP4 = "strExitGameFightTip4";
	public const string STR_EXIT_GAME_MAIN_TIP1 = "strExitGameMainTip1";
	public const string STR_EXIT_GAME_MAIN_TIP2 = "strExitGameMainTip2";
	public const string STR_EXIT_GAME_MAIN_TIP3 = "strExitGameMainTip3";
	public const string STR_EXIT_GAME_MAIN_TIP4 = "strExitGameMainTip4";
	public const string STR_EXIT_GAME_COMMON_TIP1 = "strExitGameCommonTip1";

	//packPanel
	public const string STR_BAG_CODE_CONTENT_1 = "strBagCodeContent1";
	/// <summary>
	/// The numbered code-content entries drop the underscore before the digit in their values,
	/// giving 'strBagCodeContent1' and 'strBagCodeContent2'. The other bag values follow 'strBag'
	/// plus a Pascal-case remainder.
	/// </summary>
	public const string STR_BAG_CODE_CONTENT_2 = "strBagCodeContent2";
	public const string STR_BAG_CODE_ERROR = "strBagCodeError";
	public const string STR_BAG_SEND_TO_SOMEONE = "strBagSendToSomeone";
	public const string STR_BAG_SEND_ID_OR_NUM_NULL = "strBagSendIDOrNumNull";
	public const string STR_BAG_SEND_ID_IS_ERROR = "strBagSendIDIsError";
	public const string STR_BAG_SEND_ITEM_NUM_LIMIT = "strBagSendItemNumLimit";
	public const string STR_BAG_FENJIE_SOMETHING = "strBagFenJieSomeThing";
	public const string STR_BAG_ITEM_VALUE = "strBagItemValue";
	public const string STR_BAG_ITEM_LEFT_TIME = "strBagItemLeftTime";
	public const string STR_BAG_DECOMPOSE_ITEM_SUCCESS = "strBagDecomposeItemSuccess";
	public const string STR_BAG_DECOMPOSE_ITEM_FAIL = "strBagDecomposeItemFail";
	public const string STR_BAG_SEND_PRESENT_SUCCESS = "strBagSendPresentSuccess";
	public const string STR_BAG_SEND_PRESENT_FAIL = "strBagSendPresentFail";
	public const string STR_BAG_EQUIP_GUN_SUCCESS = "strBagEquipGunSuccess";
	public const string STR_BAG_UNEQUIP_GUN_SUCCESS = "strBagUnEquipGunSuccess";
	public const string STR_BAG_EQUIP_GUN_FAIL = "strBagEquipGunFail";
	public const string STR_BAG_SEND_NEED_CONDITION = "strBagSendNeedCondition";
	public const string STR_BAG_SEND_GET_NICK_NAME_FAIL = "strBagSendGetNickNameFail";

	public const string STR_BAG_VIP_ZERO = "strBagVipZero";
    public const string STR_BAG_MONTH_CARD_TIME_ZERO = "strBagMonthCardTimeZero";

    public const string STR_FORGE_GUN_PANEL_COST = "strForgeGunPanelCost";

	/// <summary>
	/// From here, the forge-gun values switch to underscored words with mixed capitals
	/// ('str_Forge_Gun_Panel_...'). STR_FORGE_GUN_PANEL_COST above is camel case, and
	/// STR_FORGE_GUN_UNLOCK_HIGHER_BET below is all lowercase. Copy the exact casing of each one.
	/// </summary>
	public const string STR_FORGE_GUN_PANEL_ABILITY = "str_Forge_Gun_Panel_Ability";
	public const string STR_FORGE_GUN_PANEL_MIN_BET_ERROR = "str_Forge_Gun_Panel_Min_Bet_Error";
	public const string STR_FORGE_GUN_PANEL_MAX_BET_ERROR = "str_Forge_Gun_Panel_Max_Bet_Error";
	public const string STR_FORGE_GUN_PANEL_NEED_ESSENCE_ERROR = "str_Forge_Gun_Panel_Need_Essence_Error";
	public const string STR_FORGE_GUN_PANEL_TIP_0 = "str_Forge_Gun_Panel_Tip_0";
	public const string STR_FORGE_GUN_PANEL_TIP_1 = "str_Forge_Gun_Panel_Tip_1";
	public const string STR_FORGE_GUN_UNLOCK_HIGHER_BET = "str_forge_gun_unlock_higher_bet";
    /// <summary>
    /// Each daily-payment value is simply its constant name in lowercase. For example,
    /// DAILY_PAYMENT_GOLD_TOO_MUCH gives 'daily_payment_gold_too_much', and the same holds for all
    /// seven.
    /// </summary>
    public const string DAILY_PAYMENT_GOLD_TOO_MUCH = "daily_payment_gold_too_much";
    public const string DAILY_PAYMENT_TOO_EARLY = "daily_payment_too_early";
    public const string DAILY_PAYMENT_AWARD_GOLD = "daily_payment_award_gold";
    public const string DAILY_PAYMENT_NOT_TIMES = "daily_payment_not_times";
    public const string DAILY_PAYMENT_INSUFFICIENT_LEVEL = "daily_payment_insufficient_level";
    public const string DAILY_PAYMENT_AWARD = "daily_payment_award";
    public const string DAILY_PAYMENT_EXIT = "daily_payment_exit";

	//Grandprix
	public const string STR_GRAND_PRIX_RANK_ITEM_TITLE = "str_grand_prix_rank_item_title";
	/// <summary>
	/// Grand prix values are lowercase snake case beginning 'str_grand_prix_'. The two rank-item
	/// title entries differ only by the trailing '_1'.
	/// </summary>
	public const string STR_GRAND_PRIX_RANK_ITEM_TITLE_1 = "str_grand_prix_rank_item_title_1";
	public const string STR_GRAND_PRIX_FIRST_SCORE_AWARD = "str_grand_prix_first_score_award";
	public const string STR_GRAND_PRIX_NO_DATA = "str_grand_prix_no_data";
	public const string STR_GRAND_PRIX_RANK_SCORE = "str_grand_prix_rank_score";
	public const string STR_GRAND_PRIX_TITLE = "str_grand_prix_title";

    //AllPeopleGame
	public const string STR_ALL_PEOPLE_FIRST_SCORE_AWARD = "str_all_people_first_score_award";
	public const string STR_ALL_PEOPLE_RESULT_TIP = "str_all_people_result_tip";
    /// <summary>
    /// Despite its general name, this value carries the 'str_all_people_' prefix.
    /// STR_FIGHT_SIGN_UP_TIME_ERROR further down is a separate string, 'strFightSignUpTimeError'.
    /// </summary>
    public const string STR_SIGN_UP_TIME_ERROR = "str_all_people_sign_up_time_error";

	public const string STR_FIGHT_DATA_KICK_MATCH_END = "strFightDataKickMatchEnd";
	public const string STR_FIGHT_DATA_KICK_COMMON = "strFightDataKickCommon";
	public const string STR_FIGHT_DATA_ALL_PEOPLE_TIME = "strFightDataAllPeopleTime";
	/// <summary>
	/// The score-reward tips leave 'FightData' out of their values. TIP1 holds
	/// 'strScoreRewardTip1', whereas the three kick and time entries above begin 'strFightData'.
	/// </summary>
	public const string STR_FIGHT_DATA_SCORE_REWARD_TIP1 = "strScoreRewardTip1";
	public const string STR_FIGHT_DATA_SCORE_REWARD_TIP2 = "strScoreRewardTip2";
	public const string STR_FIGHT_DATA_SCORE_REWARD_TIP3 = "strScoreRewardTip3";

    // 炮台倍数大于人物倍数
	public const string STR_FIGHT_DATA_BET_VALUE_NOT_INSUFFICIENT = "strFightDataBetValueNotInsufficient";
	public const string STR_FIGHT_DATA_BET_VALUE_NOT_ALLOW = "strFightDataBetValueNotAllow";
    // 连续射击任务
	public const string STR_FIGHT_TASK_PROGRESS = "strFightTaskProgress";
	public const string STR_FIGHT_TASK_PROGRESS_1 = "strFightTaskProgress1";

	//FightPanel
	public const string STR_FIGHT_AUTO_OPEN_FIRE = "strAutoOpenFire";
	/// <summary>
	/// The entry above holds 'strAutoOpenFire', without 'Fight'. These three, by contrast, keep
	/// 'strFight' at the start of their values.
	/// </summary>
	public const string STR_FIGHT_NO_TARGET_IN_SCENE = "strFightNoTargetInScene";
	public const string STR_FIGHT_BET_LOCK = "strFightBetLock";
    public const string STR_FIGHT_NO_ITEM = "strFightNoItem";

	//sign up
	public const string STR_FIGHT_SIGN_UP_SUCCESS = "strFightSignUpSuccess";
	/// <summary>
	/// Each sign-up value is 'strFightSignUp' plus the rest of the name in Pascal case. So
	/// STR_FIGHT_SIGN_UP_RED_GEM_ERROR gives 'strFightSignUpRedGemError' and
	/// STR_FIGHT_SIGN_UP_MAX_GUN_BET_ERROR gives 'strFightSignUpMaxGunBetError'.
	/// </summary>
	public const string STR_FIGHT_SIGN_UP_POS_ERROR = "strFightSignUpPosError";
	public const string STR_FIGHT_SIGN_UP_NUM_ERROR = "strFightSignUpNumError";
	public const string STR_FIGHT_SIGN_UP_MAX_GUN_BET_ERROR = "strFightSignUpMaxGunBetError";
	public const string STR_FIGHT_SIGN_UP_TIME_ERROR = "strFightSignUpTimeError";
	public const string STR_FIGHT_SIGN_UP_RED_GEM_ERROR = "strFightSignUpRedGemError";

    //MonthCard
	public const string STR_MONTHCARD_TIME_DAYS = "strMonthCardTiemDays";
	public const string STR_MONTHCARD_REWARD_NAME = "strMonthCardRewardName";
    /// <summary>
    /// This constant's name starts with STT_, but its value still starts with 'strMonthCard', so a
    /// search of names for STR_MONTHCARD will not find it. STR_MONTHCARD_INFO's value,
    /// 'strMonthInfo', leaves out 'Card'.
    /// </summary>
    public const string STT_MONTHCARD_REWARD_GOLD = "strMonthCardRewardGold";
	public const string STR_MONTHCARD_INFO = "strMonthInfo";

    //VIPLuckDraw
	public const string STR_VIPLUCKDARW_VIPLEVEL = "strVIPLuckDarwVipLevel";
	/// <summary>
	/// STR_VIPLUCKDARW_TIME does not follow this group's pattern. Its value, 'vipLuckDrawTime', has
	/// no 'str' prefix and is spelled differently from the 'strVIPLuckDarw' used by the other two.
	/// </summary>
	public const string STR_VIPLUCKDARW_NUM = "strVIPLuckDarwNum";
    public const string STR_VIPLUCKDARW_TIME = "vipLuckDrawTime";
    //技能
    public const string STR_CAST_SKILL_VIP_ERROR = "str_cast_skill_vip_error";

	//Daoju Change
	public const string EXCHANGE_ITEM_INSUFFICIENT = "exchange_item_insufficient";
	/// <summary>
	/// Here, as in the mailbox, activation, broadcast, message-board and level-up entries, each
	/// value is the constant name in lowercase. For example, EXCHANGE_BAG_FULL gives
	/// 'exchange_bag_full' and MAILBOX_AWARD_1 gives 'mailbox_award_1'.
	/// </summary>
	public const string EXCHANGE_BAG_FULL = "exchange_bag_full";
	public const string EXCHANGE_ITEM_DESC = "exchange_item_desc";
	public const string EXCHANGE_SUCCESS = "exchange_success";

	//Common Hud Message
	public const string STR_HUD_BATTERY_NOT_SATISFIED = "strHudBatteryNotSatisfied";
	public const string STR_HUD_MONEY_NOT_SATISFIED = "strHudMoneyNotSatisfied";

	//Task Message
	public const string STR_TASK_CONTENT = "strTaskContent";
	public const string STR_TASK_REWARD_FAIL = "strTaskRewardFail";
    public const string STR_TASK_NOVICE_ALL_FINISH = "strTaskNoviceAllFinish";

	//Notification Scolling
	public const string BROADCAST_TITLE = "broadcast_title";
	public const string BROADCAST_PREFIX = "broadcast_prefix";

	//Special Fish
	public const string STR_FISH_NO_SPECIAL_DATA = "strFishNoSpecialData";
	public const string STR_FISH_MULTIPLE = "strFishMultiple";
	public const string STR_FISH_CONTENT = "strFishContent";

	//NewBieGuideProcess Tip
	public const string STR_NEWBIEGUIDE_FUN5_TIP = "strNewbieGuideFun5Tip";

	public const string MAILBOX_AWARD = "mailbox_award";
	public const string MAILBOX_RANK = "mailbox_rank";
	public const string MAILBOX_EQUIP = "mailbox_equip";
	public const string MAILBOX_AWARD_1 = "mailbox_award_1";

    /// <summary>
    /// Each rank value puts the rank kind first, as in 'goldRank'. STR_MYLEVEL holds 'myLevel'.
    /// None of these four carries a 'str' prefix.
    /// </summary>
    public const string STR_LEVEL_RANK = "levelRank";
    public const string STR_GOLD_RANK = "goldRank";
    public const string STR_CHAMPION_RANK = "championRank";
	public const string STR_MYLEVEL = "myLevel";
    
	//Fight Player
	public const string STR_MY_LEVEL_TIP = "str_my_level_tip";
	public const string STR_MY_EXP_TIP = "str_my_exp_tip";
	/// <summary>
	/// This value capitalises one word, 'str_my_Gold', unlike the two all-lowercase values above
	/// it.
	/// </summary>
	public const string STR_MY_GOLD = "str_my_Gold";

	//Language
	public const string STR_LUAGUAGECHINAESE = "luaguageChinese";
	/// <summary>
	/// Each language value is the literal prefix 'luaguage' as written, followed by the language
	/// name in Pascal case. So the Korean entry is 'luaguageKorean'.
	/// </summary>
	public const string STR_LUAGUAGEENGLISH = "luaguageEnglish";
	public const string STR_LUAGUAGEJAPANESE = "luaguageJapanese";
	public const string STR_LUAGUAGEKOREAN = "luaguageKorean";

	//Activation
	public const string ACTIVATION_CODE_EMPTY = "activation_code_empty";
	public const string ACTIVATION_CODE_NOT_EXIST = "activation_code_not_exist";
	public const string ACTIVATION_CODE_ALREADY_USE = "activation_code_already_use";
	public const string ACTIVATION_CODE_EXPIRED = "activation_code_expired";
	public const string ACTIVATION_CODE_NONE = "activation_code_none";

	/// <summary>
	/// This block has no heading. Every value in it is lower camel case except this first one,
	/// whose literal 'need_Battary_Multiple' uses underscores and capitals.
	/// </summary>
	public const string STR_NEED_BATTARY_MULTIPLE = "need_Battary_Multiple";
	public const string STR_CANNONTOOSMALL = "cannonTooSmall";
	public const string STR_CANNONTOOBIG = "cannonTooBig";
	public const string STR_GOLDINSUFFICIENT = "goldInsufficient";
	public const string STR_GOLDBEYOND = "goldBeyond";
	public const string STR_OUTOPENTIME = "outOpenTime";
	public const string STR_REDGEMINSUFFICIENT = "redGemInsufficient";
	public const string STR_BULLETNUMBERBEYOND = "bulletNumberBeyond";
	public const string STR_TIMEBEYOND = "timeBeyond";
	public const string STR_FISHTOOMANY = "fishTooMany";
	public const string STR_STARTEDATONCE = "startedAtOnce";
	public const string STR_WAITINGTIMEING = "waitingTimeing";
	public const string STR_APPLYNUM = "applyNum";
	/// <summary>
	/// The ranking-reward entries run from 1 to 4, each being 'rankingReward' followed by the
	/// digit. There is no entry 5.
	/// </summary>
	public const string STR_RANKINGREWARD1 = "rankingReward1";
	public const string STR_RANKINGREWARD2 = "rankingReward2";
	public const string STR_RANKINGREWARD3 = "rankingReward3";
	public const string STR_RANKINGREWARD4 = "rankingReward4";
	public const string STR_BUYGOODSTIP = "buyGoodsTip";
	public const string STR_PRESONNUM = "personNum";
	public const string STR_MULTIPLENUM = "multipleNum";

	//Sign In 
	public const string STR_SIGNINCOMPLETE = "signinComplete";
	/// <summary>
	/// Sign-in values mix styles. The first two are camel case ('signinComplete',
	/// 'timeInsufficient'), and the rest begin 'str_' with underscores. The last two differ only by
	/// 'isno' versus 'No'.
	/// </summary>
	public const string STR_TIME_INSUFFICIENT = "timeInsufficient";
	public const string STR_TIME_BUQIAN = "str_time_buqian";
	public const string STR_ADDUP_SIGNIN_NUM = "str_addUp_signin_num";
	public const string STR_SIGNIN_TIP = "str_signin_tip";
	public const string STR_NO_CAT_SIGNIN = "str_NoCat_Signin";
	public const string STR_ISNO_CAT_SIGNIN = "str_isnoCat_Signin";

	//Custorms Panel
	public const string GRAND_PRIX_JOIN_RULE = "grand_Prix_join_rule";
	/// <summary>
	/// The sixteen rule entries cover four events, each with the same four kinds in the same order:
	/// join, game, rank and reward. Each value is the event, then the kind, then '_rule', with the
	/// event written as 'grand_Prix', 'allpeople_game', 'fast_match_8' or 'fast_match_40'. So the
	/// fast-match-40 rank rule is 'fast_match_40_rank_rule'.
	/// </summary>
	public const string GRAND_PRIX_GAME_RULE = "grand_Prix_game_rule";
	public const string GRAND_PRTX_RANK_RULE = "grand_Prix_rank_rule";
	public const string GRAND_PRTX_REWARD_RULE = "grand_Prix_reward_rule";
	public const string ALLPEOPLE_GAME_JOIN_RULE = "allpeople_game_join_rule";
	public const string ALLPEOPLE_GAME_GAME_RULE = "allpeople_game_game_rule";
	public const string ALLPEOPLE_GAME_RANK_RULE = "allpeople_game_rank_rule";
	public const string ALLPEOPLE_GAME_REWARD_RULE = "allpeople_game_reward_rule";
	public const string FAST_MATCH_8_JOIN_RULE = "fast_match_8_join_rule";
	public const string FAST_MATCH_8_GAME_RULE = "fast_match_8_game_rule";
	public const string FAST_MATCH_8_RANK_RULE = "fast_match_8_rank_rule";
	public const string FAST_MATCH_8_REWARD_RULE = "fast_match_8_reward_rule";
	public const string FAST_MATCH_40_JOIN_RULE = "fast_match_40_join_rule";
	public const string FAST_MATCH_40_GAME_RULE = "fast_match_40_game_rule";
	public const string FAST_MATCH_40_RANK_RULE = "fast_match_40_rank_rule";
	public const string FAST_MATCH_40_REWARD_RULE = "fast_match_40_reward_rule";

	//Recharge
	public const string STR_RECHARGE_SUCESS = "rechargeSuccess";
	public const string STR_FIRST_TIME_RECHARE_VIPNAME = "firstTimeRechargeVIPName";

	//Change Nickname
	
	public const string STR_SET_NAME_MAX_WORD = "strSetNameMaxWord";
	/// <summary>
	/// Each value is 'strSetName' plus the rest of the constant name in Pascal case.
	/// STR_SET_NAME_NAME_IS_NULL therefore gives 'strSetNameNameIsNull', with 'Name' twice.
	/// </summary>
	public const string STR_SET_NAME_SUCCESS = "strSetNameSuccess";
	public const string STR_SET_NAME_FAIL = "strSetNameFail";
	public const string STR_SET_NAME_NAME_IS_NULL = "strSetNameNameIsNull";
	public const string STR_SET_NAME_EXISTED = "strSetNameExisted";
	public const string STR_SET_NAME_ILLEGAL = "strSetNameIllegal";
    public const string STR_SET_NAME_UNKNOWN_MISTAKE = "strSetNameUnknownMistake";

	//Leaderboand Panel
	public const string STR_OPERATION_AILURE = "operation_ailure";

	//Mail Panel
	public const string STR_RECEIVE_AILURE = "receive_ailure";

	//Shopping Panel
	public const string STR_EXCHANGE_AILURE = "exchange_ailure";
	/// <summary>
	/// The failure values in the leaderboard, mail and shopping groups all share the literal suffix
	/// '_ailure' as written, for example 'signin_ailure' and 'buy_ailure'.
	/// </summary>
	public const string STR_SIGNIN_AILURE = "signin_ailure";
	public const string STR_BUY_AILURE = "buy_ailure";

	//Enter Room Return
	public const string STR_ENTERROOMRESULT_UNKNOW = "enterRoomResult_unknow";
	/// <summary>
	/// Enter-room values are 'enterRoomResult_' plus a reason in camel case, for example
	/// 'enterRoomResult_gunBetLimit'. NOTOPEN and NOTOPENEX are distinct strings,
	/// 'enterRoomResult_notOpen' and 'enterRoomResult_notOpenEx'.
	/// </summary>
	public const string STR_ENTERROOMRESULT_INVALIDROOM = "enterRoomResult_invalidRoom";
	public const string STR_ENTERROOMRESULT_ROOMISFULL = "enterRoomResult_roomIsFull";
	public const string STR_ENTERROOMRESULT_TABLEISFULL = "enterRoomResult_tableIsFull";
	public const string STR_ENTERROOMRESULT_NOTOPEN = "enterRoomResult_notOpen";
	public const string STR_ENTERROOMRESULT_GUNBETLIMIT = "enterRoomResult_gunBetLimit";
	public const string STR_ENTERROOMRESULT_MONEYLIMIT = "enterRoomResult_moneyLimit";
	public const string STR_ENTERROOMRESULT_NOTOPENEX = "enterRoomResult_notOpenEx";

	//Use Prop Return
	public const string STR_USEPROPRESULT_UNKNOW = "usePropResult_unknow";
	/// <summary>
	/// Use-prop values start with 'usePropResult_' and continue in snake case, so this one is
	/// 'usePropResult_item_insufficient'. STR_USEPROPRESULT_CNANOT_USE holds
	/// 'usePropResult_cannot_use', which is spelled differently from its name.
	/// </summary>
	public const string STR_USEPROPRESULT_ITEM_INSUFFICIENT = "usePropResult_item_insufficient";
	public const string STR_USEPROPRESULT_CNANOT_USE = "usePropResult_cannot_use";
	public const string STR_USEPROPRESULT_FISH_FULL = "usePropResult_fish_full";
	public const string STR_USEPROPRESULT_COOLDOWN = "usePropResult_cooldown";

    //Free Draw
	public const string STR_FREE_DRAW_CLICK_DRAW = "strFreeDrawClickDraw";

	
	//Font Style
	public const string STR_FONT_BAG = "str_font_bag";

	//加注相关提示
	public const string STR_FIGHT_CAN_NOT_CHANGE_BET = "str_fight_can_not_change_bet";
	/// <summary>
	/// This value is the previous line's value with '_dajiang' appended.
	/// </summary>
	public const string STR_FIGHT_CAN_NOT_CHANGE_BET_DAJIANG = "str_fight_can_not_change_bet_dajiang";

    public const string STR_CONTINUOS_LOGIN_TIP = "str_continuos_login_tip";

	//功能未开启提示
	public const string STR_FUNCTION_NO_OPEN = "str_Function_No_Open";

	public const string STR_COMMON_BUY_CONTENT_RENEWAL = "strCommonBuyContentRenewal";
	public const string STR_COMMON_BUY_RENEWAL_SUCCESS = "strCommonBuyRenewalSuccess";

	public const string STR_CHARGE_REQUEST_SENT = "strChargeRequestSent";
	public const string STR_CHARGE_FAILED = "strChargeFailed";
	/// <summary>
	/// Like the URL group at the top, these two charge entries hold name tokens ('cardChargeURL',
	/// 'VISAChargeURL') rather than addresses.
	/// </summary>
	public const string CARD_CHARGE_URL = "cardChargeURL";
	public const string VISA_CHARGE_URL = "VISAChargeURL";

	//Talk Status
	public const string STR_CHAT_MAX_WORD = "strChatMaxWord";
	public const string STR_CHAT_COUNT_TIME = "strChatCountTime";
	public const string STR_CHAT_CONTENT = "strChatContent";

	public const string CONVERSION_SUCCESSED = "conversion_successed";	
	public const string CONVERSION_FAILED_ONE ="conversion_failed_one";
	public const string CONVERSION_FAILED_TWO = "conversion_failed_two";
	public const string CONVERSION_FAILED_THREE = "conversion_failed_three";
	public const string CONVERSION_FAILED_FOUR = "conversion_failed_four";
	public const string CONVERSION_FAILED_FIVE = "conversion_failed_five";
	/// <summary>
	/// Failure codes one to five are spelled out as words, running from 'conversion_failed_one' to
	/// 'conversion_failed_five'. This fallback's literal begins 'covnersion' as written, so it does
	/// not share the 'conversion_failed_' prefix with them.
	/// </summary>
	public const string CONVERSION_FAILED_DEFAULT = "covnersion_failed_default";

	public const string LEVELUP_TIP = "levelup_tip";
	
	public const string RECHARGE_SUBCARD_INFO_ONE = "recharge_subcard_info_one";
	public const string RECHARGE_SUBCARD_INFO_TWO = "recharge_subcard_info_two";
	
	public const string MSGBOARD_UNKNOWERROR = "msgboard_unknowerror";
	public const string MSGBOARD_DIAMOND_INSUFFICIENT = "msgboard_diamond_insufficient";
	public const string MSGBOARD_PROP_INSUFFICIENT = "msgboard_prop_insufficient";
	public const string MSGBOARD_CONTENT_LENGTH_BYD = "msgboard_content_length_byd";

    public const string DROPINFO_CHIP_NAME = "dropinfo_chip_name";

    /// <summary>
    /// This value begins with a capital letter, 'ContinuosLoginRewardNum', whereas
    /// STR_CONTINUOS_LOGIN_TIP holds the snake-case 'str_continuos_login_tip'.
    /// </summary>
    public const string CONTINUOS_LOGIN_REWARD_NUM = "ContinuosLoginRewardNum";
}
