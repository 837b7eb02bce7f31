/*
 * Parses one "taskinfo" element: task_number comes from the element itself, and id, mosterid and
 * num come from its "task" child.
 */
using System;
using System.Security;

public class CXMLAllPeopleUnitTaskSubInfoConfig
{

	private int m_nTaskNum;	//任务次序

	private int m_nID;	//任务ID
	private int m_nMonsterID;	//怪物ID
	private int m_nMonsterNum;	//捕获所有怪物的数量
	
	public CXMLAllPeopleUnitTaskSubInfoConfig()
	{

	}
	
	public int nTaskNum
	{
		get { return m_nTaskNum; }
	}
	public int nID
	{
		get { return m_nID; }
	}
	public int nMonsterID
	{
		get { return m_nMonsterID; }
	}
	public int nMonsterNum
	{
		get { return m_nMonsterNum; }
	}

	public void Init(SecurityElement element)
	{
		if (element == null)
		{
			return;
		}

		// A missing or empty task_number gives 0, and that value becomes the dictionary key in the
		// parent config.
		m_nTaskNum = !string.IsNullOrEmpty(element.Attribute("task_number")) ? System.Convert.ToInt32(element.Attribute("task_number")) : 0;

		foreach (SecurityElement child in element.Children)
		{
			if (child == null || string.IsNullOrEmpty(child.Tag))
			{
				continue;
			}

			// With several "task" children, each one overwrites the three fields, so the last one
			// wins; with none, the fields stay 0.
			if (child.Tag.Equals("task"))
			{
				m_nID = !string.IsNullOrEmpty(child.Attribute("id")) ? System.Convert.ToInt32(child.Attribute("id")) : 0;
				// The attribute name read here is "mosterid", and the XML must use exactly that
				// name.
				m_nMonsterID = !string.IsNullOrEmpty(child.Attribute("mosterid")) ? System.Convert.ToInt32(child.Attribute("mosterid")) : 0;
				m_nMonsterNum = !string.IsNullOrEmpty(child.Attribute("num")) ? System.Convert.ToInt32(child.Attribute("num")) : 0;
			}
		}
	}
}
