/*
 * Reads the position and expression integers of one chat entry from a SecurityElement.
 */
using System;
using System.Security;

public class CXMLChatUnitConfig
{
	int m_nPos;
	int m_nExpression;

	public CXMLChatUnitConfig()
	{

	}

	public int nPos
	{
		get { return m_nPos; }
	}

	public int nExpression
	{
		get { return m_nExpression; }
	}

	public void Init(SecurityElement element)
	{
		if (element == null)
		{
			return;
		}

		// A missing attribute gives null, which Convert.ToInt32 turns into 0, while an empty or
		// non-numeric string throws.
		m_nPos = System.Convert.ToInt32(element.Attribute("position"));
		m_nExpression = System.Convert.ToInt32(element.Attribute("expression"));
	}
}
