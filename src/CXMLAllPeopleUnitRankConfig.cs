/*
 * Holds one rank entry and its reward, read from an XML element. The rankup and rankdowm
 * attributes give the two rank numbers, and a reward child element supplies the item ID and count.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Security.AccessControl;

public class CXMLAllPeopleUnitRankConfig
{
    private int m_nRankUp;
    public int nRankUp
    {
        get { return m_nRankUp; }
    }

    private int m_nRankDown;
    public int nRankDown
    {
        get { return m_nRankDown; }
    }

    private int m_nRewardItemID;
    public int nRewardItemID
    {
        get { return m_nRewardItemID; }
    }

    private int m_nRewardItemNum;
    public int nRewardItemNum
    {
        get { return m_nRewardItemNum; }
    }

    public void Init(SecurityElement element)
    {
        if (element == null) return;

        m_nRankUp = !string.IsNullOrEmpty(element.Attribute("rankup")) ? Convert.ToInt32(element.Attribute("rankup")) : 0;
        // Read from the attribute named exactly rankdowm; an element without that exact name
        // leaves this field at 0.
        m_nRankDown = !string.IsNullOrEmpty(element.Attribute("rankdowm")) ? Convert.ToInt32(element.Attribute("rankdowm")) : 0;

        // 处理奖励
        foreach (SecurityElement child in element.Children)
        {
            // Null children and children with an empty tag are skipped before any tag comparison.
            if ((child == null) || (string.IsNullOrEmpty(child.Tag)))
            {
                continue;
            }

            // The tag match is exact and case-sensitive, and each matching child overwrites both
            // fields, so the last reward child wins. For example, reward itemid=5 num=2 followed
            // by reward itemid=7 leaves item 7 with a count of 0.
            if (child.Tag.Equals("reward"))
            {
                m_nRewardItemID = !string.IsNullOrEmpty(child.Attribute("itemid")) ? Convert.ToInt32(child.Attribute("itemid")) : 0;
                m_nRewardItemNum = !string.IsNullOrEmpty(child.Attribute("num")) ? Convert.ToInt32(child.Attribute("num")) : 0;
            }
        }
    }
}
