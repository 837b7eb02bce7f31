/*
 * Builds the lobby player-message request: a ushort item type comes first, then the content as a
 * 256-length multibyte field in NetDefine.PAGE_CODE.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgPlayerMessageReq : NetMsgBase
	{
	    public CMsgPlayerMessageReq()
	    {

	    }

	    public CMsgPlayerMessageReq(NetPacket m):base(m)
	    {

	    }

        public bool Create(ushort itemType, string content)
	    {
            if (!Init((ushort)MSGFILTER.LOBBY_PLAYER_MESSAGE_REQ)) return false;

            WriteUShort(itemType);
	        WriteMultiByte(content, 256, NetDefine.PAGE_CODE);
	        return true;
	    }
    }
}
