/*
 * Loads the sign-in reward table. LoaderSuccess decodes the XML bytes as UTF-8 and parses them
 * with SecurityParser. Each "accumulation" child of the root becomes a CXMLLandUnitConfig filled
 * by Init_Accumulation, appended to listLandData in file order.
 */
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Mono.Xml;

public class CXMLLandConfig : SingletonConfig<CXMLLandConfig>, IConfigLoaderInTime
{
    public string strFileName = "land.xml";
    public List<CXMLLandUnitConfig> listLandData = new List<CXMLLandUnitConfig>();
    public int continosLoginNum = 0;//连续登陆的天数

    //构造函数
    public CXMLLandConfig()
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
            // Cleared so that a reload replaces the earlier rewards; continosLoginNum is updated
            // only if the loop finishes.
            listLandData.Clear();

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

                ParseSignin(childElement);
            }
            // Counts only the "accumulation" entries, so three of them give 3; if parsing throws,
            // this line is skipped and the old count remains.
            continosLoginNum = listLandData.Count;//获取奖励数量
        }
        catch (System.Exception ex)
        {

        }
    }
    private void ParseSignin(SecurityElement childElement)
    {
        if (null == childElement)
        {
            return;
        }

        if (childElement.Tag.Equals("accumulation"))
        {
            CXMLLandUnitConfig subValue = new CXMLLandUnitConfig();
            subValue.Init_Accumulation(childElement);
            listLandData.Add(subValue);
        }
    }
}
