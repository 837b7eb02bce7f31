/*
 * Builds the face-emote chat request, writing the position and the face id as two ints, in that
 * order.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgPlayerChatFace : NetMsgBase
	{
	    public CMsgPlayerChatFace()
	    {

	    }

	    public CMsgPlayerChatFace(NetPacket m):base(m)
	    {

	    }

	    public bool Create(int nPos, int nFaceID)
	    {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_CHAT_FACE_REQ)) return false;

            WriteInt(nPos);
            WriteInt(nFaceID);
	        return true;
	    }
    }
}
