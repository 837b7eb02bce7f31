/*
 * Loads the first-recharge rewards from an XML file. LoaderSuccess decodes the bytes as UTF-8,
 * parses them with SecurityParser, and turns each "reward" child of the root into a
 * CXMLFirstTimeRechargeUnitConfig through SetData. Each one is appended to listFristreChargeData
 * in file order.
 */
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Mono.Xml;

public class CXMLFristTimeReChargeConfig : SingletonConfig<CXMLFristTimeReChargeConfig>, IConfigLoaderInTime
{
    public string strFileName = "fristrecharge.xml";
    public List<CXMLFirstTimeRechargeUnitConfig> listFristreChargeData = new List<CXMLFirstTimeRechargeUnitConfig>();

    //构造函数
    public CXMLFristTimeReChargeConfig()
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
        // Any parse error is swallowed, which leaves the list holding only the entries added
        // before the error.
        try
        {
            // Cleared so that a reload replaces the earlier rewards instead of appending to them.
            listFristreChargeData.Clear();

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

                ParseFreeDraw(childElement);
            }
        }
        catch (System.Exception ex)
        {

        }
    }

    private void ParseFreeDraw(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // Other tags are skipped; repeated rewards are all kept, since the list has no key.
        if (element.Tag.Equals("reward"))
        {
            CXMLFirstTimeRechargeUnitConfig config = new CXMLFirstTimeRechargeUnitConfig();
            config.SetData(element);
            listFristreChargeData.Add(config);
        }
    }
}
