/*
 * Builds the lobby reconnect request: the account id goes out as a 64-length multibyte field, then
 * the token as a 32-length one, both encoded with NetDefine.PAGE_CODE.
 */
using UnityEngine;
using Network;

namespace Network
{
    public class CMsgLobbyReconnect : NetMsgBase
    {
        public CMsgLobbyReconnect()
        {

        }

        public CMsgLobbyReconnect(NetPacket m):base(m)
        {

        }

        public bool Create(string strAccountID,string strToken)
        {
            if (!Init((ushort)MSGFILTER.LOBBY_RECONNECT_REQ)) return false;

            WriteMultiByte(strAccountID, 64, NetDefine.PAGE_CODE);
            WriteMultiByte(strToken, 32, NetDefine.PAGE_CODE);
            return true;
        }
    }
}
