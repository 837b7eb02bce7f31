/*
 * Builds the seat-selection request as three bytes (position, chosen seat and cost), so each value
 * must fit in 0 to 255.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgSelectSeat : NetMsgBase
	{
	    public CMsgSelectSeat()
	    {

	    }

	    public CMsgSelectSeat(NetPacket m):base(m)
	    {

	    }

	    public bool Create(byte ucPos, byte ucSelectSeat, byte ucCostMoney)
	    {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_SELECT_SEAT_REQ)) return false;

	        WriteByte(ucPos);
            WriteByte(ucSelectSeat);
            WriteByte(ucCostMoney);

	        return true;
	    }
    }
}
