/*
 * Loads VIP lucky draw settings: a single draw cost and two lists built from the same unit type,
 * one from vipinfo elements and one from draw elements. LoaderSuccess clears both lists, parses
 * the UTF-8 bytes and routes each tagged root child to ParseSignin by tag. The getters expose the
 * lists but return null rather than an empty list. GetReward searches the rewards by Id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using Mono.Xml;
public class CXMLVIPLuckDrawConfig : SingletonConfig<CXMLVIPLuckDrawConfig>, IConfigLoaderInTime
{
    public int DrawCost { get { return m_DrawCost; } }
    #region string
    /// <summary>
    /// Set only from a base element. It is not reset on reload, so a file without base keeps the
    /// previous value, and a base lacking drawcost gives 0.
    /// </summary>
    private int m_DrawCost;
    public string strFileName = "vipluckdraw.xml";
    #endregion
    #region List配置文件映射表

    /// <summary>配置文件映射表</summary>
    private List<CXMLVIPLuckDrawUnitConfig> listIVIPLuckDrawNum = new List<CXMLVIPLuckDrawUnitConfig>();
    private List<CXMLVIPLuckDrawUnitConfig> listVIPRewards = new List<CXMLVIPLuckDrawUnitConfig>();

    #endregion

    #region 添加、获取 配置文件信息

    public CXMLVIPLuckDrawConfig() : base() { }

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)  // xml文件加载成功
    {
        try
        {
            listIVIPLuckDrawNum.Clear();
            listVIPRewards.Clear();
            string strContent = System.Text.Encoding.UTF8.GetString(buf);

            SecurityParser loader = new SecurityParser();
            loader.LoadXml(strContent);

            SecurityElement root = loader.ToXml();

            if (root == null)
            {
                return;
            }

            foreach (SecurityElement childElement in root.Children)
            {
                if (childElement == null)
                {

                }
                else
                {
                    if (string.IsNullOrEmpty(childElement.Tag))
                    {
                        continue;
                    }

                    ParseSignin(childElement);
                }
            }
        }
        catch (System.Exception)
        {
            //解析错误
        }
    }

    private void ParseSignin(SecurityElement childElement)
    {
        if (childElement == null)
        {
            return;
        }

        if (childElement.Tag.Equals("base"))
        {
            m_DrawCost = Convert.ToInt32(childElement.Attribute("drawcost"));
        }
        else if (childElement.Tag.Equals("vipinfo"))
        {

            // Filled through SetVipLuckNums, while draw elements go through SetRewards into the
            // other list; tags other than base, vipinfo and draw are ignored.
            CXMLVIPLuckDrawUnitConfig luckDrawNum = new CXMLVIPLuckDrawUnitConfig();
            luckDrawNum.SetVipLuckNums(childElement);
            listIVIPLuckDrawNum.Add(luckDrawNum);
        }
        else if (childElement.Tag.Equals("draw"))
        {
            CXMLVIPLuckDrawUnitConfig luckReward = new CXMLVIPLuckDrawUnitConfig();
            luckReward.SetRewards(childElement);
            listVIPRewards.Add(luckReward);

        }
    }

    public List<CXMLVIPLuckDrawUnitConfig> GetVIPLuckDrawNum()
    {
        // Returns null, not an empty list, when no vipinfo element was loaded, so callers must
        // check for null; otherwise the internal list is returned directly.
        if (listIVIPLuckDrawNum == null || listIVIPLuckDrawNum.Count == 0)
        {
            return null;
        }
        return listIVIPLuckDrawNum;
    }
    public List<CXMLVIPLuckDrawUnitConfig> GetVIPLuckRewards()
    {
        if (listVIPRewards == null || listVIPRewards.Count == 0)
        {
            return null;
        }
        return listVIPRewards;
    }
    public CXMLVIPLuckDrawUnitConfig GetReward(int index)
    {
        // Starts as a fresh default instance, so an Id with no match returns that instance instead
        // of null; the first matching reward replaces it.
        CXMLVIPLuckDrawUnitConfig reward = new CXMLVIPLuckDrawUnitConfig();
        for (int i = 0; i < listVIPRewards.Count; i++)
        {
            if (listVIPRewards[i].Id == index)
            {
                reward = listVIPRewards[i];
                break;
            }
        }
        return reward;
    }
    #endregion
}
