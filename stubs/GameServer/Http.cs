// Stand-in for the game server's HTTP side, on 127.0.0.1 at the game port + 1: the addresses the
// client fetches over HTTP. Each answer is one row of the table below, or one of the update
// packages (Package); any other path is answered 404.
// The update answers follow the versions set below: the login's channel list (channel.xml) and the
// update gate's verconfig / verserverstat / Dolphin check say "newest" only to a client that has
// them. Packages are small zips of one text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class Http
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly int m_nGamePort;
        private readonly Dictionary<string, Func<HttpListenerRequest, string>> m_mapAnswer;
        private readonly Action<string> m_log;
        private readonly string m_strHost;

        // The newest program and resource versions: the Dolphin program/source versions, the
        // login's resource version (a whole number), and the program under store review ("" none).
        public string ProgramVersion = "1.1.37.0";
        public string SourceVersion = "1.1.37.1";
        public int ResVersion = 1;
        public string ReviewVersion = string.Empty;
        // verserverstat's state: "0" a notice that may be closed, "1" maintenance (no way in),
        // "2" closable in pre-download only, anything else straight into the game.
        public string ServerState = "0";

        public Http(int nPort, int nGamePort, Action<string> log)
        {
            m_nGamePort = nGamePort;
            m_log = log;
            m_strHost = "http://127.0.0.1:" + nPort + "/";
            m_listener.Prefixes.Add(m_strHost);
            m_mapAnswer = new Dictionary<string, Func<HttpListenerRequest, string>>()
            {
                { "/serverlist.xml", ServerList },
                { "/notice.xml", Notice },
                { "/channel.xml", Channel },
                { "/brief/title.png", BriefImage },
                { "/brief/1.png", BriefImage },
                { "/brief/2.png", BriefImage },
                { "/user/verconfig", VerConfig },
                { "/user/verserverstat", VerServerStat },
                { "/user/gonggao", GongGao },
                { "/dolphin/check", DolphinCheck },
                { "/pay/visaCharging", VisaCharging },
                { "/pay/cardCharging", CardCharging },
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
                byte[] body = m_mapAnswer.TryGetValue(strPath, out answer) ? Encoding.UTF8.GetBytes(answer(context.Request)) : Package(strPath);
                // A client gone, or the listener stopped, before the answer is written: nothing to answer.
                try
                {
                    context.Response.StatusCode = body != null ? 200 : 404;
                    body = body ?? Encoding.UTF8.GetBytes("not found");
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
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
        /// by position as title, tab, time and text ("\n" in the text breaks the line): the server,
        /// the versions it offers, its payments.
        /// </summary>
        string Notice(HttpListenerRequest request)
        {
            return string.Format(
                "<Notices>\n" +
                "  <Notice><Title>Local server</Title><Tab>News</Tab><Time>{0:yyyy-MM-dd}</Time><Content>The game server runs on this computer.\\nIts accounts are kept in its accounts file.</Content></Notice>\n" +
                "  <Notice><Title>Newest versions</Title><Tab>Update</Tab><Time>{0:yyyy-MM-dd}</Time><Content>Program {1}\\nResources {2}</Content></Notice>\n" +
                "  <Notice><Title>Payments</Title><Tab>Shop</Tab><Time>{0:yyyy-MM-dd}</Time><Content>No payment service stands behind this server: every payment answers unpaid.</Content></Notice>\n" +
                "</Notices>\n", DateTime.Now, ProgramVersion, ResVersion);
        }

        /// <summary>
        /// The login's channel list (CVersionManager): newest versions, the update brief, and the
        /// major update's package for the stand-in SDK's platform (9999), any channel.
        /// </summary>
        string Channel(HttpListenerRequest request)
        {
            return string.Format(
                "<Channel>\n" +
                "  <Version app=\"{1}\" review=\"{2}\" res=\"{3}\" ressize=\"{4}\"/>\n" +
                "  <UpdateBrief title=\"{0}brief/title.png\"><Img>{0}brief/1.png</Img><Img>{0}brief/2.png</Img></UpdateBrief>\n" +
                "  <Setting>\n" +
                "    <SDK id=\"9999\"><channel name=\"*\" subname=\"*\"><URL>{0}pak/{1}.zip</URL></channel></SDK>\n" +
                "  </Setting>\n" +
                "</Channel>\n", m_strHost, ProgramVersion, ReviewVersion, ResVersion, Package("/res/" + ResVersion + ".zip").Length);
        }

        // The brief's pictures are art, which the stand-in has none of: blank.
        string BriefImage(HttpListenerRequest request)
        {
            return string.Empty;
        }

        /// <summary>
        /// The update gate's first check: result "1" lets a client that has both versions skip the
        /// updater.
        /// </summary>
        string VerConfig(HttpListenerRequest request)
        {
            bool bNewest = IsNewest(request.QueryString["releaseVer"], ProgramVersion) && IsNewest(request.QueryString["sourceVer"], SourceVersion);
            return JsonSerializer.Serialize(new { result = bNewest ? "1" : "0" });
        }

        string VerServerStat(HttpListenerRequest request)
        {
            bool bNotice = ServerState == "0" || ServerState == "1" || ServerState == "2";
            return JsonSerializer.Serialize(new { state = ServerState, url = bNotice ? m_strHost + "user/gonggao" : string.Empty });
        }

        string GongGao(HttpListenerRequest request)
        {
            return JsonSerializer.Serialize(new
            {
                ServerServerGongGaoTitle = ServerState == "1" ? "Maintenance" : "Local server",
                ServerGongGaoConetent = ServerState == "1" ? "The server is under maintenance." : "The game server runs on this computer.",
            });
        }

        /// <summary>
        /// The GCloud Dolphin updater's check (kind program or source, the client's version).
        /// </summary>
        string DolphinCheck(HttpListenerRequest request)
        {
            string strKind = request.QueryString["kind"] == "source" ? "source" : "program";
            string strVersion = strKind == "source" ? SourceVersion : ProgramVersion;
            string strPath = "/dolphin/" + strKind + "/" + strVersion + ".zip";
            return JsonSerializer.Serialize(new
            {
                newest = IsNewest(request.QueryString["version"], strVersion),
                version = strVersion,
                force = true,
                size = Package(strPath).Length,
                url = m_strHost + strPath.Substring(1),
                userDefine = string.Empty,
            });
        }

        // The payment addresses (string table VISAChargeURL, cardChargeURL; ChargePanel): no payment
        // service stands behind the stand-in, so every payment answers unpaid, as {code, content}
        // with a code other than "0" and the text the client shows.
        string VisaCharging(HttpListenerRequest request)
        {
            bool bAsked = !string.IsNullOrEmpty(request.QueryString["account"]) && !string.IsNullOrEmpty(request.QueryString["waresType"]);
            return JsonSerializer.Serialize(new
            {
                code = bAsked ? "1" : "2",
                content = bAsked ? "Not paid: this server takes no card payments" : "Not paid: the request names no account or pack",
            });
        }

        string CardCharging(HttpListenerRequest request)
        {
            bool bCard = !string.IsNullOrEmpty(request.QueryString["pin"]) && !string.IsNullOrEmpty(request.QueryString["serial"]);
            return JsonSerializer.Serialize(new
            {
                code = bCard ? "1" : "2",
                content = bCard ? "Not charged: this server takes no phone cards" : "Not charged: enter the card's serial and PIN",
            });
        }

        static bool IsNewest(string strClient, string strServer)
        {
            Version client;
            Version server;
            if (Version.TryParse(strClient, out client) && Version.TryParse(strServer, out server))
            {
                return client >= server;
            }
            return strClient == strServer;
        }

        /// <summary>
        /// The package of the version now set (pak/ and dolphin/program/ the program, res/ and
        /// dolphin/source/ the resources); null for any other path.
        /// </summary>
        byte[] Package(string strPath)
        {
            string strNote;
            if (strPath == "/pak/" + ProgramVersion + ".zip" || strPath == "/dolphin/program/" + ProgramVersion + ".zip")
            {
                strNote = "program " + ProgramVersion;
            }
            else if (strPath == "/res/" + ResVersion + ".zip")
            {
                strNote = "resources " + ResVersion;
            }
            else if (strPath == "/dolphin/source/" + SourceVersion + ".zip")
            {
                strNote = "resources " + SourceVersion;
            }
            else
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("update/" + strNote.Split(' ')[0] + ".txt").Open()))
                {
                    writer.Write(strNote);
                }
                return stream.ToArray();
            }
        }
    }
}
