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
        const CommonDefine.ROOM_TYPE ROOM = CommonDefine.ROOM_TYPE.ROOM_CHUJI;
        const int ID_MAIN_HUD = 1000;
        const int ID_FIGHT_HUD = 1003;
        const int ID_CONFIRM = 1017;
        const string OWN_SEAT = "RoleContainer/Role1/Container/";

        private readonly server::GameServer.GameServer m_server;
        private readonly Func<double> m_clockBefore = Room.Clock;
        private readonly List<TablePeer> m_lstPeer = new List<TablePeer>();
        private GameHarness m_game;

        public FightExtrasTests()
        {
            m_server = new server::GameServer.GameServer(0);
            m_server.Log = s => { };
            m_server.Start();
            Room.Clock = () => Time.time;
        }

        public void Dispose()
        {
            foreach (TablePeer peer in m_lstPeer)
            {
                peer.Dispose();
            }
            if (m_game != null)
            {
                m_game.Dispose();
            }
            m_server.Stop();
            Room.Clock = m_clockBefore;
        }

        Player NewPlayer(string strAccount, uint unGems = 0, uint unGunBet = 10)
        {
            Player player = m_server.accounts.GetOrCreate(strAccount);
            player.bRoleCreated = true;
            player.strName = strAccount;
            player.unMoney = 1000;
            player.unRedGem = unGems;
            player.unGunBetValue = unGunBet;
            return player;
        }

        bool Run(Func<bool> condition, float fSeconds = 10f)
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

        void ToFight(string strAccount)
        {
            m_game = new GameHarness();
            m_game.ToLoginScene();
            CSDKInterface.singleton.AddServer(new ServerList { nID = 1, strName = "local", strIP = "127.0.0.1", nPort = m_server.Port });
            CSDKInterface.singleton.SetServerID(1);
            CSDKInterface.singleton.LoginResultByNormalLogin(strAccount);
            CData.playerInfo.LoginLobbyServer();
            Assert.True(Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_MAIN_HUD), 20f));
            CData.playerInfo.QueryLoginRoomServer(ROOM);
            Assert.True(Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD) && CData.fight.GetSelfFightRole() != null
                && CData.fight.GetSelfFightRole().unBetValue != 0, 30f));
        }

        static GameObject Hud(string strPath)
        {
            return CUIManager.singleton.GetUIPanelByID(ID_FIGHT_HUD).transform.Find(strPath).gameObject;
        }

        static GameObject Panel(int nID, string strPath)
        {
            return CUIManager.singleton.GetUIPanelByID(nID).transform.Find(strPath).gameObject;
        }

        TablePeer NewPeer(string strAccount)
        {
            NewPlayer(strAccount);
            TablePeer peer = new TablePeer(m_server.Port);
            m_lstPeer.Add(peer);
            peer.Login(strAccount);
            peer.EnterRoom((uint)ROOM);
            return peer;
        }

        // The peer sends the game's own request classes.
        static void PeerSend(TablePeer peer, NetMsgBase msg)
        {
            typeof(TablePeer).GetMethod("Send", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(peer, new object[] { msg });
        }

        static List<object[]> Record(string strEvent)
        {
            List<object[]> lst = new List<object[]>();
            EventDispatcher.GameWorld.Regist(strEvent, objs => { lock (lst) { lst.Add(objs); } return null; });
            return lst;
        }

        [Fact]
        public void J61_ChatFromTheSeatMenuShowsOverTheSeatAndAnotherSeatsEmoticonOverTheirs()
        {
            NewPlayer("talker");
            ToFight("talker");

            Assert.True(UICamera.Click(Hud(OWN_SEAT + "btnOpera")));
            Assert.True(UICamera.Click(Hud(OWN_SEAT + "opera/btnChat")));
            Assert.True(Run(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_CHAT_PANEL_ID), 5f));
            Panel(CUIIDDefine.UI_CHAT_PANEL_ID, "MainPanel/BottomContainer/Input").GetComponent<UIInput>().value = "hello table";
            Assert.True(UICamera.Click(Panel(CUIIDDefine.UI_CHAT_PANEL_ID, "MainPanel/BottomContainer/BtnSend")));

            GameObject goBubble = Hud(OWN_SEAT + "Chat");
            Assert.True(Run(() => goBubble.activeSelf, 5f));
            Assert.Equal("hello table", Hud(OWN_SEAT + "Chat/Content/Label").GetComponent<UILabel>().text);
            Assert.True(CData.playerInfo.CDTimechatContent.IsActive());

            TablePeer guest = NewPeer("guest");
            CMsgPlayerChatFace face = new CMsgPlayerChatFace();
            face.Create(guest.ucSeat, 3);
            PeerSend(guest, face);
            string strSeat = "RoleContainer/Role2/Container/";
            Assert.True(Run(() => Hud(strSeat + "Chat").activeSelf && Hud(strSeat + "Chat/Emoticon").activeSelf, 5f));
            Assert.False(Hud(strSeat + "Chat/Content").activeSelf);

            // Both lines are kept for the chat panel's history.
            List<CChatUnitData> lstChat = CData.playerInfo.GetLstChatInfo();
            Assert.Equal(2, lstChat.Count);
            Assert.Equal(3, lstChat[1].nEmoticonID);
        }

        [Fact]
        public void J53_ChangeGunPutsAnOwnedCannonOnTheSeat()
        {
            Player player = NewPlayer("skinner");
            player.lstEquip.Add(new Equip { unUUID = 50, unPropID = 1001 });
            ToFight("skinner");

            Assert.True(UICamera.Click(Hud(OWN_SEAT + "btnOpera")));
            Assert.True(UICamera.Click(Hud(OWN_SEAT + "opera/btnChange")));
            Assert.True(Run(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_CHANGE_GUN_PANEL_ID), 5f));
            GameObject goPanel = CUIManager.singleton.GetUIPanelByID(CUIIDDefine.UI_CHANGE_GUN_PANEL_ID);
            ChangeGunPanelSubGunCell cell = Array.Find(goPanel.GetComponentsInChildren<ChangeGunPanelSubGunCell>(), c => c.nGunID == 1001);
            Assert.NotNull(cell);
            Assert.True(UICamera.Click(cell.transform.Find("Button").gameObject));

            Assert.True(Run(() => CData.fight.GetSelfFightRole().usPropID == 1001, 5f));
            Assert.Equal(1001u, CData.playerInfo.unEquipGunSeatId);
            Assert.Equal(1001u, player.unEquipGunSeatId);
            Assert.Equal("xcvx2", cell.transform.Find("Button").GetComponent<UISprite>().spriteName);
            Assert.True(Run(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM), 5f));
            Assert.Equal(CConfig.CString.FormatStr("strBagEquipGunSuccess"), Panel(ID_CONFIRM, "MainPanel/Texts/Content").GetComponent<UILabel>().text);
        }

        [Fact]
        public void J52_TheLockInfoUnlocksTheNextBetForGemsThenOpensTheUnlockListWhenShort()
        {
            Player player = NewPlayer("unlocker", 1);
            ToFight("unlocker");
            GameObject goLockInfo = Hud("LeftContainer/LockInfo");
            Assert.True(Run(() => goLockInfo.activeInHierarchy, 5f));
            Assert.Equal("20", Hud("LeftContainer/LockInfo/LabelBet").GetComponent<UILabel>().text);

            // batteryUp.xml: from 10 to 20 costs 1 gem and pays 500 gold.
            Assert.True(UICamera.Click(goLockInfo));
            Assert.True(Run(() => CData.playerInfo.unGunBetValue == 20, 5f));
            Assert.Equal(20u, player.unGunBetValue);
            Assert.Equal(0u, player.unRedGem);
            Assert.Equal(1500u, player.unMoney);
            Assert.Equal(0u, CData.fight.GetSelfFightRole().unSecondMoney);

            Assert.True(Run(() => goLockInfo.activeInHierarchy, 5f));
            Assert.True(UICamera.Click(goLockInfo));
            Assert.True(Run(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_GUN_UNLOCK_PANEL_ID), 5f));
            Assert.Equal(20u, player.unGunBetValue);
        }
        [Fact]
        public void J60_DropInfoShowsTheFragmentsOfEachRoomsPhoneCardAndGoesToAnotherRoom()
        {
            Player player = NewPlayer("dropper");
            player.dictItem[801] = 3;
            ToFight("dropper");

            Assert.True(UICamera.Click(Hud("LeftContainer/PhoneCard")));
            int nID = CUIIDDefine.UI_DROPINFO_PANEL;
            Assert.True(Run(() => CUIManager.singleton.IsUIPanelVisiableByID(nID), 5f));
            // phonecard.xml: this room's card needs 20 fragments; the player is in it already.
            Assert.Equal("3/20", Panel(nID, "MainPanel/Chip/ChipNum").GetComponent<UILabel>().text);
            Assert.False(Panel(nID, "MainPanel/btnGoInto").GetComponent<BoxCollider>().enabled);

            // The beginners' room before it: 10 fragments, open to this player.
            Assert.True(UICamera.Click(Panel(nID, "MainPanel/btnLeft")));
            Assert.Equal("3/10", Panel(nID, "MainPanel/Chip/ChipNum").GetComponent<UILabel>().text);
            Assert.True(Panel(nID, "MainPanel/btnGoInto").GetComponent<BoxCollider>().enabled);
            Assert.True(UICamera.Click(Panel(nID, "MainPanel/btnGoInto")));

            Assert.True(Run(() => CData.fight.GetRoomType() == CommonDefine.ROOM_TYPE.ROOM_XINSHOU
                && CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD) && CData.fight.GetSelfFightRole() != null, 30f));
            Assert.Equal((uint)CommonDefine.ROOM_TYPE.ROOM_XINSHOU, player.unLastEnterRoomType);
            Assert.Single(Room.Tables(m_server));
        }
    }
}
