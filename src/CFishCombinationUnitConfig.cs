/// <summary>
/// Describes one sub-fish placed within a fish combination, built from a CSV row by Init. Init
/// reads ten integer columns in order: an entry ID, the fish ID, the sub-fish ID, its X and Y
/// offset, then a pan effect ID, its scale and its X, Y and Z offset. Each field takes the next
/// column, so the table columns must keep this order. The values are exposed through read-only
/// properties and are not range-checked here.
/// </summary>
public class CFishCombinationUnitConfig
{
	private int m_nID;
	public int nID
	{
		get
		{
			return m_nID;
		}
	}

	private int m_nFishID;
	public int nFishID
	{
		get
		{
			return m_nFishID;
		}
	}

	private int m_nSubFishID;
	public int nSubFishID
	{
		get
		{
			return m_nSubFishID;
		}
	}

	private int m_nDiffX;
	public int nDiffX
	{
		get
		{
			return m_nDiffX;
		}
	}
	
	private int m_nDiffY;
	public int nDiffY
	{
		get
		{
			return m_nDiffY;
		}
	}

	private int m_nPanEffect;
	public int nPanEffect
	{
		get
		{
			return m_nPanEffect;
		}
	}
	
	private int m_nPanEffectScale;
	public int nPanEffectScale
	{
		get
		{
			return m_nPanEffectScale;
		}
	}
	
	private int m_nPanEffectDiffX;
	public int nPanEffectDiffX
	{
		get
		{
			return m_nPanEffectDiffX;
		}
	}
    
	private int m_nPanEffectDiffY;
	public int nPanEffectDiffY
	{
		get
		{
			return m_nPanEffectDiffY;
		}
	}
    
	private int m_nPanEffectDiffZ;
	public int nPanEffectDiffZ
	{
		get
		{
			return m_nPanEffectDiffZ;
		}
	}    
	
	public void Init(CSVFileHelper.stTrunkData td)
	{
		int index = 0;

		// FishID;SubFishID;DiffX;DiffY;PanEffect;PanEffectScale;PanEffectDiffX;PanEffectDiffY;PanEffectDiffZ;

		m_nID						= td.GetValueI (index++);
		m_nFishID					= td.GetValueI (index++);
		m_nSubFishID				= td.GetValueI (index++);
		m_nDiffX					= td.GetValueI (index++);		
		m_nDiffY					= td.GetValueI (index++);		
		m_nPanEffect				= td.GetValueI (index++);		
		m_nPanEffectScale			= td.GetValueI (index++);		
		m_nPanEffectDiffX			= td.GetValueI (index++);		
		m_nPanEffectDiffY			= td.GetValueI (index++);		
		m_nPanEffectDiffZ			= td.GetValueI (index++);		
	}
}
