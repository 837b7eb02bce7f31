/*
 * Spawns animated award items from a hidden template child. Each UpdateUI call clones the template
 * under this panel, activates the clone and hands it the viewport start and end points, item type
 * and count. Each clone animates and destroys itself, so several awards can be in flight at once.
 */
using UnityEngine;

public class MainHUDMainPanelSubAwardItem : MonoBehaviour {

    UIPanel uiPanel;
    MainHUDMainPanelSubAwardItemItem uiSubItem;

	// Use this for initialization
	void Awake () 
    {
        uiPanel = GetComponent<UIPanel>();
        // The template is hidden here so that only its clones are ever shown.
        Utils.AttachComponentByPath<MainHUDMainPanelSubAwardItemItem>(ref uiSubItem, transform, "Item",false,true);

        Utils.SetActiveSafety(uiSubItem, false);

	}

    public void UpdateUI(Vector3 vPosViewportStart, Vector3 vPosViewportEnd, int nItemType, int nNum)
    {
        // Raises this panel's depth on each call so the flying items draw above the other panels.
        CUIManager.singleton.ForceTopUIPanelDepth(uiPanel, 3);

        if (uiSubItem != null)
        {
            GameObject go = NGUITools.AddChild(this.gameObject, uiSubItem.gameObject);
            go.SetActive(true);
            MainHUDMainPanelSubAwardItemItem item = go.GetComponent<MainHUDMainPanelSubAwardItemItem>();
            item.UpdateUI(vPosViewportStart, vPosViewportEnd, nItemType, nNum);
        }
    }

}
