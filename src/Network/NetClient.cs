/*
 * Keeps one TCP connection to a server and runs it on three background threads. Connect stores the
 * address, sets CONNETING and starts a connection thread. That thread joins any earlier read and
 * send loops, opens the socket, hands its stream to a NetReader and NetSender, and starts two
 * loops that poll them every 10 ms. Outgoing messages go through Send into the sender's queue.
 * Received messages are dispatched, and status changes turned into player reports, only when the
 * caller runs ProcessClient. The threads share m_nStatus and the m_thdStop flag.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Network
{
    public class NetClient
    {
        /// <summary>
        /// Shared counter that gives each NetClient its own index, starting at 1; the connection
        /// thread passes that index to the reader and sender.
        /// </summary>
        static int s_nClientIndex = 1;
        Object statusLock = new Object(); // 添加状态锁
        int m_nClientIndex = 1;

        private string m_strIp;
        private int m_nPort;

        private TcpClient m_client;

        private NetReader m_reader; // 接收消息管理
        private NetSender m_sender; // 发送消息管理

        /// <summary>
        /// Holds a NET_STATUS value as an int; it is written through setStatus from both the
        /// connection thread and the caller's thread.
        /// </summary>
        private int m_nStatus;

        private Thread m_thdMsgThreadConn;  // 连接线程
        private Thread m_thdMsgThreadRecv; // 消息接收线程
        private Thread m_thdMsgThreadSend; // 消息发送线程

        /// <summary>
        /// Shared by all three threads: true makes the read and send loops exit after their current
        /// pass; the connection thread clears it just before starting new loops.
        /// </summary>
        private bool m_thdStop = false; // 消息线程是否停止

        public NetClient()
        {
            m_nClientIndex = s_nClientIndex++;
            m_reader = new NetReader();
            m_sender = new NetSender();
        }

        //-------------------------------------------------------------
        // 连接
        //-------------------------------------------------------------
        public bool Connect(string strIp, int nPort)
        {
            // Null or empty addresses and ports outside 1 to 65536 are refused with false before
            // any state changes.
            if (string.IsNullOrEmpty(strIp))
            {
                return false;
            }

            if (nPort <= 0 || nPort > 65536)
            {
                return false;
            }

            // A call made while an attempt is running returns true and leaves that attempt alone,
            // even if strIp or nPort differ, so the new address is not used.
            if (m_nStatus == (int)NET_STATUS.CONNETING)
            {
                return true;
            }

            //如果已连接的情况
            if (IsConnect() && m_strIp == strIp && m_nPort == nPort)
            {
                // Already connected to this same address with a readable stream, so there is
                // nothing to do; any other existing client is closed next, which also raises
                // m_thdStop for its loops.
                return true;
            }

            // 关闭连接
            if (m_client != null) { Close(); }

            // 复制
            m_strIp      = strIp;
            m_nPort      = nPort;

            if (m_thdMsgThreadConn != null)
                {
                m_thdMsgThreadConn = null;
            }

            // CONNETING is set before the thread starts, so a second Connect returns early at the
            // check above. True here means only that the attempt started; its outcome is reported
            // later through ProcessClient.
            setStatus(NET_STATUS.CONNETING);
            m_thdMsgThreadConn = new Thread(RunMsgThreadConn);
            m_thdMsgThreadConn.Start();
            return true;
        }

        //-------------------------------------------------------------
        // 是否连接中
        //-------------------------------------------------------------
        public bool IsConnecting()
        {
            if (m_nStatus == (int)NET_STATUS.CONNETING)
            {
                return true;
            }
            return false;
        }

        //-------------------------------------------------------------
        // 关闭连接
        //-------------------------------------------------------------
        public void DisConnect()
        {
            Close();
        }

        public bool IsDisconnect()
        {
            return (m_nStatus == (int)NET_STATUS.DISCONNT);
        }

        //-------------------------------------------------------------
        // 是否连接
        //-------------------------------------------------------------
        public bool IsConnect()
        {
            // Status alone is not enough: the client must also have a readable stream. m_client is
            // read once into a local so a Close on another thread that nulls the field cannot
            // change it between the checks. GetStream throws InvalidOperationException when the
            // socket is not connected, and that counts as not connected.
            if (m_nStatus == (int)NET_STATUS.CONNETDONE ||
                m_nStatus == (int)NET_STATUS.CONNTED)
            {
                TcpClient client = m_client;
                try
                {
                    if (client != null && client.GetStream() != null && client.GetStream().CanRead)
                    {
                        return true;
                    }
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }

            return false;
        }

        //-------------------------------------------------------------
        // 是否是连接状态
        //-------------------------------------------------------------
        public bool IsConnectStatus()
        {
            // Unlike IsConnect, this checks only the status and that a client object exists, not
            // the stream.
            if (m_nStatus == (int)NET_STATUS.CONNETDONE ||
                m_nStatus == (int)NET_STATUS.CONNTED)
            {
                if (m_client != null)
                {
                    return true;
                }
            }

            return false;
        }

        //-------------------------------------------------------------
        // 投递信息
        //-------------------------------------------------------------
        public void Send(NetMsgBase msg)
        {
            // Messages sent while not connected are dropped without notice; otherwise they are
            // queued and written later by the send thread's UpdateSend loop.
            if (!IsConnect())
            {
                return;
            }

            m_sender.AddMessage(msg);
        }

        //-------------------------------------------------------------
        // 处理收到的信息及连接状态
        //-------------------------------------------------------------
        public void ProcessClient()
        {
            // Runs on the caller's thread, so handlers of received messages run here and not on
            // the receive thread.
            m_reader.DispatchNetMsg();

            // Each outcome is reported once because every case moves to another status. CONNETDONE
            // starts the encryption service, reports success and becomes CONNTED. CONNTFAIL
            // reports failure, and DISCONNT closes the socket and reports the drop; both end at
            // NOCNNT.
            switch ((NET_STATUS)m_nStatus)
            {
                case NET_STATUS.CONNETDONE:
                    Singleton<TEncryptServer>.singleton.StartService();
                    CData.playerInfo.ConnectResult(CPlayerInfoData.NETMSG_CONNECT_RESULT.NETMSG_CONNSUCC, string.Empty);
                    setStatus(NET_STATUS.CONNTED);
                    break;
                case NET_STATUS.CONNTFAIL:
                    CData.playerInfo.ConnectResult(CPlayerInfoData.NETMSG_CONNECT_RESULT.NETMSG_CONNFAILED, string.Empty);
                    setStatus(NET_STATUS.NOCNNT);
                    break;
                case NET_STATUS.DISCONNT:
                    // Close inside DisConnect already sets NOCNNT; the setStatus after the report
                    // sets it again.
                    DisConnect();
                    CData.playerInfo.ConnectResult(CPlayerInfoData.NETMSG_CONNECT_RESULT.NETMSG_DISCONN, string.Empty);
                    setStatus(NET_STATUS.NOCNNT);
                    break;
                default:
                    break;
            }
        }

        //-------------------------------------------------------------
        // 连接线程
        //-------------------------------------------------------------
        private void RunMsgThreadConn()
        {
            try
            {
                // The loops of an earlier connection end on m_thdStop before this one starts its own.
                if (m_thdMsgThreadRecv != null) { m_thdMsgThreadRecv.Join(); m_thdMsgThreadRecv = null; }
                if (m_thdMsgThreadSend != null) { m_thdMsgThreadSend.Join(); m_thdMsgThreadSend = null; }

                m_client = new TcpClient();

                // The blocking connect happens on this thread, not the caller's. Any exception
                // from here on, such as a refused connection, reaches the catch and sets CONNTFAIL
                // for ProcessClient to report.
                m_client.Connect(m_strIp, m_nPort);

                // Reader and sender share the single stream of this client.
                m_reader.init(m_client.GetStream());
                m_sender.init(m_client.GetStream());

                m_reader.SetClientIndex(m_nClientIndex);
                m_sender.SetClientIndex(m_nClientIndex);

                // CONNETDONE is set before the loops start; ProcessClient later turns it into
                // CONNTED.
                setStatus(NET_STATUS.CONNETDONE);

                // Clearing the flag only after the joins above matters: clearing it earlier would
                // keep the old loops from ending, and the joins would wait forever.
                m_thdStop = false;

                // The loops of an earlier connection were joined and cleared above, so both
                // start anew here.
                if (m_thdMsgThreadRecv == null)
                {
                    m_thdMsgThreadRecv = new Thread(RunMsgThreadRecv);
                    m_thdMsgThreadRecv.Start();
                }

                if (m_thdMsgThreadSend == null)
                {
                    m_thdMsgThreadSend = new Thread(RunMsgThreadSend);
                    m_thdMsgThreadSend.Start();
                }

                // The thread drops its own reference only on success; after a failure the
                // reference stays until the next Connect resets it.
                m_thdMsgThreadConn = null;
            }
            catch (System.Exception)
            {
                setStatus(NET_STATUS.CONNTFAIL);
            }
        }

        //-------------------------------------------------------------
        // 消息接收线程
        //-------------------------------------------------------------
        private void RunMsgThreadRecv()
        {
            // Polls the reader every 10 ms until m_thdStop is raised. The flag is checked only
            // between passes, so a pass in progress always finishes first.
            while (!m_thdStop)
            {
                m_reader.UpdateRead();
                Thread.Sleep(10);
            }
        }

        //-------------------------------------------------------------
        // 消息发送线程
        //-------------------------------------------------------------
        private void RunMsgThreadSend()
        {
            // Same polling pattern for the sender: a queued message is written by UpdateSend on
            // this thread, at most about 10 ms after the previous pass.
            while (!m_thdStop)
            {
                m_sender.UpdateSend();
                Thread.Sleep(10);
            }
        }

        //-------------------------------------------------------------
        // 设置连接状态, 加锁保证多个线程读写状态不冲突
        //-------------------------------------------------------------
        public void setStatus(NET_STATUS status)
        {
            System.Threading.Monitor.Enter(statusLock);
            try
            {
                m_nStatus = (int)status;
            }
            finally
            {
                System.Threading.Monitor.Exit(statusLock);
            }
        }

        //-------------------------------------------------------------
        // 服务器主动断开, 断开后不再接受消息, 断开后剩余消息还需要发完
        //-------------------------------------------------------------
        public void ActiveClose()
        {
            // The reader and sender are told first, while they still hold the stream, and only
            // then does Close detach it with init(null).
            m_reader.ActiveClose();
            m_sender.ActiveClose();
            Close();
        }

        //-------------------------------------------------------------
        // 关闭
        //-------------------------------------------------------------
        public void Close()
        {
            // Raising m_thdStop ends the read and send loops, but they are not joined here; the
            // next connection thread joins them before starting its own.
            m_thdStop = true;

            // init(null) detaches the reader and sender from the stream before the socket itself
            // is closed.
            m_reader.init(null);
            m_sender.init(null);

            if (m_client != null)
            {
                m_client.Close();
            }
            m_client = null;

            // Status ends at NOCNNT, so IsConnect and IsConnectStatus return false afterwards.
            setStatus(NET_STATUS.NOCNNT);
        }

        /// <summary>
        /// Lets go of all three threads, which end on m_thdStop (Thread.Abort is not supported on
        /// .NET); the socket is left to Close.
        /// </summary>
        public void Release ()
        {
            m_thdStop = true;

            // Only the references are dropped and the threads are not joined, so a later
            // connection thread finds nothing to join.
            if (m_thdMsgThreadRecv != null)
            {
                m_thdMsgThreadRecv = null;
            }
            if (m_thdMsgThreadSend != null) 
            {
                m_thdMsgThreadSend = null;
            }
            if (m_thdMsgThreadConn != null) 
            {
                m_thdMsgThreadConn = null;
            }
        }
    }
}
