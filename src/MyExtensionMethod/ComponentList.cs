using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyExtensionMethod
{
	/// <summary>
	/// Cells cloned from a template under a grid, one per data entry. Cells are kept when the data
	/// shrinks and hidden, and shown again for a later, longer list. The template itself is hidden.
	/// </summary>
	public class ComponentList<TCell, TData> where TCell : MonoBehaviour, ICell<TData>
	{
		private GameObject m_goGrid;
		private GameObject m_goCell;
		private List<TCell> m_lstCell = new List<TCell>();
		private int m_nShowCount = 0;

		public ComponentList(GameObject goGrid, GameObject goCell)
		{
			m_goGrid = goGrid;
			m_goCell = goCell;
			Utils.SetActiveSafety(m_goCell, false);
		}

		/// <summary>
		/// Number of cells showing data.
		/// </summary>
		public int Count()
		{
			return m_nShowCount;
		}

		public void HideAll()
		{
			for (int i = 0; i < m_lstCell.Count; ++i)
			{
				m_lstCell[i].SetVisible(false);
			}
			m_nShowCount = 0;
		}

		public void RefreshData(List<TData> lstData)
		{
			RefreshData(lstData, null);
		}

		/// <summary>
		/// Each cell is shown before it is filled, so its Awake has run; onCell then gets the cell,
		/// its entry and the entry's index.
		/// </summary>
		public void RefreshData(List<TData> lstData, Action<TCell, TData, int> onCell)
		{
			int nCount = lstData == null ? 0 : lstData.Count;
			for (int i = 0; i < nCount; ++i)
			{
				TCell cell = GetCell(i);
				if (cell == null)
				{
					nCount = i;
					break;
				}
				cell.SetVisible(true);
				cell.RefreshData(lstData[i]);
				if (onCell != null)
				{
					onCell(cell, lstData[i], i);
				}
			}

			for (int i = nCount; i < m_lstCell.Count; ++i)
			{
				m_lstCell[i].SetVisible(false);
			}
			m_nShowCount = nCount;
		}

		private TCell GetCell(int nIndex)
		{
			if (nIndex < m_lstCell.Count)
			{
				return m_lstCell[nIndex];
			}

			GameObject go = NGUITools.AddChild(m_goGrid, m_goCell);
			go.name = nIndex.ToString("D3");
			TCell cell = go.GetComponent<TCell>();
			if (cell == null)
			{
				Debug.LogError("ComponentList: cell template " + m_goCell.name + " has no " + typeof(TCell).Name);
				GameObject.Destroy(go);
				return null;
			}
			m_lstCell.Add(cell);
			return cell;
		}
	}
}
