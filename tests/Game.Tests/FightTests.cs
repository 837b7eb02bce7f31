/*
 * Drives the game client through the fishing fight against an in-process server and checks the
 * HUD, the events the fight data raises and the server's player money. Each test logs a role in
 * with ToFight, acts through engine input or HUD clicks, and polls with ServerHarness.Run until a
 * condition holds or its time runs out. A run with an always-false condition is simply a wait of
 * that length. Other seats are TablePeer objects: raw TCP clients that frame and encrypt the
 * game's own request classes, collect every reply on a background thread and let the test thread
 * scan forward for the reply it expects. The constructor sets the shared Room.Clock and
 * Room.Random statics, and Dispose restores them.
 */
extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Network;
using UnityEngine;
using Xunit;
using Player = server::GameServer.Player;
using Room = server::GameServer.Room;

namespace Game.Tests
{
    /// <summary>
    /// The fishing fight against the server stand-in: J49 fish swim in, J50 fire and get coins,
    /// J51 change bet, J54 auto-fire, J63 other players, J64 back to the hall, J65 kick-out; and
    /// the server's room rules. The tables run on the game's clock; a second player at the table is
    /// a bare client (TablePeer).
    /// </summary>
    public class FightTests : IDisposable
    {
        /// <summary>
        /// Every test enters this room, both the game through QueryLoginRoomServer and each
        /// TablePeer through EnterRoom, so the bet limits checked in the rules test come from it.
        /// </summary>
        const CommonDefine.ROOM_TYPE ROOM = CommonDefine.ROOM_TYPE.ROOM_CHUJI;     // bets 1 .. 100
        const int ID_MAIN_HUD = 1000;
        const int ID_FIGHT_HUD = 1003;
        const int ID_CONFIRM = 1017;
        /// <summary>
        /// The own seat's widgets sit under Role1. The peer that gets seat 1 in J63 shows under
        /// Role2.
        /// </summary>
        const string OWN_SEAT = "RoleContainer/Role1/Container/";

        /// <summary>
        /// xUnit builds a new FightTests for each test, so every test gets its own harness,
        /// disposed again in Dispose.
        /// </summary>
        private readonly ServerHarness m_srv = new ServerHarness("fight", false);
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the clock that was set
        /// before the constructor replaces it with Time.time.
        /// </summary>
        private readonly Func<double> m_clockBefore = Room.Clock;
        /// <summary>
        /// Only peers made through NewPeer are closed in Dispose. The rules tests open their own
        /// peer in a using block instead.
        /// </summary>
        private readonly List<TablePeer> m_lstPeer = new List<TablePeer>();

        public FightTests()
        {
            // The room's timing follows the engine's frame time, so stepping the game also moves
            // the server's tables on.
            Room.Clock = () => Time.time;
            // A fixed seed makes the server's random draws the same on every run. Dispose puts
            // back an unseeded generator.
            Room.Random = new System.Random(7);
        }

        public void Dispose()
        {
            foreach (TablePeer peer in m_lstPeer)
            {
                peer.Dispose();
            }
            m_srv.Dispose();
            // Restores the clock captured before this test so that later tests using Room do not
            // read Time.time.
            Room.Clock = m_clockBefore;
            Room.Random = new System.Random();
        }

        /// <summary>
        /// The defaults are relied on by the asserts. J50 computes the money from 1000 and a cost
        /// of 10 per shot, and J51 expects bets above 10 to show as locked.
        /// </summary>
        Player NewPlayer(string strAccount, uint unMoney = 1000, uint unGunBet = 10)
        {
            Player player = m_srv.Role(strAccount, strAccount);
            player.unMoney = unMoney;
            player.unGunBetValue = unGunBet;
            return player;
        }

