/*
 * Builds the bet-change message: after Init, Create writes the position byte and then the bet
 * value as a uint; a false return means Init failed and nothing was written.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgChangeBet : NetMsgBase
	{
	    public CMsgChangeBet()
	    {

	    }

	    public CMsgChangeBet(NetPacket m):base(m)
	    {

	    }

	    public bool Create(byte ucPos, uint unBetValue)
	    {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_CHANGEBET)) return false;

	        WriteByte(ucPos);
            WriteUInt(unBetValue);

	        return true;
	    }
    }
}
