/// <summary>
/// Holds the visual settings of one cannon, filled from a single CSV row by Init. Init walks an
/// index up from zero and reads seventeen integer columns in a fixed order: ID, model ID, scale,
/// two bullet IDs, the hit effect and its scale, the fire effect and its scale, the fire offset on
/// X, Y and Z, then a body effect ID, its scale and its X, Y and Z offset. Inserting or moving a
/// column in the table means moving the matching read here, since every later field shifts by one.
/// All properties are read-only, so Init is the only writer.
/// </summary>
public class CCannonVisualUnitConfig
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

	private int m_nBullet;
	public int nBullet
	{
		get
		{
			return m_nBullet;
		}
	}

	private int m_nBullet2;
	public int nBullet2
	{
		get
		{
			return m_nBullet2;
		}
	}
	
	private int m_nHit;
	public int nHit
	{
		get
		{
			return m_nHit;
		}
	}

	private int m_nHitScale;
	public int nHitScale
	{
		get
		{
			return m_nHitScale;
		}
	}

	private int m_nFire;
	public int nFire
	{
		get
		{
			return m_nFire;
		}
	}
	
	private int m_nFireScale;
	public int nFireScale
	{
		get
		{
			return m_nFireScale;
		}
	}

	private int m_nFireDiffX;
	public int nFireDiffX
	{
		get
		{
			return m_nFireDiffX;
		}
	}
	
	private int m_nFireDiffY;
	public int nFireDiffY
	{
		get
		{
			return m_nFireDiffY;
		}
	}

	private int m_nFireDiffZ;
	public int nFireDiffZ
	{
		get
		{
			return m_nFireDiffZ;
		}
	}

	private int m_nBodyEffectID;
	public int nBodyEffectID
	{
		get
		{
			return m_nBodyEffectID;
		}
	}
	
	private int m_nBodyEffectScale;
	public int nBodyEffectScale
	{
		get
		{
			return m_nBodyEffectScale;
		}
	}
	
	private int m_nBodyEffectX;
	public int nBodyEffectX
	{
		get
		{
			return m_nBodyEffectX;
		}
	}
    
	private int m_nBodyEffectY;
	public int nBodyEffectY
	{
		get
		{
			return m_nBodyEffectY;
		}
	}
    
	private int m_nBodyEffectZ;
	public int nBodyEffectZ
	{
		get
		{
			return m_nBodyEffectZ;
		}
    }
    
    public void Init(CSVFileHelper.stTrunkData td)
	{
		int index = 0;
		
		// UnitID;ModelUnitID;Scale;Bullet;Bullet2;Hit;HitScale;Fire;FireSacle;FireDiffX;FireDiffY;FireDiffZ;BodyEffect;BodyEffectScale;BodyEffectX;BodyEffectY;BodyEffectZ
		
		m_nID								= td.GetValueI (index++);
		m_nModelID							= td.GetValueI (index++);
		m_nScale							= td.GetValueI (index++);
		m_nBullet							= td.GetValueI (index++);
		m_nBullet2							= td.GetValueI (index++);
		m_nHit								= td.GetValueI (index++);
		m_nHitScale							= td.GetValueI (index++);
		m_nFire								= td.GetValueI (index++);
		m_nFireScale						= td.GetValueI (index++);
		m_nFireDiffX						= td.GetValueI (index++);
		m_nFireDiffY						= td.GetValueI (index++);
		m_nFireDiffZ						= td.GetValueI (index++);
		m_nBodyEffectID					= td.GetValueI (index++);
		m_nBodyEffectScale				= td.GetValueI (index++);
		m_nBodyEffectX					= td.GetValueI (index++);
		m_nBodyEffectY					= td.GetValueI (index++);
		m_nBodyEffectZ					= td.GetValueI (index++);		
	}
}
