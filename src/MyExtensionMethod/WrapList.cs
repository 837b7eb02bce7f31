using System.Collections.Generic;
using UnityEngine;

namespace MyExtensionMethod
{
	/// <summary>
	/// Vertical list over a scroll view that keeps only a page and one more of rows and re-binds them
	/// as the view scrolls: the row for entry i sits i row heights below the first row, and only the
	/// entries around the scrolled-to place have a row. The row height is the template widget's height.
	/// </summary>
	public class WrapList<TItem, TData> where TItem : MonoBehaviour, IItem<TData>
	{
		private UIScrollView m_scrollView;
		private Transform m_parent;
		private GameObject m_goPrefab;
		private List<TItem> m_lstItem = new List<TItem>();
		private List<TData> m_lstData = null;
		private int m_nFirstIndex = 0;
		private float m_fRowHeight = 0f;
		private Vector2 m_vOffset = Vector2.zero;

		public WrapList(UIScrollView scrollView, Transform parent, GameObject goPrefab)
		{
			m_scrollView = scrollView;
			m_parent = parent;
			m_goPrefab = goPrefab;
			Utils.SetActiveSafety(m_goPrefab, false);

			if (m_scrollView != null && m_scrollView.panel != null)
			{
				m_scrollView.panel.onClipMove += OnClipMove;
			}
		}

		/// <summary>
		/// Shows lstData from its first entry with nPageCount rows visible at a time; the first row is
		/// placed nOffsetX right of and nOffsetY below the parent's origin.
		/// </summary>
		public void Init(int nPageCount, List<TData> lstData, int nOffsetX, int nOffsetY)
		{
			m_lstData = lstData;
			m_vOffset = new Vector2(nOffsetX, nOffsetY);

			UIWidget widget = m_goPrefab.GetComponent<UIWidget>();
			m_fRowHeight = widget != null ? widget.height : 0f;
			if (m_fRowHeight <= 0f)
			{
				Debug.LogError("WrapList: row template " + m_goPrefab.name + " has no height");
			}

			while (m_lstItem.Count < nPageCount + 1)
			{
				GameObject go = NGUITools.AddChild(m_parent.gameObject, m_goPrefab);
				go.name = m_lstItem.Count.ToString();
				TItem item = go.GetComponent<TItem>();
				if (item == null)
				{
					Debug.LogError("WrapList: row template " + m_goPrefab.name + " has no " + typeof(TItem).Name);
					GameObject.Destroy(go);
					break;
				}
				m_lstItem.Add(item);
			}

			if (m_scrollView != null)
			{
				m_scrollView.ResetPosition();
			}
			m_nFirstIndex = 0;
			BindRows(-1);
		}

		/// <summary>
		/// Takes a new or changed list without moving the view. nIndex -1 re-binds every row; an entry
		/// index re-binds only the row showing that entry.
		/// </summary>
		public void RefreshData(List<TData> lstData, int nIndex)
		{
			m_lstData = lstData;
			m_nFirstIndex = ClampFirstIndex(m_nFirstIndex);
			BindRows(nIndex);
		}

		public void HideAll()
		{
			m_lstData = null;
			for (int i = 0; i < m_lstItem.Count; ++i)
			{
				Utils.SetActiveSafety(m_lstItem[i].gameObject, false);
			}
		}

		private void OnClipMove(UIPanel panel)
		{
			if (m_lstData == null || m_fRowHeight <= 0f)
			{
				return;
			}

			// Scrolling down moves the clip region down, so clipOffset.y goes negative.
			float fScrolled = -panel.clipOffset.y - m_vOffset.y;
			int nFirst = ClampFirstIndex(Mathf.FloorToInt(fScrolled / m_fRowHeight));
			if (nFirst != m_nFirstIndex)
			{
				m_nFirstIndex = nFirst;
				BindRows(-1);
			}
		}

		private int ClampFirstIndex(int nFirst)
		{
			int nCount = m_lstData == null ? 0 : m_lstData.Count;
			int nMax = Mathf.Max(0, nCount - m_lstItem.Count);
			return nFirst < 0 ? 0 : (nFirst > nMax ? nMax : nFirst);
		}

		private void BindRows(int nOnlyIndex)
		{
			int nCount = m_lstData == null ? 0 : m_lstData.Count;
			for (int i = 0; i < m_lstItem.Count; ++i)
			{
				TItem item = m_lstItem[i];
				int nIndex = m_nFirstIndex + i;
				if (nIndex >= nCount)
				{
					Utils.SetActiveSafety(item.gameObject, false);
					continue;
				}
				if (nOnlyIndex >= 0 && nIndex != nOnlyIndex)
				{
					continue;
				}

				Utils.SetActiveSafety(item.gameObject, true);
				Transform tr = item.CacheTransform != null ? item.CacheTransform : item.transform;
				tr.localPosition = new Vector3(m_vOffset.x, -m_vOffset.y - nIndex * m_fRowHeight, 0f);
				item.RefreshData(m_lstData[nIndex], nIndex);
			}
		}
	}
}
