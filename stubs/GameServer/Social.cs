// Stand-in for the game server: novice and daily tasks (with the phone-card pick), mail, rank
// lists, the fish-ticket exchange, the phone-card exchange and its history, and the message board.
// The rules come from the client's own config tables (data/Config), read here with System.Xml.
// Strings go out as fixed-width fields of the widths the client's CRecvSocial reads.
// A new account's first login finds the welcome mail in its box. When a match closes (the grand
// prix's week, an all-people match's day) its ranks are paid by mail, by the rank rows of its
// table, at the next login, sign-up or run's end. The rank lists: 0 level, 1 gold, 2 the grand
// prix's scores of the week, 3 today's champions: each fast match's winner with its points and the
// time it ended (kept while the server runs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Network;
using static GameServer.GameData;

namespace GameServer
{
    public class DailyTask
    {
        public int nPos;
        public int nGroup;
        public int nTask;
        public int nNum;
    }

    public class Mail
    {
        public uint unMailID;
        public int nType;
        public uint unMoney;
        public uint unStatus;
        public uint unRank;
        public uint unCreateTime;
        public string strContent = string.Empty;
        public string strThing = string.Empty;
    }

    public class Telcard
    {
        public uint unType;
        public uint unValue;
        public uint unDate;
        public string strCard = string.Empty;
        public string strPin = string.Empty;
    }

    public static class Social
    {
        const int LEN_NAME = 128;
        const int LEN_MAIL_TEXT = 128;
        const int LEN_RANK_INFO = 32;
        const int LEN_CARD = 32;
        const int LEN_BOARD_CONTENT = 256;
        // Rows one reply may carry, so it stays inside NetDefine.MAX_MSG_SIZE.
        const int MAX_MAIL_ROWS = 6;
        const int MAX_RANK_ROWS = 9;
        const int MAX_TELCARD_ROWS = 26;
        const int MAX_BOARD_ROWS = 5;

        // Novice task types (task_novice.xml type@typeid) and daily positions (position@id), by
        // what they count.
        const int NOVICE_CATCH = 1;
        const int NOVICE_USE_ITEM = 2;
        const int NOVICE_GUN_BET = 3;
        const int DAILY_SIGN_IN = 1;
        const int DAILY_SHARE = 2;
        const int DAILY_CATCH = 4;

        const int MAIL_NEWBIE = 0;
        const int MAIL_MATCH = 0;                           // the list the mailbox opens on
        const uint MAIL_UNCLAIMED = 0;
        const uint MAIL_CLAIMED = 1;
        const uint WELCOME_MONEY = 2000;
        const string WELCOME_THING = "309,2,0,310,2,0";
        const string WELCOME_TEXT = "Welcome aboard, captain! A gift to start with.";
        const string GRAND_PRIX_TEXT = "Grand prix: your rank of last week";
        const string ALL_PEOPLE_TEXT = "All-people match: your rank of {0:dd/M}";

        const int RANK_LEVEL = 0;
        const int RANK_GOLD = 1;
        const int RANK_GRAND_PRIX = 2;
        const int RANK_CHAMPION = 3;

        // Phone-card exchange answers; ConversionPanel shows conversion_failed_<n> for them.
        const uint CARD_OUT_OF_STOCK = 1;
        const uint CARD_NOT_ENOUGH_ITEMS = 2;
        const uint CARD_NO_TIMES_LEFT = 3;
        const uint CARD_UNKNOWN = 4;
        const uint CARD_VIP_TOO_LOW = 5;
        const uint CARD_TIMES_PER_DAY = 3;
        const uint CARD_STOCK = 20;
        static readonly uint[] s_arrCarrier = { 1, 2, 3 };

        // Message-board answers (stMsgReq.ucode).
        const uint BOARD_OK = 0;
        const uint BOARD_ERROR = 1;
        const uint BOARD_NO_GEMS = 2;
        const uint BOARD_NO_ITEMS = 3;

        class RankRow
        {
            public Player p;
            public int nPoint;
            public DateTime time;
        }

        class Post
        {
            public int nIndex;
            public string strName;
            public int nVip;
            public string strContent;
            public int nSex;
        }

        /// <summary>
        /// What one server holds for all its players: the card stock and the board.
        /// </summary>
        class World
        {
            public readonly Dictionary<(uint, uint), uint> dictStock = new Dictionary<(uint, uint), uint>();
            public readonly List<Post> lstPost = new List<Post>();
            public readonly List<RankRow> lstChampion = new List<RankRow>();
            public readonly Random rnd = new Random();
            public int nNextPost = 1;
        }

        static readonly ConditionalWeakTable<GameServer, World> s_world = new ConditionalWeakTable<GameServer, World>();

        static World WorldOf(Session session)
        {
            return WorldOf(session.server);
        }

