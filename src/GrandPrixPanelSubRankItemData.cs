/// <summary>
/// Holds a score, player name and rank config; the name and config start non-null.
/// </summary>
public class GrandPrixPanelSubRankItemData
{
    public uint unScore;
    public CXMLGrandPrixUnitRankConfig config = new CXMLGrandPrixUnitRankConfig();
    public string strPlayerName = string.Empty;
}
