/*
 * Loads the daily draw table from XML bytes into an ordered list of
 * CXMLEverydayLuckDrawUnitConfig, one per top-level "draw" element. LoaderSuccess clears the list,
 * decodes the buffer as UTF-8, parses it with SecurityParser and passes each tagged top-level
 * element to ParseSignin. ParseSignin fills each entry through SetRewards. Callers then read the
 * whole list or look up one entry by Id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Xml;
using System.Security;

public class CXMLEverydayLuckDrawConfig : SingletonConfig<CXMLEverydayLuckDrawConfig>, IConfigLoaderInTime
{
    public string strFileName = "daliylanddraw.xml";


    #region 变量信息

    /// <summary>
    /// Holds entries in file order; entries with duplicate Ids are all kept.
    /// </summary>
    private List<CXMLEverydayLuckDrawUnitConfig> listEverdayLuckDraw = new List<CXMLEverydayLuckDrawUnitConfig>();  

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
        // Exceptions are swallowed, so a failed parse leaves the entries added up to that point.
        try
        {
            listEverdayLuckDraw.Clear();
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
                ParseSignin(firstLevelElement);
            }
        }
        catch (System.Exception)
        {
        }
    }
    private void ParseSignin(SecurityElement childElement)
    {
        if (null == childElement)
        {
            return;
        }

        // Tags other than "draw" are skipped without error.
        if (childElement.Tag.Equals("draw"))
        {
            CXMLEverydayLuckDrawUnitConfig item = new CXMLEverydayLuckDrawUnitConfig();
            item.SetRewards(childElement);
            listEverdayLuckDraw.Add(item);
        }
    }

    #endregion

    #region Config辅助方法

    /// <summary>
    /// 获取每日盲抽奖物品
    /// </summary>
    /// <returns></returns>
    public List<CXMLEverydayLuckDrawUnitConfig> GetEverydayLuckDraws()
    {
        // The stored list itself is returned, so changes a caller makes to it change the loaded
        // data until the next reload clears it.
        if (null == listEverdayLuckDraw)
        {
            return null;
        }
        return listEverdayLuckDraw;
    }

    /// <summary>
    /// 获取一个盲盒的信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public CXMLEverydayLuckDrawUnitConfig GetRewardInfp(int index)
    {
        // This fresh instance is returned unchanged when no Id matches. The result is therefore
        // never null, and a miss yields a default-constructed entry.
        CXMLEverydayLuckDrawUnitConfig config = new CXMLEverydayLuckDrawUnitConfig();

        // The first entry in file order whose Id equals index wins.
        for (int i = 0; i < listEverdayLuckDraw.Count; i++)
        {
            if (listEverdayLuckDraw[i].Id == index)
            {
                config = listEverdayLuckDraw[i];
                break;
            }
        }

        return config;
    }
    #endregion
}
