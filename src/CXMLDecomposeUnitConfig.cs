/*
 * Holds one decompose rule read from five XML attributes: an ID, an item and its count, and a new
 * item and its count.
 */
using System;
using System.Security;

public class CXMLDecomposeUnitConfig
{
    int m_nID;
    int m_nItemID;
    int m_nItemNum;
    int m_nNewItemID;
    int m_nNewItemNum;

    public CXMLDecomposeUnitConfig()
    {

    }

    public int nID
    {
        get { return m_nID; }
    }

    public int nItemID
    {
        get { return m_nItemID; }
    }

    public int nItemNum
    {
        get { return m_nItemNum; }
    }
    public int nNewItemID
    {
        get { return m_nNewItemID; }
    }
    public int nNewItemNum
    {
        get { return m_nNewItemNum; }
    }

    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        // These calls have no IsNullOrEmpty fallback. A missing attribute gives null and so 0, but
        // an empty or non-numeric value throws a FormatException.
        m_nID = System.Convert.ToInt32(element.Attribute("id"));
        m_nItemID = System.Convert.ToInt32(element.Attribute("itemId"));
        m_nItemNum = System.Convert.ToInt32(element.Attribute("item_num"));
        m_nNewItemID = System.Convert.ToInt32(element.Attribute("newitemId"));
        m_nNewItemNum = System.Convert.ToInt32(element.Attribute("newitemNum"));
    }
}