        static World WorldOf(GameServer server)
        {
            return s_world.GetValue(server, s => new World());
        }

        static uint Now()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        //-------------------------------------------------------------
        // Tasks
        //-------------------------------------------------------------
        static XElement NoviceTask(int nType, int nTaskID)
        {
            XElement type = Rows("task_novice.xml").FirstOrDefault(t => Attr(t, "typeid") == nType);
            return type == null ? null : type.Elements().FirstOrDefault(t => Attr(t, "id") == nTaskID);
        }

        /// <summary>
        /// The task after nTaskID in the file order of its type or group; 0 after the last.
        /// </summary>
        static int NextTask(XElement parent, string strIdAttr, int nTaskID)
        {
            XElement next = parent.Elements().SkipWhile(t => Attr(t, strIdAttr) != nTaskID).Skip(1).FirstOrDefault();
            return next == null ? 0 : Attr(next, strIdAttr);
        }

        static void EnsureNovice(Player p)
        {
            if (p.arrNoviceTask != null)
            {
                return;
            }
            p.arrNoviceTask = new int[3];
            for (int nType = 1; nType <= 3; ++nType)
            {
                XElement type = Rows("task_novice.xml").FirstOrDefault(t => Attr(t, "typeid") == nType);
                XElement first = type == null ? null : type.Elements().FirstOrDefault();
                p.arrNoviceTask[nType - 1] = Attr(first, "id");
            }
        }

        static int NoviceNum(Player p, int nType)
        {
            return nType == NOVICE_GUN_BET ? (int)p.unGunBetValue : p.arrNoviceNum[nType - 1];
        }

        static XElement DailyGroup(int nPos, int nGroup)
        {
            XElement pos = Rows("task_everyday.xml").FirstOrDefault(e => e.Name == "position" && Attr(e, "id") == nPos);
            return pos == null ? null : pos.Elements().FirstOrDefault(g => Attr(g, "id") == nGroup);
        }

        /// <summary>
        /// A new day deals each position one group open at the player's level, picked by weight,
        /// starting at its first task.
        /// </summary>
        static void EnsureDaily(Player p)
        {
            if (p.dateDaily == DateTime.Now.Date)
            {
                return;
            }
            p.dateDaily = DateTime.Now.Date;
            p.lstDailyTask.Clear();
            foreach (XElement pos in Rows("task_everyday.xml").Where(e => e.Name == "position"))
            {
                List<XElement> lstGroup = pos.Elements().Where(g => Attr(g, "openlev") <= p.unLevel && Attr(g, "weight") > 0).ToList();
                int nRoll = Random.Shared.Next(Math.Max(1, lstGroup.Sum(g => Attr(g, "weight"))));
                foreach (XElement group in lstGroup)
                {
                    nRoll -= Attr(group, "weight");
                    if (nRoll < 0)
                    {
                        p.lstDailyTask.Add(new DailyTask { nPos = Attr(pos, "id"), nGroup = Attr(group, "id"), nTask = Attr(group.Elements().FirstOrDefault(), "taskid") });
                        break;
                    }
                }
            }
        }

        static XElement DailyTaskConfig(DailyTask task)
        {
            XElement group = DailyGroup(task.nPos, task.nGroup);
            return group == null ? null : group.Elements().FirstOrDefault(t => Attr(t, "taskid") == task.nTask);
        }

        /// <summary>
        /// 360 → stTaskNewerWhether {i32 result}: 1 once every novice type is done.
        /// </summary>
        public static void OnTaskNewerWhether(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureNovice(p);
            NetMsgBase msg = Session.NewMsg(360);
            msg.WriteInt(p.arrNoviceTask.All(n => n == 0) ? 1 : 0);
            session.Send(msg);
        }

        /// <summary>
        /// 361 → stTaskNewer: the current task of each novice type and its progress.
        /// </summary>
        public static void OnTaskNewer(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureNovice(p);
            NetMsgBase msg = Session.NewMsg(361);
            for (int nType = 1; nType <= 3; ++nType)
            {
                msg.WriteInt(p.arrNoviceTask[nType - 1]);
                msg.WriteInt(NoviceNum(p, nType));
            }
            session.Send(msg);
        }

        /// <summary>
        /// 362 → stTaskEveryDay {u32 count; {i32 group, i32 task, i32 num}} in position order.
        /// </summary>
        public static void OnTaskEveryday(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureDaily(p);
            NetMsgBase msg = Session.NewMsg(362);
            msg.WriteUInt((uint)p.lstDailyTask.Count);
            foreach (DailyTask task in p.lstDailyTask)
            {
                msg.WriteInt(task.nGroup);
                msg.WriteInt(task.nTask);
                msg.WriteInt(task.nNum);
            }
            session.Send(msg);
        }

