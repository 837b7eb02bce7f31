/*
 * Builds the prop-purchase message; Create writes three bytes (error type, position, count) and
 * then two ushorts (prop id, cost), so the argument order is also the wire order.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgBuyProp : NetMsgBase
	{
	    public CMsgBuyProp()
	    {

	    }

	    public CMsgBuyProp(NetPacket m):base(m)
	    {

	    }

	    public bool Create(byte ucErrorType, byte ucPos, byte ucBuyPropNum, 
            ushort usBuyPropID, ushort usCostMoney)
	    {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_BUY_PROP)) return false;

	        WriteByte(ucErrorType);
            WriteByte(ucPos);
            WriteByte(ucBuyPropNum);
            WriteUShort(usBuyPropID);
            WriteUShort(usCostMoney);

	        return true;
	    }
    }
}
