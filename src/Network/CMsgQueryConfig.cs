/*
 * Builds the server config query, a message with no body whose id is the only thing Init sets.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgQueryConfig : NetMsgBase
	{
	    public CMsgQueryConfig()
	    {

	    }

	    public CMsgQueryConfig(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.SVR_QUERY_CONFIG_REQ)) return false;

	        return true;
	    }
    }
}
