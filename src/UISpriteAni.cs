using UnityEngine;

/// <summary>
/// Frame animation on the UISprite of its object: frames are the atlas sprites named prefix + index,
/// from nStartFrame to nEndFrame, each shown fFrameTime seconds. A looping animation starts over after
/// the last frame; otherwise it stops on the last frame.
/// </summary>
public class UISpriteAni : MonoBehaviour
{
	private UISprite m_sprite;
	private CTimer m_timerFrame = new CTimer();
	private string m_strPrefix = string.Empty;
	private int m_nStartFrame = 0;
	private int m_nEndFrame = 0;
	private int m_nCurFrame = 0;
	private bool m_bLoop = false;

	void Awake()
	{
		m_sprite = GetComponent<UISprite>();
	}

	void Update()
	{
		if (!m_timerFrame.ToNextTime())
		{
			return;
		}

		if (m_nCurFrame < m_nEndFrame)
		{
			++m_nCurFrame;
		}
		else if (m_bLoop)
		{
			m_nCurFrame = m_nStartFrame;
		}
		else
		{
			m_timerFrame.Clear();
			return;
		}
		ShowFrame();
	}

	public void StartAni(string strPrefix, int nStartFrame, int nEndFrame, bool bLoop, float fFrameTime)
	{
		m_strPrefix = strPrefix;
		m_nStartFrame = nStartFrame;
		m_nEndFrame = nEndFrame;
		m_bLoop = bLoop;
		m_nCurFrame = nStartFrame;
		ShowFrame();
		m_timerFrame.Startup(fFrameTime);
	}

	private void ShowFrame()
	{
		if (m_sprite == null)
		{
			m_sprite = GetComponent<UISprite>();
		}
		if (m_sprite != null)
		{
			m_sprite.spriteName = m_strPrefix + m_nCurFrame;
		}
	}
}
