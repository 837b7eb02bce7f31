extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using Network;
using System.Threading;
using UnityEngine;
using Xunit;
using Player = server::GameServer.Player;
using Room = server::GameServer.Room;

namespace Game.Tests
{
	/// <summary>
	/// J42 arena centre, J43 fast match, J44 grand prix, J45 all-people match and J59 the fish
	/// guide, from the host's start against the server stand-in; and the server's match rules. The
	/// tables and matches run on the game's clock.
	/// </summary>
	[Collection("Engine")]
	public class MatchTests : IDisposable
	{
		const int ID_MAIN_HUD = 1000;
		const int ID_FIGHT_HUD = 1003;
		const int ID_ATHLETICS = 1013;
		const int ID_FISH = 1041;
		const int ID_QUICK_GAME = 1014;
		const int ID_GRAND_PRIX_RESULT = 2003;
		const int ID_ALL_PEOPLE_RESULT = 2005;
		const int ID_GRAND_PRIX = 2006;
		const int ID_ALL_PEOPLE = 2007;
		const string HUD = "UI Root/MainHUDMainPanel(Clone)/";
		const string GRAND_PRIX = "UI Root/GrandPrixPanel(Clone)/Container/";
		const string GRAND_PRIX_RESULT = "UI Root/FightResultDaJiangMatchPanel(Clone)/GrandPrix/";
		const string FISH = "UI Root/FishPanel(Clone)/MainPanel/";
		const string ALL_PEOPLE = "UI Root/AllPeoplePanel(Clone)/Container/";
		const string ALL_PEOPLE_RESULT = "UI Root/FightResultAllPeopleMatchPanel(Clone)/GrandPrix/";
		const string ATHLETICS = "UI Root/AthleticsCenterPanel(Clone)/UI_Windon/";

		private readonly server::GameServer.GameServer m_server;
		private readonly Func<double> m_clockBefore = Room.Clock;
		private GameHarness m_game;

		public MatchTests()
		{
			m_server = new server::GameServer.GameServer(0);
			m_server.Log = s => { };
			m_server.Start();
			Room.Clock = () => Time.time;
			Room.Random = new System.Random(3);
			Assert.True(Host.ServerAddress.Set("127.0.0.1:" + m_server.Port));
		}

		public void Dispose()
		{
			if (null != m_game)
			{
				m_game.Dispose();
			}
			m_server.Stop();
			Room.Clock = m_clockBefore;
			Room.Random = new System.Random();
			Host.ServerAddress.Set("127.0.0.1:7600");
		}

		Player Role(string strAccount, uint unMoney = 100000, uint unGunBet = 100)
		{
			Player player = m_server.accounts.GetOrCreate(strAccount);
			player.bRoleCreated = true;
			player.strName = "Cap" + strAccount;
			player.unMoney = unMoney;
			player.unGunBetValue = unGunBet;
			return player;
		}

		void ToHall(string strAccount)
		{
			m_game = new GameHarness();
			PlayerPrefs.SetInt("UserAgreementAccepted", 1);
			m_game.ToLoginScene();
			CSDKInterface.singleton.AddServer(new ServerList { nID = 1, strName = "local", strIP = "127.0.0.1", nPort = m_server.Port });
			CSDKInterface.singleton.SetServerID(1);
			CSDKInterface.singleton.LoginResultByNormalLogin(strAccount);
			CData.playerInfo.LoginLobbyServer();
			Assert.True(Wait(() => Singleton<CSceneManager>.singleton.IsInMainScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_MAIN_HUD)));
		}

