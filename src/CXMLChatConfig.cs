/*
 * Loads chat settings and a table of expression entries from an XML file. LoaderSuccess parses the
 * bytes, resets everything through Init once a root exists, and hands each tagged root child to
 * ParseChat. ParseChat reads only an open child, including its one and two sections. The
 * properties expose the limits and texts, while GetAllExpression and GetExpressionIDByPos read the
 * expression table, which is keyed by position.
 */
using Mono.Xml;
using System;
using System.Collections.Generic;
using System.Security;

public class CXMLChatConfig : SingletonConfig<CXMLChatConfig>, IConfigLoaderInTime
{
    public string strFileName = "chat.xml";
    /// <summary>
    /// Keyed by each expression entry's nPos, and filled only from the children of the two section.
    /// </summary>
    Dictionary<int, CXMLChatUnitConfig> mapChat = new Dictionary<int, CXMLChatUnitConfig>();

    private int m_nOpenMultiple;
    private int m_nOpenLev;
    private int m_nWordsMax;
    private int m_nOpenRoomTime;
    private string m_strOpenRoomDes;
    private int m_nOpenVipLev;
    private string m_strOpenVipLevDesc;
    private int m_nCDTimeContent;
    private int m_nCDTimeExpression;
    private string m_strCDTimeExpressionDesc;

    public int nOpenMultiple
    {
        get
        {
            return m_nOpenMultiple;
        }
    }

    public int nOpenLev
    {
        get
        {
            return m_nOpenLev;
        }
    }

    public int nWordsMax
    {
        get
        {
            return m_nWordsMax;
        }
    }

    public int nOpenRoomTime
    {
        get
        {
            return m_nOpenRoomTime;
        }
    }

    public string strOpenRoomDes
    {
        get
        {
            return m_strOpenRoomDes;
        }
    }

    public int nOpenVipLev
    {
        get
        {
            return m_nOpenVipLev;
        }
    }

    public string strOpenVipLevDesc
    {
        get
        {
            return m_strOpenVipLevDesc;
        }
    }

    public int nCDTimeContent
    {
        get
        {
            return m_nCDTimeContent;
        }
    }

    public int nCDTimeExpression
    {
        get
        {
            return m_nCDTimeExpression;
        }
    }

    public string strCDTimeExpressionDesc
    {
        get
        {
            return m_strCDTimeExpressionDesc;
        }
    }

    /// <summary>
    /// Resets every setting and the expression table, so a reload never mixes old and new values.
    /// </summary>
    void Init()
    {
        m_nOpenMultiple = 0;
        m_nOpenLev = 0;
        m_nWordsMax = 0;
        m_nOpenRoomTime = 0;
        m_strOpenRoomDes = string.Empty;
        m_nOpenVipLev = 0;
        m_strOpenVipLevDesc = string.Empty;
        m_nCDTimeContent = 0;
        m_nCDTimeExpression = 0;
        m_strCDTimeExpressionDesc = string.Empty;

        mapChat.Clear();
    }

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(this.strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        try
        {
            string strContent = System.Text.Encoding.UTF8.GetString(buf);
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(strContent);
            SecurityElement xmlElement = sp.ToXml();

            if (null == xmlElement)
            {
                return;
            }

            // The reset happens only after the root is parsed, so a parse that throws or yields no
            // root leaves the previous settings untouched.
            Init();
            foreach (SecurityElement node in xmlElement.Children)
            {
                if (null == node)
                    continue;

                if (string.IsNullOrEmpty(node.Tag))
                    continue;

                ParseChat(node);
            }
        }
        catch (Exception e)
        {
            
        }
    }

    void ParseChat(SecurityElement element)
    {
        if (null == element)
            return;

        if (element.Tag.Equals("open"))
        {
            // Convert.ToInt32 turns an absent attribute into 0 but throws on an empty or
            // non-numeric one. The catch in LoaderSuccess then ends the load early, keeping the
            // values read so far.
            m_nOpenMultiple = System.Convert.ToInt32(element.Attribute("open_multiple"));
            m_nOpenLev = System.Convert.ToInt32(element.Attribute("openlev"));
            foreach (SecurityElement child in element.Children)
            {
                // Children other than one and two are skipped, and under one only the time and lev
                // grandchildren are read.
                if (child.Tag.Equals("one"))
                {
                    m_nWordsMax = System.Convert.ToInt32(child.Attribute("wordsMax"));
                    m_nCDTimeContent = System.Convert.ToInt32(child.Attribute("cd_time"));

                    foreach (SecurityElement son in child.Children)
                    {
                        if (son.Tag.Equals("time"))
                        {
                            m_nOpenRoomTime = System.Convert.ToInt32(son.Attribute("open_room_time"));
                            m_strOpenRoomDes = CConfigUtilities.LocalizeConfigStr(son.Attribute("des"));
                        }
                        else if (son.Tag.Equals("lev"))
                        {
                            m_nOpenVipLev = System.Convert.ToInt32(son.Attribute("open_VipLev"));
                            m_strOpenVipLevDesc = CConfigUtilities.LocalizeConfigStr(son.Attribute("des"));
                        }

                    }
                }
                else if (child.Tag.Equals("two"))
                {
                    m_nCDTimeExpression = System.Convert.ToInt32(child.Attribute("cd_time"));
                    m_strCDTimeExpressionDesc = CConfigUtilities.LocalizeConfigStr(child.Attribute("des"));
                    // Every child of two becomes an expression entry, whatever its tag.
                    foreach (SecurityElement son in child.Children)
                    {
                        CXMLChatUnitConfig item = new CXMLChatUnitConfig();
                        item.Init(son);
                        // Add throws on a repeated nPos, so a second entry at the same position
                        // ends the whole load with only the entries read before it.
                        mapChat.Add(item.nPos, item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取表情列表
    /// </summary>
    /// <returns></returns>
    public List<CXMLChatUnitConfig> GetAllExpression()
    {
        // Returns a new list on each call, in the dictionary's enumeration order rather than
        // sorted by position.
        List <CXMLChatUnitConfig> lstChat = new List<CXMLChatUnitConfig>();
        foreach (KeyValuePair<int, CXMLChatUnitConfig> item in mapChat)
        {
            lstChat.Add(item.Value);
        }

        return lstChat;
    }

    /// <summary>
    /// 根据pos获取表情ID
    /// </summary>
    /// <param name="nPos"></param>
    /// <returns></returns>
    public int GetExpressionIDByPos(int nPos)
    {
        // Returns 0 when no expression sits at nPos, which cannot be told apart from an entry
        // whose nExpression is 0.
        CXMLChatUnitConfig config = null;
        if (mapChat.TryGetValue(nPos, out config))
        {
            return config.nExpression ;
        }
        return 0;
    }
}
