/*
 * Reads one forge recipe from a SecurityElement. Seven integer attributes on the element itself
 * set the battery multiple, the essence ID and count, a return ID with a min and max, and an
 * integral value. Up to four material slots then come from "material" children, each routed by its
 * id attribute into the matching pair of slot fields. Any parsed value that is absent or empty
 * falls back to 0, while a non-numeric value makes Convert.ToInt32 throw.
 */
using System;
using System.Security;

public class CXMLForgeUnitConfig
{
	private int m_nBatteryMultiple;
	private int m_nEssenceNum;
	private int m_nEssenceID;
	private int m_nReturnID;
	private int m_nReturnMin;
	private int m_nReturnMax;
	private int m_nAddIntegral;
	/// <summary>
	/// Material slots 1 to 4 are filled only by a "material" child whose id equals the slot number,
	/// and a slot with no such child keeps ID and count 0.
	/// </summary>
	private int m_nMatItemID1;
	private int m_nMatItemNum1;
	private int m_nMatItemID2;
	private int m_nMatItemNum2;
	private int m_nMatItemID3;
	private int m_nMatItemNum3;
	private int m_nMatItemID4;
	private int m_nMatItemNum4;
	
	public CXMLForgeUnitConfig()
	{

	}

	public int nBatteryMultiple
	{
		get { return m_nBatteryMultiple; }
	}
	public int nEssenceNum
	{
		get { return m_nEssenceNum; }
	}
	public int nEssenceID
	{
		get { return m_nEssenceID; }
	}
	public int nReturnID
	{
		get { return m_nReturnID; }
	}
	public int nReturnMin
	{
		get { return m_nReturnMin; }
	}
	public int nReturnMax
	{
		get { return m_nReturnMax; }
	}
	public int nAddIntegral
	{
		get { return m_nAddIntegral; }
	}
	public int nMatItemID1
	{
		get { return m_nMatItemID1; }
	}
	public int nMatItemNum1
	{
		get { return m_nMatItemNum1; }
	}
	public int nMatItemID2
	{
		get { return m_nMatItemID2; }
	}
	public int nMatItemNum2
	{
		get { return m_nMatItemNum2; }
	}
	public int nMatItemID3
	{
		get { return m_nMatItemID3; }
	}
	public int nMatItemNum3
	{
		get { return m_nMatItemNum3; }
	}
	public int nMatItemID4
	{
		get { return m_nMatItemID4; }
	}
	public int nMatItemNum4
	{
		get { return m_nMatItemNum4; }
	}

	public void Init(SecurityElement element)
	{
		if (element == null)
		{
			return;
		}

		m_nBatteryMultiple = !string.IsNullOrEmpty(element.Attribute("batteryMultiple")) ? System.Convert.ToInt32(element.Attribute("batteryMultiple")) : 0;
		m_nEssenceNum = !string.IsNullOrEmpty(element.Attribute("essenceNum")) ? System.Convert.ToInt32(element.Attribute("essenceNum")) : 0;
		m_nEssenceID = !string.IsNullOrEmpty(element.Attribute("essenceId")) ? System.Convert.ToInt32(element.Attribute("essenceId")) : 0;
		m_nReturnID = !string.IsNullOrEmpty(element.Attribute("returnId")) ? System.Convert.ToInt32(element.Attribute("returnId")) : 0;
		// Nothing ties returnMin to returnMax; both are stored exactly as read.
		m_nReturnMin = !string.IsNullOrEmpty(element.Attribute("returnMin")) ? System.Convert.ToInt32(element.Attribute("returnMin")) : 0;
		m_nReturnMax = !string.IsNullOrEmpty(element.Attribute("returnMax")) ? System.Convert.ToInt32(element.Attribute("returnMax")) : 0;
		m_nAddIntegral = !string.IsNullOrEmpty(element.Attribute("add_integral")) ? System.Convert.ToInt32(element.Attribute("add_integral")) : 0;
		
		// SecurityElement.Children is null when the element has no child elements, so returning
		// here keeps the foreach from dereferencing null while the attribute fields set above are
		// kept.
		if (element.Children == null)
		{
			return;
		}
		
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
			
			if (child.Tag.Equals("material"))
			{
				// A missing or empty id maps to 0, which matches no case below, so that material
				// is ignored.
				int nID = !string.IsNullOrEmpty(child.Attribute("id")) ? System.Convert.ToInt32(child.Attribute("id")) : 0;
				// For example, <material id="3" itemid="2001" num="5"/> fills only slot 3. An id
				// of 0 or 5 falls through the switch with no effect, and a second child with id 3
				// overwrites the first.
				switch (nID)
				{
					case 1:
						m_nMatItemID1 = !string.IsNullOrEmpty(child.Attribute("itemid")) ? System.Convert.ToInt32(child.Attribute("itemid")) : 0;
						m_nMatItemNum1 = !string.IsNullOrEmpty(child.Attribute("num")) ? System.Convert.ToInt32(child.Attribute("num")) : 0;
						break;
					case 2:
						m_nMatItemID2 = !string.IsNullOrEmpty(child.Attribute("itemid")) ? System.Convert.ToInt32(child.Attribute("itemid")) : 0;
						m_nMatItemNum2 = !string.IsNullOrEmpty(child.Attribute("num")) ? System.Convert.ToInt32(child.Attribute("num")) : 0;
						break;
					case 3:
						m_nMatItemID3 = !string.IsNullOrEmpty(child.Attribute("itemid")) ? System.Convert.ToInt32(child.Attribute("itemid")) : 0;
						m_nMatItemNum3 = !string.IsNullOrEmpty(child.Attribute("num")) ? System.Convert.ToInt32(child.Attribute("num")) : 0;
						break;
					case 4:
                        m_nMatItemID4 = !string.IsNullOrEmpty(child.Attribute("itemid")) ? System.Convert.ToInt32(child.Attribute("itemid")) : 0;
						m_nMatItemNum4 = !string.IsNullOrEmpty(child.Attribute("num")) ? System.Convert.ToInt32(child.Attribute("num")) : 0;
						break;
				}
			}
		}
	}
}
