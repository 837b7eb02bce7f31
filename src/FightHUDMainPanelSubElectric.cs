/*
 * Runs a timed lightning effect. UpdateUI shows the panel, reads the frame interval and starts the
 * close timer from CConfig. AddItem then adds one bolt between two world positions. Update calls
 * ElectricDone when the timer runs out, which destroys every bolt and hides the panel.
 */
using UnityEngine;

/// <summary>
/// 闪电界面表现
/// </summary>
public class FightHUDMainPanelSubElectric : MonoBehaviour
{

    #region 外部变量

    #endregion

    #region 内部变量

    GameObject goItem;                  //预制节点
    CTimer timerClose = new CTimer();   //关闭计时器
    System.Collections.Generic.List<FightHUDMainPanelSubElectricItem> lstGoFish = new System.Collections.Generic.List<FightHUDMainPanelSubElectricItem>();

    /// <summary>
    /// This default is used only until UpdateUI replaces it with the configured frame interval.
    /// </summary>
    float fAniTime = 0.03f ;//动画切换时间

    #endregion

    #region 初始化

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goItem, transform, "Item");
        Utils.SetActiveSafety(goItem, false);
    }

    #endregion

    #region Update

    void Update()
    {
        if(timerClose.TimeOver())
        {
            ElectricDone();
        }
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// 启动闪电效果
    /// </summary>
    public void UpdateUI()
    {
        Utils.SetActiveSafety(gameObject, true);
        fAniTime = CConfig.Config.GetElectricFishAniTime();
        timerClose.Startup(CConfig.Config.GetElectricFishDurationTime(), false);
    }

    /// <summary>
    /// 添加一个电效果
    /// </summary>
    public void AddItem(Vector3 vPosElectric, Vector3 vPosFish)
    {
        // Bolts are added only while the panel is active, which it is from UpdateUI until
        // ElectricDone hides it.
        if(gameObject.activeSelf == false)
        {
            return;
        }

        GameObject goChild = NGUITools.AddChild(gameObject, goItem);
        goChild.SetActive(true);

        FightHUDMainPanelSubElectricItem item = goChild.GetComponent<FightHUDMainPanelSubElectricItem>();

        item.UpdateUI(fAniTime, vPosElectric, vPosFish);

        lstGoFish.Add(item);
    }

    /// <summary>
    /// 闪电攻击结束
    /// </summary>
    public void ElectricDone()
    {
        for (int i = 0; i < lstGoFish.Count; i++)
        {
            if (lstGoFish[i] != null)
            {
                Destroy(lstGoFish[i].gameObject);
            }
        }

        lstGoFish.Clear();
        Utils.SetActiveSafety(gameObject, false);
    }

    #endregion

}