        /// <summary>
        /// 363 {i32 type, i32 taskID} → stTaskNewerReward {i32 result, u32 type}. The type's current
        /// task must be the one named and reached; its reward is paid and the next task begins.
        /// </summary>
        public static void OnTaskNewerReward(Session session, NetMsgBase req)
        {
            int nType = req.ReadInt();
            int nTaskID = req.ReadInt();
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureNovice(p);
            XElement task = nType >= 1 && nType <= 3 && nTaskID != 0 && p.arrNoviceTask[nType - 1] == nTaskID ? NoviceTask(nType, nTaskID) : null;
            bool bOk = task != null && NoviceNum(p, nType) >= Attr(task, "value");
            if (bOk)
            {
                GiveItem(p, Attr(task, "itemid"), Attr(task, "num"));
                p.arrNoviceTask[nType - 1] = NextTask(task.Parent, "id", nTaskID);
                p.arrNoviceNum[nType - 1] = 0;
                session.server.accounts.Save();
            }
            NetMsgBase msg = Session.NewMsg(363);
            msg.WriteInt(bOk ? 0 : 1);
            msg.WriteUInt((uint)nType);
            session.Send(msg);
        }

        /// <summary>
        /// 364 {i32 position, i32 taskID, i32 cardID} → stTaskEveryDayReward {i32 result, u32
        /// position}. A task that needs items (the phone-card pick) costs its count of them, pays
        /// the picked card of task_everyday.xml's phonecard list and can be claimed as often a day
        /// as the VIP level's excharge_card allows; any other task pays once reached and moves on.
        /// </summary>
        public static void OnTaskEverydayReward(Session session, NetMsgBase req)
        {
            int nPos = req.ReadInt();
            int nTaskID = req.ReadInt();
            int nCardID = req.ReadInt();
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureDaily(p);
            DailyTask daily = p.lstDailyTask.FirstOrDefault(t => t.nPos == nPos);
            XElement task = daily != null && nTaskID != 0 && daily.nTask == nTaskID ? DailyTaskConfig(daily) : null;
            bool bOk = false;
            if (task != null && task.Attribute("needitem") != null)
            {
                int nNeedItem = Attr(task, "needitem");
                XElement vip = Rows("vip.xml").FirstOrDefault(v => Attr(v, "lv") == VipLevel(p));
                bool bCard = Rows("task_everyday.xml").Any(e => e.Name == "phonecard" && Attr(e, "id") == nCardID);
                bOk = bCard && daily.nNum < Attr(vip, "excharge_card") && ItemNum(p, nNeedItem) >= Attr(task, "num");
                if (bOk)
                {
                    GiveItem(p, nNeedItem, -Attr(task, "num"));
                    GiveItem(p, nCardID, Attr(task, "rewardNum"));
                    daily.nNum++;
                }
            }
            else if (task != null && daily.nNum >= Attr(task, "num"))
            {
                bOk = true;
                GiveItem(p, Attr(task, "rewardId"), Attr(task, "rewardNum"));
                daily.nTask = NextTask(task.Parent, "taskid", nTaskID);
                daily.nNum = 0;
            }
            if (bOk)
            {
                session.server.accounts.Save();
            }
            NetMsgBase msg = Session.NewMsg(364);
            msg.WriteInt(bOk ? 0 : 1);
            msg.WriteUInt((uint)nPos);
            session.Send(msg);
        }

        /// <summary>
        /// Counts a caught fish for the novice catch task and the daily catch tasks (a task naming
        /// a monsterid counts only that fish type).
        /// </summary>
        public static void OnFishCaught(Player p, int nFishType)
        {
            EnsureNovice(p);
            EnsureDaily(p);
            p.arrNoviceNum[NOVICE_CATCH - 1]++;
            foreach (DailyTask task in p.lstDailyTask.Where(t => t.nPos == DAILY_CATCH))
            {
                int nMonster = Attr(DailyTaskConfig(task), "monsterid");
                if (nMonster == 0 || nMonster == nFishType)
                {
                    task.nNum++;
                }
            }
        }

        /// <summary>
        /// Counts a fight item used for the novice item task.
        /// </summary>
        public static void OnItemUsed(Player p)
        {
            EnsureNovice(p);
            p.arrNoviceNum[NOVICE_USE_ITEM - 1]++;
        }

        /// <summary>
        /// Today's sign-in or a share counts for its daily task.
        /// </summary>
        public static void OnSignIn(Player p)
        {
            CountDaily(p, DAILY_SIGN_IN);
        }

        public static void OnShare(Player p)
        {
            CountDaily(p, DAILY_SHARE);
        }

        static void CountDaily(Player p, int nPos)
        {
            EnsureDaily(p);
            foreach (DailyTask task in p.lstDailyTask.Where(t => t.nPos == nPos))
            {
                task.nNum++;
            }
        }

