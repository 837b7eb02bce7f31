/// <summary>
/// Item IDs that stand for currencies rather than bag items: 0 is gold, 1 is gems.
/// </summary>
public enum ENUM_ITEM_TYPE
{
    ENUM_ITEM_TYPE_MONEY = 0,
    ENUM_ITEM_TYPE_EMONEY = 1,
}
