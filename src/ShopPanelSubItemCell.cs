/*
 * One shop entry, bound to a gun or prop config entry. Awake finds the child widgets and hooks the
 * buy button and the optional whole-cell button. SetData stores the entry and shop ID, then loads
 * the icon, name texture and price. The buy click checks red gems against the price and sends a
 * buy message with the gun or prop ID. The cell click dispatches a describe event. Both handlers
 * read the stored entry, so they only act meaningfully after SetData.
 */
using UnityEngine;

public class ShopPanelSubItemCell : MonoBehaviour
{
	private ExButton m_button;

	private UITexture m_textureName;

	private ExButton m_btnBuy;

	private UITexture m_Icon;

	private UISprite m_spriteZS;

	private UILabel m_txtValue;

	private CXMLRechargeUnitCorfig m_itemConfig;

	private int m_nShopID;

	private void Awake()
	{
		this.m_button = base.transform.GetComponent<ExButton>();
		if (this.m_button != null)
		{
			// The root ExButton is optional; when it exists, clicking anywhere on the cell asks
			// the shop to show this entry's description.
			this.m_button.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnBtnItemClick)));
		}
		this.m_textureName = base.transform.FindChild("Name").GetComponent<UITexture>();
		this.m_btnBuy = base.transform.FindChild("BtnBuy").GetComponent<ExButton>();
		this.m_btnBuy.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnBtnBuyClick)));
		this.m_Icon = base.transform.FindChild("Icon").GetComponent<UITexture>();
		this.m_txtValue = base.transform.FindChild("Label").GetComponent<UILabel>();
		Utils.AttachComponentByPath<UISprite>(ref this.m_spriteZS, base.transform, "SpriteZS", false, false);
	}

	private void OnBtnBuyClick()
	{
		// A click before SetData has no entry to buy and does nothing.
		if (this.m_itemConfig == null)
		{
			return;
		}
		// Example: Price 500 with 300 red gems shows the insufficient dialog with 500 formatted
		// in, and no buy message is sent.
		if (CData.playerInfo.unRedGem < this.m_itemConfig.Price)
		{
			CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, CConfig.CString.FormatStr("redGemInsufficient", new object[]
			{
				this.m_itemConfig.Price
			}), null, null, null, true, true);
			return;
		}
		int num = 0;
		// The ID sent follows the stored shop ID: the gun shop sends GunID, and any other shop
		// sends PropID.
		if (this.m_nShopID == CXMLRechargerConfig.SHOP_TYPE_GUN)
		{
			num = this.m_itemConfig.GunID;
		}
		else
		{
			num = this.m_itemConfig.PropID;
		}
		CData.item.SendShopBuyItemMsg(num);
	}

	private void OnBtnItemClick()
	{
		// The stored entry is passed as is, so it is null if SetData has not run yet.
		EventDispatcher.GameWorld.DispatchEvent("eventShopShowDescribe", new object[]
		{
			this.m_itemConfig
		});
	}

	public void SetData(int nShopID, CXMLRechargeUnitCorfig itemData)
	{
		this.m_itemConfig = itemData;
		this.m_nShopID = nShopID;
		if (nShopID == CXMLRechargerConfig.SHOP_TYPE_GUN)
		{
			CResManager.singleton.LoadGunUIRes(this.m_Icon, itemData.GunID, string.Empty, false, false);
			CResManager.singleton.LoadGunNameUIRes(this.m_textureName, itemData.GunID, string.Empty, false, false);
			this.m_txtValue.text = itemData.Price.ToString();
		}
		else
		{
			CResManager.singleton.LoadItemUIRes(this.m_Icon, itemData.PropID, string.Empty, false, false);
			CResManager.singleton.LoadShopPropNameUIRes(this.m_textureName, itemData.PropID, string.Empty, false, false);
			this.m_txtValue.text = itemData.Price.ToString();
			// Only prop entries call AdjustTwoWidgets on the price label and SpriteZS; gun entries
			// leave both where the prefab placed them.
			Utils.AdjustTwoWidgets(this.m_txtValue, this.m_spriteZS, CommonDefine.ADJUST_TWO_WIDGETS_TYPE.LEFT, 0f);
		}
	}
}
