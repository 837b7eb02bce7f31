/*
 * Loads exchange.xml into two views of the same entries: a list in file order and a map keyed by
 * each entry's Item. LoaderSuccess clears both, decodes the bytes as UTF-8 and parses them with
 * SecurityParser. It then sends every tagged top-level element to ParseItem, which keeps only
 * "exchange" elements. GetExchangeData returns the list and GetItem looks up the map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Xml;
using System.Security;

public class CXMLExchangeConfig : SingletonConfig<CXMLExchangeConfig>, IConfigLoaderInTime
{
    public string strFileName = "exchange.xml";


    #region 变量信息

    /// <summary>
    /// When two entries share an Item value, the list keeps both but this map keeps only the later
    /// one.
    /// </summary>
    private Dictionary<int, CXMLExchangeUnitConfig> m_mapItem = new Dictionary<int, CXMLExchangeUnitConfig>();
    public List<CXMLExchangeUnitConfig> listExchangeData = new List<CXMLExchangeUnitConfig>();
    #endregion

    #region 键值类型

    #endregion

    #region 公开属性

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
        // Any exception is swallowed, leaving both collections as they stood when it was thrown.
        try
        {
            m_mapItem.Clear();
            listExchangeData.Clear();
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
                ParseItem(firstLevelElement);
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
        // Each accepted element is added to the list and to the map, so the two stay in step for
        // every entry read.
        if (childElement.Tag.Equals("exchange"))
        {
            CXMLExchangeUnitConfig item = new CXMLExchangeUnitConfig();
            item.Init(childElement);
            listExchangeData.Add(item);
            if (m_mapItem.ContainsKey(item.Item))
            {
                m_mapItem[item.Item] = item;
            }
            else
            {
                m_mapItem.Add(item.Item, item);
            }
        }
    }
    #endregion

    #region Config辅助方法
    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<CXMLExchangeUnitConfig> GetExchangeData()
    {
        if (listExchangeData != null)
            return listExchangeData;
        else
            return null;
    }

    /// <summary>
    /// 根据ID 获取不同数据集
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CXMLExchangeUnitConfig GetItem(int id)
    {
        // id is matched against the Item value used as the key; null is returned when it is
        // absent.
        CXMLExchangeUnitConfig item;
        m_mapItem.TryGetValue(id, out item);
        return item;
    }
    #endregion
}
