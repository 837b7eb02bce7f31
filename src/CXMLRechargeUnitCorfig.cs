/*
 * Describes one shop or recharge product parsed from an XML item element. The same class serves
 * four product kinds, each with its own loader: gold packs, diamond packs, gun items and props.
 * Each loader writes only the fields its element kind carries, so fields that belong to another
 * kind keep their defaults (0 or null) for that product. Display text goes through
 * CConfigUtilities.LocalizeConfigStr before it is stored, while numeric attributes are converted
 * with Convert.ToInt32.
 */
using System;
using UnityEngine;
using System.Security;

public class CXMLRechargeUnitCorfig
{
    #region 属性
    private int m_CostEmoney;
    private int m_GoodsNum;
    private int m_IsRecommend;
    private int m_sendTimes;
    private int m_SendNum;
    private string m_GoodsName;
    private int m_ItmeID;
    private string m_sku;

    private string m_HeadID;
    private int m_HeadUseDays;
    private int m_AddChanceTime;

    private int m_ID;
    private int m_GunID;
    private int m_Num;
    private int m_GoldType;
    private int m_Price;
    private int m_FavorablePrice;
    private int m_ValidPeriod;
    private int m_IsSpecOffer;
    private int m_IsOnSale;
    private int m_IsShopShow;
    private string m_Showid;
    private string m_Dece;
    private string m_Describe;
    private int m_IsRenew;
    private int m_RenewNextID;
    private string m_Name;
    private int m_PropID;
    private int m_nExtraNum;
    private int m_nExtraTimes;
    /// <summary>
    /// All four loaders read ID from item_id, so it is the one field filled for every product kind.
    /// </summary>
    public int ID { get { return m_ID; } }
    public string Sku { get { return m_sku; } }
    /// <summary>
    /// CostEmoney, GoodsNum and SendNum are filled only by the gold and diamond loaders.
    /// </summary>
    public int CostEmoney { get { return m_CostEmoney; } }
    public int GoodsNum { get { return m_GoodsNum; } }
    /// <summary>
    /// This flag getter and the ones below treat only the stored value 1 as true; any other number,
    /// including a missing attribute read as 0, gives false.
    /// </summary>
    public bool IsRecommend { get { return m_IsRecommend == 1 ? true : false; } }
    public int SendTimes { get { return m_sendTimes; } }
    public int SendNum { get { return m_SendNum; } }
    public string GoodsName { get { return m_GoodsName; } }
    public string HeadID { get { return m_HeadID; } }
    public int HeadUseDays { get { return m_HeadUseDays; } }
    public int AddChanceTime { get { return m_AddChanceTime; } }


    public int GunID { get { return m_GunID; } }
    public int Num { get { return m_Num; } }
    public int GoldType { get { return m_GoldType; } }
    public int Price { get { return m_Price; } }
    public int FavorablePrice { get { return m_FavorablePrice; } }
    public int ValidPeriod { get { return m_ValidPeriod; } }
    public bool IsSpecOffer { get { return m_IsSpecOffer == 1 ? true : false; } }
    public bool IsOnSale { get { return m_IsOnSale == 1 ? true : false; } }
    public bool IsShopShow { get { return m_IsShopShow == 1 ? true : false; } }
    public string Showid { get { return m_Showid; } }
    public string Dece { get { return m_Dece; } }
    public string Describe { get { return m_Describe; } }
    public bool IsRenew { get { return m_IsRenew == 1 ? true : false; } }
    public int RenewNextID { get { return m_RenewNextID; } }
    public string Name { get { return m_Name; } }

    public int PropID
    {
        get
        {
            return m_PropID;
        }
    }

    public int nExtraNum
    {
        get
        {
            return m_nExtraNum;
        }
    }

    public int nExtraTimes
    {
        get
        {
            return m_nExtraTimes;
        }
    }

