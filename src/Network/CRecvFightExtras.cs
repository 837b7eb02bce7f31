namespace Network
{
    /// <summary>
    /// stPlayerChat: a seat's chat line, laid out as PLAYCARD_CHAT_REQ (i32 pos, char[64]).
    /// </summary>
    public class CRecvPlayerChat : NetMsgBase
    {
        public stPlayerChat m_st = new stPlayerChat();

        public CRecvPlayerChat(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nPos = ReadInt();
            m_st.strContent = ReadMultiByte(64, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncPlayerChat(m_st);
            return true;
        }
    }

    public class CRecvPlayerChatFace : NetMsgBase
    {
        public stPlayerChatFace m_st = new stPlayerChatFace();

        public CRecvPlayerChatFace(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nPos = ReadInt();
            m_st.nFaceID = ReadInt();
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncPlayerChatFace(m_st);
            return true;
        }
    }

    /// <summary>
    /// stUpdateEquipment: a seat's cannon changed; a refused change (ucErrorType not 0) changes
    /// nothing.
    /// </summary>
    public class CRecvUpdateEquipment : NetMsgBase
    {
        public stUpdateEquipment m_st = new stUpdateEquipment();

        public CRecvUpdateEquipment(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.ucErrorType = ReadByte();
            m_st.unWillUseEquipUWID = ReadUInt32();
            m_st.unUnuseEquipUWID = ReadUInt32();
            m_st.unWillUseEquipmentID = ReadUInt32();
            m_st.unUnuseEquipmentID = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            if (m_st.ucErrorType != 0)
            {
                return true;
            }
            CData.fight.SyncUpdateQuip(m_st);
            if (m_st.ucPos == CData.fight.m_ucRoomTablePos)
            {
                CData.playerInfo.SetEquipGunSeatID(m_st.unWillUseEquipmentID);
            }
            EventDispatcher.GameWorld.DispatchEvent("EquipGun", m_st);
            return true;
        }
    }

    /// <summary>
    /// stNextUnlockBet: a seat's gun bet unlocked; a refused unlock (ucResult not 0) changes
    /// nothing.
    /// </summary>
    public class CRecvNextUnlockBet : NetMsgBase
    {
        public stNextUnlockBet m_st = new stNextUnlockBet();

        public CRecvNextUnlockBet(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucResult = ReadByte();
            m_st.ucPos = ReadByte();
            m_st.usCurBetRedGemNum = ReadUInt16();
            m_st.usNextBetRedGemNum = ReadUInt16();
            m_st.unCurBetAwardGold = ReadUInt32();
            m_st.unNextBetAwardGold = ReadUInt32();
            m_st.usCurBetValue = ReadUInt16();
            m_st.usNextBetValue = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            if (m_st.ucResult == 0)
            {
                CData.fight.SyncNextUnlickBet(m_st);
            }
            return true;
        }
    }
}
