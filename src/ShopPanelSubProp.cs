/*
 * Builds the prop shop as a horizontally paged scroll. SetData loads the prop entries and resets
 * the scroll, then hides and repositions every pooled page. It lays out one page per six entries,
 * 710 units apart, and fills each page with ShopPanelSubPageCell. The dot indicator gets the same
 * page count. GetCell reuses pooled pages in order and clones the PageCell template only when the
 * pool runs out. When a centring spring finishes, MoveFinishedEvent passes the distance moved
 * since the last page turn to the dots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPanelSubProp : MonoBehaviour
{
	private static int EACH_PAGE_ITEM_COUNT = 6;

	private static int SPACEING_X = 710;

	private UIScrollView m_scView;

	private GameObject m_pageCell;

	private GameObject m_scWrap;

	private UICenterOnChild center;

	private ShopPanelSubPage m_page;

	private int m_nowIndex;

	private List<ShopPanelSubPageCell> m_lstCell = new List<ShopPanelSubPageCell>();

	private List<CXMLRechargeUnitCorfig> m_lstItem = new List<CXMLRechargeUnitCorfig>();

	private Vector3 m_posPageTurnBefore = default(Vector3);

	private void Awake()
	{
		this.m_scView = base.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
		this.m_pageCell = this.m_scView.transform.FindChild("PageCell").gameObject;
		// The template stays hidden; GetCell clones it under the wrap object.
		Utils.SetActiveSafety(this.m_pageCell, false);
		this.m_scWrap = this.m_scView.transform.FindChild("GameObject").gameObject;
		this.m_posPageTurnBefore = this.m_scView.transform.localPosition;
		this.center = this.m_scView.transform.FindChild("GameObject").GetComponent<UICenterOnChild>();
		this.m_page = base.transform.FindChild("Page").GetComponent<ShopPanelSubPage>();
	}

	private void MoveFinishedEvent()
	{
		// The view's x falls as content scrolls forward. Example: baseline 0 and current -710 give
		// 710, which is one prop page forward.
		float fMoveX = this.m_posPageTurnBefore.x - this.m_scView.transform.localPosition.x;
		if (this.m_page.IsUpdateDot((int)fMoveX))
		{
			// The baseline only moves after a whole page is counted, so partial drags accumulate
			// until they reach a page.
			this.m_posPageTurnBefore = this.m_scView.transform.localPosition;
		}
	}

	public void SetData()
	{
		this.m_lstItem = CConfig.XMLRecharger.GetShopPropData();
		this.m_nowIndex = 0;
		Vector3 localPosition = this.m_pageCell.transform.localPosition;
		int x = (int)localPosition.x;
		int y = (int)localPosition.y;
		this.m_scView.ResetPosition();
		// The baseline is taken after ResetPosition, so the first page turn is measured from the
		// start position.
		this.m_posPageTurnBefore = this.m_scView.transform.localPosition;
		for (int i = 0; i < this.m_lstCell.Count; i++)
		{
			this.m_lstCell[i].gameObject.SetActive(false);
			this.m_lstCell[i].transform.localPosition = localPosition;
		}
		// The +1 always applies. 7 entries give 2 pages; 12 entries give 3, the last with every
		// slot hidden; 0 entries give one empty page.
		int nCellCount = this.m_lstItem.Count / ShopPanelSubProp.EACH_PAGE_ITEM_COUNT + 1;
		for (int j = 0; j < nCellCount; j++)
		{
			ShopPanelSubPageCell cell = this.GetCell();
			if (cell != null)
			{
				cell.transform.localPosition = new Vector3(x + j * ShopPanelSubProp.SPACEING_X, y, 0f);
				cell.SetData(CXMLRechargerConfig.SHOP_TYPE_PROP, j, this.m_lstItem);
			}
		}
		int nPageCount = this.m_lstItem.Count / ShopPanelSubProp.EACH_PAGE_ITEM_COUNT + 1;
		this.m_page.SetData(CXMLRechargerConfig.SHOP_TYPE_PROP, nPageCount);
		// Assigning rather than adding keeps a single finish handler across repeated SetData
		// calls.
		this.center.onFinished = new SpringPanel.OnFinished(this.MoveFinishedEvent);
	}

	private ShopPanelSubPageCell GetCell()
	{
		ShopPanelSubPageCell shopPanelSubPageCell;
		// m_nowIndex is reset to 0 in SetData, so each rebuild reuses pooled pages from the first
		// one.
		if (this.m_lstCell.Count > this.m_nowIndex)
		{
			shopPanelSubPageCell = this.m_lstCell[this.m_nowIndex];
		}
		else
		{
			shopPanelSubPageCell = NGUITools.AddChild(this.m_scWrap, this.m_pageCell).GetComponent<ShopPanelSubPageCell>();
			shopPanelSubPageCell.gameObject.SetActive(true);
			this.m_lstCell.Add(shopPanelSubPageCell);
		}
		this.m_nowIndex++;
		if (shopPanelSubPageCell != null)
		{
			shopPanelSubPageCell.gameObject.SetActive(true);
		}
		return shopPanelSubPageCell;
	}
}
