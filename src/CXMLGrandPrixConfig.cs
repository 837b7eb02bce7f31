/*
 * Holds the grand-prix event settings read from an XML file. LoaderSuccess decodes the bytes as
 * UTF-8 and parses them with SecurityParser. For every tagged child of the root, it reads a fixed
 * set of attributes into the private fields behind the read-only properties. Empty or missing
 * attributes fall back to 0 or string.Empty, and the rule texts pass through
 * CConfigUtilities.LocalizeConfigStr. The grandchildren of each child go to ParseItem, which fills
 * dictTask and dictRank. Because each child rewrites every scalar field, the last tagged child of
 * the root decides their values.
 */
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Mono.Xml;

public class CXMLGrandPrixConfig : SingletonConfig<CXMLGrandPrixConfig>, IConfigLoaderInTime
{
    public string strFileName = "grand_Prix.xml";
    private int m_nNeedMultiple = 0;
    private string m_strOpenTime = string.Empty;
    private string m_strEndTime = string.Empty;
    private int m_nRestartTimes = 0;
    private int m_nRedStoneNum = 0;
    /// <summary>
    /// Filled from the "add_score" attribute, despite the field's name.
    /// </summary>
    private int m_nAddStore = 0;
    private int m_nAddScoreMax = 0;
    private int m_nBulletNum = 0;
    /// <summary>
    /// The four rule strings hold the text returned by CConfigUtilities.LocalizeConfigStr, not the
    /// raw attribute values.
    /// </summary>
    private string m_strJoinRule = string.Empty;
    private string m_strGameRule = string.Empty;
    private string m_strRankRule = string.Empty;
    private string m_strRewardRule = string.Empty;
    private int m_nFirstRewardIntergral = 0;// 第一次获取到奖励时的积分
    private int m_nFirstRewardItemID = 0;// 第一次获取到奖励时的道具id
    private int m_nFirstRewardNum = 0;// 第一次获取到奖励时的道具数量
    private int m_nSwitchMinRate = 0; // 切换渔场的最低倍率
    /// <summary>
    /// Keyed by nRankUp; a later "rank" element with the same key replaces the earlier one.
    /// </summary>
    public Dictionary<int, CXMLGrandPrixUnitRankConfig> dictRank = new Dictionary<int, CXMLGrandPrixUnitRankConfig>();
    /// <summary>
    /// Keyed by nTaskRank; a later "random_task" element with the same key replaces the earlier
    /// one.
    /// </summary>
    public Dictionary<int, CXMLGrandPrixUnitTaskConfig> dictTask = new Dictionary<int, CXMLGrandPrixUnitTaskConfig>();

    //构造函数
    public CXMLGrandPrixConfig()
    { }

    /// <summary>
    /// The properties below have no setters; they only expose the values set in LoaderSuccess.
    /// </summary>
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

    public int nSwitchMinRate
    {
        get
        {
            return m_nSwitchMinRate;
        }
    }