        /// <summary>
        /// Logs the account in, goes to the hall, then into the room, until the own cannon is
        /// up.
        /// </summary>
        void ToFight(string strAccount)
        {
            m_srv.StartGame();
            m_srv.LoginDirect(strAccount, 20);

            // Asks to enter ROOM the way the hall does. The wait of up to 30 s ends only when the
            // fight HUD is visible and the own cannon has finished initialising.
            CData.playerInfo.QueryLoginRoomServer(ROOM);
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD) && null != SelfCannon(), 30f));
        }

        /// <summary>
        /// Returns null both while cannonContainer does not exist yet and while no own cannon has
        /// initComplete set, so it can be polled in a Run condition.
        /// </summary>
        static CFightCannon SelfCannon()
        {
            GameObject goContainer = GameObject.Find("cannonContainer");
            if (null == goContainer)
            {
                return null;
            }
            foreach (CFightCannon cannon in goContainer.GetComponentsInChildren<CFightCannon>())
            {
                if (cannon.isSelf && cannon.initComplete)
                {
                    return cannon;
                }
            }
            return null;
        }

        static GameObject Hud(string strPath)
        {
            // Transform.Find returns null for an unknown path, so a wrong path ends in a
            // NullReferenceException rather than a failed assert.
            return CUIManager.singleton.GetUIPanelByID(ID_FIGHT_HUD).transform.Find(strPath).gameObject;
        }

        static string HudText(string strPath)
        {
            return Hud(strPath).GetComponent<UILabel>().text;
        }

        static string FightTip()
        {
            GameObject go = CUIManager.singleton.GetUIPanelByID(CUIIDDefine.UI_FIGHT_TIP_PANEL_ID);
            // Null while the tip panel is absent, so the tests can poll by comparing the tip text
            // with ==.
            return null != go ? go.transform.Find("Tip").GetComponent<UILabel>().text : null;
        }

        static int FishCount()
        {
            return GameObject.Find("fishContainer").GetComponentsInChildren<CFightFish>().Length;
        }

        TablePeer NewPeer()
        {
            TablePeer peer = new TablePeer(m_srv.Port);
            m_lstPeer.Add(peer);
            return peer;
        }

        /// <summary>
        /// Takes the same lock as the handler added in Record, so the count is read consistently
        /// with the additions.
        /// </summary>
        static int Count(List<object[]> lst)
        {
            lock (lst)
            {
                return lst.Count;
            }
        }

        /// <summary>
        /// Each raised event's argument array is appended to the returned list. The handler returns
        /// null, and the registration is made before the action under test so that its events are
        /// captured.
        /// </summary>
        static List<object[]> Record(string strEvent)
        {
            List<object[]> lst = new List<object[]>();
            EventDispatcher.GameWorld.Regist(strEvent, objs => { lock (lst) { lst.Add(objs); } return null; });
            return lst;
        }

        [Fact]
        public void J49_FishSwimInAlongTheirPathsTheBossIsAnnouncedThenTheTideBringsTheLineup()
        {
            NewPlayer("watcher");
            ToFight("watcher");
            GameObject goBoss = Hud("BossLaiXi");
            Assert.False(goBoss.activeSelf);
            // Recorded after entering, so only fish created during the test are counted.
            List<object[]> lstCreated = Record("strFightDataCreateFish");

            // Swatch 1 of 200.bydr: its fish come in and move along their tracks.
            Assert.True(ServerHarness.Run(() => FishCount() > 0, 5f));
            CFightFish fish = GameObject.Find("fishContainer").GetComponentsInChildren<CFightFish>()[0];
            Vector3 vStart = fish.transform.position;
            // Steps the game for one second so the chosen fish has time to move along its track.
            ServerHarness.Run(() => false, 1f);
            Assert.NotEqual(vStart, fish.transform.position);

            // Its boss (fish 6, boss_tag 1) is announced.
            Assert.True(ServerHarness.Run(() => goBoss.activeSelf, 15f));

            // The swatch over, the tide warning comes and no fish are made while it lasts.
            GameObject goTide = Hud("Container/YuChao");
            Assert.True(ServerHarness.Run(() => goTide.activeSelf, 30f));
            // The fish still swimming hurry off, their animation sped up as much as their move.
            Animator[] arrAnimator = GameObject.Find("fishContainer").GetComponentsInChildren<Animator>();
            Assert.NotEmpty(arrAnimator);
            Assert.All(arrAnimator, a => Assert.True(a.speed > 1f));
            // Any fish creation during the following three seconds would raise this count and fail
            // the tide check.
            int nCreated = Count(lstCreated);
            ServerHarness.Run(() => false, 3f);
            Assert.Equal(nCreated, Count(lstCreated));

            // Then the lineup of 300.bydr swims in from frame 0.
            Assert.True(ServerHarness.Run(() => CData.fight.IsInFishInLineup() && Count(lstCreated) > nCreated, 10f));
        }

        [Fact]
        public void J50_EachShotCostsTheBetAndAKilledFishPaysItsValueTimesTheBet()
        {
            Player player = NewPlayer("gunner");
            ToFight("gunner");
            List<object[]> lstShot = Record("fightDataSyncShot");
            List<object[]> lstDead = Record("fightDataSyncShotNetDead");
            List<object[]> lstGold = Record("strFightDataGetGold");

            // Holding the left button at screen point (640, 480) keeps firing until a net reports
            // a death. Releasing it and waiting 2 s lets the last shots and nets settle before
            // money is compared.
            EngineRuntime.SetMousePosition(640, 480);
            EngineRuntime.MouseDown(0);
            Assert.True(ServerHarness.Run(() => Count(lstDead) > 0, 30f));
            EngineRuntime.MouseUp(0);
            ServerHarness.Run(() => false, 2f);

            uint unAward = 0;
            foreach (object[] objs in lstDead)
            {
                // Field 5 of each death event is that kill's award. For example, 30 shots and
                // kills paying 200 in total give 1000 - 300 + 200 = 900.
                unAward += (uint)objs[5];
            }
            Assert.True(unAward > 0);
            Assert.Equal(Count(lstDead), Count(lstGold));
            Assert.Equal(1000 - 10 * (uint)Count(lstShot) + unAward, player.unMoney);
            Assert.Equal(player.unMoney.ToString(), HudText(OWN_SEAT + "jb"));
        }

        [Fact]
        public void J51_TheBetButtonsStepTheBetAndTheServerTakesOnlyAnUnlockedOne()
        {
            Player player = NewPlayer("better");
            ToFight("better");
            CFightRoleData role = CData.fight.GetSelfFightRole();
            Assert.True(ServerHarness.Run(() => role.unBetValue == 10, 5f));
            Assert.Equal("10", HudText(OWN_SEAT + "pao/bet/Value"));

            // One step down from 10 gives 5, and the label changes at once while the server's
            // value follows later.
            ServerHarness.Click(Hud(OWN_SEAT + "pao/btnJian"));
            Assert.Equal("5", HudText(OWN_SEAT + "pao/bet/Value"));
            Assert.True(ServerHarness.Run(() => role.unBetValue == 5, 5f));

            // 10, then 20: above the unlocked gun bet it is shown locked and not asked for.
            ServerHarness.Click(Hud(OWN_SEAT + "pao/btnJia"));
            Assert.True(ServerHarness.Run(() => role.unBetValue == 10, 5f));
            // The second step up gives 20, which is above the player's unlocked gun bet of 10. It
            // is shown with the lock and never reaches the server, so unBetValue stays 10.
            ServerHarness.Click(Hud(OWN_SEAT + "pao/btnJia"));
            Assert.Equal("20", HudText(OWN_SEAT + "pao/bet/Value"));
            Assert.True(Hud(OWN_SEAT + "pao/lock").activeSelf);
            ServerHarness.Run(() => false, 1f);
            Assert.Equal(10u, role.unBetValue);
            // A shot at it is refused with a tip; so is auto fire without a month card.
            EngineRuntime.Touch(640, 480);
            // The touch at the centre fires at the locked bet of 20. No month card was set for
            // this player, so the auto button also only shows a tip.
            Assert.True(ServerHarness.Run(() => FightTip() == "This bet is not unlocked yet", 2f));
            ServerHarness.Click(Hud(OWN_SEAT + "btnOpera"));
            ServerHarness.Click(Hud(OWN_SEAT + "opera/btnAuto"));
            Assert.True(ServerHarness.Run(() => FightTip() == "Auto fire needs a month card", 2f));
        }

        [Fact]
        public void J54_AutoFireRunsUntilTheSeatIsTappedAndTheLockHoldsAChosenFish()
        {
            Player player = NewPlayer("auto");
            // A month card ending in 30 days lets auto-fire start. One item 310 is the lock prop
            // that JnSuoDing uses up, as the bag and server checks below confirm.
            player.dateMonthCardEnd = DateTime.Now.AddDays(30);
            player.dictItem[310] = 1;
            ToFight("auto");
            List<object[]> lstShot = Record("fightDataSyncShot");

            // Auto-fire (month card holders): on from the seat's menu, off with a tap on the seat.
            ServerHarness.Click(Hud(OWN_SEAT + "btnOpera"));
            ServerHarness.Click(Hud(OWN_SEAT + "opera/btnAuto"));
            Assert.True(Hud(OWN_SEAT + "AutoFire").activeSelf);
            Assert.True(ServerHarness.Run(() => Count(lstShot) >= 3, 5f));
            // Tapping the seat turns auto-fire off. The one-second wait lets shots already in
            // flight be recorded before the count is taken, then one more second must add none.
            ServerHarness.Click(Hud(OWN_SEAT + "btnOpera"));
            Assert.False(Hud(OWN_SEAT + "AutoFire").activeSelf);
            ServerHarness.Run(() => false, 1f);
            int nShots = Count(lstShot);
            ServerHarness.Run(() => false, 1f);
            Assert.Equal(nShots, Count(lstShot));

            // The lock prop: the gun locks on the richest fish in view and fires at it by itself.
            Assert.True(ServerHarness.Run(() => FishCount() >= 2, 10f));
            List<object[]> lstTarget = Record("strFightDataSyncFishTargetChange");
            ServerHarness.Click(Hud("BottomContainer/JnSuoDing"));
            Assert.True(ServerHarness.Run(() => CData.fight.IsInGunStatueLock() && Hud("Container/SuoDing").activeSelf, 5f));
            Assert.Equal(0, CData.item.GetBagItemNum(310));
            Assert.False(player.dictItem.ContainsKey(310));
            Assert.True(ServerHarness.Run(() => Count(lstShot) > nShots, 5f));

            // A tap on another fish locks that one.
            CFightFish fish = null;
            // Element 0 of a target-change event is the fish GameObject. The search wants a fish
            // that is in view and is not the last reported target, and it assigns the local fish
            // as it looks.
            Assert.True(ServerHarness.Run(() => null != (fish = Array.Find(GameObject.Find("fishContainer").GetComponentsInChildren<CFightFish>(),
                f => f.IsInViewport() && f.gameObject != lstTarget[Count(lstTarget) - 1][0])), 5f));
            int nTargets = Count(lstTarget);
            // Presses on the fish's screen point, steps one frame and releases, which the game
            // takes as a tap.
            Vector3 vScreen = Camera.main.WorldToScreenPoint(fish.transform.position);
            EngineRuntime.SetMousePosition(vScreen.x, vScreen.y);
            EngineRuntime.MouseDown(0);
            EngineRuntime.Step(Host.Program.FRAME_TIME);
            EngineRuntime.MouseUp(0);
            // Searching only from index nTargets counts a change made after the tap. The match is
            // by reference to the same GameObject.
            Assert.True(ServerHarness.Run(() => lstTarget.FindIndex(nTargets, o => o[0] == (object)fish.gameObject) >= 0, 2f));

            // The prop's time (item.xml use_cd_time) over, the lock goes.
            Assert.True(ServerHarness.Run(() => !CData.fight.IsInGunStatueLock() && !CData.fight.IsAutoShotWithLock(), 15f));
        }

        [Fact]
        public void J63_AnotherPlayerSitsDownWithCannonAndMoneyShootsAndLeaves()
        {
            NewPlayer("host");
            // With 10 coins and the default bet of 10, the guest's single shot leaves 0, which the
            // host's HUD must show.
            NewPlayer("guest", 10);
            ToFight("host");

            TablePeer guest = NewPeer();
            guest.Login("guest");
            // The guest joins a table where the host is already seated and gets seat 1, shown in
            // Role2.
            byte ucSeat = guest.EnterRoom((uint)ROOM);
            Assert.Equal(1, ucSeat);
            string strSeat = "RoleContainer/Role2/Container/";
            Assert.True(ServerHarness.Run(() => Hud(strSeat).activeInHierarchy && HudText(strSeat + "jb") == "10", 5f));
            Assert.Equal("guest", CData.fight.GetRoleData(1).strName);
            Assert.True(ServerHarness.Run(() => Array.Exists(GameObject.Find("cannonContainer").GetComponentsInChildren<CFightCannon>(), c => c.index == 1), 5f));

            guest.Shot(1);
            Assert.True(ServerHarness.Run(() => HudText(strSeat + "jb") == "0", 5f));

            // Broke, the guest takes relief gold, which the table sees.
            guest.DailyPayment();
            // The relief gold reaches the guest on the server, and the host's HUD shows the new
            // balance for seat 1.
            Assert.True(ServerHarness.Run(() => HudText(strSeat + "jb") == Player.RELIEF_MONEY.ToString(), 5f));

            guest.ReturnLobby();
            // After the guest leaves, seat 1 shows its waiting state again, and its role data and
            // cannon are removed.
            Assert.True(ServerHarness.Run(() => Hud("RoleContainer/Role2/WaitJoin").activeSelf, 5f));
            Assert.Null(CData.fight.GetRoleData(1));
            Assert.False(Array.Exists(GameObject.Find("cannonContainer").GetComponentsInChildren<CFightCannon>(), c => c.index == 1));
        }

        [Fact]
        public void J64_LeaveTakesThePlayerBackToTheHallWithTheMoneyWon()
        {
            Player player = NewPlayer("leaver");
            ToFight("leaver");
            // One second of held fire spends part of the 1000 coins, so the win or loss shows in
            // the hall afterwards.
            EngineRuntime.SetMousePosition(640, 480);
            EngineRuntime.MouseDown(0);
            ServerHarness.Run(() => false, 1f);
            EngineRuntime.MouseUp(0);
            ServerHarness.Run(() => false, 1f);
            Assert.True(player.unMoney < 1000);

            ServerHarness.Click(Hud("RightContainer/btnOpera"));
            ServerHarness.Click(Hud("RightContainer/operaContainer/btnLeave"));
            Assert.True(ServerHarness.Run(() => Singleton<CSceneManager>.singleton.IsInMainScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_MAIN_HUD), 30f));
            // The hall's money must equal the server's balance after leaving. With no one left in
            // the room, the server keeps no table.
            Assert.Equal(player.unMoney, CData.playerInfo.unMoney);
            Assert.Empty(Room.Tables(m_srv.Server));
        }

        [Fact]
        public void J65_SittingDownElsewhereKicksTheFirstSeatOutToTheHall()
        {
            NewPlayer("twice");
            ToFight("twice");

            // The same account logs in a second time from a raw client and takes a seat. The
            // game's first seat then gets the kick confirmation, whose text is the localized
            // string checked below.
            TablePeer other = NewPeer();
            other.Login("twice");
            other.EnterRoom((uint)ROOM);
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM), 5f));
            GameObject goConfirm = CUIManager.singleton.GetUIPanelByID(ID_CONFIRM);
            Assert.Equal(CConfig.CString.GetStr("strFightDataKickCommon"), goConfirm.transform.Find("MainPanel/Texts/Content").GetComponent<UILabel>().text);

            ServerHarness.Click(goConfirm.transform.Find("MainPanel/Btns/btn_confirm").gameObject);
            Assert.True(ServerHarness.Run(() => Singleton<CSceneManager>.singleton.IsInMainScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_MAIN_HUD), 30f));
        }

        [Fact]
        public void TheServerRefusesBetsOutOfRangeShotsItCannotChargeAndNetsOfShotsNotFired()
        {
            // No game is started here: a raw client plays with 15 coins and an unlocked gun bet of
            // 50.
            Player player = NewPlayer("rules", 15, 50);
            // This test does not step the engine, so the room runs on the clock captured before
            // the test instead of Time.time.
            Room.Clock = m_clockBefore;
            using (TablePeer peer = new TablePeer(m_srv.Port))
            {
                peer.Login("rules");
                peer.EnterRoom((uint)ROOM);
                peer.Entered();

                // CHUJI allows 1 .. 100; above the unlocked 50 or the room's top the bet stays.
                Assert.Equal(50u, peer.ChangeBet(60));
                // A bet of 60 is over the unlocked 50, and 200 is over the room's top; both leave
                // 50. Setting 10 then succeeds.
                Assert.Equal(50u, peer.ChangeBet(200));
                Assert.Equal(10u, peer.ChangeBet(10));

                // The first shot costs the bet of 10, taking 15 down to 5. The second shot would
                // need 10 with only 5 left, so it is refused and the money stays the same.
                Assert.Equal(1005, peer.Shot(1));
                Assert.Equal(5u, player.unMoney);
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_SHOT_FAIL_NOTICE, peer.Shot(2));
                Assert.Equal(5u, player.unMoney);

                // Shot 2 was refused: its net kills nothing however often the fish is hit.
                for (int i = 0; i < 20; i++)
                {
                    // Nets of a shot the server refused are never paid, whatever fish they name.
                    Assert.Equal(0, peer.Net(2, 1, 1));
                }
                Assert.Equal(5u, player.unMoney);
            }
        }

        [Fact]
        public void AHitFishDiesAboutOnceInItsValueAndIsPaidOnlyOnce()
        {
            Player player = NewPlayer("odds", 100000, 1);
            player.unLevel = Player.MAX_LEVEL;              // no level-up rewards in the money
            // Runs on the clock captured before the test, as in the rules test.
            Room.Clock = m_clockBefore;
            using (TablePeer peer = new TablePeer(m_srv.Port))
            {
                peer.Login("odds");
                peer.EnterRoom((uint)ROOM);
                peer.Entered();
                // Bet 1 makes each shot cost 1. Each net names a new fish id i, so every hit is on
                // a distinct fish. About one kill in ten is expected, and the range allows for
                // variation around 100.
                int nDead = 0;
                for (ushort i = 1; i <= 1000; i++)
                {
                    peer.Shot(i);
                    nDead += peer.Net(i, 3, i);           // fish 3 is worth 10
                }
                Assert.InRange(nDead, 60, 140);
                // For example, 100 deaths give 100000 - 1000 + 1000 = 100000.
                Assert.Equal(100000u - 1000 + 10u * (uint)nDead, player.unMoney);

                int nAgain = 0;
                for (ushort i = 1001; i <= 1100; i++)
                {
                    peer.Shot(i);
                    nAgain += peer.Net(i, 1, 5000);       // one fish, worth 2, hit a hundred times
                }
                // The same fish id 5000 is hit a hundred times, and only the first death counts.
                // Later nets on it return 0.
                Assert.Equal(1, nAgain);
            }
        }
    }

    /// <summary>
    /// A bare client at the table: speaks the wire format with its own cipher positions, sends
    /// the game's own request classes and keeps what the server answers.
    /// </summary>
    public sealed class TablePeer : IDisposable
    {
        /// <summary>
        /// The client connects in the constructor, and closing it in Dispose ends the reader
        /// thread.
        /// </summary>
        private readonly TcpClient m_client = new TcpClient();
        private readonly NetworkStream m_stream;
        /// <summary>
        /// A single cipher object serves both directions. Its state advances with each call, so
        /// frames are encrypted in the order they are written and decrypted in the order they
        /// arrive.
        /// </summary>
        private readonly TEncryptServer m_cipher = new TEncryptServer();
        /// <summary>
        /// The reader thread appends every reply here under the list's lock. Entries are never
        /// removed, and m_nRead marks how far the test thread has consumed them.
        /// </summary>
        private readonly List<KeyValuePair<ushort, byte[]>> m_lstRecv = new List<KeyValuePair<ushort, byte[]>>();
        private int m_nRead;
        /// <summary>
        /// Set by EnterRoom, and sent in every later bet, shot and net request.
        /// </summary>
        public byte ucSeat;

        public TablePeer(int nPort)
        {
            // The cipher service is started before connecting, so the first bytes in either
            // direction go through a ready cipher.
            m_cipher.StartService();
            m_client.Connect(IPAddress.Loopback, nPort);
            m_stream = m_client.GetStream();
            // A background thread does not keep the test process alive. It runs until the stream
            // fails or is closed.
            new Thread(ReadLoop) { IsBackground = true }.Start();
        }

        public void Login(string strAccount)
        {
            CMsgLogin msg = new CMsgLogin();
            msg.Create(strAccount, "NormalLogin");
            Send(msg);
            Next((ushort)MSGFILTER.LOBBY_USER_AUTHEN_NOTICE);
        }

        /// <summary>
        /// The seat; the table's state follows when the room's clock has moved on (Entered).
        /// </summary>
        public byte EnterRoom(uint unRoomType)
        {
            CMsgEnterRoom msg = new CMsgEnterRoom();
            msg.Create(unRoomType);
            Send(msg);
            // The first four bytes of the reply are a result that must be 0, and the last byte is
            // the seat given.
            byte[] body = Next(990);
            Assert.Equal(0u, BitConverter.ToUInt32(body, 0));
            ucSeat = body[body.Length - 1];
            return ucSeat;
        }

        public void Entered()
        {
            Next((ushort)MSGFILTER.PLAYCARD_ENTER_ROOM_SUCCESS_NOTICE);
        }

        public uint ChangeBet(uint unBet)
        {
            CMsgChangeBet msg = new CMsgChangeBet();
            msg.Create(ucSeat, unBet);
            Send(msg);
            // Byte 0 of the reply is skipped. The four bytes from offset 1 hold the bet the server
            // now keeps, which may differ from the one requested.
            return BitConverter.ToUInt32(Next((ushort)MSGFILTER.PLAYCARD_CHANGEBET), 1);
        }

        /// <summary>
        /// Fires; the id of the answer (1005 paid, SHOT_FAIL refused).
        /// </summary>
        public ushort Shot(ushort usShotID)
        {
            CMsgShot msg = new CMsgShot();
            msg.Create(ucSeat, 0, 90, usShotID, 1, 0, 0, 1);
            Send(msg);
            // Waits for whichever comes first, the paid shot or the refusal, and returns its
            // message id.
            return NextOf(1005, (ushort)MSGFILTER.PLAYCARD_SHOT_FAIL_NOTICE).Key;
        }

        /// <summary>
        /// The shot hit one fish; the number that died.
        /// </summary>
        public int Net(ushort usShotID, ushort usFishType, uint unMainID)
        {
            stShotNetSubDeadFishInfo fish = new stShotNetSubDeadFishInfo();
            fish.usFishType = usFishType;
            fish.unFishMainID = unMainID;
            CMsgShotNet msg = new CMsgShotNet();
            msg.Create(ucSeat, 0, 0, usShotID, 0, 0, 0, 0, 0, 0, new List<stShotNetSubDeadFishInfo> { fish });
            Send(msg);
            // The reply's first byte is the number of fish killed by this net: 0 or 1 here, as
            // only one fish is sent.
            return Next(1006)[0];
        }

        public void DailyPayment()
        {
            CMsgDailyPayment msg = new CMsgDailyPayment();
            msg.Create(true);
            Send(msg);
            Next((ushort)MSGFILTER.PLAYCARD_DAILY_PAYMENT_REQ);
        }

        public void ReturnLobby()
        {
            CMsgReturnLobby msg = new CMsgReturnLobby();
            msg.Create();
            Send(msg);
            Next((ushort)MSGFILTER.RETURN_TO_LOBBY_REQ);
        }

        void Send(NetMsgBase msg)
        {
            // The whole framed buffer is encrypted in place before writing.
            byte[] data = RawPeer.Frame(msg);
            m_cipher.Encrypt(data, data.Length);
            m_stream.Write(data, 0, data.Length);
        }

        byte[] Next(ushort usId)
        {
            return NextOf(usId, usId).Value;
        }

        // The next answer of one of two ids, skipping what came before it (pushes, other seats).
        KeyValuePair<ushort, byte[]> NextOf(ushort usId1, ushort usId2)
        {
            // Gives up after five seconds. Packets scanned and not matched stay consumed, so a
            // reply read past while waiting for another id cannot be found again.
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < end)
            {
                lock (m_lstRecv)
                {
                    while (m_nRead < m_lstRecv.Count)
                    {
                        KeyValuePair<ushort, byte[]> packet = m_lstRecv[m_nRead++];
                        if (packet.Key == usId1 || packet.Key == usId2)
                        {
                            return packet;
                        }
                    }
                }
                // Polls every 2 ms while the reader thread fills the list.
                Thread.Sleep(2);
            }
            throw new TimeoutException("no answer " + usId1);
        }

        void ReadLoop()
        {
            try
            {
                while (true)
                {
                    byte[] head = ReadExactly(6);
                    m_cipher.Decrypt(head, head.Length);
                    // Bytes 2 and 3 of the header hold the big-endian total size, header included,
                    // and bytes 4 and 5 hold the little-endian message id. For example, 0x00 and
                    // 0x0A give 10, so a 4-byte body follows. A size under 6 gives an empty body.
                    int nSize = Math.Max(6, (head[2] << 8) | head[3]);
                    // The header is decrypted before the body is read, because the size is only
                    // readable once decrypted, and the cipher must see the bytes in arrival order.
                    byte[] body = ReadExactly(nSize - 6);
                    m_cipher.Decrypt(body, body.Length);
                    lock (m_lstRecv)
                    {
                        m_lstRecv.Add(new KeyValuePair<ushort, byte[]>((ushort)(head[4] | (head[5] << 8)), body));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        byte[] ReadExactly(int nLen)
        {
            byte[] buf = new byte[nLen];
            int nPos = 0;
            while (nPos < nLen)
            {
                int nRead = m_stream.Read(buf, nPos, nLen - nPos);
                // A read of 0 means the other end closed. The IOException ends ReadLoop through
                // its catch. A length of 0 returns an empty array without reading.
                if (nRead <= 0)
                {
                    throw new IOException("closed");
                }
                nPos += nRead;
            }
            return buf;
        }

        public void Dispose()
        {
            // Closing makes the reader thread's blocked Read fail, and ReadLoop catches that and
            // exits.
            m_client.Close();
        }
    }
}
