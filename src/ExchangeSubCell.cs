/*
 * Fills one row of an exchange list with an item offered for a cost and wires that row's exchange
 * button. Awake first resolves the child widgets, and every later call relies on them. RefreshData
 * then picks one of three paths. An item id of 0 takes the gold path, an item of property type 7
 * takes the phone-card path, and any other item takes the normal path. Each path sets the cost
 * text, the icons and the title, then binds the button to one action: a warning, the conversion
 * panel, or an exchange event.
 */
using UnityEngine;
using MyExtensionMethod;

public class ExchangeSubCell: MonoBehaviour, MyExtensionMethod.ICell<Network.stInitExchangeFishTicketSub>
{
	private UILabel m_title;
	private UITexture m_icon;
	private UITexture m_costItemIcon;
	private ExButton m_btnExchange;
	private UILabel m_num;

	/// <summary>
	/// Id from the last RefreshData call; LaunchConversion reads it when the button is clicked.
	/// </summary>
	private int m_itemID;

	/// <summary>
	/// Each lookup fills the referenced field from the child at the given path; the cost label sits
	/// under the button.
	/// </summary>
	void FindObject (Transform tr)
	{
		tr.Find<UILabel> (ref m_title, "Title");
		tr.Find<UITexture> (ref m_icon, "Icon");
		tr.Find<UITexture> (ref m_costItemIcon, "CostItem");
		tr.Find<ExButton> (ref m_btnExchange, "BtnExchange");
		tr.Find<UILabel> (ref m_num, "BtnExchange/Num");
	}

	void Awake()
	{
		FindObject (this.transform);
		// Runs after the widgets are found, so the button reference is already set.
		m_btnExchange.SetBtnTypeToBigBtn ();
	}

	public void RefreshData (Network.stInitExchangeFishTicketSub config)
	{
		if (config == null)
			return;

		m_itemID = (int)config.unItemID;

		// Id 0 has no entry in the item table, so it goes straight to the gold path and skips the
		// lookup below.
		if (config.unItemID == 0) 
		{
			ExchangeGold (config);
			return;			
		}

		CXMLItemUnitConfig itemSetting = CConfig.XMLItem.GetSingleItem ((int)config.unItemID);
		if (itemSetting == null) 
		{
			return;
		}

		//话费
		if (itemSetting.nPropType == 7)
		{
			ExchangePhoneCard (config);
		}
		else
		{
			ExchangeNormal (config);
		}
	}

	/// <summary>
	/// Unlike the normal path, this path checks neither bag space nor the player's cost balance.
	/// The button always opens the conversion panel.
	/// </summary>
	public void ExchangePhoneCard (Network.stInitExchangeFishTicketSub config)
	{
		if (config == null)
			return;

		CXMLItemUnitConfig item = CConfig.XMLItem.GetSingleItem ((int)config.unItemID);
		if (item == null) 
		{
			return;			
		}

		m_num.text = Utils.GetBoldFontText (HandleMoneyUtilities.HandleMoney (config.unCostItemCount.ToString()));
		CResManager.singleton.LoadItemUIRes (m_icon, (int)config.unItemID);

		int itemCount = CData.item.GetBagItemNum ((int)config.unItemID);

		CXMLExchangeUnitConfig exchangeConfig = CConfig.XMLExchange.GetItem((int)config.unItemID);

		if(exchangeConfig == null)
			return;

		CResManager.singleton.LoadItemUIRes (m_costItemIcon, exchangeConfig.Needitem);

		m_title.text = Utils.GetBoldFontText (exchangeConfig.Photo);

		EventDelegate.Callback OnLaunchConversion = LaunchConversion;
		// EventDelegate.Set replaces the button's handlers rather than adding one, so only the
		// latest binding responds.
		EventDelegate.Set(m_btnExchange.onClick, OnLaunchConversion);
	}

	void LaunchConversion()
	{
		// The id is stored globally before the panel opens.
		CGlobalData.n_ConversionItemID = m_itemID;

		CUIPanelContral.ShowConversionPanel ();
	}