        //-------------------------------------------------------------
        // Mail
        //-------------------------------------------------------------

        /// <summary>
        /// Puts a mail in the player's box and tells the player, if online, with
        /// LOBBY_NEW_MAIL_NOTICE {i32 type}. strThing lists "itemID,count,days" triples.
        /// </summary>
        public static void SendMail(GameServer server, Player p, int nType, uint unMoney, string strThing, uint unRank, string strContent)
        {
            lock (p.lstMail)
            {
                p.lstMail.Add(new Mail { unMailID = p.unNextMailID++, nType = nType, unMoney = unMoney, unRank = unRank, unCreateTime = Now(), strContent = strContent, strThing = strThing ?? string.Empty });
            }
            server.accounts.Save();
            Session session = server.FindSession(p);
            if (session != null)
            {
                NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_NEW_MAIL_NOTICE);
                msg.WriteInt(nType);
                session.Send(msg);
            }
        }

        /// <summary>
        /// A new player's first login finds the newbie gift.
        /// </summary>
        public static void EnsureWelcomeMail(Session session, Player p)
        {
            if (p.bWelcomeMail)
            {
                return;
            }
            p.bWelcomeMail = true;
            SendMail(session.server, p, MAIL_NEWBIE, WELCOME_MONEY, WELCOME_THING, 0, WELCOME_TEXT);
        }

        /// <summary>
        /// Mails the rank rewards of the matches closed since the last call (see the top): the grand
        /// prix's of last week, once a player, and the all-people match's of each day before today,
        /// whose best scores then count no more.
        /// </summary>
        public static void SendMatchRewards(GameServer server)
        {
            lock (Match.s_lock)
            {
                DateTime today = DateTime.Now.Date;
                int nWeek = Match.Week(today);
                int nLastWeek = Match.PreviousWeek(nWeek);
                List<Player> lstPlayer = server.accounts.GetAll();
                List<Player> lstWeek = lstPlayer.Where(p => Match.LastWeekBest(p.matchGrandPrix, nWeek) > 0)
                    .OrderByDescending(p => Match.LastWeekBest(p.matchGrandPrix, nWeek)).ThenBy(p => p.nUserID).ToList();
                for (int i = 0; i < lstWeek.Count; ++i)
                {
                    if (lstWeek[i].nGrandPrixRewardWeek != nLastWeek)
                    {
                        lstWeek[i].nGrandPrixRewardWeek = nLastWeek;
                        MailRankReward(server, lstWeek[i], "grand_Prix.xml", i + 1, GRAND_PRIX_TEXT);
                        server.accounts.Save();
                    }
                }
                foreach (IGrouping<DateTime, Player> day in lstPlayer.Where(p => p.matchAllPeople.dateDay < today && p.matchAllPeople.unDayBest > 0).GroupBy(p => p.matchAllPeople.dateDay))
                {
                    List<Player> lstDay = day.OrderByDescending(p => p.matchAllPeople.unDayBest).ThenBy(p => p.nUserID).ToList();
                    for (int i = 0; i < lstDay.Count; ++i)
                    {
                        lstDay[i].matchAllPeople.unDayBest = 0;
                        MailRankReward(server, lstDay[i], "allpeople_game.xml", i + 1, string.Format(ALL_PEOPLE_TEXT, day.Key));
                    }
                    server.accounts.Save();
                }
            }
        }

        /// <summary>
        /// The reward of the table's rank row that holds the rank, as a mail naming the rank.
        /// </summary>
        static void MailRankReward(GameServer server, Player p, string strTable, int nRank, string strContent)
        {
            XElement rank = Config(strTable).Descendants("rank").FirstOrDefault(r => Attr(r, "rankup") <= nRank && nRank <= Attr(r, "rankdowm"));
            XElement reward = rank == null ? null : rank.Element("reward");
            if (reward != null)
            {
                SendMail(server, p, MAIL_MATCH, 0, Attr(reward, "itemid") + "," + Attr(reward, "num") + ",0", (uint)nRank, strContent);
            }
        }

        /// <summary>
        /// The mails of a type as the client orders them: unclaimed first, newer first.
        /// </summary>
        static List<Mail> MailsOf(Player p, int nType)
        {
            lock (p.lstMail)
            {
                return p.lstMail.Where(m => m.nType == nType).OrderBy(m => m.unStatus == MAIL_UNCLAIMED ? 0 : 1).ThenByDescending(m => m.unCreateTime).ThenByDescending(m => m.unMailID).ToList();
            }
        }

