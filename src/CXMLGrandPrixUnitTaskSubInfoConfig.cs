/*
 * Reads a task number from the element passed in by the task config, then takes an id, a monster
 * id and a monster count from its task children, defaulting each to 0 when absent.
 */
using System;

public class CXMLGrandPrixUnitTaskSubInfoConfig
{
    private int m_nTaskNum = 0;
    public int nTaskNum{ get { return m_nTaskNum; } }
    private int m_nID = 0;
    public int nID{ get { return m_nID; } }
    private int m_nMonsterID = 0;
    public int nMonsterID{ get { return m_nMonsterID; } }
    private int m_nMonsterNum = 0;
    public int nMonsterNum{ get { return m_nMonsterNum; } }

    public void Init(System.Security.SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        m_nTaskNum = string.IsNullOrEmpty(element.Attribute("task_number")) ? 0 : Convert.ToInt32(element.Attribute("task_number"));

        // Each task child overwrites the same three fields, so only the last one counts. With no
        // task child, the id, monster id and count stay 0 while the task number is still set.
        foreach (System.Security.SecurityElement childElement in element.Children)
        {
            if (childElement == null || string.IsNullOrEmpty(childElement.Tag))
            {
                continue;
            }

            if (childElement.Tag.Equals("task"))
            {
                m_nID = string.IsNullOrEmpty(childElement.Attribute("id")) ? 0 : Convert.ToInt32(childElement.Attribute("id"));
                m_nMonsterID = string.IsNullOrEmpty(childElement.Attribute("mosterid")) ? 0 : Convert.ToInt32(childElement.Attribute("mosterid"));
                m_nMonsterNum = string.IsNullOrEmpty(childElement.Attribute("num")) ? 0 : Convert.ToInt32(childElement.Attribute("num"));
            }
        }
    }
}
