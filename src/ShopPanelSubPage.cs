/*
 * Page indicator dots under a paged shop view. SetData destroys any earlier dots, then clones the
 * hidden template once per page, centres the row on x = 0 and selects the first dot. IsUpdateDot
 * converts a scroll distance into whole pages, moves the selection by that many, and reports
 * whether anything changed. The caller keeps a baseline position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopPanelSubPage : MonoBehaviour
{
	private static int SPACEING_X = 40;

	private static int PAGE_WIDTH_GUN = 450;

	private static int PAGE_WIDTH_PROP = 710;

	private GameObject m_goDot;

	private int nPageIndex;

	private int m_nPageCount;

	private int m_nShopID;

	private List<ShopPanelSubPageDot> m_lstDot = new List<ShopPanelSubPageDot>();

	private void Awake()
	{
		this.m_goDot = base.transform.FindChild("SprPageDot").gameObject;
		// The template stays hidden and serves only as the source for clones.
		Utils.SetActiveSafety(this.m_goDot, false);
	}

	public void SetData(int nShopID, int nPageCount)
	{
		this.m_nShopID = nShopID;
		this.m_nPageCount = nPageCount;
		this.nPageIndex = 0;
		for (int j = 0; j < this.m_lstDot.Count; j++)
		{
			if (this.m_lstDot[j] != null)
			{
				UnityEngine.Object.Destroy(this.m_lstDot[j].gameObject);
			}
		}
		this.m_lstDot.Clear();
		// Example with 3 pages: (2 * -40) / 2 = -40, so the dots sit at -40, 0 and 40.
		int nFirstDotX = (this.m_nPageCount - 1) * -ShopPanelSubPage.SPACEING_X / 2;
		for (int i = 0; i < this.m_nPageCount; i++)
		{
			GameObject goDot = UnityEngine.Object.Instantiate(this.m_goDot) as GameObject;
			if (goDot != null)
			{
				Utils.SetActiveSafety(goDot, true);
				goDot.transform.parent = base.transform;
				goDot.transform.localPosition = new Vector3(nFirstDotX + ShopPanelSubPage.SPACEING_X * i, -5f, 0f);
				goDot.transform.localScale = new Vector3(1f, 1f, 1f);
				ShopPanelSubPageDot dot = goDot.GetComponent<ShopPanelSubPageDot>();
				if (dot != null)
				{
					dot.bSelect = (0 == i);
					this.m_lstDot.Add(dot);
				}
			}
		}
	}

	public bool IsUpdateDot(int xMove)
	{
		int nPageWidth = ShopPanelSubPage.PAGE_WIDTH_GUN;
		if (this.m_nShopID == CXMLRechargerConfig.SHOP_TYPE_PROP)
		{
			nPageWidth = ShopPanelSubPage.PAGE_WIDTH_PROP;
		}
		// Integer division truncates toward zero. On a gun page a move of 449 is 0 pages and
		// returns false, so the caller keeps its baseline; a move of 900 is 2 pages.
		int nPagesMoved = Math.Abs(xMove / nPageWidth);
		if (nPagesMoved <= 0)
		{
			return false;
		}
		// A positive move advances the index and a negative one steps back; if the index falls
		// outside the dot list, every dot ends up deselected.
		this.nPageIndex += xMove / nPageWidth;
		for (int i = 0; i < this.m_lstDot.Count; i++)
		{
			this.m_lstDot[i].bSelect = (i == this.nPageIndex);
		}
		return true;
	}
}
