/*
 * Builds the charge-card storage query, a body-less message whose Create only runs Init.
 */
using UnityEngine;
using Network;

namespace Network
{
	public class CMsgTelcardStorage : NetMsgBase
	{
	    public CMsgTelcardStorage()
	    {

	    }

	    public CMsgTelcardStorage(NetPacket m):base(m)
	    {

	    }

	    public bool Create()
	    {
	        if (!Init((ushort)MSGFILTER.CHARGE_CARD_STORAGE_REQ)) return false;
            
	        return true;
	    }
    }
}
