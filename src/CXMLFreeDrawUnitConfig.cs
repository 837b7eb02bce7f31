/*
 * Fills one draw entry from an element's id, localized name, item id, item count and notice
 * attributes; a null element leaves the numbers at 0 and the name null.
 */
using System;

public class CXMLFreeDrawUnitConfig
{
    private int m_nDrawID = 0;
    public int nDrawID { get { return m_nDrawID; } }
    private string m_strDrawName;
    public string strDrawName { get { return m_strDrawName; } }
    private int m_nItemID = 0;
    public int nItemID { get { return m_nItemID; } }
    private int m_nItemNum = 0;
    public int nItemNum { get { return m_nItemNum; } }
    private int m_nNotice = 0;
    public int nNotice { get { return m_nNotice; } }

    public void Init(System.Security.SecurityElement childElement)
    {
        if (childElement == null)
        {
            return;
        }

        // A missing attribute yields null, which Convert.ToInt32 turns into 0, while non-numeric
        // text throws FormatException.
        m_nDrawID = Convert.ToInt32(childElement.Attribute("id"));
        m_strDrawName = CConfigUtilities.LocalizeConfigStr(childElement.Attribute("reawrdname"));
        m_nItemID = Convert.ToInt32(childElement.Attribute("itemid"));
        m_nItemNum = Convert.ToInt32(childElement.Attribute("num"));
        m_nNotice = Convert.ToInt32(childElement.Attribute("notice"));
    }
}
