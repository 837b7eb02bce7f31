/*
 * Loads VIP tiers from vip.xml into a list kept in file order. Only children tagged vip are taken,
 * and each is filled through SetVipData. Queries either return that list or scan it for a battery
 * ID. A parse exception is caught and ignored, leaving the entries read before it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using Mono.Xml;
public class CXMLVIPConfig : SingletonConfig<CXMLVIPConfig>, IConfigLoaderInTime
{
    #region string
    public string strFileName = "vip.xml";
    #endregion
    #region List配置文件映射表

    /// <summary>VIP配置文件映射表</summary>
    private List<CXMLVIPUnitConfig> listVip = new List<CXMLVIPUnitConfig>();
    #endregion

    #region 添加、获取 VIP配置文件信息

    public CXMLVIPConfig() : base() { }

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
            // Cleared in place, so a list reference handed out earlier by GetAllVipData sees the
            // reloaded entries.
            listVip.Clear();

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

                    ParseFreeDraw(childElement);
                }
            }
        }
        catch (System.Exception)
        {
            //解析错误
        }
    }

    private void ParseFreeDraw(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        if (element.Tag.Equals("vip"))
        {
            CXMLVIPUnitConfig vipdata = new CXMLVIPUnitConfig();

            vipdata.SetVipData(element);

            listVip.Add(vipdata);
        }
    }

    /// <summary>
    /// Returns the internal list itself, not a copy, so changes made by the caller alter the loaded
    /// configuration.
    /// </summary>
    public List<CXMLVIPUnitConfig> GetAllVipData()
    {
        return listVip;
    }

    public int GetVIPLevByBatteryID(int nBatteryID)
    {
        // The first entry in file order with a matching BatteryId decides; for example, entries
        // (battery 5, level 2) then (battery 5, level 3) give 2. No match returns 0.
        for (int i = 0; i < listVip.Count; ++i)
        {
            if (listVip[i].BatteryId == nBatteryID)
            {
                return listVip[i].VipLevel;
            }
        }
        return 0;
    }
    #endregion
}
