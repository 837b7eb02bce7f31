/*
 * Holds one battery upgrade step read from XML. The multiple and reward come from the element's
 * attributes, and the upgrade material comes from its "material" child.
 */
using System;
using System.Security;

public class CXMLBatteryUpUnitConfig
{
	private int m_nBatteryMultiple;
	private int m_nRewardID;
	private int m_nRewardNum;
	private int m_nUpgradeItemID;
	private int m_nUpgradeItemNum;
	
	public CXMLBatteryUpUnitConfig()
	{

	}

	public int nBatteryMultiple
	{
		get { return m_nBatteryMultiple; }
	}
	public int nRewardID
	{
		get { return m_nRewardID; }
	}
	public int nRewardNum
	{
		get { return m_nRewardNum; }
	}
	public int nUpgradeItemID
	{
		get { return m_nUpgradeItemID; }
	}
	public int nUpgradeItemNum
	{
		get { return m_nUpgradeItemNum; }
	}

	public void Init(SecurityElement element)
	{
		if (element == null)
		{
			return;
		}

		// Each attribute falls back to 0 when it is absent or empty, but a present non-numeric
		// value makes Convert.ToInt32 throw a FormatException.
		m_nBatteryMultiple = !string.IsNullOrEmpty(element.Attribute("batteryMultiple")) ? System.Convert.ToInt32(element.Attribute("batteryMultiple")) : 0;
		m_nRewardID = !string.IsNullOrEmpty(element.Attribute("rewardId")) ? System.Convert.ToInt32(element.Attribute("rewardId")) : 0;
		m_nRewardNum = !string.IsNullOrEmpty(element.Attribute("rewardNum")) ? System.Convert.ToInt32(element.Attribute("rewardNum")) : 0;

		foreach (SecurityElement child in element.Children)
		{
			if (child == null)
			{
				continue;
			}

			if (string.IsNullOrEmpty(child.Tag))
			{
				continue;
			}
			// Only one material pair is kept: if several "material" children appear, the last
			// overwrites the earlier ones, and with none the item ID and count stay 0.
			if (child.Tag.Equals("material"))
			{
				m_nUpgradeItemID = !string.IsNullOrEmpty(child.Attribute("itemid")) ? System.Convert.ToInt32(child.Attribute("itemid")) : 0;
				m_nUpgradeItemNum = !string.IsNullOrEmpty(child.Attribute("num")) ? System.Convert.ToInt32(child.Attribute("num")) : 0;
			}
		}
	}
}
