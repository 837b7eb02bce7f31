/// <summary>
/// Function ids as the recharge panel names them. A function is open when its config.csv row (the
/// id is the row type) has a nonzero first column; see CConfigConfig.IsFunOpen.
/// </summary>
public class CXMLFunctionOpen
{
	public static class FunctionID
	{
		public const int FirstTimeRecharge = CConfigConfig.FUN_TYPE_FIRST_CHARGE;
		public const int VipData = CConfigConfig.FUN_TYPE_VIP;
	}
}
