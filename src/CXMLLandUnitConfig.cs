/*
 * Reads one reward row from an XML element into read-only integers: the day, the reward item id
 * and count, the VIP bonus count and the activity index.
 */
using UnityEngine;
using System;
using System.Security;

public class CXMLLandUnitConfig
{
    /*
    <task day="1" itemid="1120004" num="5" vipnum="10" time="1"/>
    */
    private int day;
    private int itemId;
    private int itemNum;
    private int vipNum;
    private int times;
    public int Day
    {
        get { return day; }
    }
    public int ItemId
    {
        get { return itemId; }
    }
    public int ItemNum
    {
        get { return itemNum; }
    }
    public int VipNum
    {
        get { return vipNum; }
    }
    public int Times
    {
        get { return times; }
    }

    /// <summary>
    /// A null element returns early and keeps earlier values. A missing attribute becomes 0 through
    /// Convert.ToInt32, but an empty or non-numeric value throws FormatException.
    /// </summary>
    public void Init_Accumulation(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }
        day = Convert.ToInt32(element.Attribute("day"));//任务ID
        itemId = Convert.ToInt32(element.Attribute("itemid"));//奖励物品ID
        itemNum = Convert.ToInt32(element.Attribute("num"));//奖励物品数量
        vipNum = Convert.ToInt32(element.Attribute("vipnum"));//达到对应VIP可多领取的物品数量
        times = Convert.ToInt32(element.Attribute("time"));//第几个活动
    }
}
