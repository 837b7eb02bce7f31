using UnityEngine;

/// <summary>
/// Game-wide constants and the small enums shared by the lobby, fight and settings code.
/// </summary>
public class CommonDefine
{
    // Widget tints: full colour for the active choice, half see-through for the inactive one.
    public static readonly Color COLOR_BRIGHTNESS_NOT_TRANSLUCENT = new Color(1f, 1f, 1f, 1f);
    public static readonly Color COLOR_BRIGHTNESS_TRANSLUCENT = new Color(1f, 1f, 1f, 0.5f);

    /// <summary>
    /// Room types as the server and roomInfo.xml number them (mode@type). The fixed values are the
    /// ones the code itself names: type 4 is the newbie room (CXMLRoomConfig), 9 the prize match,
    /// 11 the all-people match, 20 and 24 the first eight-second and forty-shot tiers
    /// (AthleticsCenterPanel). 0 means no room (unLastEnterRoomType > 0 tests for a room).
    /// </summary>
    public enum ROOM_TYPE
    {
        ROOM_NONEROOM = 0,
        ROOM_CHUJI = 1,
        ROOM_ZHONGJI = 2,
        ROOM_ZHANGYU = 3,
        ROOM_XINSHOU = 4,
        ROOM_YINGLONG = 5,
        ROOM_TIANTI = 6,
        ROOM_ZHONGJI_CHOOSE = 7,
        ROOM_MATCH = 9,
        ROOM_ALL_PEOPLE_MATCH = 11,
        ROOM_FAST_BEGIN = 20,
        ROOM_8_FAST_MATCH_ZHONGJI = 21,
        ROOM_8_FAST_MATCH_GAOJI = 22,
        ROOM_8_FAST_MATCH_JINGYING = 23,
        ROOM_40_FAST_MATCH_CHUJI = 24,
        ROOM_40_FAST_MATCH_ZHONGJI = 25,
        ROOM_40_FAST_MATCH_GAOJI = 26,
        ROOM_40_FAST_MATCH_JINGYING = 27,
    }

    /// <summary>
    /// Picture quality. It is saved per player as an int; a player with no saved settings counts
    /// as high, and so does a saved record without the field (0).
    /// </summary>
    public enum DEFINITION_TYPE
    {
        DEFINITION_TYPE_HIGH = 0,
        DEFINITION_TYPE_NORMAL = 1,
    }

    public enum RULE_TYPE
    {
        GRAND_PRIX,
        ALLPEOPLE_GAME,
        FAST_MATCH_8,
        FAST_MATCH_40,
    }

    public enum QUICK_GAME_STATUS
    {
        QUICK_GAME_WAIT,
        QUICK_GAME_GO,
    }

    public enum SIGNIN_TYPE
    {
        BTN_SIGNIN,
        BTN_BUSIGNIN,
    }

    /// <summary>
    /// One bit per day, so a config value can allow several days at once (CSDKInterface ANDs
    /// today's bit with it).
    /// </summary>
    public enum DAY_OF_WEEK
    {
        NONE = 0,
        MONDAY = 1,
        TUESDAY = 2,
        WEDNESDAY = 4,
        THURSDAY = 8,
        FRIDAY = 16,
        SATURDAY = 32,
        SUNDAY = 64,
    }

    public enum ADJUST_TWO_WIDGETS_TYPE
    {
        LEFT,
        RIGHT,
    }
}
