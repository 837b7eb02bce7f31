/*
 * Builds LOBBY_INIT_EXCHANGE_FISH_TICKET_REQ, a request with no body; Create returns false only
 * when Init fails.
 */
namespace Network
{
	public class CMsgInitExchangeFishTicket : NetMsgBase
	{
	    public CMsgInitExchangeFishTicket()
	    {

	    }

	    public CMsgInitExchangeFishTicket(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_INIT_EXCHANGE_FISH_TICKET_REQ)) return false;

	        return true;
	    }
    }
}
