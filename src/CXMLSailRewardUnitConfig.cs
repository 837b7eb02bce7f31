/*
 * Holds one reward row, an item id and a count, read by Init from an XML reward element.
 */
using System;
using UnityEngine;
using System.Security;

public class CXMLSailRewardUnitConfig
{
    /*
    <reward itemid="1130007" num="1" />
    */
    private int m_nID;
    private int m_nNum;
    public int nID
    {
        get { return m_nID; }
    }
    public int nNum
    {
        get { return m_nNum; }
    }

    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        // A missing or empty attribute gives 0 instead of throwing, because empty strings never
        // reach Convert.ToInt32.
        m_nID = (!string.IsNullOrEmpty(element.Attribute("itemid")) ? Convert.ToInt32(element.Attribute("itemid")) : 0);
        m_nNum = (!string.IsNullOrEmpty(element.Attribute("num")) ? Convert.ToInt32(element.Attribute("num")) : 0);
    }
}
