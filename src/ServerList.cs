/*
 * Describes one entry of a server list, classifies servers by ID range and parses the entry's open
 * and publish time strings.
 */
using System;

public class ServerList
{
    public int nID = 0;
    public string strName = string.Empty;
    public string strIP = string.Empty;
    public int nPort = 0;
    public string strOpenTime = string.Empty;
    public string strPubTime = string.Empty;
    public bool bNew = false;
    public bool bRecommend = false;
    public int nState = 0;

    public bool IsNormalServer()
    {
        return IsNormalServer(this.nID);
    }

    public bool IsReviewServer()
    {
        return IsReviewServer(this.nID);
    }

    /// <summary>
    /// Any ID up to 9999, including zero and negatives, counts as normal; 10000 to 19999 are review
    /// servers, and IDs above 19999 are neither.
    /// </summary>
    public static bool IsNormalServer(int nServerID)
    {
        return (nServerID <= 9999);
    }

    public static bool IsReviewServer(int nServerID)
    {
        if (nServerID >= 10000 && nServerID <= 19999)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unparsable or empty strings fall back to the current local time instead of throwing;
    /// DateTime.Parse follows the current culture's date format.
    /// </summary>
    public DateTime GetOpenTime()
    {
        DateTime openTime = DateTime.Now;
        try
        {
            openTime = DateTime.Parse(this.strOpenTime);
        }
        catch (System.Exception)
        {
            openTime = DateTime.Now;
        }
        return openTime;
    }
    public DateTime GetPubTime()
    {
        DateTime pubTime = DateTime.Now;
        try
        {
            // Same fallback as GetOpenTime, so a bad publish time reads as now.
            pubTime = DateTime.Parse(this.strPubTime);
        }
        catch (System.Exception) 
        {
            pubTime = DateTime.Now;
        }
        return pubTime;
    }
}
