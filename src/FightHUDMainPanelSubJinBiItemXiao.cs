/*
 * Holds one small coin popup, the same as the big one. It moves to a viewport point through the UI
 * camera, restarts by toggling active, and counts as dead when its timer is inactive or over.
 */
using UnityEngine;

public class FightHUDMainPanelSubJinBiItemXiao : MonoBehaviour
{
#region field
    CTimer m_timerShow = new CTimer();
#endregion

#region interface
    public void UpdateUI(float fShowTime, Vector3 vPosViewport)
    {
        if (UICamera.mainCamera != null)
        {
            Vector3 vPosWorld = UICamera.mainCamera.ViewportToWorldPoint(vPosViewport);
            vPosWorld.z = 0;
            this.transform.position = vPosWorld;
        }

        // The off-then-on toggle replays enable-driven effects when a still-visible item is
        // reused.
        Utils.SetActiveSafety(gameObject, false);
        Utils.SetActiveSafety(gameObject, true);

        this.m_timerShow.Startup(fShowTime);
    }
#endregion

#region interface
    public bool IsDead()
    {
        if (!this.m_timerShow.IsActive())
        {
            return true;
        }

        if (this.m_timerShow.TimeOver())
        {
            return true;
        }

        return false;
    }
#endregion
}
