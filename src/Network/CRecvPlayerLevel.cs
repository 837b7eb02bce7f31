/*
 * Reads a seat's new level and experience, with two arrays of prop ids and counts, and passes them
 * to CData.fight.SyncUserLevelUp.
 */
namespace Network
{
    /// <summary>
    /// A seat's level and experience after it changed.
    /// </summary>
    public class CRecvPlayerLevel : NetMsgBase
    {
        public stCurrentPlayerLevel m_st = new stCurrentPlayerLevel();

        public CRecvPlayerLevel(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPlayerPos = ReadByte();
            m_st.usPlayerLevel = ReadUInt16();
            m_st.unPlayerExp = ReadUInt32();
            // All prop ids are read before all counts, each as 16-bit values and each to its
            // array's length, so the struct's sizes set how much is taken.
            for (int i = 0; i < m_st.arrPresentPropID.Length; ++i)
            {
                m_st.arrPresentPropID[i] = ReadUInt16();
            }
            for (int i = 0; i < m_st.arrPresentPropNum.Length; ++i)
            {
                m_st.arrPresentPropNum[i] = ReadUInt16();
            }
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncUserLevelUp(m_st);
            return true;
        }
    }
}
