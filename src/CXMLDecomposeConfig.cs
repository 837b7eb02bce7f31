/*
 * Loads the decompose table from XML bytes and serves lookups over it. LoaderConfig asks the
 * SingletonConfig base to load strFileName. LoaderSuccess then receives the bytes, decodes them as
 * UTF-8, parses them with SecurityParser and hands each tagged top-level element to
 * ParseDecompose. Only an "open" element is used: its attributes set the two open values, and each
 * of its children becomes a CXMLDecomposeUnitConfig stored by nID. Every reload first empties the
 * map and zeroes both values, so nothing from an earlier load survives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Xml;
using System.Security;

public class CXMLDecomposeConfig : SingletonConfig<CXMLDecomposeConfig>, IConfigLoaderInTime
{
    public string strFileName = "decompose.xml";

    #region 变量信息

    /// <summary>
    /// Keyed by each unit's nID; a later entry with the same nID replaces the earlier one rather
    /// than throwing.
    /// </summary>
    public Dictionary<int, CXMLDecomposeUnitConfig> mapDecompose = new Dictionary<int, CXMLDecomposeUnitConfig>();
    private int m_nOpenLev = 0;
    private int m_nOpenMultiple = 0;

    #endregion

    #region 键值类型

    #endregion

    #region 公开属性

    public int nOpenLev
    {
        get { return m_nOpenLev; }
    }

    public int nOpenMultiple
    {
        get { return m_nOpenMultiple; }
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
        // Any exception, such as a FormatException from a non-numeric attribute, is swallowed by
        // the empty catch, leaving whatever was parsed before the failure in place.
        try
        {
            mapDecompose.Clear();
            m_nOpenLev = 0;
            m_nOpenMultiple = 0;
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
                ParseDecompose(firstLevelElement);
            }
        }
        catch (System.Exception)
        {
        }
    }

    private void ParseDecompose(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }
        // Other top-level tags are ignored. Convert.ToInt32 on a missing attribute, which arrives
        // as null, gives 0.
        if (element.Tag.Equals("open"))
        {
            m_nOpenLev = Convert.ToInt32(element.Attribute("openlev"));
            m_nOpenMultiple = Convert.ToInt32(element.Attribute("open_multiple"));
            // Every child is taken whatever its tag, and each one's Init decides its nID.
            foreach (SecurityElement childElement in element.Children)
            {
                CXMLDecomposeUnitConfig item = new CXMLDecomposeUnitConfig();
                item.Init(childElement);
                if (mapDecompose.ContainsKey(item.nID))
                {
                    mapDecompose[item.nID] = item;
                }
                else
                {
                    mapDecompose.Add(item.nID, item);
                }
            }
        }
    }
    #endregion

    #region Config辅助方法
    /// <summary>
    /// Linear scan over the map's values, matched on nItemID rather than on the nID key. Returns
    /// the first match in enumeration order, or null when none matches or nothing has loaded yet.
    /// </summary>
    public CXMLDecomposeUnitConfig GetDecomposeConfigByItemID(int nItemID)
    {
        foreach (var kvp in mapDecompose)
        {
            if (kvp.Value.nItemID == nItemID)
            {
                return kvp.Value;
            }
        }
        return null;
    }
    #endregion
}
