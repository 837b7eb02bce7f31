/// <summary>
/// Function ids as the main hall names them, the same config.csv row types as
/// CConfigConfig.FUN_TYPE_*, read through CConfigConfig.IsFunOpen.
/// </summary>
public class CXMLFunctionOpenUnitConfig
{
	public static class finalOpenID
	{
		public const int openTopList = CConfigConfig.FUN_TYPE_RANK;
		public const int openMonthCard = CConfigConfig.FUN_TYPE_MONTH_CARD;
		public const int open_fristRecharge = CConfigConfig.FUN_TYPE_FIRST_CHARGE;
		public const int open_Mall = CConfigConfig.FUN_TYPE_SHOP;
		public const int openLuckDrow = CConfigConfig.FUN_TYPE_EVERYDAY_DRAW;
		public const int open_Vip_luckdraw = CConfigConfig.FUN_TYPE_VIP_LOTTERY;
		public const int open_Exchange = CConfigConfig.FUN_TYPE_EXCHANGE;
		public const int openVIP = CConfigConfig.FUN_TYPE_VIP;
	}
}
