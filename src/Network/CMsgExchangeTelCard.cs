/*
 * Builds the charge-card exchange request, writing spType and then cardType as two uints right
 * after the header that Init sets up.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgExchangeTelCard : NetMsgBase
	{
	    public CMsgExchangeTelCard()
	    {

	    }

	    public CMsgExchangeTelCard(NetPacket m):base(m)
	    {

	    }

	    public bool Create(uint spType, uint cardType)
	    {
	        if (!Init((ushort)MSGFILTER.CHARGE_CARD_EXCHANGE_REQ)) return false;

            WriteUInt(spType);
            WriteUInt(cardType);
            
	        return true;
	    }
    }
}
