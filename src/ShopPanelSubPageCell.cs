using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of item cells; the number of cells found in the prefab decides whether it serves guns
/// or props.
/// </summary>
public class ShopPanelSubPageCell : MonoBehaviour
{
	private List<CXMLRechargeUnitCorfig> m_lstItem = new List<CXMLRechargeUnitCorfig>();

	private List<ShopPanelSubItemCell> m_lstGunItemCell = new List<ShopPanelSubItemCell>();

	private List<ShopPanelSubItemCell> m_lstPropItemCell = new List<ShopPanelSubItemCell>();

	private void Awake()
	{
		List<ShopPanelSubItemCell> list = new List<ShopPanelSubItemCell>();
		// Looks for up to six children named ItemCell1 to ItemCell6, hiding each until data
		// arrives.
		for (int i = 1; i <= 6; i++)
		{
			Transform transform = base.transform.FindChild("ItemCell" + i);
			if (transform != null)
			{
				ShopPanelSubItemCell component = base.transform.FindChild("ItemCell" + i).GetComponent<ShopPanelSubItemCell>();
				if (component != null)
				{
					Utils.SetActiveSafety(component.gameObject, false);
					list.Add(component);
				}
			}
		}
		// A page serves one shop, so the cells found (four on a gun page, six on a prop page) are
		// that shop's, whichever SetData is given; a blank stand-in prefab makes six everywhere.
		this.m_lstGunItemCell = list;
		this.m_lstPropItemCell = list;
	}

	/// <summary>
	/// Fills this page with slice nPageIndex of the full list: 4 per gun page, 6 per prop page, so
	/// prop page 2 covers items 12 to 17.
	/// </summary>
	public void SetData(int nShopID, int nPageIndex, List<CXMLRechargeUnitCorfig> lstItem)
	{
		this.m_lstItem = lstItem;
		int nPageSize;
		if (nShopID == CXMLRechargerConfig.SHOP_TYPE_GUN)
		{
			nPageSize = 4;
		}
		else
		{
			nPageSize = 6;
		}
		int nCellIndex = 0;
		for (int i = nPageSize * nPageIndex; i < nPageSize * nPageIndex + nPageSize; i++)
		{
			// Slots past the end of the list are hidden (also those an earlier, longer list filled),
			// which leaves the last page partly empty.
			if (i < this.m_lstItem.Count)
			{
				if (nShopID == CXMLRechargerConfig.SHOP_TYPE_GUN)
				{
					Utils.SetActiveSafety(this.m_lstGunItemCell[nCellIndex].gameObject, true);
					this.m_lstGunItemCell[nCellIndex].SetData(nShopID, this.m_lstItem[i]);
				}
				else
				{
					Utils.SetActiveSafety(this.m_lstPropItemCell[nCellIndex].gameObject, true);
					this.m_lstPropItemCell[nCellIndex].SetData(nShopID, this.m_lstItem[i]);
				}
				nCellIndex++;
			}
			else
			{
				Utils.SetActiveSafety(((nShopID == CXMLRechargerConfig.SHOP_TYPE_GUN) ? this.m_lstGunItemCell : this.m_lstPropItemCell)[nCellIndex++].gameObject, false);
			}
		}
	}
}
