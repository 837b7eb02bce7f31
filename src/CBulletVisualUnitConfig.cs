/// <summary>
/// Holds one bullet visual entry built from a CSV row, taking the ID, texture ID, speed and scale
/// from the row's first four integer columns in that order.
/// </summary>
public class CBulletVisualUnitConfig
{
	private int m_nID;
	public int nID
	{
		get
		{
			return m_nID;
		}
	}

	private int m_nTextureID;
	public int nTextureID
	{
		get
		{
			return m_nTextureID;
		}
	}
	
	private int m_nSpeed;
	public int nSpeed
	{
		get
		{
			return m_nSpeed;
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
	
	public void Init(CSVFileHelper.stTrunkData td)
	{
		int index = 0;
		
		// UnitID;TextureUnitID;Speed;Scale;

		m_nID						= td.GetValueI (index++);
		m_nTextureID				= td.GetValueI (index++);
		m_nSpeed					= td.GetValueI (index++);		
		m_nScale					= td.GetValueI (index++);		
	}
}
