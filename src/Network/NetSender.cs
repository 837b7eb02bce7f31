/*
 * Queues outgoing messages and writes each one to a NetworkStream as a framed, encrypted block of
 * bytes. AddMessage locks m_sendMessageList, so it can be called from any thread. UpdateSend moves
 * the queue into m_tempSendMessageList under that lock, builds a header for each message, encrypts
 * the whole frame, writes it, and flushes once per batch. init must supply a stream first, and a
 * write failure drops the stream and calls NetworkMgr.DisConnect unless ActiveClose was called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Network;
using System.Net.Sockets;

namespace Network
{
    public class NetSender
    {
        NetworkStream m_stream = null;

        private bool bActiveClose;              //主动断开

        private int nClientIndex = 0;

        private List<NetMsgBase> m_sendMessageList = new List<NetMsgBase>();
        private List<NetMsgBase> m_tempSendMessageList = new List<NetMsgBase>();         // 之下用于mTempMessageList的循环中

        

        public NetSender()
        {
        }

        //增加消息
        public void AddMessage(NetMsgBase msg)
        {
            lock (m_sendMessageList)
            {
                m_sendMessageList.Add(msg);
            }
        }

        //按站点设置
        public void SetClientIndex(int nValue)
        {
            nClientIndex = nValue;
        }

        //是否主动断开
        public void ActiveClose()
        {
            bActiveClose = true;
        }

        /// <summary>
        /// Closes any previous stream unconditionally before taking the new one.
        /// </summary>
        public void init(NetworkStream stream)
        {
            if (m_stream != null)
            {
                m_stream.Close();
            }
            m_stream = stream;
            // What was queued for the last connection is not sent on the next one, ahead of its cipher's start.
            lock (m_sendMessageList)
            {
                m_sendMessageList.Clear();
            }
        }

        public void UpdateSend()
        {
            // Read without the lock as a cheap early exit; a message added just after this check
            // is simply sent on the next call.
            if (m_sendMessageList.Count < 1)
            {
                return;
            }
            // Messages stay queued while there is no writable stream, and init clears them when a
            // new stream arrives.
            if (m_stream == null || !m_stream.CanWrite)
            {
                return;
            }

            lock (m_sendMessageList)
            {
                m_tempSendMessageList.AddRange(m_sendMessageList);
                m_sendMessageList.Clear();
            }


            foreach (NetMsgBase msg in m_tempSendMessageList)
            {
                try
                {
                    int nsize = msg.GetSize();
                    // Messages whose size is below a header or above MAX_MSG_SIZE are dropped from
                    // the batch without being sent.
                    if (nsize < NetDefine.DEFAULT_HEAD_SIZE || nsize > NetDefine.MAX_MSG_SIZE)
                    {
                        continue;
                    }

                    byte[] sendData = new byte[nsize];
                    int index = 0;
                    byte[] MsgHeadSign = BitConverter.GetBytes((Int16)NetDefine.DEFAULT_MSGFLAG_HEAD);
                    byte[] MsgEncrypt = BitConverter.GetBytes((Int16)NetDefine.DEFAULT_MSGFLAG_ENCRYPT);
                    byte[] msgsize = BitConverter.GetBytes(msg.GetSize());
                    byte[] msgid = BitConverter.GetBytes(msg.GetMsgType());


                    // The index steps assume a 1-byte head flag, a 1-byte encrypt flag, a 2-byte
                    // size and a 2-byte id, with the body after them.
                    Array.Copy(MsgHeadSign, 0, sendData, index, NetDefine.DEFAULT_MSGHEADFLAG_SIZE);
                    index += 1;

                    Array.Copy(MsgEncrypt, 0, sendData, index, NetDefine.DEFAULT_MSGENCRYPTFLAG_SIZE);
                    index += 1;

                    // The size field is byte-reversed before copying, just as NetReader reverses
                    // it when reading; the id is written without reversal.
                    NetPacket.ReverseBytes(msgsize);
                    Array.Copy(msgsize, 0, sendData, index, NetDefine.DEFAULT_MSGSIZE_SIZE);
                    index += 2;

                    Array.Copy(msgid, 0, sendData, index, NetDefine.DEFAULT_MSGID_SIZE);
                    index += 2;

                    byte[] msgData = msg.m_szBuf;
                    // Only nsize minus the header length is copied from m_szBuf, so the size
                    // GetSize reports must include the header.
                    Array.Copy(msgData, 0, sendData, index, nsize - NetDefine.DEFAULT_HEAD_SIZE);

                    // The whole frame, header included, is encrypted, and the shared send position
                    // advances by its length, so frames must be encrypted in the same order they
                    // are written.
                    Singleton<TEncryptServer>.singleton.Encrypt(sendData, sendData.Length);
                    

                    if (m_stream != null)
                    {
                        m_stream.Write(sendData, 0, sendData.Length);
                    }
                    
                }
                catch (IOException)
                {
                    // After a write failure the stream is dropped and NetworkMgr is told to
                    // disconnect unless ActiveClose was called; the rest of the batch is not
                    // written.
                    m_stream = null;
                    if (!bActiveClose)
                    {
                        Singleton<NetworkMgr>.singleton.DisConnect();
                    }
                }
                catch (Exception)
                {
                }
            }
            //刷新发送为了效率而不是及时性
            if (m_tempSendMessageList.Count > 0)
            {
                if (m_stream != null)
                {
                    m_stream.Flush();
                }
            }
            // The batch is cleared whether or not it was written, so failed messages are never
            // resent.
            m_tempSendMessageList.Clear();
        }
    }
}
