/*
 * Plays the fight's extras end to end: the client runs against a harness server whose Player
 * records and Room statics the tests read and change directly, and bare TablePeer connections act
 * as the other seats. Each test creates players with NewPlayer and enters the room with ToFight or
 * with a peer alone. It then drives the HUD by clicks and waits in ServerHarness.Run until client
 * or server state matches. Room.Clock and Room.Random are statics shared with the server, so the
 * constructor and Dispose swap the clock, and tests that seed the random put a fresh one back at
 * their end. Peers reach TablePeer's non-public Send, Next and NextOf by reflection.
 */
extern alias server;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Network;
using UnityEngine;
using Xunit;
using Equip = server::GameServer.Equip;
using Player = server::GameServer.Player;
using Room = server::GameServer.Room;

namespace Game.Tests
{
    /// <summary>
    /// The fight's extras against the server stand-in: J52 gun unlock, J53 change cannon, J55
    /// props, J56 cannon skills, J57 free draw, J58 turntable, J60 drop info, J61 chat, J62
    /// broadcast; and the rules the server keeps for them. A second player at the table is a
    /// bare client (FightTests' TablePeer).
    /// </summary>
    [Collection("Engine")]
    public class FightExtrasTests : IDisposable
    {
        /// <summary>
        /// Every test except the match one plays in this room, and both NewPeer and ToFight enter
        /// it.
        /// </summary>
        const CommonDefine.ROOM_TYPE ROOM = CommonDefine.ROOM_TYPE.ROOM_CHUJI;
        const int ID_FIGHT_HUD = 1003;
        const int ID_CONFIRM = 1017;
        /// <summary>
        /// This is the local player's seat on the fight HUD; another seat at the table shows under
        /// Role2.
        /// </summary>
        const string OWN_SEAT = "RoleContainer/Role1/Container/";

        /// <summary>
        /// Owns the server for the test's lifetime; Dispose closes it after the peers' connections.
        /// </summary>
        private readonly ServerHarness m_srv = new ServerHarness("fightextras", false);
        /// <summary>
        /// Captured as the instance is built, before the constructor replaces the clock, so Dispose
        /// and the raw-peer tests can put the server's own clock back.
        /// </summary>
        private readonly Func<double> m_clockBefore = Room.Clock;
        /// <summary>
        /// Holds every peer made by NewPeer so Dispose can close it; peers opened in a using block
        /// are not listed here.
        /// </summary>
        private readonly List<TablePeer> m_lstPeer = new List<TablePeer>();

        public FightExtrasTests()
        {
            // Server timing follows the engine's Time.time, so cooldowns and timed statuses run on
            // the same clock as the client.
            Room.Clock = () => Time.time;
        }

        public void Dispose()
        {
            foreach (TablePeer peer in m_lstPeer)
            {
                peer.Dispose();
            }
            // The server goes after the peers, and the clock comes back last so later tests in the
            // collection see the original.
            m_srv.Dispose();
            Room.Clock = m_clockBefore;
        }

        /// <summary>
        /// Creates or fetches the server account, passing the account name as both of Role's
        /// arguments. It sets 1000 gold, the given gems and a gun bet of 10 by default. Callers
        /// change the returned record before logging in to set up their case.
        /// </summary>
        Player NewPlayer(string strAccount, uint unGems = 0, uint unGunBet = 10)
        {
            Player player = m_srv.Role(strAccount, strAccount);
            player.unMoney = 1000;
            player.unRedGem = unGems;
            player.unGunBetValue = unGunBet;
            return player;
        }

