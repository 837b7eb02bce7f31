/*
 * Parses the daily payment reply in two forms, one from the lobby and one from the room. Both read
 * the result, received gold, gold and the span until the next claim as four u32 values, and both
 * end in SyncDailyPayment.
 */
namespace Network
{
    /// <summary>
    /// The lobby's answer to LOBBY_DAILY_PAYMENT_REQ.
    /// </summary>
    public class CRecvDailyPayment : NetMsgBase
    {
        public stDailyPayment m_st = new stDailyPayment();

        public CRecvDailyPayment(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unReceiveGoldMoney = ReadUInt32();
            m_st.unGoldMoney = ReadUInt32();
            m_st.unNextReceiveTimeSpan = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // The trailing false marks this as the lobby reply; the room class passes true.
            CData.playerInfo.SyncDailyPayment(m_st.unResult, m_st.unReceiveGoldMoney, m_st.unGoldMoney, m_st.unNextReceiveTimeSpan, false);
            return true;
        }
    }

    /// <summary>
    /// The room's answer to PLAYCARD_DAILY_PAYMENT_REQ; only the asking seat (ucPos) gets it.
    /// </summary>
    public class CRecvDailyPaymentRoom : NetMsgBase
    {
        public stDailyPaymentRoom m_st = new stDailyPaymentRoom();

        public CRecvDailyPaymentRoom(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unReceiveGoldMoney = ReadUInt32();
            m_st.unGoldMoney = ReadUInt32();
            m_st.unNextReceiveTimeSpan = ReadUInt32();
            // The room reply carries one extra byte, the seat, after the same four fields, so it
            // must be read last.
            m_st.ucPos = ReadByte();
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncDailyPayment(m_st.unResult, m_st.unReceiveGoldMoney, m_st.unGoldMoney, m_st.unNextReceiveTimeSpan, true);
            return true;
        }
    }
}
