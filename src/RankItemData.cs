/// <summary>
/// One row of a ranking list as CRankData stores it from stRankingListInfoSub.
/// </summary>
public class RankItemData
{
	public int rankingType = 0;
	public int rank = 0;
	public string name = string.Empty;
	public int sex = 0;
	public int playerLevel = 0;
	public int fishingExp = 0;
	public int money = 0;
	public int point = 0;
	public int vipLevel = 0;
	public int infullBgId = 0;
	// The champion list keeps its time text here.
	public string strInfo = string.Empty;
}
