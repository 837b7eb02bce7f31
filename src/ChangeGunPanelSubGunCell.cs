/*
 * Represents a single gun cell. SetData records the gun ID, loads its icon and name texture, and
 * derives the button state from how many of that gun are in the bag. For an owned gun the button
 * equips it; for an unowned one it opens the VIP or shop panel. After an equip, ChangeGunPanel
 * calls SetBtnStatus with refresh set so every cell is re-evaluated.
 */
using UnityEngine;

public class ChangeGunPanelSubGunCell : MonoBehaviour {

	private UITexture m_gunIcon;

	private ExButton m_btn;

	private UISprite m_sprBtnBg;

	private UISprite m_sprLock;

	private UITexture m_gunName;

	private int m_nGunID;

	private static int BTN_TYPE_EQUIPED = 1;

	private static int BTN_TYPE_CHANGE = 2;

	private static int BTN_TYPE_COST = 3;

	/// <summary>
	/// OnBtnClick reads this state; the EQUIPED state disables the button, so clicks on that cell
	/// do nothing.
	/// </summary>
	private int m_nBtnType = ChangeGunPanelSubGunCell.BTN_TYPE_CHANGE;
		
	public int nGunID
	{
		get {return m_nGunID;}
	}

	void Awake()
	{
		m_gunIcon = transform.FindChild ("GunIcon").GetComponent<UITexture> ();

		m_btn = transform.FindChild ("Button").GetComponent<ExButton> ();
		
		m_btn.onClick.Add (new EventDelegate (OnBtnClick));

		m_sprBtnBg = transform.FindChild ("Button").GetComponent<UISprite> ();

		m_sprLock = transform.FindChild ("SprLock").GetComponent<UISprite> ();

		m_gunName = transform.FindChild ("Name").GetComponent<UITexture> ();
	}

	void OnBtnClick()
	{
		// The equip request takes the bag item ID, so the gun type ID is converted first.
		int nItemID = CData.item.GetIDByItemTypeID (m_nGunID);
		
		if (m_nBtnType == ChangeGunPanelSubGunCell.BTN_TYPE_CHANGE) {

			CData.item.SendUpdateEquipMsg (CData.fight.m_ucRoomTablePos , nItemID);

				} else if (m_nBtnType == ChangeGunPanelSubGunCell.BTN_TYPE_COST) {

			int nVipLev = CConfig.XMLVIPConfig.GetVIPLevByBatteryID(m_nGunID);

			// A positive VIP level means this gun is tied to a VIP tier; otherwise the shop is
			// opened.
			if(nVipLev > 0)
			{
				CUIPanelContral.ShowVIPPane(nVipLev);
			}
			else
			{
				CUIPanelContral.ShowShopPanel();
			}
						}
	}

	public void SetBtnStatus( int nOwnNum = 0, bool bRefresh = false)
	{
		// The button is re-enabled first so that a cell that was equipped becomes clickable after
		// another gun is equipped.
		m_btn.isEnabled = true;

		if (nOwnNum > 0 || bRefresh) {


			// When the gun is owned or this is a refresh, the equipped gun gets the disabled
			// equipped state and any other gun gets the change state, except that a refresh leaves
			// a cost cell unchanged.
			if (CData.playerInfo.unEquipGunSeatId == m_nGunID) {
				
				m_sprBtnBg.spriteName = "xcvx2";
	
								m_nBtnType = ChangeGunPanelSubGunCell.BTN_TYPE_EQUIPED;

				m_btn.isEnabled = false;
		
									} else if ((bRefresh && m_nBtnType != ChangeGunPanelSubGunCell.BTN_TYPE_COST) || !bRefresh) {
				
				m_sprBtnBg.spriteName = "xcvx3";
					
												m_nBtnType = ChangeGunPanelSubGunCell.BTN_TYPE_CHANGE;
						}

						int nBagItemNum = CData.item.GetBagItemNum(m_nGunID);

						SetLockFlag(nBagItemNum);

				} else {
			
			// The gun is not owned and this is not a refresh, so the cell takes the buy state.
			m_sprBtnBg.spriteName = "xcvx1";
			
						m_nBtnType = ChangeGunPanelSubGunCell.BTN_TYPE_COST;
				}
	}
	
	void SetLockFlag( int nOwnNum)
	{
		Utils.SetActiveSafety (m_sprLock.gameObject, nOwnNum == 0);
	}
	
	public void SetData( CXMLUnitGunConfig gunConfig)
	{
		if (gunConfig == null) {

			return;
				}

		m_nGunID = gunConfig.nID;

		CResManager.singleton.LoadGunUIRes (m_gunIcon, gunConfig.nID);

		CResManager.singleton.LoadGunNameUIRes (m_gunName, gunConfig.nID);

		int nBagItemNum = CData.item.GetBagItemNum(m_nGunID);

		SetBtnStatus (nBagItemNum, false);

		// This repeats the lock update because SetBtnStatus sets the lock only in its owned
		// branch; owning zero shows the lock.
		SetLockFlag(nBagItemNum);
	}
}
