/*
 * Loads the phone-card entries from an XML file. LoaderSuccess decodes the bytes as UTF-8, parses
 * them with SecurityParser and passes each tagged child of the root to ParsePhonein. ParsePhonein
 * keeps only "phonecard" elements, fills a CXMLPhoneCardUnitConfig for each through SetPhoneCard
 * and appends it to listPhoneCardData in file order.
 */
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Mono.Xml;

public class CXMLPhoneCardConfig : SingletonConfig<CXMLPhoneCardConfig>, IConfigLoaderInTime
{
    public string strFileName = "phonecard.xml";
    public List<CXMLPhoneCardUnitConfig> listPhoneCardData = new List<CXMLPhoneCardUnitConfig>();
    public int continosLoginNum = 0;

    //构造函数
    public CXMLPhoneCardConfig()
    { }
    // 是否需要进行utf8转GB2312
    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    // 加载配置
    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    // 配置文件加载成功
    public void LoaderSuccess(string strFileName, Byte[] buf)
    {
        try
        {
            // Cleared so that a reload replaces the earlier cards; a swallowed parse error leaves
            // only the cards read so far.
            listPhoneCardData.Clear();

            string strXml = Encoding.UTF8.GetString(buf);
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(strXml);
            SecurityElement element = sp.ToXml();
            if (null == element)
            {
                return;
            }

            foreach (SecurityElement childElement in element.Children)
            {
                if (null == childElement)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(childElement.Tag))
                {
                    continue;
                }

                ParsePhonein(childElement);
            }
            // Set to the number of "phonecard" entries, for example 4 for four cards, and only
            // after the loop completes without an exception.
            continosLoginNum = listPhoneCardData.Count;
        }
        catch (System.Exception ex)
        {

        }
    }

    private void ParsePhonein(SecurityElement childElement)
    {
        if (null == childElement)
        {
            return;
        }

        // The match is case-sensitive, and elements with other tags add nothing.
        if (childElement.Tag.Equals("phonecard"))
        {
            CXMLPhoneCardUnitConfig subValue = new CXMLPhoneCardUnitConfig();
            subValue.SetPhoneCard(childElement);
            listPhoneCardData.Add(subValue);

        }
    }

    public List<CXMLPhoneCardUnitConfig> GetPhoneCardData()
    {
        // Returns the live list rather than a copy, so any change a caller makes affects this
        // config.
        if (null != listPhoneCardData)
        {
            return listPhoneCardData;
        }
        return null;
    }
}
