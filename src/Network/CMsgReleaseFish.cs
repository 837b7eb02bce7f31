/*
 * Builds the message sent under the kill-fish id: position, error type and use type as bytes, then
 * the ushort use id, then a trailing throw-point byte, in that order.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgReleaseFish : NetMsgBase
	{
	    public CMsgReleaseFish()
	    {

	    }

	    public CMsgReleaseFish(NetPacket m):base(m)
	    {

	    }

	    public bool Create(byte ucPos, byte ucErrorType,byte ucUseType,
            ushort usUseID,byte ucThrowPoint)
	    {
	        if (!Init((ushort)MSGFILTER.PLAYCARD_KILL_FISH)) return false;

            WriteByte(ucPos);
            WriteByte(ucErrorType);
            WriteByte(ucUseType);
            WriteUShort(usUseID);
            WriteByte(ucThrowPoint);
            
	        return true;
	    }
    }
}
