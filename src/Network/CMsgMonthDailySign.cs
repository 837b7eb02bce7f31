/*
 * Builds LOBBY_MONTH_DAILY_SIGN_REQ, which has no body; Create returns false only when Init fails.
 */
namespace Network
{
	public class CMsgMonthDailySign : NetMsgBase
	{
	    public CMsgMonthDailySign()
	    {

	    }

	    public CMsgMonthDailySign(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_MONTH_DAILY_SIGN_REQ)) return false;

	        return true;
	    }
    }
}
