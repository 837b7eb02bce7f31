/*
 * Loads the message-board entries from an XML file. LoaderSuccess decodes the bytes as UTF-8,
 * parses them with SecurityParser and passes each tagged child of the root to ParsePhonein.
 * ParsePhonein appends one CXMLMsgBoardUnitConfig per child to listMsgBoardData, in file order.
 */
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Mono.Xml;

public class CXMLMsgBoardConfig : SingletonConfig<CXMLMsgBoardConfig>, IConfigLoaderInTime
{
    public string strFileName = "msgboard.xml";
    public List<CXMLMsgBoardUnitConfig> listMsgBoardData = new List<CXMLMsgBoardUnitConfig>();
    public int continosLoginNum = 0;

    //构造函数
    public CXMLMsgBoardConfig()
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
            // Cleared so that a reload replaces the earlier entries; a parse error is swallowed
            // below, which leaves the entries read up to that point.
            listMsgBoardData.Clear();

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

        // There is no tag check here, so every tagged child of the root becomes an entry, whatever
        // its name.
        CXMLMsgBoardUnitConfig subValue = new CXMLMsgBoardUnitConfig();
        subValue.Init(childElement);
        listMsgBoardData.Add(subValue);

    }

    public List<CXMLMsgBoardUnitConfig> GetMsgBoardData()
    {
        // Returns the live list instance, not a copy, so callers see later reloads, and any change
        // they make affects this config.
        if (null != listMsgBoardData)
        {
            return listMsgBoardData;
        }
        return null;
    }
}
