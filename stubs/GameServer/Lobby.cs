// Stand-in for the game server: the lobby's login, reconnect and create-role answers, relief gold
// and the seat in a fishing room. A login also puts the welcome mail in a new account's box and
// mails the rank rewards of the matches closed since (Social).
using System;
using System.Linq;
using System.Xml.Linq;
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
        const int LEN_IP = 16;

        // 990 CMsgEnterRoom has a number, not an MSGFILTER name.
        public const ushort ENTER_ROOM_REQ = 990;
        const uint ENTER_ROOM_SUCCESS = 0;
        const uint ENTER_ROOM_FAIL = 1;
        // The hall's rooms (CommonDefine.ROOM_TYPE CHUJI 1 .. YINGLONG 5); the match rooms are Match's.
        const uint ROOM_FIRST = 1;
        const uint ROOM_LAST = 5;

        // stDailyPayment.unResult: the client's CPlayerInfoData.DailyPaymentStatus.
        const uint RELIEF_PAID = 0;
        const uint RELIEF_TOO_EARLY = 1;
        const uint RELIEF_NO_TIMES = 2;
        const uint RELIEF_GOLD_TOO_MUCH = 3;
        const uint RELIEF_LEVEL_TOO_LOW = 4;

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
            Social.EnsureWelcomeMail(session, player);
            Social.SendMatchRewards(session.server);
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
        /// LOBBY_ / PLAYCARD_DAILY_PAYMENT_REQ (no body): relief gold for a role whose money is
        /// at most the limit, while it has times left today and the wait since the last is over.
        /// Paid or refused, the answer (stDailyPayment; in a room stDailyPaymentRoom, with the
        /// seat) tells the money after it and the seconds until the next.
        /// </summary>
        public static void OnDailyPayment(Session session, NetMsgBase req)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }

            long nNow = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            uint unResult = RELIEF_PAID;
            uint unPaid = 0;
            if (player.unMoney > Player.RELIEF_MONEY_LIMIT)
            {
                unResult = RELIEF_GOLD_TOO_MUCH;
            }
            else if (player.unLevel < Player.RELIEF_MIN_LEVEL)
            {
                unResult = RELIEF_LEVEL_TOO_LOW;
            }
            else if (player.unRemainReceiveTimes == 0)
            {
                unResult = RELIEF_NO_TIMES;
            }
            else if (nNow < player.nReliefNextTime)
            {
                unResult = RELIEF_TOO_EARLY;
            }
            else
            {
                unPaid = Player.RELIEF_MONEY;
                player.unMoney += unPaid;
                player.unRemainReceiveTimes--;
                player.nReliefNextTime = nNow + Player.RELIEF_WAIT_SECONDS;
                session.server.accounts.Save();
                if (session.room != null)
                {
                    session.room.MoneyAdded(session, unPaid, 0);
                }
            }

            NetMsgBase msg = Session.NewMsg((ushort)req.GetMsgType());
            msg.WriteUInt(unResult);
            msg.WriteUInt(unPaid);
            msg.WriteUInt(player.unMoney);
            msg.WriteUInt((uint)Math.Max(0, player.nReliefNextTime - nNow));
            if (req.GetMsgType() == (short)MSGFILTER.PLAYCARD_DAILY_PAYMENT_REQ)
            {
                msg.WriteByte(session.ucTablePos);
            }
            session.Send(msg);
        }

        /// <summary>
        /// 990 {u32 roomType, i32 roomIdx, i32 tableIdx}: a role is seated at a table with a free
        /// seat in one of the hall's rooms (Room). The answer (stEnterRoom {u32 result, char[16] ip,
        /// u32 port, u32 table, u8 seat}) is followed by the room's state (ENTER_ROOM_SUCCESS) and
        /// the seats' occupants (PLAYER_EXTRA_INFO, USE_EQUIPMENT).
        /// </summary>
        public static void OnEnterRoom(Session session, NetMsgBase req)
        {
            uint unRoomType = req.ReadUInt32();
            Player player = session.player;

            NetMsgBase msg = Session.NewMsg(ENTER_ROOM_REQ);
            if (player == null || !player.bRoleCreated || !(unRoomType >= ROOM_FIRST && unRoomType <= ROOM_LAST || Match.CanEnter(player, unRoomType)))
            {
                msg.WriteUInt(ENTER_ROOM_FAIL);
                msg.WriteMultiByte(string.Empty, LEN_IP, NetDefine.PAGE_CODE);
                msg.WriteUInt(0);
                msg.WriteUInt(0);
                msg.WriteByte(0);
                session.Send(msg);
                return;
            }

            Room room = Room.Join(session, unRoomType);
            player.unLastEnterRoomType = unRoomType;
            session.server.accounts.Save();
            msg.WriteUInt(ENTER_ROOM_SUCCESS);
            msg.WriteMultiByte("127.0.0.1", LEN_IP, NetDefine.PAGE_CODE);
            msg.WriteUInt((uint)session.server.Port);
            msg.WriteUInt((uint)player.nUserID);
            msg.WriteByte(session.ucTablePos);
            session.Send(msg);

            Match.OnEnterRoom(session, unRoomType);
            Room.SendPhoneAward(session, unRoomType);
            room.SendEnter(session);
        }

        /// <summary>
        /// Experience won in a room (the room's kill answers call this); each level gained pays its
        /// roleUp.xml rewards, which the client's LevelUpPanel shows, and is pushed to the seat as
        /// stCurrentPlayerLevel {u8 seat, u16 level, u32 exp, u16[4] gift ids, u16[4] gift counts},
        /// the gifts unused (0).
        /// </summary>
        public static void GainExperience(Session session, uint unExp)
        {
            Player player = session.player;
            uint unOldLevel = player != null ? player.unLevel : 0;
            if (player == null || !player.AddExperience(unExp))
            {
                return;
            }
            foreach (XElement level in GameData.Config("roleUp.xml").Descendants("data").Where(d => GameData.Attr(d, "lv") > unOldLevel && GameData.Attr(d, "lv") <= player.unLevel))
            {
                foreach (XElement reward in level.Elements("id"))
                {
                    GameData.GiveItem(player, GameData.Attr(reward, "rewardId"), GameData.Attr(reward, "rewardNum"));
                }
            }
            session.server.accounts.Save();

            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_PLAYER_LEVEL_NOTICE);
            msg.WriteByte(session.ucTablePos);
            msg.WriteUShort((ushort)player.unLevel);
            msg.WriteUInt(player.unExperience);
            for (int i = 0; i < 8; i++)
            {
                msg.WriteUShort(0);
            }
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
            msg.WriteUInt(Daily.ContinuousLoginDaysTaken(player));
            msg.WriteUInt(Shop.MonthCardRemainDays(player));    // unMonthCardRemainDays
            msg.WriteUInt(player.bTodayFirstLogin ? 1u : 0u);   // unTodayFirstLogin
            msg.WriteUInt(0);                                   // unInfullCount
            msg.WriteUInt(Daily.DailyLotteryDrawn(player) ? 1u : 0u);   // unIsDailyLotteryDraw
            msg.WriteUInt(Daily.VipLotteryNum(player));
            msg.WriteUInt(Shop.VipDailyGiftTaken(player));      // unVipdailygift
            msg.WriteUInt(0);                                   // unBeginCDTime
            msg.WriteUInt(Daily.ContinuousLoginReceived(player) ? 1u : 0u);   // unIsContinousLoginReceived
            msg.WriteUInt(0);                                   // unHeadPortrait
            msg.WriteUInt(0);                                   // unHeadPortraitTime
            msg.WriteUInt(player.unRedGem);
            msg.WriteUInt(Shop.MonthCardRewardTaken(player));   // unMonthCardCanGetReward
            msg.WriteUInt(player.unLastEnterRoomType);
            msg.WriteUInt(0);                                   // gotFreshRewardLev
            msg.WriteUInt(player.unNewbieGuideFlag);            // newbieRewardInfo
            msg.WriteMultiByte(player.strNewbieInfo, LEN_NEWBIE_INFO, NetDefine.PAGE_CODE);
            session.Send(msg);
        }
    }
}
