/*
 * Turns the lobby's replies (keep-alive, login and reconnects, user authentication, role creation)
 * into small structs and hands each one to CData.playerInfo. Each class is built around one
 * NetPacket. Read pulls the fields into m_st in the order the server wrote them, and Process then
 * passes m_st on as Read left it, so Process relies on Read having run first. Both methods always
 * return true, so a reply that carries an error code still counts as handled.
 */
namespace Network
{
    /// <summary>
    /// The server's answer to KEEP_LIVE; it has no body.
    /// </summary>
    public class CRecvKeepLive : NetMsgBase
    {
        /// <summary>
        /// There is no Read override here, so no struct is filled; Process only calls SyncKeepLive.
        /// </summary>
        public CRecvKeepLive(NetPacket m) : base(m) { }

        public override bool Process()
        {
            CData.playerInfo.SyncKeepLive();
            return true;
        }
    }

    /// <summary>
    /// stLogin answers the lobby login, the lobby reconnect and the room reconnect; the message id
    /// tells which.
    /// </summary>
    public class CRecvLogin : NetMsgBase
    {
        public stLogin m_st = new stLogin();

        public CRecvLogin(NetPacket m) : base(m) { }

        /// <summary>
        /// The fields come in this order: result, user id, then the token read with a width of 32
        /// in NetDefine.PAGE_CODE. Nothing here checks nResult, so a failed login is still read in
        /// full and passed on.
        /// </summary>
        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.nUserID = ReadInt();
            m_st.strToken = ReadMultiByte(32, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            // The id goes through ushort before the cast to MSGFILTER. An id outside the three
            // cases leaves playerInfo unchanged and still returns true.
            switch ((MSGFILTER)(ushort)GetMsgType())
            {
                case MSGFILTER.LOBBY_LOGIN_REQ:
                    CData.playerInfo.SyncLogin(m_st);
                    break;
                case MSGFILTER.LOBBY_RECONNECT_REQ:
                    CData.playerInfo.SyncReLoginLobby(m_st);
                    break;
                case MSGFILTER.BASE_RECONNECT_REQ:
                    CData.playerInfo.SyncReLoginRoom(m_st);
                    break;
            }
            return true;
        }
    }

    public class CRecvUserAuthen : NetMsgBase
    {
        public stUserAuthen m_st = new stUserAuthen();

        public CRecvUserAuthen(NetPacket m) : base(m) { }

        /// <summary>
        /// The result comes before the 128-wide name, then 25 unsigned 32-bit values follow, and
        /// the 256-wide newbie string comes last; moving or resizing any one of them shifts every
        /// field read after it.
        /// </summary>
        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.strUserName = ReadMultiByte(128, NetDefine.PAGE_CODE);
            m_st.unSex = ReadUInt32();
            m_st.unMoney = ReadUInt32();
            m_st.unBuYuLevel = ReadUInt32();
            m_st.unBuYuExperience = ReadUInt32();
            m_st.unGunBetValue = ReadUInt32();
            m_st.unServerTimeStamp = ReadUInt32();
            m_st.unTotalInfullNum = ReadUInt32();
            m_st.unRemainReceiveTimes = ReadUInt32();
            m_st.unEquipGunSeatId = ReadUInt32();
            m_st.unContinousLoginDays = ReadUInt32();
            m_st.unMonthCardRemainDays = ReadUInt32();
            m_st.unTodayFirstLogin = ReadUInt32();
            m_st.unInfullCount = ReadUInt32();
            m_st.unIsDailyLotteryDraw = ReadUInt32();
            m_st.unVipLotteryNum = ReadUInt32();
            m_st.unVipdailygift = ReadUInt32();
            m_st.unBeginCDTime = ReadUInt32();
            m_st.unIsContinousLoginReceived = ReadUInt32();
            m_st.unHeadPortrait = ReadUInt32();
            m_st.unHeadPortraitTime = ReadUInt32();
            m_st.unRedGem = ReadUInt32();
            m_st.unMonthCardCanGetReward = ReadUInt32();
            m_st.unLastEnterRoomType = ReadUInt32();
            m_st.gotFreshRewardLev = ReadUInt32();
            m_st.newbieRewardInfo = ReadUInt32();
            m_st.strNewbieInfo = ReadMultiByte(256, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncUserAuthen(m_st);
            return true;
        }
    }

    public class CRecvCreateRole : NetMsgBase
    {
        public stCreateRole m_st = new stCreateRole();

        public CRecvCreateRole(NetPacket m) : base(m) { }

        /// <summary>
        /// ucSex is filled by ReadInt, the same call as nResult and nUserID, so on the wire it is
        /// as wide as they are; the name is 128 wide and the token 32, as in the login reply.
        /// </summary>
        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.ucSex = ReadInt();
            m_st.nUserID = ReadInt();
            m_st.strPlayerName = ReadMultiByte(128, NetDefine.PAGE_CODE);
            m_st.strToken = ReadMultiByte(32, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncCreateRole(m_st);
            return true;
        }
    }
}
