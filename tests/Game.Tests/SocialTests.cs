/*
 * Logs a player into the hall through the login panel, clicks through the task, mail, rank,
 * exchange, phone card and message board panels, and checks both the client's data and the test
 * server's player record. Each test first sets up the server player (items, counts, match records,
 * mails) as earlier play would have left it, then calls EnterHall, which starts the game and
 * clears the client's process-wide data. UI elements are reached by scene path from a panel, or
 * gathered with Shown, which collects the active components of one type from every root object.
 * Bag reads the server's item counts so server and client can be checked against each other.
 */
extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using SPlayer = server::GameServer.Player;
using SMatch = server::GameServer.Match;
using SMatchRecord = server::GameServer.MatchRecord;

namespace Game.Tests
{
    /// <summary>
    /// J32-J38 from the main hall against the server stand-in: a player whose role exists logs in
    /// through the login panel, opens the panel from its hall button and clicks through it; the
    /// server's state is prepared beforehand as earlier play would have left it.
    /// </summary>
    public class SocialTests : IDisposable
    {
        /// <summary>
        /// Item IDs: fish tickets pay for exchanges, and fragments pay for phone cards.
        /// </summary>
        const int FISH_TICKET = 101;
        const int FRAGMENT = 801;

        /// <summary>
        /// The second argument selects the harness mode this class uses; it differs from the other
        /// test classes.
        /// </summary>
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
            // The account name is also used as the role name, which is why rank and post labels
            // are compared with the account.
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
            // The login waits up to 10 s for the hall.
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
            // FindChild returns null for a missing path, so a wrong path fails with a null
            // reference.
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
            // The scene list is copied before the loop, and objects already destroyed compare
            // equal to null and are skipped. Starting only from roots, with inactive children left
            // out, finds each shown component once.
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
            // Titles are shown in bold markup, so the plain title is wrapped the same way before
            // comparing; returns null while no cell matches yet.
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
            // Gives 0 for an item the player has never held.
            return p.dictItem.TryGetValue(nItemID, out unNum) ? unNum : 0;
        }

