/// <summary>
/// Numbers of the ranking screen: rank-list types as the server numbers them (0 level, 1 gold,
/// 2 prize match, 3 today's champion, as CRankData files them), the page bounds of a rank
/// query, and small counts and VIP levels used as case labels.
/// </summary>
public class EIndex
{
    public const int INDES_RANK_TYPE_LEVEL = 0;
    public const int INDES_RANK_TYPE_GOLD = 1;
    public const int INDES_RANK_TYPE_DAJIANGSAI = 2;
    public const int INDES_RANK_TYPE_TOADY_CHAMPION = 3;

    public const int INDEX_RANK_ZERO = 0;
    public const int INDEX_RANK_FIVE = 5;
    public const int INDEX_RANK_TEN = 10;

    public const int INT_Zero = 0;
    public const int INT_One = 1;
    public const int INT_Two = 2;
    public const int INT_Three = 3;
    public const int INT_Four = 4;

    public const int INDEX_ONE = 1;
    public const int INDEX_TWO = 2;
    public const int INDEX_THREE = 3;
    public const int INDEX_FOUR = 4;
    public const int INDEX_FIVE = 5;
    public const int INDEX_SIX = 6;
    public const int INDEX_SEVEN = 7;
    public const int INDEX_EIGHT = 8;
    public const int INDEX_NINE = 9;
    public const int INDEX_TEN = 10;
}
