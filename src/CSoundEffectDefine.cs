/// <summary>
/// Holds the bundle path templates for music and effects, and the names of the sound clips the game
/// plays. CSoundManager puts a name into STR_MUSIC_FILE_PATH or STR_EFFECT_FILE_PATH with
/// string.Format before loading it.
/// </summary>
public class CSoundEffectDefine {
    /// <summary>
    /// Example: PlayMusic(STR_SOUND_MUSIC_LOGIN) loads Sound/Music/main_theme_2.assetbundle through
    /// CVersionManager.GetWWWFilePath.
    /// </summary>
    public const string STR_MUSIC_FILE_PATH = "Sound/Music/{0}.assetbundle";
    /// <summary>
    /// Every effect name below is inserted here the same way, for example
    /// Sound/Effect/gunShot.assetbundle, with the letter case kept as written.
    /// </summary>
    public const string STR_EFFECT_FILE_PATH = "Sound/Effect/{0}.assetbundle";

    /// <summary>
    /// CSceneManager.PlaySceneMuisc plays this track for every scene.
    /// </summary>
    public const string STR_SOUND_MUSIC_LOGIN = "main_theme_2";//登录界面音乐名字

    public const string BY_COM_BTN_1 = "by_com_btn_1";//按钮点击声音
    public const string BY_COM_BTN_2 = "by_com_btn_2";//按钮点击声音
    public const string BY_COM_BTN_3 = "by_com_btn_3";//按钮点击声音
    public const string BY_COM_BTN_4 = "by_com_btn_4";//按钮点击声音

    public const string BY_COM_CHOOSE_PROP = "by_com_choose_prop";//礼金变化通知（有两个声音，一个礼金增加，一个减少）
    public const string BY_COM_GIVEPROP = "by_com_giveprop";//赠送道具的声音
    public const string BY_COM_GOLD = "by_com_gold";//点击领取按钮 ，操作成功的声音

    public const string BGM_4 = "bgm_4";//荣耀馆背景音乐
    public const string BGM_5 = "bgm_5";//变异鱼岛背景音乐
    public const string BGM_8 = "bgm_8";//1000基本的炮台等级 跟赏金赛的排位赛公用此背景音乐
    public const string BGM_9 = "bgm_9";//100礼券级别的排位赛的背景音乐

    public const string BY_MANYGOLD = "by_manygold";//当顶头鱼杀死时会发出声音
    public const string BY_REST = "by_rest";//玩家进入休眠的声音

    public const string BY_BTN_1 = "by_btn_1";//自动的和取消自动的声音

    public const string BY_LOBBY_BTN_1 = "by_lobby_btn_1";//租炮和切换大厅按钮声音
    public const string BY_LOBBY_BTN_2 = "by_lobby_btn_2";//返回跟补充的按钮的声音
    public const string BY_RESEARCH = "by_research";//买炮台的声音
    public const string CHANGE_BET = "change_bet";//改变下注按钮的声音

    public const string BOSS_COME = "boss_come";//只有当鱼潮的头鱼出现的时候会发出声音
    public const string BY_FISHAPPEAR_SPE = "by_fishappear_spe";//只有当特种鱼出现的时候会出现声音

    public const string HIT_LIGHTNING = "hit_lightning";//闪电鱼炸弹的震动的时候会出现声音
    public const string GUNCHANGE = "gunchange";//换炮台时会出现声音

    public const string GUNSHOT = "gunShot";//开炮的声音

    public const string BY_LVUP = "by_lvup";//炮台升级的时候会出现声音

    public const string CONGRATULATE = "congratulate";//排位赛升级的时候会出现声音

    public const string LABBY_FORGE = "labby_forge";//鱼雷之类在结算界面鉴定的时候会出现声音
    public const string LABBY_FORGE_DOWN = "labby_forge_down";//鉴定出来后的声音
    public const string LABBY_FORGE_FAIL = "labby_forge_fail";//鉴定失败的声音

    public const string MATCHPOINT = "matchpoint";//刷新玩家的数据就会有声音播出
    public const string MATCHRESULT = "matchresult";//比赛结束的声音

    public const string BY_PROP = "by_prop";//道具掉落出现的声音
    public const string BY_RUBY = "by_ruby";//钻石掉落的声音

    public const string COINLIGHTMOVE = "CoinLightMove";//金币落到玩家身上发出声音

    public const string FISHAPPEAR = "fishappear";//鱼出现的声音

    public const string ICE_READY = "ice_ready";

    public const string BY_N_BOMB_THROW = "by_n_bomb_throw";

    public const string BY_TASKAPPEAR = "by_taskAppear";
    public const string BY_TASKFAIL = "by_taskFail";
    public const string BY_TASKSUCCESS = "by_taskSuccess";

    public const string BY_TIMEOUT = "by_timeout";//倒计时声音 

    /// <summary>
    /// A second-level template: PlayFishDeadEffect(7) gives fishdead_7, which then becomes
    /// Sound/Effect/fishdead_7.assetbundle. IDs of 0 or less play nothing.
    /// </summary>
    public const string FishDeadSound = "fishdead_{0}";
}
