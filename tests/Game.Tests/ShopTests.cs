extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using SPlayer = server::GameServer.Player;
using SShop = server::GameServer.Shop;
using Player = server::GameServer.Player;

namespace Game.Tests
{
	/// <summary>
	/// J19 and J25-J31, J48 from the main hall against the server stand-in (TCP and HTTP): a player
	/// whose role exists logs in, opens the panel from its hall button and clicks through it. The
	/// payment addresses answer unpaid; a top-up reaches the player only through the test's own
	/// SetPaid.
	/// </summary>
	[Collection("Engine")]
	public class ShopTests : IDisposable
	{
		const string HUD = "UI Root/MainHUDMainPanel(Clone)/";

		private readonly ServerHarness m_srv = new ServerHarness("shop", true);

		public void Dispose()
		{
			m_srv.Dispose();
			AndroidBridge.PlatformCode = CSDKInterface.PLATFORM_CODE_GENERAL;
		}

		/// <summary>
		/// The server's player of the account, its role made, as earlier play would have left it.
		/// </summary>
		SPlayer Role(string strAccount)
		{
			SPlayer player = m_srv.Role(strAccount, "Cap" + strAccount);
			// Past the newbie guide's bet limit (config 1602): the hall runs no guide.
			player.unGunBetValue = 50;
			return player;
		}

		void ToHall(string strAccount)
		{
			m_srv.StartGame();
			m_srv.LoginByPanel(strAccount);
		}

		bool Wait(Func<bool> condition, double dSeconds = 15)
		{
			return m_srv.Wait(condition, dSeconds);
		}

		/// <summary>
		/// The panel is up and, a frame later, shown to the screen (ShowUIToScreen).
		/// </summary>
		bool Shown(int nPanelID)
		{
			bool bShown = Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(nPanelID));
			m_srv.Game.Step(0.1f);
			return bShown;
		}

		/// <summary>
		/// The object at the path, shown or hidden, or null; nothing is made on the way.
		/// </summary>
		static GameObject Find(string strPath)
		{
			string[] arrStep = strPath.Split('/');
			GameObject root = GameObject.Find(arrStep[0]);
			Transform t = null != root ? root.transform : null;
			for (int i = 1; i < arrStep.Length && null != t; i++)
			{
				Transform next = null;
				foreach (Transform child in t)
				{
					if (child.name == arrStep[i])
					{
						next = child;
					}
				}
				t = next;
			}
			return null != t ? t.gameObject : null;
		}

		// What the host's `type` does: the text into the UIInput the object itself carries.
		static void Type(string strPath, string strText)
		{
			GameObject go = Find(strPath);
			Array.Find(go.GetComponentsInChildren<UIInput>(true), i => i.gameObject == go).value = strText;
		}

		static void Click(GameObject go)
		{
			ServerHarness.Click(go);
		}

		static void Click(string strPath)
		{
			GameObject go = Find(strPath);
			Assert.True(null != go, strPath);
			Click(go);
		}

		static string Label(string strPath)
		{
			GameObject go = Find(strPath);
			return null != go ? go.GetComponent<UILabel>().text : null;
		}

