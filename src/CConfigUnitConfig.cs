/// <summary>
/// Holds one entry made of a type code and five integer data values. It can be filled two ways: the
/// Init that takes a CSV row reads the type and then data one to five from the first six columns,
/// and the six-argument Init sets the same fields directly, in the same shape as stServerConfig.
/// The properties are read-only, so only the two Init overloads write them.
/// </summary>
public class CConfigUnitConfig
{
	private int m_nType;
	public int nType
	{
		get
		{
			return m_nType;
		}
	}
    
	private int m_nData1;
	public int nData1
	{
		get
		{
			return m_nData1;
		}
	}
	
	private int m_nData2;
	public int nData2
	{
		get
		{
			return m_nData2;
		}
	}
	
	private int m_nData3;
    public int nData3
	{
		get
		{
			return m_nData3;
		}
	}
    
	private int m_nData4;
	public int nData4
	{
		get
		{
			return m_nData4;
		}
	}
    
    private int m_nData5;
	public int nData5
	{
		get
		{
			return m_nData5;
		}
	}

	public void Init(CSVFileHelper.stTrunkData td)
	{
		int index = 0;
		
		m_nType						= td.GetValueI (index++);
		m_nData1					= td.GetValueI (index++);
		m_nData2					= td.GetValueI (index++);
		m_nData3					= td.GetValueI (index++);
        m_nData4					= td.GetValueI (index++);
        m_nData5					= td.GetValueI (index++);
	}
    
	public void Init(int nInitType, int nInitData1, int nInitData2, int nInitData3, int nInitData4, int nInitData5)
	{
		m_nType						= nInitType;
		m_nData1					= nInitData1;
		m_nData2					= nInitData2;
		m_nData3					= nInitData3;
        m_nData4					= nInitData4;
        m_nData5					= nInitData5;
	}
}
