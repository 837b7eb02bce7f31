/*
 * Loads an XML event configuration into one set of scalar settings and two lookup tables, one of
 * rank entries and one of task entries. LoaderConfig hands strFileName to LoadConfigData.
 * LoaderSuccess decodes the bytes it receives as UTF-8, parses them with SecurityParser and walks
 * the resulting tree. The attributes of each root child fill the scalar fields, and that child's
 * own children go through ParseItem into dictRank or dictTask. The read-only properties and
 * GetAllRankItems expose the results after a load.
 */
using Mono.Xml;
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;

public class CXMLAllPeopleConfig : SingletonConfig<CXMLAllPeopleConfig>, IConfigLoaderInTime
{
    /// <summary>
    /// Public and writable, so a caller can change it before LoaderConfig to load a different file.
    /// </summary>
    public string strFileName = "allpeople_game.xml";
    private int m_nNeedMultiple;
    private string m_strOpenTime = string.Empty;
    private string m_strEndTime = string.Empty;
    private int m_nRestartTimes;
    private int m_nRedStoneNum;
    private int m_nAddStore;
    private int m_nAddScoreMax;
    private int m_nBulletNum;
    private string m_strJoinRule = string.Empty;
    private string m_strGameRule = string.Empty;
    private string m_strRankRule = string.Empty;
    private string m_strRewardRule = string.Empty;
    private int m_nFirstRewardIntergral;
    private int m_nFirstRewardItemID;
    private int m_nFirstRewardNum;
    private int m_nDailyReward;
    private int m_nDailyRewardScore;

    /// <summary>
    /// Keyed by each rank entry's nRankUp; ParseItem fills it and GetAllRankItems copies its values
    /// out.
    /// </summary>
    public Dictionary<int, CXMLAllPeopleUnitRankConfig> dictRank = new Dictionary<int, CXMLAllPeopleUnitRankConfig>();
    /// <summary>
    /// Keyed by each task entry's nTaskRank, so when two random_task entries share a rank only the
    /// later one is kept.
    /// </summary>
    public Dictionary<int, CXMLAllPeopleUnitTaskConfig> dictTask = new Dictionary<int, CXMLAllPeopleUnitTaskConfig>();


    public int nNeedMultiple
    {
        get
        {
            return m_nNeedMultiple;
        }
    }

    public string strOpenTime
    {
        get
        {
            return m_strOpenTime;
        }
    }

    public string strEndTime
    {
        get
        {
            return m_strEndTime;
        }
    }

    public int nRestartTimes
    {
        get
        {
            return m_nRestartTimes;
        }
    }

    public int nRedStoneNum
    {
        get
        {
            return m_nRedStoneNum;
        }
    }

    public int nAddStore
    {
        get
        {
            return m_nAddStore;
        }
    }