        /// <summary>
        /// 370 {i32 type} → stRequestMailsNum {i32 num, i32 type}.
        /// </summary>
        public static void OnRequestMailsNum(Session session, NetMsgBase req)
        {
            int nType = req.ReadInt();
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            NetMsgBase msg = Session.NewMsg(370);
            msg.WriteInt(MailsOf(p, nType).Count);
            msg.WriteInt(nType);
            session.Send(msg);
        }

        /// <summary>
        /// 371 {i32 begin, i32 end, i32 type} → stRequestMails with the mails at begin..end, both
        /// included.
        /// </summary>
        public static void OnRequestMails(Session session, NetMsgBase req)
        {
            int nBegin = Math.Max(0, req.ReadInt());
            int nEnd = req.ReadInt();
            int nType = req.ReadInt();
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            List<Mail> lstMail = MailsOf(p, nType).Skip(nBegin).Take(Math.Min(nEnd - nBegin + 1, MAX_MAIL_ROWS)).ToList();
            NetMsgBase msg = Session.NewMsg(371);
            msg.WriteInt(0);
            msg.WriteInt(nType);
            msg.WriteUInt((uint)lstMail.Count);
            foreach (Mail mail in lstMail)
            {
                msg.WriteUInt(mail.unMailID);
                msg.WriteInt(mail.nType);
                msg.WriteUInt(mail.unMoney);
                msg.WriteUInt(mail.unStatus);
                msg.WriteUInt(mail.unRank);
                msg.WriteUInt(mail.unCreateTime);
                msg.WriteMultiByte(mail.strContent, LEN_MAIL_TEXT, NetDefine.PAGE_CODE);
                msg.WriteMultiByte(mail.strThing, LEN_MAIL_TEXT, NetDefine.PAGE_CODE);
            }
            session.Send(msg);
        }

        /// <summary>
        /// 372 {u32 mailID} → stPickUpMail {i32 result, u32 mailID}: an unclaimed mail pays its
        /// money and items and is marked claimed.
        /// </summary>
        public static void OnPickUpMail(Session session, NetMsgBase req)
        {
            uint unMailID = req.ReadUInt32();
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            Mail mail;
            lock (p.lstMail)
            {
                mail = p.lstMail.FirstOrDefault(m => m.unMailID == unMailID && m.unStatus == MAIL_UNCLAIMED);
                if (mail != null)
                {
                    mail.unStatus = MAIL_CLAIMED;
                }
            }
            if (mail != null)
            {
                GiveItem(p, ITEM_MONEY, mail.unMoney);
                string[] arrThing = mail.strThing.Split(',', StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i + 1 < arrThing.Length; i += 3)
                {
                    GiveItem(p, int.Parse(arrThing[i]), int.Parse(arrThing[i + 1]));
                }
                session.server.accounts.Save();
            }
            NetMsgBase msg = Session.NewMsg(372);
            msg.WriteInt(mail != null ? 0 : 1);
            msg.WriteUInt(unMailID);
            session.Send(msg);
        }

        //-------------------------------------------------------------
        // Rank lists
        //-------------------------------------------------------------

        /// <summary>
        /// A board (see the top) from the players with a role: level (then experience), gold, or
        /// the grand prix's score of the week; or today's champions, the latest first.
        /// </summary>
        static List<RankRow> Board(Session session, int nType)
        {
            IEnumerable<Player> players = session.server.accounts.GetAll().Where(p => p.bRoleCreated);
            int nWeek = Match.Week(DateTime.Now);
            if (nType == RANK_LEVEL)
            {
                players = players.OrderByDescending(p => p.unLevel).ThenByDescending(p => p.unExperience).ThenBy(p => p.nUserID);
            }
            else if (nType == RANK_GOLD)
            {
                players = players.OrderByDescending(p => p.unMoney).ThenBy(p => p.nUserID);
            }
            else if (nType == RANK_GRAND_PRIX)
            {
                players = players.Where(p => p.matchGrandPrix.nWeek == nWeek && p.matchGrandPrix.unWeekBest > 0).OrderByDescending(p => p.matchGrandPrix.unWeekBest).ThenBy(p => p.nUserID);
            }
            else
            {
                World world = WorldOf(session);
                lock (world)
                {
                    return nType == RANK_CHAMPION ? Enumerable.Reverse(world.lstChampion).Where(c => c.time.Date == DateTime.Now.Date).ToList() : new List<RankRow>();
                }
            }
            return players.Select(p => new RankRow { p = p, nPoint = nType == RANK_GRAND_PRIX ? (int)p.matchGrandPrix.unWeekBest : 0 }).ToList();
        }

        /// <summary>
        /// A fast match's winner (Match) joins today's champions.
        /// </summary>
        public static void OnFastMatchWon(GameServer server, Player p, uint unPoint)
        {
            World world = WorldOf(server);
            lock (world)
            {
                world.lstChampion.Add(new RankRow { p = p, nPoint = (int)unPoint, time = DateTime.Now });
            }
        }