	public void ExchangeNormal(Network.stInitExchangeFishTicketSub config)
	{
		if (config == null)
			return;

		CXMLItemUnitConfig item = CConfig.XMLItem.GetSingleItem ((int)config.unItemID);
		if (item == null) 
		{
			return;			
		}

		m_num.text = Utils.GetBoldFontText (HandleMoneyUtilities.HandleMoney (config.unCostItemCount.ToString()));
		CResManager.singleton.LoadItemUIRes (m_icon, (int)config.unItemID);

		int itemCount = CData.item.GetBagItemNum ((int)config.unItemID);

		// The bag limit counts what is already held plus what the exchange gives. For example,
		// holding 95, receiving 10 and a limit of 100 gives 105 > 100, so the button only shows
		// the bag-full message.
		if(itemCount + config.unItemNum > item.nMaxNum)
		{
			EventDelegate.Callback OnBagFull = delegate() 
			{
				CUIPanelContral.ShowCommonConfirmPanelWithOkByKey ("exchange_bag_full");
			};

			EventDelegate.Set(m_btnExchange.onClick, OnBagFull);
			return;						
		}

		CXMLExchangeUnitConfig exchangeConfig = CConfig.XMLExchange.GetItem((int)config.unItemID);

		if(exchangeConfig == null)
			return;

		CResManager.singleton.LoadItemUIRes (m_costItemIcon, exchangeConfig.Needitem);

		m_title.text = Utils.GetBoldFontText (exchangeConfig.Photo);

		uint currentCount = 0;
		// A Needitem of 0 means the cost is paid from the player's money rather than from a bag
		// item.
		if (exchangeConfig.Needitem == 0) 
		{
			currentCount = CData.playerInfo.unMoney;
		}
		else
		{
			currentCount = (uint)CData.item.GetBagItemNum (exchangeConfig.Needitem);
		}

		// Equal counts are enough: holding exactly the cost still enables the exchange.
		if (currentCount < config.unCostItemCount) 
		{
			EventDelegate.Callback OnItemInsufficient = delegate() 
			{
				CUIPanelContral.ShowCommonConfirmPanelWithOkByKey ("exchange_item_insufficient");
			};

			EventDelegate.Set (m_btnExchange.onClick, OnItemInsufficient);
		} 
		else 
		{
			// The closure captures config, so the click sends the values from this refresh.
			EventDelegate.Set (m_btnExchange.onClick, delegate() {
				DoExchangeItem(config.unItemID, config.unItemNum);
			});
		}
	}

	/// <summary>
	/// Same cost check as ExchangeNormal, but with no item-table lookup and no bag-limit check.
	/// </summary>
	public void ExchangeGold(Network.stInitExchangeFishTicketSub config)
	{
		if (config == null)
			return;

		m_num.text = Utils.GetBoldFontText (HandleMoneyUtilities.HandleMoney(config.unCostItemCount.ToString()));
		CResManager.singleton.LoadItemUIRes (m_icon, (int)config.unItemID);

		CXMLExchangeUnitConfig exchangeConfig = CConfig.XMLExchange.GetItem((int)config.unItemID);

		if(exchangeConfig == null)
			return;

		CResManager.singleton.LoadItemUIRes (m_costItemIcon, exchangeConfig.Needitem);

		m_title.text = Utils.GetBoldFontText (exchangeConfig.Photo);

		uint currentCount = 0;
		if (exchangeConfig.Needitem == 0) 
		{
			currentCount = CData.playerInfo.unMoney;
		}
		else
		{
			currentCount = (uint)CData.item.GetBagItemNum (exchangeConfig.Needitem);
		}

		if (currentCount < config.unCostItemCount) 
		{
			EventDelegate.Callback OnItemInsufficient = delegate() 
			{
				CUIPanelContral.ShowCommonConfirmPanelWithOkByKey ("exchange_item_insufficient");
			};

			EventDelegate.Set (m_btnExchange.onClick, OnItemInsufficient);
		} 
		else 
		{
			EventDelegate.Set (m_btnExchange.onClick, delegate() {
				DoExchangeItem(config.unItemID, config.unItemNum); 
			});
		}
	}

    void DoExchangeItem(uint itemID, uint requiredForSingleItem)
    {
        // Passes the item id and the quantity from config (unItemNum) as the event arguments.
        EventDispatcher.GameWorld.DispatchEvent("msg_exchange_item", itemID, requiredForSingleItem);
    }

	#region [Begin-End-generated-by:MyUtilityCodeGeneratorProTool]
	
	#region Method

	/// <summary>
	/// Toggles the whole row's GameObject, which also hides its button.
	/// </summary>
	public void SetVisible (bool isVisible)
	{
		gameObject.SetActive (isVisible);
	}

	#endregion Method

	public bool activeSelf
	{
		get
		{
			return this.gameObject.activeSelf;
		}
	}
	#endregion [End-generated-by:MyUtilityCodeGeneratorProTool]
}