		bool InFight(CommonDefine.ROOM_TYPE eRoomType)
		{
			return Singleton<CSceneManager>.singleton.IsInFightScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD)
				&& null != CData.fight.GetSelfFightRole() && CData.fight.GetRoomType() == eRoomType;
		}

		/// <summary>
		/// Frames of the host's length a little apart, so the server's threads keep up.
		/// </summary>
		bool Wait(Func<bool> condition, float fSeconds = 20f)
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

		static bool Visible(int nPanelID)
		{
			return CUIManager.singleton.IsUIPanelVisiableByID(nPanelID);
		}

		static GameObject Hud(string strPath)
		{
			return CUIManager.singleton.GetUIPanelByID(ID_FIGHT_HUD).transform.Find(strPath).gameObject;
		}

		/// <summary>
		/// Match bullets as the cannon fires them, each netting one fish of the type (the server
		/// decides whether it dies), a few a frame.
		/// </summary>
		void FireMatchBullets(int nCount, ushort usFishType)
		{
			for (int i = 0; i < nCount; ++i)
			{
				ushort usShotID = (ushort)(40000 + i);
				ushort usBet = (ushort)CData.fight.GetBetValue();
				CData.fight.QueryShot(0, usShotID, usBet, 0, 1);
				stShotNetSubDeadFishInfo fish = new stShotNetSubDeadFishInfo { usFishType = usFishType, unFishMainID = (uint)(50000 + i) };
				CData.fight.QueryHitFish(usShotID, usBet, new List<stShotNetSubDeadFishInfo> { fish });
				if (i % 20 == 19)
				{
					Wait(() => false, Host.Program.FRAME_TIME);
				}
			}
		}

		static void Click(string strPath)
		{
			Click(GameObject.Find(strPath));
		}

		static void Click(GameObject go)
		{
			Assert.True(UICamera.Click(go), null != go ? go.name : "null");
		}

		static string Label(string strPath)
		{
			return GameObject.Find(strPath).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// The hall's arena card (open from gun bet 100, config.csv 1002), slid to the centre, then
		/// tapped.
		/// </summary>
		void OpenArena()
		{
			Click(HUD + "CenterContainer/BtnJingJi");
			m_game.Step(1f);
			Click(HUD + "CenterContainer/BtnJingJi");
			// The cards are filled when the panel is shown on screen.
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_ATHLETICS) && null != GameObject.Find(ATHLETICS + "Item4/time1")));
		}

		[Fact]
		public void J42_TheArenaShowsEachMatchsHoursAndItsCardsLeadToTheMatch()
		{
			Role("ari");
			ToHall("ari");
			OpenArena();

			Assert.Equal("0:00-24:00", Label(ATHLETICS + "Item3/time1"));
			Click(ATHLETICS + "Item3/btn_Start");
			Assert.True(Wait(() => InFight(CommonDefine.ROOM_TYPE.ROOM_MATCH)));
		}

		[Fact]
		public void J44_TheGrandPrixOpensOnItsRanksASignUpGivesItsBulletsAndTheLastOneShowsTheScoreAndRank()
		{
			Player player = Role("gus");
			ToHall("gus");
			CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_MATCH);
			Assert.True(Wait(() => InFight(CommonDefine.ROOM_TYPE.ROOM_MATCH)));

			// The cover asks for the ranks, which open the match panel; nobody has a score yet.
			Assert.True(Wait(() => Visible(ID_GRAND_PRIX) && Label(GRAND_PRIX + "LabelRank").Length > 0));
			Assert.True(Hud("Mask").activeSelf);
			Assert.Equal("[b]0[-]", Label(GRAND_PRIX + "LabelRank"));
			Click(GRAND_PRIX + "BtnSignUp");
			Assert.True(Wait(() => !Visible(ID_GRAND_PRIX)));
			Assert.Equal(500, CData.fight.nMatchShoot);
			Assert.False(Hud("Mask").activeSelf);

			FireMatchBullets(500, 1);
			Assert.True(Wait(() => Visible(ID_GRAND_PRIX_RESULT) && Label(GRAND_PRIX_RESULT + "LabelRank").Length > 0));
			uint unPoint = CData.fight.matchEndData.unMatchPoint;
			Assert.True(unPoint > 0);
			Assert.Equal(0, CData.fight.nMatchShoot);
			Assert.Equal(unPoint.ToString(), Label(GRAND_PRIX_RESULT + "LabelMylScore"));
			Assert.Equal("1", Label(GRAND_PRIX_RESULT + "LabelRank"));
			Assert.Equal(unPoint, player.matchGrandPrix.unWeekBest);
		}

		[Fact]
		public void J45_TheAllPeopleMatchGivesFreeBulletsAndRanksTheDaysBestScore()
		{
			Player player = Role("amy");
			ToHall("amy");
			CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH);
			Assert.True(Wait(() => InFight(CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH)));

			Assert.True(Wait(() => Visible(ID_ALL_PEOPLE) && Label(ALL_PEOPLE + "LabelRank").Length > 0));
			Assert.True(Hud("Mask").activeSelf);
			Click(ALL_PEOPLE + "BtnSignUp");
			Assert.True(Wait(() => !Visible(ID_ALL_PEOPLE)));
			Assert.Equal(300, CData.fight.nMatchShoot);

			FireMatchBullets(300, 2);
			Assert.True(Wait(() => Visible(ID_ALL_PEOPLE_RESULT) && Label(ALL_PEOPLE_RESULT + "LabelRank").Length > 0));
			uint unPoint = CData.fight.allPeopleMatchEndData.unMatchPoint;
			Assert.True(unPoint > 0);
			Assert.Equal(unPoint.ToString(), Label(ALL_PEOPLE_RESULT + "LabelMyScore"));
			Assert.Equal("1", Label(ALL_PEOPLE_RESULT + "LabelRank"));
			Assert.Equal(unPoint, player.matchAllPeople.unDayBest);
			Assert.Equal(100000u, player.unMoney);
		}

		[Fact]
		public void J59_TheFishGuideListsTheRoomsFishWithTheirValuesAndTheSpecialFishApart()
		{
			Role("fin");
			ToHall("fin");
			CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_CHUJI);
			Assert.True(Wait(() => InFight(CommonDefine.ROOM_TYPE.ROOM_CHUJI)));

			Click(Hud("RightContainer/btnOpera"));
			Click(Hud("RightContainer/operaContainer/btnFish"));
			Assert.True(Wait(() => Visible(ID_FISH) && Label(FISH + "BottomContainer/Content").Length > 0));
			// roomInfo.xml's room 1: fish 1-5 in the first row of five, the special 6, 27, 29 below.
			string[] arrNormal = new string[5];
			for (int i = 0; i < 5; ++i)
			{
				arrNormal[i] = Label(FISH + "CenterContainer/Scroll View/GameObject/0/" + i + "/Label");
			}
			Assert.Equal(new[] { "x2", "x5", "x10", "x20", "x50" }, arrNormal);
			Assert.False(GameObject.Find(FISH + "CenterContainer/Scroll View/GameObject/1").transform.Find("0").gameObject.activeSelf);
			Assert.Equal("x100", Label(FISH + "BottomContainer/Scroll View/GameObject/0/0/Label"));
			Assert.Equal("x40", Label(FISH + "BottomContainer/Scroll View/GameObject/2/0/Label"));
			Assert.Equal("Special fish pay out 10% at once", Label(FISH + "BottomContainer/Content"));
		}
	}
}
