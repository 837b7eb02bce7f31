/*
 * Loads the role level-up table from roleUp.xml into a map keyed by level. Only the open element
 * is read: it gives the maximum level from maxLv and one entry per data child. GetLevUpReward and
 * GetExpTotalValueByCurLev then read that map.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;

public class CXMLRoleUpConfig : SingletonConfig<CXMLRoleUpConfig>, IConfigLoaderInTime
{
    const string constfileName = "roleUp.xml";

    Dictionary<int, CXMLRoleUpLstUnitConfig> mapRoleUp = new Dictionary<int, CXMLRoleUpLstUnitConfig>();

    int m_nMaxLev;
    public int nMaxLev
    {
        get { return m_nMaxLev; }
    }
    public string strFileName = constfileName;

    public bool IsNeedConvertEncoding()
    {
        return false;
    }


    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    /// <summary>
    /// A duplicate level makes Dictionary.Add throw; the exception is caught and the load stops
    /// with the levels added so far.
    /// </summary>
    public void LoaderSuccess(String strFileName, byte[] buf)
    {
        try
        {
            // 清空
            mapRoleUp.Clear();

            // 读取文本
            String strBuf = Encoding.UTF8.GetString(buf);

            SecurityParser xmlParser = new SecurityParser();
            xmlParser.LoadXml(strBuf);
            SecurityElement doc = xmlParser.ToXml();

            if (doc == null)
                return;

            // 获取子节点
            SecurityElement childElement;
            foreach (SecurityElement childCell in doc.Children)
            {
                childElement = childCell;

                // 子节点为空
                if (childElement == null)
                    continue;
                if (string.IsNullOrEmpty(childElement.Tag))
                    continue;

                ParseRoleUp(childElement);
            }
        }
        catch (Exception ex)
        {

        }


    }

    private void ParseRoleUp(SecurityElement element)
    {
        if (element == null)
            return;

        // 等级配置
        if (element.Tag.Equals("open"))
        {
            // A missing maxLv passes null to Convert.ToInt32, which yields 0.
            m_nMaxLev = Convert.ToInt32(element.Attribute("maxLv"));
            foreach (SecurityElement childCell in element.Children)
            {
                if (childCell.Tag.Equals("data"))
                {
                    CXMLRoleUpLstUnitConfig tmpRoleUpLevConfig = new CXMLRoleUpLstUnitConfig();
                    tmpRoleUpLevConfig.Init(childCell);
                    mapRoleUp.Add(tmpRoleUpLevConfig.nLev, tmpRoleUpLevConfig);

                }
            }
        }

    }

    /// <summary>
    /// The rewards for reaching the level; none for a level not in the table.
    /// </summary>
    public List<CXMLRoleUpRewardUnitConfig> GetLevUpReward(int nLev)
    {
        // Returns the entry's own reward list, while an unknown level gets a new empty list on
        // each call.
        CXMLRoleUpLstUnitConfig config;
        if (mapRoleUp.TryGetValue(nLev, out config))
        {
            return config.lstReward;
        }
        return new List<CXMLRoleUpRewardUnitConfig>();
    }

    //获得某配置升到当前等级所用总经验数值
    public int GetExpTotalValueByCurLev(int nCurlev)
    {
        // Sums nExp over entries whose nLev is at most nCurlev + 1, in the map's enumeration
        // order, and stops at the first entry above that. For example, nCurlev 2 with levels
        // visited as 1, 2, 3, 4 adds the exp of levels 1, 2 and 3.
        int nExpValue = 0;
        foreach (KeyValuePair<int, CXMLRoleUpLstUnitConfig> pair in mapRoleUp)
        {
            if (nCurlev + 1 >= pair.Value.nLev)
            {
                nExpValue += pair.Value.nExp;
            }
            else {
                break; 
            }
        }
        return nExpValue;
    }
}
