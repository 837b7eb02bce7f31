/*
 * Runs the game's update flows end to end against the HTTP side of server::GameServer on loopback.
 * UpdateServer must be created before GameHarness and disposed after it, because the using order
 * does both. While it lives, it points the host's server address and the update URL at its ports,
 * clears the CVersionManager singleton, and records named game events so the tests can wait on
 * them. RunUntil steps engine frames in wall-clock time because the replies arrive over real
 * sockets. Dispose undoes every change in reverse, so later tests see the default addresses.
 */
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
    /// J2 the update gate (DolphinMgr, VerUpdatePanel) and J3 the in-login version update
    /// (UserLoginPanelSub* update panels, CVersionManager), against the server stand-in's HTTP side
    /// on a free loopback port.
    /// </summary>
    [Collection("Engine")]
    public class UpdateTests
    {
        /// <summary>
        /// The server stand-in's HTTP side on a free port, with the host's addresses pointed at it,
        /// and the game's events recorded.
        /// </summary>
        sealed class UpdateServer : IDisposable
        {
            /// <summary>
            /// Tests set the versions and server state on this object before the game sends its
            /// first request.
            /// </summary>
            public readonly server::GameServer.Http Http;
            public readonly string Address;
            /// <summary>
            /// The URL is captured when the object is built so that Dispose can restore it.
            /// </summary>
            readonly string m_strOldDolphinURL = DolphinConstants.UPDATE_URL;
            /// <summary>
            /// The exact delegate instances are kept because UnRegist has to be given the same
            /// handler that was registered.
            /// </summary>
            readonly Dictionary<string, MyEventHandler> m_mapHandler = new Dictionary<string, MyEventHandler>();
            /// <summary>
            /// An entry appears only after the first dispatch. Seen therefore means "dispatched at
            /// least once", and Last throws until then.
            /// </summary>
            readonly Dictionary<string, object[]> m_mapLast = new Dictionary<string, object[]>();
            readonly Dictionary<string, int> m_mapCount = new Dictionary<string, int>();
            /// <summary>
            /// The request log is filled by the Http callback, which may run off the test thread.
            /// For that reason both the add and the search take a lock on the list.
            /// </summary>
            readonly List<string> m_lstAsked = new List<string>();

            public UpdateServer()
            {
                // Binding to port 0 lets the system choose a free port. The listener is stopped at
                // once so that Http can bind the same number.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();

                // Http gets the chosen port and the one below it. The host's server address below
                // names that same lower port.
                Http = new server::GameServer.Http(nPort, nPort - 1, s => { lock (m_lstAsked) { m_lstAsked.Add(s); } });
                Http.Start();
                Address = "127.0.0.1:" + nPort;
                Host.ServerAddress.Set("127.0.0.1:" + (nPort - 1));
                DolphinConstants.UPDATE_URL = Address;
                // The shared CVersionManager is released here and again in Dispose, so no manager
                // instance carries over between tests.
                Singleton<CVersionManager>.ReleaseInstance();
            }

            public void Record(params string[] arrEvent)
            {
                foreach (string strEvent in arrEvent)
                {
                    string strName = strEvent;
                    // The count starts at zero on Record, so Count works for an event that never
                    // fires. Count throws for names that were never recorded.
                    m_mapCount[strName] = 0;
                    // Each handler stores the latest arguments, increments the count and returns
                    // null.
                    MyEventHandler handler = objs => { m_mapLast[strName] = objs; m_mapCount[strName]++; return null; };
                    m_mapHandler[strName] = handler;
                    EventDispatcher.GameWorld.Regist(strName, handler);
                }
            }

            public bool Seen(string strEvent)
            {
                return m_mapLast.ContainsKey(strEvent);
            }

            public bool Asked(string strPath)
            {
                lock (m_lstAsked)
                {
                    // This is a substring match, so a path such as "/notice.xml" matches any
                    // logged request that contains it.
                    return m_lstAsked.Exists(s => s.Contains(strPath));
                }
            }

            public int Count(string strEvent)
            {
                return m_mapCount[strEvent];
            }

            public object[] Last(string strEvent)
            {
                return m_mapLast[strEvent];
            }

            public void Dispose()
            {
                foreach (KeyValuePair<string, MyEventHandler> pair in m_mapHandler)
                {
                    EventDispatcher.GameWorld.UnRegist(pair.Key, pair.Value);
                }
                // Handlers are removed before the server stops, and the addresses are then reset
                // to the program defaults.
                Http.Stop();
                Host.ServerAddress.Set(Host.Program.DEFAULT_SERVER);
                DolphinConstants.UPDATE_URL = m_strOldDolphinURL;
                Singleton<CVersionManager>.ReleaseInstance();
            }
        }

        /// <summary>
        /// Frames until the condition holds, within a real-time limit: the answers come over the
        /// network, in real time.
        /// </summary>
        static bool RunUntil(Func<bool> condition, double dSeconds = 5)
        {
            // The deadline is wall-clock time. Each pass runs one FRAME_TIME frame, tests the
            // condition, then sleeps 2 ms to give the network threads time. It returns false on
            // timeout so that the calling Assert fails instead of hanging.
            DateTime end = DateTime.UtcNow.AddSeconds(dSeconds);
            while (DateTime.UtcNow < end)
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

        static T Panel<T>(string strPath) where T : Component
        {
            T t = null;
            // Panels are resolved by their path relative to the login panel in the loaded scene.
            Utils.AttachComponentByPath<T>(ref t, GameObject.Find("UI Root/UserLoginPanel").transform, strPath);
            return t;
        }

        static string Label(Component panel, string strPath)
        {
            return panel.transform.FindChild(strPath).GetComponent<UILabel>().text;
        }

        [Fact]
        public void J3_ANewerProgramIsOfferedWithItsBriefDownloadedAndUnpacked()
        {
            using (UpdateServer server = new UpdateServer())
            using (GameHarness game = new GameHarness())
            {
                // The program version announced here makes the login check offer a full program
                // update.
                server.Http.ProgramVersion = "1.1.38.0";
                server.Record(EventDefine.STR_NEW_VERSION_COMPRESS_SYNC, EventDefine.STR_LOGIN_PANEL_DECOMPRESS_FILE_SUCCESS);
                game.ToLoginScene();

                // The login panel checks as it starts: the offer with its brief (two pictures, two dots), then OK.
                UserLoginPanelSubBigVersionUpdate big = Panel<UserLoginPanelSubBigVersionUpdate>("BigVersionUpdatePanel");
                Assert.True(RunUntil(() => big.gameObject.activeSelf));
                Transform tBrief = big.transform.FindChild("UpdateBriefPanel");
                Assert.True(tBrief.gameObject.activeSelf);
                Assert.Equal(3, tBrief.FindChild("GoTexture").childCount);
                Assert.Equal(3, tBrief.FindChild("GoDot").childCount);
                Assert.True(UICamera.Click(big.transform.FindChild("UpdateConfirmCancel/BtnOK").gameObject));

                // Download completion is detected through the compress-sync event. At that point
                // the load panel should read 100% and the zip should sit in the Version folder
                // under PersistentPath.
                Assert.True(RunUntil(() => server.Seen(EventDefine.STR_NEW_VERSION_COMPRESS_SYNC)));
                Component bigLoad = big.transform.FindChild("ResLoadPanel");
                Assert.Equal("100%", Label(bigLoad, "Anchor-Bottom/TipPrecent"));
                Assert.True(File.Exists(Path.Combine(game.PersistentPath, "Version", "NewVersionPak.zip")));

                // Unpacked on the next panel, which then gives way to the login.
                UserLoginPanelSubDecompressFile decompress = Panel<UserLoginPanelSubDecompressFile>("DecompressFilePanel");
                // The unpack panel is already showing when the download finishes. It hides itself
                // after the decompress-success event.
                Assert.True(decompress.gameObject.activeSelf);
                Assert.True(RunUntil(() => server.Seen(EventDefine.STR_LOGIN_PANEL_DECOMPRESS_FILE_SUCCESS)));
                Assert.Equal("100%", Label(decompress, "Anchor-Bottom/TipPrecent"));
                Assert.False(decompress.gameObject.activeSelf);

                // The package's file now comes from the Version folder; once logged in the package goes.
                string strPath = null;
                // IsResFileExist returns the resolved path through the ref argument. A path under
                // PersistentPath whose text matches the announced version shows that the unpacked
                // copy is the one being used.
                Assert.True(CVersionManager.singleton.IsResFileExist("update/program.txt", ref strPath));
                Assert.StartsWith(game.PersistentPath, strPath);
                Assert.Equal("program 1.1.38.0", File.ReadAllText(strPath));
                // SyncLoginServer stands for a completed login, after which the downloaded zip is
                // expected to be deleted.
                CSDKInterface.singleton.SyncLoginServer();
                Assert.False(File.Exists(Path.Combine(game.PersistentPath, "Version", "NewVersionPak.zip")));
            }
        }

        [Fact]
        public void J3_AResourceUpdateIsUnpackedAndTheNextCheckFindsNothingNew()
        {
            using (UpdateServer server = new UpdateServer())
            using (GameHarness game = new GameHarness())
            {
                // Setting the review version to the bundle's own version makes IsReviewVersion
                // true for this build.
                server.Http.ResVersion = 3;
                server.Http.ReviewVersion = CurrentBundleVersion.version;
                server.Record(EventDefine.STR_NEW_VERSION_CHECK_UPDATE, EventDefine.STR_NEW_VERSION_LOGIN_PANEL_NEW_VERSION_SUCCESS, EventDefine.STR_NEW_VERSION_CHECK_NONE);
                game.ToLoginScene();

                // The login panel checks as it starts and offers the resources with their size.
                UserLoginPanelSubResVersionUpdate res = Panel<UserLoginPanelSubResVersionUpdate>("ResVersionUpdatePanel");
                Assert.True(RunUntil(() => res.gameObject.activeSelf));
                // The channel list names this build as the one under review: it lists review servers.
                Assert.True(CVersionManager.singleton.IsReviewVersion());
                // The check-update event's second argument is the offered size, which is expected
                // to fall between 1 and 4096.
                Assert.InRange((int)server.Last(EventDefine.STR_NEW_VERSION_CHECK_UPDATE)[1], 1, 4096);
                Assert.Equal("Version " + CurrentBundleVersion.version + " can update to resources 3", Label(res, "Main/Tip/Version"));
                Assert.True(UICamera.Click(res.transform.FindChild("Main/BtnOK").gameObject));

                Assert.True(RunUntil(() => server.Seen(EventDefine.STR_NEW_VERSION_LOGIN_PANEL_NEW_VERSION_SUCCESS)));
                // After success, the load panel's tip still reads the unpack text while the update
                // panel itself is hidden.
                Assert.Equal("Unpacking update", Label(res, "ResLoadPanel/Anchor-Bottom/Tip1"));
                Assert.False(res.gameObject.activeSelf);
                Assert.Equal(3, CVersionManager.singleton.GetResVersion());
                string strPath = null;
                Assert.True(CVersionManager.singleton.IsResFileExist("update/resources.txt", ref strPath));
                Assert.StartsWith(game.PersistentPath, strPath);

                // The tables were read again; their addresses still name this test's port: the notice opened
                // now comes from it, and so does the next check.
                Assert.False(server.Asked("/notice.xml"));
                Assert.True(UICamera.Click(GameObject.Find("UI Root/UserLoginPanel/BtnNotice")));
                Assert.True(RunUntil(() => server.Asked("/notice.xml")));
                // With resource version 3 now installed, a second check is expected to find
                // nothing new.
                CVersionManager.singleton.CheckNewVersion();
                Assert.True(RunUntil(() => server.Seen(EventDefine.STR_NEW_VERSION_CHECK_NONE)));
            }
        }

        [Fact]
        public void J3_AFailedDownloadIsRetriedTwiceThenTheCheckFails()
        {
            using (UpdateServer server = new UpdateServer())
            using (GameHarness game = new GameHarness())
            {
                server.Record(EventDefine.STR_NEW_VERSION_POINT_DOWN_FAIL, EventDefine.STR_NEW_VERSION_CHECK_FAIL);
                game.ToLoginScene();
                UserLoginPanelSubBigVersionUpdate big = Panel<UserLoginPanelSubBigVersionUpdate>("BigVersionUpdatePanel");
                // The download panels are switched on by hand and refreshed, so
                // DownloadPakNewVersionPackage is called without going through an offer.
                big.gameObject.SetActive(true);
                UserLoginPanelSubBigVersionUpdateBigLoad bigLoad = big.transform.FindChild("ResLoadPanel").GetComponent<UserLoginPanelSubBigVersionUpdateBigLoad>();
                bigLoad.gameObject.SetActive(true);
                bigLoad.UpdateUI();

                // No such package on the server.
                CVersionManager.singleton.DownloadPakNewVersionPackage("http://" + server.Address + "/pak/0.zip");
                Assert.True(RunUntil(() => server.Seen(EventDefine.STR_NEW_VERSION_CHECK_FAIL)));
                // Three failure events are counted before the check fails: the first attempt plus
                // two retries.
                Assert.Equal(3, server.Count(EventDefine.STR_NEW_VERSION_POINT_DOWN_FAIL));
            }
        }

        [Fact]
        public void J2_TheGateChecksTheVersionsShowsTheServerNoticeThenEntersTheGame()
        {
            using (UpdateServer server = new UpdateServer())
            using (GameHarness game = new GameHarness(true))
            {
                Transform tGongGao = GameObject.Find("UI Root/VerUpdatePanel").transform.FindChild("GongGaoPanel");
                // "Tilte" is the child's name as it appears in the scene. The title text comes
                // from the notice the server returns.
                Assert.True(RunUntil(() => tGongGao.FindChild("Tilte").GetComponent<UILabel>().text == "Local server"));
                Assert.True(tGongGao.gameObject.activeSelf);
                // In this notice the ordinary close button stays hidden, so serverNoticeCloseBtn
                // is the only way on to START_SCENE.
                Assert.False(tGongGao.FindChild("closeBtn").gameObject.activeSelf);

                Assert.True(UICamera.Click(tGongGao.FindChild("serverNoticeCloseBtn").gameObject));
                Assert.True(RunUntil(() => Application.loadedLevelName == Host.Scenes.START_SCENE));
            }
        }

        [Fact]
        public void J2_MaintenanceKeepsThePlayerOut()
        {
            using (UpdateServer server = new UpdateServer())
            using (GameHarness game = new GameHarness(true))
            {
                // A server state of "1" makes the gate show the maintenance notice with both close
                // buttons hidden.
                server.Http.ServerState = "1";
                Transform tGongGao = GameObject.Find("UI Root/VerUpdatePanel").transform.FindChild("GongGaoPanel");
                Assert.True(RunUntil(() => tGongGao.FindChild("Tilte").GetComponent<UILabel>().text == "Maintenance"));
                Assert.False(tGongGao.FindChild("closeBtn").gameObject.activeSelf);
                Assert.False(tGongGao.FindChild("serverNoticeCloseBtn").gameObject.activeSelf);
                // After three more seconds the game is still in UPDATE_SCENE, so the player was
                // not let through.
                game.Step(3f);
                Assert.Equal(Host.Scenes.UPDATE_SCENE, Application.loadedLevelName);
            }
        }
    }
}
