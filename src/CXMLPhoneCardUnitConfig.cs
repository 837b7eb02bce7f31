/*
 * Describes one phone-credit exchange item loaded from an XML item element. It holds the item to
 * spend, its amount, the VIP and item-count requirements, the room it applies to, a fish id for a
 * physical bonus, and three display strings. SetPhoneCard is the only writer, and all properties
 * are read-only afterwards.
 */
using System;
using UnityEngine;
using System.Security;

public class CXMLPhoneCardUnitConfig
{ /**
     *物品id<br>
     *话费： 
	      *1130001---5元 
	      *1130002---30元 
	      *1130003---50元 
	      *1130004---100元
     *   移动卡： 
	      *1130005-----5元 
	      *1130006-----30元 
	      *1130007-----50元 
	      *1130008-----100元
     */
    private int itemID;
    /**
     * 物品需要充值的金额数量
     */
    private int value;
    /**
     * 进行充话费的最小VIP
     */
    private int minvip;
     /**
     * 拥有指定vip<br>
     * 物品ID是 1130005,1130006,1130007，1130008,这种物品使用才会拥有VIP要求。<br>
     */
    private int require_itemID;
    /**
     * 拥有指定vip<br> 最低拥有数量
     */
    private int require_itemNum;
     /**
     * 红包涉及的话费卡充值 ：这个是指定特定的种类鱼，才有实物的思路额外奖励
     */
    private int fishID;
    /**
     * 请输入您的：某手机号。。。
     */
    private string dex;
    /**
     * 进行话费充值的房间。
     */
    private int roomtype;
    /**
     * 获得话费话费兑换提示
     */
    private string itemmsg;
    /**
     * 获得实物话费兑换提示
     */
    private string fishmsg;

    public int ItemID
    {
        get { return itemID; }
    }
    public int Value
    {
        get { return value; }
    }
    public int Minvip
    {
        get { return minvip; }
    }
    public int Require_itemID
    {
        get { return require_itemID; }
    }
    public int Require_itemNum
    {
        get { return require_itemNum; }
    }
    public int FishID
    {
        get { return fishID; }
    }
    public string Dex
    {
        get { return dex; }
    }
    public int RoomType
    {
        get { return roomtype; }
    }
    public string Itemmsg
    {
        get { return itemmsg; }
    }
    public string Fishmsg
    {
        get { return fishmsg; }
    }
    /// <summary>
    /// Reads every attribute in one pass. A null element returns before any field changes, so
    /// earlier values are kept.
    /// </summary>
    public void SetPhoneCard(SecurityElement element)
    {
        //<item itemID="1130001" value="5" minvip="1" require_itemID="1130001" 
        //require_itemNum="1" roomtype="1" itemmsg="话费兑换—5元话费" fishmsg="5极寒火极" />
        if (element == null)
        {
            return;
        }

        // A numeric attribute that is absent from the element, such as fishID in the sample above,
        // comes back null and Convert.ToInt32 stores 0. A present but empty value throws
        // FormatException instead.
        itemID = Convert.ToInt32(element.Attribute("itemID"));
        value = Convert.ToInt32(element.Attribute("value"));
        minvip = Convert.ToInt32(element.Attribute("minvip"));
        require_itemID = Convert.ToInt32(element.Attribute("require_itemID"));
        require_itemNum = Convert.ToInt32(element.Attribute("require_itemNum"));
        fishID = Convert.ToInt32(element.Attribute("fishID"));
        // Text fields are stored unconverted, so an absent dex, itemmsg or fishmsg leaves the
        // field null rather than an empty string.
        dex = element.Attribute("dex");
        roomtype = Convert.ToInt32(element.Attribute("roomtype"));
        itemmsg = element.Attribute("itemmsg");
        fishmsg = element.Attribute("fishmsg");
    }
}