        void ToFight(string strAccount, Action inHall = null)
        {
            // Starts the client, logs straight in, runs any hall steps, then asks to enter ROOM.
            // It waits up to 30 seconds for the HUD, the own fight role and a nonzero bet on that
            // role.
            m_srv.StartGame();
            m_srv.LoginDirect(strAccount, 20);
            if (inHall != null)
            {
                // Hall steps run before the room request, while the hall's panels are still
                // reachable, as J53's shop purchase needs.
                inHall();
            }
            CData.playerInfo.QueryLoginRoomServer(ROOM);
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD) && CData.fight.GetSelfFightRole() != null
                && CData.fight.GetSelfFightRole().unBetValue != 0, 30f));
        }

        static GameObject Hud(string strPath)
        {
            // The panel is looked up by id on each call. A path that doesn't exist makes Find
            // return null, and the gameObject access then throws and fails the test.
            return CUIManager.singleton.GetUIPanelByID(ID_FIGHT_HUD).transform.Find(strPath).gameObject;
        }

        static GameObject Panel(int nID, string strPath)
        {
            return CUIManager.singleton.GetUIPanelByID(nID).transform.Find(strPath).gameObject;
        }

        TablePeer NewPeer(string strAccount)
        {
            // The account must exist on the server before the peer logs in with it.
            NewPlayer(strAccount);
            TablePeer peer = new TablePeer(m_srv.Port);
            // Listed so Dispose closes it even when the test fails.
            m_lstPeer.Add(peer);
            peer.Login(strAccount);
            peer.EnterRoom((uint)ROOM);
            return peer;
        }

        // The peer sends the game's own request classes and reads the answers (TablePeer's own
        // Send, Next and NextOf).
        static object PeerCall(TablePeer peer, string strMethod, params object[] arrArg)
        {
            // Looks the non-public method up by name on each call. A wrong name gives a null
            // MethodInfo, so the Invoke throws, and an exception raised inside the method arrives
            // wrapped in TargetInvocationException.
            return typeof(TablePeer).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(peer, arrArg);
        }

        static void PeerSend(TablePeer peer, NetMsgBase msg)
        {
            PeerCall(peer, "Send", msg);
        }

        static byte[] PeerNext(TablePeer peer, ushort usId)
        {
            // Returns the body of the next answer with that id; the tests read fixed offsets from
            // it.
            return (byte[])PeerCall(peer, "Next", usId);
        }

        // Which of two answers comes first.
        static ushort PeerNextOf(TablePeer peer, ushort usId1, ushort usId2)
        {
            // NextOf returns a boxed KeyValuePair of id and body, and only the id is needed to
            // tell which answer arrived.
            return ((KeyValuePair<ushort, byte[]>)PeerCall(peer, "NextOf", usId1, usId2)).Key;
        }

        /// <summary>
        /// The peer fires at a fish of the type until one dies (the rooms' random decides); the
        /// kill's answer.
        /// </summary>
        static byte[] PeerKill(TablePeer peer, ushort usFishType, ushort usFirstShot)
        {
            // Each pass sends a shot, then a net naming one fresh fish whose id is 100000 plus the
            // shot id, so no two passes hit the same fish. Starting from 1 it uses shot ids 1 to
            // 2000, and starting from 3000 it uses 3000 to 4999, so the callers' starting ids keep
            // the ranges apart.
            for (ushort i = usFirstShot; i < usFirstShot + 2000; i++)
            {
                peer.Shot(i);
                stShotNetSubDeadFishInfo fish = new stShotNetSubDeadFishInfo();
                fish.usFishType = usFishType;
                fish.unFishMainID = 100000u + i;
                CMsgShotNet msg = new CMsgShotNet();
                msg.Create(peer.ucSeat, 0, 0, i, 0, 0, 0, 0, 0, 0, new List<stShotNetSubDeadFishInfo> { fish });
                PeerSend(peer, msg);
                byte[] body = PeerNext(peer, 1006);
                // The test treats a first byte above zero as a kill; zero sends the next shot.
                if (body[0] > 0)
                {
                    return body;
                }
            }
            // 2000 shots without a kill fail the test rather than looping on.
            throw new InvalidOperationException("no kill");
        }

        static ushort PeerBomb(TablePeer peer, ushort usMsgID, ushort usPropID, ushort usShotID, ushort usFishType)
        {
            stShotNetSubDeadFishInfo fish = new stShotNetSubDeadFishInfo();
            fish.usFishType = usFishType;
            // A fish id of 200000 plus the shot id keeps these targets apart from PeerKill's ids,
            // which start at 100000.
            fish.unFishMainID = 200000u + usShotID;
            NetMsgBase msg;
            // 1039 sends the bomb request and any other id sends the electric one, so callers pass
            // 1041 for the eel.
            if (usMsgID == 1039)
            {
                CMsgBombFish bomb = new CMsgBombFish();
                bomb.Create(peer.ucSeat, usPropID, 0, usShotID, 0, 0, new List<stShotNetSubDeadFishInfo> { fish });
                msg = bomb;
            }
            else
            {
                CMsgElectricFish electric = new CMsgElectricFish();
                electric.Create(peer.ucSeat, usPropID, 0, usShotID, 0, 0, new List<stShotNetSubDeadFishInfo> { fish });
                msg = electric;
            }
            PeerSend(peer, msg);
            // The caller compares the id: usMsgID means the strike was accepted, and the bet
            // change's id means it was dropped.
            return AnsweredFirst(peer, usMsgID);
        }

        /// <summary>
        /// After a request: the request's answer id, or the bet change's when the request was
        /// dropped (a change of bet sent after it is answered first).
        /// </summary>
        static ushort AnsweredFirst(TablePeer peer, ushort usMsgID)
        {
            CMsgChangeBet bet = new CMsgChangeBet();
            // 10 matches NewPlayer's default gun bet.
            bet.Create(peer.ucSeat, 10);
            PeerSend(peer, bet);
            return PeerNextOf(peer, usMsgID, (ushort)MSGFILTER.PLAYCARD_CHANGEBET);
        }

        /// <summary>
        /// The cannon's shots at a fish on screen of the kind, each netting it as a bullet would,
        /// until it dies (the rooms' random decides; lstDead records the deaths); the fish's type.
        /// </summary>
        int KillOnScreen(List<object[]> lstDead, Predicate<CFightFish> kind, ushort usFirstShot)
        {
            // Waits up to 40 seconds for a fish matching kind under fishContainer, then keeps its
            // ids so every net names that same fish.
            CFightFish fish = null;
            Assert.True(ServerHarness.Run(() => null != (fish = Array.Find(GameObject.Find("fishContainer").GetComponentsInChildren<CFightFish>(), kind)), 40f));
            stShotNetSubDeadFishInfo info = new stShotNetSubDeadFishInfo { usFishType = (ushort)fish.type, unFishMainID = fish.unFishMainID, ucFishSubID = fish.ucFishSubID };
            // Fires in batches of 10 shots, then waits 0.05 s for the death to show in lstDead. It
            // takes at most 1000 shots, so a call from 2000 uses ids 2000 to 2999 and stays clear
            // of a call from 1.
            for (int i = 0; i < 1000 && !m_srv.Wait(() => lstDead.Exists(o => (uint)o[3] == info.unFishMainID), 0.05); i += 10)
            {
                for (int j = i; j < i + 10; j++)
                {
                    ushort usShotID = (ushort)(usFirstShot + j);
                    // Each shot goes through the client's own fight data at the current bet, and
                    // the hit then names the fish the shot netted.
                    CData.fight.QueryShot(0, usShotID, CData.fight.GetBetValue(), 0, 1);
                    CData.fight.QueryHitFish(usShotID, (ushort)CData.fight.GetBetValue(), new List<stShotNetSubDeadFishInfo> { info });
                }
            }
            // A last, longer wait covers a kill that is answered after the final batch's short
            // wait ran out.
            Assert.True(m_srv.Wait(() => lstDead.Exists(o => (uint)o[3] == info.unFishMainID), 5));
            return info.usFishType;
        }

        static List<object[]> Record(string strEvent)
        {
            List<object[]> lst = new List<object[]>();
            // Each raise adds its argument array under the lock. Tests later read fields of it by
            // index, such as o[3] as the dead fish's main id in KillOnScreen.
            EventDispatcher.GameWorld.Regist(strEvent, objs => { lock (lst) { lst.Add(objs); } return null; });
            return lst;
        }

        [Fact]
        public void J61_ChatFromTheSeatMenuShowsOverTheSeatAndAnotherSeatsEmoticonOverTheirs()
        {
            NewPlayer("talker");
            ToFight("talker");

            // The chat button sits under the seat menu's opera node, so the menu is opened first.
            ServerHarness.Click(Hud(OWN_SEAT + "btnOpera"));
            ServerHarness.Click(Hud(OWN_SEAT + "opera/btnChat"));
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_CHAT_PANEL_ID), 5f));
            Panel(CUIIDDefine.UI_CHAT_PANEL_ID, "MainPanel/BottomContainer/Input").GetComponent<UIInput>().value = "hello table";
            ServerHarness.Click(Panel(CUIIDDefine.UI_CHAT_PANEL_ID, "MainPanel/BottomContainer/BtnSend"));

            GameObject goBubble = Hud(OWN_SEAT + "Chat");
            Assert.True(ServerHarness.Run(() => goBubble.activeSelf, 5f));
            Assert.Equal("hello table", Hud(OWN_SEAT + "Chat/Content/Label").GetComponent<UILabel>().text);
            // Sending starts the client's chat cooldown.
            Assert.True(CData.playerInfo.CDTimechatContent.IsActive());

            TablePeer guest = NewPeer("guest");
            CMsgPlayerChatFace face = new CMsgPlayerChatFace();
            // Emoticon 3 comes from the guest's seat, which this client shows as Role2.
            face.Create(guest.ucSeat, 3);
            PeerSend(guest, face);
            string strSeat = "RoleContainer/Role2/Container/";
            Assert.True(ServerHarness.Run(() => Hud(strSeat + "Chat").activeSelf && Hud(strSeat + "Chat/Emoticon").activeSelf, 5f));
            // An emoticon turns on the Emoticon node and leaves the text Content hidden.
            Assert.False(Hud(strSeat + "Chat/Content").activeSelf);

            // Both lines are kept for the chat panel's history.
            List<CChatUnitData> lstChat = CData.playerInfo.GetLstChatInfo();
            Assert.Equal(2, lstChat.Count);
            // The guest's line comes second, after the own text.
            Assert.Equal(3, lstChat[1].nEmoticonID);
        }

        [Fact]
        public void J53_ChangeGunPutsAnOwnedCannonOnTheSeat()
        {
            Player player = NewPlayer("skinner", 300);
            // 1002 is owned, but its end time is a day ago, so it has run out.
            player.lstEquip.Add(new Equip { unUUID = 50, unPropID = 1002, unEndTime = (uint)DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds() });
            // The Bronze cannon is bought in the hall's shop (recharge.xml 501: 300 gems).
            ToFight("skinner", () =>
            {
                ServerHarness.Click(GameObject.Find("UI Root/MainHUDMainPanel(Clone)/BottomContainer/BtnShop"));
                Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_SHOP_PANEL_ID), 5f));
                ServerHarness.Click(Panel(CUIIDDefine.UI_SHOP_PANEL_ID, "MainPanel/Buttons/BtnGun"));
                ShopPanelSubItemCell[] arrCell = Panel(CUIIDDefine.UI_SHOP_PANEL_ID, "MainPanel/GunContainer").GetComponentsInChildren<ShopPanelSubItemCell>(false);
                // Buys the first visible cell in the gun list. The wait checks both the server's
                // equip list and the client's bag for 1001.
                ServerHarness.Click(arrCell[0].transform.Find("BtnBuy").gameObject);
                Assert.True(ServerHarness.Run(() => player.lstEquip.Exists(e => e.unPropID == 1001) && CData.item.GetBagItemNum(1001) == 1, 5f));
            });

            ServerHarness.Click(Hud(OWN_SEAT + "btnOpera"));
            ServerHarness.Click(Hud(OWN_SEAT + "opera/btnChange"));
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_CHANGE_GUN_PANEL_ID), 5f));
            GameObject goPanel = CUIManager.singleton.GetUIPanelByID(CUIIDDefine.UI_CHANGE_GUN_PANEL_ID);
            // The run-out Dragon cannon is refused, and the player is told.
            ChangeGunPanelSubGunCell cell = Array.Find(goPanel.GetComponentsInChildren<ChangeGunPanelSubGunCell>(), c => c.nGunID == 1002);
            ServerHarness.Click(cell.transform.Find("Button").gameObject);
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM), 5f));
            Assert.Equal(CConfig.CString.FormatStr("strBagEquipGunFail"), Panel(ID_CONFIRM, "MainPanel/Texts/Content").GetComponent<UILabel>().text);
            // OK in the frame it comes, before it is shown to the screen, closes it.
            ServerHarness.Click(Panel(ID_CONFIRM, "MainPanel/Btns/btn_confirm"));
            Assert.True(ServerHarness.Run(() => !CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM), 5f));

            // The cell is looked up again in the same panel, this time for the bought cannon.
            cell = Array.Find(goPanel.GetComponentsInChildren<ChangeGunPanelSubGunCell>(), c => c.nGunID == 1001);
            ServerHarness.Click(cell.transform.Find("Button").gameObject);

            // The new cannon shows on the own fight role, then on the client's player info and on
            // the server record.
            Assert.True(ServerHarness.Run(() => CData.fight.GetSelfFightRole().usPropID == 1001, 5f));
            Assert.Equal(1001u, CData.playerInfo.unEquipGunSeatId);
            Assert.Equal(1001u, player.unEquipGunSeatId);
            Assert.Equal("xcvx2", cell.transform.Find("Button").GetComponent<UISprite>().spriteName);
            // A success message follows in the same confirm panel.
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM), 5f));
            Assert.Equal(CConfig.CString.FormatStr("strBagEquipGunSuccess"), Panel(ID_CONFIRM, "MainPanel/Texts/Content").GetComponent<UILabel>().text);
        }

        [Fact]
        public void J52_TheLockInfoUnlocksTheNextBetForGemsThenOpensTheUnlockListWhenShort()
        {
            Player player = NewPlayer("unlocker", 1);
            ToFight("unlocker");
            GameObject goLockInfo = Hud("LeftContainer/LockInfo");
            Assert.True(ServerHarness.Run(() => goLockInfo.activeInHierarchy, 5f));
            // The hint names the next bet, 20, one step above the starting 10.
            Assert.Equal("20", Hud("LeftContainer/LockInfo/LabelBet").GetComponent<UILabel>().text);

            // batteryUp.xml: from 10 to 20 costs 1 gem and pays 500 gold.
            ServerHarness.Click(goLockInfo);
            Assert.True(ServerHarness.Run(() => CData.playerInfo.unGunBetValue == 20, 5f));
            Assert.Equal(20u, player.unGunBetValue);
            Assert.Equal(0u, player.unRedGem);
            // The 500 gold reward lands on the starting 1000.
            Assert.Equal(1500u, player.unMoney);
            Assert.Equal(0u, CData.fight.GetSelfFightRole().unSecondMoney);

            // Short of the next 2 gems the hint folds away; the side button shows it again, and
            // then it opens the unlock list.
            Assert.True(ServerHarness.Run(() => !goLockInfo.activeInHierarchy, 5f));
            ServerHarness.Click(Hud("LeftContainer/btnLock"));
            Assert.True(ServerHarness.Run(() => goLockInfo.activeInHierarchy, 5f));
            // With the hint back and the gems still short, a click opens the unlock list and the
            // bet stays at 20.
            ServerHarness.Click(goLockInfo);
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_GUN_UNLOCK_PANEL_ID), 5f));
            Assert.Equal(20u, player.unGunBetValue);
        }

        [Fact]
        public void J60_DropInfoShowsTheFragmentsOfEachRoomsPhoneCardAndGoesToAnotherRoom()
        {
            Player player = NewPlayer("dropper");
            // 801 is the fragment item the drop panel counts, as the 3/20 below shows.
            player.dictItem[801] = 3;
            ToFight("dropper");
            Assert.True(ServerHarness.Run(() => Hud("LeftContainer/PhoneCard/Label1").GetComponent<UILabel>().text == "10 fragments make the smallest phone card", 5f));

            ServerHarness.Click(Hud("LeftContainer/PhoneCard"));
            int nID = CUIIDDefine.UI_DROPINFO_PANEL;
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(nID), 5f));
            // phonecard.xml: this room's card needs 20 fragments; the player is in it already.
            Assert.Equal("3/20", Panel(nID, "MainPanel/Chip/ChipNum").GetComponent<UILabel>().text);
            Assert.Equal("20K card fragments", Panel(nID, "MainPanel/Chip/ChipName").GetComponent<UILabel>().text);
            // In the room the player is already in, the go button's collider is off.
            Assert.False(Panel(nID, "MainPanel/btnGoInto").GetComponent<BoxCollider>().enabled);
            // Its switched-off "go" takes no click.
            Assert.False(UICamera.Click(Panel(nID, "MainPanel/btnGoInto")));

            // The beginners' room before it: 10 fragments, open to this player.
            ServerHarness.Click(Panel(nID, "MainPanel/btnLeft"));
            Assert.Equal("3/10", Panel(nID, "MainPanel/Chip/ChipNum").GetComponent<UILabel>().text);
            Assert.True(Panel(nID, "MainPanel/btnGoInto").GetComponent<BoxCollider>().enabled);
            ServerHarness.Click(Panel(nID, "MainPanel/btnGoInto"));

            // Waits up to 30 seconds, as for the first entry, until the room type is the
            // beginners' one and the HUD and own role are back.
            Assert.True(ServerHarness.Run(() => CData.fight.GetRoomType() == CommonDefine.ROOM_TYPE.ROOM_XINSHOU
                && CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD) && CData.fight.GetSelfFightRole() != null, 30f));
            Assert.Equal((uint)CommonDefine.ROOM_TYPE.ROOM_XINSHOU, player.unLastEnterRoomType);
            // Exactly one table remains on the server after the move.
            Assert.Single(Room.Tables(m_srv.Server));
        }
        [Fact]
        public void J35_J60_AKilledFishDropsFishTicketsAndTheRoomsPhoneCardFishItsFragments()
        {
            // Seed 5 fixes the rooms' random, so the kills land the same way on each run.
            Room.Random = new System.Random(5);
            Player player = NewPlayer("catcher");
            // Gives gold enough for the many shots the two kills may take.
            player.unMoney = 100000;
            ToFight("catcher");
            // Recorded before the first shot so no death event is missed.
            List<object[]> lstDead = Record("fightDataSyncShotNetDead");

            // A fish of 10 gold or more: a fish ticket (config.csv 1001) for each 10 of its value.
            int nType = KillOnScreen(lstDead, f => f.type != 6 && CConfig.FishVisual.GetData(f.type).nGoldNum >= 10, 1);
            // This is integer division: a 25-gold fish would give 2 tickets and a 30-gold one 3.
            int nTickets = CConfig.FishVisual.GetData(nType).nGoldNum / 10;
            Assert.True(ServerHarness.Run(() => CData.item.GetBagItemNum(101) == nTickets, 2f));
            Assert.Equal((uint)nTickets, player.dictItem[101]);

            // phonecard.xml: this room's phone-card fish, the golden shark, drops its fragments.
            KillOnScreen(lstDead, f => f.type == 6, 2000);
            Assert.True(ServerHarness.Run(() => CData.item.GetBagItemNum(801) == 10, 2f));
            Assert.Equal(10u, player.dictItem[801]);
            // The HUD matches the drop against phonecard.xml's first card: 10 fragments.
            Assert.Equal("10/10", Hud("LeftContainer/PhoneCard/ProgressValue").GetComponent<UILabel>().text);
            // Later tests get an unseeded random back.
            Room.Random = new System.Random();
        }

        [Fact]
        public void J55_TheFreezeButtonBuysAFreezeForGemsUsesItAndTheFishStop()
        {
            Player player = NewPlayer("freezer", 20);
            ToFight("freezer");
            // Fish must be on screen for the freeze to be seen taking hold.
            Assert.True(ServerHarness.Run(() => GameObject.Find("fishContainer").GetComponentsInChildren<CFightFish>().Length > 0, 10f));

            // None in the bag: item.xml's price, 20 gems, buys one, which is used at once.
            ServerHarness.Click(Hud("BottomContainer/JnBingDong"));
            Assert.True(ServerHarness.Run(() => Array.Exists(GameObject.Find("fishContainer").GetComponentsInChildren<CFightFish>(), f => f.isFrozen), 5f));
            Assert.Equal(0u, player.unRedGem);
            // The bought freeze is spent at once, so neither side's bag holds one.
            Assert.False(player.dictItem.ContainsKey(309));
            Assert.Equal(0, CData.item.GetBagItemNum(309));
            Assert.Equal(0u, CData.fight.GetSelfFightRole().unSecondMoney);
            // The button's cooldown node turns on after use.
            Assert.True(Hud("BottomContainer/JnBingDong/cd").activeSelf);

            // No gems left: the button asks for a top-up and buys nothing.
            ServerHarness.Click(Hud("BottomContainer/JnBingDong"));
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM), 5f));
            Assert.Equal(CConfig.CString.GetStr("diamondInsufficient"), Panel(ID_CONFIRM, "MainPanel/Texts/Content").GetComponent<UILabel>().text);
        }

        [Fact]
        public void J56_ACannonSkillForItsVipLevelTakesItsGemsAndPutsTheCannonInItsStatusForItsTime()
        {
            Player player = NewPlayer("skilled", 20);
            player.unTotalInfullNum = 50;                          // vip.xml: VIP 2, the first rage skill
            ToFight("skilled");

            // The click spends all 20 gems, as the asserts below show.
            ServerHarness.Click(Hud("LeftContainer/JiNeng/btnZiDan2"));
            Assert.True(ServerHarness.Run(() => CData.fight.IsInGunStatueLockKuangBaoShot1(), 5f));
            Assert.Equal(0u, player.unRedGem);
            Assert.Equal(0u, CData.fight.GetSelfFightRole().unSecondMoney);
            Assert.True(Hud("LeftContainer/JiNeng/btnZiDan2/cd").activeSelf);

            // skill.xml: the rage lasts 20 seconds.
            Assert.True(ServerHarness.Run(() => !CData.fight.IsInGunStatueLockKuangBaoShot1(), 25f));
        }

        /// <summary>
        /// The server's random picks the last of each choice and shuffles nothing: the last card
        /// dealt (level 2's third prize, the nuclear bomb) is won.
        /// </summary>
        sealed class LastOfEach : System.Random
        {
            /// <summary>
            /// Next() is 0, and Next(nMax) is always nMax - 1, so for six cards Next(6) gives 5,
            /// the last index.
            /// </summary>
            public override int Next() { return 0; }
            public override int Next(int nMax) { return nMax - 1; }
        }

        [Fact]
        public void J57_TheGoldenFishPartyDealsSixCardsOfTheLevelTheFlippedCardIsWonAndThePoolStartsAgain()
        {
            // Set before login, so the room's choices during the draw are fixed.
            Room.Random = new LastOfEach();
            Player player = NewPlayer("party");
            player.unPhoneAwardPool = 30;                          // freedraw.xml: level 2 needs 30
            player.unPhoneAwardCatched = 1;                        // the first draw needs 1 golden fish
            ToFight("party");
            // Client and server must agree on pool 30 and level 2 before the party button is used.
            Assert.True(ServerHarness.Run(() => CData.fight.GetSelfFightMy().unPhoneAwardPool == 30 && CData.fight.GetCurAwardType() == 2, 5f));

            ServerHarness.Click(Hud("LeftContainer/LockInfo2"));
            int nID = CUIIDDefine.UI_FREELUCKDRAW_PANEL_ID;
            Assert.True(ServerHarness.Run(() => CUIManager.singleton.IsUIPanelVisiableByID(nID), 5f));
            ServerHarness.Click(Panel(nID, "ShowLuckReward/Down/BtnLottey"));
            Assert.True(ServerHarness.Run(() => Panel(nID, "BeginDrawPanel").activeSelf, 5f));
            List<CItemUnitData> lstCard = CData.fight.GetFreeDrawShowItem();
            Assert.Equal(6, lstCard.Count);
            // Each of the six cards carries one of three item ids; 368 is the one won below.
            Assert.All(lstCard, c => Assert.Contains(c.nItemID, new[] { 0, 1, 368 }));

            // Start: the cards turn over and are shuffled; then one is picked.
            ServerHarness.Click(Panel(nID, "BeginDrawPanel/BtnStart"));
            FreeLuckDrawPanelSubBeginDrawItem[] arrCard = Panel(nID, "BeginDrawPanel").GetComponentsInChildren<FreeLuckDrawPanelSubBeginDrawItem>();
            GameObject goBack = arrCard[0].transform.Find("GameObject/Back").gameObject;
            // The card backs must show and shuffling must be over, with all six cards still dealt,
            // before a pick is made.
            Assert.True(ServerHarness.Run(() => goBack.activeSelf && !CData.fight.bFreeDrawShuffleing && CData.fight.GetFreeDrawShowItem().Count == 6, 10f));
            // Runs one more second of frames with a condition that never holds, so the turn-over
            // finishes before the click.
            ServerHarness.Run(() => false, 1f);
            // Recorded just before the pick, so the only event caught is this draw's.
            List<object[]> lstWon = Record("freeDrawSuccess");
            ServerHarness.Click(goBack);
            Assert.True(ServerHarness.Run(() => lstWon.Count > 0, 5f));

            // The event's first argument is the draw result.
            stFreeLotteryDraw won = (stFreeLotteryDraw)lstWon[0][0];
            // The pool empties and the catch needed resets to needfish_num on both server and
            // client.
            Assert.Equal(0u, player.unPhoneAwardPool);
            Assert.Equal(10, player.nPhoneAwardNeedCatch);                 // needfish_num
            Assert.Equal(0u, CData.fight.GetSelfFightMy().unPhoneAwardPool);
            Assert.Equal(10, CData.fight.GetSelfFightMy().ucPhoneAwardStepNeedCatch);
            Assert.Equal(368u, won.unItemCfgID);
            Assert.Equal(1u, player.dictItem[368]);
            Assert.Equal(1, CData.item.GetBagItemNum(368));
            Room.Random = new System.Random();
        }

        [Fact]
        public void J58_AGoldenFishKilledAtTheTableTurnsTheWheelOverItsSeatWithItsPay()
        {
            // Seed 3 fixes which eel shots kill and when the wheel gives a warhead.
            Room.Random = new System.Random(3);
            NewPlayer("watcher");
            ToFight("watcher");
            TablePeer guest = NewPeer("guest");
            // The guest is fetched from the server's accounts, since NewPeer does not return the
            // Player.
            m_srv.Server.accounts.Find("guest").unMoney = 100000;

            byte[] body = PeerKill(guest, 27, 1);                  // electric eel: 30 gold, quality 2
            // The award rate's share (config.csv 2013: 10 %) is kept back, and goes to the pool.
            Assert.Equal(270u, BitConverter.ToUInt32(body, 11));
            Assert.Equal(1, body[2]);
            Assert.Equal(30u, BitConverter.ToUInt32(body, 15));
            GameObject goWheel = Hud("Container/ZhuanPan/Tip2/Here");
            // The local HUD shows the wheel with the guest's pay.
            Assert.True(ServerHarness.Run(() => goWheel.activeSelf, 5f));
            Assert.Equal("270", Hud("Container/ZhuanPan/Tip2/Here/Label").GetComponent<UILabel>().text);
            Assert.Equal(30u, m_srv.Server.accounts.Find("guest").unPhoneAwardPool);

            // Now and then the wheel gives a warhead too: the dead fish's extra brings it to the bag.
            List<object[]> lstBullet = Record("strFightDataSyncZhuanPanBullet");
            ushort usWarhead = 0;
            // Each pass starts 2000 shot ids further on, matching PeerKill's span. The loop stops
            // at the first kill whose extras count is above zero, or once ids pass 30000.
            for (ushort i = 3000; usWarhead == 0 && i < 30000; i += 2000)
            {
                body = PeerKill(guest, 27, i);
                // After the 35-byte head, the fish's block (extras count at 38), its extra's second prop.
                usWarhead = body[38] > 0 ? BitConverter.ToUInt16(body, 45) : (ushort)0;
            }
            Assert.InRange(usWarhead, 606, 608);
            // The warhead reaches the guest's server bag, and the local client's wheel event names
            // it.
            Assert.True(m_srv.Server.accounts.Find("guest").dictItem.ContainsKey(usWarhead));
            Assert.True(m_srv.Wait(() => lstBullet.Exists(o => (int)o[1] == usWarhead), 5));
            // The wheel's item texture is fully shown for the warhead.
            Assert.Equal(1f, Hud("Container/ZhuanPan/Tip2/Here/TextureItem").GetComponent<UITexture>().alpha);
            Room.Random = new System.Random();
        }

        [Fact]
        public void J62_ANotableFreeDrawPrizeAndAMessageBoardPostRunOnEveryonesTickers()
        {
            Room.Random = new System.Random(5);
            NewPlayer("reader");
            ToFight("reader");
            TablePeer guest = NewPeer("guest");
            Player player = m_srv.Server.accounts.Find("guest");

            // Level 1's prizes: 2000 gold (notice 1), a freeze, a lock; drawn until the gold.
            uint unItem = 1;
            // Each pass resets the guest's pool and catch to level 1's needs, asks for the cards
            // (the 1048 answer) and flips card 0. It makes up to 50 passes, until the drawn item
            // id at offset 7 of the 1051 answer is 0.
            for (int i = 0; i < 50 && unItem != 0; i++)
            {
                player.unPhoneAwardPool = 10;
                player.unPhoneAwardCatched = 10;
                CMsgGetFreeLotteryInfo info = new CMsgGetFreeLotteryInfo();
                info.Create(1);
                PeerSend(guest, info);
                PeerNext(guest, 1048);
                CMsgFreeLotteryDraw draw = new CMsgFreeLotteryDraw();
                draw.Create(0);
                PeerSend(guest, draw);
                unItem = BitConverter.ToUInt32(PeerNext(guest, 1051), 7);
            }
            Assert.Equal(0u, unItem);
            UILabel labelText = Hud("Broadcast/Msg/Panel/Sprite/Text").GetComponent<UILabel>();
            // Allows up to 10 seconds for the local ticker to carry the guest's win.
            Assert.True(ServerHarness.Run(() => labelText.text == "guest won 2000 Gold at the golden fish party", 10f));
            Assert.True(Hud("Broadcast/Msg").activeSelf);
            // The random is reset here, since the rest of the test draws nothing.
            Room.Random = new System.Random();

            // A message-board post of the other player runs on the trumpet's ticker, beside the prize's.
            player.unRedGem = 10;
            CMsgPlayerMessageReq post = new CMsgPlayerMessageReq();
            post.Create(0, "fish ahoy");
            PeerSend(guest, post);
            // Waiting for the post's answer means the server has handled it before the ticker is
            // checked.
            PeerNext(guest, (ushort)MSGFILTER.LOBBY_PLAYER_MESSAGE_REQ);
            UILabel labelTrumpet = Hud("Trumpet/Msg/Panel/Sprite/Text").GetComponent<UILabel>();
            // The name comes in yellow color markup, closed by [-], before the text.
            Assert.True(ServerHarness.Run(() => labelTrumpet.text == "[ffff00]guest[-] : fish ahoy", 2f));
            Assert.True(Hud("Trumpet/Msg").activeSelf);
            // The prize's ticker is still on, so the two run side by side.
            Assert.True(Hud("Broadcast/Msg").activeSelf);
        }

        [Fact]
        public void ABombFishOrEelBlowsUpOnlyForTheSeatThatKilledItAndOnlyOnce()
        {
            // This test uses only raw peers, so the server keeps its own clock rather than
            // Time.time.
            Room.Clock = m_clockBefore;
            Room.Random = new System.Random(11);
            NewPlayer("bomber").unMoney = 100000;
            NewPlayer("other");
            // using closes both connections at the end; they are not in m_lstPeer.
            using (TablePeer bomber = new TablePeer(m_srv.Port))
            using (TablePeer other = new TablePeer(m_srv.Port))
            {
                bomber.Login("bomber");
                bomber.EnterRoom((uint)ROOM);
                other.Login("other");
                other.EnterRoom((uint)ROOM);

                // No bomb fish killed yet: nothing blows up.
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, PeerBomb(bomber, 1039, 321, 5000, 1));
                PeerKill(bomber, 29, 1);                               // the bomb fish
                // The other seat, which killed no bomb fish, is refused.
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, PeerBomb(other, 1039, 321, 5001, 1));
                Assert.Equal(1039, PeerBomb(bomber, 1039, 321, 5002, 1));
                // A second strike from the same kill is refused.
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, PeerBomb(bomber, 1039, 321, 5003, 1));

                // The eel's strike likewise; and a warhead only from the bag.
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, PeerBomb(bomber, 1041, 323, 5004, 1));
                PeerKill(bomber, 27, 3000);
                Assert.Equal(1041, PeerBomb(bomber, 1041, 323, 5005, 1));
                // Prop 606 goes with the bomb request, but the bomber holds no such warhead in the
                // bag, so it is dropped.
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, PeerBomb(bomber, 1039, 606, 5006, 27));
            }
            Room.Random = new System.Random();
        }

        [Fact]
        public void AStrikeInAFreeBulletMatchCountsAsMatchPointsNotGold()
        {
            Room.Clock = m_clockBefore;
            // Seed 11, as in the bomb test, fixes when the bomb fish dies.
            Room.Random = new System.Random(11);
            Player player = NewPlayer("striker");
            player.unMoney = 100000;
            using (TablePeer peer = new TablePeer(m_srv.Port))
            {
                peer.Login("striker");
                peer.EnterRoom((uint)CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH);
                CMsgAllPeopleMatchSignUp signUp = new CMsgAllPeopleMatchSignUp();
                signUp.Create(peer.ucSeat);
                PeerSend(peer, signUp);
                // Byte 1 of the sign-up answer must be 0 before the match shots are taken.
                Assert.Equal(0, PeerNext(peer, (ushort)MSGFILTER.PLAYCARD_ALL_PEOPLE_MATCH_SIGN_UP_REQ)[1]);

                byte[] kill = PeerKill(peer, 29, 1);                    // the bomb fish
                // A type-5 fish with its own main id; the strike's answer reports its 50 gold.
                stShotNetSubDeadFishInfo fish = new stShotNetSubDeadFishInfo { usFishType = 5, unFishMainID = 300000 };
                CMsgBombFish bomb = new CMsgBombFish();
                bomb.Create(peer.ucSeat, 321, 0, 5000, 0, 0, new List<stShotNetSubDeadFishInfo> { fish });
                PeerSend(peer, bomb);
                byte[] strike = PeerNext(peer, 1039);

                // The fish blown up (50 gold) add to the match points, as a shot's kill; no gold.
                Assert.Equal(1, strike[0]);
                Assert.Equal(1, strike[3]);
                // The strike's answer is read at the kill's offsets. The ushort at 25 grows by 50
                // and the one at 23 is unchanged. The uint at 11, read as the gold pay in J58, is
                // 0, and the 8-byte value at 27 is still 100000.
                Assert.Equal(BitConverter.ToUInt16(kill, 25) + 50, BitConverter.ToUInt16(strike, 25));
                Assert.Equal(BitConverter.ToUInt16(kill, 23), BitConverter.ToUInt16(strike, 23));
                Assert.Equal(0u, BitConverter.ToUInt32(strike, 11));
                Assert.Equal(100000ul, BitConverter.ToUInt64(strike, 27));
                Assert.Equal(100000u, player.unMoney);
            }
            Room.Random = new System.Random();
        }

        [Fact]
        public void ChatInsideItsCooldownAndADrawWithoutTheCatchOrPoolAreRefused()
        {
            // As in the other raw-peer tests, the server's own clock times the cooldown.
            Room.Clock = m_clockBefore;
            Player player = NewPlayer("rules");
            using (TablePeer peer = new TablePeer(m_srv.Port))
            {
                peer.Login("rules");
                peer.EnterRoom((uint)ROOM);

                CMsgPlayerChat chat = new CMsgPlayerChat();
                chat.Create(peer.ucSeat, "first");
                PeerSend(peer, chat);
                // The first chat is answered, which starts the cooldown.
                PeerNext(peer, (ushort)MSGFILTER.PLAYCARD_CHAT_REQ);
                chat = new CMsgPlayerChat();
                chat.Create(peer.ucSeat, "too soon");
                PeerSend(peer, chat);
                // The second chat, sent straight after, is dropped, so the bet change answers
                // first.
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, AnsweredFirst(peer, (ushort)MSGFILTER.PLAYCARD_CHAT_REQ));

                // A pool of level 1's need but no golden fish caught yet: no cards.
                player.unPhoneAwardPool = 10;
                // The same request object is sent again after each change to the server record.
                CMsgGetFreeLotteryInfo info = new CMsgGetFreeLotteryInfo();
                info.Create(1);
                PeerSend(peer, info);
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, AnsweredFirst(peer, 1048));
                // One golden fish is caught but the pool is one short of 10, so the request is
                // still refused.
                player.unPhoneAwardCatched = 1;
                player.unPhoneAwardPool = 9;
                PeerSend(peer, info);
                Assert.Equal((ushort)MSGFILTER.PLAYCARD_CHANGEBET, AnsweredFirst(peer, 1048));
                player.unPhoneAwardPool = 10;
                PeerSend(peer, info);
                // With pool and catch both met, the 1048 answer comes. Its length divided by 6
                // must be 6, so a 36-byte body passes.
                Assert.Equal(6, PeerNext(peer, 1048).Length / 6);
            }
        }
    }
}
