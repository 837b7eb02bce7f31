/*
 * Loads month card settings from monthcard.xml via SingletonConfig, which reads the file and hands
 * the bytes to LoaderSuccess. LoaderSuccess decodes them as UTF-8, parses the XML and passes each
 * tagged child to ParseFreeDraw, which keeps the last monthcard element. The two getters read that
 * data, returning -1 or null until it exists.
 */
using System;
using Network;

public class CXMlMonthCardConfig : SingletonConfig<CXMlMonthCardConfig>, IConfigLoaderInTime
{
    private CXMLMonthCardUnitConfig monthCardData;

    public string strFileName = "monthcard.xml";
    
	public bool IsNeedConvertEncoding()
	{
		return false;
	}

	public void LoaderConfig()
	{
		SingletonConfig<CXMlMonthCardConfig>.LoadConfigData(strFileName);
	}

	public void LoaderSuccess(string strFileName, byte[] buf)
	{
		try
		{
			string strConfig = System.Text.Encoding.UTF8.GetString(buf);
			Mono.Xml.SecurityParser sp = new Mono.Xml.SecurityParser();
            sp.LoadXml(strConfig);

            System.Security.SecurityElement se = sp.ToXml();

			if (se == null)
			{
				return;
			}

			foreach (System.Security.SecurityElement element in se.Children)
			{
				if (element == null)
				{
					continue;
				}

				if (string.IsNullOrEmpty(element.Tag))
				{
					continue;
				}

				ParseFreeDraw(element);

			}
		}
		catch (Exception)
		{
			// Any parse error ends loading silently, keeping whatever month card data was already
			// stored.
			return;
		}
	}

    private void ParseFreeDraw(System.Security.SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        // A later monthcard element replaces an earlier one, so only the last is kept.
        if (element.Tag.Equals("monthcard") == true)
        {
            CXMLMonthCardUnitConfig unit = new CXMLMonthCardUnitConfig();
            unit.SetMonthCard(element);

            if (monthCardData != null)
            {
                monthCardData = null;
            }

            monthCardData = unit;
        }
    }

    public int GetMonthCardHoldtime()
    {
        if (monthCardData == null)
            return -1;

        int holdtime = monthCardData.Holdtime;
        return holdtime;
    }

    public System.Collections.Generic.List<CXMLMonthCardRewardUnitConfig> GetMonthCardReward()
    {
        if (monthCardData == null)
        {
            return null;
        }

        System.Collections.Generic.List<CXMLMonthCardRewardUnitConfig> listReward = monthCardData.listRewrad;
        // An empty reward list is reported as null, the same as having no data.
        if (listReward == null || listReward.Count == 0)
        {
            return null;
        }
        return listReward;
    }
}

/// <summary>
/// Useful class to handle K in money
/// </summary>
class HandleMoneyUtilities
{
    /// <summary>
    /// Turns a trailing 000 into K when the string has at least four characters: 5000 gives 5K,
    /// 12000 gives 12K, while 1500 and 000 stay as they are.
    /// </summary>
    public static string HandleMoney(string money)
    {
        if (money.Length >= 4 && money.Substring(money.Length - 3) == "000")
        {
            money = money.Remove(money.Length - 3);
            money += "K";
        }
        return money;
    }
}
