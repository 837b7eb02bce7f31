/*
 * Reads one task config from a SecurityElement. Four integer attributes come from the element
 * itself. Every "taskinfo" child is parsed by CXMLAllPeopleUnitTaskSubInfoConfig.Init and stored
 * in dictTaskInfo under its task number.
 */
using System;
using System.Collections.Generic;
using System.Security;

public class CXMLAllPeopleUnitTaskConfig
{
	private int m_nTaskRank;
	private int m_nUseBulletNum;
	private int m_nTaskScore;
	private int m_nTaskTime;
	/// <summary>
	/// Keyed by nTaskNum. A later "taskinfo" with the same number replaces the earlier one, and a
	/// child without task_number is stored under key 0.
	/// </summary>
	public Dictionary<int, CXMLAllPeopleUnitTaskSubInfoConfig> dictTaskInfo = new Dictionary<int, CXMLAllPeopleUnitTaskSubInfoConfig>();

	public CXMLAllPeopleUnitTaskConfig()
	{

	}

	public int nTaskRank
	{
		get { return m_nTaskRank; }
	}
	public int nUseBulletNum
	{
		get { return m_nUseBulletNum; }
	}
	public int nTaskScore
	{
		get { return m_nTaskScore; }
	}
	public int nTaskTime
	{
		get { return m_nTaskTime; }
	}

	public void Init(SecurityElement element)
	{
		if (element == null)
		{
			return;
		}

		// A missing or empty attribute yields 0, but a non-numeric value makes Convert.ToInt32
		// throw a FormatException.
		m_nTaskRank = !string.IsNullOrEmpty(element.Attribute("taskrank")) ? System.Convert.ToInt32(element.Attribute("taskrank")) : 0;
		m_nUseBulletNum = !string.IsNullOrEmpty(element.Attribute("usebullet_num")) ? System.Convert.ToInt32(element.Attribute("usebullet_num")) : 0;
		m_nTaskScore = !string.IsNullOrEmpty(element.Attribute("task_score")) ? System.Convert.ToInt32(element.Attribute("task_score")) : 0;
		m_nTaskTime = !string.IsNullOrEmpty(element.Attribute("task_time")) ? System.Convert.ToInt32(element.Attribute("task_time")) : 0;
		
		// The dictionary is not cleared here, so calling Init twice merges both elements' entries
		// into the same dictionary.
		foreach (SecurityElement child in element.Children)
		{
			if (child == null || string.IsNullOrEmpty(child.Tag))
			{
				continue;
			}
			if (child.Tag.Equals("taskinfo"))
			{
				CXMLAllPeopleUnitTaskSubInfoConfig taskSubInfo = new CXMLAllPeopleUnitTaskSubInfoConfig();
				taskSubInfo.Init(child);

				if (dictTaskInfo.ContainsKey(taskSubInfo.nTaskNum))
				{
					dictTaskInfo[taskSubInfo.nTaskNum] = taskSubInfo;
				}
				else
				{
					dictTaskInfo.Add(taskSubInfo.nTaskNum, taskSubInfo);
				}
			}
		}
	}
}