		static string ConfirmText()
		{
			return CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID) ? Label("UI Root/CommonConfirmPanel(Clone)/MainPanel/Texts/Content") : null;
		}

		/// <summary>
		/// The shown cells of a list, in their order.
		/// </summary>
		static T[] Cells<T>(string strPath) where T : Component
		{
			return Find(strPath).GetComponentsInChildren<T>(false);
		}

		[Fact]
		public void J28_TheShopSellsAPropForGemsAndRefusesOneThePlayerCannotPay()
		{
			SPlayer player = Role("amy");
			player.unRedGem = 920;
			ToHall("amy");

			Click(HUD + "BottomContainer/BtnShop");
			Assert.True(Shown(CUIIDDefine.UI_SHOP_PANEL_ID));
			// The Dragon cannon, 800 gems.
			Click(Cells<ShopPanelSubItemCell>("UI Root/ShopPanel(Clone)/MainPanel/GunContainer")[1].transform.FindChild("BtnBuy").gameObject);
			Assert.True(Wait(() => CData.item.GetBagItemByID(1002) != null));
			// Asked for again while open: both tabs are filled anew, the cannon bought is no longer
			// offered, the hidden prop tab's page dots awake.
			Click(HUD + "BottomContainer/BtnShop");
			m_srv.Game.Step(0.1f);
			Assert.Equal(new[] { "300" }, Array.ConvertAll(Cells<ShopPanelSubItemCell>("UI Root/ShopPanel(Clone)/MainPanel/GunContainer"), c => c.transform.FindChild("Label").GetComponent<UILabel>().text));
			Click("UI Root/ShopPanel(Clone)/MainPanel/Buttons/BtnProp");
			ShopPanelSubItemCell[] arrCell = Cells<ShopPanelSubItemCell>("UI Root/ShopPanel(Clone)/MainPanel/PropContainer");
			Assert.Equal(new[] { "50", "50", "200" }, Array.ConvertAll(arrCell, c => c.transform.FindChild("Label").GetComponent<UILabel>().text));
			// Asked for again on the prop tab, it shows the gun tab's cannons.
			Click(HUD + "BottomContainer/BtnShop");
			m_srv.Game.Step(0.1f);
			Assert.True(Find("UI Root/ShopPanel(Clone)/MainPanel/GunContainer").activeInHierarchy);
			Click("UI Root/ShopPanel(Clone)/MainPanel/Buttons/BtnProp");
			arrCell = Cells<ShopPanelSubItemCell>("UI Root/ShopPanel(Clone)/MainPanel/PropContainer");

			// Lock: five for 50 gems.
			Click(arrCell[1].transform.FindChild("BtnBuy").gameObject);
			Assert.True(Wait(() => CData.item.GetBagItemNum(310) == 5));
			Assert.Equal(70u, CData.playerInfo.unRedGem);
			Assert.Equal("[b]70[/b]", Label(HUD + "TopLeftContainer/EMoney/Value"));
			Assert.Equal(70u, player.unRedGem);
			Assert.Equal(5u, player.dictItem[310]);

			// The nuclear bomb costs 200: the shop says so and asks nothing of the server.
			Click(arrCell[2].transform.FindChild("BtnBuy").gameObject);
			Assert.True(Shown(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID));
			Assert.Equal("Not enough red gems: 200 needed", ConfirmText());
			m_srv.Game.Step(0.5f);
			Assert.Equal(70u, player.unRedGem);
			Assert.False(player.dictItem.ContainsKey(368));
			Assert.Empty(EngineRuntime.Exceptions);
		}

		const string BAG = "UI Root/BagPanel(Clone)/";

		/// <summary>
		/// Opens the bag from the hall and waits for the server's bag in its grid.
		/// </summary>
		BagPanelSubItem[] OpenBag()
		{
			Click(HUD + "BottomContainer/BtnBag");
			Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_BAG_PANEL_ID)
				&& Cells<BagPanelSubItem>(BAG + "MainPanel/Right/Scroll View").Length > 0));
			return Cells<BagPanelSubItem>(BAG + "MainPanel/Right/Scroll View");
		}

		static void SelectInBag(int nItemID)
		{
			BagPanelSubItem cell = Array.Find(Cells<BagPanelSubItem>(BAG + "MainPanel/Right/Scroll View"), c => c.itemConfig.nItemID == nItemID);
			Click(cell.transform.FindChild("UICommonItem").gameObject);
		}

		void ConfirmOk()
		{
			Click("UI Root/CommonConfirmPanel(Clone)/MainPanel/Btns/btn_confirm");
		}

		[Fact]
		public void J29_TheBagShowsPropsAndCannonsAndEquipsACannon()
		{
			SPlayer player = Role("bob");
			player.dictItem[350] = 20;
			player.dictItem[309] = 3;
			player.lstEquip.Add(new server::GameServer.Equip { unUUID = 7, unPropID = 1001, unEndTime = (uint)DateTimeOffset.UtcNow.AddDays(3).ToUnixTimeSeconds() });
			ToHall("bob");

			BagPanelSubItem[] arrCell = OpenBag();
			Assert.Equal(new[] { 309, 350, 1001 }, Array.ConvertAll(arrCell, c => c.itemConfig.nItemID).OrderBy(n => n));
			Assert.Equal(1000u, CData.playerInfo.unEquipGunSeatId);

			SelectInBag(1001);
			Assert.Equal("Bronze cannon", Label(BAG + "TipPanel/Detail/Name"));
			Assert.True(Find(BAG + "TipPanel/BtnEquip").activeSelf);
			Assert.False(Find(BAG + "TipPanel/BtnRenewal").activeSelf);
			Click(BAG + "TipPanel/BtnEquip");
			Assert.True(Shown(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID));
			Assert.Equal("Cannon equipped", ConfirmText());
			Assert.Equal(1001u, CData.playerInfo.unEquipGunSeatId);
			Assert.Equal(1001u, player.unEquipGunSeatId);
			Assert.True(player.lstEquip.Find(e => e.unPropID == 1001).bEquiped);
			Assert.Empty(EngineRuntime.Exceptions);
		}

		[Fact]
		public void AGiftNeedsARechargeFirstThenGoesToThePlayerOfTheTypedID()
		{
			SPlayer friend = Role("cat");
			SPlayer player = Role("dov");
			player.dictItem[350] = 20;
			ToHall("dov");
			OpenBag();

			SelectInBag(350);
			Click(BAG + "TipPanel/BtnSend");
			Assert.True(Shown(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID));
			Assert.Equal("Gifts need VIP 1", ConfirmText());

			CData.playerInfo.TotalInfullNum = 10;
			player.unTotalInfullNum = 10;
			Click(BAG + "TipPanel/BtnSend");
			Find(BAG + "SendPanel/SendPanel/GameObject/Input").GetComponent<UIInput>().value = friend.nUserID.ToString();
			Click(BAG + "SendPanel/BtnSure");
			Assert.True(Wait(() => ConfirmText() == "Send 10 Bronze chest to Capcat?"));
			ConfirmOk();
			Assert.True(Wait(() => ConfirmText() == "Gift sent"));
			Assert.Equal(10u, friend.dictItem[350]);
			Assert.Equal(10u, player.dictItem[350]);
			Assert.True(Wait(() => CData.item.GetBagItemNum(350) == 10));
		}

		[Fact]
		public void DecomposingAChestSpendsItAndAddsTheCrystalsOfDecomposeXml()
		{
			SPlayer player = Role("eli");
			player.dictItem[350] = 25;
			player.dictItem[201] = 15;
			ToHall("eli");
			OpenBag();

			// decompose.xml: ten at a time, one crystal for each ten, as the bag counts them.
			SelectInBag(350);
			Click(BAG + "TipPanel/BtnFenjie");
			Click(BAG + "SendPanel/SendPanel/GameObject/ItemNum/BtnAdd");
			Click(BAG + "SendPanel/BtnSure");
			Assert.True(Wait(() => ConfirmText() == "Break down 20 Bronze chest?"));
			ConfirmOk();
			Assert.True(Wait(() => ConfirmText() == "Item broken down"));
			Assert.Equal(5u, player.dictItem[350]);
			Assert.Equal(17u, player.dictItem[201]);
			Assert.Equal(5, CData.item.GetBagItemNum(350));
			Assert.Equal(17, CData.item.GetBagItemNum(201));
		}

		/// <summary>
		/// The host's --platform: on the base platform the renewal stops after the buy panel; on a vendor SDK's
		/// platform it goes through the SDK pay, which answers unpaid.
		/// </summary>
		[Theory]
		[InlineData(CSDKInterface.PLATFORM_CODE_GENERAL)]
		[InlineData(1)]
		public void J25_RenewingARunOutCannonShowsItsPriceAndPaysThroughTheSDKOnAVendorPlatformOnly(int nPlatform)
		{
			AndroidBridge.PlatformCode = nPlatform;
			// As a fresh start of the program has it (an earlier test's renewal may have left it set).
			CGlobalData.bBagBatteryRenewal = false;
			bool bVendor = nPlatform != CSDKInterface.PLATFORM_CODE_GENERAL;
			SPlayer player = Role("fin");
			player.lstEquip.Add(new server::GameServer.Equip { unUUID = 7, unPropID = 1001, unEndTime = (uint)DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds() });
			ToHall("fin");
			OpenBag();

			SelectInBag(1001);
			Assert.True(Find(BAG + "TipPanel/BtnRenewal").activeSelf);
			Assert.False(Find(BAG + "TipPanel/BtnEquip").activeSelf);
			Click(BAG + "TipPanel/BtnRenewal");
			Assert.True(Shown(CUIIDDefine.UI_COMMON_BUY_PANEL_ID));
			Assert.Equal("Renew Bronze cannon for 30 days?", Label("UI Root/CommonBuyPanel(Clone)/MainPanel/Content"));
			Assert.Equal("250", Label("UI Root/CommonBuyPanel(Clone)/MainPanel/BtnBuy/Value"));

			Click("UI Root/CommonBuyPanel(Clone)/MainPanel/BtnBuy");
			m_srv.Game.Step(0.5f);
			Assert.Equal(bVendor, AndroidBridge.Calls.Exists(s => s.Contains(".SDKPay(")));
			Assert.Equal(bVendor, CGlobalData.bBagBatteryRenewal);
			Assert.True(player.lstEquip.Find(e => e.unPropID == 1001).unEndTime < DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		}

		[Fact]
		public void J31_ForgingWithEssenceRaisesTheCannonBetToTheNextStepAndSpendsTheMaterials()
		{
			SPlayer player = Role("gil");
			player.unGunBetValue = 1000;
			player.dictItem[606] = 1;
			player.dictItem[202] = 10;
			ToHall("gil");
			Assert.True(Wait(() => CData.item.GetBagItemNum(202) == 10));

			// With the materials in the bag the hall shows its glowing forge button.
			Click(HUD + "BottomContainer/Duanzao/UI_ZhuJieMianTiShi/Effect/1/GameObject/BtnDuanzao");
			Assert.True(Shown(CUIIDDefine.UI_FORGE_PANEL_ID));
			const string FORGE = "UI Root/ForgePanel(Clone)/MainPanel/";
			Assert.Equal("1000", Label(FORGE + "LabelBet"));
			Assert.Equal("1500", Label(FORGE + "LabelNextBet"));
			Assert.Equal("Cannon power +10", Label(FORGE + "LabelAbility"));
			Assert.Equal("Crystal essence x10", Label(FORGE + "LabelCost"));
			Assert.Contains(Label(FORGE + "LabelTip"), new[] { "Forging may fail. Failed forges return some crystals.", "Add essence and the forge never fails." });

			Click(FORGE + "BtnCheck");
			Click(FORGE + "BtnForge");
			Assert.True(Wait(() => CData.playerInfo.unGunBetValue == 1500));
			Assert.Equal("1500", Label(FORGE + "LabelBet"));
			Assert.Equal("2000", Label(FORGE + "LabelNextBet"));
			Assert.True(Find(FORGE + "UI_DuanZaoChenGong").activeSelf);
			Assert.Equal(1500u, player.unGunBetValue);
			Assert.False(player.dictItem.ContainsKey(606));
			Assert.False(player.dictItem.ContainsKey(202));
			Assert.Equal(0, CData.item.GetBagItemNum(606));

			// The next step's essence (forged.xml: 20) is not in the bag.
			Click(FORGE + "BtnCheck");
			Assert.True(Shown(CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID));
			Assert.Equal("Not enough Crystal essence: 20 needed", ConfirmText());
		}

		const string RECHARGE = "UI Root/RechargePanel(Clone)/MainPanel/";
		const string AWARD = "UI Root/CommonAwardPanel(Clone)/MainPanel/";

		/// <summary>
		/// A fresh start of the program: no pop-up of the hall shown yet. The daily sign-in ones
		/// (continuous login, lucky wheel) count as seen, so the hall's pop-ups of this area come.
		/// </summary>
		static void FreshSession()
		{
			CGlobalData.Clear(true);
			CGlobalData.m_bCheckAndShowAutoShowPanelContinosLoginReward = true;
			CGlobalData.m_bCheckAndShowAutoShowPanelDailyLotteryDraw = true;
		}

		static RechargePanelSubItem[] Offers()
		{
			return Cells<RechargePanelSubItem>(RECHARGE + "Scroll View");
		}

		static string[] OfferNames()
		{
			return Array.ConvertAll(Offers(), o => o.transform.FindChild("Label").GetComponent<UILabel>().text);
		}

		static int[] AwardItems()
		{
			return Array.ConvertAll(Cells<UICommonItem>(AWARD + "Scroll View"), i => i.nItemTypeID);
		}

		bool HttpAsked(string strPart)
		{
			return Wait(() => m_srv.HttpSeen(strPart));
		}

		[Fact]
		public void J25_APlayStorePurchaseStaysUnpaidUntilPaidThenTheGoldAndVipProgressShow()
		{
			SPlayer player = Role("hal");
			player.unMoney = 1000;
			player.unTotalInfullNum = 1;
			FreshSession();
			ToHall("hal");

			Click(HUD + "TopLeftContainer/Money/BtnAdd");
			Assert.True(Shown(CUIIDDefine.UI_RECHARGE_PANEL_ID));
			Assert.Equal(new[] { "Month card", "50000 gold", "280000 gold" }, OfferNames());
			Click(Offers()[1].transform.FindChild("Btn").gameObject);
			Assert.Contains(AndroidBridge.Calls, s => s.Contains(".PurchaseItem(hal, 11, gold_11, 100)"));
			Assert.True(Find("UI Root/RechargePanel(Clone)/LoadingPanel").activeSelf);
			m_srv.Game.Step(1f);
			Assert.Equal(1000u, CData.playerInfo.unMoney);
			Assert.Equal(1000u, player.unMoney);

			Assert.True(SShop.SetPaid(m_srv.Server, "hal", 11));
			Assert.True(Wait(() => CData.playerInfo.unMoney == 51000));
			Assert.Equal("[b]51000[/b]", Label(HUD + "TopLeftContainer/Money/Value"));
			Assert.True(Wait(() => ConfirmText() == "Recharge complete"));
			Assert.Equal("101/200", Label(RECHARGE + "VIPInfo/VIP/ProgressValue"));
			Assert.Equal(51000u, player.unMoney);
			Assert.Equal(101u, player.unTotalInfullNum);
		}

		[Fact]
		public void AVisaPaymentAnswersUnpaidWithTheServersText()
		{
			SPlayer player = Role("ian");
			player.unTotalInfullNum = 1;
			ToHall("ian");
			Click(HUD + "TopLeftContainer/EMoney/BtnAdd");
			Assert.True(Shown(CUIIDDefine.UI_RECHARGE_PANEL_ID));

			Click(RECHARGE + "SlideBtn/BtnVISA");
			Assert.Equal(new[] { "100 diamonds", "550 diamonds" }, OfferNames());
			Click(Offers()[0].transform.FindChild("Btn").gameObject);
			// The "request sent" dialog starts loading; its file and the server's answer come in
			// together, in one frame.
			m_srv.Game.Step(Host.Program.FRAME_TIME);
			Thread.Sleep(500);
			Assert.True(HttpAsked("/pay/visaCharging?price=100&"));
			Assert.True(Wait(() => ConfirmText() == "Not paid: this server takes no card payments"));
			Assert.Equal(Player.START_RED_GEM, player.unRedGem);
		}

		[Fact]
		public void APhoneCardPaymentAnswersUnpaid()
		{
			SPlayer player = Role("jan");
			player.unTotalInfullNum = 1;
			ToHall("jan");
			Click(HUD + "TopLeftContainer/Money/BtnAdd");
			Assert.True(Shown(CUIIDDefine.UI_RECHARGE_PANEL_ID));

			Click(RECHARGE + "SlideBtn/BtnCard");
			GameObject goCard = Find(RECHARGE + "PhoneCardCharge");
			Assert.True(goCard.activeSelf);
			Assert.False(Find(RECHARGE + "Scroll View").activeSelf);
			m_srv.Game.Step(0.1f);
			Type(RECHARGE + "PhoneCardCharge/SerialInput", "5551234");
			Type(RECHARGE + "PhoneCardCharge/PinInput", "9876");
			Click(RECHARGE + "PhoneCardCharge/SpList/mobifone");
			Click(RECHARGE + "PhoneCardCharge/btnChooseCardCharge");
			Assert.True(HttpAsked("/pay/cardCharging?account=jan&waresType=51&type=mobifone&pin=9876&serial=5551234&"));
			Assert.True(Wait(() => ConfirmText() == "Not charged: this server takes no phone cards"));
			Assert.Equal(Player.START_MONEY, player.unMoney);
		}

		[Fact]
		public void J26_TheFirstRechargeOfferLeadsToRechargeAndTheFirstTopUpBringsItsGift()
		{
			SPlayer player = Role("kay");
			player.unMoney = 1000;
			FreshSession();
			ToHall("kay");
			Assert.True(Find(HUD + "CenterLeftContainer/BtnFirstCharge").activeSelf);

			// Before a first top-up the gold button shows the first-recharge offer.
			Click(HUD + "TopLeftContainer/Money/BtnAdd");
			Assert.True(Shown(CUIIDDefine.UI_FIRSTTIMERESHARGR_PANEL_ID));
			Assert.Equal("[b]100000[-]", Label("UI Root/FirstTimeRechargePanel(Clone)/Info/Item1/Label"));
			Click("UI Root/FirstTimeRechargePanel(Clone)/Btns/btn_get");
			Assert.True(Shown(CUIIDDefine.UI_RECHARGE_PANEL_ID));
			Assert.False(CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_FIRSTTIMERESHARGR_PANEL_ID));

			// 280000 gold and, bought the first time, its 20000 more.
			Assert.True(SShop.SetPaid(m_srv.Server, "kay", 12));
			Assert.True(Wait(() => ConfirmText() == "Recharge complete"));
			Assert.Equal(301000u, CData.playerInfo.unMoney);
			ConfirmOk();
			Assert.True(Shown(CUIIDDefine.UI_COMMON_AWARD_PANEL_ID));
			Assert.Equal(new[] { 0, 309, 310, 1001 }, AwardItems());
			Click(AWARD + "BtnGet");
			Assert.Equal(401000u, CData.playerInfo.unMoney);
			Assert.Equal(401000u, player.unMoney);
			Assert.Equal(5u, player.dictItem[309]);
			Assert.Contains(player.lstEquip, e => e.unPropID == 1001);
		}

		[Fact]
		public void J27_TheMonthCardPanelLeadsToItsPackAndAPaidCardRunsThirtyDays()
		{
			SPlayer player = Role("lee");
			player.unTotalInfullNum = 1;
			ToHall("lee");

			Click(HUD + "CenterLeftContainer/BtnMonthGift");
			Assert.True(Shown(CUIIDDefine.UI_MONTHCARD_PANEL_ID));
			Assert.Equal("0 days left", Label("UI Root/MonthCardPanel(Clone)/MainPanel/Label"));
			Click("UI Root/MonthCardPanel(Clone)/MainPanel/btnGetWard");
			Assert.True(Shown(CUIIDDefine.UI_RECHARGE_PANEL_ID));
			Click(Offers()[0].transform.FindChild("Btn").gameObject);
			Assert.Contains(AndroidBridge.Calls, s => s.Contains(".PurchaseItem(lee, 10, gold_10, 500)"));
			m_srv.Game.Step(0.5f);
			Assert.Equal(0, CData.playerInfo.MonthCardRemainDays);

			Assert.True(SShop.SetPaid(m_srv.Server, "lee", 10));
			Assert.True(Wait(() => CData.playerInfo.MonthCardRemainDays == 30));
			Assert.Equal(30u, SShop.MonthCardRemainDays(player));
		}

		[Fact]
		public void J19_EnteringTheHallPopsUpTheVipGiftAndNextTimeTheMonthCardReward()
		{
			SPlayer player = Role("max");
			player.unMoney = 1000;
			player.unTotalInfullNum = 10;
			player.dateMonthCardEnd = DateTime.Now.AddDays(5);
			FreshSession();
			ToHall("max");

			// VIP 1: 5000 gold, raised to its freegoldMax of 10000. One award pop-up a session.
			Assert.True(Shown(CUIIDDefine.UI_COMMON_AWARD_PANEL_ID));
			Assert.Equal(new[] { 0 }, AwardItems());
			Assert.Equal(9000, Cells<UICommonItem>(AWARD + "Scroll View")[0].nItemAmount);
			Click(AWARD + "BtnGet");
			Assert.True(Wait(() => SShop.VipDailyGiftTaken(player) == 1));
			Assert.Equal(10000u, player.unMoney);
			Assert.Equal(10000u, CData.playerInfo.unMoney);

			// The next entry: the gift is taken, the month card's reward comes.
			m_srv.Game.Dispose();
			FreshSession();
			ToHall("max");
			Assert.True(Shown(CUIIDDefine.UI_COMMON_AWARD_PANEL_ID));
			Assert.Equal(new[] { 0, 1, 309 }, AwardItems());
			Click(AWARD + "BtnGet");
			Assert.True(Wait(() => SShop.MonthCardRewardTaken(player) == 1));
			Assert.Equal(20000u, player.unMoney);
			Assert.Equal(20000u, CData.playerInfo.unMoney);
			Assert.Equal(Player.START_RED_GEM + 20, player.unRedGem);
			Assert.Equal(2u, player.dictItem[309]);
		}

		[Fact]
		public void J48_TheStandAloneCardChargeAsksThisServerAndLogsItsUnpaidAnswer()
		{
			Role("ned");
			ToHall("ned");
			List<string> lstLog = new List<string>();
			EngineRuntime.LogHandler = s => { lock (lstLog) { lstLog.Add(s); } };

			// Nothing in the game opens it; its panel call does.
			CUIPanelContral.ShowChargePanel();
			Assert.True(Shown(CUIIDDefine.UI_CHARGE_ID));
			const string CARD = "UI Root/ChargePanel(Clone)/MainPanel/CardChargePanel/";
			Type(CARD + "SerialInput", "111");
			Type(CARD + "PinInput", "222");
			Find(CARD + "SPSelector").GetComponent<UIPopupList>().value = "viettel";
			Click(CARD + "BtnStartCardCharge");
			Assert.True(HttpAsked("/pay/cardCharging?account=ned&waresType=11&type=viettel&pin=222&serial=111&"));
			Assert.True(Wait(() => { lock (lstLog) { return lstLog.Exists(s => s.Contains("Charge result: ") && s.Contains("Not charged: this server takes no phone cards")); } }));

			// Destroyed and opened anew, only the new panel answers its showing.
			int nOpen = 0;
			EventDispatcher.GameWorld.Regist("str_open_ui_animation", objs => { if (EventDispatcher.GetParamValue<int>(0, objs) == CUIIDDefine.UI_CHARGE_ID) { nOpen++; } return null; });
			CUIManager.singleton.DestroyUIByID(CUIIDDefine.UI_CHARGE_ID);
			m_srv.Game.Step(0.1f);
			CUIPanelContral.ShowChargePanel();
			Assert.True(Shown(CUIIDDefine.UI_CHARGE_ID));
			Assert.Equal(1, nOpen);
		}
	}
}
