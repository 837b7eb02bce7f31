/*
 * Pools the two coin popup kinds, Da and Xiao, on this panel. Awake finds one hidden template of
 * each kind among the children. Each Add call first activates the panel. It then takes a pooled
 * item whose timer is dead, or clones the template when none is free, and hands the item the show
 * time and viewport position. Finished items are never destroyed; they stay in the list and are
 * reused later.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightHUDMainPanelSubJinBi : MonoBehaviour
{
#region define
#endregion

#region field
    /// <summary>
    /// Templates found under the children "ItemDa" and "ItemXiao". They stay inactive and are only
    /// used as the source for clones.
    /// </summary>
    private FightHUDMainPanelSubJinBiItemDa uiSubDa;
    private FightHUDMainPanelSubJinBiItemXiao uiSubXiao;
    /// <summary>
    /// Every clone made so far, including ones still on screen. Reuse depends on each item's
    /// IsDead.
    /// </summary>
    private List<FightHUDMainPanelSubJinBiItemDa> lstDa = new List<FightHUDMainPanelSubJinBiItemDa>();
    private List<FightHUDMainPanelSubJinBiItemXiao> lstXiao = new List<FightHUDMainPanelSubJinBiItemXiao>();
#endregion

#region unity
    void Awake()
    {
        Utils.AttachComponentByPath<FightHUDMainPanelSubJinBiItemDa>(ref uiSubDa, this.transform, "ItemDa", false, true);
        // Hiding the template keeps it from showing as a stray coin. Clones are switched on one by
        // one in GetDaItem.
        Utils.SetActiveSafety(uiSubDa, false);

        Utils.AttachComponentByPath<FightHUDMainPanelSubJinBiItemXiao>(ref uiSubXiao, this.transform, "ItemXiao", false, true);
        Utils.SetActiveSafety(uiSubXiao, false);
    }
#endregion

#region interface
    public void AddDaItem(Vector3 vPosViewport)
    {
        // The panel is switched on before the template check, so it becomes active even when no
        // item can be shown.
        Utils.SetActiveSafety(gameObject, true);

        if (uiSubDa == null)
        {
            return;
        }

        FightHUDMainPanelSubJinBiItemDa item = GetDaItem();
        if (item != null)
        {
            item.UpdateUI(CStageDefine.JIN_BI_SHOW_TIME, vPosViewport);            
        }
    }
#endregion

#region inner
    private FightHUDMainPanelSubJinBiItemDa GetDaItem()
    {
        // Reuse comes first: the first item whose timer is not running or has run out is handed
        // back, and UpdateUI restarts it.
        for (int i = 0; i < lstDa.Count; ++i)
        {
            if (lstDa[i] != null && lstDa[i].IsDead())
            {
                return lstDa[i];
            }
        }

        // The test is strictly greater, so a new clone is still made when Count equals
        // MAX_JIN_BI_AMOUNT. The list can therefore reach MAX_JIN_BI_AMOUNT + 1 items. Past that,
        // the coin is dropped and the caller shows nothing.
        if (lstDa.Count > CStageDefine.MAX_JIN_BI_AMOUNT)
        {
            return null;
        }

        // The clone is parented to this panel and then activated, because its template source is
        // inactive.
        GameObject obj = NGUITools.AddChild(gameObject, uiSubDa.gameObject);
        obj.SetActive(true);
        NGUITools.RegisterUIEffect(obj);

        FightHUDMainPanelSubJinBiItemDa item = obj.GetComponent<FightHUDMainPanelSubJinBiItemDa>();
        lstDa.Add(item);

        return item;
    }
#endregion

#region interface
    public void AddXiaoItem(Vector3 vPosViewport)
    {
        Utils.SetActiveSafety(gameObject, true);

        if (uiSubXiao == null)
        {
            return;
        }

        FightHUDMainPanelSubJinBiItemXiao item = GetXiaoItem();
        if (item != null)
        {
            item.UpdateUI(CStageDefine.JIN_BI_SHOW_TIME, vPosViewport);
        }
    }
#endregion

#region inner
    private FightHUDMainPanelSubJinBiItemXiao GetXiaoItem()
    {
        for (int i = 0; i < lstXiao.Count; ++i)
        {
            if (lstXiao[i] != null && lstXiao[i].IsDead())
            {
                return lstXiao[i];
            }
        }

        // Same cap as the Da pool, applied separately, so each kind can hold up to
        // MAX_JIN_BI_AMOUNT + 1 items.
        if (lstXiao.Count > CStageDefine.MAX_JIN_BI_AMOUNT)
        {
            return null;
        }

        GameObject obj = NGUITools.AddChild(gameObject, uiSubXiao.gameObject);
        obj.SetActive(true);
        NGUITools.RegisterUIEffect(obj);

        FightHUDMainPanelSubJinBiItemXiao item = obj.GetComponent<FightHUDMainPanelSubJinBiItemXiao>();
        lstXiao.Add(item);

        return item;
    }
#endregion
}
