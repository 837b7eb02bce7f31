extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using SPlayer = server::GameServer.Player;

namespace Game.Tests
{
	/// <summary>
	/// J16 newbie guide, J20-J24 sign-in, daily rewards and VIP, J30 rename, J39 settings, J40
	/// Facebook and J46 the common dialogs, from the host's start against the server stand-in: an
	/// account whose role the server already knows logs in and lands in the hall, its state set
	/// beforehand as earlier days of play would have left it.
	/// </summary>
	[Collection("Engine")]
	public class DailyTests : IDisposable
	{
		/// <summary>
		/// Panels appear under the root with "(Clone)" in their names, as Unity names instantiated
		/// copies.
		/// </summary>
		const string ROOT = "UI Root/";
		const string HUD = ROOT + "MainHUDMainPanel(Clone)/";
		const string SIGN_IN = ROOT + "SignInPanel(Clone)/MainPanel/";
		const string SETTINGS = ROOT + "SystemSetPanel(Clone)/";
		const string CONFIRM_TEXT = ROOT + "CommonConfirmPanel(Clone)/MainPanel/Texts/Content";
		/// <summary>
		/// Panel ids passed to CUIManager.IsUIPanelVisiableByID for the confirm and award dialogs.
		/// </summary>
		const int ID_CONFIRM = 1017;
		const int ID_AWARD = 1042;
		const string AWARD_GET = ROOT + "CommonAwardPanel(Clone)/MainPanel/BtnGet";
		// new_reward.csv row 1: 2000 coins, 2 of item 309, 2 of item 310.
		const string GUIDE_DONE = "1,1,1:99;";

		/// <summary>
		/// xUnit builds a new instance for every test, so each test has its own harness, released
		/// in Dispose.
		/// </summary>
		private readonly ServerHarness m_srv = new ServerHarness("daily", false);

		public void Dispose()
		{
			m_srv.Dispose();
		}

		/// <summary>
		/// A role past the newbie guide that has had today's continuous-login reward and free
		/// wheel turn, so no daily pop-up comes up unless a test wants it.
		/// </summary>
		SPlayer Role(string strAccount)
		{
			// The role's name is "Cap" plus the account, so fay is called Capfay, which J30 checks
			// before renaming and gus's Capgus is the taken name.
			SPlayer player = m_srv.Role(strAccount, "Cap" + strAccount);
			player.strNewbieInfo = GUIDE_DONE;
			player.dateContinuousLoginReward = DateTime.Now;
			player.dateDailyLottery = DateTime.Now;
			return player;
		}

		void ToHall(string strAccount, MyEventHandler onLoadUIComplete = null)
		{
			m_srv.StartGame();
			// The game's stores and session flags are statics that outlive a test's program start.
			CData.Clear(false);
			CGlobalData.Clear(true);
			// The handler is registered before LoginDirect so that it is already in place for
			// whatever the login raises.
			if (null != onLoadUIComplete)
			{
				EventDispatcher.GameWorld.Regist("LoadUIComplete", onLoadUIComplete);
			}
			m_srv.LoginDirect(strAccount);
		}

		bool Wait(Func<bool> condition, double dSeconds = 15)
		{
			// Polls the condition for up to dSeconds and gives false if it never held. Tests that
			// pass 1 and assert false use this to show that nothing changes for a second.
			return m_srv.Wait(condition, dSeconds);
		}

		static GameObject Find(string strPath)
		{
			GameObject go = GameObject.Find(strPath);
			// The path doubles as the failure message, so a missing object names itself.
			Assert.True(null != go, strPath);
			return go;
		}

		static void Click(string strPath)
		{
			// UICamera.Click gives false when the click reaches nothing, as J22 relies on for a
			// disabled button. A click that does nothing therefore fails here.
			Assert.True(UICamera.Click(Find(strPath)), strPath);
		}