        /// <summary>
        /// 470 {i32 type} → stRankingListNum {i32 num, i32 type}.
        /// </summary>
        public static void OnRankingListNum(Session session, NetMsgBase req)
        {
            int nType = req.ReadInt();
            NetMsgBase msg = Session.NewMsg(470);
            msg.WriteInt(Board(session, nType).Count);
            msg.WriteInt(nType);
            session.Send(msg);
        }

        /// <summary>
        /// 471 {i32 begin, i32 end, i32 type} → stRankingListInfo with ranks begin+1..end.
        /// </summary>
        public static void OnRankingListInfo(Session session, NetMsgBase req)
        {
            int nBegin = Math.Max(0, req.ReadInt());
            int nEnd = req.ReadInt();
            int nType = req.ReadInt();
            List<RankRow> lstRow = Board(session, nType).Skip(nBegin).Take(Math.Min(nEnd - nBegin, MAX_RANK_ROWS)).ToList();
            NetMsgBase msg = Session.NewMsg(471);
            msg.WriteInt(0);
            msg.WriteInt(nType);
            msg.WriteUInt((uint)lstRow.Count);
            for (int i = 0; i < lstRow.Count; ++i)
            {
                Player p = lstRow[i].p;
                msg.WriteInt(nType);
                msg.WriteInt(nBegin + i + 1);
                msg.WriteMultiByte(p.strName, LEN_NAME, NetDefine.PAGE_CODE);
                msg.WriteInt((int)p.unLevel);
                msg.WriteInt((int)p.unExperience);
                msg.WriteInt((int)p.unMoney);
                msg.WriteInt(lstRow[i].nPoint);
                msg.WriteInt(0);                        // yellowType
                msg.WriteInt(0);                        // yellowLevel
                msg.WriteInt(VipLevel(p));
                msg.WriteMultiByte(nType == RANK_CHAMPION ? lstRow[i].time.ToString("HH:mm") : string.Empty, LEN_RANK_INFO, NetDefine.PAGE_CODE);
                msg.WriteInt(0);                        // infullBgId
                msg.WriteInt((int)p.unSex);
            }
            session.Send(msg);
        }

        //-------------------------------------------------------------
        // Fish-ticket exchange
        //-------------------------------------------------------------

