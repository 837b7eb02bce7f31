/*
 * Runs the client's login screen through the agreement, notices, account and SDK sign-in, the
 * server list and entering a server. Some tests start a full game server with its own HTTP side;
 * others answer fixed HTTP bodies from a small HttpListener thread. Both routes point the string
 * table's addresses at a loopback port. Each test builds its own GameHarness in a using block and
 * drives it with Find/Click on the login panel, polling with Wait between steps. Dispose points
 * the addresses back at a fixed loopback address and stops whatever was started.
 */
extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J4 notice, J5 user agreement, J6 account / SDK login and J7 server list and entering, on the
    /// login screen as the host starts it. The string table's addresses point at an HTTP side on a
    /// free loopback port: the server stand-in's own, or a fixed answer where a rule needs more
    /// servers than the stand-in serves.
    /// </summary>
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// The create-role panel's ID. PANEL is the root every Find path is taken under.
        /// </summary>
        const int ID_CREATE_ROLE = 1016;
        const string PANEL = "UI Root/UserLoginPanel";

        private HttpListener m_http;
        private ServerHarness m_srv;

        /// <summary>
        /// Starts an HTTP answer on port + 1 of a free port and points the string table's addresses
        /// there, as the host's --server does.
        /// </summary>
        void ServeHttp(Dictionary<string, string> mapBody)
        {
            // FreePortPair gives a base port. The HTTP listener takes port + 1, while
            // ServerAddress is given the base port.
            int nPort = ServerHarness.FreePortPair();
            m_http = new HttpListener();
            m_http.Prefixes.Add("http://127.0.0.1:" + (nPort + 1) + "/");
            m_http.Start();
            HttpListener http = m_http;
            // A background thread, so it does not keep the test process alive. It serves one
            // request at a time until the listener is closed.
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        // GetContext throws once Dispose closes the listener, and catching that is
                        // how the loop ends.
                        context = http.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    string strBody;
                    // A path not in mapBody gets a 404 with an empty body. A known path gets a 200
                    // with its text in UTF-8.
                    context.Response.StatusCode = mapBody.TryGetValue(context.Request.Url.AbsolutePath, out strBody) ? 200 : 404;
                    byte[] body = Encoding.UTF8.GetBytes(strBody ?? string.Empty);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            // Set returns whether the address was taken, so a rejected address fails the test
            // here, not later.
            Assert.True(Host.ServerAddress.Set("127.0.0.1:" + nPort));
        }

        /// <summary>
        /// The game server stand-in, TCP and HTTP, on a free port.
        /// </summary>
        void StartServer()
        {
            // Unlike HallTests, the second argument is true here.
            m_srv = new ServerHarness("login", true);
        }

        public void Dispose()
        {
            // The address is reset before the listener and server stop, so a later test does not
            // reach this test's ports.
            Host.ServerAddress.Set("127.0.0.1:7600");
            if (null != m_http)
            {
                m_http.Close();
            }
            if (null != m_srv)
            {
                m_srv.Dispose();
            }
        }

        /// <summary>
        /// Frames in real time, so that HTTP answers and the socket's threads have time to come in.
        /// </summary>
        static bool Wait(GameHarness game, Func<bool> condition, double dSeconds = 10)
        {
            // Real wall-clock time, not frame time, bounds the wait. HTTP answers and socket
            // threads arrive on their own schedule, so the loop keeps stepping frames and sleeping
            // 5 ms until the condition holds or the time runs out.
            DateTime end = DateTime.UtcNow.AddSeconds(dSeconds);
            while (DateTime.UtcNow < end)
            {
                // StepUntil advances frames of FRAME_TIME and reports whether the condition became
                // true within them.
                if (game.StepUntil(condition, Host.Program.FRAME_TIME))
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// A part of the login panel, shown or hidden.
        /// </summary>
        static GameObject Find(string strPath)
        {
            // FindChild also returns inactive children, unlike GameObject.Find, so hidden panels
            // can still be found and checked with activeSelf.
            return GameObject.Find(PANEL).transform.FindChild(strPath).gameObject;
        }

        static void Click(string strPath)
        {
            Assert.True(UICamera.Click(Find(strPath)), strPath);
        }

        static void AcceptAgreement()
        {
            // Set before ToLoginScene, so the agreement panel does not block the tests that are
            // not about it.
            PlayerPrefs.SetInt("UserAgreementAccepted", 1);
        }

        static void LoginWithAccount(string strName)
        {
            // The account panel must be opened before its input exists to be filled. The login
            // button then reads whatever value was set.
            Click("LoginPage/BtnAccountLogin");
            Find("AccountPanel/Input/UserNameInput").GetComponent<UIInput>().value = strName;
            Click("AccountPanel/BtnLogin");
        }

        static string Label(string strPath)
        {
            return Find(strPath).GetComponent<UILabel>().text;
        }

        static string ServerList(string strWhite)
        {
            StringBuilder sb = new StringBuilder();
            // The white attribute is the list of devices allowed to see servers that are hidden
            // from others.
            sb.AppendFormat("<ServerList time=\"{0:yyyy-MM-dd HH:mm:ss}\" white=\"{1}\">", DateTime.Now, strWhite);
            for (int i = 1; i <= 12; i++)
            {
                // Servers 1 to 12 all opened in the past. Servers 5 and 12 are recommended, and
                // only 12 is new.
                sb.AppendFormat("<Server id=\"{0}\" name=\"S{0}\" ip=\"127.0.0.1\" port=\"1\" open=\"2020-01-01 00:00:00\" state=\"1\" recommend=\"{1}\" new=\"{2}\"/>",
                    i, i == 5 || i == 12 ? 1 : 0, i == 12 ? 1 : 0);
            }
            // Server 13 opens a day from now, so only white-listed devices see it.
            sb.AppendFormat("<Server id=\"13\" name=\"S13\" ip=\"127.0.0.1\" port=\"1\" open=\"{0:yyyy-MM-dd HH:mm:ss}\" state=\"1\"/>", DateTime.Now.AddDays(1));
            // Server 10001 is also only shown to white-listed devices, in its own group 10000.
            sb.Append("<Server id=\"10001\" name=\"Review\" ip=\"127.0.0.1\" port=\"1\" open=\"2020-01-01 00:00:00\" state=\"1\"/>");
            sb.Append("</ServerList>");
            return sb.ToString();
        }

        /// <summary>
        /// The labels of the shown rows of a list: notice tabs or server items.
        /// </summary>
        static List<string> ActiveNames<T>(string strPath) where T : Component
        {
            // Notice tabs keep their text in a "Text" child; server items use "LabelName".
            string strLabel = typeof(T) == typeof(UserLoginPanelSubNoticeCell) ? "Text" : "LabelName";
            List<string> lst = new List<string>();
            // false leaves out inactive rows, so pooled but hidden items are not counted.
            foreach (T t in Find(strPath).GetComponentsInChildren<T>(false))
            {
                lst.Add(t.transform.FindChild(strLabel).GetComponent<UILabel>().text);
            }
            return lst;
        }

        [Fact]
        public void J5_TheAgreementStaysUntilAcceptedAndDecliningKeepsThePlayerOut()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToLoginScene();
                // One short step lets the login scene show its first panels before they are
                // checked.
                game.Step(0.1f);
                GameObject goAgreement = Find("UserAgreementPanel");
                Assert.True(goAgreement.activeSelf);
                Assert.False(Find("NoticePanel").activeSelf);

                // Declining hides the agreement. Either login button then brings it back and does
                // nothing else: no account panel opens and no SDK call is made.
                Click("UserAgreementPanel/MainPanel/BtnDisagree");
                Assert.False(goAgreement.activeSelf);
                Click("LoginPage/BtnAccountLogin");
                Assert.True(goAgreement.activeSelf);
                Assert.False(Find("AccountPanel").activeSelf);
                Click("UserAgreementPanel/MainPanel/BtnDisagree");
                Click("LoginPage/BtnSDKLogin");
                Assert.True(goAgreement.activeSelf);
                // AndroidBridge.Calls records the calls made to the native side, so the absence of
                // any SDKLogin call proves the button was stopped.
                Assert.DoesNotContain(AndroidBridge.Calls, s => s.Contains("SDKLogin"));

                Click("UserAgreementPanel/MainPanel/BtnAgree");
                Assert.False(goAgreement.activeSelf);
                // Agreeing stores the flag in PlayerPrefs and opens the notice right away.
                Assert.Equal(1, PlayerPrefs.GetInt("UserAgreementAccepted"));
                Assert.True(Find("NoticePanel").activeSelf);
                Click("LoginPage/BtnAccountLogin");
                Assert.True(Find("AccountPanel").activeSelf);
            }
        }

        [Fact]
        public void J4_TheNoticeOpensAfterTheAgreementAndPagesThroughItsNotices()
        {
            StartServer();
            using (GameHarness game = new GameHarness())
            {
                AcceptAgreement();
                game.ToLoginScene();
                // The first notice's title shows once the HTTP answer has come in and loading has
                // ended.
                Assert.True(Wait(game, () => Label("NoticePanel/MainPanel/Title") == "Local server"));
                Assert.False(Find("Loading").activeSelf);
                Assert.Equal(new[] { "News", "Update", "Shop" }, ActiveNames<UserLoginPanelSubNoticeCell>("NoticePanel/MainPanel/BtnList/Fill/Grid"));

                UserLoginPanelSubNoticeCell[] arrCell = Find("NoticePanel/MainPanel/BtnList/Fill/Grid").GetComponentsInChildren<UserLoginPanelSubNoticeCell>(false);
                // Clicking the second tab shows its title, today's date and its text, and moves
                // the select mark from the first tab to it.
                Assert.True(UICamera.Click(arrCell[1].gameObject));
                Assert.Equal("Newest versions", Label("NoticePanel/MainPanel/Title"));
                Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Label("NoticePanel/MainPanel/Time"));
                Assert.Equal("Program 1.1.37.0\nResources 1", Label("NoticePanel/MainPanel/Content/Fill/Text"));
                Assert.True(arrCell[1].select.activeSelf);
                Assert.False(arrCell[0].select.activeSelf);
                Assert.True(UICamera.Click(arrCell[0].gameObject));
                Assert.Equal("Local server", Label("NoticePanel/MainPanel/Title"));

                // Closed and opened again, it loads afresh and still shows each notice once.
                Click("NoticePanel/MainPanel/BtnClose");
                Assert.False(Find("NoticePanel").activeSelf);
                Click("BtnNotice");
                Assert.True(Wait(game, () => Label("NoticePanel/MainPanel/Title") == "Local server"));
                // The list is rebuilt, not added to: still three tabs, not six.
                Assert.Equal(3, ActiveNames<UserLoginPanelSubNoticeCell>("NoticePanel/MainPanel/BtnList/Fill/Grid").Count);
            }
        }

        [Fact]
        public void J6_AnEmptyNameIsRefusedTheSDKSignInDeclinesAndATypedNameSignsIn()
        {
            StartServer();
            using (GameHarness game = new GameHarness())
            {
                AcceptAgreement();
                game.ToLoginScene();
                // The started server's list has a single server, so an amount of 1 means the list
                // has loaded.
                Assert.True(Wait(game, () => CSDKInterface.singleton.GetServerAmount() == 1));

                Click("LoginPage/BtnSDKLogin");
                // Loading shows while the SDK call is pending. Without an SDK on this device the
                // call fails with a tip, and the login page stays.
                Assert.True(Find("Loading").activeSelf);
                Assert.True(Wait(game, () => !Find("Loading").activeSelf));
                Assert.Contains(AndroidBridge.Calls, s => s.Contains(".SDKLogin("));
                Assert.Equal("Sign-in failed: no SDK sign-in on this device", TipPanel.s_strTipPanelTip);
                Assert.False(CSDKInterface.singleton.CheckUserLogin());
                Assert.True(Find("LoginPage").activeSelf);

                // An empty name signs nobody in; the account panel stays open, and the server page
                // does not open.
                LoginWithAccount(string.Empty);
                Assert.False(CSDKInterface.singleton.CheckUserLogin());
                Assert.True(Find("AccountPanel").activeSelf);
                Assert.False(Find("ServerPage").activeSelf);

                Find("AccountPanel/Input/UserNameInput").GetComponent<UIInput>().value = "alice";
                Click("AccountPanel/BtnLogin");
                // A typed name becomes the user ID and is kept as the auto-login user.
                Assert.Equal("alice", CSDKInterface.singleton.GetUserUin());
                Assert.Equal("alice", CLocalDataManager.singleton.GetAutoLoginUser());
                Assert.False(Find("AccountPanel").activeSelf);
                Assert.False(Find("LoginPage").activeSelf);
                Assert.True(Find("ServerPage").activeSelf);
            }
        }

        [Fact]
        public void J7_TheServerListGroupsByTenHidesUnopenedAndReviewServersAndPicksTheChosenOne()
        {
            // Fixed answer with the white list empty, so servers 13 and 10001 must stay hidden.
            ServeHttp(new Dictionary<string, string> { { "/serverlist.xml", ServerList(string.Empty) } });
            using (GameHarness game = new GameHarness())
            {
                AcceptAgreement();
                game.ToLoginScene();
                // All 14 entries count, 12 open ones plus 13 and 10001, even though two of them
                // will be hidden in the lists.
                Assert.True(Wait(game, () => CSDKInterface.singleton.GetServerAmount() == 14));
                LoginWithAccount("alice");
                // No server entered before: the newest recommended one is chosen.
                Assert.Equal("S12", Label("ServerPage/LabelServerName"));

                Click("ServerPage/BtnChangeServer");
                // The suggestion list holds the recommended servers, 12 before 5. The own list is
                // empty because no server has been entered yet.
                Assert.Equal(new[] { "S12", "S5" }, ActiveNames<UserLoginPanelSubSelectServerPanelServerItem>("SelectServerPanel/MyServerPage/SuggestScrollView/Table"));
                Assert.Empty(ActiveNames<UserLoginPanelSubSelectServerPanelServerItem>("SelectServerPanel/MyServerPage/MyScrollView/Table"));

                UserLoginPanelSubServerListGroupItem[] arrGroup = Find("SelectServerPanel/GroupList/Scroll View/Table").GetComponentsInChildren<UserLoginPanelSubServerListGroupItem>(false);
                // Visible servers split into groups of ten from the highest ID. Group 1 holds S12
                // to S3 and group 2 holds S2 and S1; no group appears for the hidden servers.
                Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(arrGroup, g => g.groupIndex));
                Assert.True(UICamera.Click(arrGroup[0].gameObject));
                Assert.Equal(new[] { "S12", "S11", "S10", "S9", "S8", "S7", "S6", "S5", "S4", "S3" },
                    ActiveNames<UserLoginPanelSubSelectServerPanelServerItem>("SelectServerPanel/ServerListPage/Scroll View/Table"));
                Assert.True(UICamera.Click(arrGroup[1].gameObject));
                Assert.Equal(new[] { "S2", "S1" }, ActiveNames<UserLoginPanelSubSelectServerPanelServerItem>("SelectServerPanel/ServerListPage/Scroll View/Table"));

                UserLoginPanelSubSelectServerPanelServerItem[] arrItem = Find("SelectServerPanel/ServerListPage/Scroll View/Table").GetComponentsInChildren<UserLoginPanelSubSelectServerPanelServerItem>(false);
                // Row 1 of group 2 is S1. Choosing it closes the picker and sets server ID 1.
                Assert.True(UICamera.Click(arrItem[1].gameObject));
                Assert.False(Find("SelectServerPanel").activeSelf);
                Assert.Equal(1, CSDKInterface.singleton.GetServerID());
                Assert.Equal("S1", Label("ServerPage/LabelServerName"));
            }
        }

        [Fact]
        public void AWhiteListedDeviceAlsoSeesServersNotYetOpenAndReviewServers()
        {
            ServeHttp(new Dictionary<string, string> { { "/serverlist.xml", ServerList("OTHER,WHITE-DEVICE") } });
            using (GameHarness game = new GameHarness())
            {
                // The device ID is read from this file in the persistent path. Its value matches
                // the second entry of the white list.
                File.WriteAllText(Path.Combine(game.PersistentPath, "device_id"), "WHITE-DEVICE");
                AcceptAgreement();
                game.ToLoginScene();
                Assert.True(Wait(game, () => CSDKInterface.singleton.GetServerAmount() == 14));
                LoginWithAccount("alice");

                Click("ServerPage/BtnChangeServer");
                UserLoginPanelSubServerListGroupItem[] arrGroup = Find("SelectServerPanel/GroupList/Scroll View/Table").GetComponentsInChildren<UserLoginPanelSubServerListGroupItem>(false);
                // White-listed, the device also gets group 10000 for server 10001.
                Assert.Equal(new[] { 1, 2, 10000 }, Array.ConvertAll(arrGroup, g => g.groupIndex));
                Assert.True(UICamera.Click(arrGroup[0].gameObject));
                // S13, although not yet open, now heads group 1 as its highest ID.
                Assert.Equal("S13", ActiveNames<UserLoginPanelSubSelectServerPanelServerItem>("SelectServerPanel/ServerListPage/Scroll View/Table")[0]);
                Assert.True(UICamera.Click(arrGroup[2].gameObject));
                Assert.Equal(new[] { "Review" }, ActiveNames<UserLoginPanelSubSelectServerPanelServerItem>("SelectServerPanel/ServerListPage/Scroll View/Table"));
            }
        }

        [Fact]
        public void J7_EnteringTheChosenServerCreatesTheRoleInTheHallAndRemembersTheServer()
        {
            StartServer();
            using (GameHarness game = new GameHarness())
            {
                AcceptAgreement();
                game.ToLoginScene();
                Assert.True(Wait(game, () => CSDKInterface.singleton.GetServerAmount() == 1));
                LoginWithAccount("bob");
                // The started server lists a single server, which is chosen on its own.
                Assert.Equal("Server 1", Label("ServerPage/LabelServerName"));

                Click("ServerPage/BtnEnter");
                Assert.True(Find("Loading").activeSelf);
                // Entering loads the main scene. A role that does not exist yet gets the
                // create-role panel.
                Assert.True(Wait(game, () => Singleton<CSceneManager>.singleton.IsInMainScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_CREATE_ROLE)));
                Assert.True(Singleton<CPlayerInfoData>.singleton.IsNewRole());
                // The name field's hint is also what a too-long name is refused with.
                Assert.Equal("Names must be short: up to 14 plain letters", GameObject.Find("UI Root/CreateRolePanel(Clone)/MainPanel/Input/Label").GetComponent<UILabel>().text);
                Assert.Equal("bob", Singleton<CPlayerInfoData>.singleton.GetAccountName());

                // The entered server is remembered: it becomes the current ID, joins the login
                // list and is written to Setting.ltr in the persistent path.
                Assert.Equal(1, CLocalDataManager.singleton.GetServerID());
                Assert.Contains(1, CLocalDataManager.singleton.GetLoginServerIDList());
                Assert.Contains("ServerID,1", File.ReadAllText(Path.Combine(game.PersistentPath, "Setting.ltr")));

                // J10: a name another role has is refused; the panel says so and stays.
                m_srv.Role("amy", "Dory");
                Transform create = CUIManager.singleton.GetUIPanelByID(ID_CREATE_ROLE).transform;
                create.Find("MainPanel/Input/Background").GetComponent<UIInput>().value = "Dory";
                Assert.True(UICamera.Click(create.Find("MainPanel/BtnSure").gameObject));
                Assert.True(Wait(game, () => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID)));
                Assert.Equal("That name is already taken", GameObject.Find("UI Root/CommonConfirmPanel(Clone)/MainPanel/Texts/Content").GetComponent<UILabel>().text);
                // After the refusal the create panel stays and the role is still new.
                Assert.True(CUIManager.singleton.IsUIPanelVisiableByID(ID_CREATE_ROLE));
                Assert.True(Singleton<CPlayerInfoData>.singleton.IsNewRole());
            }
        }

        [Fact]
        public void AServerThatDoesNotAnswerShowsTheConnectFailureAndStaysOnTheLoginScreen()
        {
            StartServer();
            // Only the game server is stopped. The test still expects its one-server list to load,
            // so only the connection made on Enter fails.
            m_srv.Server.Stop();
            using (GameHarness game = new GameHarness())
            {
                AcceptAgreement();
                game.ToLoginScene();
                Assert.True(Wait(game, () => CSDKInterface.singleton.GetServerAmount() == 1));
                LoginWithAccount("bob");

                Click("ServerPage/BtnEnter");
                Assert.True(Wait(game, () => !Find("Loading").activeSelf));
                Assert.Equal("Could not connect to the server", TipPanel.s_strTipPanelTip);
                Assert.True(Singleton<CSceneManager>.singleton.IsInLoginScene());
                // A failed connection leaves no remembered server, so the ID stays 0.
                Assert.Equal(0, CLocalDataManager.singleton.GetServerID());
            }
        }
    }
}
