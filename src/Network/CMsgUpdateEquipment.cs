/*
 * Builds the equipment update: a position byte, then a zero filler byte, then the uint id of the
 * equipment that will be used.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgUpdateEquipment : NetMsgBase
	{
	    public CMsgUpdateEquipment()
	    {

	    }

	    public CMsgUpdateEquipment(NetPacket m):base(m)
	    {

	    }

	    public bool Create(byte ucPos, uint unWillUseEquipUWID)
	    {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_UPDATE_EQUIPMENT)) return false;

            WriteByte(ucPos);
            WriteByte(0);       // 临时用来对齐用的字段
            WriteUInt(unWillUseEquipUWID);
            
	        return true;
	    }
    }
}
