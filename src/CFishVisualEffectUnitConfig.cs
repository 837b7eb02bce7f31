/*
 * Reads an ID and three effect IDs from a CSV row, keeping the effects in a list.
 */
using System.Collections.Generic;

public class CFishVisualEffectUnitConfig
{
    public const int MAX_INDEX				=	(3);
    
    private int m_nID;
	public int nID
	{
		get
		{
			return m_nID;
		}
	}

	private List<int> m_listEffect = new List<int>();
	public List<int> listEffect
	{
		get
		{
			return m_listEffect;
		}
	}
	
	public void Init(CSVFileHelper.stTrunkData td)
	{
		int index = 0;
		
		// FishID;EffectID0;EffectID1;EffectID2;

		m_nID						= td.GetValueI (index++);
		// The count of three matches MAX_INDEX; Init appends, so a second call on one object
		// leaves six entries.
		for ( int i = 0 ; i < 3 ; i++ )
		{
			m_listEffect.Add( td.GetValueI (index++) );
		}
	}
}
