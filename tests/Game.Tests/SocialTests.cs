extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using SPlayer = server::GameServer.Player;
using SSocial = server::GameServer.Social;

namespace Game.Tests
{
    /// <summary>
    /// J32-J38 from the main hall against the server stand-in: a player whose role exists logs in
    /// through the login panel, opens the panel from its hall button and clicks through it; the
    /// server's state is prepared beforehand as earlier play would have left it.
    /// </summary>
    public class SocialTests : IDisposable
    {
        const int FISH_TICKET = 101;
        const int FRAGMENT = 801;

        private readonly ServerHarness m_srv = new ServerHarness("social", true);

        public void Dispose()
        {
            m_srv.Dispose();
        }

        /// <summary>
        /// A player of the server with a role, as an earlier session would have left it.
        /// </summary>
        SPlayer Player(string strAccount)
        {
            return m_srv.Role(strAccount, strAccount);
        }

        /// <summary>
        /// Logs the account in through the login panel and waits for the hall.
        /// </summary>
        void EnterHall(string strAccount)
        {
            m_srv.StartGame();
            // The game's stores are process-wide singletons: each test starts as a fresh program.
            CData.Clear(false);
            m_srv.LoginByPanel(strAccount, 10);
        }

        bool Wait(Func<bool> condition, double dSeconds = 10)
        {
            return m_srv.Wait(condition, dSeconds);
        }

        static void Click(GameObject go)
        {
            ServerHarness.Click(go);
        }

        /// <summary>
        /// A hall button, by its path under the hall panel.
        /// </summary>
        static void ClickHall(string strPath)
        {
            Click(UnityEngine.Object.FindObjectOfType<MainHUDMainPanel>().transform.FindChild(strPath).gameObject);
        }

        static GameObject Child(Component c, string strPath)
        {
            return c.transform.FindChild(strPath).gameObject;
        }

        static string Label(Component c, string strPath)
        {
            return Child(c, strPath).GetComponent<UILabel>().text;
        }

        static List<T> Shown<T>() where T : Component
        {
            List<T> lst = new List<T>();
            foreach (GameObject go in new List<GameObject>(EngineRuntime.SceneObjects()))
            {
                if (null != go && null == go.transform.parent)
                {
                    lst.AddRange(go.GetComponentsInChildren<T>(false));
                }
            }
            return lst;
        }

        static ExchangeSubCell Cell(string strTitle)
        {
            return Shown<ExchangeSubCell>().FirstOrDefault(c => Label(c, "Title") == Utils.GetBoldFontText(strTitle));
        }

        /// <summary>
        /// The text of the confirm dialog shown, if one is.
        /// </summary>
        static string ConfirmText()
        {
            CommonConfirmPanel confirm = Shown<CommonConfirmPanel>().FirstOrDefault();
            return confirm == null ? string.Empty : Label(confirm, "MainPanel/Texts/Content");
        }

        static uint Bag(SPlayer p, int nItemID)
        {
            uint unNum;
            return p.dictItem.TryGetValue(nItemID, out unNum) ? unNum : 0;
        }

        [Fact]
        public void J32_AReachedNoviceTaskIsClaimedAndTheNextOneShows()
        {
            SPlayer p = Player("tasker");
            for (int i = 0; i < 10; ++i)
            {
                SSocial.OnFishCaught(p, 1);
            }
            EnterHall("tasker");
            uint unMoney = CData.playerInfo.unMoney;

            ClickHall("BottomContainer/Task/BtnTask");
            Assert.True(Wait(() => Shown<TaskPanelSubTaskCell>().Count == 3));
            TaskPanelSubTaskCell first = Shown<TaskPanelSubTaskCell>().First(c => Label(c, "Name").Contains("First catch"));
            Assert.Equal(1f, Child(first, "Progress Bar").GetComponent<UIProgressBar>().value);
            Assert.All(Shown<TaskPanelSubTaskCell>().Where(c => c != first), c => Assert.False(Child(c, "BtnGetAward").GetComponent<ExButton>().isEnabled));

            Click(Child(first, "BtnGetAward"));
            Assert.True(Wait(() => Shown<TaskPanelSubTaskCell>().Any(c => Label(c, "Name").Contains("Fisher"))));
            Assert.Equal(unMoney + 1000, CData.playerInfo.unMoney);
            Assert.Equal(ServerFixture.StartMoney + 1000, p.unMoney);
            Assert.Equal(2, p.arrNoviceTask[0]);
        }

