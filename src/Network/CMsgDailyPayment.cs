using Network;

namespace Network
{
	/// <summary>
	/// Asks for relief gold; from a room it goes to the room server (PLAYCARD_), else to the lobby.
	/// The request has no body.
	/// </summary>
	public class CMsgDailyPayment : NetMsgBase
	{
	    public CMsgDailyPayment()
	    {

	    }

	    public CMsgDailyPayment(NetPacket m):base(m)
	    {

	    }

	    public bool Create(bool bInRoom)
	    {
	        if (!Init((ushort)(bInRoom ? MSGFILTER.PLAYCARD_DAILY_PAYMENT_REQ : MSGFILTER.LOBBY_DAILY_PAYMENT_REQ))) return false;

	        return true;
	    }
    }
}
