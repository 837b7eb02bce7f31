/*
 * Holds the item table read from an XML file as a singleton, along with fixed item IDs.
 * LoaderSuccess decodes the bytes as UTF-8, parses them with SecurityParser and passes each tagged
 * child of the root to ParseItem. "item" elements fill mapItem keyed by nPropID, and a repeated ID
 * replaces the earlier entry. A "send" element sets the gift limit. The lookup methods read
 * mapItem or a list copied from it.
 */
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Mono.Xml;

public class CXMLItemConfig : SingletonConfig<CXMLItemConfig>, IConfigLoaderInTime
{
    public const int DEFAULT_ITEM_ID_MONEY          = 0;    // 金币
    public const int DEFAULT_ITEM_ID_ZS             = 1;    // 零钞
    public const int DEFAULT_ITEM_ID_BOMB_FISH      = 321;  // 炸弹鱼
    public const int DEFAULT_ITEM_ID_ELECTRIC_FISH  = 323;  // 电鳗
    public const int DEFAULT_ITEM_ID_BINGDONG       = 309;  // 冰冻道具未激活
    public const int DEFAULT_ITEM_ID_BINGDONG_LOCK  = 409;  // 冰冻道具激活
    public const int DEFAULT_ITEM_ID_SUODING        = 310;  // 锁定道具未激活
    public const int DEFAULT_ITEM_ID_SUODING_LOCK   = 410;  // 锁定道具激活
    public const int DEFAULT_ITEM_ID_HELU           = 364;  // 核能炮
    public const int DEFAULT_ITEM_ID_HELU_LOCK      = 464;
    public const int DEFAULT_ITEM_ID_HEDAN          = 368;  // 核弹道具
    public const int DEFAULT_ITEM_ID_QINGTONGDANTOU = 606;
    public const int DEFAULT_ITEM_ID_BAIYINDANTOU   = 607;
    public const int DEFAULT_ITEM_ID_HUANGJINDANTOU = 608;
    public const int ITEM_BAG_CAN_FENJIE_BEGIN      = 350;  // 在道具背包中可以分解的道具 开始id
    public const int ITEM_BAG_CAN_FENJIE_END        = 353;  // 在道具背包中可以分解的道具 结束id
    public const int ITEM_BAG_CAN_USE_BEGIN         = 350;  // 在道具背包中可以使用的道具 开始id
    public const int ITEM_BAG_CAN_USE_END           = 354;  // 在道具背包中可以使用的道具 结束id

    public string strFileName = "item.xml";
    public Dictionary<int, CXMLItemUnitConfig> mapItem = new Dictionary<int, CXMLItemUnitConfig>();
    private int m_nSendLimitNum = 0;//赠送限制次数

    // 构造
    public CXMLItemConfig() { }
    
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
		// Exceptions are swallowed, such as a non-numeric "send_limit_num", which leaves the items
		// parsed so far.
		try
		{
            // Reset so that a reload replaces both the earlier items and the send limit.
            mapItem.Clear();
            m_nSendLimitNum = 0;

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

                ParseItem(childElement);
            }
		}
        catch (System.Exception ex)
		{
        
		}
	}
    private void ParseItem(SecurityElement childElement)
    {
        if (null == childElement)
        {
            return;
        }

        // Tag matching is case-sensitive, and other tags are ignored.
        if (childElement.Tag.Equals("item"))
        {
            CXMLItemUnitConfig subValue = new CXMLItemUnitConfig();
            subValue.Init(childElement);

            if (mapItem.ContainsKey(subValue.nPropID))
            {
                mapItem[subValue.nPropID] = subValue;
            }
            else
            {
                mapItem.Add(subValue.nPropID, subValue);
            }
        }
        else if(childElement.Tag.Equals("send"))
        {
            // A missing attribute yields 0 through Convert.ToInt32(null); with several "send"
            // elements, the last one wins.
            m_nSendLimitNum = Convert.ToInt32(childElement.Attribute("send_limit_num"));
        }
    }
    
    public int nSendLimitNum 
    {
        get
        {
            return m_nSendLimitNum;
        }
    }

	/// <summary>
	/// Builds a new list on each call and skips null values; the order follows dictionary
	/// enumeration.
	/// </summary>
	public List<CXMLItemUnitConfig> GetItems()
	{
		List<CXMLItemUnitConfig> listMap = new List<CXMLItemUnitConfig>();
		foreach (KeyValuePair<int, CXMLItemUnitConfig> kvp in mapItem)
		{
			if (null == kvp.Value)
			{
				continue;
			}
			listMap.Add(kvp.Value);
		}
		return listMap;
	}

	public CXMLItemUnitConfig GetSingleItem(int id)
	{
		// Starts from a new default instance, so an unknown id returns that default object rather
		// than null, and GetSingleItemCost then gets that instance's nPrice instead of 0.
		CXMLItemUnitConfig cfg = new CXMLItemUnitConfig();
		List<CXMLItemUnitConfig> list = GetItems();
		if (null == list)
			return null;

		// Does a linear scan over a fresh copy of mapItem; for an ID that is present, it finds the
		// same entry as mapItem[id].
		for (int i = 0; i < list.Count; i ++)
		{
			if (id == list[i].nPropID)
			{
				cfg = list[i];
				break;
			}
		}

		return cfg;
	}

    public int GetSingleItemCost(int id)
    {
        CXMLItemUnitConfig cfg = GetSingleItem(id);
        if (null != cfg)
            return cfg.nPrice;
        return 0;
    }

    /// <summary>
    /// 获取背包的所有道具
    /// </summary>
    /// <returns></returns>
    public List<CXMLItemUnitConfig> GetAllItemInPack()
    {
        List<CXMLItemUnitConfig> listMap = new List<CXMLItemUnitConfig>();
        foreach (KeyValuePair<int, CXMLItemUnitConfig> kvp in mapItem)
        {
            // Keeps only items with a positive nInPack; a zero or negative value leaves the item
            // out of the pack list.
            if (null == kvp.Value || kvp.Value.nInPack <= 0)
            {
                continue;
            }
            listMap.Add(kvp.Value);
        }
        return listMap;
    }
}