        /// <summary>
        /// LOBBY_INIT_EXCHANGE_FISH_TICKET_REQ → stInitExchangeFishTicket: exchange.xml's rows as
        /// {u32 item, u32 num, u32 cost}.
        /// </summary>
        public static void OnInitExchangeFishTicket(Session session, NetMsgBase req)
        {
            List<XElement> lstRow = Rows("exchange.xml").ToList();
            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_INIT_EXCHANGE_FISH_TICKET_REQ);
            msg.WriteUInt(0);
            msg.WriteUInt((uint)lstRow.Count);
            foreach (XElement row in lstRow)
            {
                msg.WriteUInt((uint)Attr(row, "item"));
                msg.WriteUInt((uint)Attr(row, "num"));
                msg.WriteUInt((uint)Attr(row, "neednum"));
            }
            session.Send(msg);
        }

        /// <summary>
        /// 78 {u32 item, u32 times} → stExchangeFishTicket {result, item, num, cost item, cost}:
        /// the row's price times over is taken and its amount times over given.
        /// </summary>
        public static void OnExchangeFishTicket(Session session, NetMsgBase req)
        {
            int nItemID = (int)req.ReadUInt32();
            uint unTimes = req.ReadUInt32();
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            XElement row = Rows("exchange.xml").FirstOrDefault(r => Attr(r, "item") == nItemID);
            long lCost = (long)Attr(row, "neednum") * unTimes;
            long lNum = (long)Attr(row, "num") * unTimes;
            bool bOk = row != null && unTimes > 0 && lNum <= uint.MaxValue && ItemNum(p, Attr(row, "needitem")) >= lCost;
            if (bOk)
            {
                GiveItem(p, Attr(row, "needitem"), -lCost);
                GiveItem(p, nItemID, lNum);
                session.server.accounts.Save();
            }
            NetMsgBase msg = Session.NewMsg(78);
            msg.WriteUInt(bOk ? 0u : 1u);
            msg.WriteUInt((uint)nItemID);
            msg.WriteUInt(bOk ? (uint)lNum : 0);
            msg.WriteUInt((uint)Attr(row, "needitem"));
            msg.WriteUInt(bOk ? (uint)lCost : 0);
            session.Send(msg);
        }

        //-------------------------------------------------------------
        // Phone-card exchange and history
        //-------------------------------------------------------------
        static void EnsureTelcardDay(Player p)
        {
            if (p.dateTelcard != DateTime.Now.Date)
            {
                p.dateTelcard = DateTime.Now.Date;
                p.unTelcardToday = 0;
            }
        }

        /// <summary>
        /// The server's cards: CARD_STOCK of every phonecard.xml value for each carrier.
        /// </summary>
        static uint Stock(World world, uint unCarrier, uint unValue)
        {
            uint unStock;
            return world.dictStock.TryGetValue((unCarrier, unValue), out unStock) ? unStock : CARD_STOCK;
        }

        /// <summary>
        /// CHARGE_CARD_STORAGE_REQ → stTelcardStorage {u32 exchanges left today, u32 count; {u32
        /// carrier, u32 value, u32 stock}}.
        /// </summary>
        public static void OnTelcardStorage(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureTelcardDay(p);
            World world = WorldOf(session);
            List<uint> lstValue = Rows("phonecard.xml").Select(c => (uint)Attr(c, "value")).Distinct().ToList();
            NetMsgBase msg = Session.NewMsg(MSGFILTER.CHARGE_CARD_STORAGE_REQ);
            msg.WriteUInt(CARD_TIMES_PER_DAY - Math.Min(p.unTelcardToday, CARD_TIMES_PER_DAY));
            msg.WriteUInt((uint)(lstValue.Count * s_arrCarrier.Length));
            lock (world)
            {
                foreach (uint unCarrier in s_arrCarrier)
                {
                    foreach (uint unValue in lstValue)
                    {
                        msg.WriteUInt(unCarrier);
                        msg.WriteUInt(unValue);
                        msg.WriteUInt(Stock(world, unCarrier, unValue));
                    }
                }
            }
            session.Send(msg);
        }

        /// <summary>
        /// CHARGE_CARD_EXCHANGE_REQ {u32 carrier, u32 value} → stExchangeTelCard with the card
        /// given, or a CARD_* result and no card. The card's VIP level, today's exchanges, its
        /// fragments and the stock are checked in that order.
        /// </summary>
        public static void OnExchangeTelCard(Session session, NetMsgBase req)
        {
            uint unCarrier = req.ReadUInt32();
            uint unValue = req.ReadUInt32();
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureTelcardDay(p);
            World world = WorldOf(session);
            XElement card = Rows("phonecard.xml").FirstOrDefault(c => Attr(c, "value") == unValue);
            Telcard given = null;
            uint unResult;
            lock (world)
            {
                if (card == null || !s_arrCarrier.Contains(unCarrier))
                {
                    unResult = CARD_UNKNOWN;
                }
                else if (VipLevel(p) < Attr(card, "minvip"))
                {
                    unResult = CARD_VIP_TOO_LOW;
                }
                else if (p.unTelcardToday >= CARD_TIMES_PER_DAY)
                {
                    unResult = CARD_NO_TIMES_LEFT;
                }
                else if (ItemNum(p, Attr(card, "require_itemID")) < Attr(card, "require_itemNum"))
                {
                    unResult = CARD_NOT_ENOUGH_ITEMS;
                }
                else if (Stock(world, unCarrier, unValue) == 0)
                {
                    unResult = CARD_OUT_OF_STOCK;
                }
                else
                {
                    unResult = 0;
                    world.dictStock[(unCarrier, unValue)] = Stock(world, unCarrier, unValue) - 1;
                    GiveItem(p, Attr(card, "require_itemID"), -Attr(card, "require_itemNum"));
                    p.unTelcardToday++;
                    given = new Telcard { unType = unCarrier, unValue = unValue, unDate = Now(), strCard = Digits(world.rnd, 13), strPin = Digits(world.rnd, 12) };
                    p.lstTelcard.Add(given);
                }
            }
            if (given != null)
            {
                session.server.accounts.Save();
            }
            SendTelcards(session, MSGFILTER.CHARGE_CARD_EXCHANGE_REQ, unResult, given == null ? new List<Telcard>() : new List<Telcard> { given });
        }

        /// <summary>
        /// CHARGE_CARD_EXCHANGE_QUERY_REQ → stExchangeTelCard with the player's latest cards, oldest
        /// first.
        /// </summary>
        public static void OnExchangeTelCardRecord(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            SendTelcards(session, MSGFILTER.CHARGE_CARD_EXCHANGE_QUERY_REQ, 0, p.lstTelcard.Skip(Math.Max(0, p.lstTelcard.Count - MAX_TELCARD_ROWS)).ToList());
        }

        static void SendTelcards(Session session, MSGFILTER eId, uint unResult, List<Telcard> lstCard)
        {
            NetMsgBase msg = Session.NewMsg(eId);
            msg.WriteUInt(unResult);
            msg.WriteUInt((uint)lstCard.Count);
            foreach (Telcard card in lstCard)
            {
                msg.WriteUInt(card.unType);
                msg.WriteUInt(card.unValue);
                msg.WriteUInt(card.unDate);
                msg.WriteMultiByte(card.strCard, LEN_CARD, NetDefine.PAGE_CODE);
                msg.WriteMultiByte(card.strPin, LEN_CARD, NetDefine.PAGE_CODE);
            }
            session.Send(msg);
        }

        static string Digits(Random rnd, int nLen)
        {
            char[] arr = new char[nLen];
            for (int i = 0; i < nLen; ++i)
            {
                arr[i] = (char)('0' + rnd.Next(10));
            }
            return new string(arr);
        }

        //-------------------------------------------------------------
        // Message board
        //-------------------------------------------------------------

        /// <summary>
        /// LOBBY_PLAYER_MESSAGE_LIST_REQ {u16 start, u16 end} → stMessageBoard {u32 total, u32
        /// count; posts start..end, both included, newest first}.
        /// </summary>
        public static void OnPlayerMessageList(Session session, NetMsgBase req)
        {
            int nStart = req.ReadUInt16();
            int nEnd = req.ReadUInt16();
            World world = WorldOf(session);
            List<Post> lstPost;
            int nTotal;
            lock (world)
            {
                nTotal = world.lstPost.Count;
                lstPost = Enumerable.Reverse(world.lstPost).Skip(nStart).Take(Math.Min(nEnd - nStart + 1, MAX_BOARD_ROWS)).ToList();
            }
            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_PLAYER_MESSAGE_LIST_REQ);
            msg.WriteUInt((uint)nTotal);
            msg.WriteUInt((uint)lstPost.Count);
            foreach (Post post in lstPost)
            {
                msg.WriteInt(post.nIndex);
                msg.WriteMultiByte(post.strName, LEN_NAME, NetDefine.PAGE_CODE);
                msg.WriteInt(post.nVip);
                msg.WriteInt(0);                        // platformVipLevel
                msg.WriteInt(0);                        // platformVipType
                msg.WriteMultiByte(post.strContent, LEN_BOARD_CONTENT, NetDefine.PAGE_CODE);
                msg.WriteInt(post.nSex);
            }
            session.Send(msg);
        }

        /// <summary>
        /// LOBBY_PLAYER_MESSAGE_REQ {u16 cost key, char[256] text} → stMsgReq {u32 code, u32 cost
        /// key}. The msgboard.xml row of that itemkey is the price; a paid post goes on the board
        /// and to every other player online as LOBBY_SYNC_PLAYER_MESSAGE_NOTICE.
        /// </summary>
        public static void OnPlayerMessage(Session session, NetMsgBase req)
        {
            int nKey = req.ReadUInt16();
            string strContent = req.ReadMultiByte(LEN_BOARD_CONTENT, NetDefine.PAGE_CODE);
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            XElement cost = Rows("msgboard.xml").FirstOrDefault(c => Attr(c, "itemkey") == nKey);
            uint unCode = BOARD_OK;
            if (cost == null || string.IsNullOrWhiteSpace(strContent))
            {
                unCode = BOARD_ERROR;
            }
            else if (ItemNum(p, Attr(cost, "itemid")) < Attr(cost, "num"))
            {
                unCode = Attr(cost, "itemid") == ITEM_GEM ? BOARD_NO_GEMS : BOARD_NO_ITEMS;
            }

            Post post = null;
            if (unCode == BOARD_OK)
            {
                GiveItem(p, Attr(cost, "itemid"), -Attr(cost, "num"));
                session.server.accounts.Save();
                World world = WorldOf(session);
                lock (world)
                {
                    post = new Post { nIndex = world.nNextPost++, strName = p.strName, nVip = VipLevel(p), strContent = strContent, nSex = (int)p.unSex };
                    world.lstPost.Add(post);
                }
            }
            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_PLAYER_MESSAGE_REQ);
            msg.WriteUInt(unCode);
            msg.WriteUInt((uint)nKey);
            session.Send(msg);

            if (post == null)
            {
                return;
            }
            foreach (Session other in session.server.GetSessions().Where(s => s != session && s.player != null))
            {
                NetMsgBase notice = Session.NewMsg(MSGFILTER.LOBBY_SYNC_PLAYER_MESSAGE_NOTICE);
                notice.WriteInt(post.nIndex);
                notice.WriteMultiByte(post.strName, LEN_NAME, NetDefine.PAGE_CODE);
                notice.WriteInt(post.nVip);
                notice.WriteInt(0);
                notice.WriteInt(0);
                notice.WriteMultiByte(post.strContent, LEN_BOARD_CONTENT, NetDefine.PAGE_CODE);
                notice.WriteInt(p.nUserID);
                notice.WriteInt(post.nSex);
                other.Send(notice);
            }
        }
    }
}
