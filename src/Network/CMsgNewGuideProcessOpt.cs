/*
 * Builds the lobby message that reports new-guide progress, sending the progress string as a
 * single 256-length multibyte field in NetDefine.PAGE_CODE.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgNewGuideProcessOpt : NetMsgBase
	{
	    public CMsgNewGuideProcessOpt()
	    {

	    }

	    public CMsgNewGuideProcessOpt(NetPacket m):base(m)
	    {

	    }

        public bool Create(string strNewGuideProcess)
	    {
            if (!Init((ushort)MSGFILTER.LOBBY_NEW_GUIDE_PROCESS_OPTION)) return false;
            WriteMultiByte(strNewGuideProcess, 256, NetDefine.PAGE_CODE);
	        return true;
	    }
    }
}
