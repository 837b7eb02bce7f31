/*
 * Reads a rank range from the rankup and rankdowm attributes and a reward item id and count from
 * reward children, using 0 for any empty or missing attribute.
 */
using System;

public class CXMLGrandPrixUnitRankConfig
{
    private int m_nRankUp = 0;
    public int nRankUp { get { return m_nRankUp; } }
    private int m_nRankDown = 0;
    public int nRankDown { get { return m_nRankDown; } }
    private int m_nRewardItemID = 0;
    public int nRewardItemID { get { return m_nRewardItemID; } }
    private int m_nRewardItemNum = 0;
    public int nRewardItemNum { get { return m_nRewardItemNum; } }
    public void Init(System.Security.SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        m_nRankUp = string.IsNullOrEmpty(element.Attribute("rankup")) ? 0 : Convert.ToInt32(element.Attribute("rankup"));
        m_nRankDown = string.IsNullOrEmpty(element.Attribute("rankdowm")) ? 0 : Convert.ToInt32(element.Attribute("rankdowm"));
        
        // Children without a tag are skipped and tags other than reward are ignored. Each reward
        // child overwrites the same two fields, so with two reward children only the second one's
        // item id and count remain.
        foreach (System.Security.SecurityElement childElement in element.Children)
        {
            if (childElement == null || string.IsNullOrEmpty(childElement.Tag))
            {
                continue;
            }

            if (childElement.Tag.Equals("reward"))
            {
                m_nRewardItemID = string.IsNullOrEmpty(childElement.Attribute("itemid")) ? 0 : Convert.ToInt32(childElement.Attribute("itemid"));
                m_nRewardItemNum = string.IsNullOrEmpty(childElement.Attribute("num")) ? 0 : Convert.ToInt32(childElement.Attribute("num"));
            }
        }
    }
}
