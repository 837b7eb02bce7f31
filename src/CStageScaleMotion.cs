using UnityEngine;

/// <summary>
/// A short cartoon squash of an object: its scale goes to fScale times its own and back within
/// fTime, then the motion removes itself.
/// </summary>
public class CStageScaleMotion : MonoBehaviour
{
    private Vector3 m_vScaleOrigin = Vector3.one;
    private float m_fScale = 1f;
    private float m_fTime;
    private float m_fTimePass;
    private bool m_isRun;

    void Update()
    {
        if (!m_isRun)
        {
            return;
        }

        m_fTimePass += Time.deltaTime;
        if (m_fTimePass >= m_fTime)
        {
            Stop();
            return;
        }

        // Out to fScale in the first half, back to the own scale in the second.
        float fRate = m_fTimePass / m_fTime;
        fRate = (fRate < 0.5f) ? fRate * 2 : (1 - fRate) * 2;
        transform.localScale = m_vScaleOrigin * Mathf.Lerp(1f, m_fScale, fRate);
    }

    private void Stop()
    {
        m_isRun = false;
        transform.localScale = m_vScaleOrigin;
        Destroy(this);
    }

    public void Run(float fScale, float fTime)
    {
        // A motion still running on the object (a quick second bet change) hands over the object's
        // own scale and ends, so the scale never drifts.
        m_vScaleOrigin = transform.localScale;
        CStageScaleMotion motionRunning = GetComponent<CStageScaleMotion>();
        if (motionRunning != null && motionRunning != this && motionRunning.m_isRun)
        {
            m_vScaleOrigin = motionRunning.m_vScaleOrigin;
            motionRunning.Stop();
        }

        m_fScale = fScale;
        m_fTime = fTime;
        m_fTimePass = 0f;
        m_isRun = true;
        if (m_fTime <= 0)
        {
            Stop();
        }
    }
}
