/*
 * Groups guide units under one ID. Callers set the ID with Init, add units in any order, then ask
 * for the unit whose nStep is 1.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Security.AccessControl;

public class CNewbieGuideStepUnitConfig
{
	private int m_nID;
	public int nID
    {
        get { return m_nID; }
    }

    private List<CNewbieGuideUnitConfig> m_lstConfig = new List<CNewbieGuideUnitConfig>();
    public List<CNewbieGuideUnitConfig> lstConfig
    {
        get { return m_lstConfig; }
    }

	//初始化成员
	public void Init(int nID)
	{
		m_nID = nID;
	}
	
	public void AddNewbieGuideUnit(CNewbieGuideUnitConfig config)
	{
		lstConfig.Add(config);
	}
	
	/// <summary>
	/// Scans in insertion order and returns the first unit with nStep 1, so if two units qualify
	/// the one added earlier wins. Returns null when the list is empty or no unit matches.
	/// </summary>
	public CNewbieGuideUnitConfig GetFirstNewbieGuide()
	{
		
		foreach(CNewbieGuideUnitConfig config in lstConfig)
		{
			if(config.nStep == 1)
			{
				return config; 
			}
		}
		
		return null;
	}
}
