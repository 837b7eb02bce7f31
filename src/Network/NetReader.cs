/*
 * Receives bytes from a NetworkStream, decrypts them, cuts them into framed packets, and later
 * turns those packets into messages for NetworkMgr. ReadPack, run through UpdateRead, appends each
 * decrypted read to m_recvData and peels every complete frame off into m_readPacketList.
 * DispatchNetMsg then swaps that list out under its lock, builds messages with NetMsgFactory and
 * hands each one to ProcessMsg. The lock on m_readPacketList guards the only state the two paths
 * share, so reading and dispatching may run on different threads. init must supply the stream
 * before any reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Network;
using System.Net.Sockets;

namespace Network
{
    public class NetReader
    {
        /// <summary>
        /// Null until init is called, and null again after a read fails; ReadPack does nothing
        /// while it is null.
        /// </summary>
        NetworkStream m_stream = null;

        private int m_nMsgSize;         //当前消息长度
        private int m_nMsgid;
        private int m_nRecvBodyLen = 0;     //当前已收到数据长度

        /// <summary>
        /// Set by ActiveClose. Once it is true, a failed read only drops the stream and no longer
        /// calls DisConnect, and nothing here sets it back to false.
        /// </summary>
        private bool bActiveClose;

        private int nClientIndex = 0;

        private List<NetPacket> m_readPacketList = new List<NetPacket>();
        private List<NetPacket> m_tempReadPacketList = new List<NetPacket>();       // 为了能让数据解包和处理能够异步（不会因为处理事情时间过长导致下次解包延迟）
        /// <summary>
        /// Touched only inside DispatchNetMsg, like m_tempReadPacketList, so neither list needs a
        /// lock.
        /// </summary>
        private List<NetMsgBase> m_readMessageList = new List<NetMsgBase>();     //消息队列

        /// <summary>
        /// Receives one raw Read of up to MAX_MSG_SIZE bytes, which is decrypted in place before it
        /// is copied into m_recvData.
        /// </summary>
        private byte[] m_recvDataTmp = new byte[NetDefine.MAX_MSG_SIZE];
        /// <summary>
        /// Holds decrypted bytes not yet cut into packets, always starting at a frame boundary;
        /// m_nRecvBodyLen counts how many of them are valid.
        /// </summary>
        private byte[] m_recvData = new byte[NetDefine.MAX_MSG_SIZE_BUFFER];     //暂存数据


        public NetReader(){
        }

        //---------------------------------------------------客户端------------------
        public void OnMessage(ushort id, object ar)
        {
        }

        //按站点设置
        public void SetClientIndex(int nValue)
        {
            nClientIndex = nValue;
        }

        //主动断开
        public void ActiveClose()
        {
            bActiveClose = true;
        }

        /// <summary>
        /// Replaces the stream and resets the buffered state, so bytes left over from the previous
        /// connection are not framed together with the new one. The old stream is closed here only
        /// when it can no longer read.
        /// </summary>
        public void init(NetworkStream stream)
        {
            if (m_stream != null && !m_stream.CanRead)
                m_stream.Close();

            m_stream = stream;
            this.Clear();
        }

        private void Clear()
        {
            Array.Clear(m_recvData, 0, m_recvData.Length);       //全部设成0
            m_nMsgSize = 0;
            m_nMsgid = 0;
            m_nRecvBodyLen = 0;    //当前已收到数据长度
        }

        /// <summary>
        /// 接收消息包。
        /// </summary>
        private void ReadPack() 
        {
            if (m_stream == null)
             return;
            if (!m_stream.CanRead)
             return;
            //解析消息体时发现recv buf的剩余空间不够时返回正确的接受空间
            if (NetDefine.MAX_MSG_SIZE + m_nRecvBodyLen > NetDefine.MAX_MSG_SIZE_BUFFER)
            {
                // Skips this read rather than risk overflowing m_recvData; the check assumes the
                // worst case of a full MAX_MSG_SIZE read.
                return;
            }

            try
            {
                // NetworkStream.Read blocks until data arrives and may return fewer bytes than
                // requested, so one frame can be split across several calls, or several frames can
                // arrive in one.
                int nRecvLen = m_stream.Read(m_recvDataTmp, 0, NetDefine.MAX_MSG_SIZE);

                if (nRecvLen <= 0)
                {
                    // A zero-byte read is the peer closing the connection.
                    throw new IOException();
                }

                // Decrypt runs on exactly the bytes read, in arrival order, because the shared
                // TEncryptServer keeps a running position for received bytes; decrypting bytes
                // twice or skipping any would garble all later data.
                Singleton<TEncryptServer>.singleton.Decrypt(m_recvDataTmp, nRecvLen);

                // Appends after the bytes already buffered; the size check above keeps
                // m_nRecvBodyLen + nRecvLen within the buffer.
                for (int i = 0; i < nRecvLen; ++i)
                {
                    m_recvData[m_nRecvBodyLen + i] = m_recvDataTmp[i];
                }
                m_nRecvBodyLen += nRecvLen;

                // Each pass cuts at most one frame from the front of m_recvData and moves the rest
                // down, so the loop stops only when what is left is empty, a partial header or a
                // partial frame.
                while (true)
                {
                    //先接收完整头部
                    if (m_nRecvBodyLen > 0)
                    {
                        if (m_nRecvBodyLen >= NetDefine.DEFAULT_HEAD_SIZE)
                        {
                            
                            byte[] bMsgSize = new byte[NetDefine.DEFAULT_MSGSIZE_SIZE];
                            // The size field sits after the head-flag and encrypt-flag bytes and
                            // is byte-reversed before conversion, matching how NetSender writes
                            // it; the message id that follows is read without reversal.
                            Array.Copy(m_recvData, NetDefine.DEFAULT_MSGHEADFLAG_SIZE + NetDefine.DEFAULT_MSGENCRYPTFLAG_SIZE, bMsgSize, 0, NetDefine.DEFAULT_MSGSIZE_SIZE);
                            NetPacket.ReverseBytes(bMsgSize);

                            m_nMsgSize = BitConverter.ToUInt16(bMsgSize, 0);
                            m_nMsgid = BitConverter.ToUInt16(m_recvData, NetDefine.DEFAULT_MSGHEADFLAG_SIZE + NetDefine.DEFAULT_MSGENCRYPTFLAG_SIZE + NetDefine.DEFAULT_MSGSIZE_SIZE);

                            // m_nMsgSize counts the header as well, as the comparisons and the
                            // amount consumed below show.
                            int nBodySize = m_nMsgSize - NetDefine.DEFAULT_HEAD_SIZE;

                            //创建的时候就只有包头
                            if (nBodySize <= 0)
                            {
                                // A frame whose size does not exceed the header is treated as
                                // header-only: exactly DEFAULT_HEAD_SIZE bytes are consumed
                                // whatever the size field says, and the packet gets no data.
                                if (m_nRecvBodyLen > NetDefine.DEFAULT_HEAD_SIZE)
                                {
                                    Array.Copy(m_recvData, NetDefine.DEFAULT_HEAD_SIZE, m_recvData, 0, m_nRecvBodyLen - NetDefine.DEFAULT_HEAD_SIZE);
                                }
                                m_nRecvBodyLen -= NetDefine.DEFAULT_HEAD_SIZE;
                                NetPacket packet = new NetPacket();
                                // The casts to short narrow the values, so a field above 32767
                                // becomes negative in the packet.
                                packet.msgsize = (short)m_nMsgSize;
                                packet.msgId = (short)m_nMsgid;
                                lock (m_readPacketList)
                                {
                                    m_readPacketList.Add(packet);
                                }
                            }
                            else
                            {//解析包体
                                // Waits for more reads when the whole frame is not buffered yet;
                                // the header is parsed again on the next pass, so nothing is lost.
                                if (m_nMsgSize > m_nRecvBodyLen)
                                {//包体未接收完整
                                    break;
                                }

                                NetPacket packet = new NetPacket();
                                packet.msgsize = (short)m_nMsgSize;
                                packet.msgId = (short)m_nMsgid;
                                // Truncate is called before the remainder is shifted down, while
                                // the frame still starts at index 0.
                                packet.data = NetPacket.Truncate(m_recvData, (ushort)m_nMsgSize);
                                lock (m_readPacketList)
                                {
                                     m_readPacketList.Add(packet);
                                }

                                //移动剩余数据到缓存头部
                                if (m_nRecvBodyLen > m_nMsgSize)
                                {
                                    // Example: with 30 bytes buffered and a size field of 20,
                                    // bytes 20 to 29 move to the front and m_nRecvBodyLen becomes
                                    // 10 for the next pass.
                                    Array.Copy(m_recvData, m_nMsgSize, m_recvData, 0, m_nRecvBodyLen - m_nMsgSize);
                                }
                                m_nRecvBodyLen -= m_nMsgSize;
                            }

                        }
                        else
                        {//头没接收完整，也退出循环
                            break;
                        }
                        //循环解析处理，直到接收数据不完全
                    }
                    else
                    {
                        break;
                    }
                   
                }

            }
            catch (IOException)
            {
                // A zero-byte read or a stream failure lands here: the stream is dropped so later
                // calls return early, and NetworkMgr is told to disconnect unless the close was
                // requested through ActiveClose.
                m_stream = null;
                if (!bActiveClose)
                {
                    Singleton<NetworkMgr>.singleton.DisConnect();
                }
            }
            catch (Exception)
            {
            }
            return ;
        }

        public void UpdateRead()
        {
            ReadPack();

        }

        /// <summary>
        /// Runs the handlers for everything read since the last call. The packet list is swapped
        /// out under the lock so that ReadPack can keep adding packets while messages are built and
        /// processed.
        /// </summary>
        public void DispatchNetMsg()
        {
            lock (m_readPacketList)
            {
                m_tempReadPacketList.AddRange(m_readPacketList);
                m_readPacketList.Clear();
            }

            if (m_tempReadPacketList.Count > 0)
            {
                foreach(NetPacket tpacket in m_tempReadPacketList)
                {
                    // Packets for which the factory returns null are dropped without notice.
                    NetMsgBase tmpMsgBase = NetMsgFactory.CreateNewNetMsg(tpacket);
                    if (tmpMsgBase != null)
                    {
                        m_readMessageList.Add(tmpMsgBase);
                    }
                }

                m_tempReadPacketList.Clear();
            }

            if (m_readMessageList.Count > 0)
            {
                // 消息处理
                foreach (NetMsgBase tmpMsgBase in m_readMessageList)
                {
                    try
                    {
                        // Each handler call is wrapped separately, so an exception in one message
                        // still lets the remaining messages run; the failing message is not
                        // retried.
                        Singleton<NetworkMgr>.singleton.ProcessMsg(tmpMsgBase);
                    }
                    catch(Exception)
                    {
                    }
                }
                // Cleared only after every handler has run, so each message is processed once.
                m_readMessageList.Clear();
            }
        }
    }
}
