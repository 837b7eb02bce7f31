/*
 * Builds LOBBY_GET_PROP_AND_EQUIP_REQ carrying one signed int type; Create returns false, writing
 * nothing, when Init fails.
 */
namespace Network
{
	public class CMsgGetPropAndEquip : NetMsgBase
	{
	    public CMsgGetPropAndEquip()
	    {

	    }

	    public CMsgGetPropAndEquip(NetPacket m):base(m)
	    {

	    }

	    public bool Create(int nType)
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_GET_PROP_AND_EQUIP_REQ)) return false;

	        WriteInt(nType);
	        return true;
	    }
    }
}
