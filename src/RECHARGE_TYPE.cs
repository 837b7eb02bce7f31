/// <summary>
/// Which list the recharge screen shows (CGlobalData.n_RechargeType): 0 gold packs, 1 gem packs.
/// </summary>
public class RECHARGE_TYPE
{
    public const int MONEY = 0;
    public const int GEM = 1;
}
