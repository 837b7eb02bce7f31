/*
 * Loads a table of battery entries keyed by multiple, along with a maximum multiple and a minimum
 * multiple found while parsing. LoaderSuccess resets all state, reads batteryMaxMultiple from an
 * open root child and sends every grandchild of the root through ParseItem. The query methods work
 * on the keys of mapItem: a direct lookup, a cached key list, the neighbours of a given multiple,
 * and the largest multiple not above a given value.
 */
using Mono.Xml;
using System;
using System.Collections.Generic;
using System.Security;

public class CXMLBatteryUpConfig : SingletonConfig<CXMLBatteryUpConfig>, IConfigLoaderInTime
{
    public string strFileName = "batteryUp.xml";
    public Dictionary<int, CXMLBatteryUpUnitConfig> mapItem = new Dictionary<int, CXMLBatteryUpUnitConfig>();
    private List<int> m_lstGunBet = new List<int>();
    /// <summary>
    /// Starts at 1 and only moves down, so it drops below 1 only when a smaller multiple is loaded.
    /// For example, multiples 1, 2 and 5 leave it at 1, while an extra entry with multiple 0 makes
    /// it 0.
    /// </summary>
    private int m_nMinBet = 1;
    private int m_nMaxBet;

    public int nMaxBet
    {
        get
        {
            return m_nMaxBet;
        }
    }

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(this.strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        try
        {
            // Clearing the cached key list makes GetGunBetRegion() rebuild it from the newly
            // loaded entries.
            mapItem.Clear();
            m_lstGunBet.Clear();
            m_nMinBet = 1;
            m_nMaxBet = 0;
     

            string strContent = System.Text.Encoding.UTF8.GetString(buf);
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(strContent);
            SecurityElement xmlElement = sp.ToXml();

            if (null == xmlElement)
            {
                return;
            }

            foreach (SecurityElement node in xmlElement.Children)
            {
                if (null == node)
                    continue;

                if (string.IsNullOrEmpty(node.Tag))
                    continue;

                // Only an open child sets the maximum, a later open child replaces an earlier one,
                // and without one the maximum stays 0. Grandchildren are still parsed under every
                // root child, not only under open.
                if (node.Tag.CompareTo("open") == 0)
                {
                    m_nMaxBet = !string.IsNullOrEmpty(node.Attribute("batteryMaxMultiple")) ? System.Convert.ToInt32(node.Attribute("batteryMaxMultiple")) : 0;
                }

                foreach (SecurityElement item in node.Children)
                {
                    if (null == item)
                        continue;

                    if (string.IsNullOrEmpty(item.Tag))
                        continue;

                    ParseItem(item);
                }
            }
        }
        catch (Exception e)
        {
            
        }
    }

    void ParseItem(System.Security.SecurityElement childElement)
    {
        if (null == childElement)
            return;

        if (childElement.Tag.Equals("data"))
        {
            CXMLBatteryUpUnitConfig item = new CXMLBatteryUpUnitConfig();
            item.Init(childElement);
            if (mapItem.ContainsKey(item.nBatteryMultiple))
            {
                mapItem[item.nBatteryMultiple] = item;
            }
            else
            {
                mapItem.Add(item.nBatteryMultiple, item);
            }
            if (item.nBatteryMultiple < m_nMinBet)
            {
                m_nMinBet = item.nBatteryMultiple;
            }
        }
    }

    /// <summary>
    /// 最小倍率(坐骑头是1的坐骑倍率)
    /// </summary>
    /// <returns></returns>
    public int GetMinBet()
    {
        return m_nMinBet;
    }

    public List<CXMLBatteryUpUnitConfig> GetAllItems()
    {
        List<CXMLBatteryUpUnitConfig> lstPayAwardConfig = new List<CXMLBatteryUpUnitConfig>();
        foreach (KeyValuePair<int, CXMLBatteryUpUnitConfig> item in mapItem)
        {
            if (item.Value == null)
                continue;

            lstPayAwardConfig.Add(item.Value);
        }
        return lstPayAwardConfig;
    }

    public CXMLBatteryUpUnitConfig GetBatteryUpUnitConfig(int nGunBet)
    {
        CXMLBatteryUpUnitConfig config = null;
        if (mapItem.ContainsKey(nGunBet))
        {
            config = mapItem[nGunBet];
        }
        return config;
    }

    ///// <summary>
    ///// 根据自身当前倍率，取出当前倍率上下限
    ///// </summary>
    ///// <param name="nCurrent"></param>
    ///// <param name="nMin"></param>
    ///// <param name="nMax"></param>
    public void GetGunBetRegion(int nCurrent, ref int nMin, ref int nMax)
    {
        // The scan follows the dictionary's enumeration order and stops at the first key above
        // nCurrent, so nMin is the last smaller key seen before that point. With keys enumerated
        // as 1, 2, 5, 10: nCurrent 5 gives 2 and 10, nCurrent 10 gives 5 and 0, and nCurrent 0
        // gives 0 and 1. A result of 0 means no neighbour was found on that side.
        nMin = 0; nMax = 0;
        foreach (KeyValuePair<int, CXMLBatteryUpUnitConfig> item in mapItem)
        {
            if (item.Value == null)
                continue;

            if (item.Key < nCurrent)
                nMin = item.Key;

            if (item.Key > nCurrent)
            {
                nMax = item.Key;
                break;
            }
        }
    }

    /// <summary>
    /// 获得坐骑倍率列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetGunBetRegion()
    {
        if (null == m_lstGunBet)
            m_lstGunBet = new List<int>();

        // The list is built once and reused until the next load clears it; with an empty table it
        // stays empty and is rebuilt on every call. Callers receive the cached list itself, so
        // changing it changes later results.
        if (m_lstGunBet.Count == 0)
        {
            foreach (KeyValuePair<int, CXMLBatteryUpUnitConfig> item in mapItem)
            {
                if (item.Value == null)
                    continue;

                m_lstGunBet.Add(item.Key);
            }
        }

        return m_lstGunBet;
    }

    /// <summary>
    /// 获得坐骑倍率上限
    /// </summary>
    /// <returns></returns>
    public int GetGunBetLimit(int nCurrent)
    {
        // Enumeration order does not matter here. With keys 1, 2, 5, 10, nCurrent 7 gives 5 and
        // nCurrent 0 gives 0. Because the search starts from 0, keys of 0 or below are never
        // returned.
        int nMax = 0;
        foreach (KeyValuePair<int, CXMLBatteryUpUnitConfig> item in mapItem)
        {
            if (item.Value == null)
                continue;

            if ((item.Key <= nCurrent) && (item.Key > nMax))
                nMax = item.Key;
        }

        return nMax;
    }
}