        [Fact]
        public void J32_TheChargeTaskPaysThePickedPhoneCardForFragmentsAsOftenAsTheVipLevelAllows()
        {
            SPlayer p = Player("picker");
            p.unTotalInfullNum = 50;                        // VIP 2: one card a day
            p.dictItem[FRAGMENT] = 25;
            EnterHall("picker");

            ClickHall("BottomContainer/Task/BtnTask");
            TaskPanel panel = null;
            Assert.True(Wait(() => (panel = UnityEngine.Object.FindObjectOfType<TaskPanel>()) != null && Shown<TaskPanelSubTaskCell>().Count == 3));
            Assert.True(Wait(() => CData.task.GetTaskEveryday().Count == 4));
            Click(Child(panel, "MainPanel/BtnEveryday/Sprite"));
            TaskPanelSubTaskCell charge = null;
            Assert.True(Wait(() => (charge = Shown<TaskPanelSubTaskCell>().FirstOrDefault(c => Label(c, "Item/Num") == "0/1")) != null));

            Click(Child(charge, "BtnGetAward"));
            TaskPanelSubPhonecardPanel pick = UnityEngine.Object.FindObjectOfType<TaskPanelSubPhonecardPanel>();
            Assert.True(pick.gameObject.activeInHierarchy);
            m_srv.Game.Step(0.1f);
            Click(Child(pick, "item1"));
            Click(Child(pick, "BtnGetAward"));
            Assert.True(Wait(() => Shown<TaskPanelSubTaskCell>().Any(c => Label(c, "Item/Num") == "1/1")));
            Assert.Equal(1u, Bag(p, 702));
            Assert.Equal(15u, Bag(p, FRAGMENT));

            // The day's one card is taken: the row's button is off, and a claim sent anyway is refused.
            charge = Shown<TaskPanelSubTaskCell>().First(c => Label(c, "Item/Num") == "1/1");
            Assert.False(Child(charge, "BtnGetAward").GetComponent<ExButton>().isEnabled);
            CData.task.SendTaskEverydayRewardMsg(3, 1, 701);
            m_srv.Game.Step(0.5f);
            Assert.Equal(0u, Bag(p, 701));
            Assert.Equal(15u, Bag(p, FRAGMENT));
        }

        [Fact]
        public void ADailyTaskNotReachedIsRefusedThoughItsButtonIsOn()
        {
            SPlayer p = Player("early");
            EnterHall("early");
            uint unMoney = CData.playerInfo.unMoney;

            ClickHall("BottomContainer/Task/BtnTask");
            TaskPanel panel = null;
            Assert.True(Wait(() => (panel = UnityEngine.Object.FindObjectOfType<TaskPanel>()) != null && Shown<TaskPanelSubTaskCell>().Count == 3));
            Assert.True(Wait(() => CData.task.GetTaskEveryday().Count == 4));
            Click(Child(panel, "MainPanel/BtnEveryday/Sprite"));
            TaskPanelSubTaskCell catchRow = null;
            Assert.True(Wait(() => (catchRow = Shown<TaskPanelSubTaskCell>().FirstOrDefault(c => Label(c, "Name").Contains("Catch 100 fish"))) != null));

            Click(Child(catchRow, "BtnGetAward"));
            m_srv.Game.Step(0.5f);
            Assert.Equal(unMoney, CData.playerInfo.unMoney);
            Assert.Equal(ServerFixture.StartMoney, p.unMoney);
            Assert.Equal(1, p.lstDailyTask.First(t => t.nPos == 4).nTask);
        }

        [Fact]
        public void J33_TheWelcomeMailIsListedAndClaimedOnceForItsGoldAndItems()
        {
            SPlayer p = Player("reader");
            EnterHall("reader");
            uint unMoney = CData.playerInfo.unMoney;

            ClickHall("TopRightContainer/Mail/BtnMail");
            MailboxPanelSubCell cell = null;
            Assert.True(Wait(() => (cell = Shown<MailboxPanelSubCell>().FirstOrDefault()) != null));
            Assert.Single(Shown<MailboxPanelSubCell>());
            Assert.StartsWith("Welcome aboard", Label(cell, "Title"));
            Assert.Equal("Reward: Freeze x2, Lock x2, Gold x2000", Label(cell, "Desc"));
            Assert.True(Child(cell, "BtnOpt").activeSelf);

            Click(Child(cell, "BtnOpt"));
            CommonAwardPanel award = null;
            Assert.True(Wait(() => (award = UnityEngine.Object.FindObjectOfType<CommonAwardPanel>()) != null && Child(cell, "Received").activeSelf));
            Assert.False(Child(cell, "BtnOpt").activeSelf);
            Assert.Equal(ServerFixture.StartMoney + 2000, p.unMoney);
            Assert.Equal(2u, Bag(p, 309));

            m_srv.Game.Step(0.2f);
            Click(Child(award, "MainPanel/BtnGet"));
            Assert.Equal(unMoney + 2000, CData.playerInfo.unMoney);
            Assert.Equal(2, CData.item.GetBagItemNum(309));

            // Claimed again (an old button, a second client): the server pays nothing more.
            CData.mailbox.PickUpMsg(p.lstMail[0].unMailID);
            m_srv.Game.Step(0.5f);
            Assert.Equal(ServerFixture.StartMoney + 2000, p.unMoney);
            Assert.False(Shown<CommonAwardPanel>().Any());
        }

