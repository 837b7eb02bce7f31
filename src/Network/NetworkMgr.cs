namespace Network
{
    /// <summary>
    /// Owns the game's one NetClient: connects it to a server, queues requests on it and hands the
    /// messages it receives to their handlers. Connect results reach CPlayerInfoData.ConnectResult
    /// through NetClient.ProcessClient.
    /// </summary>
    public class NetworkMgr : Singleton<NetworkMgr>
    {
        private NetClient m_client;

        public NetworkMgr()
        {
        }

        public void Init()
        {
            if (m_client == null)
            {
                m_client = new NetClient();
            }
        }

        //-------------------------------------------------------------
        // 连接服务器列表中的服务器
        //-------------------------------------------------------------
        public bool ConnectServer(ServerList server)
        {
            if (server == null)
            {
                return false;
            }

            Init();
            return m_client.Connect(server.strIP, server.nPort);
        }

        public bool IsConnect()
        {
            return m_client != null && m_client.IsConnectStatus();
        }

        public bool IsConnecting()
        {
            return m_client != null && m_client.IsConnecting();
        }

        //-------------------------------------------------------------
        // 每帧调用: 分发收到的消息, 处理连接状态
        //-------------------------------------------------------------
        public void ProcessClient()
        {
            if (m_client == null)
            {
                return;
            }

            m_client.ProcessClient();
        }

        public void SendMsg(NetMsgBase msg)
        {
            if (m_client == null || msg == null)
            {
                return;
            }

            m_client.Send(msg);
        }

        /// <summary>
        /// Called on the main thread for each message NetMsgFactory built from a received packet.
        /// </summary>
        public void ProcessMsg(NetMsgBase msg)
        {
            msg.Process();
        }

        /// <summary>
        /// True while no connection is up, whether it was lost, closed or never made.
        /// </summary>
        public bool IsDisconnect()
        {
            return m_client == null || !m_client.IsConnectStatus();
        }

        /// <summary>
        /// The connection is lost: called from the reader or sender thread on a read or write
        /// error. Only marks the status; the main thread closes the client and reports it in
        /// ProcessClient. A connection already closed or not yet made is left as it is.
        /// </summary>
        public void DisConnect()
        {
            if (m_client != null && m_client.IsConnectStatus())
            {
                m_client.setStatus(NET_STATUS.DISCONNT);
            }
        }

        /// <summary>
        /// Closes the connection on purpose; no disconnect is reported.
        /// </summary>
        public void Close()
        {
            if (m_client != null)
            {
                m_client.Close();
            }
        }

        public void Release()
        {
            if (m_client != null)
            {
                m_client.Close();
                m_client.Release();
                m_client = null;
            }
        }
    }
}
