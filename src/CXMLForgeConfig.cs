/*
 * Loads forged.xml into a map from battery multiple to CXMLForgeUnitConfig, plus an initial and a
 * maximum multiple, and answers neighbour and range queries over those multiples. LoaderSuccess
 * clears the map and the cached list, zeroes both limits, decodes the bytes as UTF-8 and parses
 * them with SecurityParser. Every tagged top-level element sets the two limits from its attributes
 * and sends its tagged children to ParseItem, which keeps "data" elements. The neighbour and range
 * queries depend on the order in which the map enumerates its keys. The examples below take keys
 * 10, 20 and 30 enumerated in that order, with an initial multiple of 10 and a maximum of 30.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Xml;
using System.Security;

public class CXMLForgeConfig : SingletonConfig<CXMLForgeConfig>, IConfigLoaderInTime
{
    public string strFileName = "forged.xml";

    //配置数据相关
    #region 变量信息
    public Dictionary<int, CXMLForgeUnitConfig> mapItem = new Dictionary<int, CXMLForgeUnitConfig>();
    /// <summary>
    /// Reset to 0 on each load, then set from each top-level element's initial_Multiple; the last
    /// top-level element wins, and a missing value gives 0.
    /// </summary>
    private int m_nInitMultiple;
    private int m_nMaxMultiple;
    /// <summary>
    /// Cache for GetGunBetRegion(); it is emptied on each load and rebuilt on the next call.
    /// </summary>
    private List<int> m_lstGunBet = new List<int>();
    #endregion

    #region 键值类型
    #endregion

    #region 公开属性
    public int nInitMultiple
    {
        get
        {
            return m_nInitMultiple;
        }
    }

    public int nMaxMultiple
    {
        get
        {
            return m_nMaxMultiple;
        }
    }
    #endregion

    #region 输出映射定义
    #endregion

    #region 公开方法
    #endregion

    #region 保护方法
    #endregion

    #region 私有方法
    #endregion

    #region 映射绑定方法
    #endregion

    #region Config相关方法实现

    /// <summary>
    /// Config是否需要转码
    /// </summary>
    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    /// <summary>
    /// 重新加载表格ByUI
    /// </summary>
    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    /// <summary>
    /// Config文件载入成功
    /// </summary>
    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        // Exceptions are swallowed, leaving the map and limits as they stood when parsing failed.
        try
        {
            mapItem.Clear();
            m_lstGunBet.Clear();
            m_nInitMultiple = 0;
            m_nMaxMultiple = 0;
            string xmlData = System.Text.Encoding.UTF8.GetString(buf);
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(xmlData);
            SecurityElement rootElement = parser.ToXml();
            if (null == rootElement)
            {
                return;
            }

            foreach (SecurityElement firstLevelElement in rootElement.Children)
            {
                if (null == firstLevelElement)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(firstLevelElement.Tag))
                {
                    continue;
                }

                ////初始的炮倍
                m_nInitMultiple = string.IsNullOrEmpty(firstLevelElement.Attribute("initial_Multiple")) ? 0 : Convert.ToInt32(firstLevelElement.Attribute("initial_Multiple"));
                ////最大的炮倍
                m_nMaxMultiple = string.IsNullOrEmpty(firstLevelElement.Attribute("batteryMaxMultiple")) ? 0 : Convert.ToInt32(firstLevelElement.Attribute("batteryMaxMultiple"));

                // Children are read from top-level elements of any tag, not only from a particular
                // one.
                foreach (SecurityElement tmp in firstLevelElement.Children)
                {
                    if (null == tmp)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(tmp.Tag))
                    {
                        continue;
                    }
                    ParseItem(tmp);
                }
            }
        }
        catch (System.Exception)
        {
        }
    }

    private void ParseItem(SecurityElement childElement)
    {
        if (null == childElement)
        {
            return;
        }
        // Entries are keyed by nBatteryMultiple; a repeated multiple replaces the earlier entry.
        if (childElement.Tag.Equals("data"))
        {
            CXMLForgeUnitConfig item = new CXMLForgeUnitConfig();
            item.Init(childElement);
            if (mapItem.ContainsKey(item.nBatteryMultiple))
                mapItem[item.nBatteryMultiple] = item;
            else
                mapItem.Add(item.nBatteryMultiple, item);
        }
    }
    #endregion

    #region Config辅助方法
    /// <summary>
    /// Builds a new list on every call, in the map's enumeration order, skipping null values.
    /// </summary>
    public List<CXMLForgeUnitConfig> GetAllItems()
    {
        List<CXMLForgeUnitConfig> items = new List<CXMLForgeUnitConfig>();
        foreach (var tmp in mapItem)
        {
            if (null == tmp.Value)
            {
                continue;
            }
            items.Add(tmp.Value);
        }
        return items;
    }

    /// <summary>
    /// 通过炮倍获取数据
    /// </summary>
    /// <param name="nBatteryMultiple"></param>
    /// <returns>null没获取到</returns>
    public CXMLForgeUnitConfig GetForgeUnitConfig(int nBatteryMultiple)
    {
        // Returns null when nBatteryMultiple has no entry, including values between configured
        // multiples.
        CXMLForgeUnitConfig item = null;
        if (null != mapItem && mapItem.ContainsKey(nBatteryMultiple))
        {
            item = mapItem[nBatteryMultiple];
        }
        return item;
    }

    /// <summary>
    /// 获取比自身小的炮倍,中间夹可调差
    /// </summary>
    /// <param name="nBatteryMultiple"></param>
    /// <returns></returns>
    public CXMLForgeUnitConfig GetLastBatteryMultipleUnitConfig(int nBatteryMultiple)
    {
        // An input below the initial multiple, or at or above the maximum, gets null. With the
        // example limits, only inputs from 10 through 29 are searched.
        if (nBatteryMultiple < m_nInitMultiple || nBatteryMultiple >= m_nMaxMultiple)
        {
            return null;
        }
        CXMLForgeUnitConfig item = null;
        // item tracks the last key below the input, and the loop stops at the first key at or
        // above it once item is set. Input 20: key 10 sets item and key 20 breaks, giving the
        // entry for 10. Input 10 finds no smaller key and returns null.
        foreach (var tmp in mapItem)
        {
            if (tmp.Key < nBatteryMultiple)
            {
                item = tmp.Value;
            }
            if (null != item && tmp.Key >= nBatteryMultiple)
            {
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// 获取比自身大的炮倍,中间夹可调差
    /// </summary>
    /// <param name="nBatteryMultiple"></param>
    /// <returns></returns>
    public CXMLForgeUnitConfig GetNextBatteryMultipleUnitConfig(int nBatteryMultiple)
    {
        CXMLForgeUnitConfig item = null;
        // At or above the maximum, the entry for the maximum itself is returned if it exists, so
        // inputs 30 and 40 both give the entry for 30.
        if (nBatteryMultiple >= m_nMaxMultiple)
        {
            if (mapItem.ContainsKey(m_nMaxMultiple))
            {
                item = mapItem[m_nMaxMultiple];
            }
        }
        else
        {
            // Otherwise the first key above the input wins: input 20 or 25 gives the entry for 30,
            // and input 5 gives the entry for 10. null means no larger key exists.
            foreach (var tmp in mapItem)
            {
                if (tmp.Key > nBatteryMultiple)
                {
                    item = tmp.Value;
                    break;
                }
            }
        }
        return item;
    }

    /// <summary>
    /// 获取以当前炮倍为最小炮倍与最大炮倍的中间差
    /// </summary>
    /// <param name="nCurrent">需要从这区间中获取</param>
    /// <param name="nMin">获取到的炮倍区间的最小炮倍</param>
    /// <param name="nMax">获取到的炮倍区间最大炮倍</param>
    public void GetGunBetRegion(int nCurrent, ref int nMin, ref int nMax)
    {
        // Both outputs start at 0, which signals that no neighbour was found on that side.
        nMin = 0;
        nMax = 0;
        // nMin follows keys below nCurrent, and the loop stops at the first key above it. With
        // nCurrent 20 the results are nMin 10 and nMax 30. nCurrent 25 gives 20 and 30, and
        // nCurrent 30 gives 20 and 0.
        foreach (var tmp in mapItem)
        {
            if (null == tmp.Value)
            {
                continue;
            }

            if (tmp.Key < nCurrent)
            {
                nMin = tmp.Key;
            }

            if (tmp.Key > nCurrent)
            {
                nMax = tmp.Key;
                break;
            }
        }
    }

    /// <summary>
    /// 获取炮倍区间
    /// </summary>
    /// <returns></returns>
    public List<int> GetGunBetRegion()
    {
        // Built once from the non-null map keys and reused until the next load clears it; callers
        // get the cached list itself.
        if (null == m_lstGunBet)
        {
            m_lstGunBet = new List<int>();
        }

        if (m_lstGunBet.Count == 0)
        {
            foreach (var tmp in mapItem)
            {
                if (null == tmp.Value)
                {
                    continue;
                }
                m_lstGunBet.Add(tmp.Key);
            }
        }
        return m_lstGunBet;
    }

    /// <summary>
    /// 获取炮倍递增限制
    /// </summary>
    /// <param name="nCurrent"></param>
    /// <returns></returns>
    public int GetGunBetLimit(int nCurrent)
    {
        // Picks the largest key not above nCurrent, whatever the enumeration order, or 0 if there
        // is none. Example: nCurrent 25 gives 20, nCurrent 30 gives 30 and nCurrent 5 gives 0.
        int nBatteryMultiple = 0;
        foreach (var tmp in mapItem)
        {
            if (null == tmp.Value)
            {
                continue;
            }

            if (tmp.Key <= nCurrent && tmp.Key > nBatteryMultiple)
            {
                nBatteryMultiple = tmp.Key;
            }
        }
        return nBatteryMultiple;
    }
    #endregion
}
