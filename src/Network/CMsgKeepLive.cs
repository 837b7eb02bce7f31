/*
 * Builds the keep-alive message, which carries only its id and no body fields.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgKeepLive : NetMsgBase
	{
	    public CMsgKeepLive()
	    {

	    }

	    public CMsgKeepLive(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.KEEP_LIVE)) return false;

	        return true;
	    }
    }
}
