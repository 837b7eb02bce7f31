/*
 * Parses the level-up table. CXMLRoleUpLstUnitConfig reads one level element (level, experience,
 * battery speed and hp) and builds a CXMLRoleUpRewardUnitConfig for each child tagged id,
 * collecting them in lstReward. Each reward object reads its own id, item id and count from that
 * child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class CXMLRoleUpLstUnitConfig
{
    //   <level lv="1" exp="1000" battery_speed="2" hp="1"/>

    private int m_nLev = 0;
    private int m_nExp = 0;
    private int m_nBatterySpeed = 0;
    private int m_nHP = 0;

    // 升到这一级的奖励: 行的 id 子节点
    public List<CXMLRoleUpRewardUnitConfig> lstReward = new List<CXMLRoleUpRewardUnitConfig>();

    public int nLev
    {
        get { return m_nLev; }
    }
    public int nExp
    {
        get { return m_nExp; }
    }
    public int nBatterySpeed
    {
        get { return m_nBatterySpeed; }
    }
    public int nHP
    {
        get { return m_nHP; }
    }

    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        m_nLev = Convert.ToInt32(element.Attribute("lv"));
        m_nExp = Convert.ToInt32(element.Attribute("exp"));
        m_nBatterySpeed = Convert.ToInt32(element.Attribute("battery_speed"));
        m_nHP = Convert.ToInt32(element.Attribute("hp"));
        // SecurityElement.Children is null when the element has no children, so a level without
        // rewards ends here with an empty lstReward.
        if (element.Children == null)
        {
            return;
        }
        // Rewards keep the order of the child elements. Calling Init again appends another copy
        // rather than replacing the list.
        foreach (SecurityElement child in element.Children)
        {
            if (child.Tag.Equals("id"))
            {
                CXMLRoleUpRewardUnitConfig reward = new CXMLRoleUpRewardUnitConfig();
                reward.Init(child);
                lstReward.Add(reward);
            }
        }
    }
}
public class CXMLRoleUpRewardUnitConfig
{
    //<id id="1" rewardId="2110001" rewardNum="5" />

    private int m_nID = 0;
    private int m_nRewardID = 0;
    private int m_nRewardNum = 0;

    public int nID
    {
        get { return m_nID; }
    }
    public int nRewardID
    {
        get { return m_nRewardID; }
    }
    public int nRewardNum
    {
        get { return m_nRewardNum; }
    }

    /// <summary>
    /// The attribute names are case-sensitive, so rewardId and rewardNum must match exactly or the
    /// values read as 0.
    /// </summary>
    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        m_nID = Convert.ToInt32(element.Attribute("id"));
        m_nRewardID = Convert.ToInt32(element.Attribute("rewardId"));
        m_nRewardNum = Convert.ToInt32(element.Attribute("rewardNum"));
    }
}
