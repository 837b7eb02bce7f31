using UnityEngine;

/// <summary>
/// Countdown polled from Update loops. Startup arms it for fInterval seconds. TimeOver answers true
/// once, on the first poll after the interval has run out, and disarms it; a cleared or never
/// started timer never times out. ToNextTime is the repeating form: it answers true each time a
/// whole interval has passed and starts the next one, so the timer stays armed.
/// </summary>
public class CTimer
{
	private float m_fInterval = 0f;
	private float m_fStartTime = 0f;
	private bool m_bActive = false;
	// Real time runs on while the game clock is scaled or paused.
	private bool m_bRealTime = false;

	public void Startup(float fInterval, bool bRealTime = false)
	{
		m_fInterval = fInterval;
		m_bRealTime = bRealTime;
		m_fStartTime = Now();
		m_bActive = true;
	}

	public void Clear()
	{
		m_bActive = false;
		m_fInterval = 0f;
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	public bool TimeOver()
	{
		if (!m_bActive)
		{
			return false;
		}

		if (Now() - m_fStartTime >= m_fInterval)
		{
			m_bActive = false;
			return true;
		}
		return false;
	}

	public bool ToNextTime()
	{
		if (!m_bActive)
		{
			return false;
		}

		float fNow = Now();
		if (fNow - m_fStartTime >= m_fInterval)
		{
			m_fStartTime = fNow;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Seconds left of the current interval; 0 once it has run out or when the timer is not armed.
	/// </summary>
	public float GetRemain()
	{
		if (!m_bActive)
		{
			return 0f;
		}
		return Mathf.Max(0f, m_fInterval - (Now() - m_fStartTime));
	}

	public float GetInterval()
	{
		return m_fInterval;
	}

	private float Now()
	{
		return m_bRealTime ? Time.realtimeSinceStartup : Time.time;
	}
}
