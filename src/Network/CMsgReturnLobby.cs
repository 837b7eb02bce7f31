/*
 * Builds the return-to-lobby request, which has no body; Create only sets its id through Init.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgReturnLobby : NetMsgBase
	{
	    public CMsgReturnLobby()
	    {

	    }

	    public CMsgReturnLobby(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.RETURN_TO_LOBBY_REQ)) return false;

	        return true;
	    }
    }
}
