/*
 * Tracks where a horizontal NGUI scroll view sits relative to its child items. Attach adds or
 * reuses the component on the item container, snapshots its children, and hooks the parent panel's
 * clip-move callback and the scroll view's drag-finished callback. On each clip move it reports
 * every child's distance from the clip offset, as a 0..1 fraction of an item width, through
 * onUpdateItem. When a drag ends it finds the nearest child and the indices about half a panel
 * width to either side, and reports them through onScrollFinish. Children are read only in Init,
 * so they must exist before Attach is called.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public class GunUnlockScrollAdapter : MonoBehaviour
{
    private float itemWidth;

    private Transform m_trans;
    private UIPanel m_panel;
    private UIScrollView m_scroll;
    private bool m_bHorizontal;

    private List<Transform> m_lstChild = new List<Transform>();

    public delegate void OnUpdateItem(int itemIdx, float interpolate);
    private OnUpdateItem onUpdateItem;

    public delegate void OnScrollFinish(int centerIdx, int lhIdx, int rhIdx);
    private OnScrollFinish onScrollFinish;

    /// <summary>
    /// Calling Attach again reuses the component, replacing both callbacks and re-reading the child
    /// list.
    /// </summary>
    public static GunUnlockScrollAdapter Attach(GameObject goAdatper, Vector3 itemSize, OnUpdateItem onUpdateItem = null, OnScrollFinish onScrollFinish = null)
    {
        GunUnlockScrollAdapter script = goAdatper.GetComponent<GunUnlockScrollAdapter>();
        if (script == null)
        {
            script = goAdatper.AddComponent<GunUnlockScrollAdapter>();
        }
        script.Init(itemSize.x, itemSize.y, onUpdateItem, onScrollFinish);
        return script;
    }

    private void Init(float itemWidth, float itemHeight, OnUpdateItem onUpdateItem, OnScrollFinish onScrollFinish)
    {
        if (transform == null)
        {
            return;
        }

        this.itemWidth = itemWidth;
        this.onUpdateItem = onUpdateItem;
        this.onScrollFinish = onScrollFinish;
 
        m_trans = transform;
        m_panel = NGUITools.FindInParents<UIPanel>(transform);
        if (m_panel != null)
        {
            // Plain assignment replaces any earlier onClipMove handler on that panel; the same
            // holds for onDragFinished below.
            m_panel.onClipMove = new UIPanel.OnClippingMoved(OnMove);
            m_scroll = Utils.FindChildComponentByPath<UIScrollView>(m_panel.transform);
            if (m_scroll != null)
            {
                // For a vertical scroll view UpdateUI skips the index search and reports 0, 0, 0
                // when a drag ends.
                m_bHorizontal = m_scroll.movement == UIScrollView.Movement.Horizontal;
                m_scroll.onDragFinished = OnScrollStop;
            }
        }

        ResetList();
        UpdateUI(false);
    }

    private void OnMove(UIPanel panel)
    {
        UpdateUI(false);
    }

    private void OnScrollStop()
    {
        UpdateUI(true);
    }

    private void UpdateUI(bool bStopDrag)
    {
        if (m_lstChild.Count == 0 || m_scroll == null)
        {
            return;
        }

        Vector3[] localCorners = m_panel.localCorners;
        int nCenterIdx = 0;
        int nLhIdx = 0;
        int nRhIdx = 0;

        if (m_bHorizontal)
        {
            float panelOffsetX = m_panel.clipOffset.x;
            // Half the sum of the left and right corner magnitudes; corners at -300 and 300 give
            // 300.
            float panelWidth = (Mathf.Abs(localCorners[0].x) + Mathf.Abs(localCorners[2].x)) / 2f;
            float minWidth = 4f * panelOffsetX;
            // nTweak is the number of item widths in that half width; 300 / 120 rounds to 3.
            int nTweak = Mathf.RoundToInt(panelWidth / itemWidth);
            for (int i = 0; i < m_lstChild.Count; ++i)
            {
                Transform trans = m_lstChild[i];
                if (trans == null)
                {
                    continue;
                }

                // Each child's distance is measured between its local x and the panel's clip
                // offset x.
                float nChildOffset = Mathf.Abs(panelOffsetX - trans.localPosition.x);
                if (nChildOffset < minWidth)
                {
                    minWidth = nChildOffset;
                    nCenterIdx = CalIndex(i);
                }

                if (!bStopDrag && onUpdateItem != null)
                {
                    // For example, a child 60 units away with a 120 item width reports 0.5.
                    float percent = nChildOffset / itemWidth;
                    if (percent > 1)
                    {
                        percent = 1;
                    }
                    if (percent < 0)
                    {
                        percent = 0;
                    }
                    onUpdateItem(i, percent);
                }
            }

            // The side indices are clamped by CalIndex. With center 1, nTweak 3 and five children,
            // they become 0 and 4.
            nLhIdx = nCenterIdx - nTweak;
            nLhIdx = CalIndex(nLhIdx);
            nRhIdx = nCenterIdx + nTweak;
            nRhIdx = CalIndex(nRhIdx);
        }

        if (bStopDrag && onScrollFinish != null)
        {
            onScrollFinish(nCenterIdx, nLhIdx, nRhIdx);
        }
    }

    private void ResetList()
    {
        m_lstChild.Clear();
        for (int i = 0; i < m_trans.childCount; ++i)
        {
            Transform trans = m_trans.GetChild(i);
            if (trans != null)
            {
                m_lstChild.Add(trans);
            }
        }
    }

    private int CalIndex(int idx)
    {
        // Clamps the index into 0..Count-1; with an empty list it returns 0.
        if (idx >= m_lstChild.Count)
        {
            idx = m_lstChild.Count - 1;
        }
        if (idx < 0)
        {
            idx = 0;
        }
        return idx;
    }
}
