/*
 * Builds the base reconnect request: the numeric user id goes out as a uint, then the token as a
 * 32-length multibyte field.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgReconnect : NetMsgBase
	{
	    public CMsgReconnect()
	    {

	    }

	    public CMsgReconnect(NetPacket m):base(m)
	    {

	    }

	    public bool Create(uint unUserID,string strToken)
	    {
	        if (!Init((ushort)MSGFILTER.BASE_RECONNECT_REQ)) return false;

	        WriteUInt(unUserID);
	        WriteMultiByte(strToken, 32, NetDefine.PAGE_CODE);
	        return true;
	    }
    }
}
