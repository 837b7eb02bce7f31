extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Shared set-up for tests that play from the host's start against the server stand-in: the
    /// server (and, when asked, its HTTP side on the next port) on loopback, the host pointed at it,
    /// a server player with a role, and the login into the main hall.
    /// </summary>
    public sealed class ServerHarness : IDisposable
    {
        private readonly string m_strAccountsFile;
        private readonly List<string> m_lstHttp = new List<string>();

        public server::GameServer.GameServer Server { get; private set; }
        public server::GameServer.Http Http { get; private set; }
        public int Port { get; private set; }
        public GameHarness Game { get; private set; }

        /// <summary>
        /// With bHttp the HTTP side runs on Port + 1 and its requests are kept (HttpSeen).
        /// </summary>
        public ServerHarness(string strName, bool bHttp)
        {
            int nPort = bHttp ? FreePortPair() : 0;
            m_strAccountsFile = Path.Combine(Path.GetTempPath(), strName + "-tests-" + Guid.NewGuid().ToString("N") + ".json");
            Server = new server::GameServer.GameServer(nPort, m_strAccountsFile);
            Server.Log = s => { };
            Server.Start();
            Port = Server.Port;
            if (bHttp)
            {
                Http = new server::GameServer.Http(Port + 1, Port, s => { lock (m_lstHttp) { m_lstHttp.Add(s); } });
                Http.Start();
            }
            Assert.True(Host.ServerAddress.Set("127.0.0.1:" + Port));
            server::GameServer.GameData.ConfigDir = Path.Combine(GameHarness.DataPath, "Config");
        }

        /// <summary>
        /// The server stand-in started again on its port and accounts file, as after a restart.
        /// </summary>
        public void RestartServer()
        {
            Server.Stop();
            Server = new server::GameServer.GameServer(Port, m_strAccountsFile);
            Server.Log = s => { };
            Server.Start();
        }

        public static int FreePortPair()
        {
            for (int i = 0; i < 20; i++)
            {
                TcpListener first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int nPort = ((IPEndPoint)first.LocalEndpoint).Port;
                TcpListener second = new TcpListener(IPAddress.Loopback, nPort + 1);
                try
                {
                    second.Start();
                    second.Stop();
                    first.Stop();
                    return nPort;
                }
                catch (SocketException)
                {
                    first.Stop();
                }
            }
            throw new InvalidOperationException("no free pair of loopback ports");
        }

        public bool HttpSeen(string strPart)
        {
            lock (m_lstHttp)
            {
                return m_lstHttp.Exists(s => s.Contains(strPart));
            }
        }

        /// <summary>
        /// The server's player of the account with its role made, as earlier play would have left it.
        /// </summary>
        public server::GameServer.Player Role(string strAccount, string strName)
        {
            server::GameServer.Player player = Server.accounts.GetOrCreate(strAccount);
            player.bRoleCreated = true;
            player.strName = strName;
            return player;
        }

        /// <summary>
        /// The host's start, on a persistent folder that outlives it when one is given; the caller
        /// may reset the game's statics before logging in.
        /// </summary>
        public GameHarness StartGame(string strPersistent = null)
        {
            Game = new GameHarness(false, strPersistent);
            return Game;
        }

        /// <summary>
        /// The login page's account login and the server list's first server, into the hall.
        /// </summary>
        public void LoginByPanel(string strAccount, double dSeconds = 15)
        {
            PlayerPrefs.SetInt("UserAgreementAccepted", 1);
            Game.ToLoginScene();
            Assert.True(Wait(() => CSDKInterface.singleton.GetServerAmount() == 1, dSeconds));
            Transform login = GameObject.Find("UI Root/UserLoginPanel").transform;
            Click(login.FindChild("LoginPage/BtnAccountLogin").gameObject);
            login.FindChild("AccountPanel/Input/UserNameInput").GetComponent<UIInput>().value = strAccount;
            Click(login.FindChild("AccountPanel/BtnLogin").gameObject);
            Click(login.FindChild("ServerPage/BtnEnter").gameObject);
            Assert.True(Wait(InHall, dSeconds));
        }

        /// <summary>
        /// The account login on a selected server given straight to the SDK, into the hall.
        /// </summary>
        public void LoginDirect(string strAccount, double dSeconds = 15)
        {
            PlayerPrefs.SetInt("UserAgreementAccepted", 1);
            Game.ToLoginScene();
            CSDKInterface.singleton.AddServer(new ServerList { nID = 1, strName = "local", strIP = "127.0.0.1", nPort = Port });
            CSDKInterface.singleton.SetServerID(1);
            CSDKInterface.singleton.LoginResultByNormalLogin(strAccount);
            CData.playerInfo.LoginLobbyServer();
            Assert.True(Wait(InHall, dSeconds));
        }

        static bool InHall()
        {
            return Singleton<CSceneManager>.singleton.IsInMainScene() && CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID);
        }

        /// <summary>
        /// Frames in real time, so the server's answers come in between them.
        /// </summary>
        public bool Wait(Func<bool> condition, double dSeconds = 15)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(dSeconds);
            while (DateTime.UtcNow < end)
            {
                if (Game.StepUntil(condition, Host.Program.FRAME_TIME))
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// Frames of the host's length, counted in game time, a little apart so the server's threads keep up.
        /// </summary>
        public static bool Run(Func<bool> condition, float fSeconds = 10f)
        {
            for (float fTime = 0f; fTime < fSeconds; fTime += Host.Program.FRAME_TIME)
            {
                EngineRuntime.Step(Host.Program.FRAME_TIME);
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(2);
            }
            return false;
        }

        public static void Click(GameObject go)
        {
            Assert.True(UICamera.Click(go), go.name);
        }

        public void Dispose()
        {
            if (null != Game)
            {
                Game.Dispose();
            }
            Host.ServerAddress.Set("127.0.0.1:7600");
            if (null != Http)
            {
                Http.Stop();
            }
            Server.Stop();
            File.Delete(m_strAccountsFile);
        }
    }
}
