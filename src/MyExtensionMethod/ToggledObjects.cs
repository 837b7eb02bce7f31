using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyExtensionMethod
{
	/// <summary>
	/// A group of tabs of which one is selected. Each tab has a key, the objects shown while it is
	/// selected and the objects shown while it is not. Callbacks get the selected tab's position in
	/// the order the tabs were added.
	/// </summary>
	public class ToggledObjects<T>
	{
		private class ToggledNode
		{
			public T key;
			public GameObject[] arrSelected;
			public GameObject[] arrUnSelected;
		}

		private List<ToggledNode> m_lstNode = new List<ToggledNode>();
		private int m_nSelected = -1;

		/// <summary>
		/// bSelected marks the tab InitState starts on; with none marked it starts on the first.
		/// </summary>
		public void AddToggledNode(T key, GameObject[] arrSelected, GameObject[] arrUnSelected, bool bSelected)
		{
			ToggledNode node = new ToggledNode();
			node.key = key;
			node.arrSelected = arrSelected;
			node.arrUnSelected = arrUnSelected;
			m_lstNode.Add(node);
			if (bSelected)
			{
				m_nSelected = m_lstNode.Count - 1;
			}
		}

		public void Clear()
		{
			m_lstNode.Clear();
			m_nSelected = -1;
		}

		/// <summary>
		/// Shows the starting tab as selected and the others as not, then reports it to onSelect.
		/// </summary>
		public void InitState(Action<int> onSelect)
		{
			if (m_lstNode.Count == 0)
			{
				return;
			}
			Select(m_nSelected < 0 ? 0 : m_nSelected, onSelect);
		}

		public void UpdateState(T key)
		{
			UpdateState(key, null);
		}

		/// <summary>
		/// Selects the tab added with key; an unknown key changes nothing.
		/// </summary>
		public void UpdateState(T key, Action<int> onSelect)
		{
			for (int i = 0; i < m_lstNode.Count; ++i)
			{
				if (EqualityComparer<T>.Default.Equals(m_lstNode[i].key, key))
				{
					Select(i, onSelect);
					return;
				}
			}
		}

		private void Select(int nIndex, Action<int> onSelect)
		{
			m_nSelected = nIndex;
			for (int i = 0; i < m_lstNode.Count; ++i)
			{
				bool bSelected = i == nIndex;
				SetActive(m_lstNode[i].arrSelected, bSelected);
				SetActive(m_lstNode[i].arrUnSelected, !bSelected);
			}
			if (onSelect != null)
			{
				onSelect(nIndex);
			}
		}

		private static void SetActive(GameObject[] arrObj, bool bActive)
		{
			if (arrObj == null)
			{
				return;
			}
			for (int i = 0; i < arrObj.Length; ++i)
			{
				Utils.SetActiveSafety(arrObj[i], bActive);
			}
		}
	}
}
