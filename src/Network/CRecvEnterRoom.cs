/*
 * Parses the messages for entering a fishing room: the lobby's answer with the room server's
 * address and seat, the room's snapshot of fish already swimming, and one message per occupied
 * seat. Each fills its m_st in wire order and passes it unchanged to CData.playerInfo or
 * CData.fight.
 */
namespace Network
{
    /// <summary>
    /// The answer to 990 CMsgEnterRoom: the seat, or a refusal (unResult not 0).
    /// </summary>
    public class CRecvEnterRoom : NetMsgBase
    {
        public stEnterRoom m_st = new stEnterRoom();

        public CRecvEnterRoom(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            // The IP is a text field read with length 16, enough for a dotted IPv4 address of up
            // to 15 characters.
            m_st.strIP = ReadMultiByte(16, NetDefine.PAGE_CODE);
            m_st.unPort = ReadUInt32();
            m_st.unTableIdx = ReadUInt32();
            m_st.ucTablePos = ReadByte();
            return true;
        }

        public override bool Process()
        {
            // No result check is made here: a refusal reaches SyncEnterRoom just as a success
            // does.
            CData.playerInfo.SyncEnterRoom(m_st);
            return true;
        }
    }

    /// <summary>
    /// The room's state on entering: lineup and swatch, the frame, then usFishNumDataLen fish
    /// already alive.
    /// </summary>
    public class CRecvEnterRoomSuccess : NetMsgBase
    {
        public stEnterRoomSuccess m_st = new stEnterRoomSuccess();

        public CRecvEnterRoomSuccess(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucResultAndTGID = ReadByte();
            // The fish count sits second in the header, so the whole header is read before the
            // loop can start.
            m_st.usFishNumDataLen = ReadUInt16();
            m_st.usTGSwatchAndLineup = ReadUInt16();
            m_st.usTGNowFrameIndex = ReadUInt16();
            m_st.unAutoPickLeftTime = ReadUInt32();
            // Each fish is four u32 reads: with usFishNumDataLen 3 the loop reads 12 values and
            // adds three entries to lstSubInfo, while 0 adds none.
            for (int i = 0; i < m_st.usFishNumDataLen; ++i)
            {
                stEnterRoomSuccessSubTollgateInfo info = new stEnterRoomSuccessSubTollgateInfo();
                info.unMainIDAndFishType = ReadUInt32();
                info.unMultiFishFlag = ReadUInt32();
                info.unTrackAndExtra = ReadUInt32();
                info.unScriptAndExtra = ReadUInt32();
                m_st.lstSubInfo.Add(info);
            }
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncEnterRoomSuccess(m_st);
            return true;
        }
    }

    /// <summary>
    /// One seat's occupant, the own seat included.
    /// </summary>
    public class CRecvPlayerExtraInfo : NetMsgBase
    {
        public stPlayerExtraInfoNotice m_st = new stPlayerExtraInfoNotice();

        public CRecvPlayerExtraInfo(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // There are nineteen fields in fixed order, with the name read last at length 128, so
            // any field the sender adds must be mirrored here in the same position.
            m_st.ucPos = ReadByte();
            m_st.usBlood = ReadUInt16();
            m_st.unGoldNum = ReadUInt32();
            m_st.unUserID = ReadUInt32();
            m_st.unCurExpValue = ReadUInt32();
            m_st.ucCurExpLevel = ReadByte();
            m_st.ucDisplayPos = ReadByte();
            m_st.ucOnlineGiftValue = ReadByte();
            m_st.ucVipType = ReadByte();
            m_st.usGunSeatPropId = ReadUInt16();
            m_st.usBloodUpperLimit = ReadUInt16();
            m_st.unBetValue = ReadUInt32();
            m_st.unActivityScore = ReadUInt32();
            m_st.ucBlueDiamondLevel = ReadByte();
            m_st.usMatchPoint = ReadUInt16();
            m_st.usAllPeoplePoint = ReadUInt16();
            m_st.usAllPeopleGunNum = ReadUInt16();
            m_st.unSecondMoney = ReadUInt32();
            m_st.strName = ReadMultiByte(128, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncRoomRoleInfo(m_st);
            return true;
        }
    }
}
