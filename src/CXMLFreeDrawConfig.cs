/*
 * Holds the free-draw (lottery) settings, read from an XML file into a singleton. LoaderConfig
 * passes strFileName to the inherited LoadConfigData. LoaderSuccess turns the file's bytes into
 * state: it decodes them as UTF-8, parses them with SecurityParser and hands each tagged child of
 * the root to ParseLstFreeDraw. A "level" child becomes one CXMLFreeDrawLstUnitConfig in
 * mapLstFreeDraw, keyed by its nLevelID, and a "base" child sets the draw count and the fish-coin
 * cost. The query methods only read mapLstFreeDraw, so they return empty or default results until
 * a load has filled it.
 */
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Mono.Xml;

/// <summary>
/// 免费抽奖配置文件
/// </summary>
public class CXMLFreeDrawConfig : SingletonConfig<CXMLFreeDrawConfig>, IConfigLoaderInTime
{
    /// <summary>
    /// File name that LoaderConfig hands to LoadConfigData.
    /// </summary>
    public string strFileName = "freedraw.xml";
    public enum FREE_LUCK_TYPE
    {
        FREE_LUCK_TYPE_PUTONG   = 0, // 普通
        FREE_LUCK_TYPE_QINGTONG = 1, // 青铜
        FREE_LUCK_TYPE_BAIYIN   = 2, // 白银
        FREE_LUCK_TYPE_HUANGJIN = 3, // 黄金
        FREE_LUCK_TYPE_BAIJIN   = 4, // 白金
        FREE_LUCK_TYPE_ZUANSHI  = 5, // 钻石
    }

    private int m_nFirstnum       = 0; // 第一次json数据中摇奖次数
    private int m_nNeedFishNum    = 0; // 需要消耗渔币额度
    /// <summary>
    /// Keyed by each level's nLevelID; it is public, so other code can change it directly.
    /// </summary>
    public Dictionary<int, CXMLFreeDrawLstUnitConfig> mapLstFreeDraw = new Dictionary<int, CXMLFreeDrawLstUnitConfig>();

    // 构造
    public CXMLFreeDrawConfig() { }

    // 属性
    public int nFirstnum
    {
        get { return m_nFirstnum; }
    }
    public int nNeedFishNum
    {
        get { return m_nNeedFishNum; }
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
		// Any exception is caught and dropped, such as malformed XML, a non-numeric attribute or a
		// repeated level ID, so the config keeps whatever was parsed before the failure.
		try
		{
            // Reset first so that a reload replaces earlier data instead of merging with it; if
            // parsing then fails, these values stay empty or zero.
            mapLstFreeDraw.Clear();
            m_nFirstnum     = 0;
            m_nNeedFishNum  = 0;

            string strXml = Encoding.UTF8.GetString(buf);
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(strXml);
            SecurityElement element = sp.ToXml();
            if (null == element)
            {
                return;
            }

            // Only direct children of the root are read here; deeper elements reach
            // CXMLFreeDrawLstUnitConfig.Init only through their parent element.
            foreach (SecurityElement childElement in element.Children)
            {
                if (null == childElement)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(childElement.Tag))
                {
                    continue;
                }

                ParseLstFreeDraw(childElement);
            }
		}
        catch (System.Exception ex)
		{
        
		}
	}
    // 解析抽奖数据
    private void ParseLstFreeDraw(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // Tags other than "level" and "base" are ignored, and the match is case-sensitive.
        if (element.Tag.Equals("level"))
        {
            CXMLFreeDrawLstUnitConfig lstDrawConfig = new CXMLFreeDrawLstUnitConfig();
            lstDrawConfig.Init(element);
            // Dictionary.Add throws on a repeated nLevelID, which ends the whole load in the catch
            // above and drops every later element.
            mapLstFreeDraw.Add(lstDrawConfig.nLevelID, lstDrawConfig);
        }
        else if (element.Tag.Equals("base"))
        {
            // Attribute names are read exactly as spelled, "fristnum" included; a missing
            // attribute gives null, which Convert.ToInt32 turns into 0, while non-numeric text
            // throws.
            m_nFirstnum      = Convert.ToInt32(element.Attribute("fristnum"));
            m_nNeedFishNum   = Convert.ToInt32(element.Attribute("needfish_num"));
        }
        else
        {
            return;
        }
    }
    
    /// <summary>
    /// 根据抽奖等级获取对应的抽奖列表
    /// </summary>
    /// <param name="nLevelID">抽奖等级</param>
    /// <returns>对应的抽奖子项</returns>
    public CXMLFreeDrawLstUnitConfig GetFreeDrawLstUnitID(int nLevelID)
    {
        if (mapLstFreeDraw.ContainsKey(nLevelID))
        {
            return mapLstFreeDraw[nLevelID];
        }
        return null;
    }

    /// <summary>
    /// 根据等级获取对应的抽奖数据
    /// </summary>
    /// <param name="nLevelID">抽奖等级</param>
    /// <returns>抽奖数据</returns>
    public List<CXMLFreeDrawUnitConfig> GetDrawDataByLevelID(int nLevelID)
    {
        // Scans the map for a matching nLevelID instead of doing a key lookup, with the same
        // result because the keys are the level IDs; an unknown level yields an empty list, not
        // null.
        List<CXMLFreeDrawUnitConfig> lstData = new List<CXMLFreeDrawUnitConfig>();
        foreach (var item in mapLstFreeDraw)
        {
            if (item.Value.nLevelID == nLevelID)
            {
                foreach (var item2 in item.Value.GetListData())
                {
                    lstData.Add(item2.Value);
                }
                break;
            }
        }
        return lstData;
    }


	// 获取抽奖池数据
	public Dictionary<int, CXMLFreeDrawLstUnitConfig> GetMapAllData()
	{
		return mapLstFreeDraw;
	}

    /// <summary>
    /// 判断当前抽奖池数值是否达到特效阈值
    /// </summary>
    /// <param name="nAwardPool">获奖池当前数值</param>
    /// <returns>true-达到阈值 false-未达到阈值</returns>
    public bool IsAchieveNeedNum(int nAwardPool)
    {
        // Returns true as soon as the pool reaches any level's nNeedNum, so in effect it compares
        // against the smallest threshold: with thresholds 500 and 100, a pool of 200 returns true.
        foreach (var item in mapLstFreeDraw)
        {
            if (nAwardPool >= item.Value.nNeedNum)
            {
                return true;
            }
        }

        return false;
    }

    // 根据中奖等级和奖品id获取名字
    public string GetAwardNameByLevAndID(int nAwardLev, int nItemID)
    {
        // Stays string.Empty when the level or the item ID is not found; within the level, only
        // the first matching item is used.
        string name = string.Empty;
        foreach (var levConfig in mapLstFreeDraw)
        {
            if (levConfig.Value.nLevelID == nAwardLev)
            {
                foreach (var item in levConfig.Value.GetListData())
                {
                    if (item.Value.nItemID == nItemID)
                    {
                        name = item.Value.strDrawName;
                        break;
                    }
                }
                break;
            }
        }
        return name;
    }
}
