/*
 * Loads the sail reward list from sail_reward.xml. Each top-level reward element is handed to
 * ParseReward, which turns every info child into one CXMLSailRewardUnitConfig appended in file
 * order. Other tags are ignored at both levels, and GetAllReward hands out the result.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;

public class CXMLSailRewardConfig : SingletonConfig<CXMLSailRewardConfig>, IConfigLoaderInTime
{
    const string constfileName = "sail_reward.xml";

    List<CXMLSailRewardUnitConfig> lstConfig = new List<CXMLSailRewardUnitConfig>();

    public string strFileName = constfileName;

    public bool IsNeedConvertEncoding()
    {
        return false;
    }


    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    /// <summary>
    /// Errors are caught and end the load silently, with the list holding the entries added before
    /// the failure.
    /// </summary>
    public void LoaderSuccess(String strFileName, byte[] buf)
    {
        try
        {
            // 清空
            lstConfig.Clear();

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
                if (childElement.Tag.Equals("reward"))
                {
                    ParseReward(childElement);
                }
            }
        }
        catch (Exception ex)
        {

        }


    }

    private void ParseReward(SecurityElement element)
    {
        if (element == null)
            return;
        // Several reward elements all append to the same list, so their info entries are joined in
        // file order.
        foreach (SecurityElement childElement in element.Children)
        {
            if (childElement == null)
                continue;
            if (string.IsNullOrEmpty(childElement.Tag))
                continue;
            if (childElement.Tag.Equals("info"))
            {
                CXMLSailRewardUnitConfig tmpAwardConfig = new CXMLSailRewardUnitConfig();
                tmpAwardConfig.Init(childElement);
                lstConfig.Add(tmpAwardConfig);
            }
        }
    }


    /// <summary>
    /// Returns the live list rather than a copy; the next load clears it in place, so a reference
    /// held by a caller sees the new contents.
    /// </summary>
    public List<CXMLSailRewardUnitConfig> GetAllReward()
    {
        return lstConfig;
    }

}
