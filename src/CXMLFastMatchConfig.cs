/*
 * Loads fast_match.xml and answers lookups for fast matches. LoaderSuccess clears the three lists,
 * decodes the bytes as UTF-8 and parses them with SecurityParser. It passes each top-level "open"
 * element to ParseOpen, which reads init_multiple and sorts the children by tag into the multiple,
 * room and match lists. GetFastMatchBet, GetRoom and GetMatch then scan those lists linearly in
 * file order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Xml;
using System.Security;
using UnityEngine;

public class CXMLFastMatchConfig : SingletonConfig<CXMLFastMatchConfig>, IConfigLoaderInTime
{
    public string strFileName = "fast_match.xml";

    /// <summary>
    /// Set from the init_multiple attribute of an "open" element; a missing attribute gives 0.
    /// </summary>
    public int nInitMultiple = 0;
    public List<CXMLFastMatchMultipleUnitConfig> lstMultiple = new List<CXMLFastMatchMultipleUnitConfig>();
    public List<CXMLFastMatchRoomUnitConfig> lstRoom = new List<CXMLFastMatchRoomUnitConfig>();
    public List<CXMLFastMatchMatchUnitConfig> lstMatch = new List<CXMLFastMatchMatchUnitConfig>();

    public enum QUICK_TYPE
    {
        QUICK_EIGHT = 8,
        QUICK_FORTY = 40,
    };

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
        // The empty catch stops the load at the first exception, such as a non-numeric attribute,
        // keeping the items already added.
        try
        {
            lstMultiple.Clear();
            lstRoom.Clear();
            lstMatch.Clear();
            string xmlData = System.Text.Encoding.UTF8.GetString(buf);
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(xmlData);
            SecurityElement rootElement = parser.ToXml();
            if (null == rootElement)
            {
                return;
            }

            foreach (SecurityElement pFirstElement in rootElement.Children)
            {
                if (null == pFirstElement)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(pFirstElement.Tag))
                {
                    continue;
                }

                // Other top-level tags are ignored. If there are several "open" elements, their
                // children append to the same lists and the last one sets nInitMultiple.
                if (pFirstElement.Tag.Equals("open"))
                {
                    ParseOpen(pFirstElement);
                }
            }
        }
        catch (Exception)
        {
        }
    }
    #endregion

    private void ParseOpen(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        nInitMultiple = Convert.ToInt32(element.Attribute("init_multiple"));
        foreach (SecurityElement pChildElement in element.Children)
        {
            if (null == pChildElement)
            {
                continue;
            }
            if (string.IsNullOrEmpty(pChildElement.Tag))
            {
                continue;
            }

            // Children with any other tag are skipped.
            if (pChildElement.Tag.Equals("multiple"))
            {
                CXMLFastMatchMultipleUnitConfig item = new CXMLFastMatchMultipleUnitConfig();
                item.Init(pChildElement);
                lstMultiple.Add(item);
            }
            else if (pChildElement.Tag.Equals("room"))
            {
                CXMLFastMatchRoomUnitConfig item = new CXMLFastMatchRoomUnitConfig();
                item.Init(pChildElement);
                lstRoom.Add(item);
            }
            else if (pChildElement.Tag.Equals("match"))
            {
                CXMLFastMatchMatchUnitConfig item = new CXMLFastMatchMatchUnitConfig();
                item.Init(pChildElement);
                lstMatch.Add(item);
            }
        }
    }

    /// <summary>
    /// 获取快速比赛的倍数 
    /// </summary>
    /// <param name="nBulletNum"></param>
    /// <returns></returns>
    public int GetFastMatchBet(int nBulletNum)
    {
        // result keeps being overwritten, so the value comes from the last entry in file order
        // whose nSurplusBulletNum is at least nBulletNum. Example: with entries (100, add 2) then
        // (50, add 3), 40 bullets matches both and returns 3. 80 matches only the first and
        // returns 2. 200 matches none and returns 0.
        int result = 0;
        for (int i = 0; i < lstMultiple.Count; i++)
        {
            if (lstMultiple[i].nSurplusBulletNum >= nBulletNum)
            {
                result = lstMultiple[i].nAddMultiple;
            }
        }
        return result;
    }

    /// <summary>
    /// 获取房间配置
    /// </summary>
    /// <param name="nCompetitions"></param>
    /// <returns></returns>
    public CXMLFastMatchRoomUnitConfig GetRoom(int nCompetitions)
    {
        // Returns the first non-null room whose nCompetitions matches, or null when none does.
        for (int i = 0; i < lstRoom.Count; i++)
        {
            if (lstRoom[i] != null && lstRoom[i].nCompetitions == nCompetitions)
            {
                return lstRoom[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 获取对局 
    /// </summary>
    /// <param name="nCompetitions"></param>
    /// <returns></returns>
    public CXMLFastMatchMatchUnitConfig GetMatch(int nCompetitions, int nRoomType)
    {
        // Both nCompetitions and nRoomType must match; the first hit in file order is returned, or
        // null.
        for (int i = 0; i < lstMatch.Count; i++)
        {
            if (lstMatch[i] != null && lstMatch[i].nCompetitions == nCompetitions && lstMatch[i].nRoomType == nRoomType)
            {
                return lstMatch[i];
            }
        }

        return null;
    }
}
