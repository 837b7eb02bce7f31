namespace Network
{
	/// <summary>
	/// Logs the account in to the lobby server: the account name (UIN) and session that
	/// CSDKInterface holds after an SDK or account-name login.
	/// </summary>
	public class CMsgLogin : NetMsgBase
	{
	    public CMsgLogin()
	    {

	    }

	    public CMsgLogin(NetPacket m):base(m)
	    {

	    }

	    public bool Create(string strAccountID, string strSession)
	    {
	        if (!Init((ushort)MSGFILTER.LOBBY_LOGIN_REQ)) return false;

	        WriteMultiByte(strAccountID, 64, NetDefine.PAGE_CODE);
	        WriteMultiByte(strSession, 256, NetDefine.PAGE_CODE);
	        return true;
	    }
    }
}
