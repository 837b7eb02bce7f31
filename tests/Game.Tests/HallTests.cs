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
		/// <summary>
		/// Path prefix of the hall HUD's cloned panel under the UI root; the label and button paths
		/// below are appended to it.
		/// </summary>
		const string HUD = "UI Root/MainHUDMainPanel(Clone)/";

		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own server and game;
		/// Dispose below tears both down after the test.
		/// </summary>
		private readonly ServerHarness m_srv = new ServerHarness("hall", false);

		public void Dispose()
		{
			m_srv.Dispose();
		}

		/// <summary>
		/// The server's player of the account, its role made.
		/// </summary>
		server::GameServer.Player Role(string strAccount, uint unMoney)
		{
			// The role name is the account prefixed with "Cap", so account "ann" shows as "Capann"
			// in J17.
			server::GameServer.Player player = m_srv.Role(strAccount, "Cap" + strAccount);
			player.unMoney = unMoney;
			return player;
		}

		/// <summary>
		/// Any changes to the server player must already be made here, because the login copies
		/// them to the client.
		/// </summary>
		void ToHall(string strAccount)
		{
			m_srv.StartGame();
			m_srv.LoginDirect(strAccount);
		}

		bool InFight()
		{
			// The scene and HUD can be up before the seat exists; a non-null own fight role means
			// the server's seat data has also arrived.
			return Singleton<CSceneManager>.singleton.IsInFightScene() && CUIManager.singleton.IsUIPanelVisiableByID(ID_FIGHT_HUD)
				&& null != CData.fight.GetSelfFightRole();
		}

		bool Wait(Func<bool> condition, double dSeconds = 15)
		{
			return m_srv.Wait(condition, dSeconds);
		}

		static void Click(string strPath)
		{
			// The path is the assert message, so a failed click names the object it could not
			// click.
			Assert.True(UICamera.Click(GameObject.Find(strPath)), strPath);
		}

		static string Label(string strPath)
		{
			// An unknown path ends in a null reference here, not in an assert.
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
			// Each room card keeps its background, the centre one too.
			foreach (MainHUDMainPanelSubCenterButton card in GameObject.Find(HUD + "CenterContainer").GetComponentsInChildren<MainHUDMainPanelSubCenterButton>())
			{
				// Only the active flag of the child named "Texture" is checked, so a hidden card
				// still passes if its background is active.
				Assert.True(card.transform.FindChild("Texture").gameObject.activeSelf, card.name);
			}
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
			// Checks on the server's side that it recorded the room the client entered.
			Assert.Equal((uint)CommonDefine.ROOM_TYPE.ROOM_XINSHOU, m_srv.Server.accounts.Find("bea").unLastEnterRoomType);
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
			Assert.Equal(1000u, m_srv.Server.accounts.Find("dan").unMoney);
			Assert.Equal(server::GameServer.Player.START_RELIEF_TIMES - 1, m_srv.Server.accounts.Find("dan").unRemainReceiveTimes);
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.GoldTooMuch, CData.playerInfo.dailyPaymentData.status);

			// Either button of the pop-up goes straight into a room.
			Click("UI Root/CommonConfirmPanel(Clone)/MainPanel/Btns/btn_confirm");
			Assert.True(Wait(InFight));
		}

		[Fact]
		public void TheServerRefusesReliefBeforeTheWaitIsOverAndTheHallCountsDownNoTimesLeftIsKnownAtLogin()
		{
			server::GameServer.Player player = Role("eve", 0);
			// The wait is stored in Unix seconds, here 50 seconds from now.
			player.nReliefNextTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 50;
			ToHall("eve");

			CData.playerInfo.ReceiveDailyPayment();
			Assert.True(Wait(() => CData.playerInfo.dailyPaymentData.status == CPlayerInfoData.DailyPaymentStatus.TooEarly));
			// The range allows for a few seconds passing between the set-up and the server's
			// answer.
			Assert.InRange(CData.playerInfo.dailyPaymentData.receiveTimeSpan, 40, 50);
			Assert.Equal(0u, CData.playerInfo.unMoney);
			Click(HUD + "TopRightContainer/JiuJiJin/BtnJiuJiJin");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("Relief gold is not ready yet", ConfirmText());

			// The game is closed before the second login. The server keeps the player, so setting
			// no remaining times shows the status that login alone produces.
			m_srv.Game.Dispose();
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
			// The status is Normal because the seat started with 0 gold.
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.Normal, CData.playerInfo.dailyPaymentData.status);
			CData.playerInfo.ReceiveDailyPayment();
			// The relief arrives on the seat's gold, not only in the hall money.
			Assert.True(Wait(() => CData.fight.GetSelfFightRole().unGoldNum == 1000u));
			Assert.Equal(CPlayerInfoData.DailyPaymentStatus.GoldTooMuch, CData.playerInfo.dailyPaymentData.status);
			Assert.Equal(1000u, m_srv.Server.accounts.Find("gus").unMoney);
		}

		[Fact]
		public void J47_ALevelGainedInAFightOpensTheRewardsOfTheNewLevelAndTheServerPaysThem()
		{
			server::GameServer.Player player = Role("fay", 1000);
			// One point of experience short of level 2 (roleUp.xml: 100 + 400).
			player.unExperience = server::GameServer.Player.LevelUpExperience(1) - 1;
			ToHall("fay");
			CData.playerInfo.QuickEnterRoom();
			Assert.True(Wait(InFight));
			int nShots = 0;
			uint unAward = 0;
			// Counts every shot the client sends, and adds up each catch's award from the sixth
			// event argument.
			EventDispatcher.GameWorld.Regist("fightDataSyncShot", objs => { nShots++; return null; });
			EventDispatcher.GameWorld.Regist("fightDataSyncShotNetDead", objs => { unAward += (uint)objs[5]; return null; });

			// The first catch levels up.
			EngineRuntime.SetMousePosition(640, 480);
			EngineRuntime.MouseDown(0);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_LEVEL_UP), 30));
			EngineRuntime.MouseUp(0);
			// A Wait that never succeeds just runs the game for a fixed second, letting pending
			// answers arrive before the checks.
			m_srv.Wait(() => false, 1);
			Assert.Equal(2u, CData.playerInfo.GetLev());
			Assert.Equal(2u, player.unLevel);
			UICommonItem[] arrItem = GameObject.Find("UI Root/LevelUpPanel(Clone)/Scroll View").GetComponentsInChildren<UICommonItem>(false);
			// The inactive children are left out, so only the shown reward items are compared.
			Assert.Equal(new[] { 0, 310 }, Array.ConvertAll(arrItem, i => i.nItemTypeID));
			Click("UI Root/LevelUpPanel(Clone)/BtnGet");

			// The server paid them too: the next shots' answers keep them on the seat.
			int nShotsBefore = nShots;
			EngineRuntime.MouseDown(0);
			Assert.True(Wait(() => nShots >= nShotsBefore + 3));
			EngineRuntime.MouseUp(0);
			m_srv.Wait(() => false, 2);
			// Each shot costs one gold and each catch adds its award; the level reward adds 2000.
			// With 10 shots and 60 awarded this gives 1000 - 10 + 60 + 2000 = 3050.
			Assert.Equal(1000 - (uint)nShots + unAward + 2000, player.unMoney);
			Assert.Equal(player.unMoney, CData.fight.GetSelfFightRole().unGoldNum);
			Assert.Equal(1u, player.dictItem[310]);
		}
	}
}
