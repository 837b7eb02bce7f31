/*
 * Three plain record classes for fast-match data. Each is filled once by Init from one XML element
 * and then read through getter-only properties. Init reads attributes by exact name.
 * Convert.ToInt32 gives 0 for a missing attribute and throws FormatException for non-numeric text,
 * which is left to the caller. A null element leaves every field at its default of 0 or an empty
 * string.
 */
using System;
using System.Security;
using Mono.Xml;

/// <summary>
/// One "multiple" row: a remaining-bullet threshold and the multiple added at it, which
/// GetFastMatchBet compares against.
/// </summary>
public class CXMLFastMatchMultipleUnitConfig
{
    private int m_nID = 0;
    private int m_nSurplusBulletNum = 0;
    private int m_nAddMultiple = 0;

    public int nID
    {
        get
        {
            return m_nID;
        }
    }

    public int nSurplusBulletNum
    {
        get
        {
            return m_nSurplusBulletNum;
        }
    }

    public int nAddMultiple
    {
        get
        {
            return m_nAddMultiple;
        }
    }

    public void Init(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // Fields are assigned in sequence, so a conversion that throws partway through leaves the
        // earlier fields already set.
        m_nID = Convert.ToInt32(element.Attribute("id"));
        m_nSurplusBulletNum = Convert.ToInt32(element.Attribute("surplus_bullet_num"));
        m_nAddMultiple = Convert.ToInt32(element.Attribute("add_multiple"));
    }
}

/// <summary>
/// One "room" row, which GetRoom finds by nCompetitions.
/// </summary>
public class CXMLFastMatchRoomUnitConfig
{
    private int m_nCompetitions = 0; //匹配场次
    private int m_nGameTime = 0; //游戏时间
    private int m_nBulletNum = 0; //子弹数量
    private string m_strJoinRule = string.Empty; //参赛规则
    private string m_strGameRule = string.Empty; //比赛规则
    private string m_strRewardRule = string.Empty; //奖励规则

    public int nCompetitions
    {
        get
        {
            return m_nCompetitions;
        }
    }

    public int nGameTime
    {
        get
        {
            return m_nGameTime;
        }
    }

    public int nBulletNum
    {
        get
        {
            return m_nBulletNum;
        }
    }

    public string strJoinRule
    {
        get
        {
            return m_strJoinRule;
        }
    }

    public string strGameRule
    {
        get
        {
            return m_strGameRule;
        }
    }

    public string strRewardRule
    {
        get
        {
            return m_strRewardRule;
        }
    }

    public void Init(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // The three rule texts pass through CConfigUtilities.LocalizeConfigStr before being
        // stored, while the numeric fields are converted directly.
        m_nCompetitions = Convert.ToInt32(element.Attribute("competitions"));
        m_nGameTime = Convert.ToInt32(element.Attribute("game_time"));
        m_nBulletNum = Convert.ToInt32(element.Attribute("bullet_num"));
        m_strJoinRule = CConfigUtilities.LocalizeConfigStr(element.Attribute("join_rule"));
        m_strGameRule = CConfigUtilities.LocalizeConfigStr(element.Attribute("game_rule"));
        m_strRewardRule = CConfigUtilities.LocalizeConfigStr(element.Attribute("reward_rule"));
    }
}

/// <summary>
/// One reward row pairing a rank range with the item ID and count it grants.
/// </summary>
public class CXMLFastMatchMatchRewardUnitConfig
{
    private int m_nID = 0;
    private int m_nRankUp = 0;
    private int m_nRankDown = 0;
    private int m_nItemID = 0;
    private int m_nItemNum = 0;

    public int nID
    {
        get
        {
            return m_nID;
        }
    }

    public int nRankUp
    {
        get
        {
            return m_nRankUp;
        }
    }

    public int nRankDown
    {
        get
        {
            return m_nRankDown;
        }
    }

    public int nItemID
    {
        get
        {
            return m_nItemID;
        }
    }

    public int nItemNum
    {
        get
        {
            return m_nItemNum;
        }
    }

    public void Init(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // As in the other Init methods, fields assigned before a failing conversion keep their new
        // values.
        m_nID = Convert.ToInt32(element.Attribute("id"));
        m_nRankUp = Convert.ToInt32(element.Attribute("rankup"));
        m_nRankDown = Convert.ToInt32(element.Attribute("rankdowm"));
        m_nItemID = Convert.ToInt32(element.Attribute("itemid"));
        m_nItemNum = Convert.ToInt32(element.Attribute("num"));
    }
}