    public int nAddScoreMax
    {
        get
        {
            return m_nAddScoreMax;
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

    public string strRankRule
    {
        get
        {
            return m_strRankRule;
        }
    }

    public string strRewardRule
    {
        get
        {
            return m_strRewardRule;
        }
    }

    public int nFirstRewardIntergral
    {
        get
        {
            return m_nFirstRewardIntergral;
        }
    }

    public int nFirstRewardItemID
    {
        get
        {
            return m_nFirstRewardItemID;
        }
    }

    public int nFirstRewardNum
    {
        get
        {
            return m_nFirstRewardNum;
        }
    }

    public int nDailyReward
    {
        get
        {
            return m_nDailyReward;
        }
    }

    public int nDailyRewardScore
    {
        get
        {
            return m_nDailyRewardScore;
        }
    }

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    /// <summary>
    /// Only starts the load; the bytes are parsed in LoaderSuccess.
    /// </summary>
    public void LoaderConfig()
    {
        LoadConfigData(this.strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        try
        {
            // Only the two tables are emptied here. The scalar fields keep their previous values
            // until a root child overwrites them, so a file with no tagged root child leaves the
            // old settings in place.
            dictRank.Clear();
            dictTask.Clear();

            string strContent = Encoding.UTF8.GetString(buf);
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(strContent);
            SecurityElement xmlElement = sp.ToXml();

            // A null root ends the load with both tables already empty.
            if (null == xmlElement)
            {
                return;
            }

            // Every tagged root child is read, whatever its tag, and each one overwrites all the
            // scalar fields, so when there are several children the last one's attributes win.
            foreach (SecurityElement node in xmlElement.Children)
            {
                if (null == node || string.IsNullOrEmpty(node.Tag))
                    continue;

                // A missing or empty attribute falls back to "0" and gives 0. Text that
                // Convert.ToInt32 cannot parse throws, and the catch below then ends the load:
                // fields assigned earlier in this pass hold new values and later ones keep their
                // old values.
                m_nNeedMultiple = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("neednultiple")) ?
                                          node.Attribute("neednultiple") : "0");
                // String settings become an empty string when the attribute is absent or empty, so
                // LocalizeConfigStr is only called with non-empty text.
                m_strOpenTime = !string.IsNullOrEmpty(node.Attribute("opentime")) ?
                                          CConfigUtilities.LocalizeConfigStr(node.Attribute("opentime")) : string.Empty;
                m_strEndTime = !string.IsNullOrEmpty(node.Attribute("overtime")) ?
                                          CConfigUtilities.LocalizeConfigStr(node.Attribute("overtime")) : string.Empty;
                // For example, restart_times="3" gives 3, restart_times="" gives 0 and
                // restart_times="three" throws.
                m_nRestartTimes = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("restart_times")) ?
                                          node.Attribute("restart_times") : "0");
                m_nRedStoneNum = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("redstone_num")) ?
                                          node.Attribute("redstone_num") : "0");
                m_nAddStore = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("add_score")) ?
                                          node.Attribute("add_score") : "0");
                m_nAddScoreMax = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("add_score_max")) ?
                                          node.Attribute("add_score_max") : "0");
                m_nBulletNum = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("bullet_num")) ?
                                          node.Attribute("bullet_num") : "0");
                m_strJoinRule = !string.IsNullOrEmpty(node.Attribute("join_rule")) ? CConfigUtilities.LocalizeConfigStr(node.Attribute("join_rule")) : string.Empty;
                m_strGameRule = !string.IsNullOrEmpty(node.Attribute("game_rule")) ? CConfigUtilities.LocalizeConfigStr(node.Attribute("game_rule")) : string.Empty;
                m_strRankRule = !string.IsNullOrEmpty(node.Attribute("rank_rule")) ? CConfigUtilities.LocalizeConfigStr(node.Attribute("rank_rule")) : string.Empty;
                m_strRewardRule = !string.IsNullOrEmpty(node.Attribute("reward_rule")) ? CConfigUtilities.LocalizeConfigStr(node.Attribute("reward_rule")) : string.Empty;

                m_nFirstRewardIntergral = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("first_reward_integral")) ?
                                          node.Attribute("first_reward_integral") : "0");
                m_nFirstRewardItemID = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("first_reward_item")) ?
                                          node.Attribute("first_reward_item") : "0");
                m_nFirstRewardNum = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("first_reward_Num")) ?
                                          node.Attribute("first_reward_Num") : "0");
                m_nDailyReward = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("daily_reward")) ?
                                          node.Attribute("daily_reward") : "0");
                m_nDailyRewardScore = System.Convert.ToInt32(!string.IsNullOrEmpty(node.Attribute("daily_rewardscore")) ?
                                          node.Attribute("daily_rewardscore") : "0");
                // Rank and task entries are taken only from the children of a root child; deeper
                // levels are not visited.
                foreach (SecurityElement child in node.Children)
                {
                    if (null == child || string.IsNullOrEmpty(child.Tag))
                        continue;

                    ParseItem(child);
                }
            }
        }
        catch (Exception e)
        {
           
        }
    }

    /// <summary>
    /// Sorts one element by its tag: random_task goes into dictTask and rank goes into dictRank,
    /// each entry built by its own Init from the element, and any other tag is ignored. A key that
    /// is already present is overwritten instead of being passed to Add, so repeated keys never
    /// throw.
    /// </summary>
    void ParseItem(System.Security.SecurityElement childElement)
    {
        if (null == childElement || string.IsNullOrEmpty(childElement.Tag))
            return;

        if (childElement.Tag.Equals("random_task"))
        {
            CXMLAllPeopleUnitTaskConfig tempElement = new CXMLAllPeopleUnitTaskConfig();
            tempElement.Init(childElement);
            if (dictTask.ContainsKey(tempElement.nTaskRank))
            {
                dictTask[tempElement.nTaskRank] = tempElement;
            }
            else
            {
                dictTask.Add(tempElement.nTaskRank, tempElement);
            }
        }
        else if (childElement.Tag.Equals("rank"))
        {
            CXMLAllPeopleUnitRankConfig tempElement = new CXMLAllPeopleUnitRankConfig();
            tempElement.Init(childElement);
            if (dictRank.ContainsKey(tempElement.nRankUp))
            {
                dictRank[tempElement.nRankUp] = tempElement;
            }
            else
            {
                dictRank.Add(tempElement.nRankUp, tempElement);
            }
        }
    }

    /// <summary>
    /// Returns a new list on each call, so adding to or removing from it leaves dictRank unchanged.
    /// Entries come in the dictionary's enumeration order, not sorted by nRankUp.
    /// </summary>
    public List<CXMLAllPeopleUnitRankConfig>  GetAllRankItems()
    {
        List<CXMLAllPeopleUnitRankConfig> lstPayAwardConfig = new List<CXMLAllPeopleUnitRankConfig>();
        foreach (KeyValuePair<int, CXMLAllPeopleUnitRankConfig> item in dictRank)
        {
            if (item.Value == null)
                continue;

            lstPayAwardConfig.Add(item.Value);
        }
        return lstPayAwardConfig;
    }
}
