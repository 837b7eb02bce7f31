/*
 * Builds the body-less lobby message sent when loading finishes; Create only runs Init with its
 * id.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgLoadingFinish : NetMsgBase
	{
	    public CMsgLoadingFinish()
	    {

	    }

	    public CMsgLoadingFinish(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_LOADING_FINISH_REQ)) return false;

	        return true;
	    }
    }
}
