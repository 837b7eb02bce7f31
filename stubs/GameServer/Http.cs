// Stand-in for the game server's HTTP side, on 127.0.0.1 at the game port + 1: the addresses the
// client fetches over HTTP. Each answer is one row of the table below; a path without a row is
// answered 404.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Http
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly int m_nGamePort;
        private readonly Dictionary<string, Func<HttpListenerRequest, string>> m_mapAnswer;
        private readonly Action<string> m_log;

        public Http(int nPort, int nGamePort, Action<string> log)
        {
            m_nGamePort = nGamePort;
            m_log = log;
            m_listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
            m_mapAnswer = new Dictionary<string, Func<HttpListenerRequest, string>>()
            {
                { "/serverlist.xml", ServerList },
                { "/notice.xml", Notice },
            };
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer.http" }.Start();
        }

        public void Stop()
        {
            m_listener.Close();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                Func<HttpListenerRequest, string> answer;
                string strPath = context.Request.Url.AbsolutePath;
                m_log("http " + context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
                byte[] body = Encoding.UTF8.GetBytes(m_mapAnswer.TryGetValue(strPath, out answer) ? answer(context.Request) : "not found");
                context.Response.StatusCode = answer != null ? 200 : 404;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The server list UserLoginPanel loads: this one game server, open, new and recommended.
        /// </summary>
        string ServerList(HttpListenerRequest request)
        {
            return string.Format(
                "<ServerList time=\"{0:yyyy-MM-dd HH:mm:ss}\" white=\"\">\n" +
                "  <Server id=\"1\" name=\"Server 1\" ip=\"127.0.0.1\" port=\"{1}\" open=\"2020-01-01 00:00:00\" pub=\"2020-01-01 00:00:00\" new=\"1\" recommend=\"1\" state=\"1\"/>\n" +
                "</ServerList>\n", DateTime.Now, m_nGamePort);
        }

        /// <summary>
        /// The login notice board (UserLoginPanelSubNotice): one page per Notice, its children read
        /// by position as tab, title, time and text ("\n" in the text breaks the line).
        /// </summary>
        string Notice(HttpListenerRequest request)
        {
            return string.Format(
                "<Notices>\n" +
                "  <Notice><Tab>News</Tab><Title>Local server</Title><Time>{0:yyyy-MM-dd}</Time><Content>The game server runs on this computer.\\nIts accounts are kept in its accounts file.</Content></Notice>\n" +
                "</Notices>\n", DateTime.Now);
        }
    }
}
