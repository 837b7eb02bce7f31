extern alias server;

using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// J17 main hall HUD, J18 entering a fishing room, J41 relief gold and J47 the level-up reward,
	/// from the host's start against the server stand-in: an account whose role the server already
	/// knows logs in and lands in the hall.
	/// </summary>
	[Collection("Engine")]
	public class HallTests : IDisposable
	{
		const int ID_MAIN_HUD = 1000;
		const int ID_FIGHT_HUD = 1003;
		const int ID_CONFIRM = 1017;
		const int ID_LEVEL_UP = 1021;
		const string HUD = "UI Root/MainHUDMainPanel(Clone)/";

		private readonly server::GameServer.GameServer m_server;
		private readonly string m_strAccountsFile;
		private GameHarness m_game;

		public HallTests()
		{
			m_strAccountsFile = Path.Combine(Path.GetTempPath(), "hall-tests-" + Guid.NewGuid().ToString("N") + ".json");
			m_server = new server::GameServer.GameServer(0, m_strAccountsFile);
			m_server.Log = s => { };
			m_server.Start();
			Assert.True(Host.ServerAddress.Set("127.0.0.1:" + m_server.Port));
		}

		public void Dispose()
		{
			if (null != m_game)
			{
				m_game.Dispose();
			}
			m_server.Stop();
			Host.ServerAddress.Set("127.0.0.1:7600");
			File.Delete(m_strAccountsFile);
		}

		/// <summary>
		/// The server's player of the account, its role made.
		/// </summary>
		server::GameServer.Player Role(string strAccount, uint unMoney)
		{
			server::GameServer.Player player = m_server.accounts.GetOrCreate(strAccount);
			player.bRoleCreated = true;
			player.strName = "Cap" + strAccount;
			player.unMoney = unMoney;
			return player;
		}

		/// <summary>
		/// The host's start, then the account login on the selected server into the hall.
		/// </summary>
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

		bool InFight()
		{
			return Singleton<CSceneManager>.singleton.IsInFightScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD)
				&& null != CData.fight.GetSelfFightRole();
		}

		/// <summary>
		/// Frames in real time, so the server's answers come in between them.
		/// </summary>
		bool Wait(Func<bool> condition, double dSeconds = 15)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(dSeconds);
			while (DateTime.UtcNow < end)
			{
				if (m_game.StepUntil(condition, Host.Program.FRAME_TIME))
				{
					return true;
				}
				Thread.Sleep(5);
			}
			return false;
		}

		static void Click(string strPath)
		{
			Assert.True(UICamera.Click(GameObject.Find(strPath)), strPath);
		}

		static string Label(string strPath)
		{
			return GameObject.Find(strPath).GetComponent<UILabel>().text;
		}

		static string ConfirmText()
		{
			return Label("UI Root/CommonConfirmPanel(Clone)/MainPanel/Texts/Content");
		}

		[Fact]
		public void J17_TheHallShowsTheNameMoneyAndGemsTheServerSent()
		{
			server::GameServer.Player player = Role("ann", 1234);
			player.unRedGem = 7;
			player.unLevel = 3;
			ToHall("ann");

			Assert.Equal("[b]Capann[/b]", Label(HUD + "TopLeftContainer/Role/Name/Label"));
			Assert.Equal("[b]1234[/b]", Label(HUD + "TopLeftContainer/Money/Value"));
			Assert.Equal("[b]7[/b]", Label(HUD + "TopLeftContainer/EMoney/Value"));
			Assert.Equal(3u, CData.playerInfo.GetLev());
		}

		[Fact]
		public void J18_StartTakesABeginnerToTheNewbieRoomAndSeatsThemInTheFight()
		{
			Role("bea", 1000);
			ToHall("bea");

			Click(HUD + "BottomRightContainer/BtnStart");
			Assert.True(Wait(InFight));
			Assert.Equal(CommonDefine.ROOM_TYPE.ROOM_XINSHOU, CData.fight.GetRoomType());
			Assert.Equal(1000u, CData.fight.GetSelfFightRole().unGoldNum);
			Assert.Equal((uint)CommonDefine.ROOM_TYPE.ROOM_XINSHOU, m_server.accounts.Find("bea").unLastEnterRoomType);
		}

		[Fact]
		public void QuickStartPicksTheHighestRoomTheMoneyAndGunBetOpen()
		{
			server::GameServer.Player player = Role("cid", 25000);
			player.unGunBetValue = 60;
			ToHall("cid");

			CData.playerInfo.QuickEnterRoom();
			Assert.True(Wait(InFight));
			Assert.Equal(CommonDefine.ROOM_TYPE.ROOM_ZHONGJI, CData.fight.GetRoomType());
		}

		[Fact]
		public void J41_ABrokePlayerCollectsReliefGoldOnceAndIsThenToldTheyHaveGold()
		{
			Role("dan", 0);
			ToHall("dan");
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.Normal, CData.playerInfo.dailyPaymentData.status);

			Click(HUD + "TopRightContainer/JiuJiJin/BtnJiuJiJin");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("You received 1000 relief gold", ConfirmText());
			Assert.Equal("[b]1000[/b]", Label(HUD + "TopLeftContainer/Money/Value"));
			Assert.Equal(1000u, m_server.accounts.Find("dan").unMoney);
			Assert.Equal(server::GameServer.Player.START_RELIEF_TIMES - 1, m_server.accounts.Find("dan").unRemainReceiveTimes);
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.GoldTooMuch, CData.playerInfo.dailyPaymentData.status);

			// Either button of the pop-up goes straight into a room.
			Click("UI Root/CommonConfirmPanel(Clone)/MainPanel/Btns/btn_confirm");
			Assert.True(Wait(InFight));
		}

		[Fact]
		public void TheServerRefusesReliefBeforeTheWaitIsOverAndTheHallCountsDownNoTimesLeftIsKnownAtLogin()
		{
			server::GameServer.Player player = Role("eve", 0);
			player.nReliefNextTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 50;
			ToHall("eve");

			CData.playerInfo.ReceiveDailyPayment();
			Assert.True(Wait(() => CData.playerInfo.dailyPaymentData.status == CPlayerInfoData.DailyPaymentStatus.TooEarly));
			Assert.InRange(CData.playerInfo.dailyPaymentData.receiveTimeSpan, 40, 50);
			Assert.Equal(0u, CData.playerInfo.unMoney);
			Click(HUD + "TopRightContainer/JiuJiJin/BtnJiuJiJin");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("Relief gold is not ready yet", ConfirmText());

			m_game.Dispose();
			m_game = null;
			player.unRemainReceiveTimes = 0;
			ToHall("eve");
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.NotTimes, CData.playerInfo.dailyPaymentData.status);
		}

		[Fact]
		public void InAFightReliefGoldIsAskedOfTheRoomAndGoesToTheOwnSeat()
		{
			Role("gus", 0);
			ToHall("gus");
			CData.playerInfo.QuickEnterRoom();
			Assert.True(Wait(InFight));

			// What the seat's bankrupt check does once its coins are gone.
			CData.playerInfo.CalculateDailyPaymentData(false);
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.Normal, CData.playerInfo.dailyPaymentData.status);
			CData.playerInfo.ReceiveDailyPayment();
			Assert.True(Wait(() => CData.fight.GetSelfFightRole().unGoldNum == 1000u));
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.GoldTooMuch, CData.playerInfo.dailyPaymentData.status);
			Assert.Equal(1000u, m_server.accounts.Find("gus").unMoney);
		}

		[Fact]
		public void J47_ALevelGainedInAFightOpensTheRewardsOfTheNewLevelAndGetPaysTheGold()
		{
			server::GameServer.Player player = Role("fay", 1000);
			ToHall("fay");
			CData.playerInfo.QuickEnterRoom();
			Assert.True(Wait(InFight));

			server::GameServer.Lobby.GainExperience(m_server.FindSession(player), server::GameServer.Player.LevelUpExperience(1));
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_LEVEL_UP)));
			Assert.Equal(2u, CData.playerInfo.GetLev());
			Assert.Equal(2u, player.unLevel);
			UICommonItem[] arrItem = GameObject.Find("UI Root/LevelUpPanel(Clone)/Scroll View").GetComponentsInChildren<UICommonItem>(false);
			Assert.Equal(new[] { 0, 310 }, Array.ConvertAll(arrItem, i => i.nItemTypeID));

			Click("UI Root/LevelUpPanel(Clone)/BtnGet");
			Assert.Equal(3000u, CData.fight.GetSelfFightRole().unGoldNum);
		}
	}
}
