/*
 * Holds one big coin popup. It places itself at a viewport point through the UI camera and reports
 * itself dead once its show timer is not running or has expired, so the pool can reuse it.
 */
using UnityEngine;

public class FightHUDMainPanelSubJinBiItemDa : MonoBehaviour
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
            // Zeroing z keeps the popup on the UI plane whatever depth the viewport conversion
            // gives.
            vPosWorld.z = 0;
            transform.position = vPosWorld;
        }

        // Switching off then on restarts anything that runs when the object is enabled, even if
        // the item was already visible.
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
