/*
 * Builds the lobby rename request: the new name goes out as a 128-length multibyte field in
 * NetDefine.PAGE_CODE, followed by nSex as a uint.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgChangeNameReq : NetMsgBase
	{
	    public CMsgChangeNameReq()
	    {

	    }

	    public CMsgChangeNameReq(NetPacket m):base(m)
	    {

	    }

	    public bool Create(string strNewName, uint nSex)
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_CHANGE_NAME_REQ)) return false;

	        WriteMultiByte(strNewName, 128, NetDefine.PAGE_CODE);
            WriteUInt(nSex);
	        return true;
	    }
    }
}
