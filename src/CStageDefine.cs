using UnityEngine;

/// <summary>
/// Constants of the fight stage. Most are tuning values that CFightData.InitStageDefine reloads
/// from the Config table when a fight starts; until then they hold the same fallbacks as the
/// CConfigConfig getters that feed them.
/// </summary>
public class CStageDefine
{
    // Time and frames
    public static float FIGHT_FRAME_INTERVAL = 0.05f;
    public static float CLEAR_MODEL_TIME = 1.5f;
    public static float FIGHT_FISH_STATUS_CLEAR_TIME = 15f;
    public static int FIGHT_FISH_CREATE_FRAME_MIN = 40;

    // Fish
    public static Vector3 FIGHT_FISH_DEPTH_DIFF = new Vector3(0f, 20f, -13f);
    public static float FIGHT_FISH_AWARD_RATE = 0.1f;
    public static int FIGHT_QIPAO_RANDOM = 200;
    public static int ELECTRIC_FISH_TYPE = 27;
    public static int BOMB_FISH_TYPE = 29;
    public static int FISH_SLOW_DOWN_EFFECT_ID = 10061;
    public static Color FIGHT_FLASH_COLOR = new Color(75f / 255f, 75f / 255f, 75f / 255f, 0f);
    public static float FIGHT_FLASH_TIME = 0.1f;
    public static Color FIGHT_FORZEN_COLOR = new Color(0f, 35f / 255f, 180f / 255f, 1f);
    // Body shader of the fish models: main texture plus the scrolling flow-light texture.
    public static Shader FISH_SHADER = Shader.Find("Fish/FlowLight");

    // Bullets
    public static int MAX_BULLET_AMOUNT = 20;
    public static int MAX_BULLET_AMOUNT_WITH_FENSHEN1 = 40;
    public static int MAX_BULLET_AMOUNT_WITH_FENSHEN2 = 60;
    public static int MIN_BULLET_SHOOT_INTERVAL_FRAME = 4;
    public static float MAX_BULLET_TIMEOOUT = 40f;
    public static int MAX_BULLET_TIMEOOUT_LIMIT = 1200;

    // Animator: state names and cross-fade times of the cannon and fish models
    public const int LAYER_ROLE_BODY = 0;
    public const string ROLE_ANIMATOR_STATUS_STAND = "stand";
    public const string ROLE_ANIMATOR_STATUS_SHOOT = "shoot";
    public const string ROLE_ANIMATOR_STATUS_DEAD = "dead";
    public static float CROSS_TIME_WITH_SWIM = 0.1f;
    public static float CROSS_TIME_WITH_DEAD = 0.1f;
    public static float CROSS_TIME_WITH_STAND = 0.1f;
    public static float CROSS_TIME_WITH_SHOT = 0.1f;

    // Default life of an effect without an effect_time entry; a default parameter value, so const.
    public const float LIGHTING_EFFECT_DESTROY_TIME = 2.1f;

    // Big-win banner
    public static int TAI_BANG_LE_GOLD = 30000;
    public static int TAI_BANG_LE_BET = 30;

    // Coin piles
    public static float JIN_BI_SHOW_TIME = 1.5f;
    public static int MAX_JIN_BI_AMOUNT = 10;
    public static int JIN_BI_BET_LIMIT1 = 50;
    public static int JIN_BI_BET_LIMIT2 = 300;

    // Rolling coins per fish gold: AMOUNTn is used above BETn; at or below BET1 none roll.
    public static int FISH_GLOD_GLOD_AMOUNT0 = 0;
    public static int FISH_GLOD_GLOD_AMOUNT1 = 4;
    public static int FISH_GLOD_GLOD_AMOUNT2 = 8;
    public static int FISH_GLOD_GLOD_AMOUNT3 = 12;
    public static int FISH_GLOD_GLOD_AMOUNT4 = 16;
    public static int FISH_GLOD_GLOD_AMOUNT5 = 20;
    public static int FISH_GLOD_GLOD_BET1 = 0;
    public static int FISH_GLOD_GLOD_BET2 = 10;
    public static int FISH_GLOD_GLOD_BET3 = 50;
    public static int FISH_GLOD_GLOD_BET4 = 100;
    public static int FISH_GLOD_GLOD_BET5 = 300;
}
