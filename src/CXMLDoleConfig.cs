/*
 * Loads the relief table, dole.xml, from XML bytes into a map keyed by each entry's num, plus two
 * values read from the "base" element. LoaderSuccess clears the map and zeroes openlv and times.
 * It then decodes the buffer as UTF-8, parses it with SecurityParser and passes each tagged
 * top-level element to ParseItem. GetConfig then answers lookups by num.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Xml;
using System.Security;

/// <summary>
/// 救济金
/// </summary>
public class CXMLDoleConfig : SingletonConfig<CXMLDoleConfig>, IConfigLoaderInTime
{
    public string strFileName = "dole.xml";

    #region 变量信息

    private Dictionary<int, CXMLDoleUnitConfig> m_mapItem = new Dictionary<int, CXMLDoleUnitConfig>();

    private int m_openlv;
    private int m_times;

    #endregion

    #region 键值类型

    #endregion

    #region 公开属性
    public int openlv
    {
        get { return m_openlv; }
    }
    public int times
    {
        get { return m_times; }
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
        // The empty catch ends the load at the first exception, keeping the entries already added
        // and the values already read.
        try
        {
            m_mapItem.Clear();
            m_openlv = 0;
            m_times = 0;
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
    /// <summary>
    /// parents is used without a null check; LoaderSuccess only calls this with a non-null element
    /// whose Tag is non-empty.
    /// </summary>
    private void ParseItem(SecurityElement parents)
    {
        if (parents.Tag.Equals("base"))
        {
            // A missing or empty attribute gives 0 before Convert.ToInt32 is reached, so only
            // non-numeric text can throw here.
            m_openlv = string.IsNullOrEmpty(parents.Attribute("openlv")) ? 0 : Convert.ToInt32(parents.Attribute("openlv"));
            m_times = string.IsNullOrEmpty(parents.Attribute("times")) ? 0 : Convert.ToInt32(parents.Attribute("times"));
            foreach (SecurityElement childElement in parents.Children)
            {
                if (null == childElement)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(childElement.Tag))
                {
                    continue;
                }

                CXMLDoleUnitConfig item = new CXMLDoleUnitConfig();
                item.Init(childElement);
                // Dictionary.Add throws on a repeated num. The throw reaches the catch in
                // LoaderSuccess, so later children and later top-level elements are not read.
                m_mapItem.Add(item.num, item);
            }

        }
    }


    #endregion

    #region Config辅助方法
    public CXMLDoleUnitConfig GetConfig(int num)
    {
        // TryGetValue leaves item null when num is absent, so a null result means no entry.
        CXMLDoleUnitConfig item;
        m_mapItem.TryGetValue(num, out item);
        return item;
    }

    #endregion
}
