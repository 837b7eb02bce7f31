/*
 * Holds static UI state that panels share: which reward panels still need their auto-show check,
 * pending recharge and conversion choices, the common award list, common-buy prompt data and
 * callbacks, and the VIP level the VIP panel shows. Clear resets the per-session part of it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGlobalData
{
	// The lobby's game-mode cards, by the slot each one starts in (MainHUDMainPanelSubCenterButton.Init).
	public enum HUDGameType
	{
		JINGJI,
		JUBAO,
		NETPARTY,
		HAIDI,
	}

	public static bool m_bCheckAndShowAutoShowPanelContinosLoginReward = false;
	public static bool m_bCheckAndShowAutoShowPanelDailyLotteryDraw = false;
	public static bool m_bCheckAndShowAutoShowPanelMonthCardGetReward = false;
	public static bool m_bCheckAndShowAutoShowPanelVIPGetReward = false;
	public static bool m_bCheckAndShowAutoShowPanelFirstTimeRechargeReward = false;

	public static int n_RechargeType = 0;
	public static int n_ConversionItemID = -1;
	public static int n_PhoneCardRoomType = -1;

	public static bool bFirstChargeShowEffect = true;
	public static bool bMonthGiftShowEffect = true;

	public static VoidDelegateEventHandler s_eventHandlerBtnGet;

	public static List<CItemUnitData> lstCommonAward;

	public static bool bShowVIPDoubleAward = false;

	public static CommonDefine.RULE_TYPE ruleType;

	public static int nCommonBuyItemPrice;

	public static string strCommonBuyContent = string.Empty;

	public static VoidDelegateEventHandler eventHandlerCommonBuy = null;

	public static int nVIPpanelShowVIPLev = 0;

	public static bool bBagBatteryRenewal = false;

	/// <summary>
	/// Resets the auto-show flags, recharge type, award list, VIP panel level and battery-renewal
	/// flag on every call. The first-charge and month-gift effect flags return to true only when
	/// bReLoginServer is set, and the other fields keep their values.
	/// </summary>
	public static void Clear( bool bReLoginServer )
	{
		m_bCheckAndShowAutoShowPanelContinosLoginReward = false;
		m_bCheckAndShowAutoShowPanelDailyLotteryDraw = false;
		m_bCheckAndShowAutoShowPanelMonthCardGetReward = false;
		m_bCheckAndShowAutoShowPanelVIPGetReward = false;
		m_bCheckAndShowAutoShowPanelFirstTimeRechargeReward = false;

		n_RechargeType = 0;

		// The list is emptied before the field is dropped, so any caller still holding it also
		// sees it empty.
		if ( null != lstCommonAward )
		{
			lstCommonAward.Clear();
			lstCommonAward = null;
		}

		if ( bReLoginServer )
		{
			bFirstChargeShowEffect = true;
			bMonthGiftShowEffect = true;
		}

		nVIPpanelShowVIPLev = 0;

		bBagBatteryRenewal = false;

	}
}