        [Fact]
        public void J34_TheLevelAndGoldListsRankThePlayersWithRoles()
        {
            Player("ranker").unLevel = 3;
            SPlayer rich = Player("rich");
            rich.unMoney = 90000;
            rich.unLevel = 2;
            SPlayer top = Player("top");
            top.unLevel = 9;
            m_srv.Server.accounts.GetOrCreate("norole").unLevel = 50;
            EnterHall("ranker");

            ClickHall("CenterLeftContainer/BtnRank");
            Assert.True(Wait(() => CData.ranking.listLevelRank.Count == 3 && CData.ranking.listGoldRank.Count == 3));
            Assert.Equal(new[] { "top", "ranker", "rich" }, CData.ranking.listLevelRank.OrderBy(r => r.rank).Select(r => r.name));
            Assert.Equal("rich", CData.ranking.listGoldRank.First(r => r.rank == 1).name);
            Assert.Equal(3, CData.ranking.levelRankMax);
            Assert.Equal(3, Shown<RankPanelSubItem>().Count);

            RankPanel panel = UnityEngine.Object.FindObjectOfType<RankPanel>();
            Click(Child(panel, "MainPanel/BtnTip/btn1"));
            Assert.Equal("cxvbcb1", Child(panel, "MainPanel/BtnTip/btn1").GetComponent<UISprite>().spriteName);
            Assert.Equal(CData.playerInfo.unMoney.ToString(), Label(panel, "MainPanel/myInfo/myExp/exp"));
        }

        [Fact]
        public void J35_FishTicketsAreExchangedForItemsAndTheirPriceIsTaken()
        {
            SPlayer p = Player("trader");
            p.dictItem[FISH_TICKET] = 50;
            EnterHall("trader");

            ClickHall("BottomContainer/BtnExchange");
            ExchangeSubCell freeze = null;
            Assert.True(Wait(() => (freeze = Cell("5 Freeze")) != null));
            ExchangePanel panel = UnityEngine.Object.FindObjectOfType<ExchangePanel>();
            Assert.Equal("50", Label(panel, "MainPanel/Top/Num"));

            // 309 Freeze, 5 for 20 tickets; two at once.
            Click(Child(freeze, "BtnExchange"));
            ExchangeQuantityPanel quantity = UnityEngine.Object.FindObjectOfType<ExchangeQuantityPanel>();
            Assert.True(quantity.gameObject.activeInHierarchy);
            m_srv.Game.Step(0.1f);
            Click(Child(quantity, "ItemNum/BtnAdd"));
            Click(Child(quantity, "BtnExchange"));
            Assert.True(Wait(() => Label(panel, "MainPanel/Top/Num") == "10"));
            Assert.Equal(10, CData.item.GetBagItemNum(FISH_TICKET));
            Assert.Equal(10, CData.item.GetBagItemNum(309));
            Assert.Equal(10u, Bag(p, FISH_TICKET));
            Assert.Equal(10u, Bag(p, 309));
        }

        [Fact]
        public void AnExchangeBeyondTheTicketsHeldIsRefused()
        {
            SPlayer p = Player("short");
            p.dictItem[FISH_TICKET] = 30;
            EnterHall("short");

            ClickHall("BottomContainer/BtnExchange");
            ExchangeSubCell freeze = null;
            Assert.True(Wait(() => (freeze = Cell("5 Freeze")) != null));
            Click(Child(freeze, "BtnExchange"));
            ExchangeQuantityPanel quantity = UnityEngine.Object.FindObjectOfType<ExchangeQuantityPanel>();
            m_srv.Game.Step(0.1f);
            Click(Child(quantity, "ItemNum/BtnAdd"));
            Click(Child(quantity, "BtnExchange"));
            m_srv.Game.Step(0.5f);
            Assert.Equal(30, CData.item.GetBagItemNum(FISH_TICKET));
            Assert.Equal(30u, Bag(p, FISH_TICKET));
            Assert.Equal(0u, Bag(p, 309));
        }

        /// <summary>
        /// Fish-ticket exchange → the 10K phone card's cell → the conversion panel.
        /// </summary>
        ConversionPanel OpenConversion()
        {
            ClickHall("BottomContainer/BtnExchange");
            ExchangeSubCell card = null;
            Assert.True(Wait(() => (card = Cell("Phone card 10K")) != null));
            Click(Child(card, "BtnExchange"));
            ConversionPanel panel = null;
            Assert.True(Wait(() => (panel = UnityEngine.Object.FindObjectOfType<ConversionPanel>()) != null && Label(panel, "MainPanel/LeftTimes/times") == "3"));
            return panel;
        }

