/// <summary>
/// Holds one cannon barbette visual entry built from a CSV row. Init reads six integer columns in a
/// fixed order: ID, model ID, scale, then the X, Y and Z position. The properties are read-only, so
/// Init is the only way these values are set.
/// </summary>
public class CCannonBarbetteVisualUnitConfig
{
	private int m_nID;
	public int nID
	{
		get
		{
			return m_nID;
		}
	}

	private int m_nModelID;
	public int nModelID
	{
		get
		{
			return m_nModelID;
		}
	}

	private int m_nScale;
	public int nScale
	{
		get
		{
			return m_nScale;
		}
	}

	private int m_nPosX;
	public int nPosX
	{
		get
		{
			return m_nPosX;
		}
	}

	private int m_nPosY;
	public int nPosY
	{
		get
		{
			return m_nPosY;
		}
    }

	private int m_nPosZ;
	public int nPosZ
	{
		get
		{
			return m_nPosZ;
		}
	}

	public void Init(CSVFileHelper.stTrunkData td)
	{
		int index = 0;
		
		// UnitID;ModelUnitID;Scale;PosX;PosY;PosZ;

		m_nID						= td.GetValueI (index++);
		m_nModelID					= td.GetValueI (index++);
		m_nScale					= td.GetValueI (index++);		
		m_nPosX						= td.GetValueI (index++);		
        m_nPosY						= td.GetValueI (index++);		
        m_nPosZ						= td.GetValueI (index++);		
	}
}
