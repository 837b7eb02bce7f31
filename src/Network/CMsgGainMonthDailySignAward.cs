/*
 * Builds LOBBY_GAIN_MONTH_DAILY_SIGN_AWARD_REQ, a request with no body; Create returns false only
 * when Init fails.
 */
namespace Network
{
	public class CMsgGainMonthDailySignAward : NetMsgBase
	{
	    public CMsgGainMonthDailySignAward()
	    {

	    }

	    public CMsgGainMonthDailySignAward(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_GAIN_MONTH_DAILY_SIGN_AWARD_REQ)) return false;

	        return true;
	    }
    }
}