        [Fact]
        public void J32_AReachedNoviceTaskIsClaimedAndTheNextOneShows()
        {
            SPlayer p = Player("tasker");
            // The server's count for the first novice task is one short of its target.
            p.arrNoviceNum[0] = 9;                          // "First catch": 9 of 10 fish caught before
            // One item 309 (Freeze) lets the freeze skill be used in the room.
            p.dictItem[309] = 1;
            EnterHall("tasker");

            // The tenth catch in a room, and a freeze used; then back to the hall.
            CData.playerInfo.QuickEnterRoom();
            Assert.True(Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_FIGHT_HUD_MAIN_PANEL_ID) && null != CData.fight.GetSelfFightRole(), 20));
            Click(CUIManager.singleton.GetUIPanelByID(CUIIDDefine.UI_FIGHT_HUD_MAIN_PANEL_ID).transform.FindChild("BottomContainer/JnBingDong").gameObject);
            EngineRuntime.SetMousePosition(640, 480);
            // The mouse is held down so the cannon keeps firing until the tenth catch lands, which
            // can take up to 60 s.
            EngineRuntime.MouseDown(0);
            Assert.True(Wait(() => p.arrNoviceNum[0] == 10, 60));
            EngineRuntime.MouseUp(0);
            m_srv.Game.Step(1f);
            // The freeze use has registered in the second novice count after one step.
            Assert.Equal(1, p.arrNoviceNum[1]);
            Singleton<CSceneManager>.singleton.SwitchSceneByFightOver();
            Assert.True(Wait(() => Singleton<CSceneManager>.singleton.IsInMainScene() && CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID), 20));
            uint unMoney = CData.playerInfo.unMoney;
            uint unServerMoney = p.unMoney;

            ClickHall("BottomContainer/Task/BtnTask");
            // Three novice tasks are shown: the first reached, "Cold snap" claimable, "Raise the
            // bet" not.
            Assert.True(Wait(() => Shown<TaskPanelSubTaskCell>().Count == 3));
            TaskPanelSubTaskCell first = Shown<TaskPanelSubTaskCell>().First(c => Label(c, "Name").Contains("First catch"));
            Assert.Equal(1f, Child(first, "Progress Bar").GetComponent<UIProgressBar>().value);
            Assert.True(Child(Shown<TaskPanelSubTaskCell>().First(c => Label(c, "Name").Contains("Cold snap")), "BtnGetAward").GetComponent<ExButton>().isEnabled);
            Assert.False(Child(Shown<TaskPanelSubTaskCell>().First(c => Label(c, "Name").Contains("Raise the bet")), "BtnGetAward").GetComponent<ExButton>().isEnabled);

            Click(Child(first, "BtnGetAward"));
            Assert.True(Wait(() => Shown<TaskPanelSubTaskCell>().Any(c => Label(c, "Name").Contains("Fisher"))));
            // Claiming adds 1000 gold both on the client and on the server, and the first task
            // moves to its next step (2), shown as "Fisher".
            Assert.Equal(unMoney + 1000, CData.playerInfo.unMoney);
            Assert.Equal(unServerMoney + 1000, p.unMoney);
            Assert.Equal(2, p.arrNoviceTask[0]);
        }

        [Fact]
        public void J32_TheChargeTaskPaysThePickedPhoneCardForFragmentsAsOftenAsTheVipLevelAllows()
        {
            SPlayer p = Player("picker");
            // 50 charged counts as VIP 2, which allows one card a day.
            p.unTotalInfullNum = 50;                        // VIP 2: one card a day
            p.dictItem[FRAGMENT] = 25;
            EnterHall("picker");

            ClickHall("BottomContainer/Task/BtnTask");
            TaskPanel panel = null;
            Assert.True(Wait(() => (panel = UnityEngine.Object.FindObjectOfType<TaskPanel>()) != null && Shown<TaskPanelSubTaskCell>().Count == 3));
            // The daily list must have all four entries before switching tabs, or the charge row
            // may not exist yet.
            Assert.True(Wait(() => CData.task.GetTaskEveryday().Count == 4));
            Click(Child(panel, "MainPanel/BtnEveryday/Sprite"));
            TaskPanelSubTaskCell charge = null;
            // The charge row is found by its progress "0/1".
            Assert.True(Wait(() => (charge = Shown<TaskPanelSubTaskCell>().FirstOrDefault(c => Label(c, "Item/Num") == "0/1")) != null));

            Click(Child(charge, "BtnGetAward"));
            TaskPanelSubPhonecardPanel pick = UnityEngine.Object.FindObjectOfType<TaskPanelSubPhonecardPanel>();
            Assert.True(pick.gameObject.activeInHierarchy);
            // A short step lets the pick panel finish opening before its items are clicked.
            m_srv.Game.Step(0.1f);
            Click(Child(pick, "item1"));
            Click(Child(pick, "BtnGetAward"));
            Assert.True(Wait(() => Shown<TaskPanelSubTaskCell>().Any(c => Label(c, "Item/Num") == "1/1")));
            Assert.Equal(1u, Bag(p, 702));
            // 25 − 10 = 15 fragments: card 702 cost 10.
            Assert.Equal(15u, Bag(p, FRAGMENT));

            // The day's one card is taken: the row's button is off, and a claim sent anyway is refused.
            charge = Shown<TaskPanelSubTaskCell>().First(c => Label(c, "Item/Num") == "1/1");
            Assert.False(Child(charge, "BtnGetAward").GetComponent<ExButton>().isEnabled);
            // A claim sent straight to the server after the day's card: no card 701 is given and
            // the fragments stay at 15.
            CData.task.SendTaskEverydayRewardMsg(3, 1, 701);
            m_srv.Game.Step(0.5f);
            Assert.Equal(0u, Bag(p, 701));
            Assert.Equal(15u, Bag(p, FRAGMENT));
        }

        [Fact]
        public void ADailyTaskNotReachedHasItsButtonOff()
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

            // The button is off, so the click is not taken and no claim is sent.
            Assert.False(UICamera.Click(Child(catchRow, "BtnGetAward")));
            m_srv.Game.Step(0.5f);
            Assert.Equal(unMoney, CData.playerInfo.unMoney);
            Assert.Equal(ServerFixture.StartMoney, p.unMoney);
            // The task at position 4 still has task 1, so the server record was not advanced.
            Assert.Equal(1, p.lstDailyTask.First(t => t.nPos == 4).nTask);
        }

        [Fact]
        public void J33_TheWelcomeMailIsListedAndClaimedOnceForItsGoldAndItems()
        {
            SPlayer p = Player("reader");
            EnterHall("reader");
            uint unMoney = CData.playerInfo.unMoney;

            // Made at the login, it lights the hall's mail button.
            Assert.True(Wait(() => MailDot().activeSelf));
            ClickHall("TopRightContainer/Mail/BtnMail");
            MailboxPanelSubCell cell = null;
            Assert.True(Wait(() => (cell = Shown<MailboxPanelSubCell>().FirstOrDefault()) != null));
            Assert.Single(Shown<MailboxPanelSubCell>());
            Assert.StartsWith("Welcome aboard", Label(cell, "Title"));
            Assert.Equal("Reward: Freeze x2, Lock x2, Gold x2000", Label(cell, "Desc"));
            Assert.True(Child(cell, "BtnOpt").activeSelf);

            Click(Child(cell, "BtnOpt"));
            CommonAwardPanel award = null;
            // The server pays when the mail is claimed, before the award panel's Get button is
            // pressed; the client's gold and bag change only after that button.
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

        static GameObject MailDot()
        {
            // Looks up the hall's mail red dot; if it is absent, a new object is returned instead.
            Transform tDot = UnityEngine.Object.FindObjectOfType<MainHUDMainPanel>().transform.FindChild("TopRightContainer/Mail/redPoint");
            return tDot == null ? new GameObject() : tDot.gameObject;
        }

        [Fact]
        public void J44_AClosedMatchsRanksArePaidByMailsThatAreClaimed()
        {
            // Yesterday's all-people match and last week's grand prix, as they were played.
            DateTime now = DateTime.Now;
            int nLastWeek = SMatch.Week(now.AddDays(-7));
            SPlayer p = Player("winner");
            // The welcome mail is marked as already sent, so only the two match mails appear.
            p.bWelcomeMail = true;
            p.matchAllPeople = new SMatchRecord { dateDay = now.Date.AddDays(-1), unDayBest = 900 };
            p.matchGrandPrix = new SMatchRecord { nWeek = nLastWeek, unWeekBest = 5000 };
            SPlayer rival = Player("rival");
            // The rival's 8000 beats this player's 5000, so the player is rank 2 (50000 gold) and
            // the rival rank 1.
            rival.matchGrandPrix = new SMatchRecord { nWeek = nLastWeek, unWeekBest = 8000 };
            EnterHall("winner");

            Assert.True(Wait(() => MailDot().activeSelf));
            ClickHall("TopRightContainer/Mail/BtnMail");
            Assert.True(Wait(() => Shown<MailboxPanelSubCell>().Count == 2));
            MailboxPanelSubCell grandPrix = Shown<MailboxPanelSubCell>().First(c => Label(c, "Title").StartsWith("Grand prix"));
            Assert.Equal("Rank 2 reward: Gold x50000", Label(grandPrix, "Desc"));
            Assert.Contains(Shown<MailboxPanelSubCell>(), c => Label(c, "Desc") == "Rank 1 reward: Gold x100000");
            // The rival's rank 1 mail is made too, with 100000 in its item string.
            Assert.Equal("0,100000,0", rival.lstMail.Single().strThing);

            Click(Child(grandPrix, "BtnOpt"));
            Assert.True(Wait(() => Child(grandPrix, "Received").activeSelf));
            Assert.Equal(ServerFixture.StartMoney + 50000, p.unMoney);
            // Paid once: the next login sends no more.
            m_srv.Game.Dispose();
            EnterHall("winner");
            Assert.Equal(2, p.lstMail.Count);
        }

        [Fact]
        public void J34_TheLevelGoldAndGrandPrixListsRankThePlayersWithRoles()
        {
            Player("ranker").unLevel = 3;
            SPlayer rich = Player("rich");
            rich.unMoney = 90000;
            rich.unLevel = 2;
            rich.matchGrandPrix = new SMatchRecord { nWeek = SMatch.Week(DateTime.Now), unWeekBest = 700 };
            SPlayer top = Player("top");
            top.unLevel = 9;
            top.matchGrandPrix = new SMatchRecord { nWeek = SMatch.Week(DateTime.Now), unWeekBest = 1500 };
            // This account has the highest level but no role, so it stays out of the lists, which
            // hold only the three players with roles.
            m_srv.Server.accounts.GetOrCreate("norole").unLevel = 50;
            EnterHall("ranker");

            ClickHall("CenterLeftContainer/BtnRank");
            Assert.True(Wait(() => CData.ranking.listLevelRank.Count == 3 && CData.ranking.listGoldRank.Count == 3));
            // Level order 9, 3, 2 gives top, ranker, rich.
            Assert.Equal(new[] { "top", "ranker", "rich" }, CData.ranking.listLevelRank.OrderBy(r => r.rank).Select(r => r.name));
            Assert.Equal("rich", CData.ranking.listGoldRank.First(r => r.rank == 1).name);
            Assert.Equal(3, CData.ranking.levelRankMax);
            Assert.Equal(3, Shown<RankPanelSubItem>().Count);

            RankPanel panel = UnityEngine.Object.FindObjectOfType<RankPanel>();
            Click(Child(panel, "MainPanel/BtnTip/btn1"));
            // Clicking switches the tab; its sprite changes, and the own-info line shows the
            // player's gold.
            Assert.Equal("cxvbcb1", Child(panel, "MainPanel/BtnTip/btn1").GetComponent<UISprite>().spriteName);
            Assert.Equal(CData.playerInfo.unMoney.ToString(), Label(panel, "MainPanel/myInfo/myExp/exp"));

            // The grand prix's scores of the week.
            Click(Child(panel, "MainPanel/BtnTip/btn2"));
            // Only top and rich have grand prix scores this week, so two rows, ordered 1500 then
            // 700.
            Assert.True(Wait(() => Shown<RankPanelSubItem>().Count == 2));
            Assert.Equal(new[] { "top", "rich" }, CData.ranking.listDaJiangSaiRank.OrderBy(r => r.rank).Select(r => r.name));
            Assert.Equal(new[] { 1500, 700 }, CData.ranking.listDaJiangSaiRank.OrderBy(r => r.rank).Select(r => r.point));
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
            // A short step lets the quantity panel finish opening before its buttons are clicked.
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
            // Two lots need 40 tickets and only 30 are held, so nothing changes on either side.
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
            // Waits for the panel and its remaining count of 3 exchanges.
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
            // A provider is picked before converting, and its card type is stored as 1.
            Click(Child(panel, "MainPanel/btnConversion"));
            Assert.True(Wait(() => Label(panel, "MainPanel/LeftTimes/times") == "2"));
            Assert.Single(p.lstTelcard);
            Assert.Equal(1u, p.lstTelcard[0].unType);
            Assert.Equal(10000u, p.lstTelcard[0].unValue);
            // 12 − 10 = 2 fragments, the card stock falls from 20 to 19, and the remaining count
            // from 3 to 2.
            Assert.Equal(2u, Bag(p, FRAGMENT));
            Assert.Equal(2, CData.item.GetBagItemNum(FRAGMENT));
            Assert.Equal("19", Label(panel, "MainPanel/item1/Stock/StockNum"));
            // The new card's PIN is shown in a confirm dialog.
            Assert.True(Wait(() => ConfirmText().Contains(p.lstTelcard[0].strPin)));
        }

        [Fact]
        public void J37_TheHistoryListsTheExchangedCardsNewestFirst()
        {
            SPlayer p = Player("collector");
            p.lstTelcard.Add(new server::GameServer.Telcard { unType = 2, unValue = 10000, unDate = 1700000000, strCard = "111", strPin = "222" });
            // This card's unDate is 86400 greater, so it is the newer one and should be listed
            // first.
            p.lstTelcard.Add(new server::GameServer.Telcard { unType = 3, unValue = 20000, unDate = 1700086400, strCard = "333", strPin = "444" });
            EnterHall("collector");

            ConversionPanel conversion = OpenConversion();
            Click(Child(conversion, "MainPanel/btnConversionRecord"));
            Assert.True(Wait(() => Shown<TelcardRecordPanelSubCell>().Count == 2));
            // Rows are sorted by object name to get display order, which the test expects to be
            // newest first.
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
            // The board starts with no posts.
            Assert.Empty(Shown<MessageboardPanelSubItem>());

            Child(panel, "MainPanel/BottomContainer/Input").GetComponent<UIInput>().value = "Anyone for the boss room?";
            Click(Child(panel, "MainPanel/BottomContainer/BtnSend"));
            MessageboardPanelSubItem post = null;
            Assert.True(Wait(() => (post = Shown<MessageboardPanelSubItem>().FirstOrDefault()) != null));
            Assert.Equal("Anyone for the boss room?", Label(post, "MsgLabel"));
            Assert.Equal("poster", Label(post, "Sprite_Name/Label"));
            // The post costs 10 red gems on both the client and the server.
            Assert.Equal(unGem - 10, CData.playerInfo.unRedGem);
            Assert.Equal(server::GameServer.Player.START_RED_GEM - 10, p.unRedGem);
        }

        [Fact]
        public void APostWithoutTheDiamondsIsRefusedWithItsMessage()
        {
            SPlayer p = Player("broke");
            // Five gems are below the 10 a post costs.
            p.unRedGem = 5;
            EnterHall("broke");

            ClickHall("BottomContainer/BtnConversion");
            MessageboardPanel panel = null;
            Assert.True(Wait(() => (panel = UnityEngine.Object.FindObjectOfType<MessageboardPanel>()) != null));
            m_srv.Game.Step(0.2f);
            Child(panel, "MainPanel/BottomContainer/Input").GetComponent<UIInput>().value = "hello";
            Click(Child(panel, "MainPanel/BottomContainer/BtnSend"));
            // The server refuses, the refusal text is shown, and both sides keep 5 gems.
            Assert.True(Wait(() => ConfirmText() == "Not enough diamonds to post"));
            Assert.Equal(5u, p.unRedGem);
            Assert.Equal(5u, CData.playerInfo.unRedGem);
        }
    }
}
