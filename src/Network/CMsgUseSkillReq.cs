/*
 * Builds the skill-use request as three bytes, position, skill id and the extra-shot flag, written
 * in parameter order after Init.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgUseSkillReq : NetMsgBase
	{
	    public CMsgUseSkillReq()
	    {

	    }

	    public CMsgUseSkillReq(NetPacket m):base(m)
	    {

	    }

        public bool Create(byte ucPos, byte ucSkillId, byte ucIfExtraShotInfo)
	    {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_USE_SKILL)) return false;

            WriteByte(ucPos);
            WriteByte(ucSkillId);
            WriteByte(ucIfExtraShotInfo);

	        return true;
	    }
    }
}
