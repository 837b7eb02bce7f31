/*
 * Builds the lobby new-guide reward message, whose body is just the step number written as a
 * signed int.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgNewGuideRewardOpt : NetMsgBase
	{
	    public CMsgNewGuideRewardOpt()
	    {

	    }

	    public CMsgNewGuideRewardOpt(NetPacket m):base(m)
	    {

	    }

        public bool Create(int nStep)
	    {
            if (!Init((ushort)MSGFILTER.LOBBY_NEW_GUIDE_REWARD_OPTION)) return false;
            WriteInt(nStep);
	        return true;
	    }
    }
}
