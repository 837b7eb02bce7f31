/*
 * Builds the request that carries an activation code: Create sets the lobby activation-code
 * message id, then writes the code as a 256-length multibyte field.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgActivationCode : NetMsgBase
	{
	    public CMsgActivationCode()
	    {

	    }

	    public CMsgActivationCode(NetPacket m):base(m)
	    {

	    }

        public bool Create(string code)
	    {
            if (!Init((ushort)MSGFILTER.LOBBY_ACTIVATION_CODE_REQ)) return false;

            WriteMultiByte(code, 256, NetDefine.PAGE_CODE);
	        return true;
	    }
    }
}
