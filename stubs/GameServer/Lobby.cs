// Stand-in for the game server: the lobby's login, reconnect and create-role answers.
using System;
using Network;

namespace GameServer
{
    public static class Lobby
    {
        // stLogin.TYPE
        const int TYPE_LOGIN = 0;
        const int TYPE_LOGIN_FAIL = 1;
        const int TYPE_LOGIN_CREATE_USER = 7;

        const int CREATE_ROLE_SUCCESS = 0;
        const int CREATE_ROLE_FAIL = 1;

        const int LEN_ACCOUNT = 64;
        const int LEN_SESSION = 256;
        const int LEN_TOKEN = 32;
        const int LEN_NAME = 128;
        const int LEN_NEWBIE_INFO = 256;

        /// <summary>
        /// LOBBY_LOGIN_REQ {char[64] account, char[256] session}: an account whose role exists
        /// logs straight in; a new one (or one without a role yet) is told to create its role.
        /// Either way the player's data follows as LOBBY_USER_AUTHEN_NOTICE.
        /// </summary>
        public static void OnLogin(Session session, NetMsgBase req)
        {
            string strAccount = req.ReadMultiByte(LEN_ACCOUNT, NetDefine.PAGE_CODE);
            req.ReadMultiByte(LEN_SESSION, NetDefine.PAGE_CODE);
            if (string.IsNullOrEmpty(strAccount))
            {
                SendLogin(session, MSGFILTER.LOBBY_LOGIN_REQ, TYPE_LOGIN_FAIL, null);
                return;
            }

            Player player = session.server.accounts.GetOrCreate(strAccount);
            player.strToken = Guid.NewGuid().ToString("N");
            player.OnLogin(DateTime.Now);
            session.player = player;
            session.server.accounts.Save();
            SendLogin(session, MSGFILTER.LOBBY_LOGIN_REQ, player.bRoleCreated ? TYPE_LOGIN : TYPE_LOGIN_CREATE_USER, player);
            SendUserAuthen(session, player);
            Shop.SendChargeRecord(session, player);
        }

        /// <summary>
        /// LOBBY_RECONNECT_REQ {char[64] account, char[32] token}: the token of the account's last
        /// login lets it back in without a new login.
        /// </summary>
        public static void OnLobbyReconnect(Session session, NetMsgBase req)
        {
            string strAccount = req.ReadMultiByte(LEN_ACCOUNT, NetDefine.PAGE_CODE);
            string strToken = req.ReadMultiByte(LEN_TOKEN, NetDefine.PAGE_CODE);
            Player player = session.server.accounts.Find(strAccount);
            if (player == null || string.IsNullOrEmpty(strToken) || player.strToken != strToken)
            {
                SendLogin(session, MSGFILTER.LOBBY_RECONNECT_REQ, TYPE_LOGIN_FAIL, null);
                return;
            }

            session.player = player;
            SendLogin(session, MSGFILTER.LOBBY_RECONNECT_REQ, player.bRoleCreated ? TYPE_LOGIN : TYPE_LOGIN_CREATE_USER, player);
            SendUserAuthen(session, player);
        }

        /// <summary>
        /// BASE_RECONNECT_REQ {u32 userID, char[32] token}: the same check for the room server.
        /// </summary>
        public static void OnRoomReconnect(Session session, NetMsgBase req)
        {
            int nUserID = (int)req.ReadUInt32();
            string strToken = req.ReadMultiByte(LEN_TOKEN, NetDefine.PAGE_CODE);
            Player player = session.server.accounts.FindByUserID(nUserID);
            if (player == null || string.IsNullOrEmpty(strToken) || player.strToken != strToken)
            {
                SendLogin(session, MSGFILTER.BASE_RECONNECT_REQ, TYPE_LOGIN_FAIL, null);
                return;
            }

            session.player = player;
            SendLogin(session, MSGFILTER.BASE_RECONNECT_REQ, TYPE_LOGIN, player);
        }

