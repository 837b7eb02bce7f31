/*
 * Reads one level element into a level id, a required count and a localized name, then turns each
 * child element into a CXMLFreeDrawUnitConfig stored by its draw id. GetListData has entries only
 * after Init has run, and it hands back the same dictionary instance that Init fills.
 */
using System;
using System.Collections.Generic;

public class CXMLFreeDrawLstUnitConfig
{
    private int m_nLevelID = 0;
    public int nLevelID{get{ return m_nLevelID;}}
    private int m_nNeedNum = 0;
    public int nNeedNum{get{ return m_nNeedNum;}}
    private string m_strName;
    public string strName{get{ return m_strName;}}
    private Dictionary<int,CXMLFreeDrawUnitConfig> mapFreeDraw = new Dictionary<int, CXMLFreeDrawUnitConfig>();

    public void Init(System.Security.SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        m_nLevelID = Convert.ToInt32(element.Attribute("levelid"));
        m_nNeedNum = Convert.ToInt32(element.Attribute("neednum"));
        m_strName = CConfigUtilities.LocalizeConfigStr(element.Attribute("name"));

        foreach(System.Security.SecurityElement element1 in element.Children)
        {
            ParseFreeDraw(element1);
        }
    }

    private void ParseFreeDraw(System.Security.SecurityElement element)
    {
        CXMLFreeDrawUnitConfig child = new CXMLFreeDrawUnitConfig();
        child.Init(element);
        // Add throws on a repeated draw id, which stops Init with any later children unread.
        mapFreeDraw.Add(child.nDrawID,child);
    }

    public Dictionary<int,CXMLFreeDrawUnitConfig> GetListData()
    {
        return mapFreeDraw;
    }
}
