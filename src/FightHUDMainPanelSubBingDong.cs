/*
 * Each call to UpdateUI scatters four frost icons at random spots, one in each quadrant around
 * this node, within ranges read from CConfig. Awake must have found the Item1 to Item4 children
 * first.
 */
using UnityEngine;

/// <summary>
/// 冰冻界面表现
/// </summary>
public class FightHUDMainPanelSubBingDong : MonoBehaviour {

    #region 外部变量

    #endregion

    #region 内部变量

    GameObject goTip1;                    //冰冻图标显示1
    GameObject goTip2;                    //冰冻图标显示2
    GameObject goTip3;                    //冰冻图标显示3
    GameObject goTip4;                    //冰冻图标显示4

    #endregion

    #region 初始化

    void Awake() {
        Utils.AttachGameObjectByPath(ref goTip1, transform, "Item1");
        Utils.AttachGameObjectByPath(ref goTip2, transform, "Item2");
        Utils.AttachGameObjectByPath(ref goTip3, transform, "Item3");
        Utils.AttachGameObjectByPath(ref goTip4, transform, "Item4");
    }

    #endregion

    

    #region 功能函数

    /// <summary>
    /// 随机冰冻图片
    /// </summary>
    public void UpdateUI() {
        Utils.SetActiveSafety(gameObject, true);

        int nPosMaxX = CConfig.Config.GetBingDongMaxX();
        int nPosMinX = CConfig.Config.GetBingDongMinX();

        int nPosMaxY = CConfig.Config.GetBingDongMaxY();
        int nPosMinY = CConfig.Config.GetBingDongMinY();

        // Integer Random.Range excludes its upper bound. With min 100 and max 300, this icon lands
        // at x -300..-101 and y 100..299, the upper-left quadrant. The other three icons mirror it
        // into the remaining quadrants.
        goTip1.transform.localPosition = new Vector3(Random.Range(-nPosMaxX, -nPosMinX), Random.Range(nPosMinY, nPosMaxY), 0f);
        // Turning the icon off and on again restarts anything that begins when the object is
        // enabled, even if the icon was already showing.
        Utils.SetActiveSafety(goTip1, false);
        Utils.SetActiveSafety(goTip1, true);

        goTip2.transform.localPosition = new Vector3(Random.Range(-nPosMaxX, -nPosMinX), Random.Range(-nPosMaxY, -nPosMinY), 0f);
        Utils.SetActiveSafety(goTip2, false);
        Utils.SetActiveSafety(goTip2, true);

        goTip3.transform.localPosition = new Vector3(Random.Range(nPosMinX, nPosMaxX), Random.Range(nPosMinY, nPosMaxY), 0f);
        Utils.SetActiveSafety(goTip3, false);
        Utils.SetActiveSafety(goTip3, true);

        goTip4.transform.localPosition = new Vector3(Random.Range(nPosMinX, nPosMaxX), Random.Range(-nPosMaxY, -nPosMinY), 0f);
        Utils.SetActiveSafety(goTip4, false);
        Utils.SetActiveSafety(goTip4, true);
    }

    #endregion

}