		static string Label(string strPath)
		{
			return Find(strPath).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// The label's text, or null while its panel is not there yet.
		/// </summary>
		static string LabelOrNull(string strPath)
		{
			GameObject go = GameObject.Find(strPath);
			// Unlike Label, this does not assert, so it can sit inside Wait while the panel is
			// still opening.
			return null == go ? null : go.GetComponent<UILabel>().text;
		}

		static int BagNum(int nItemID)
		{
			CItemUnitData item = CData.item.GetBagItemByID(nItemID);
			// An item that is not in the bag counts as zero.
			return null == item ? 0 : item.nAmount;
		}

		static uint ServerBagNum(SPlayer player, int nItemID)
		{
			uint unNum;
			// TryGetValue leaves unNum at 0 for an item the server never gave.
			player.dictItem.TryGetValue(nItemID, out unNum);
			return unNum;
		}

		/// <summary>
		/// The client's money, gems and bag agree with the server's player.
		/// </summary>
		static void AssertSameWallet(SPlayer player, params int[] arrItemID)
		{
			// Only the listed item ids are compared. Call it with no ids to check money and gems
			// alone.
			Assert.Equal(player.unMoney, CData.playerInfo.unMoney);
			Assert.Equal(player.unRedGem, CData.playerInfo.unRedGem);
			foreach (int nItemID in arrItemID)
			{
				Assert.Equal((int)ServerBagNum(player, nItemID), BagNum(nItemID));
			}
		}

		[Fact]
		public void J20_SignInTakesTheNextDaysRewardAndAMakeUpPaysGemsForAMissedDay()
		{
			SPlayer player = Role("ann");
			DateTime today = DateTime.Now;
			// The sign month is year times 100 plus month, so the 3 earlier sign-ins belong to the
			// current month.
			player.nSignMonth = today.Year * 100 + today.Month;
			player.unSignNum = 3;
			player.unRedGem = 30;
			ToHall("ann");

			Click(HUD + "TopRightContainer/MonthSign/BtnMonthSign");
			// The label shows signed days over the days in the month, for example [b]3/30[-] in a
			// 30-day month. Wait is needed because the panel is not there at once after the click.
			Assert.True(Wait(() => LabelOrNull(SIGN_IN + "qiandao/Label") == "[b]3/" + DateTime.DaysInMonth(today.Year, today.Month) + "[-]"));
			Assert.Equal("[b]3[-]", Label(SIGN_IN + "buqian/Label"));

			// signin.xml day 4: one of item 310.
			Click(SIGN_IN + "Btns/btn_SignIn");
			// Signing moves the count from 3 to 4 on both the client and the server, and the
			// button's sprite changes to jryqd.
			Assert.True(Wait(() => CData.signin.SignNum == 4));
			Assert.Equal(1, BagNum(310));
			Assert.Equal("jryqd", Find(SIGN_IN + "Btns/btn_SignIn").GetComponent<UISprite>().spriteName);
			Assert.Equal(4u, player.unSignNum);
			AssertSameWallet(player, 310);

			Click(SIGN_IN + "Btns/btn_buSignIn");
			// After the sign-in, four sign-ins cover days 1 to 4, so up to day 4 the count is not
			// behind the date.
			if (today.Day <= 4)
			{
				// No day of the month is missed yet.
				Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
				Assert.Equal("Signed in", Label(CONFIRM_TEXT));
				return;
			}
			// Day 5: five gems, for the ten a make-up costs.
			Assert.True(Wait(() => CData.signin.SignNum == 5));
			// Worked through: 30 gems, minus 10 for the make-up, plus 5 from day 5, leaves 25.
			Assert.Equal(25u, CData.playerInfo.unRedGem);
			Assert.Equal(1u, player.unRetroactiveNum);
			AssertSameWallet(player);
		}

		[Fact]
		public void AMakeUpWithoutTheGemsOffersTheRechargeAndTheServerRefusesASecondSignInToday()
		{
			SPlayer player = Role("abe");
			// The role has already signed today and has no gems, so the make-up cannot be paid.
			player.unRedGem = 0;
			player.dateSignIn = DateTime.Now;
			player.nSignMonth = DateTime.Now.Year * 100 + DateTime.Now.Month;
			player.unSignNum = 1;
			ToHall("abe");
			Click(HUD + "TopRightContainer/MonthSign/BtnMonthSign");
			Assert.True(Wait(() => LabelOrNull(SIGN_IN + "buqian/Label") == "[b]3[-]"));
			Assert.True(CData.signin.IsTodaySign);

			Click(SIGN_IN + "Btns/btn_buSignIn");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			// On day 1 no day is missed yet, so the confirm says Signed in rather than offering
			// the recharge.
			Assert.Equal(DateTime.Now.Day > 1 ? "Not enough diamonds. Recharge now?" : "Signed in", Label(CONFIRM_TEXT));
			// The sign-in request is sent directly, past the UI, to show that the server refuses a
			// second sign-in today. For a second, neither side's count may leave 1.
			CData.signin.SigninRequest();
			Assert.False(Wait(() => player.unSignNum != 1 || CData.signin.SignNum != 1, 1));
		}

		[Fact]
		public void J21_TheContinuousLoginPopUpGivesTheRunsDayAndClosesItself()
		{
			SPlayer player = Role("bea");
			// MinValue means this run's reward was never taken, so the pop-up comes up at login.
			player.dateContinuousLoginReward = DateTime.MinValue;
			// The third day of the run: land.xml day 3 is two of item 309.
			player.dateLastLogin = DateTime.Now.AddDays(-1);
			player.unContinousLoginDays = 2;
			ToHall("bea");

			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID)));
			// The client still shows 2 before the click. Taking the reward makes it 3 and adds 2
			// of item 309.
			Assert.Equal(2, CData.playerInfo.ContinousLoginDays);
			Click(ROOT + "ContinuosLoginRewardPanel(Clone)/MainPanel/Down/btn_get");
			Assert.True(Wait(() => BagNum(309) == 2));
			Assert.Equal(3, CData.playerInfo.ContinousLoginDays);
			Assert.True(Wait(() => !CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID)));
			AssertSameWallet(player, 309);
			// Once the reward is taken nothing is left to claim, so HasContinuosLogin is false.
			Assert.False(CData.playerInfo.HasContinuosLogin());
		}

		[Fact]
		public void J22_TheDailyWheelPopsUpTurnsOnceAndPaysWhatTheServerDrew()
		{
			SPlayer player = Role("cid");
			// MinValue reopens today's free turn, so the wheel pops up at login.
			player.dateDailyLottery = DateTime.MinValue;
			ToHall("cid");

			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID)));
			Click(ROOT + "EverydayLuckDrawPanel(Clone)/MainPanel/btnLuckDraw");
			// While the wheel turns its Draw is disabled: a click on it reaches nothing, asks nothing.
			GameObject goDraw = Find(ROOT + "EverydayLuckDrawPanel(Clone)/MainPanel/btnLuckDraw");
			// Draw turns off only once the wheel has started, so the test waits for that before
			// trying the refused click.
			Assert.True(Wait(() => !goDraw.GetComponent<ExButton>().isEnabled));
			Assert.False(UICamera.Click(goDraw));
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_AWARD)));
			Assert.False(CData.playerInfo.IsDailyLotteryDraw());
			// The server has stamped today's turn before the award's Get is pressed.
			Assert.Equal(DateTime.Now.Date, player.dateDailyLottery.Date);
			// The award panel's Get adds the prize, once.
			Click(AWARD_GET);
			// Items 309, 310 and 350 cover whichever prize the server drew, and each is compared
			// with the client's bag.
			AssertSameWallet(player, 309, 310, 350);
			Assert.True(Wait(() => !CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID)));

			// A second turn the same day is refused.
			uint unMoney = player.unMoney;
			Network.CMsgDailyLottery msg = new Network.CMsgDailyLottery();
			msg.Create();
			Network.NetworkMgr.singleton.SendMsg(msg);
			Assert.False(Wait(() => player.unMoney != unMoney || CData.playerInfo.unMoney != unMoney, 1));
		}

		[Fact]
		public void J23_AVipTurnsTheVipWheelForItsPriceUntilTheDaysDrawsAreGone()
		{
			SPlayer player = Role("dan");
			player.unTotalInfullNum = 10;       // VIP 1: one draw a day
			player.unMoney = 20000;
			ToHall("dan");
			const string PANEL = ROOT + "VIPLuckDrawPanel(Clone)/MainPanel/";

			Click(HUD + "CenterLeftContainer/BtnVIPLottery");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_VIPLUCKDRAW_PANEL_ID)));
			// VIP 1 shows one draw before any draw is made today.
			Assert.Equal("Draws left: 1", Label(PANEL + "Sprite_Bg/Label"));
			Click(PANEL + "btnLuckDraw");
			Assert.True(Wait(() => Label(PANEL + "Sprite_Bg/Label") == "Draws left: 0"));
			Assert.Equal(1u, player.unVipLotteryNum);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_AWARD)));
			Click(AWARD_GET);
			AssertSameWallet(player, 309, 310, 351, 368);
			// Both the draw's price and its prize change unMoney from 20000, so only a range is
			// checked.
			Assert.InRange(player.unMoney, 10000u, 60000u);

			// The day's only draw is spent, so a second click is answered with the confirm text
			// instead of a turn.
			Click(PANEL + "btnLuckDraw");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("No draws left today", Label(CONFIRM_TEXT));
		}

		[Fact]
		public void J24_TheVipPanelShowsTheLevelsPerksAndWhatTheNextLevelStillNeeds()
		{
			SPlayer player = Role("eve");
			player.unTotalInfullNum = 30;       // VIP 1 (10); VIP 2 at 50
			ToHall("eve");
			const string PANEL = ROOT + "VIPPanel(Clone)/MainPanel/";

			Click(HUD + "CenterLeftContainer/BtnVIP");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_VIP_PANEL_ID)));
			// The role has recharged 30 and is VIP 1, so 20 more reaches the 50 of VIP 2.
			Assert.True(Wait(() => LabelOrNull(PANEL + "Downmost/VIP1/Label") == "1"));
			Assert.Equal("2", Label(PANEL + "Downmost/VIP2Label"));
			Assert.Equal("20", Label(PANEL + "Downmost/GameObject/needMeony"));
			Assert.Equal("Recharge 20 more to reach VIP 2", Label(PANEL + "Downmost/Label"));
			// 0.5 fits a bar spanning VIP 1's 10 to VIP 2's 50: (30 - 10) / (50 - 10) = 0.5. It is
			// compared to 3 decimal places.
			Assert.Equal(0.5f, Find(PANEL + "Downmost/pmgressbar/Sprite").GetComponent<UISprite>().fillAmount, 3);
			// Passing false skips labels in inactive objects, so only the perks on show are read.
			string[] arrPerk = Find(PANEL + "VipInfo/ScrollView/GameObject").GetComponentsInChildren<UILabel>(false).Select(l => l.text).ToArray();
			Assert.Equal(new[] { "Daily gift of 5000 gold", "3 relief gold a day" }, arrPerk);

			// Close steps back to the list of levels first, then closes the panel.
			Click(PANEL + "btnClose");
			Assert.True(Find(PANEL + "ScrollView").activeSelf);
			// Unity's GameObject.Find finds only active objects, so the inactive VipInfo is
			// reached through the panel's transform.
			Assert.False(Find(PANEL.TrimEnd('/')).transform.FindChild("VipInfo").gameObject.activeSelf);
			Click(PANEL + "btnClose");
			Assert.True(Wait(() => !CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_VIP_PANEL_ID)));
		}

		[Fact]
		public void J30_RenameChangesTheNameInTheHallAndATakenNameIsRefused()
		{
			// The role gus exists only so that its name, Capgus, is already taken.
			Role("fay");
			SPlayer other = Role("gus");
			ToHall("fay");
			const string PANEL = ROOT + "SetNamePanel(Clone)/MainPanel/";

			CUIPanelContral.ShowSetNamePanel();
			Assert.True(Wait(() => null != GameObject.Find(PANEL + "BtnSure")));
			Find(PANEL + "Input").GetComponent<UIInput>().value = other.strName;
			Click(PANEL + "BtnSure");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("That name is already taken", Label(CONFIRM_TEXT));
			// After the refusal the panel stays open and the client's name is unchanged.
			Assert.NotNull(GameObject.Find(PANEL + "BtnSure"));
			Assert.Equal("Capfay", CData.playerInfo.GetUserName());

			Find(PANEL + "Input").GetComponent<UIInput>().value = "Marlin";
			// Choosing the second role icon goes with the rename, and nSex is expected to be 1
			// afterwards.
			Click(PANEL + "RoleIcon2");
			Click(PANEL + "BtnSure");
			Assert.True(Wait(() => CData.playerInfo.GetUserName() == "Marlin"));
			Assert.Equal(1u, CData.playerInfo.nSex);
			Assert.Equal("[b]Marlin[/b]", Label(HUD + "TopLeftContainer/Role/Name/Label"));
			// The rename is stored in the server's account record as well as on the client.
			Assert.Equal("Marlin", m_srv.Server.accounts.Find("fay").strName);
			Assert.True(Wait(() => null == GameObject.Find(PANEL + "BtnSure")));
		}

		[Fact]
		public void J39_SettingsSetVolumeEffectsLanguageRedeemACodeOnceAndSwitchAccount()
		{
			SPlayer player = Role("hal");
			ToHall("hal");
			const string SYSTEM = SETTINGS + "system/";

			Click(HUD + "TopRightContainer/BtnSet");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_SYSTEM_SET_PANEL_ID)));
			// The host's `type` moves a slider as a drag would.
			Host.Program.Run("type " + SYSTEM + "music/Scroll Bar 0.25");
			Host.Program.Run("type " + SYSTEM + "Sound/Scroll Bar 0.5");
			// Slider values reach the sound manager as given. Music at 0.25 sets the playing bgm_4
			// source's volume and the slider's fill, and the effects slider sets soundVolume to
			// 0.5.
			Assert.Equal(0.25f, CSoundManager.singleton.musicVolume);
			AudioSource music = CSoundManager.singleton.GetComponent<AudioSource>();
			Assert.True(Wait(() => music.isPlaying && "bgm_4" == music.clip.name));
			Assert.Equal(0.25f, music.volume);
			Assert.Equal(0.25f, Find(SYSTEM + "music/Scroll Bar/Sprite").GetComponent<UISprite>().fillAmount);
			Assert.Equal(0.5f, CSoundManager.singleton.soundVolume);
			// The effects button toggles, so the check is against the value read before the click.
			bool bEffect = CData.fight.IsOnGameEffect();
			Click(SYSTEM + "Effects/BtnEffects");
			Assert.Equal(!bEffect, CData.fight.IsOnGameEffect());

			// btn2 opens the language choice, btn1 under English picks it and btnOk applies it.
			// The language type then reads back as 1.
			Click(SYSTEM + "Language/btn2");
			Click(SETTINGS + "Language/English/btn1");
			Click(SETTINGS + "Language/btnOk");
			Assert.Equal(1, Singleton<CLocalDataManager>.singleton.GetGameLanguageType());
			Assert.Equal("English", Label(SYSTEM + "Language/Label"));

			// WELCOME: 5000 coins and two of item 309, once.
			uint unMoney = player.unMoney;
			Find(SYSTEM + "exchange/UIInput").GetComponent<UIInput>().value = "WELCOME";
			Click(SYSTEM + "exchange/btn3");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_AWARD)));
			Click(AWARD_GET);
			// The client's money is checked against the amount before redeeming plus 5000.
			Assert.Equal(unMoney + 5000, CData.playerInfo.unMoney);
			Assert.Equal(2, BagNum(309));
			AssertSameWallet(player, 309);
			Click(SYSTEM + "exchange/btn3");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("This activation code has already been used", Label(CONFIRM_TEXT));

			// Switching account returns to the login scene and clears the client's user name.
			Click(SYSTEM + "btnSetAccount");
			Assert.True(Wait(() => Singleton<CSceneManager>.singleton.IsInLoginScene() && null != GameObject.Find("UI Root/UserLoginPanel")));
			Assert.Equal(string.Empty, CData.playerInfo.GetUserName());
		}

		[Fact]
		public void AnUnknownOrExpiredActivationCodeIsRefusedWithItsReason()
		{
			SPlayer player = Role("ida");
			ToHall("ida");
			CUIPanelContral.ShowSystemSet();
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_SYSTEM_SET_PANEL_ID)));

			Find(SETTINGS + "system/exchange/UIInput").GetComponent<UIInput>().value = "SPRING2020";
			Click(SETTINGS + "system/exchange/btn3");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("This activation code has expired", Label(CONFIRM_TEXT));
			// A refused code is not recorded on the server's player.
			Assert.Empty(player.lstActivationCode);
		}

		[Fact]
		public void J40_FacebookShareAndInviteAreDeclinedWithoutASession()
		{
			Role("jon");
			ToHall("jon");
			List<string> lstLog = new List<string>();
			// The log handler is swapped for a collector and restored in finally, so a failing
			// click cannot leave later tests logging into this list.
			Action<string> oldLog = EngineRuntime.LogHandler;
			EngineRuntime.LogHandler = s => lstLog.Add(s);
			try
			{
				Click(HUD + "TopRightContainer/FBShare/BtnFBShare");
				Click(HUD + "TopRightContainer/FBInvite/BtnFBInvite");
			}
			finally
			{
				EngineRuntime.LogHandler = oldLog;
			}
			Assert.Contains(lstLog, s => s.Contains("Share declined"));
			Assert.Contains(lstLog, s => s.Contains("Invite declined"));
			// No Facebook session is set up, so the SDK stays uninitialized and both buttons only
			// log a decline.
			Assert.False(FaceBookSDKMgr.IsInitialized);
		}

		[Fact]
		public void J16_ANewPlayerGetsTheGuideOnCreatingTheRoleTakesTheStarterGiftAndIsDoneAtTheNextLogin()
		{
			// No Role is prepared for kim, so the login lands on role creation instead of the
			// hall.
			ToHall("kim");
			const string CREATE = ROOT + "CreateRolePanel(Clone)/MainPanel/";
			// The guide starts only after the role is created.
			Assert.False(CNewbieGuideManager.singleton.IsInNewbieGuide());
			Find(CREATE + "Input/Background").GetComponent<UIInput>().value = "Kim";
			Click(CREATE + "BtnSure");
			const string FUN1 = ROOT + "NewbieGuidePanel(Clone)/Fun1/";

			Assert.True(Wait(() => null != GameObject.Find(FUN1 + "Step1/award")));
			Assert.True(CNewbieGuideManager.singleton.IsInNewbieGuide());
			Click(FUN1 + "Step1/award");
			GameObject goStep2 = null;
			Assert.True(Wait(() => null != (goStep2 = GameObject.Find(FUN1 + "Step2"))));
			UICommonItem[] arrItem = goStep2.GetComponentsInChildren<UICommonItem>(false);
			// Only items in active objects are read, in the order they appear.
			Assert.Equal(new[] { 0, 309, 310 }, arrItem.Select(i => i.nItemTypeID).ToArray());

			SPlayer player = m_srv.Server.accounts.Find("kim");
			// Money is read before the gift, so the 2000 can be checked as a difference.
			uint unMoney = player.unMoney;
			Click(FUN1 + "Step2/award");
			Assert.True(Wait(() => 1u == player.unNewbieGuideFlag));
			Assert.Equal(unMoney + 2000, player.unMoney);
			Assert.Equal(2u, ServerBagNum(player, 309));
			// The server ends with the same guide string that Role gives a finished role.
			Assert.True(Wait(() => player.strNewbieInfo == GUIDE_DONE));
			Assert.True(CNewbieGuideManager.singleton.IsNewbieGuideFlag(1));
			Assert.False(CNewbieGuideManager.singleton.IsInNewbieGuide());

			// Disposing the game and calling ToHall again gives a fresh program start and login
			// for the same account. Its saved guide state must keep the guide from starting again.
			m_srv.Game.Dispose();
			ToHall("kim");
			Assert.False(CNewbieGuideManager.singleton.IsNeedNewbieGuide());
			Assert.False(CNewbieGuideManager.singleton.IsInNewbieGuide());
		}

		[Fact]
		public void J46_TipConfirmAwardBuyAndRuleDialogsShowTheirTextAndRunTheirButtons()
		{
			Role("lee");
			ToHall("lee");

			CUIPanelContral.ShowTip("Hello there");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMON_TIP_PANEL_ID)));
			Assert.Equal("Hello there", Label(ROOT + "TipPanel(Clone)/Tip"));
			// The tip hides itself without any click.
			Assert.True(Wait(() => !CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMON_TIP_PANEL_ID)));

			int nOk = 0, nCancel = 0;
			CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OKCANCEL, "Sure?", () => nOk++, () => nCancel++);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			Assert.Equal("Sure?", Label(CONFIRM_TEXT));
			// Cancel runs only the cancel callback.
			Click(ROOT + "CommonConfirmPanel(Clone)/MainPanel/Btns/btn_Cancel");
			Assert.Equal(0, nOk);
			Assert.Equal(1, nCancel);

			int nGet = 0;
			// An award of 3 of item 309 shows a single item entry. Its Get button runs the
			// callback exactly once.
			CUIPanelContral.ShowCommonAwardPanel(new List<CItemUnitData> { new CItemUnitData { nItemID = 309, nAmount = 3 } }, () => nGet++);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_AWARD)));
			UICommonItem[] arrItem = Find(ROOT + "CommonAwardPanel(Clone)/MainPanel/Scroll View").GetComponentsInChildren<UICommonItem>(false);
			Assert.Equal(new[] { 309 }, arrItem.Select(i => i.nItemTypeID).ToArray());
			Click(ROOT + "CommonAwardPanel(Clone)/MainPanel/BtnGet");
			Assert.Equal(1, nGet);

			int nBuy = 0;
			CUIPanelContral.ShowCommonBuyPanel(88, "Renew the cannon?", () => nBuy++);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMON_BUY_PANEL_ID)));
			// The price 88 appears on the buy button's Value label.
			Assert.Equal("88", Label(ROOT + "CommonBuyPanel(Clone)/MainPanel/BtnBuy/Value"));
			Assert.Equal("Renew the cannon?", Label(ROOT + "CommonBuyPanel(Clone)/MainPanel/Content"));
			Click(ROOT + "CommonBuyPanel(Clone)/MainPanel/BtnBuy");
			Assert.Equal(1, nBuy);

			CUIPanelContral.ShowGameRulePanel(CommonDefine.RULE_TYPE.GRAND_PRIX);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_GAMERULE_PANEL_ID)));
			Assert.Equal("Open to every player during the opening hours.", Label(ROOT + "GameRulePanel(Clone)/ScrollView/Label"));
			// Btn2 switches the rule label to a different text.
			Click(ROOT + "GameRulePanel(Clone)/Btns/Btn2");
			Assert.Equal("Shoot the target fish to complete tasks and score points.", Label(ROOT + "GameRulePanel(Clone)/ScrollView/Label"));
		}

		[Fact]
		public void InAFightATipShowsOnTheFightsOwnTipPanel()
		{
			Role("ned");
			ToHall("ned");
			// The wait covers the fight scene loading as well as panel 1003 becoming visible.
			CData.playerInfo.QuickEnterRoom();
			Assert.True(Wait(() => Singleton<CSceneManager>.singleton.IsInFightScene() && CUIManager.singleton.IsUIPanelVisiableByID(1003)));

			CUIPanelContral.ShowTip("Too many fish");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_FIGHT_TIP_PANEL_ID)));
			Assert.Equal("Too many fish", Label(ROOT + "FightTipPanel(Clone)/Tip"));
			// In a fight the hall's tip panel stays hidden.
			Assert.False(CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMON_TIP_PANEL_ID));
		}

		[Fact]
		public void AConfirmLeftAloneConfirmsItselfAndABuyLeftAloneIsNotBought()
		{
			Role("max");
			ToHall("max");

			int nOk = 0;
			CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OKCANCEL, "Sure?", () => nOk++);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM)));
			// Left alone, the confirm closes itself within 30 seconds and runs its OK callback
			// once.
			Assert.True(Wait(() => !CUIManager.singleton.IsUIPanelVisiableByID(ID_CONFIRM), 30));
			Assert.Equal(1, nOk);

			int nBuy = 0;
			CUIPanelContral.ShowCommonBuyPanel(88, "Renew the cannon?", () => nBuy++);
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMON_BUY_PANEL_ID)));
			// Left alone, the buy panel also closes, but its buy callback never runs.
			Assert.True(Wait(() => !CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMON_BUY_PANEL_ID), 30));
			Assert.Equal(0, nBuy);
		}
	}
}
