/*
 * Parses a task element's rank, bullet count, score and time, using 0 for empty attributes. It
 * then builds a sub-info config for each taskinfo child and files it in dictTaskInfo under that
 * child's task number.
 */
using System;
using System.Collections.Generic;

public class CXMLGrandPrixUnitTaskConfig
{
    private int m_nTaskRank = 0;
    public int nTaskRank{ get { return m_nTaskRank; } }
    private int m_nUseBulletNum = 0;
    public int nUseBulletNum{ get { return m_nUseBulletNum; } }
    private int m_nTaskScore = 0;
    public int nTaskScore{ get { return m_nTaskScore; } }
    private int m_nTaskTime = 0;
    public int nTaskTime{ get { return m_nTaskTime; } }

    /// <summary>
    /// This field is public and never cleared, so a second Init call merges into the entries left
    /// by the first.
    /// </summary>
    public Dictionary<int, CXMLGrandPrixUnitTaskSubInfoConfig> dictTaskInfo = new Dictionary<int, CXMLGrandPrixUnitTaskSubInfoConfig>();

    public void Init(System.Security.SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        m_nTaskRank = string.IsNullOrEmpty(element.Attribute("taskrank")) ? 0 : Convert.ToInt32(element.Attribute("taskrank"));
        m_nUseBulletNum = string.IsNullOrEmpty(element.Attribute("usebullet_num")) ? 0 : Convert.ToInt32(element.Attribute("usebullet_num"));
        m_nTaskScore = string.IsNullOrEmpty(element.Attribute("task_score")) ? 0 : Convert.ToInt32(element.Attribute("task_score"));
        m_nTaskTime = string.IsNullOrEmpty(element.Attribute("task_time")) ? 0 : Convert.ToInt32(element.Attribute("task_time"));

        foreach (System.Security.SecurityElement childElement in element.Children)
        {
            if (childElement == null || string.IsNullOrEmpty(childElement.Tag))
            {
                continue;
            }

            if (childElement.Tag.Equals("taskinfo"))
            {
                CXMLGrandPrixUnitTaskSubInfoConfig config = new CXMLGrandPrixUnitTaskSubInfoConfig();
                // Init reads task_number, which supplies the key used just below.
                config.Init(childElement);

                // Unlike a plain Add, this replaces an earlier entry. Two taskinfo children with
                // task_number 2 leave only the second, and children that lack task_number all
                // share key 0.
                if (dictTaskInfo.ContainsKey(config.nTaskNum))
                {
                    dictTaskInfo[config.nTaskNum] = config;
                }
                else
                {
                    dictTaskInfo.Add(config.nTaskNum, config);
                }
            }
        }
    }
}
