/*
 * Displays a one-line text tip that hides itself after a configured time. Awake records the
 * starting widths of the background and the label as a baseline. Each UpdateUI widens the
 * background by however much the label grows past its own starting width, then restarts the timer.
 * Update polls the timer and deactivates the object once it runs out.
 */
using UnityEngine;

public class FightHUDMainPanelSubMatchInfoTip : MonoBehaviour
{
    private UILabel m_lblValue;
    private UISprite m_sprBG;
    /// <summary>
    /// The starting widths are read once in Awake and act as the baseline for every later resize.
    /// </summary>
    private int m_nInitWidthValue = 0;
    private int m_nInitWidthBG = 0;

    private CTimer m_timerShowTime = new CTimer();

    void Awake()
    {
        Utils.AttachComponentByPath(ref m_lblValue, this.transform, "Value");
        Utils.AttachComponentByPath(ref m_sprBG, this.transform, "bg");
        if (null != m_sprBG)
        {
            m_nInitWidthBG = m_sprBG.width;
        }
        if (null != m_lblValue)
        {
            m_nInitWidthValue = m_lblValue.width;
        }
    }

    void Update()
    {
        if (m_timerShowTime.TimeOver())
        {
            // Once the object is inactive this Update stops running, until the tip is activated
            // again.
            Utils.SetActiveSafety(gameObject, false);
        }
    }

    public void UpdateUI(string strValue)
    {
        if (null != m_lblValue)
        {
            m_lblValue.text = strValue;
            if (null != m_sprBG)
            {
                // For example, with a background of 200 and a label of 150 at start, a label of
                // 190 gives a background of 240, and a label of 120 gives 200, so the background
                // never drops below its starting width.
                if (m_lblValue.width > m_nInitWidthValue)
                {
                    m_sprBG.SetDimensions(m_nInitWidthBG + m_lblValue.width - m_nInitWidthValue, m_sprBG.height);
                }
                else
                {
                    m_sprBG.SetDimensions(m_nInitWidthBG, m_sprBG.height);
                }
            }
        }

        // Each call restarts the countdown, so a new tip extends the display time instead of
        // adding to it.
        m_timerShowTime.Startup(CConfig.Config.GetAllPeopleMatchLeftBulletTipTime());
    }
}
