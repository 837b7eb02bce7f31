/*
 * Builds the charge-card exchange query, a message with no body; Create only sets the message id
 * through Init.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgExchangeTelCardRecord : NetMsgBase
	{
	    public CMsgExchangeTelCardRecord()
	    {

	    }

	    public CMsgExchangeTelCardRecord(NetPacket m):base(m)
	    {

	    }

        public bool Create()
	    {
            if (!Init((ushort)MSGFILTER.CHARGE_CARD_EXCHANGE_QUERY_REQ)) return false;
            
	        return true;
	    }
    }
}
