/*
 * Builds and parses one network message. The payload is kept in a fixed 2048-byte buffer without
 * the 6-byte header, while m_usSize counts header plus payload. Writers start with Init, which
 * sets m_usSize to the header size; each Write appends at m_usSize minus the header and grows
 * m_usSize. Readers walk m_usPos through the payload and check it against m_usSize minus the
 * header. Subclasses override Read and Process for a given message type. Numbers use
 * BitConverter's machine byte order, and strings carry a one- or two-byte length prefix or are
 * zero-padded to a fixed size.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Network
{
    public class NetMsgBase
    {
        /// <summary>
        /// Read cursor into the payload; it counts from 0 and does not include the header.
        /// </summary>
        public short m_usPos = 0;
        /// <summary>
        /// Payload only: index 0 is the first byte after the 6-byte header.
        /// </summary>
        public byte[] m_szBuf = new byte[NetDefine.MAX_MSG_SIZE];
        /// <summary>
        /// Whole message length including the header. Init sets it to 6 and each write adds its
        /// byte count, so the payload length is always m_usSize - 6.
        /// </summary>
        public short m_usSize = 0;
        public short m_usType = 0;

        public NetMsgBase()
        {
            m_usPos = 0;
        }

        /// <summary>
        /// szBuf is copied to the start of the payload buffer. usSize must already include the
        /// header for the Read methods to see the whole payload. A source longer than 2048 bytes
        /// makes CopyTo throw.
        /// </summary>
        public NetMsgBase(short usSize, short usType, byte[] szBuf)
        {
            m_usPos = 0;
            m_usSize = usSize;
            m_usType = usType;
            if (szBuf != null && szBuf.Length > 0)
            {
                szBuf.CopyTo(m_szBuf, 0);
            }
        }

        /// <summary>
        /// A null packet leaves position, size and type at 0, with the zeroed buffer from the field
        /// initializer.
        /// </summary>
        public NetMsgBase(NetPacket m)
        {
            if (m == null)
            {
                return;
            }
            m_usPos = 0;
            m_usSize = m.msgsize;
            m_usType = m.msgId;
            if (m.data != null && m.data.Length > 0)
            {
                m.data.CopyTo(m_szBuf, 0);
            }
        }

        /// <summary>
        /// Rewinds the cursor so the payload can be parsed again from its first byte.
        /// </summary>
        public void ResetPos()
        {
            m_usPos = 0;
        }

        public short GetSize()
        {
            return m_usSize;
        }

        public short GetMsgType()
        {
            return m_usType;
        }

        public byte[] GetMsgBuf()
        {
            return m_szBuf;
        }

        //------------------------------------------------------------------------------------------
        // 消息的读写
        // 读取消息时，会依次读取
        //------------------------------------------------------------------------------------------
        public virtual bool Read()
        {
            return true;
        }
        /// <summary>
        /// Like Read, the base Process does nothing and returns true; subclasses override both to
        /// decode and handle their own message.
        /// </summary>
        public virtual bool Process()
        {
            return true;
        }
        /// <summary>
        /// 判断Msg结束
        /// </summary>
        /// <returns>返回是否</returns>
        public bool CheckMsgEnd()
        {
            // True once the cursor has reached the payload end. Example: m_usSize 10 gives a
            // 4-byte payload; after one ReadInt m_usPos is 4, and 4 + 6 >= 10, so the message is
            // done.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE >= GetSize())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取byte
        /// </summary>
        /// <returns>返回一个字节</returns>
        public byte ReadByte()
        {
            // Past the payload end it still advances the cursor by 1 and returns 0, so every later
            // read is also out of range and yields its default.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 1 > GetSize())
            {
                m_usPos += 1;
                return 0;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 1;
                return 0;
            }

            // ToChar reads two bytes starting at m_usPos; the cast to byte keeps only the char's
            // low 8 bits.
            byte bData = (byte)BitConverter.ToChar(m_szBuf, m_usPos);
            m_usPos += 1;
            return bData;
        }

        /// <summary>
        /// 读取Short
        /// </summary>
        /// <returns>返回一个Short</returns>
        public short ReadShort()
        {
            // A short payload still moves the cursor by 2 and returns 0, which the caller cannot
            // tell apart from a real zero.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 2 > GetSize())
            {
                m_usPos += 2;
                return 0;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 2;
                return 0;
            }

            short usData = BitConverter.ToInt16(m_szBuf, m_usPos);
            m_usPos += 2;

            return usData;
        }

        /// <summary>
        /// 读取int
        /// </summary>
        /// <returns>返回一个int</returns>
        public int ReadInt()
        {
            // Example with m_usSize 10 and m_usPos 0: 0 + 6 + 4 = 10 is not greater than 10, so
            // the int at payload bytes 0 to 3 is read and the cursor moves to 4.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 4 > GetSize())
            {
                m_usPos += 4;
                return 0;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 4;
                return 0;
            }

            int nData = BitConverter.ToInt32(m_szBuf, m_usPos);
            m_usPos += 4;

            return nData;
        }

        /// <summary>
        /// 读取ushort
        /// </summary>
        /// <returns>返回一个ushort</returns>
        public ushort ReadUInt16()
        {
            // Same check as ReadShort, but the two bytes are read as an unsigned value, so 0xFFFF
            // comes back as 65535 instead of -1.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 2 > GetSize())
            {
                m_usPos += 2;
                return 0;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 2;
                return 0;
            }

            ushort data = BitConverter.ToUInt16(m_szBuf, m_usPos);
            m_usPos += 2;

            return data;
        }

        /// <summary>
        /// 读取Uint
        /// </summary>
        /// <returns>返回一个Uint</returns>
        public uint ReadUInt32()
        {
            // Same 4-byte rule as ReadInt, read as unsigned.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 4 > GetSize())
            {
                m_usPos += 4;
                return 0;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 4;
                return 0;
            }

            uint nData = BitConverter.ToUInt32(m_szBuf, m_usPos);
            m_usPos += 4;

            return nData;
        }

        /// <summary>
        /// 读取UInt64
        /// </summary>
        /// <returns>返回一个UInt64</returns>
        public UInt64 ReadUInt64()
        {
            // An 8-byte read needs m_usPos + 14 <= m_usSize; otherwise the cursor still moves by 8
            // and 0 is returned.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 8 > GetSize())
            {
                m_usPos += 8;
                return 0;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 8;
                return 0;
            }

            UInt64 data = BitConverter.ToUInt64(m_szBuf, m_usPos);
            m_usPos += 8;

            return data;
        }

        /// <summary>
        /// 读取Int64
        /// </summary>
        /// <returns>返回一个Int64</returns>
        public Int64 ReadInt64()
        {
            // Signed twin of ReadUInt64 with the same 8-byte bounds and cursor rule.
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 8 > GetSize())
            {
                m_usPos += 8;
                return 0;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 8;
                return 0;
            }

            Int64 nData = BitConverter.ToInt64(m_szBuf, m_usPos);
            m_usPos += 8;

            return nData;
        }

        /// <summary>
        /// 读取结构体标识的字符串,结构体标识一个BYTE的长度
        /// </summary>
        public string ReadLowStr(string strEncoding)
        {
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 1 > GetSize())
            {
                m_usPos += 1;
                return string.Empty;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 1;
                return string.Empty;
            }

            // The first byte is the string length L, and L + 1 bytes must fit both the payload and
            // the buffer. Example: bytes 3, 'a', 'b', 'c' give "abc" and move the cursor by 4.
            byte bLength = (byte)BitConverter.ToChar(m_szBuf, m_usPos);

            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 1 + bLength > GetSize() ||
                m_usPos + 1 + bLength > m_szBuf.Length)
            {
                // On overrun only the length byte is skipped, not the string body, so the next
                // read starts inside the unread text.
                m_usPos += 1;
                return string.Empty;
            }

            byte[] bStrBytes = new byte[bLength];
            Array.Copy(m_szBuf, m_usPos + 1, bStrBytes, 0, bLength);
            m_usPos += 1;
            m_usPos += bLength;
            // Encoding.GetEncoding throws for an encoding name it does not know.
            string strData = Encoding.GetEncoding(strEncoding).GetString(bStrBytes);
            return strData;
        }

        /// <summary>
        /// 读取结构体标识的字符串，结构体标识一个short的长度
        /// </summary>
        public string ReadMidStr(string strEncoding)
        {
            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 2 > GetSize())
            {
                m_usPos += 2;
                return string.Empty;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length)
            {
                m_usPos += 2;
                return string.Empty;
            }

            // Ensures both length bytes lie inside the buffer before ToUInt16 reads them.
            if (m_usPos + 2 > m_szBuf.Length)
            {
                m_usPos += 2;
                return string.Empty;
            }

            // Two-byte length followed by that many bytes. This is the form WriteMidString
            // produces; on overrun only the two length bytes are skipped.
            ushort usLength = BitConverter.ToUInt16(m_szBuf, m_usPos);

            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + 2 + usLength > GetSize() ||
                m_usPos + 2 + usLength > m_szBuf.Length)
            {
                m_usPos += 2;
                return string.Empty;
            }

            byte[] bStrBytes = new byte[usLength];
            Array.Copy(m_szBuf, m_usPos + 2, bStrBytes, 0, usLength);
            m_usPos += 2;
            m_usPos += (short)usLength;
            string strData = Encoding.GetEncoding(strEncoding).GetString(bStrBytes);
            return strData;
        }

        //compsit  read
        public byte[] ReadByteArray(int nSize)
        {
            // When the request does not fit, an array of nSize zero bytes is returned and the
            // cursor stays put, unlike the fixed-size reads, which always advance.
            byte[] data = new byte[nSize];
            if (nSize < 0)
            {
                return data;
            }

            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + nSize > GetSize())
            {
                return data;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length || m_usPos + nSize > m_szBuf.Length)
            {
                return data;
            }
            System.Array.Copy(m_szBuf, m_usPos, data, 0, nSize);
            // The cursor moves by nSize only after a successful copy.
            m_usPos += (short)nSize;
            return data;
        }

        public string ReadMultiByte(int nSize, string strEncoding)
        {
            string temp;

            if (nSize < 0)
            {
                return string.Empty;
            }

            if (m_usPos + NetDefine.DEFAULT_HEAD_SIZE + nSize > GetSize())
            {
                return string.Empty;
            }

            if (m_usPos < 0 || m_usPos >= m_szBuf.Length || m_usPos + nSize > m_szBuf.Length)
            {
                return string.Empty;
            }

            byte[] data = new byte[nSize];
            System.Array.Copy(m_szBuf, m_usPos, data, 0, nSize);

            m_usPos += (short)nSize;
            // Trailing '\0' bytes are trimmed, which undoes the zero padding GetBytesByString adds
            // for fixed-size fields. Failed checks above return empty without moving the cursor.
            temp = Encoding.GetEncoding(strEncoding).GetString(data).TrimEnd('\0');
            return temp;
        }

        //---------------------------------------------------------------
        // byte数组中追加基础数据类型
        // 返回值标识是否成功,如果超出规定大小或者非法写入则返回失败
        //---------------------------------------------------------------

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="usType">消息类型</param>
        /// <returns>初始化是否成功</returns>
        public virtual bool Init(int usType)
        {
            // Resets the write position so that the next write lands at payload offset m_usSize -
            // 6 = 0. The buffer is not cleared and m_usPos is left as it was.
            m_usSize = (short)NetDefine.DEFAULT_HEAD_SIZE;
            m_usType = (short)usType;
            return true;
        }

        /// <summary>
        /// 插入字节到消息
        /// </summary>
        /// <param name="bData">要插入的字节数据</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteByte(byte bData)
        {
            int nSize = 1;

            // MAX_MSG_SIZE bounds the whole message including the header, so the Write methods
            // stop adding payload once it reaches 2042 bytes.
            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            // The byte is widened to a short and only the first of its two bytes is copied, which
            // is the value itself on little-endian machines.
            byte[] temp = BitConverter.GetBytes((short)bData);

            Array.Copy(temp, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;
            return true;

        }

        /// <summary>
        /// 插入UShort到消息中
        /// </summary>
        /// <param name="usData">要插入的UShort</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteUShort(ushort usData)
        {
            int nSize = 2;

            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            byte[] temp = BitConverter.GetBytes(usData);

            // Example after Init: m_usSize is 6, so the two bytes land at payload offsets 0 and 1
            // and m_usSize becomes 8.
            Array.Copy(temp, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;
            return true;
        }

        /// <summary>
        /// 插入Short到消息中
        /// </summary>
        /// <param name="usData">要插入的Short</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteShort(short usData)
        {
            int nSize = 2;

            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            byte[] temp = BitConverter.GetBytes(usData);

            Array.Copy(temp, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;
            return true;
        }

        /// <summary>
        /// 插入UInt到消息中
        /// </summary>
        /// <param name="nData">要插入的UInt</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteUInt(uint nData)
        {
            int nSize = 4;

            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            byte[] temp = BitConverter.GetBytes(nData);

            Array.Copy(temp, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;

            return true;
        }

        /// <summary>
        /// 插入int到消息中
        /// </summary>
        /// <param name="nData">要插入的int</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteInt(int nData)
        {
            // An int written at m_usSize 2044 would end at 2048 and is accepted, while at 2045 it
            // returns false and nothing is written.
            int nSize = 4;

            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            byte[] temp = BitConverter.GetBytes(nData);

            Array.Copy(temp, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;

            return true;
        }

        /// <summary>
        /// 插入UInt64到消息中
        /// </summary>
        /// <param name="lData">要插入的UInt64</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteUInt64(UInt64 lData)
        {
            int nSize = 8;

            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            byte[] temp = BitConverter.GetBytes(lData);

            Array.Copy(temp, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;

            return true;
        }

        /// <summary>
        /// 插入Int64到消息中
        /// </summary>
        /// <param name="lData">要插入的Int64</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteInt64(Int64 lData)
        {
            // Needs 8 free bytes under MAX_MSG_SIZE; a refused write leaves both the buffer and
            // m_usSize unchanged.
            int nSize = 8;
            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            byte[] temp = BitConverter.GetBytes(lData);
            Array.Copy(temp, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;
            return true;
        }

        /// <summary>
        /// 插入对象到消息中
        /// </summary>
        /// <param name="szBuf">要插入的对象</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteBytes(byte[] szBuf)
        {
            // Null or empty arrays are refused, so WriteMultiByte fails whenever GetBytesByString
            // returns null.
            if (szBuf == null || szBuf.Length <= 0)
            {
                return false;
            }

            int nSize = szBuf.Length;

            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            Array.Copy(szBuf, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;

            return true;
        }

        /// <summary>
        /// 插入对象到消息中
        /// </summary>
        /// <param name="szBuf">要插入的对象</param>
        /// <param name="nLength">要插入对象的数量</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteBytes(byte[] szBuf, int nLength)
        {
            // Copies the first nLength bytes; nLength may not exceed the array's length.
            if (szBuf == null || szBuf.Length <= 0 || szBuf.Length < nLength)
            {
                return false;
            }

            int nSize = nLength;

            if (m_usSize + nSize > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            Array.Copy(szBuf, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;

            return true;
        }

        public bool WriteMultiByte(string strData, int nSize, string strEncoding)
        {
            // The string becomes exactly nSize bytes, so the reader must use ReadMultiByte with
            // the same size.
            byte[] bMutipe = GetBytesByString(strData, nSize, strEncoding);

            return WriteBytes(bMutipe);
        }

        /// <summary>
        /// 插入字符串到消息中
        /// </summary>
        /// <param name="strData">要插入的字符串</param>
        /// <param name="strEncoding">编码方式</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteString(string strData, string strEncoding)
        {
            if (strData == null || strData.Length <= 0)
            {
                return false;
            }

            // 调整字串长度
            byte[] bStrByte = Encoding.UTF8.GetBytes(strData);
            if (bStrByte == null)
            {
                return false;
            }

            // Bytes are converted from UTF-8 to the encoding named by NetDefine.PAGE_CODE, which
            // decides the form sent on the wire.
            byte[] bStrBuf = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding(NetDefine.PAGE_CODE), bStrByte);
            if (bStrBuf == null)
            {
                return false;
            }

            int nSize = bStrBuf.Length;
            // The one-byte length prefix limits strings to 255 encoded bytes, and prefix plus body
            // must fit MAX_MSG_SIZE. Example: "abc" writes 3, 'a', 'b', 'c' and grows m_usSize by
            // 4. Null or empty strings write nothing and return false.
            if (nSize > byte.MaxValue || m_usSize + nSize + 1 > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            // 写入字符串长度
            if (WriteByte((byte)nSize) == false)
            {
                return false;
            }

            // WriteByte has already advanced m_usSize past the prefix, so the body lands right
            // after it.
            Array.Copy(bStrBuf, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;

            return true;
        }

        /// <summary>
        /// 插入中文字符串到消息中
        /// </summary>
        /// <param name="strData">要插入的字符串</param>
        /// <param name="strEncoding">编码方式</param>
        /// <returns>返回插入是否成功</returns>
        public bool WriteMidString(string strData, string strEncoding)
        {
            if (strData == null || strData.Length <= 0)
            {
                return false;
            }

            // 调整字串长度
            byte[] bStrByte = Encoding.UTF8.GetBytes(strData);
            if (bStrByte == null)
            {
                return false;
            }

            byte[] bStrBuf = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding(NetDefine.PAGE_CODE), bStrByte);
            if (bStrBuf == null)
            {
                return false;
            }

            int nSize = bStrBuf.Length;
            // Uses a two-byte length prefix instead, so only the MAX_MSG_SIZE limit applies;
            // ReadMidStr reads this form back.
            if (m_usSize + nSize + 2 > NetDefine.MAX_MSG_SIZE)
            {
                return false;
            }

            // 写入字符串长度
            if (WriteShort((short)nSize) == false)
            {
                return false;
            }

            Array.Copy(bStrBuf, 0, m_szBuf, m_usSize - NetDefine.DEFAULT_HEAD_SIZE, nSize);
            m_usSize += (short)nSize;

            return true;
        }

        /// <summary>
        /// 取得字符数组
        /// </summary>
        /// <param name="strValue">值</param>
        /// <param name="nLength">数组大小</param>
        /// <param name="strEncoding">编码方式</param>
        /// <returns>返回字符</returns>
        public byte[] GetBytesByString(string strValue, int nLength, string strEncoding)
        {
            // Produces exactly nLength bytes: shorter text is zero-padded and longer text is cut.
            // Example: "ab" with nLength 4 gives 'a', 'b', 0, 0. A length of zero or less returns
            // null.
            if (nLength <= 0)
            {
                return null;
            }

            // 调整字串长度
            byte[] bStrByte = Encoding.UTF8.GetBytes(strValue);
            if (bStrByte == null)
            {
                return null;
            }

            byte[] bStrBuf = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding(NetDefine.PAGE_CODE), bStrByte);
            if (bStrBuf == null)
            {
                return null;
            }

            byte[] bMutipe = new byte[nLength];
            if (bStrBuf.Length < nLength) 
            {
                Array.Copy(bStrBuf, 0, bMutipe, 0, bStrBuf.Length);
            }
            else
            {
                Array.Copy(bStrBuf, 0, bMutipe, 0, nLength); 
            }
            return bMutipe;
        }
    }
}
