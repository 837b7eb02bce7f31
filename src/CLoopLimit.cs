using UnityEngine;

/// <summary>
/// Guard for parsing loops over file data: each CheckLoop counts one pass, and once MAX_LOOP passes
/// have been counted it answers false, so a loop that would not end on bad data stops. The first
/// refusal is logged.
/// </summary>
public class CLoopLimit
{
	public const int MAX_LOOP = 1000000;

	private int m_nLoop = 0;

	public bool CheckLoop()
	{
		if (m_nLoop >= MAX_LOOP)
		{
			if (m_nLoop == MAX_LOOP)
			{
				Debug.LogError("CLoopLimit: loop stopped after " + MAX_LOOP + " passes");
				++m_nLoop;
			}
			return false;
		}
		++m_nLoop;
		return true;
	}
}