    // 是否需要进行utf8转GB2312
    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    // 加载配置
    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    // 配置文件加载成功
    public void LoaderSuccess(string strFileName, Byte[] buf)
    {
        // Exceptions are swallowed, such as non-numeric text in a numeric attribute, which leaves
        // the fields and dictionaries as far as parsing got.
        try
        {
            // Only the dictionaries are cleared here; the scalar fields keep their earlier values
            // until a tagged child of the root is read.
            dictRank.Clear();
            dictTask.Clear();

            string strXml = Encoding.UTF8.GetString(buf);
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(strXml);
            SecurityElement element = sp.ToXml();
            if (null == element)
            {
                return;
            }
            foreach (SecurityElement childElement in element.Children)
            {
                // Null children and children without a tag are both skipped before any field is
                // touched.
                if (null == childElement || string.IsNullOrEmpty(childElement.Tag))
                {
                    continue;
                }
                // Attribute names are matched exactly as spelled, "neednultiple" included; an
                // empty attribute is treated like a missing one and gives 0, while any other
                // non-numeric text makes Convert.ToInt32 throw.
                m_nNeedMultiple = !string.IsNullOrEmpty(childElement.Attribute("neednultiple")) ? Convert.ToInt32(childElement.Attribute("neednultiple")) : 0;
                m_strOpenTime = !string.IsNullOrEmpty(childElement.Attribute("opening_time")) ? childElement.Attribute("opening_time") : string.Empty;
                m_strEndTime = !string.IsNullOrEmpty(childElement.Attribute("end_time")) ? childElement.Attribute("end_time") : string.Empty;
                m_nRestartTimes = !string.IsNullOrEmpty(childElement.Attribute("restart_times")) ? Convert.ToInt32(childElement.Attribute("restart_times")) : 0;
                m_nRedStoneNum = !string.IsNullOrEmpty(childElement.Attribute("redstone_num")) ? Convert.ToInt32(childElement.Attribute("redstone_num")) : 0;
                m_nAddStore = !string.IsNullOrEmpty(childElement.Attribute("add_score")) ? Convert.ToInt32(childElement.Attribute("add_score")) : 0;
                m_nAddScoreMax = !string.IsNullOrEmpty(childElement.Attribute("add_score_max")) ? Convert.ToInt32(childElement.Attribute("add_score_max")) : 0;
                m_nBulletNum = !string.IsNullOrEmpty(childElement.Attribute("bullet_num")) ? Convert.ToInt32(childElement.Attribute("bullet_num")) : 0;
                // Localization runs only on non-empty values, so an absent rule stays
                // string.Empty.
                m_strJoinRule = !string.IsNullOrEmpty(childElement.Attribute("join_rule")) ? CConfigUtilities.LocalizeConfigStr(childElement.Attribute("join_rule")) : string.Empty;
                m_strGameRule = !string.IsNullOrEmpty(childElement.Attribute("game_rule")) ? CConfigUtilities.LocalizeConfigStr(childElement.Attribute("game_rule")) : string.Empty;
                m_strRankRule = !string.IsNullOrEmpty(childElement.Attribute("rank_rule")) ? CConfigUtilities.LocalizeConfigStr(childElement.Attribute("rank_rule")) : string.Empty;
                m_strRewardRule = !string.IsNullOrEmpty(childElement.Attribute("reward_rule")) ? CConfigUtilities.LocalizeConfigStr(childElement.Attribute("reward_rule")) : string.Empty;

                m_nFirstRewardIntergral = !string.IsNullOrEmpty(childElement.Attribute("first_reward_integral")) ? Convert.ToInt32(childElement.Attribute("first_reward_integral")) : 0;
                m_nFirstRewardItemID = !string.IsNullOrEmpty(childElement.Attribute("first_reward_item")) ? Convert.ToInt32(childElement.Attribute("first_reward_item")) : 0;
                m_nFirstRewardNum = !string.IsNullOrEmpty(childElement.Attribute("first_reward_Num")) ? Convert.ToInt32(childElement.Attribute("first_reward_Num")) : 0;
                m_nSwitchMinRate = !string.IsNullOrEmpty(childElement.Attribute("switch_min_rate")) ? Convert.ToInt32(childElement.Attribute("switch_min_rate")) : 0;

                // Grandchildren are read under every tagged child, so rank and task entries from
                // several children merge into the same two dictionaries.
                foreach (SecurityElement childEle in childElement.Children)
                {
                    if (null == childEle || string.IsNullOrEmpty(childEle.Tag))
                    {
                        continue;
                    }
                    ParseItem(childEle);
                }
            }
        }
        catch (System.Exception ex)
        {

        }
    }

    private void ParseItem(SecurityElement childElement)
    {
        if (null == childElement || string.IsNullOrEmpty(childElement.Tag))
        {
            return;
        }

        // Only the "random_task" and "rank" tags are used; any other tag is ignored.
        if (childElement.Tag.Equals("random_task"))
        {
            CXMLGrandPrixUnitTaskConfig subValue = new CXMLGrandPrixUnitTaskConfig();
            subValue.Init(childElement);

            // Both branches store the entry without throwing, unlike a bare Dictionary.Add, so a
            // repeated key keeps the last element read.
            if (dictTask.ContainsKey(subValue.nTaskRank))
            {
                dictTask[subValue.nTaskRank] = subValue;
            }
            else
            {
                dictTask.Add(subValue.nTaskRank, subValue);
            }
        }
        else if (childElement.Tag.Equals("rank"))
        {
            CXMLGrandPrixUnitRankConfig subValue = new CXMLGrandPrixUnitRankConfig();
            subValue.Init(childElement);

            if (dictRank.ContainsKey(subValue.nRankUp))
            {
                dictRank[subValue.nRankUp] = subValue;
            }
            else
            {
                dictRank.Add(subValue.nRankUp, subValue);
            }
        }
    }

    /// <summary>
    /// Copies the non-null rank entries into a new list in dictionary enumeration order; nothing
    /// sorts them by nRankUp, and an empty dictionary yields an empty list.
    /// </summary>
    public List<CXMLGrandPrixUnitRankConfig> GetAllRankItems()
    {
        List<CXMLGrandPrixUnitRankConfig> listMap = new List<CXMLGrandPrixUnitRankConfig>();
        foreach (KeyValuePair<int, CXMLGrandPrixUnitRankConfig> kvp in dictRank)
        {
            if (null == kvp.Value)
            {
                continue;
            }
            listMap.Add(kvp.Value);
        }
        return listMap;
    }
}
