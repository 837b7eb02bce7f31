/*
 * Builds three 256-byte key tables from two 32-bit constants and XORs message bytes in place
 * against the third table. StartService must run first so that Init can fill the tables and zero
 * both positions. Encrypt and Decrypt each keep their own position in that table, wrapping at 256,
 * so two peers stay in step only if they process the same bytes in the same order.
 * ChangeCode(uint) mixes a value and its square into the tables. Refresh rewinds both positions.
 */
using System;

namespace Network
{
    public class TEncryptServer : Singleton<TEncryptServer>
    {
        public static uint NET_SOCKET_ENCRYPT_KEY1 = 0x753038A4U;
        public static uint NET_SOCKET_ENCRYPT_KEY2 = 0x9D881A50U;
        public static uint NET_SOCKET_ENCRYPT_AA = 22U;
        public static uint NET_SOCKET_ENCRYPT_BB = 95U;
        public static uint NET_SOCKET_ENCRYPT_CC = 232U;

        /// <summary>
        /// Next index into m_bufEncrypt3 for Encrypt; stays in 0..255 between calls.
        /// </summary>
        private int m_nPos1;
        /// <summary>
        /// Next index into m_bufEncrypt3 for Decrypt, advanced independently of m_nPos1.
        /// </summary>
        private int m_nPos3;
        private byte[] m_bufEncrypt1 = new byte[256];
        private byte[] m_bufEncrypt2 = new byte[256];
        private byte[] m_bufEncrypt3 = new byte[256];

        public TEncryptServer()
        {

        }

        public void StartService()
        {
            Init();
        }

        public void ChangeCode(uint dwData)
        {
            // Squaring wraps modulo 2^32 in the default unchecked context; for example, 0x10000
            // squared gives 0.
            uint dwEx = dwData * dwData;

            for (int i = 0; i < 256; i += 4)
            {
                // Each 4-byte group takes the value's bytes low byte first: 0x01020304 XORs 0x04,
                // 0x03, 0x02 and 0x01 into positions i to i+3.
                m_bufEncrypt1[i + 0] ^= (byte)((dwData & 0x000000ff) >> 0);
                m_bufEncrypt1[i + 1] ^= (byte)((dwData & 0x0000ff00) >> 8);
                m_bufEncrypt1[i + 2] ^= (byte)((dwData & 0x00ff0000) >> 16);
                m_bufEncrypt1[i + 3] ^= (byte)((dwData & 0xff000000) >> 24);

                m_bufEncrypt2[i + 0] ^= (byte)((dwEx & 0x000000ff) >> 0);
                m_bufEncrypt2[i + 1] ^= (byte)((dwEx & 0x0000ff00) >> 8);
                m_bufEncrypt2[i + 2] ^= (byte)((dwEx & 0x00ff0000) >> 16);
                m_bufEncrypt2[i + 3] ^= (byte)((dwEx & 0xff000000) >> 24);
                // Table 3 is recomputed from the updated tables because Encrypt and Decrypt read
                // only table 3.
                m_bufEncrypt3[i + 0] = (byte)(m_bufEncrypt2[i + 0] ^ m_bufEncrypt1[i + 0]);
                m_bufEncrypt3[i + 1] = (byte)(m_bufEncrypt2[i + 1] ^ m_bufEncrypt1[i + 1]);
                m_bufEncrypt3[i + 2] = (byte)(m_bufEncrypt2[i + 2] ^ m_bufEncrypt1[i + 2]);
                m_bufEncrypt3[i + 3] = (byte)(m_bufEncrypt2[i + 3] ^ m_bufEncrypt1[i + 3]);
            }
        }

