using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycled items of a scroll view, placed on the object under the scroll view. InitChilds builds a
/// pool of items, each holding a line of cells cloned from a template and named "0", "1", ... A grid
/// of one row runs sideways and one of one column runs downwards; other grids follow the scroll
/// view's movement. Items are nItemSize apart along the scroll direction; as the view scrolls, an
/// item that leaves it moves to the free place on the other side and is handed its new data index
/// through onInitializeItem. Indexes stay within minIndex..maxIndex.
/// </summary>
public class ScrollViewWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public OnInitializeItem onInitializeItem;
	public int minIndex = 0;
	public int maxIndex = 0;

	private UIScrollView m_scrollView;
	private bool m_bHorizontal = false;
	private int m_nItemSize = 0;
	private List<Transform> m_lstItem = new List<Transform>();
	// Data index each item currently shows, by position in m_lstItem.
	private List<int> m_lstRealIndex = new List<int>();

	/// <summary>
	/// Builds an nColumns x nRows grid of cells: one item per row (or per column for a sideways
	/// grid), its cells nCellWidth apart across a row or nCellHeight apart down a column. With bCenter
	/// the line of cells is centred on its item, otherwise it starts at the item. Returns every cell's T.
	/// </summary>
	public List<T> InitChilds<T>(GameObject goCell, int nColumns, int nRows, int nCellWidth = 0, int nCellHeight = 0, bool bCenter = true) where T : Component
	{
		FindScrollView();
		if (nRows == 1 && nColumns > 1)
		{
			m_bHorizontal = true;
		}
		else if (nColumns == 1 && nRows > 1)
		{
			m_bHorizontal = false;
		}
		else
		{
			m_bHorizontal = m_scrollView != null && m_scrollView.movement == UIScrollView.Movement.Horizontal;
		}

		int nItems = m_bHorizontal ? nColumns : nRows;
		int nCells = m_bHorizontal ? nRows : nColumns;
		float fCellStep = m_bHorizontal ? -nCellHeight : nCellWidth;
		float fFirstCell = bCenter ? -fCellStep * (nCells - 1) * 0.5f : 0f;

		List<T> lstCell = new List<T>();
		for (int i = 0; i < nItems; ++i)
		{
			GameObject goItem = NGUITools.AddChild(gameObject);
			goItem.name = i.ToString();
			for (int j = 0; j < nCells; ++j)
			{
				GameObject go = NGUITools.AddChild(goItem, goCell);
				go.name = j.ToString();
				go.SetActive(true);
				float fPos = fFirstCell + fCellStep * j;
				go.transform.localPosition = m_bHorizontal ? new Vector3(0f, fPos, 0f) : new Vector3(fPos, 0f, 0f);
				T cell = go.GetComponent<T>();
				if (cell != null)
				{
					lstCell.Add(cell);
				}
			}
			m_lstItem.Add(goItem.transform);
			m_lstRealIndex.Add(i);
		}
		return lstCell;
	}

	/// <summary>
	/// nItemSize is the distance between items along the scroll direction; strScrollView names the
	/// scroll view's path under this object's parent, and an empty name means the nearest scroll view
	/// above this object.
	/// </summary>
	public void InitWrapInfo(int nItemSize, string strScrollView = "")
	{
		m_nItemSize = nItemSize;
		if (!string.IsNullOrEmpty(strScrollView) && transform.parent != null)
		{
			Transform tr = transform.parent.FindChild(strScrollView);
			m_scrollView = tr != null ? tr.GetComponent<UIScrollView>() : null;
		}
		else
		{
			FindScrollView();
		}

		if (m_scrollView != null && m_scrollView.panel != null)
		{
			m_scrollView.panel.onClipMove -= OnClipMove;
			m_scrollView.panel.onClipMove += OnClipMove;
		}
	}

	/// <summary>
	/// Puts the items back in order from the first index the view shows and hands every item its
	/// index again; call it after changing minIndex / maxIndex or moving the view.
	/// </summary>
	public void SortBasedOnScrollMovement()
	{
		int nFirst = GetFirstIndex();
		for (int i = 0; i < m_lstItem.Count; ++i)
		{
			PlaceItem(i, nFirst + i);
		}
	}

	private void OnClipMove(UIPanel panel)
	{
		if (m_lstItem.Count == 0)
		{
			return;
		}

		int nFirst = GetFirstIndex();
		int nLast = nFirst + m_lstItem.Count - 1;
		// Items outside the shown range take the indexes that came into it, lowest first.
		List<int> lstFree = new List<int>();
		for (int nIndex = nFirst; nIndex <= nLast; ++nIndex)
		{
			if (!m_lstRealIndex.Contains(nIndex))
			{
				lstFree.Add(nIndex);
			}
		}
		for (int i = 0; i < m_lstItem.Count && lstFree.Count > 0; ++i)
		{
			if (m_lstRealIndex[i] < nFirst || m_lstRealIndex[i] > nLast)
			{
				PlaceItem(i, lstFree[0]);
				lstFree.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// First index at the view's leading edge, kept so that the last item does not pass maxIndex.
	/// </summary>
	private int GetFirstIndex()
	{
		int nFirst = minIndex;
		if (m_nItemSize > 0 && m_scrollView != null && m_scrollView.panel != null)
		{
			Vector2 vOffset = m_scrollView.panel.clipOffset;
			// The clip region moves right when scrolled sideways and down (negative y) when scrolled down.
			float fScrolled = m_bHorizontal ? vOffset.x : -vOffset.y;
			nFirst = minIndex + Mathf.FloorToInt(fScrolled / m_nItemSize);
		}
		int nMax = Mathf.Max(minIndex, maxIndex - m_lstItem.Count + 1);
		return nFirst < minIndex ? minIndex : (nFirst > nMax ? nMax : nFirst);
	}

	private void PlaceItem(int nWrapIndex, int nRealIndex)
	{
		Transform tr = m_lstItem[nWrapIndex];
		m_lstRealIndex[nWrapIndex] = nRealIndex;
		float fPos = (nRealIndex - minIndex) * m_nItemSize;
		tr.localPosition = m_bHorizontal ? new Vector3(fPos, 0f, 0f) : new Vector3(0f, -fPos, 0f);
		if (onInitializeItem != null)
		{
			onInitializeItem(tr.gameObject, nWrapIndex, nRealIndex);
		}
	}

	private void FindScrollView()
	{
		if (m_scrollView == null)
		{
			m_scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
	}
}
