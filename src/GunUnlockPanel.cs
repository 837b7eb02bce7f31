/*
 * Shows the gun bet unlock list. When the UI manager announces this panel, InitScreen rebuilds one
 * cloned item per battery-upgrade config, laid out in a horizontal row, and attaches
 * GunUnlockScrollAdapter so that items scale as they near the center of the view. A selection pass
 * then highlights and centers the item after the player's current bet. A successful unlock event
 * reruns the same pass with the new bet and an animated scroll. m_lstItems is shared by the
 * selection pass and by the scale callback, and both index it in creation order.
 */
using System.Collections.Generic;
using UnityEngine;
using Network;

public class GunUnlockPanel : MonoBehaviour
{
    private GameObject m_goScrollAdapter;

    private GameObject m_goItem;
    private UIPanel m_panelScroll;
    private List<GunUnlockPanelSubItem> m_lstItems = new List<GunUnlockPanelSubItem>();

    /// <summary>
    /// Extra pixels added to the template width, giving the gap between neighbouring items.
    /// </summary>
    private const int ITEM_TWEAK_X = 13;

    void Awake()
    {
        CreateUI();
        // Both handlers stay registered for the component's whole lifetime, including while the
        // panel is hidden.
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", new MyEventHandler(OnShowUIToScreen));
        EventDispatcher.GameWorld.Regist("event_gun_unlock_success", new MyEventHandler(OnEventGunUnlockSuccess));
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", new MyEventHandler(OnShowUIToScreen));
        EventDispatcher.GameWorld.UnRegist("event_gun_unlock_success", new MyEventHandler(OnEventGunUnlockSuccess));
    }

    private void CreateUI()
    {
        Utils.AttachGameObjectByPath(ref m_goScrollAdapter, transform, "Guns/Scroll View/ScrollAdapter");
        Utils.AttachGameObjectByPath(ref m_goItem, transform, "Guns/Scroll View/GunItem");;
        Utils.AttachComponentByPath(ref m_panelScroll, transform, "Guns/Scroll View");

        // The template stays hidden; only its clones are shown.
        Utils.SetActiveSafety(m_goItem, false);

        Utils.UIOnClick(gameObject, "BtnClose", OnClickBtnClose);
    }

    private void InitScreen()
    {
        // A null config list leaves the panel empty. Items from an earlier call are removed first.
        for (int i = 0; i < m_lstItems.Count; ++i)
        {
            if (m_lstItems[i] != null)
            {
                NGUITools.Destroy(m_lstItems[i].gameObject);
            }
        }
        m_lstItems.Clear();
        List<CXMLBatteryUpUnitConfig> lstConfig = CConfig.XMLBatteryUp.GetAllItems();
        if (lstConfig == null)
        {
            return;
        }
        
        UIWidget widgetItem = m_goItem.GetComponent<UIWidget>();
        int startPosX = 0;
        int itemWidth = widgetItem.width + ITEM_TWEAK_X;
        int itemHeight = widgetItem.height;

        for (int i = 0; i < lstConfig.Count; ++i)
        {
            var config = lstConfig[i];
            if (config == null) continue;
            int nNeedDiamond = 0;
            // Each item's unlock cost is the previous config's nUpgradeItemNum. The first item,
            // and any item after a null entry, costs 0. Example: if config A has nUpgradeItemNum
            // 50, the next config B shows a cost of 50.
            if (i > 0)
            {
                if (lstConfig[i - 1] != null)
                {
                    nNeedDiamond = lstConfig[i - 1].nUpgradeItemNum;
                }
            }

            GameObject goItem = NGUITools.AddChild(m_goScrollAdapter, m_goItem);
            // The x position uses the config index i, not the number of items created so far, so a
            // skipped null config leaves an empty slot in the row.
            goItem.transform.localPosition = new Vector3(startPosX + itemWidth * i, 0, 0);
            GunUnlockPanelSubItem script = goItem.GetComponent<GunUnlockPanelSubItem>();
            if (script != null)
            {
                Utils.SetActiveSafety(goItem, true);
                script.SetData(config, nNeedDiamond);
                m_lstItems.Add(script);
            }
        }

        // The item size includes the spacing, so the adapter's distance-to-scale fraction matches
        // the actual layout pitch.
        GunUnlockScrollAdapter.Attach(m_goScrollAdapter, new Vector3(itemWidth, itemHeight, 0), OnUpdateItem);

        UpdateItems((int)CData.playerInfo.unGunBetValue, false);
    }

