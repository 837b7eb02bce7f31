using UnityEngine;

/// <summary>
/// Label that counts down: SetValue gives it a number of seconds, and every frame its UILabel shows
/// what is left as "mm:ss" (or "hh:mm:ss" from one hour up). At zero, or for a value of zero or
/// less, the label is left empty.
/// </summary>
public class CTimeCountDown : MonoBehaviour
{
	private UILabel m_label;
	private CTimer m_timer = new CTimer();
	private int m_nShowSecond = -1;

	void Awake()
	{
		m_label = GetComponent<UILabel>();
	}

	void Update()
	{
		if (m_timer.TimeOver())
		{
			ShowSecond(0);
		}
		else if (m_timer.IsActive())
		{
			ShowSecond(Mathf.CeilToInt(m_timer.GetRemain()));
		}
	}

	public void SetValue(long nSecond)
	{
		m_nShowSecond = -1;
		if (nSecond > 0)
		{
			m_timer.Startup(nSecond, true);
			ShowSecond((int)nSecond);
		}
		else
		{
			m_timer.Clear();
			ShowSecond(0);
		}
	}

	private void ShowSecond(int nSecond)
	{
		if (nSecond == m_nShowSecond)
		{
			return;
		}
		m_nShowSecond = nSecond;

		if (m_label == null)
		{
			m_label = GetComponent<UILabel>();
		}
		if (m_label != null)
		{
			m_label.text = nSecond > 0 ? Utils.FormatMinuteTimeBySec(nSecond, true) : string.Empty;
		}
	}
}
