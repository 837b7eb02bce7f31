/*
 * Builds the character-creation request with the same layout as the rename request, a 128-length
 * name field and then a uint sex value, but under a different message id.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgCreateCharacterReq : NetMsgBase
	{
	    public CMsgCreateCharacterReq()
	    {

	    }

	    public CMsgCreateCharacterReq(NetPacket m):base(m)
	    {

	    }

	    public bool Create(string strNewName, uint nSex)
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_CREATE_CHARACTER_REQ)) return false;

	        WriteMultiByte(strNewName, 128, NetDefine.PAGE_CODE);
            WriteUInt(nSex);
	        return true;
	    }
    }
}
