/*
 * Stores one daily luck-draw prize: its ID, reward item ID, normal count and VIP count, all filled
 * by SetRewards.
 */
using System;
using System.Security;

public class CXMLEverydayLuckDrawUnitConfig
{
	// Reward IDs and number for this prize node
	int m_Id;
	int m_RewardId;
	int m_RewardNum;
	int m_VIPRewardNum;
	
    public CXMLEverydayLuckDrawUnitConfig()
    {
    	
    }
    
	public int Id
	{
	    get { return m_Id; }
	}
	public int RewardId
	{
	    get { return m_RewardId; }
	}
	public int RewardNum
	{
	    get { return m_RewardNum; }
	}
	public int VIPRewardNum
	{
	    get { return m_VIPRewardNum; }
	}
	
	/// <summary>
	/// The element must not be null. A missing attribute yields 0, while an empty or non-numeric
	/// one makes Convert.ToInt32 throw.
	/// </summary>
	public void SetRewards(SecurityElement element)
	{
		m_Id = System.Convert.ToInt32(element.Attribute("id"));
		m_RewardId = System.Convert.ToInt32(element.Attribute("itemid"));
		m_RewardNum = System.Convert.ToInt32(element.Attribute("num"));
		m_VIPRewardNum = System.Convert.ToInt32(element.Attribute("vipnum"));
	}
}
