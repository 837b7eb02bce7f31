/*
 * Holds one sign-in configuration entry read from XML through two separate loaders. Init_Base
 * fills the make-up sign-in fields (item, count, times), and Init_Accumulation fills the per-day
 * reward fields (day, item, count, double flag, VIP level). Neither loader touches the other's
 * fields, so a caller that needs both sets calls both on the same instance. Fields never loaded
 * stay at 0 or false, and properties expose the values read-only.
 */
using System;
using System.Security;
using UnityEngine;


/// <summary>
/// 签到配置
/// </summary>
public class CXMLSinginUnitConfig
{
    /// <summary>
    /// 补签道具ID
    /// </summary>
    private int m_ResignitemId;

    /// <summary>
    /// 对应
    /// </summary>
    private int m_Resignnum;

    /// <summary>
    /// 补签次数 
    /// </summary>
    private int m_Resigntines;

    /// <summary>
    /// 对应天 
    /// </summary>
    private int m_Day;

    /// <summary>
    /// id 
    /// </summary>
    private int m_Itemid;

    /// <summary>
    /// 个数  
    /// </summary>
    private int m_Num;

    /// <summary>
    /// 是否双倍  
    /// </summary>
    private bool m_IsDouble;

    /// <summary>
    /// 需要VIP等级 
    /// </summary>
    private int m_VipLevel;

    /// <summary>
    /// 补签道具ID 
    /// </summary>
    public int ResignitemId 
    {
        get { return m_ResignitemId; }
    }
    /// <summary>
    /// 对应数量 
    /// </summary>
    public int Resignnum 
    {
        get { return m_Resignnum; }
    }
    /// <summary>
    /// 补签计数 
    /// </summary>
    public int Resigntines 
    {
        get { return m_Resigntines; }
    }

    public int Day
    {
        get { return m_Day; }
    } 
    public int Itemid
    {
        get { return m_Itemid; }
    }
    public int Num
    {
        get { return m_Num; }
    }
    public bool IsDouble
    {
        get { return m_IsDouble; }
    }
    public int VipLevel
    {
        get { return m_VipLevel; }
    }
    public CXMLSinginUnitConfig()
    {

    }
    /// <summary>
    /// A null element leaves all three fields unchanged. A missing attribute yields 0, since
    /// Convert.ToInt32 maps a null string to 0.
    /// </summary>
    public void Init_Base(SecurityElement element)
    {
        if(element == null)
        {
            return;
        }
        m_ResignitemId = Convert.ToInt32(element.Attribute("resignitem"));
        m_Resignnum = Convert.ToInt32(element.Attribute("resignnum"));
        m_Resigntines =Convert.ToInt32(element.Attribute("resigntimes"));
    }
    public void Init_Accumulation(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }
        m_Day = Convert.ToInt32(element.Attribute("day"));
        m_Itemid = Convert.ToInt32(element.Attribute("itemid"));
        m_Num = Convert.ToInt32(element.Attribute("num"));
        // Any nonzero value counts as double: "2" gives true and "0" gives false.
        m_IsDouble = Convert.ToInt32(element.Attribute("double")) == 0 ? false : true;
        m_VipLevel = Convert.ToInt32(element.Attribute("vip"));
    }
}
