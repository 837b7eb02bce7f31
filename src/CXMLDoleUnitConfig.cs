/*
 * Reads one dole entry from the attributes of a single SecurityElement: the num, itemid, moneynum
 * and cdtime values.
 */
using System;
using System.Security;

public class CXMLDoleUnitConfig
{
	private int m_num;
	private int m_itemid;
	private int m_moneynum;
	private int m_cdtime;
	
	public CXMLDoleUnitConfig()
	{

	}
	
	public int num
	{
		get { return m_num; }
	}
	public int itemid
	{
		get { return m_itemid; }
	}
	public int moneynum
	{
		get { return m_moneynum; }
	}
	public int cdtime
	{
		get { return m_cdtime; }
	}

	public void Init(SecurityElement child)
	{
		if (child == null)
		{
			return;
		}
		// An element with no tag is rejected before any attribute is read, so all four fields keep
		// their previous values, which are 0 on a fresh instance.
		if (string.IsNullOrEmpty(child.Tag))
		{
			return;
		}

		// Each value falls back to 0 when absent or empty.
		m_num = !string.IsNullOrEmpty(child.Attribute("num")) ? System.Convert.ToInt32(child.Attribute("num")) : 0;
		m_itemid = !string.IsNullOrEmpty(child.Attribute("itemid")) ? System.Convert.ToInt32(child.Attribute("itemid")) : 0;
		m_moneynum = !string.IsNullOrEmpty(child.Attribute("moneynum")) ? System.Convert.ToInt32(child.Attribute("moneynum")) : 0;
		m_cdtime = !string.IsNullOrEmpty(child.Attribute("cdtime")) ? System.Convert.ToInt32(child.Attribute("cdtime")) : 0;
	}
}