    private void UpdateItems(int nCurMaxGunBet, bool bScrollAnimation)
    {
        // nSelectedBet has three states: 0 means the current bet has not been seen yet, -1 means
        // it was just seen, and a positive value is the bet of the item after it.
        int nSelectedBet = 0;
        for (int i = 0; i < m_lstItems.Count; ++i)
        {
            GunUnlockPanelSubItem script = m_lstItems[i];
            if (script == null)
            {
                continue;
            }

            // Trace with bets 10, 20, 30 and a current bet of 20: at 10 nothing changes, at 20 the
            // value becomes -1, at 30 it becomes 30 and that item is selected.
            if (script.nGunBet == nCurMaxGunBet)
            {
                nSelectedBet = -1;
            }
            else if (nSelectedBet < 0)
            {
                nSelectedBet = script.nGunBet;
            }

            // If the current bet is the last item, or is not in the list at all, nSelectedBet is
            // still 0 or less at the last index, so the last item is selected.
            if (nSelectedBet == script.nGunBet || (nSelectedBet <= 0 && i == m_lstItems.Count - 1)) //find selection
            {
                script.UpdateUI(true);
                CenterOnItem(script.gameObject, bScrollAnimation);
            }
            else
            {
                script.UpdateUI();
            }
        }
    }

    private void OnUpdateItem(int itemIdx, float interpolate)
    {
        if (itemIdx >= m_lstItems.Count)
        {
            return;
        }

        // The adapter reports 0 for an item at the center, rising to 1 for an item one item width
        // or more away.
        interpolate = Mathf.Abs(interpolate);
        GunUnlockPanelSubItem script = m_lstItems[itemIdx];
        if (script != null)
        {
            script.ScaleMe(interpolate);
        }
    }

    private void OnClickBtnClose(GameObject go)
    {
        CUIManager.singleton.PopUIPanel(gameObject);
    }

    private void CenterOnItem(GameObject go, bool bScrollAnimation)
    {
        if (go == null)
        {
            return;
        }

        if (go != null && m_panelScroll != null && m_panelScroll.clipping != UIDrawCall.Clipping.None)
        {
            UIScrollView scrollView = m_panelScroll.GetComponent<UIScrollView>();
            // The offset is the negative of the item's position in the panel's local space, so
            // springing to it brings the item to the panel origin. Axes the scroll view cannot
            // move keep the panel's current position.
            Vector3 offset = -m_panelScroll.cachedTransform.InverseTransformPoint(go.transform.position);

            if (!scrollView.canMoveHorizontally)
            {
                Vector3 localPos = m_panelScroll.cachedTransform.localPosition;
                offset.x = localPos.x;
            }
            if (!scrollView.canMoveVertically)
            {
                offset.y = m_panelScroll.cachedTransform.localPosition.y;
            }
            if (bScrollAnimation)
            {
                // A strength of 15 gives a visible glide; 100 settles almost at once, which suits
                // the first layout.
                SpringPanel.Begin(m_panelScroll.cachedGameObject, offset, 15f);
            }
            else
            {
                SpringPanel.Begin(m_panelScroll.cachedGameObject, offset, 100);
            }
        }
    }

    private object OnShowUIToScreen(params object[] objs)
    {
        int nPanelID = EventDispatcher.GetParamValue<int>(0, objs);
        // InitScreen runs on every show, rebuilding the whole list from config.
        if (nPanelID == CUIIDDefine.UI_GUN_UNLOCK_PANEL_ID)
        {
            InitScreen();
        }

        return null;
    }

    private object OnEventGunUnlockSuccess(params object[] objs)
    {
        stNextUnlockBet stNextUnlockBetInfo = EventDispatcher.GetParamValue<stNextUnlockBet>(0, objs);
        // While the scroll view is inactive in the hierarchy, unlock events are ignored.
        if (stNextUnlockBetInfo != null && m_panelScroll.gameObject.activeInHierarchy)
        {
            UpdateItems(stNextUnlockBetInfo.usCurBetValue, true);
        }

        return null;
    }
}
