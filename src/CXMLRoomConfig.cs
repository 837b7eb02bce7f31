/*
 * Loads room modes from roomInfo.xml. Each top-level mode element becomes one CXMLRoomUnitConfig
 * in file order, and the mode with nType 4 also supplies the battery limit that
 * GetNewbieRoomBatteryLimit returns.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;

public class CXMLRoomConfig : SingletonConfig<CXMLRoomConfig>, IConfigLoaderInTime
{
    const string constfileName = "roomInfo.xml";
    private int nNewbieRoomBatteryLimit;
    List<CXMLRoomUnitConfig> lstConfig = new List<CXMLRoomUnitConfig>();

    public string strFileName = constfileName;

    public bool IsNeedConvertEncoding()
    {
        return false;
    }


    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(String strFileName, byte[] buf)
    {
        // An exception while parsing or initialising a mode ends the load, leaving only the modes
        // added before it.
        try
        {
            // 清空
            lstConfig.Clear();
            // Reset together with the list, so a file without a type-4 mode reports 0.
            nNewbieRoomBatteryLimit = 0;
            // 读取文本
            String strBuf = Encoding.UTF8.GetString(buf);

            SecurityParser xmlParser = new SecurityParser();
            xmlParser.LoadXml(strBuf);
            SecurityElement doc = xmlParser.ToXml();

            if (doc == null)
                return;

            // 获取子节点
            SecurityElement childElement;
            foreach (SecurityElement childCell in doc.Children)
            {
                childElement = childCell;

                // 子节点为空
                if (childElement == null)
                    continue;
                if (string.IsNullOrEmpty(childElement.Tag))
                    continue;
                if (childElement.Tag.Equals("mode"))
                {
                    CXMLRoomUnitConfig mode = new CXMLRoomUnitConfig();
                    mode.Init(childElement);
                    lstConfig.Add(mode);
                    // If several modes have type 4, the last one's nEnterBatteryMax is kept.
                    if (mode.nType == 4) // 四号场
                    {
                        nNewbieRoomBatteryLimit = mode.nEnterBatteryMax;
                    }
                }
            }
        }
        catch (Exception ex)
        {

        }
   }

    /// <summary>
    /// Returns the first mode with the given type, or null when none matches.
    /// </summary>
    public CXMLRoomUnitConfig GetRoomByType(int nType)
    {
        for(int i=0;i< lstConfig.Count;++i)
        {
            if(lstConfig[i].nType == nType)
            {
                return lstConfig[i];
            }
        }
        return null;
    }
   public int GetNewbieRoomBatteryLimit()
    {
        return nNewbieRoomBatteryLimit;
    }
}
