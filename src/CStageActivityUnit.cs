using UnityEngine;

/// <summary>
/// A moving unit of the stage (fish, part of a combination fish): plays its animator states, follows
/// its track, flashes when hit and tints while frozen.
/// </summary>
public abstract class CStageActivityUnit : CStageAnimator
{
    protected Animator m_animator;
    protected Renderer m_bodyRender;
    protected VectorTrackInfo m_lstTrackInfo;

    // The body's own colour, read from m_renderColor the first time it was tinted.
    private Renderer m_renderColor;
    private Color m_colorBody;

    protected void AnimatorPlay(string stateName)
    {
        if (m_animator == null)
        {
            return;
        }

        float fCrossTime = CStageDefine.CROSS_TIME_WITH_SWIM;
        if (stateName == CStageDefine.ROLE_ANIMATOR_STATUS_DEAD)
        {
            fCrossTime = CStageDefine.CROSS_TIME_WITH_DEAD;
        }
        else if (stateName == CStageDefine.ROLE_ANIMATOR_STATUS_STAND)
        {
            fCrossTime = CStageDefine.CROSS_TIME_WITH_STAND;
        }
        else if (stateName == CStageDefine.ROLE_ANIMATOR_STATUS_SHOOT)
        {
            fCrossTime = CStageDefine.CROSS_TIME_WITH_SHOT;
        }
        m_animator.CrossFade(stateName, fCrossTime, CStageDefine.LAYER_ROLE_BODY, 0);
    }

    /// <summary>
    /// Track points are stored with x and y on the sea plane (world x and z) and the angle counted
    /// anticlockwise, so the angle is turned round to the engine's clockwise yaw. False when the
    /// frame lies outside the track.
    /// </summary>
    protected bool GetTrackPos(int frame, ref Vector3 vPos, ref Vector3 vRotate)
    {
        if (m_lstTrackInfo == null || frame < 0 || frame >= m_lstTrackInfo.vTrackPoint.Count)
        {
            return false;
        }

        TrackPoint point = m_lstTrackInfo.vTrackPoint[frame];
        if (point == null)
        {
            return false;
        }

        vPos = new Vector3(point.sX, 0, point.sY);
        vRotate = new Vector3(0, -point.sAngleValue, 0);
        return true;
    }

    protected void Flash()
    {
        if (m_bodyRender == null)
        {
            return;
        }

        SetBodyColor(CStageDefine.FIGHT_FLASH_COLOR);

        // A new hit restarts the flash time.
        CancelInvoke("OnResetRender");
        Invoke("OnResetRender", CStageDefine.FIGHT_FLASH_TIME);
    }

    protected void Forzen()
    {
        if (m_animator != null)
        {
            m_animator.speed = 0f;
        }

        SetBodyColor(CStageDefine.FIGHT_FORZEN_COLOR);
    }

    protected void UnForzen()
    {
        if (m_animator != null)
        {
            m_animator.speed = 1f;
        }

        RestoreBodyColor();
    }

    /// <summary>
    /// Ends a flash: the body gets its own colour back.
    /// </summary>
    protected virtual void OnResetRender()
    {
        RestoreBodyColor();
    }

    private void SetBodyColor(Color color)
    {
        if (m_bodyRender == null)
        {
            return;
        }

        if (m_renderColor != m_bodyRender)
        {
            m_renderColor = m_bodyRender;
            m_colorBody = m_bodyRender.material.color;
        }
        m_bodyRender.material.color = color;
    }

    private void RestoreBodyColor()
    {
        if (m_bodyRender != null && m_renderColor == m_bodyRender)
        {
            m_bodyRender.material.color = m_colorBody;
        }
    }
}
