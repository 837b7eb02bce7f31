/*
 * Holds one exchange entry read from XML: an item and its count, a photo string passed through
 * CConfigUtilities.LocalizeConfigStr, and a needed item and its count.
 */
using System;
using System.Security;

public class CXMLExchangeUnitConfig
{
	int m_item;
	int m_num;
	string m_photo;
	int m_needitem;
	int m_neednum;
	
	public CXMLExchangeUnitConfig()
	{

	}

	public int Item
	{
		get { return m_item; }
	}
	public int Num
	{
		get { return m_num; }
	}
	public string Photo
	{
		get { return m_photo; }
	}
	public int Needitem
	{
		get { return m_needitem; }
	}
	public int Neednum
	{
		get { return m_neednum; }
	}

	public void Init(SecurityElement element)
	{
		if (element == null)
		{
			return;
		}

		// Integer attributes fall back to 0 when they are missing or empty.
		m_item = !string.IsNullOrEmpty(element.Attribute("item")) ? System.Convert.ToInt32(element.Attribute("item")) : 0;
		m_num = !string.IsNullOrEmpty(element.Attribute("num")) ? System.Convert.ToInt32(element.Attribute("num")) : 0;
		// The photo value is not parsed as a number but passed through
		// CConfigUtilities.LocalizeConfigStr, and an absent or empty attribute yields string.Empty
		// rather than null.
		m_photo = !string.IsNullOrEmpty(element.Attribute("photo")) ? CConfigUtilities.LocalizeConfigStr(element.Attribute("photo")) : string.Empty;
		m_needitem = !string.IsNullOrEmpty(element.Attribute("needitem")) ? System.Convert.ToInt32(element.Attribute("needitem")) : 0;
		m_neednum = !string.IsNullOrEmpty(element.Attribute("neednum")) ? System.Convert.ToInt32(element.Attribute("neednum")) : 0;
	}
}
