/*
 * Holds one task definition read from an XML element in one of two attribute layouts, chosen by
 * the bTaskNovice flag passed to Init. Both layouts fill the task ID, target value, reward item
 * and reward count, but only the non-novice layout reads a monster ID and a required item. Name,
 * description and help are read the same way in both and passed through
 * CConfigUtilities.LocalizeConfigStr.
 */
using System;
using UnityEngine;
using System.Security;

public class CXMLTaskInfoUnitConfig
{
    // 任务信息
    private int m_nTaskID;
    // 任务怪物
    private int m_nMonsterID;
    // 任务Value
    private int m_nValue;
    // 任务奖励道具ID
    private int m_nRewardID;
    // 任务奖励道具数量
    private int m_nRewardNum;
    // 任务名称
    private string m_strName;
    // 任务描述
    private string m_strDesc;
    // 任务帮助
    private string m_strHelp;
    // 所需道具ID
    private int m_nNeedItemID;

    #region 属性functions

    public int nTaskID
    {
        get { return m_nTaskID; }
    }
    public int nMonsterID
    {
        get { return m_nMonsterID; }
    }
    public int nValue
    {
        get { return m_nValue; }
    }
    public int nRewardID
    {
        get { return m_nRewardID; }
    }
    public int nRewardNum
    {
        get { return m_nRewardNum; }
    }
    public string strName
    {
        get { return m_strName; }
    }
    public string strDesc
    {
        get { return m_strDesc; }
    }
    public string strHelp
    {
        get { return m_strHelp; }
    }
    public int nNeedItemID
    {
        get { return m_nNeedItemID; }
    }
 
    #endregion

    #region  构造函数
    public CXMLTaskInfoUnitConfig()
    {
    }
    #endregion

    #region 初始化函数
    public void Init(SecurityElement element, bool bTaskNovice)
    {
        if (element == null)
        {
            return;
        }
        // In the novice layout "num" is the reward count and "value" is the target. The other
        // layout reads the target from "num" and the count from "rewardNum". For example, num="5"
        // lands in m_nRewardNum here but in m_nValue below.
        if (bTaskNovice)
        {
            m_nTaskID = Convert.ToInt32(element.Attribute("id"));
            m_nRewardNum = Convert.ToInt32(element.Attribute("num"));
            m_nValue = Convert.ToInt32(element.Attribute("value"));
            m_nRewardID = Convert.ToInt32(element.Attribute("itemid"));
        }
        else
        {
            m_nTaskID = Convert.ToInt32(element.Attribute("taskid"));
            // An absent monsterid leaves m_nMonsterID untouched, which is 0 on a new instance.
            if (element.Attribute("monsterid") != null)
            {
                m_nMonsterID = Convert.ToInt32(element.Attribute("monsterid"));
            }
            if (element.Attribute("needitem") != null)
            {
                // needItem为-1代表不需道具，否则即为道具ID
                m_nNeedItemID = Convert.ToInt32(element.Attribute("needitem"));
            }
            else
            {
                // A missing needitem is stored as -1, the same value the XML uses for "no item
                // needed", so callers only test one value.
                m_nNeedItemID = -1;
            }
            m_nRewardNum = Convert.ToInt32(element.Attribute("rewardNum"));
            m_nValue = Convert.ToInt32(element.Attribute("num"));
            m_nRewardID = Convert.ToInt32(element.Attribute("rewardId"));
        }
        m_strName = CConfigUtilities.LocalizeConfigStr(element.Attribute("name"));
        m_strDesc = CConfigUtilities.LocalizeConfigStr(element.Attribute("desc"));
        m_strHelp = CConfigUtilities.LocalizeConfigStr(element.Attribute("help"));
    }
    #endregion
    
}
