/*
 * Represents one position in the daily-task layout. Init reads the position ID and turns each
 * child element into a CXMLTaskEverydayGroupUnitConfig keyed by group ID, which gives a position →
 * group → task hierarchy that GetData exposes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Security;

public class CXMLTaskEverydayLstUnitConfig
{
    // 每日任务组信息
    private int m_nPositionID;
    // 每日任务组列表
    private Dictionary<int, CXMLTaskEverydayGroupUnitConfig> mapLstPosition = new Dictionary<int, CXMLTaskEverydayGroupUnitConfig>();

    #region 属性functions
    public int nPositionID
    {
        get { return m_nPositionID; }
    }
    #endregion

    #region  构造函数
    public CXMLTaskEverydayLstUnitConfig()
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
        // 位置ID
        m_nPositionID = Convert.ToInt32(element.Attribute("id"));
        // Each child is fully parsed, including its own task children, before it is added. A
        // repeated group ID throws ArgumentException from Dictionary.Add.
        foreach (SecurityElement lstTemp in element.Children)
        {
            // 任务组
            CXMLTaskEverydayGroupUnitConfig itemInfo = new CXMLTaskEverydayGroupUnitConfig();
            itemInfo.Init(lstTemp);
            // 读取到map中
            mapLstPosition.Add(itemInfo.nGroupID, itemInfo);
        }
    }
    #endregion

    #region 得到mapLstPosition
    public Dictionary<int, CXMLTaskEverydayGroupUnitConfig> GetData()
    {
        return mapLstPosition;
    }
    #endregion
}
