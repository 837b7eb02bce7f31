using System;

namespace Network
{
    public class NetPacket
    {
        public short       msgsize;           // 消息大小
        public short       msgId;             // 消息ID
        public byte[]      data;              // 消息数据
        //---------------------------------------------------------------
        // 构造与析构
        //---------------------------------------------------------------
        public NetPacket()
        {
        }

        /// <summary>
        /// Stores bData by reference, not by copy.
        /// </summary>
        public NetPacket(short usLength, short usMsgId, byte[] bData)
        {
            msgsize = usLength;
            msgId = usMsgId;
            data = bData;
        }

        /// <summary>
        /// 翻转字节数组
        /// </summary>
        /// <param name="bytes">真数组</param>
        public static void ReverseBytes(byte[] bytes)
        {
            byte tmp;
            int length = bytes.Length;
            // Swaps ends towards the middle; for an odd length the centre byte stays put.
            for (int i = 0; i < length / 2; ++i)
            {
                tmp = bytes[length - 1 - i];
                bytes[length - 1 - i] = bytes[i];
                bytes[i] = tmp;
            }
        }

        /// <summary>
        /// 截短数组尾部
        /// </summary>
        /// <param name="msg">源数组</param>
        /// <param name="size">消息总长度</param>
        /// <returns>返回数组</returns>
        public static byte[] Truncate(byte[] msg, ushort size)
        {
            // Inputs shorter than the header come back unchanged, not as a new array.
            if (msg.Length < NetDefine.DEFAULT_HEAD_SIZE)
            {
                return msg;
            }
            // Result holds only the size - 6 payload bytes that follow the header;
            // e.g. size 20 copies 14 bytes. size must be at least the header size.
            byte[] packet = new byte[size - NetDefine.DEFAULT_HEAD_SIZE];
            Array.Copy(msg, NetDefine.DEFAULT_HEAD_SIZE, packet, 0, size - NetDefine.DEFAULT_HEAD_SIZE);
            return packet;
        }
    }
}
