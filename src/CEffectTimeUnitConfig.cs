/// <summary>
/// Pairs an ID with a time value, read as the first two integer columns of a CSV row.
/// </summary>
public class CEffectTimeUnitConfig
{
	private int m_nID;
	public int nID
	{
		get
		{
			return m_nID;
		}
	}

	private int m_nTime;
	public int nTime
	{
		get
		{
			return m_nTime;
		}
	}
	
	public void Init(CSVFileHelper.stTrunkData td)
	{
		int index = 0;

		m_nID						= td.GetValueI (index++);
		m_nTime						= td.GetValueI (index++);
	}
}
