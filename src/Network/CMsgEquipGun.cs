/*
 * Builds LOBBY_EQUIP_GUN_REQ with one u32 gun id; Create returns false, writing nothing, when Init
 * fails.
 */
namespace Network
{
	public class CMsgEquipGun : NetMsgBase
	{
	    public CMsgEquipGun()
	    {

	    }

	    public CMsgEquipGun(NetPacket m):base(m)
	    {

	    }

	    public bool Create(uint unGunID)
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_EQUIP_GUN_REQ)) return false;

	        WriteUInt(unGunID);
	        return true;
	    }
    }
}
