/*
 * Builds a chat request: the position is written as an int, unlike the byte that the table
 * messages use, followed by the text as a 64-length multibyte field.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgPlayerChat : NetMsgBase
	{
	    public CMsgPlayerChat()
	    {

	    }

        public CMsgPlayerChat(NetPacket m)
            : base(m)
	    {

	    }

        public bool Create(int nPos, string strContent)
        {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_CHAT_REQ)) return false;

            WriteInt(nPos);
            WriteMultiByte(strContent, 64, NetDefine.PAGE_CODE);
	        return true;
	    }
    }
}