        [Fact]
        public void J36_APhoneCardIsExchangedForFragmentsAndItsNumberAndPinAreShown()
        {
            SPlayer p = Player("caller");
            p.dictItem[FRAGMENT] = 12;
            EnterHall("caller");

            ConversionPanel panel = OpenConversion();
            Assert.Equal("10K", Label(panel, "MainPanel/item1/ExchangeNum"));
            Assert.Equal("20", Label(panel, "MainPanel/item1/Stock/StockNum"));
            Click(Child(panel, "MainPanel/SpList/viettel"));
            Click(Child(panel, "MainPanel/btnConversion"));
            Assert.True(Wait(() => Label(panel, "MainPanel/LeftTimes/times") == "2"));
            Assert.Single(p.lstTelcard);
            Assert.Equal(1u, p.lstTelcard[0].unType);
            Assert.Equal(10000u, p.lstTelcard[0].unValue);
            Assert.Equal(2u, Bag(p, FRAGMENT));
            Assert.Equal(2, CData.item.GetBagItemNum(FRAGMENT));
            Assert.Equal("19", Label(panel, "MainPanel/item1/Stock/StockNum"));
            Assert.True(Wait(() => ConfirmText().Contains(p.lstTelcard[0].strPin)));
        }

        [Fact]
        public void J37_TheHistoryListsTheExchangedCardsNewestFirst()
        {
            SPlayer p = Player("collector");
            p.lstTelcard.Add(new server::GameServer.Telcard { unType = 2, unValue = 10000, unDate = 1700000000, strCard = "111", strPin = "222" });
            p.lstTelcard.Add(new server::GameServer.Telcard { unType = 3, unValue = 20000, unDate = 1700086400, strCard = "333", strPin = "444" });
            EnterHall("collector");

            ConversionPanel conversion = OpenConversion();
            Click(Child(conversion, "MainPanel/btnConversionRecord"));
            Assert.True(Wait(() => Shown<TelcardRecordPanelSubCell>().Count == 2));
            List<TelcardRecordPanelSubCell> lstRow = Shown<TelcardRecordPanelSubCell>().OrderBy(c => c.name).ToList();
            Assert.Equal(new[] { "vinaphone", "mobifone" }, lstRow.Select(c => Label(c, "spType")));
            Assert.Equal(new[] { "20K", "10K" }, lstRow.Select(c => Label(c, "cardType")));
            Assert.Equal(new[] { "333", "111" }, lstRow.Select(c => Label(c, "cardNum")));
            Assert.Equal("444", Label(lstRow[0], "password"));
        }

        [Fact]
        public void J38_APaidPostShowsOnTheBoardAndCostsItsDiamonds()
        {
            SPlayer p = Player("poster");
            EnterHall("poster");
            uint unGem = CData.playerInfo.unRedGem;

            ClickHall("BottomContainer/BtnConversion");
            MessageboardPanel panel = null;
            Assert.True(Wait(() => (panel = UnityEngine.Object.FindObjectOfType<MessageboardPanel>()) != null));
            m_srv.Game.Step(0.2f);
            Assert.Empty(Shown<MessageboardPanelSubItem>());

            Child(panel, "MainPanel/BottomContainer/Input").GetComponent<UIInput>().value = "Anyone for the boss room?";
            Click(Child(panel, "MainPanel/BottomContainer/BtnSend"));
            MessageboardPanelSubItem post = null;
            Assert.True(Wait(() => (post = Shown<MessageboardPanelSubItem>().FirstOrDefault()) != null));
            Assert.Equal("Anyone for the boss room?", Label(post, "MsgLabel"));
            Assert.Equal("poster", Label(post, "Sprite_Name/Label"));
            Assert.Equal(unGem - 10, CData.playerInfo.unRedGem);
            Assert.Equal(server::GameServer.Player.START_RED_GEM - 10, p.unRedGem);
        }

        [Fact]
        public void APostWithoutTheDiamondsIsRefusedWithItsMessage()
        {
            SPlayer p = Player("broke");
            p.unRedGem = 5;
            EnterHall("broke");

            ClickHall("BottomContainer/BtnConversion");
            MessageboardPanel panel = null;
            Assert.True(Wait(() => (panel = UnityEngine.Object.FindObjectOfType<MessageboardPanel>()) != null));
            m_srv.Game.Step(0.2f);
            Child(panel, "MainPanel/BottomContainer/Input").GetComponent<UIInput>().value = "hello";
            Click(Child(panel, "MainPanel/BottomContainer/BtnSend"));
            Assert.True(Wait(() => ConfirmText() == "Not enough diamonds to post"));
            Assert.Equal(5u, p.unRedGem);
            Assert.Equal(5u, CData.playerInfo.unRedGem);
        }
    }
}
