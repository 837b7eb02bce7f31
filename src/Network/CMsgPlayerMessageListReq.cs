/*
 * Builds the lobby request for a range of player messages, sending the start and end numbers as
 * two ushorts; Create does not check that start comes before end.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgPlayerMessageListReq : NetMsgBase
	{
	    public CMsgPlayerMessageListReq()
	    {

	    }

	    public CMsgPlayerMessageListReq(NetPacket m):base(m)
	    {

	    }

        public bool Create(ushort getStartNum, ushort getEndNum)
	    {
            if (!Init((ushort)MSGFILTER.LOBBY_PLAYER_MESSAGE_LIST_REQ)) return false;

            WriteUShort(getStartNum);
            WriteUShort(getEndNum);
	        return true;
	    }
    }
}
