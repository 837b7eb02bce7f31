/*
 * Reads an XML file of phone card notifications and turns each tagged child of the document's top
 * element into a unit config appended to a public list. The bytes are decoded as UTF-8 directly,
 * which matches IsNeedConvertEncoding returning false. GetPhoneCardData returns that list, and
 * continosLoginNum holds its size.
 */
using System;
using System.Collections.Generic;
using Mono.Xml;

public class CPhoneCardNotifyConfig : SingletonConfig<CPhoneCardNotifyConfig>, IConfigLoaderInTime
{
    public int continosLoginNum = 0;
    public string strFileName = @"PhoneCardNotify.xml";

    public List<CPhoneCardNotifyUnitConfig> listPhoneCardNotifyData = new List<CPhoneCardNotifyUnitConfig>();


    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        // Any exception from decoding or parsing is caught and ignored. Entries added before the
        // failure stay in the list, and continosLoginNum is left unchanged.
        try
        {
            string content = System.Text.Encoding.UTF8.GetString(buf);
            SecurityParser p = new SecurityParser();
            p.LoadXml(content);
            System.Security.SecurityElement securityElement = p.ToXml();
            if (securityElement == null)
            {
                return;
            }
            // Parsing stops unless the top element has a child tagged ExchangeNotify. The loop
            // below still walks the top element's own children, not that child's.
            System.Security.SecurityElement root = securityElement.SearchForChildByTag("ExchangeNotify");
            if (root == null)
            {
                return;
            }

            foreach (System.Security.SecurityElement childElement in securityElement.Children)
            {
                if (childElement == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(childElement.Tag))
                {
                    continue;
                }

                ParsePhonein(childElement);
            }
            // Set to the list's total size once every child has been processed.
            continosLoginNum = listPhoneCardNotifyData.Count;
        }
        catch (Exception)
        {
        }
    }

    private void ParsePhonein(System.Security.SecurityElement childElement)
    {
        if (childElement == null)
        {
            return;
        }
        CPhoneCardNotifyUnitConfig configData = new CPhoneCardNotifyUnitConfig();
        configData.SetCPhoneCardNotify(childElement);

        listPhoneCardNotifyData.Add(configData);
    }

    public List<CPhoneCardNotifyUnitConfig> GetPhoneCardData()
    {
        if (listPhoneCardNotifyData != null)
        {
            // Returns the live list rather than a copy.
            return listPhoneCardNotifyData;
        }
        return null;
    }


}
