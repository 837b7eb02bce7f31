// Stand-in for the game server: accepts game clients on 127.0.0.1 and runs one Session each.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class GameServer
    {
        private readonly TcpListener m_listener;
        private readonly List<Session> m_lstSession = new List<Session>();
        private Thread m_thdAccept;
        private volatile bool m_bStop;

        public Accounts accounts { get; }
        public Action<string> Log = s => Console.WriteLine(s);

        /// <summary>
        /// Port 0 takes a free port; Port then tells which. Without an accounts file the accounts
        /// live only as long as the server.
        /// </summary>
        public GameServer(int nPort, string strAccountsFile = null)
        {
            m_listener = new TcpListener(IPAddress.Loopback, nPort);
            accounts = new Accounts(strAccountsFile);
        }

        public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            m_listener.Start();
            m_thdAccept = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.accept" };
            m_thdAccept.Start();
        }

        public void Stop()
        {
            m_bStop = true;
            m_listener.Stop();
            lock (m_lstSession)
            {
                foreach (Session session in m_lstSession)
                {
                    session.Close();
                }
                m_lstSession.Clear();
            }
        }

        void AcceptLoop()
        {
            while (!m_bStop)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                Session session = new Session(this, client);
                lock (m_lstSession)
                {
                    m_lstSession.Add(session);
                }
                session.Start();
            }
        }

        /// <summary>
        /// The sessions connected now, for pushes to other players.
        /// </summary>
        public List<Session> GetSessions()
        {
            lock (m_lstSession)
            {
                return new List<Session>(m_lstSession);
            }
        }

        /// <summary>
        /// The connection the player is logged in on, or null.
        /// </summary>
        public Session FindSession(Player player)
        {
            lock (m_lstSession)
            {
                return m_lstSession.Find(s => s.player == player);
            }
        }

        internal void OnSessionEnd(Session session)
        {
            lock (m_lstSession)
            {
                m_lstSession.Remove(session);
            }
        }
    }
}
