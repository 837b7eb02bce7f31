/*
 * A single lock-on marker that follows a fish. UpdateUI stores the target and the fight camera and
 * restarts the aiming effect. UpdatePos, called each frame by its owner, moves the effect to where
 * the target appears on the UI camera.
 */
using UnityEngine;

/// <summary>
/// 导弹瞄准一项表现
/// </summary>
public class FightHUDMainPanelSubDaoDanItem : MonoBehaviour
{

    #region 外部变量

    #endregion

    #region 内部变量

    GameObject goEffect;                //瞄准特效

    GameObject goTarget;                //追踪的目标
    Camera cameraTarget;                //目标摄像机

    #endregion

    #region 初始化

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goEffect, transform, "UI_MiaoZhun");
        Utils.SetActiveSafety(goEffect, false);
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// 获得当前特效锁定的目标
    /// </summary>
    public GameObject GetTarget()
    {
        return goTarget;
    }

    /// <summary>
    /// 锁定尾随跟随目标
    /// </summary>
    public bool UpdatePos()
    {
        if (cameraTarget != null && goTarget != null && goEffect != null && UICamera.mainCamera != null)
        {
            // The target's world position goes to the fight camera's viewport coordinates and back
            // to world space through the UI camera. The zero z puts the point at distance zero
            // from the UI camera.
            Vector3 v = cameraTarget.WorldToViewportPoint(goTarget.transform.position);

            v.z = 0;

            Vector3 vf = UICamera.mainCamera.ViewportToWorldPoint(v);

            goEffect.transform.position = vf;

            return true;
        }

        // In Unity a destroyed target also compares equal to null, so this returns false and the
        // owner removes the marker.
        return false;
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void UpdateUI(GameObject go)
    {
        if (go != null)
        {
            Utils.SetActiveSafety(gameObject, true);
            Utils.SetActiveSafety(goEffect, false);
            Utils.SetActiveSafety(goEffect, true);

            cameraTarget = CFightStage.singleton.GetCamera();
            goTarget = go;
        }
        else
        {
            Utils.SetActiveSafety(gameObject, false);
        }
    }

    #endregion

}
