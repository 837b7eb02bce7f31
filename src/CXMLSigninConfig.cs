/*
 * Loads sign-in settings from signin.xml. LoaderSuccess resets the list and the three re-sign
 * fields, then ParseSignin reads each top-level element. The base element fills consumeItemId,
 * signNeedNum and signTines, and each accumulation element adds one entry to listSinginData.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;

public class CXMLSigninConfig : SingletonConfig<CXMLSigninConfig>, IConfigLoaderInTime
{
    const string constfileName = "signin.xml";

    /// <summary>
    /// Public and filled in file order; callers read it directly, and it is cleared at the start of
    /// every load.
    /// </summary>
    public List<CXMLSinginUnitConfig> listSinginData = new List<CXMLSinginUnitConfig>();

    public int consumeItemId;
    public int signNeedNum;
    public int signTines;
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
        try
        {
            // 清空
            listSinginData.Clear();
            // Zeroed first, so a file without a base element carries over no values from a
            // previous load.
            consumeItemId = 0;
            signNeedNum = 0;
            signTines = 0;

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

                this.ParseSignin(childElement);
            }

        }
        catch (Exception ex)
        {

        }


    }

    private void ParseSignin(SecurityElement childElement)
    {
        if (childElement == null)
            return;

        // 基础配置
        if (childElement.Tag.Equals("base"))
        {
            // This entry is built only to read its three values and is not added to
            // listSinginData; with several base elements, the last one wins.
            CXMLSinginUnitConfig tmpSinginConfig = new CXMLSinginUnitConfig();
            tmpSinginConfig.Init_Base(childElement);
            this.consumeItemId = tmpSinginConfig.ResignitemId;
            this.signNeedNum = tmpSinginConfig.Resignnum;
            this.signTines = tmpSinginConfig.Resigntines;
        }

        // 累计签到配置
        if (childElement.Tag.Equals("accumulation"))
        {
            // Each accumulation element is kept as its own entry, in file order.
            CXMLSinginUnitConfig tmpSinginConfig = new CXMLSinginUnitConfig();
            tmpSinginConfig.Init_Accumulation(childElement);
            this.listSinginData.Add(tmpSinginConfig);
        }
    }
}
