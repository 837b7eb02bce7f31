/*
 * Represents one daily-task group. Init reads the group's own attributes and then builds one
 * CXMLTaskInfoUnitConfig per child element, keyed by task ID, and GetData hands out that
 * dictionary. Groups are themselves created and keyed by group ID in
 * CXMLTaskEverydayLstUnitConfig.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Security;

public class CXMLTaskEverydayGroupUnitConfig
{
    // 每日任务组信息
    private int m_nGroupID;
    private int m_nType;
    private int m_nOpenLev;
    private int m_nIcon;
    private int m_nWeight;

    // 每日任务组列表
    private Dictionary<int, CXMLTaskInfoUnitConfig> mapTaskEverydayGroup = new Dictionary<int, CXMLTaskInfoUnitConfig>();
    
    #region 属性functions

    public int nGroupID
    {
        get { return m_nGroupID; }
    }
    public int nType
    {
        get { return m_nType; }
    }
    public int nOpenLev
    {
        get { return m_nOpenLev; }
    }
    public int nIcon
    {
        get { return m_nIcon; }
    }
    public int nWeight
    {
        get { return m_nWeight; }
    }

    #endregion

    #region  构造函数
    public CXMLTaskEverydayGroupUnitConfig()
    {
    }
    #endregion

    #region 初始化函数
    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }
        m_nGroupID = Convert.ToInt32(element.Attribute("id"));
        m_nType = Convert.ToInt32(element.Attribute("type"));
        m_nOpenLev = Convert.ToInt32(element.Attribute("openlev"));
        // 任务组icon
        m_nIcon = Convert.ToInt32(element.Attribute("icon"));
        // 任务组在位置池内的权重
        m_nWeight = Convert.ToInt32(element.Attribute("weight"));
        // Two children with the same task ID make Dictionary.Add throw ArgumentException. Calling
        // Init twice on one instance re-adds every task and throws the same way.
        foreach (SecurityElement pTaskTemp in element.Children)
        {
            // 任务Info
            CXMLTaskInfoUnitConfig itemInfo = new CXMLTaskInfoUnitConfig();
            // Children are parsed with bTaskNovice false, so their attributes are read from the
            // taskid, num and rewardId layout rather than the novice one.
            itemInfo.Init(pTaskTemp, false);
            // 读取到map中
            mapTaskEverydayGroup.Add(itemInfo.nTaskID, itemInfo);
        }

    }
    #endregion

    #region 得到mapTaskEverydayGroup
    /// <summary>
    /// Returns this instance's own dictionary, so any change a caller makes shows up in the group.
    /// </summary>
    public Dictionary<int, CXMLTaskInfoUnitConfig> GetData()
    {
        return mapTaskEverydayGroup;
    }
    #endregion
    

}
