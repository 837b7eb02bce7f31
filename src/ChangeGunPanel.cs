/*
 * Shows the configured gun list as a horizontally scrolling strip of recycled cells, and lets the
 * player page through it and equip guns. Awake wires the widgets and events, and the
 * "LoadUIComplete" event for this panel's ID then calls SetData, which loads the gun list, sets
 * the wrap index range and computes the scroll limit. The wrap content calls OnInitializeItem to
 * bind gun entries to pooled cells as they come into view. Paging buttons, drag momentum and the
 * stop callback all lead to UpdateScViewState, which clamps the position and shows or hides the
 * arrows. m_bMoveing keeps that check running every frame during a button-driven spring.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeGunPanel : MonoBehaviour {
	
	private static int perPageCount = 3;

	private static int m_perPageWidth = 265;

	/// <summary>
	/// One page turn moves three cell widths: 265 * 3 = 795 units.
	/// </summary>
	private static int m_xMove = m_perPageWidth * perPageCount;

	private ExButton m_btnClose;

	private UIScrollView m_scView;

	private GameObject m_gunCell;

	private ScrollViewWrapContent m_scWrap;

	private List<ChangeGunPanelSubGunCell> m_lstCell = new List<ChangeGunPanelSubGunCell> ();

	private List<CXMLUnitGunConfig> m_lstGun = new List<CXMLUnitGunConfig> ();
	
	private Vector3 m_posInitScView;
	
	private ExButton m_btnLeft;

	private ExButton m_btnRight;
	
	private float m_allMovePageWidth;

	/// <summary>
	/// The paging buttons set this and only OnScViewStop clears it; while it is true, Update
	/// re-checks the position and the arrows every frame.
	/// </summary>
	private bool m_bMoveing;
	
	void Awake()
	{
		m_btnClose = transform.FindChild ("MainPanel/Close").GetComponent<ExButton> ();
		
		m_btnClose.onClick.Add (new EventDelegate (OnBtnCloseClick));

		m_scView = transform.FindChild ("MainPanel/Scroll View").GetComponent<UIScrollView> ();

		// AdaptivePosition springs back to this position, and its y and z are reused when it
		// clamps at the far end.
		m_posInitScView = m_scView.transform.localPosition;
		
		m_scView.onStoppedMoving = OnScViewStop;

		m_scView.onMomentumMove = UpdateScViewState;

		m_gunCell = m_scView.transform.FindChild ("GunCell").gameObject;
		
		Utils.SetActiveSafety (m_gunCell, false);

		m_scWrap = m_scView.transform.FindChild ("GameObject").GetComponent<ScrollViewWrapContent> ();
		
		m_scWrap.onInitializeItem = OnInitializeItem;
		
		// The template is hidden above, so only these eight pooled clones are ever visible, and
		// they are rebound to different guns as the strip scrolls.
		m_lstCell = m_scWrap.InitChilds<ChangeGunPanelSubGunCell>(m_gunCell, 8, 1, m_perPageWidth, 0, false);
		
		m_scWrap.InitWrapInfo(m_perPageWidth, string.Empty);

		m_btnLeft = transform.FindChild ("MainPanel/BtnLeft").GetComponent<ExButton> ();

		m_btnLeft.onClick.Add (new EventDelegate (OnBtnLeftClick));

		// Both arrows start hidden; SetData and UpdateScViewState decide when they appear.
		Utils.SetActiveSafety(m_btnLeft.gameObject, false);

		m_btnRight = transform.FindChild ("MainPanel/BtnRight").GetComponent<ExButton> ();

		m_btnRight.onClick.Add (new EventDelegate (OnBtnRightClick));

		Utils.SetActiveSafety (m_btnRight.gameObject, false);

		m_btnLeft.SetBtnType (ExButton.BtnType.PageTurn, string.Empty);

		m_btnRight.SetBtnType (ExButton.BtnType.PageTurn, string.Empty);

		EventDispatcher.GameWorld.Regist ("LoadUIComplete", OnLoadUIComplete);

		EventDispatcher.GameWorld.Regist ("EquipGun", OnEquipGunEvent);
	}
	
	void OnDestroy() {

		EventDispatcher.GameWorld.UnRegist ("LoadUIComplete", OnLoadUIComplete);
		
		EventDispatcher.GameWorld.UnRegist ("EquipGun", OnEquipGunEvent);
	}
	
	object OnLoadUIComplete(params object[] objs)
	{
		int nUIID = EventDispatcher.GetParamValue<int> (0,objs);

		if(nUIID != CUIIDDefine.UI_CHANGE_GUN_PANEL_ID)
			return null;

		SetData ();

		return null;
	}

	object OnEquipGunEvent(params object[] objs)
	{
		Network.stUpdateEquipment updateEquip = EventDispatcher.GetParamValue<Network.stUpdateEquipment> (0, objs);
		
		if (updateEquip == null)
			return null;

		// Only an equip for the local player's own seat refreshes this panel.
		if(updateEquip.ucPos != CData.fight.m_ucRoomTablePos)
			return null;

		// Refresh mode makes each cell compare itself with the newly equipped gun, while cells in
		// the buy state keep that state.
		for(int i=0; i<m_lstCell.Count; i++)
		{
			m_lstCell[i].SetBtnStatus(0, true);
		}

		string strMessage = CConfig.CString.FormatStr("strBagEquipGunSuccess");

		CUIPanelContral.ShowCommonConfirmPanel(1, strMessage, null, null, null, true, true);

		return null;
	}
	
	void Update()
	{ 
		if(m_bMoveing)
		{
			UpdateScViewState();
		}
	}
	
	void OnBtnCloseClick()
	{
		CUIManager.singleton.PopUIPanel(this.gameObject);
	}

	void OnScViewStop()
	{
		m_bMoveing = false;

		UpdateScViewState ();
	}
	
	void AdaptivePosition()
	{		
		Vector3 pos = m_scView.transform.localPosition;
		
		// Dragged past the start, so spring back to the initial position.
		if( pos.x > 0)
		{
			SpringPanel.Begin(m_scView.gameObject, m_posInitScView, 8.0f);
			
			return;
		}
		
		// Checks for a drag past the end: with 8 guns the limit is 1175, so x = -1300 gives 125 >
		// 0 and the strip springs back to x = -1175.
		float fDisPos = (Mathf.Abs (pos.x) - m_allMovePageWidth);
		
		if(fDisPos > 0)
		{
			Vector3 newPos = new Vector3(-m_allMovePageWidth, m_posInitScView.y, m_posInitScView.z);
			
			SpringPanel.Begin(m_scView.gameObject, newPos, 8.0f);
		}
	}
	
	void OnBtnLeftClick()
	{
		Vector3 pos = m_scView.transform.localPosition;
		
		// Moving the content right brings earlier guns into view.
		Vector3 newPos = new Vector3(pos.x + m_xMove, pos.y, pos.z);
		
		SpringPanel spring = SpringPanel.Begin(m_scView.gameObject, newPos, 8.0f);

		spring.onFinished = UpdateScViewState;

		m_bMoveing = true;
	}
	
	void OnBtnRightClick()
	{
		Vector3 pos = m_scView.transform.localPosition;
		
		Vector3 newPos = new Vector3(pos.x - m_xMove, pos.y, pos.z);
		
		SpringPanel spring = SpringPanel.Begin(m_scView.gameObject, newPos, 8.0f);

		spring.onFinished = UpdateScViewState;
		
		m_bMoveing = true;
	}
	
	void UpdateScViewState()
	{
		AdaptivePosition ();
		
		Vector3 pos = m_scView.transform.localPosition;

		// The left arrow appears once the strip is more than 10 units left of zero.
		Utils.SetActiveSafety (m_btnLeft.gameObject, (pos.x < -10.0F));

		// The right arrow stays while more than 10 units remain before the end; with a 1175 limit
		// it hides once |x| reaches 1165.
		float fDisPos = (Mathf.Abs (pos.x) - m_allMovePageWidth);
		
		Utils.SetActiveSafety (m_btnRight.gameObject, (fDisPos < -10.0F));
	}
	
	void SetData()
	{
		m_lstGun = CConfig.XMLConfig.GetLstGun ();

		InitScrollViewWrapInfo ();
		
		// This is the scroll range beyond the first page, minus 150; for example, 8 guns give (8 -
		// 3) * 265 - 150 = 1175.
		m_allMovePageWidth = (m_lstGun.Count - perPageCount) * m_perPageWidth - 150;
		
		// Before any scrolling, the right arrow is shown whenever there is at least one gun.
		Utils.SetActiveSafety (m_btnRight.gameObject, (m_lstGun.Count > 0));
	}
	
	void InitScrollViewWrapInfo()
	{
		m_scWrap.minIndex = 0;
		
		// Indices run from 0 to the gun count; an index equal to the count falls outside the list,
		// and OnInitializeItem hides that item.
		m_scWrap.maxIndex = m_lstGun.Count;
		
		m_scWrap.SortBasedOnScrollMovement();
	}
	
	void OnInitializeItem( GameObject go, int wrapIndex, int realIndex)
	{
		if( go != null )
		{
			go.SetActive(true);

			// A negative index leaves the item active but binds no gun to it.
			if (realIndex < 0) {

								return;
						}

			int nIndex = realIndex;

			// The loop runs exactly once (i = 0), so each wrap item holds a single cell under a
			// child named "0".
			for (int i=0; i< (int)Mathf.Ceil(1); i++)
			{
				Transform transChild = go.transform.FindChild (i.ToString());

				if( transChild != null )
				{
					ChangeGunPanelSubGunCell child = transChild.GetComponent<ChangeGunPanelSubGunCell>();

					if( child != null )
					{
						child.gameObject.SetActive(true);

						if(nIndex < m_lstGun.Count && nIndex >= 0)
						{
							child.SetData(m_lstGun[nIndex]);
						}
						else
						{
							// The index is out of range, so the cell is hidden, and because it is
							// the item's only cell the whole item is hidden too.
							child.gameObject.SetActive(false);
	                        if (i == 0)
	                        {
	                            go.SetActive(false);
	                        }					
						}
					}
				}
			}
		}
	}
}