        /// <summary>
        /// LOBBY_CREATE_CHARACTER_REQ {char[128] name, u32 sex} → stCreateRole. Fails without a
        /// login, for an empty name, or for a name another role has.
        /// </summary>
        public static void OnCreateRole(Session session, NetMsgBase req)
        {
            string strName = req.ReadMultiByte(LEN_NAME, NetDefine.PAGE_CODE);
            uint unSex = req.ReadUInt32();
            Player player = session.player;

            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_CREATE_CHARACTER_REQ);
            if (player == null || string.IsNullOrEmpty(strName) || session.server.accounts.IsNameTaken(strName, player))
            {
                msg.WriteInt(CREATE_ROLE_FAIL);
                msg.WriteInt((int)unSex);
                msg.WriteInt(player != null ? player.nUserID : 0);
                msg.WriteMultiByte(strName, LEN_NAME, NetDefine.PAGE_CODE);
                msg.WriteMultiByte(string.Empty, LEN_TOKEN, NetDefine.PAGE_CODE);
                session.Send(msg);
                return;
            }

            player.strName = strName;
            player.unSex = unSex;
            player.bRoleCreated = true;
            session.server.accounts.Save();
            msg.WriteInt(CREATE_ROLE_SUCCESS);
            msg.WriteInt((int)unSex);
            msg.WriteInt(player.nUserID);
            msg.WriteMultiByte(player.strName, LEN_NAME, NetDefine.PAGE_CODE);
            msg.WriteMultiByte(player.strToken, LEN_TOKEN, NetDefine.PAGE_CODE);
            session.Send(msg);
        }

        /// <summary>
        /// stLogin {i32 result, i32 userID, char[32] token} under the id of the request it answers.
        /// </summary>
        static void SendLogin(Session session, MSGFILTER eId, int nResult, Player player)
        {
            NetMsgBase msg = Session.NewMsg(eId);
            msg.WriteInt(nResult);
            msg.WriteInt(player != null ? player.nUserID : 0);
            msg.WriteMultiByte(player != null ? player.strToken : string.Empty, LEN_TOKEN, NetDefine.PAGE_CODE);
            session.Send(msg);
        }

        /// <summary>
        /// stUserAuthen, field by field in its declared order.
        /// </summary>
        public static void SendUserAuthen(Session session, Player player)
        {
            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_USER_AUTHEN_NOTICE);
            msg.WriteUInt(0);                                   // unResult
            msg.WriteMultiByte(player.strName, LEN_NAME, NetDefine.PAGE_CODE);
            msg.WriteUInt(player.unSex);
            msg.WriteUInt(player.unMoney);
            msg.WriteUInt(player.unLevel);
            msg.WriteUInt(player.unExperience);
            msg.WriteUInt(player.unGunBetValue);
            msg.WriteUInt((uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            msg.WriteUInt(player.unTotalInfullNum);
            msg.WriteUInt(player.unRemainReceiveTimes);
            msg.WriteUInt(player.unEquipGunSeatId);
            msg.WriteUInt(player.unContinousLoginDays);
            msg.WriteUInt(Shop.MonthCardRemainDays(player));    // unMonthCardRemainDays
            msg.WriteUInt(player.bTodayFirstLogin ? 1u : 0u);   // unTodayFirstLogin
            msg.WriteUInt(0);                                   // unInfullCount
            msg.WriteUInt(0);                                   // unIsDailyLotteryDraw
            msg.WriteUInt(0);                                   // unVipLotteryNum
            msg.WriteUInt(Shop.VipDailyGiftTaken(player));      // unVipdailygift
            msg.WriteUInt(0);                                   // unBeginCDTime
            msg.WriteUInt(0);                                   // unIsContinousLoginReceived
            msg.WriteUInt(0);                                   // unHeadPortrait
            msg.WriteUInt(0);                                   // unHeadPortraitTime
            msg.WriteUInt(player.unRedGem);
            msg.WriteUInt(Shop.MonthCardRewardTaken(player));   // unMonthCardCanGetReward
            msg.WriteUInt(player.unLastEnterRoomType);
            msg.WriteUInt(0);                                   // gotFreshRewardLev
            msg.WriteUInt(0);                                   // newbieRewardInfo
            msg.WriteMultiByte(player.strNewbieInfo, LEN_NEWBIE_INFO, NetDefine.PAGE_CODE);
            session.Send(msg);
        }
    }
}
