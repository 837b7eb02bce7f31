using System;
using System.Collections.Generic;
using System.Security;

/// <summary>
/// One "match" row of fast_match.xml: the rewards of one room type (a CommonDefine.ROOM_TYPE value)
/// of one match size, as &lt;match competitions="8" room_type="..."&gt; with one
/// &lt;reward id rankup rankdowm itemid num/&gt; child per rank band.
/// </summary>
public class CXMLFastMatchMatchUnitConfig
{
    private int m_nCompetitions = 0; //匹配场次
    private int m_nRoomType = 0; //房间类型
    private List<CXMLFastMatchMatchRewardUnitConfig> m_lstReward = new List<CXMLFastMatchMatchRewardUnitConfig>();

    public int nCompetitions
    {
        get
        {
            return m_nCompetitions;
        }
    }

    public int nRoomType
    {
        get
        {
            return m_nRoomType;
        }
    }

    public List<CXMLFastMatchMatchRewardUnitConfig> lstReward
    {
        get
        {
            return m_lstReward;
        }
    }

    /// <summary>
    /// Convert.ToInt32 gives 0 for a missing attribute and throws on non-numeric text, which ends the
    /// load in CXMLFastMatchConfig. A match without children has no rewards.
    /// </summary>
    public void Init(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        m_nCompetitions = Convert.ToInt32(element.Attribute("competitions"));
        m_nRoomType = Convert.ToInt32(element.Attribute("room_type"));
        m_lstReward.Clear();
        if (null == element.Children)
        {
            return;
        }

        foreach (SecurityElement pChildElement in element.Children)
        {
            if (null == pChildElement || !"reward".Equals(pChildElement.Tag))
            {
                continue;
            }

            CXMLFastMatchMatchRewardUnitConfig item = new CXMLFastMatchMatchRewardUnitConfig();
            item.Init(pChildElement);
            m_lstReward.Add(item);
        }
    }

    /// <summary>
    /// The first reward whose band holds nRank, bounds included, whichever of rankup and rankdowm is
    /// the smaller; null when no band holds it.
    /// </summary>
    public CXMLFastMatchMatchRewardUnitConfig GetAwardByRank(int nRank)
    {
        for (int i = 0; i < m_lstReward.Count; i++)
        {
            CXMLFastMatchMatchRewardUnitConfig reward = m_lstReward[i];
            int nFrom = Math.Min(reward.nRankUp, reward.nRankDown);
            int nTo = Math.Max(reward.nRankUp, reward.nRankDown);
            if (nRank >= nFrom && nRank <= nTo)
            {
                return reward;
            }
        }

        return null;
    }
}
