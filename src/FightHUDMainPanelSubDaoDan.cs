/*
 * Draws a lock-on marker over each fish targeted by a missile attack. UpdateUI and AddItem clone
 * the hidden Item template once per fish. Update moves every marker each frame and destroys those
 * whose UpdatePos fails. DaoDanDone destroys all markers and hides the panel.
 */
using UnityEngine;

/// <summary>
/// 导弹界面表现
/// </summary>
public class FightHUDMainPanelSubDaoDan : MonoBehaviour
{

    #region 外部变量

    #endregion

    #region 内部变量

    GameObject goItem;                  //预制节点
    System.Collections.Generic.List<FightHUDMainPanelSubDaoDanItem> lstGoFish = new System.Collections.Generic.List<FightHUDMainPanelSubDaoDanItem>();

    #endregion

    #region 初始化

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goItem, transform, "Item");
        // The template stays inactive so that only its clones appear.
        Utils.SetActiveSafety(goItem, false);
    }

    #endregion

    #region Update

    void Update()
    {
        // Failed markers are gathered first and removed in a second pass. Removing from lstGoFish
        // inside the first loop would skip the entry after each removal.
        System.Collections.Generic.List<FightHUDMainPanelSubDaoDanItem> lstGoRemove = new System.Collections.Generic.List<FightHUDMainPanelSubDaoDanItem>();

        for(int i =0; i < lstGoFish.Count; i++)
        {
            if(lstGoFish[i] != null)
            {
                if(lstGoFish[i].UpdatePos() == false)
                {
                    lstGoRemove.Add(lstGoFish[i]);
                }
            }
        }

        for(int i = 0; i < lstGoRemove.Count; i++)
        {
            if(lstGoRemove[i] != null)
            {
                Destroy(lstGoRemove[i].gameObject);
                lstGoFish.Remove(lstGoRemove[i]);
            }
        }
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// 添加一个目标
    /// </summary>
    public void AddItem(GameObject goFish)
    {
        // A null fish or a missing template adds nothing.
        if (goFish == null || goItem == null)
        {
            return;
        }

        // The panel is activated here too, because the public AddItem can be called without
        // UpdateUI.
        Utils.SetActiveSafety(gameObject, true);

        GameObject goChild = NGUITools.AddChild(gameObject, goItem);
        goChild.SetActive(true);

        FightHUDMainPanelSubDaoDanItem item = goChild.GetComponent<FightHUDMainPanelSubDaoDanItem>();

        item.UpdateUI(goFish);

        lstGoFish.Add(item);
    }

    /// <summary>
    /// 子类生成特效
    /// </summary>
    public void UpdateUI(System.Collections.Generic.List<CFightFish> arrFish)
    {
        Utils.SetActiveSafety(gameObject, true);

        if(arrFish != null)
        {
            for(int i =0; i < arrFish.Count; i++)
            {
                if(arrFish[i] != null)
                {
                    AddItem(arrFish[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 导弹攻击结束
    /// </summary>
    public void DaoDanDone()
    {
        for (int i = 0; i < lstGoFish.Count; i++)
        {
            if (lstGoFish[i] != null)
            {
                Destroy(lstGoFish[i].gameObject);
            }
        }

        // Destroy takes effect at the end of the frame, while Clear drops the references at once.
        lstGoFish.Clear();
        Utils.SetActiveSafety(gameObject, false);
    }

    #endregion

}