    #endregion
    #region 方法
    /// <summary>
    /// Loads a gold pack. data must not be null, because Attribute is called on it directly.
    /// Missing numeric attributes such as extra_num become 0, and an empty numeric attribute throws
    /// FormatException.
    /// </summary>
    public void SetGoldData(SecurityElement data)
    {
        // 		<item item_id="2110001" item_sku="item_game_goldcoin_progc_1" cost_emoney="65" goods_num="1500" 
        // 		is_recommend="1" send_num="1400" notes="" eng_name="" item_ico="" goodsname="【豪华套餐】1500金币+1400金币免费赠送" 
        // 		head_id="" head_use_days="0" add_chance_time="0"/>
        m_ID = Convert.ToInt32(data.Attribute("item_id"));
        // Convert.ToString on a string returns it as it is, so a missing sku stays null.
        m_sku = Convert.ToString(data.Attribute("item_sku"));
        m_CostEmoney = Convert.ToInt32(data.Attribute("cost_emoney"));
        m_GoodsNum = Convert.ToInt32(data.Attribute("goods_num"));
        m_IsRecommend = Convert.ToInt32(data.Attribute("is_recommend"));
        m_SendNum = Convert.ToInt32(data.Attribute("send_num"));
        // goodsname is localized before it is stored, so GoodsName holds whatever
        // LocalizeConfigStr returns for the raw attribute.
        m_GoodsName = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("goodsname")));
        // Gold packs are the only kind that read head_id and head_use_days; for diamond, gun and
        // prop items these stay null and 0.
        m_HeadID = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("head_id")));
        m_HeadUseDays = Convert.ToInt32(data.Attribute("head_use_days"));
        m_nExtraNum = Convert.ToInt32(data.Attribute("extra_num"));
        m_nExtraTimes = Convert.ToInt32(data.Attribute("extra_times"));
    }
    /// <summary>
    /// Loads a diamond pack with the same attribute names as a gold pack, except for the head
    /// fields.
    /// </summary>
    public void SetDiamondData(SecurityElement data)
    {
        // 	<item item_id="2110001" item_sku="item_game_diamond_progc_1" cost_emoney="65" goods_num="1500" 
        // 		is_recommend="1" send_num="1400" notes="" eng_name="" item_ico="" goodsname="【豪华套餐】1500钻石+1400钻石免费赠送" 
        //      head_id="" head_use_days="0" add_chance_time="0"/>
        m_ID = Convert.ToInt32(data.Attribute("item_id"));
        m_sku = Convert.ToString(data.Attribute("item_sku"));
        m_CostEmoney = Convert.ToInt32(data.Attribute("cost_emoney"));
        m_GoodsNum = Convert.ToInt32(data.Attribute("goods_num"));
        m_IsRecommend = Convert.ToInt32(data.Attribute("is_recommend"));
        m_SendNum = Convert.ToInt32(data.Attribute("send_num"));
        m_GoodsName = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("goodsname")));
        m_nExtraNum = Convert.ToInt32(data.Attribute("extra_num"));
        m_nExtraTimes = Convert.ToInt32(data.Attribute("extra_times"));
    }
    /// <summary>
    /// Loads a gun-shop entry. The sale flags and renewal data are filled only here, so they read
    /// false and 0 for every other product kind.
    /// </summary>
    public void SetShopGunData(SecurityElement data)
    {
        // 	    <item item_id="2511001" gun_id="161" name="棒棒糖星烁炮" num="3" goldtype="0" goldnum="350" favorable_price="1000"
        //      valid_period="30" is_spec_offer="0" is_on_sale="1" is_shop_show="1" showid="" dece="3倍能量;3倍金币;最近三天登录赠送3倍炮的能量、金币"
        //      describe="获得3天此炮" is_renew="0" renew_next_id="0"/>
        m_ID = Convert.ToInt32(data.Attribute("item_id"));
        m_GunID = Convert.ToInt32(data.Attribute("gun_id"));
        // name is localized the same way, and a missing attribute passes null into
        // LocalizeConfigStr.
        m_Name = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("name")));
        m_Num = Convert.ToInt32(data.Attribute("num"));
        m_GoldType = Convert.ToInt32(data.Attribute("goldtype"));
        // The goldnum attribute is stored as Price, the same field that SetShopPropData uses;
        // FavorablePrice comes from its own attribute.
        m_Price = Convert.ToInt32(data.Attribute("goldnum"));
        m_FavorablePrice = Convert.ToInt32(data.Attribute("favorable_price"));
        m_ValidPeriod = Convert.ToInt32(data.Attribute("valid_period"));
        m_IsSpecOffer = Convert.ToInt32(data.Attribute("is_spec_offer"));
        m_IsOnSale = Convert.ToInt32(data.Attribute("is_on_sale"));
        m_IsShopShow = Convert.ToInt32(data.Attribute("is_shop_show"));
        m_Showid = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("showid")));
        m_Dece = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("dece")));
        m_Describe = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("describe")));
        m_IsRenew = Convert.ToInt32(data.Attribute("is_renew"));
        m_RenewNextID = Convert.ToInt32(data.Attribute("renew_next_id"));
    }
    /// <summary>
    /// Loads a prop-shop entry. The gun-only fields stay untouched, and PropID is set only by this
    /// loader.
    /// </summary>
    public void SetShopPropData(SecurityElement data)
    {
        // 	<item item_id="1130001" name="" prop_id="21" num="1" goldtype="0" goldnum="0"
        // 		dece="" describe=""/>
        m_ID = Convert.ToInt32(data.Attribute("item_id"));
        m_Name = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("name")));
        m_PropID = Convert.ToInt32(data.Attribute("prop_id"));
        m_Num = Convert.ToInt32(data.Attribute("num"));
        m_GoldType = Convert.ToInt32(data.Attribute("goldtype"));
        m_Price = Convert.ToInt32(data.Attribute("goldnum"));
        m_Dece = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("dece")));
        m_Describe = CConfigUtilities.LocalizeConfigStr(Convert.ToString(data.Attribute("describe")));
    }
    #endregion
}
