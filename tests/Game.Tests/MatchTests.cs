/*
 * Drives the game client through the arena, fast match, grand prix, all-people match and fish
 * guide, and checks what both the screens and the test server's player records end up holding. The
 * constructor points the server rooms' clock at the engine clock plus a shift and seeds their
 * random source. This lets a test jump a match past its end and keeps server choices such as the
 * random task the same on every run. Each test makes its server players with Role, enters the hall
 * with ToHall, then clicks panels by scene path and polls with Wait. Fast-match rivals join as
 * bare socket clients (Entrant) and are closed in Dispose along with the server.
 */
extern alias server;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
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
		/// <summary>
		/// Panel IDs passed to the UI manager's visibility and lookup calls; the string constants
		/// below are scene paths under each panel's root, ending in "/" so a child name can be
		/// appended.
		/// </summary>
		const int ID_MAIN_HUD = 1000;
		const int ID_FIGHT_HUD = 1003;
		const int ID_FAST_WAIT = 2002;
		const int ID_FAST_RESULT = 2004;
		const int ID_FIGHT_TIP = 2001;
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
		const string QUICK_GAME = "UI Root/QuickGamePanel(Clone)/MainPanel/";
		const string FAST_WAIT = "UI Root/FightHUDQuickGamePanel(Clone)/";
		const string FAST_RESULT = "UI Root/FightResultQuickGameMatchPanel(Clone)/Award/";
		const string FISH = "UI Root/FishPanel(Clone)/MainPanel/";
		const string ALL_PEOPLE = "UI Root/AllPeoplePanel(Clone)/Container/";
		const string ALL_PEOPLE_RESULT = "UI Root/FightResultAllPeopleMatchPanel(Clone)/GrandPrix/";
		const string ATHLETICS = "UI Root/AthleticsCenterPanel(Clone)/UI_Windon/";

		private readonly ServerHarness m_srv = new ServerHarness("match", false);
		/// <summary>
		/// Field initializers run before the constructor body, so this captures the rooms' clock
		/// before the constructor replaces it, and Dispose can put it back.
		/// </summary>
		private readonly Func<double> m_clockBefore = Room.Clock;
		/// <summary>
		/// Seconds added to the engine clock the rooms read; J43 sets it to 200 to push a 180 s
		/// fast match past its end without waiting.
		/// </summary>
		private double m_dClockShift;
		/// <summary>
		/// Rival clients made during a test; each is closed in Dispose before the server stops.
		/// </summary>
		private readonly List<Entrant> m_lstEntrant = new List<Entrant>();

		public MatchTests()
		{
			// The lambda reads m_dClockShift on every call, so a later change to the field moves
			// the rooms' clock at once.
			Room.Clock = () => Time.time + m_dClockShift;
			// A fixed seed makes the server's random picks repeat run to run, so J44 can check a
			// particular task's fish and counts.
			Room.Random = new System.Random(3);
		}

		public void Dispose()
		{
			foreach (Entrant entrant in m_lstEntrant)
			{
				entrant.Dispose();
			}
			m_srv.Dispose();
			// Restores the clock and gives the rooms an unseeded random source, so tests in other
			// classes do not inherit this class's fixed sequence.
			Room.Clock = m_clockBefore;
			Room.Random = new System.Random();
		}

		/// <summary>
		/// Defaults of 100000 gold and gun bet 100 are the baseline the money checks count from
		/// (for example 100000 − 1000 fee = 99000), and the bet is high enough for the arena card
		/// to open.
		/// </summary>
		Player Role(string strAccount, uint unMoney = 100000, uint unGunBet = 100)
		{
			Player player = m_srv.Role(strAccount, "Cap" + strAccount);
			player.unMoney = unMoney;
			player.unGunBetValue = unGunBet;
			return player;
		}

		void ToHall(string strAccount)
		{
			// The room a previous test's game sat in, left as leaving the fight scene would.
			CData.fight.LeaveRoom();
			m_srv.StartGame();
			m_srv.LoginDirect(strAccount, 20);
		}

		/// <summary>
		/// All four conditions must hold together: the fight scene is loaded, the fight HUD is up,
		/// the client has its own fight role, and the room is of the expected type.
		/// </summary>
		bool InFight(CommonDefine.ROOM_TYPE eRoomType)
		{
			return Singleton<CSceneManager>.singleton.IsInFightScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD)
				&& null != CData.fight.GetSelfFightRole() && CData.fight.GetRoomType() == eRoomType;
		}

		/// <summary>
		/// Polls the condition through the harness for up to dSeconds (20 by default here) and
		/// returns whether it held in time.
		/// </summary>
		bool Wait(Func<bool> condition, double dSeconds = 20)
		{
			return m_srv.Wait(condition, dSeconds);
		}

		static bool Visible(int nPanelID)
		{
			return CUIManager.singleton.IsUIPanelVisiableByID(nPanelID);
		}

		static GameObject Hud(string strPath)
		{
			// transform.Find returns null for a missing path, so a wrong path fails here with a
			// null reference rather than a failed assertion.
			return CUIManager.singleton.GetUIPanelByID(ID_FIGHT_HUD).transform.Find(strPath).gameObject;
		}

		/// <summary>
		/// Match bullets as the cannon fires them, each netting one fish of the type (the server
		/// decides whether it dies), a few a frame.
		/// </summary>
		void FireMatchBullets(int nCount, ushort usFishType, int nFirst = 0)
		{
			for (int i = nFirst; i < nFirst + nCount; ++i)
			{
				// Shot IDs start at 40000 + i and fish IDs at 50000 + i. A call with nFirst 100
				// and nCount 150 uses shots 40100 to 40249, which keeps IDs distinct across
				// consecutive calls in one test.
				ushort usShotID = (ushort)(40000 + i);
				ushort usBet = (ushort)CData.fight.GetBetValue();
				CData.fight.QueryShot(0, usShotID, usBet, 0, 1);
				stShotNetSubDeadFishInfo fish = new stShotNetSubDeadFishInfo { usFishType = usFishType, unFishMainID = (uint)(50000 + i) };
				CData.fight.QueryHitFish(usShotID, usBet, new List<stShotNetSubDeadFishInfo> { fish });
				// The test is on the absolute index, so one frame is stepped after i = 19, 39, 59
				// and so on. A call for i 100 to 249 steps seven times, at 119 through 239.
				if (i % 20 == 19)
				{
					m_srv.Game.Step(Host.Program.FRAME_TIME);
					Thread.Sleep(2);
				}
			}
		}

		static void Click(string strPath)
		{
			Click(GameObject.Find(strPath));
		}

		static void Click(GameObject go)
		{
			ServerHarness.Click(go);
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
			m_srv.Game.Step(1f);
			// The second click on the same button comes after a one-second step, giving the card
			// time to reach the centre before it is tapped.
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

			// The card at Item3 is open all day, so its button can be used at any time the test
			// runs.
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
			// The HUD mask stays up until sign-up, then drops once the bullets are given.
			Assert.True(Hud("Mask").activeSelf);
			Assert.Equal("[b]0[-]", Label(GRAND_PRIX + "LabelRank"));
			Click(GRAND_PRIX + "BtnSignUp");
			Assert.True(Wait(() => !Visible(ID_GRAND_PRIX)));
			Assert.Equal(500, CData.fight.nMatchShoot);
			Assert.False(Hud("Mask").activeSelf);

			// grand_Prix.xml's random task after 100 bullets: the golden shark and five of fish 4
			// in 120 seconds, for 500 points.
			FireMatchBullets(100, 1);
			Assert.True(Wait(() => null != CData.fight.matchTaskStartData));
			CMatchTaskStartData task = CData.fight.matchTaskStartData;
			Assert.Equal(new ushort[] { 4, 6 }, new[] { task.arrKillType[0], task.arrKillType[1] }.OrderBy(t => t));
			// The two kill types can come in either order, so the expected counts follow whichever
			// type sits first: 1 of type 6 and 5 of type 4.
			Assert.Equal(task.arrKillType[0] == 6 ? new byte[] { 1, 5, 0, 0 } : new byte[] { 5, 1, 0, 0 }, task.arrKillNum);
			Assert.Equal(120, task.usTimeLimit);
			Assert.Equal(500u, task.unRewardPointNum);
			// 150 bullets each at types 4 and 6, continuing the shot numbering from 100,
			// comfortably exceed the five and one kills the task asks for.
			FireMatchBullets(150, 4, 100);
			FireMatchBullets(150, 6, 250);
			Assert.True(Wait(() => null != CData.fight.matchTaskFinishData));
			Assert.Equal(2, CData.fight.matchTaskFinishData.ucResultFlag);
			Assert.Equal(500u, CData.fight.matchTaskFinishData.unAddMatchPointNum);

			// 100 + 150 + 150 + 100 = 500 bullets, which is the whole allowance, so nMatchShoot
			// reaches 0 and the match ends with its result panel.
			FireMatchBullets(100, 1, 400);
			Assert.True(Wait(() => Visible(ID_GRAND_PRIX_RESULT) && Label(GRAND_PRIX_RESULT + "LabelRank").Length > 0));
			uint unPoint = CData.fight.matchEndData.unMatchPoint;
			// The score is over 500 because the task's 500 points are added to the points from
			// catches.
			Assert.True(unPoint > 500);
			Assert.Equal(0, CData.fight.nMatchShoot);
			Assert.Equal(unPoint.ToString(), Label(GRAND_PRIX_RESULT + "LabelMylScore"));
			Assert.Equal("1", Label(GRAND_PRIX_RESULT + "LabelRank"));
			// The only player with a score ranks 1, and the server keeps the match score as the
			// player's best of the week.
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
			// The all-people match gives 300 bullets; three taps leave 297, and firing those 297
			// ends the match.
			Assert.Equal(300, CData.fight.nMatchShoot);

			// Taps on the sea as the host gives them, a third of a second apart (each a shot).
			for (int i = 0; i < 3; ++i)
			{
				// Each tap goes through the host's command path; the ten frames between taps space
				// them apart so each one counts as its own shot.
				Host.Program.Run("touch 640 500");
				m_srv.Game.Step(10 * Host.Program.FRAME_TIME);
			}
			Assert.True(Wait(() => CData.fight.nMatchShoot == 297));

			FireMatchBullets(297, 2);
			Assert.True(Wait(() => Visible(ID_ALL_PEOPLE_RESULT) && Label(ALL_PEOPLE_RESULT + "LabelRank").Length > 0));
			uint unPoint = CData.fight.allPeopleMatchEndData.unMatchPoint;
			Assert.True(unPoint > 0);
			Assert.Equal(unPoint.ToString(), Label(ALL_PEOPLE_RESULT + "LabelMyScore"));
			Assert.Equal("1", Label(ALL_PEOPLE_RESULT + "LabelRank"));
			Assert.Equal(unPoint, player.matchAllPeople.unDayBest);
			// The bullets are free, so the gold set by Role is unchanged at the end.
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
			// Room 1 has only five normal fish, so the second row's first cell is inactive.
			Assert.False(GameObject.Find(FISH + "CenterContainer/Scroll View/GameObject/1").transform.Find("0").gameObject.activeSelf);
			Assert.Equal("x100", Label(FISH + "BottomContainer/Scroll View/GameObject/0/0/Label"));
			Assert.Equal("x40", Label(FISH + "BottomContainer/Scroll View/GameObject/2/0/Label"));
			Assert.Equal("Special fish pay out 10% at once", Label(FISH + "BottomContainer/Content"));
		}

		[Fact]
		public void J43_AFastMatchWaitsForItsEightPlayersTheRanksRunLiveAndTheEndPaysThePlaces()
		{
			Player player = Role("qin");
			ToHall("qin");
			OpenArena();
			Click(ATHLETICS + "Item1/btn_Start");
			Assert.True(Wait(() => Visible(ID_QUICK_GAME) && Label(QUICK_GAME + "SprTitle/Label").Length > 0));
			Assert.Equal("8 players", Label(QUICK_GAME + "SprTitle/Label"));
			Assert.Equal("x5K", Label(QUICK_GAME + "Right/Detail/AwardConditon/Container1/Num"));

			// Signing up enters the room for the fee (roomInfo.xml 20: 1000) and waits for players.
			Click(QUICK_GAME + "Right/BtnSign");
			// The wait panel's current count of 1 is the signed-up player alone.
			Assert.True(Wait(() => InFight(CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN) && Visible(ID_FAST_WAIT) && Label(FAST_WAIT + "Num/CurValue") == "1"));
			Assert.Equal("Players needed: 8", Label(FAST_WAIT + "Num/TotalValue"));
			// The 1000 fee is taken on entry: 100000 − 1000 = 99000.
			Assert.Equal(99000u, player.unMoney);

			// The seven rivals bring the room to its eight players, and then the match starts.
			for (int i = 0; i < 7; ++i)
			{
				Role("rival" + i);
				m_lstEntrant.Add(new Entrant(m_srv.Port, "rival" + i, (uint)CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN));
			}
			Assert.True(Wait(() => CData.fight.GetFastMatchStaus() == CommonDefine.QUICK_GAME_STATUS.QUICK_GAME_GO));
			Assert.True(Wait(() => !Visible(ID_FAST_WAIT)));
			Assert.Equal(300, CData.fight.nMatchShoot);

			FireMatchBullets(40, 1);
			// 300 − 40 = 260. A positive first rank point shows the live ranks have arrived, with
			// this player first.
			Assert.True(Wait(() => CData.fight.nMatchShoot == 260 && CData.fight.m_arrQuickGameRankPointCur[0] > 0));
			Assert.Equal("1", Hud("LeftContainer/FastMatchRank/SelfRank").GetComponent<UILabel>().text);

			// game_time (180 s) over: the places are told and paid (room 20's first: 5000 gold).
			m_dClockShift = 200;
			Assert.True(Wait(() => Visible(ID_FAST_RESULT) && Label(FAST_RESULT + "LabelCurRank") == "1"));
			Assert.Equal("Capqin", Label(FAST_RESULT + "PlayerAward/PlayerAwardItem/Name"));
			// 99000 after the fee, plus 5000 for first place, is 104000.
			Assert.Equal(104000u, player.unMoney);

			// Back in the hall, the winner heads the rank list's champions of the day.
			int nPoint = (int)CData.fight.m_arrQuickGameRankPoint[0];
			Click(FAST_RESULT + "BtnAward");
			Assert.True(Wait(InHall));
			Click(HUD + "CenterLeftContainer/BtnRank");
			Assert.True(Wait(() => CData.ranking.listChampionRank.Count == 1));
			Assert.Equal("Capqin", CData.ranking.listChampionRank[0].name);
			Assert.Equal(nPoint, CData.ranking.listChampionRank[0].point);
		}

		static int Week(DateTime date)
		{
			// ISO year × 100 + ISO week. Week 7 of year Y gives Y×100 + 7, so values order by time
			// and stay distinct across years, even where the ISO year differs from the calendar
			// year near New Year.
			return ISOWeek.GetYear(date) * 100 + ISOWeek.GetWeekOfYear(date);
		}

		bool InHall()
		{
			return Singleton<CSceneManager>.singleton.IsInMainScene() && Visible(ID_MAIN_HUD);
		}

		[Fact]
		public void TheGrandPrixRanksThisWeeksBestScoresAndLastWeeksTopIsTheChampion()
		{
			DateTime now = DateTime.Now;
			// ann and bob hold this week's records; cyd's 8000 was set last week, so it is not in
			// this week's rows and makes cyd last week's top. dot has no record and opens the
			// panel.
			Role("ann").matchGrandPrix = new server::GameServer.MatchRecord { nWeek = Week(now), unWeekBest = 3000 };
			Role("bob").matchGrandPrix = new server::GameServer.MatchRecord { nWeek = Week(now), unWeekBest = 5000, unLastWeekBest = 100 };
			Role("cyd").matchGrandPrix = new server::GameServer.MatchRecord { nWeek = Week(now.AddDays(-7)), unWeekBest = 8000 };
			Role("dot");
			ToHall("dot");
			CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_MATCH);
			Assert.True(Wait(() => Visible(ID_GRAND_PRIX) && Label(GRAND_PRIX + "LabelRank").Length > 0));

			Assert.Equal("[b]0[-]", Label(GRAND_PRIX + "LabelRank"));
			Assert.Equal("Capcyd", Label(GRAND_PRIX + "LabelWeakName"));
			Assert.Equal("[b]0[-]", Label(GRAND_PRIX + "LabelWeakScore"));
			// grand_Prix.xml's rows: rank 1, ranks 2-3, ranks 4-10.
			GrandPrixPanelSubRankItem[] arrRow = GameObject.Find(GRAND_PRIX + "GrandPrix/Scroll View").GetComponentsInChildren<GrandPrixPanelSubRankItem>();
			// Three rows (rank 1, ranks 2–3, ranks 4–10). Only two players scored this week, so
			// the third row has no one.
			Assert.Equal(3, arrRow.Length);
			Assert.Equal("Capbob", arrRow[0].transform.Find("LabelName").GetComponent<UILabel>().text);
			Assert.Equal("[b]5000[-]", arrRow[0].transform.Find("LabelScore").GetComponent<UILabel>().text);
			Assert.Equal("[b]3000[-]", arrRow[1].transform.Find("LabelScore").GetComponent<UILabel>().text);
			Assert.Equal("No ranking yet", arrRow[2].transform.Find("LabelName").GetComponent<UILabel>().text);
		}

		[Fact]
		public void ARetryCostsRedGemsLeavingEndsTheRunAndWithoutTheGemsTheServerRefuses()
		{
			Player player = Role("eli");
			// Ten red gems pay for exactly one paid sign-up after the free one, so the third try
			// finds none.
			player.unRedGem = 10;
			ToHall("eli");
			for (int nTry = 0; nTry < 3; ++nTry)
			{
				CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_MATCH);
				Assert.True(Wait(() => InFight(CommonDefine.ROOM_TYPE.ROOM_MATCH) && Visible(ID_GRAND_PRIX)));
				// Sign-up is sent directly with the client's own table position rather than
				// through the panel's button.
				CData.fight.SignBigRewardMatch(CData.fight.m_ucRoomTablePos);
				if (nTry < 2)
				{
					Assert.True(Wait(() => CData.fight.nMatchShoot == 500 && player.matchGrandPrix.unSignupCount == nTry + 1));
					// The first sign-up of the day is free, the next costs redstone_num (10).
					Assert.Equal(nTry == 0 ? 10u : 0u, player.unRedGem);
					Assert.Equal(nTry == 0 ? 10u : 0u, CData.fight.GetSelfFightRole().unSecondMoney);
					// Leaving the fight ends the run; each try starts again from the hall.
					Singleton<CSceneManager>.singleton.SwitchSceneByFightOver();
					Assert.True(Wait(InHall));
				}
			}
			// On the third try the server refuses, so no bullets are given and the sign-up count
			// stays at the two that went through.
			Assert.True(Wait(() => Visible(ID_FIGHT_TIP)));
			Assert.Equal("Sign-up is closed now", FightTipPanel.s_strTipPanelTip);
			Assert.Equal(0, CData.fight.nMatchShoot);
			Assert.Equal(2u, player.matchGrandPrix.unSignupCount);
		}

		[Fact]
		public void LeavingAFastMatchBeforeItStartsGivesTheFeeBack()
		{
			Player player = Role("fox");
			ToHall("fox");
			// The quick-game type is set before entering, so the client treats the room as the
			// 40-player kind.
			CData.fight.m_nQuickGameType = CXMLFastMatchConfig.QUICK_TYPE.QUICK_FORTY;
			CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI);
			Assert.True(Wait(() => InFight(CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI)));
			Assert.True(Wait(() => Visible(ID_FAST_WAIT) && Label(FAST_WAIT + "Num/TotalValue").Length > 0));
			Assert.Equal("Players needed: 40", Label(FAST_WAIT + "Num/TotalValue"));
			Assert.Equal(99000u, player.unMoney);

			Click(FAST_WAIT + "BtnClose");
			Assert.True(Wait(InHall));
			// The fee comes back after the player is already in the hall, so the gold is polled
			// rather than checked once.
			Assert.True(Wait(() => 100000u == player.unMoney));
		}
	}

	/// <summary>
	/// Another player of a fast match: a bare client that logs in and enters the room; what it is
	/// sent it reads and drops.
	/// </summary>
	sealed class Entrant : IDisposable
	{
		/// <summary>
		/// Each Entrant owns one socket and cipher; the constructor sends login and enter-room at
		/// once, without waiting for replies.
		/// </summary>
		private readonly TcpClient m_client;
		private readonly NetworkStream m_stream;
		private readonly TEncryptServer m_cipher = new TEncryptServer();

		public Entrant(int nPort, string strAccount, uint unRoomType)
		{
			// Connects on the loopback address to the test server's port.
			m_client = new TcpClient("127.0.0.1", nPort);
			m_stream = m_client.GetStream();
			// The cipher must be started before the first Send encrypts a frame.
			m_cipher.StartService();
			// The reader thread starts before anything is sent, so server replies are taken off
			// the socket as they come. As a background thread it does not keep the test process
			// alive.
			new Thread(Drain) { IsBackground = true }.Start();
			CMsgLogin login = new CMsgLogin();
			// Logs in with an empty password.
			login.Create(strAccount, string.Empty);
			Send(login);
			CMsgEnterRoom enter = new CMsgEnterRoom();
			enter.Create(unRoomType);
			Send(enter);
		}

		void Send(NetMsgBase msg)
		{
			byte[] data = RawPeer.Frame(msg);
			// Encrypts the framed bytes in place over their full length, then writes them.
			m_cipher.Encrypt(data, data.Length);
			m_stream.Write(data, 0, data.Length);
		}

		void Drain()
		{
			byte[] buf = new byte[4096];
			try
			{
				// Reads until the stream ends (Read returns 0) or throws. Closing the client in
				// Dispose causes one or the other, which ends the thread.
				while (m_stream.Read(buf, 0, buf.Length) > 0)
				{
				}
			}
			catch (Exception)
			{
			}
		}

		public void Dispose()
		{
			m_client.Close();
		}
	}
}