        public void ChangeCode(byte[] pszKey)
        {
            if (pszKey == null)
            {
                return;
            }

            try
            {
                uint dwData = (uint)Convert.ToInt32(pszKey);
                uint dwEx = dwData * dwData;

                for (int i = 0; i < 256; i += 4)
                {
                    m_bufEncrypt1[i + 0] ^= (byte)((dwData & 0x000000ff) >> 0);
                    m_bufEncrypt1[i + 1] ^= (byte)((dwData & 0x0000ff00) >> 8);
                    m_bufEncrypt1[i + 2] ^= (byte)((dwData & 0x00ff0000) >> 16);
                    m_bufEncrypt1[i + 3] ^= (byte)((dwData & 0xff000000) >> 24);

                    m_bufEncrypt2[i + 0] ^= (byte)((dwEx & 0x000000ff) >> 0);
                    m_bufEncrypt2[i + 1] ^= (byte)((dwEx & 0x0000ff00) >> 8);
                    m_bufEncrypt2[i + 2] ^= (byte)((dwEx & 0x00ff0000) >> 16);
                    m_bufEncrypt2[i + 3] ^= (byte)((dwEx & 0xff000000) >> 24);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// XORs the first nLen bytes in place, continuing from where the previous Encrypt call
        /// stopped. An index error is swallowed, leaving earlier bytes changed and the position
        /// advanced.
        /// </summary>
        public void Encrypt(byte[] bufMsg, int nLen)
        {
            bool bNestEncry = true;
            try
            {
                int lPos1 = m_nPos1;
                for (int lPos = 0; lPos < nLen; ++lPos)
                {
                    bufMsg[lPos] ^= m_bufEncrypt3[m_nPos1++];
                    // Wraps 256 back to 0, so the table is reused cyclically.
                    m_nPos1 %= 256;
                }
                if (!bNestEncry)
                    m_nPos1 = lPos1;
            }
            catch (Exception)
            {

            }
            
        }

        /// <summary>
        /// Uses the same table as Encrypt, so XOR at the matching position restores the original
        /// bytes.
        /// </summary>
        public void Decrypt(byte[] bufMsg, int nLen)
        {
            bool bNestEncry = true;
            try
            {
                int lPos3 = m_nPos3;
                for (int lPos = 0; lPos < nLen; ++lPos)
                {
                    bufMsg[lPos] ^= m_bufEncrypt3[m_nPos3];
                    // Resetting at 256 gives the same 0..255 cycle as the modulo in Encrypt.
                    if (++m_nPos3 >= 256)
                        m_nPos3 = 0;
                }
                if (!bNestEncry)
                    m_nPos3 = lPos3;
            }
            catch (Exception)
            {
            }
        }

        public void Rencrypt(byte[] buf,int nLen)
        {
        }

        /// <summary>
        /// Keeps the tables and only rewinds the positions, so both ends must reset at the same
        /// point in the stream.
        /// </summary>
        public void Refresh()
        {
            m_nPos1 = 0;
            m_nPos3 = 0;
        }

        private void Init()
        {
            m_nPos1 = 0;
            m_nPos3 = 0;

            try
            {
                uint val1, val2, val3, val4;
                // & binds tighter than ^, so this is (low byte) ^ AA. Key bytes 0, 1 and 3 give
                // the coefficients and byte 2 gives the seed.
                val1 = NET_SOCKET_ENCRYPT_KEY1 & 0xff ^ NET_SOCKET_ENCRYPT_AA;
                val2 = (NET_SOCKET_ENCRYPT_KEY1 >> 8) & 0xff ^ NET_SOCKET_ENCRYPT_BB;
                val3 = (NET_SOCKET_ENCRYPT_KEY1 >> 24) & 0xff ^ NET_SOCKET_ENCRYPT_CC;
                val4 = (NET_SOCKET_ENCRYPT_KEY1 >> 16) & 0xff;

                uint val5, val6, val7, val8;
                val5 = NET_SOCKET_ENCRYPT_KEY2 & 0xff ^ NET_SOCKET_ENCRYPT_AA;
                val6 = (NET_SOCKET_ENCRYPT_KEY2 >> 8) & 0xff ^ NET_SOCKET_ENCRYPT_BB;
                val7 = (NET_SOCKET_ENCRYPT_KEY2 >> 24) & 0xff ^ NET_SOCKET_ENCRYPT_CC;
                val8 = (NET_SOCKET_ENCRYPT_KEY2 >> 16) & 0xff;

                byte str1 = (byte)val4;

                for (int n = 0; n < 256; n++)
                {
                    m_bufEncrypt1[n] = str1;
                    // Quadratic recurrence modulo 256. The uint product may wrap, but 2^32 is a
                    // multiple of 256, so the remainder is unchanged. With coefficients 1, 1, 1
                    // and seed 2, it gives 4 + 2 + 1 = 7.
                    str1 = (byte)((val1 * str1 * str1 + val2 * str1 + val3) % 256);
                }

                str1 = (byte)val8;
                for (int n = 0; n < 256; n++)
                {
                    m_bufEncrypt2[n] = str1;
                    // Table 3 is filled in the same pass, once table 1 is complete.
                    m_bufEncrypt3[n] = (byte)(m_bufEncrypt2[n] ^ m_bufEncrypt1[n]);
                    str1 = (byte)((val5 * str1 * str1 + val6 * str1 + val7) % 256);
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
