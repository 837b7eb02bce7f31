/*
 * Builds LOBBY_BUY_ITEM_REQ with one u32 item id; Create returns false, writing nothing, when Init
 * fails.
 */
namespace Network
{
	public class CMsgBuyItem : NetMsgBase
	{
	    public CMsgBuyItem()
	    {

	    }

	    public CMsgBuyItem(NetPacket m):base(m)
	    {

	    }

	    public bool Create(uint unItemID)
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_BUY_ITEM_REQ)) return false;

	        WriteUInt(unItemID);
	        return true;
	    }
    }
}
