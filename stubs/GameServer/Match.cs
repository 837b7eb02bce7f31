// Stand-in for the game server: the matches, played at the fishing rooms' tables (Room).
//
// Grand prix (room 9, grand_Prix.xml) and all-people match (room 11, allpeople_game.xml): in the
// opening hours a seated player signs up (the day's first sign-up is free, each further one costs
// redstone_num red gems, at most restart_times a day) and gets bullet_num match bullets. A dead
// fish adds its gold value (fish_visual.csv) to the run's points. The run ends when its last bullet
// is netted (or SHOT_NET_WAIT after it) or when the player leaves the room; its score is the points
// raised by the challenge bonus, add_score per sign-up after the first, at most add_score_max
// (tenths of a percent, as the client counts them). The grand prix ranks the week's best scores,
// the all-people match the day's. Grand prix shots still cost the bet (its room is paid), the
// other matches' bullets are free and pay no gold.
//
// The fish that the strike of a bomb fish or an eel kills count as that shot's kills: they add
// their points, and pay no gold in the matches of free bullets; a run whose last bullet earned a
// strike ends after the strike.
//
// The grand prix's random task (grand_Prix.xml random_task): once a run has used usebullet_num of
// its bullets, task_number of the taskinfo's tasks, drawn at random, are the fish to kill (mosterid,
// num) within task_time seconds. All of them killed in time add task_score to the run's points; the
// time over or the run ended first, the task finishes without. The finish tells how many were met.
//
// Fast match (rooms 20-23 of eight players, 24-27 of forty, fast_match.xml): entering the room
// pays its costgold (roomInfo.xml) and signs up; the match starts when it has its players, each
// with the room's bullet_num bullets, and ends when all are spent or game_time is over. The places
// win the match's rewards (gold or gems); a player who leaves before the start is refunded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using Network;

namespace GameServer
{
    /// <summary>
    /// One player's record of a daily match: sign-ups of the day, the best scores, the rewards.
    /// </summary>
    public class MatchRecord
    {
        public DateTime dateDay = DateTime.MinValue;    // the day of the day's counters
        public uint unSignupCount;
        public uint unDayBest;
        public bool bDayRewardPaid;
        public int nWeek;                               // year * 100 + ISO week of unWeekBest
        public uint unWeekBest;
        public uint unLastWeekBest;
    }

    public static class Match
    {
        // CommonDefine.ROOM_TYPE
        public const uint ROOM_MATCH = 9;
        public const uint ROOM_ALL_PEOPLE_MATCH = 11;
        const uint ROOM_FAST_FIRST = 20;
        const uint ROOM_FAST_LAST = 27;

        public const ushort MATCH_RANK_REQ = 1056;
        public const ushort ALL_PEOPLE_RANK_REQ = 1061;

        // stMatchSignUp.ucResult
        const byte SIGNUP_OK = 0;
        const byte SIGNUP_REFUSED = 2;
        // The client's consume id of the red gems (CFightData.ConsumeItem; seat unSecondMoney).
        const byte COST_RED_GEM = 1;
        // Reward item ids of the match tables.
        const int ITEM_GOLD = 0;
        const int ITEM_GEM = 1;

        const int LEN_NAME = 128;
        const int FAST_RANK_PLAYERS = 8;
        const int FAST_RANK_POINTS = 40;
        const int GRAND_PRIX_RANK_POINTS = 15;
        const int GRAND_PRIX_RANK_SLOTS = 12;
        const int ALL_PEOPLE_RANK_POINTS = 17;
        const int ALL_PEOPLE_RANK_SLOTS = 14;
        const double TICK_SECONDS = 0.1;
        // A bullet not netted this long after the run's last shot is lost.
        const double SHOT_NET_WAIT = 5;
        // A newcomer's client loads the fight first (as Room's enter delay), then learns the state.
        const double NOTICE_DELAY = 1;
        const int TASK_KILLS = 4;                       // stMatchTaskStart's kill slots

        /// <summary>
        /// A run of match bullets under way.
        /// </summary>
        class Run
        {
            public Session session;
            public Player player;
            public uint unRoomType;
            public uint unLeft;
            public uint unPoint;
            public HashSet<ushort> setShot = new HashSet<ushort>();
            public double dLastShot;
            public Competition competition;
            public bool bOver;
            public bool bTaskStarted;
            public double dTaskEnd;                     // the task under way ends then; 0 none
            public int[] arrTaskType = new int[TASK_KILLS];
            public int[] arrTaskNeed = new int[TASK_KILLS];
            public int[] arrTaskKilled = new int[TASK_KILLS];
        }

        /// <summary>
        /// A fast match: its entrants, signed up in turn, and its state.
        /// </summary>
        class Competition
        {
            public GameServer server;
            public uint unRoomType;
            public int nSize;
            public List<Run> lstRun = new List<Run>();
            public Dictionary<Run, double> dictNoticeAt = new Dictionary<Run, double>();
            public Dictionary<Run, uint> dictFee = new Dictionary<Run, uint>();
            public bool bStarted;
            public double dStart;
            public uint unStartStamp;
            public bool bOver;
        }

        internal static readonly object s_lock = new object();
        private static readonly Dictionary<Player, Run> s_dictRun = new Dictionary<Player, Run>();
        private static readonly List<Competition> s_lstCompetition = new List<Competition>();
        private static Timer s_timer;
        private static MatchConfig s_config;

        static MatchConfig Config
        {
            get
            {
                if (s_config == null)
                {
                    s_config = new MatchConfig(Path.Combine(Room.DataPath, "Config"));
                }
                return s_config;
            }
        }

        public static bool IsMatchRoom(uint unRoomType)
        {
            return unRoomType == ROOM_MATCH || unRoomType == ROOM_ALL_PEOPLE_MATCH || IsFastRoom(unRoomType);
        }

        static bool IsFastRoom(uint unRoomType)
        {
            return unRoomType >= ROOM_FAST_FIRST && unRoomType <= ROOM_FAST_LAST;
        }

        static void StartTimer()
        {
            if (s_timer == null)
            {
                int nMs = (int)(TICK_SECONDS * 1000);
                s_timer = new Timer(s => Tick(), null, nMs, nMs);
            }
        }

        //-------------------------------------------------------------
        // Entering a match room (Lobby.OnEnterRoom)
        //-------------------------------------------------------------

        /// <summary>
        /// A match room is open to the player in its hours (roomInfo.xml) while the fee is within
        /// the money; other rooms are not matches.
        /// </summary>
        public static bool CanEnter(Player player, uint unRoomType)
        {
            MatchConfig.RoomRule rule;
            if (!IsMatchRoom(unRoomType) || !Config.dictRoom.TryGetValue(unRoomType, out rule))
            {
                return false;
            }
            return rule.IsOpen(DateTime.Now) && (!IsFastRoom(unRoomType) || player.unMoney >= rule.unCostGold);
        }

        /// <summary>
        /// After the seat's answer: the own match state (stMyselfExtra); in a fast match room the fee
        /// is paid and the player signs up for its waiting match.
        /// </summary>
        public static void OnEnterRoom(Session session, uint unRoomType)
        {
            if (!IsMatchRoom(unRoomType))
            {
                return;
            }
            lock (s_lock)
            {
                StartTimer();
                Run run;
                if (s_dictRun.TryGetValue(session.player, out run) && run.competition != null && !run.competition.bStarted)
                {
                    LeaveFast(run);
                }
                EndRun(session.player, false);
                if (IsFastRoom(unRoomType))
                {
                    SignUpFast(session, unRoomType);
                }
                session.Send(MyselfExtraMsg(session.player));
            }
        }

        static void SignUpFast(Session session, uint unRoomType)
        {
            Competition competition = s_lstCompetition.Find(c => c.server == session.server && c.unRoomType == unRoomType && !c.bStarted);
            if (competition == null)
            {
                competition = new Competition();
                competition.server = session.server;
                competition.unRoomType = unRoomType;
                competition.nSize = Config.FastSize(unRoomType);
                s_lstCompetition.Add(competition);
            }

            uint unFee = Config.dictRoom[unRoomType].unCostGold;
            session.player.unMoney -= unFee;
            session.server.accounts.Save();

            Run run = new Run();
            run.session = session;
            run.player = session.player;
            run.unRoomType = unRoomType;
            run.competition = competition;
            s_dictRun[session.player] = run;
            competition.lstRun.Add(run);
            competition.dictFee[run] = unFee;
            competition.dictNoticeAt[run] = Room.Clock() + NOTICE_DELAY;
            if (competition.lstRun.Count >= competition.nSize)
            {
                StartFast(competition);
            }
            else
            {
                SendFastStatus(competition);
            }
        }

        static void StartFast(Competition competition)
        {
            competition.bStarted = true;
            competition.dStart = Room.Clock();
            competition.unStartStamp = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            uint unBullets = Config.FastBullets(competition.nSize);
            foreach (Run run in competition.lstRun)
            {
                run.unLeft = unBullets;
                run.dLastShot = competition.dStart;
            }
            SendFastStatus(competition);
        }

        /// <summary>
        /// stFastMatchStatusNotice {u8 status (0 waiting, 1 under way), u16 signed up, u32 start}
        /// to the entrants whose clients are in.
        /// </summary>
        static void SendFastStatus(Competition competition)
        {
            foreach (Run run in competition.lstRun)
            {
                if (!competition.dictNoticeAt.ContainsKey(run))
                {
                    run.session.Send(FastStatusMsg(competition));
                }
            }
        }

        static NetMsgBase FastStatusMsg(Competition competition)
        {
            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_FAST_MATCH_STATUS_NOTICE);
            msg.WriteByte((byte)(competition.bStarted ? 1 : 0));
            msg.WriteUShort((ushort)competition.lstRun.Count);
            msg.WriteUInt(competition.unStartStamp);
            return msg;
        }

        //-------------------------------------------------------------
        // Rank queries and sign-ups
        //-------------------------------------------------------------

        /// <summary>
        /// 1056 CMsgMatch {u8 pos}: the own state (stMyselfExtra), then stMatchRankInfo
        /// {u8 ranked, u16 0, u16 own rank, u32 champion's points, 3 × {u16 vip, u16 blue level,
        /// u8 blue type, char[128] name}, u16[12], u32[15] points by grand_Prix.xml's rank rows,
        /// char[128] champion}. The champion is last week's best.
        /// </summary>
        public static void OnMatchRankInfo(Session session, NetMsgBase req)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            lock (s_lock)
            {
                int nWeek = Week(DateTime.Now);
                List<Player> lstRank = Ranked(session.server, p => WeekBest(p.matchGrandPrix, nWeek));
                Player champion = null;
                foreach (Player other in session.server.accounts.GetAll())
                {
                    if (LastWeekBest(other.matchGrandPrix, nWeek) > 0 && (champion == null || LastWeekBest(other.matchGrandPrix, nWeek) > LastWeekBest(champion.matchGrandPrix, nWeek)))
                    {
                        champion = other;
                    }
                }
                int nRank = lstRank.IndexOf(player) + 1;

                session.Send(MyselfExtraMsg(player));
                NetMsgBase msg = Session.NewMsg(MATCH_RANK_REQ);
                msg.WriteByte((byte)(nRank > 0 ? 1 : 0));
                msg.WriteUShort(0);
                msg.WriteUShort((ushort)nRank);
                msg.WriteUInt(champion != null ? WeekBest(champion.matchGrandPrix, nWeek) : 0);
                WriteTopThree(msg, lstRank);
                for (int i = 0; i < GRAND_PRIX_RANK_SLOTS; ++i)
                {
                    msg.WriteUShort(0);                         // no reader
                }
                WriteRankRowPoints(msg, lstRank, Config.grandPrix, GRAND_PRIX_RANK_POINTS, p => WeekBest(p.matchGrandPrix, nWeek));
                msg.WriteMultiByte(champion != null ? champion.strName : string.Empty, LEN_NAME, NetDefine.PAGE_CODE);
                session.Send(msg);
            }
        }

        /// <summary>
        /// 1061 CMsgAllPeopleMatch {u8 pos}: the own state, then stAllPeopleMatchRankInfo (as the
        /// grand prix's without the champion, u16[14] and u32[17]) of the day's best scores.
        /// </summary>
        public static void OnAllPeopleRankInfo(Session session, NetMsgBase req)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            lock (s_lock)
            {
                DateTime today = DateTime.Now.Date;
                List<Player> lstRank = Ranked(session.server, p => DayBest(p.matchAllPeople, today));
                int nRank = lstRank.IndexOf(player) + 1;

                session.Send(MyselfExtraMsg(player));
                NetMsgBase msg = Session.NewMsg(ALL_PEOPLE_RANK_REQ);
                msg.WriteByte((byte)(nRank > 0 ? 1 : 0));
                msg.WriteUShort(0);
                msg.WriteUShort((ushort)nRank);
                WriteTopThree(msg, lstRank);
                for (int i = 0; i < ALL_PEOPLE_RANK_SLOTS; ++i)
                {
                    msg.WriteUShort(0);                         // no reader
                }
                WriteRankRowPoints(msg, lstRank, Config.allPeople, ALL_PEOPLE_RANK_POINTS, p => DayBest(p.matchAllPeople, today));
                session.Send(msg);
            }
        }

        static void WriteTopThree(NetMsgBase msg, List<Player> lstRank)
        {
            for (int i = 0; i < 3; ++i)
            {
                msg.WriteUShort(0);                             // usVipLevel
                msg.WriteUShort(0);                             // usBlueDiamondLevel
                msg.WriteByte(0);                               // ucBlueDiamondType
                msg.WriteMultiByte(i < lstRank.Count ? lstRank[i].strName : string.Empty, LEN_NAME, NetDefine.PAGE_CODE);
            }
        }

        /// <summary>
        /// One entry per rank row of the table, in its order (the client pairs them by index): the
        /// score of the player at the row's first rank, 0 when nobody holds it.
        /// </summary>
        static void WriteRankRowPoints(NetMsgBase msg, List<Player> lstRank, MatchConfig.DailyMatch match, int nCount, Func<Player, uint> best)
        {
            for (int i = 0; i < nCount; ++i)
            {
                int nRankUp = i < match.lstRankUp.Count ? match.lstRankUp[i] : 0;
                msg.WriteUInt(nRankUp >= 1 && nRankUp <= lstRank.Count ? best(lstRank[nRankUp - 1]) : 0);
            }
        }

        /// <summary>
        /// PLAYCARD_MATCH_SIGN_UP_REQ {u8 pos, u8, u8, u32}: see the top. The answer
        /// stMatchSignUp {u8 pos, u8 result, u8 cost type, u32 cost} goes to the asker.
        /// </summary>
        public static void OnMatchSignUp(Session session, NetMsgBase req)
        {
            SignUp(session, ROOM_MATCH, MSGFILTER.PLAYCARD_MATCH_SIGN_UP_REQ);
        }

        public static void OnAllPeopleSignUp(Session session, NetMsgBase req)
        {
            SignUp(session, ROOM_ALL_PEOPLE_MATCH, MSGFILTER.PLAYCARD_ALL_PEOPLE_MATCH_SIGN_UP_REQ);
        }

        static void SignUp(Session session, uint unRoomType, MSGFILTER eId)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            lock (s_lock)
            {
                StartTimer();
                MatchConfig.DailyMatch match = unRoomType == ROOM_MATCH ? Config.grandPrix : Config.allPeople;
                MatchRecord record = Record(player, unRoomType);
                Social.SendMatchRewards(session.server);
                NewDay(record, DateTime.Now);
                Run run;
                bool bRunning = s_dictRun.TryGetValue(player, out run) && !run.bOver;
                uint unCost = record.unSignupCount > 0 ? (uint)match.nRedStoneNum : 0;

                byte ucResult = SIGNUP_OK;
                if (session.room == null || session.room.RoomType != unRoomType || bRunning || !match.IsOpen(DateTime.Now)
                    || (match.nRestartTimes > 0 && record.unSignupCount >= match.nRestartTimes) || player.unRedGem < unCost)
                {
                    ucResult = SIGNUP_REFUSED;
                    unCost = 0;
                }
                else
                {
                    player.unRedGem -= unCost;
                    record.unSignupCount++;
                    run = new Run();
                    run.session = session;
                    run.player = player;
                    run.unRoomType = unRoomType;
                    run.unLeft = (uint)match.nBulletNum;
                    run.dLastShot = Room.Clock();
                    s_dictRun[player] = run;
                    session.server.accounts.Save();
                }

                NetMsgBase msg = Session.NewMsg(eId);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(ucResult);
                msg.WriteByte(COST_RED_GEM);
                msg.WriteUInt(unCost);
                session.Send(msg);
            }
        }

        //-------------------------------------------------------------
        // Shots (Room.Shot, Room.ShotNet)
        //-------------------------------------------------------------

        /// <summary>
        /// What a shot costs: the bet outside the matches and in the grand prix; nothing in the
        /// matches of free bullets.
        /// </summary>
        public static ulong ShotCost(Session session, ulong ulCost)
        {
            return IsFreeBulletRoom(session) ? 0 : ulCost;
        }

        /// <summary>
        /// What a net pays: its fish's gold, but nothing in the matches of free bullets.
        /// </summary>
        public static uint ShotAward(Session session, uint unAward)
        {
            return IsFreeBulletRoom(session) ? 0 : unAward;
        }

        static bool IsFreeBulletRoom(Session session)
        {
            uint unRoomType = session.room != null ? session.room.RoomType : 0;
            return IsMatchRoom(unRoomType) && unRoomType != ROOM_MATCH;
        }

        /// <summary>
        /// False for a shot in a match room without a bullet of a run under way (a fast match not
        /// yet started has none); a match shot uses one.
        /// </summary>
        public static bool OnShot(Session session, ushort usShotID)
        {
            if (session.room == null || !IsMatchRoom(session.room.RoomType))
            {
                return true;
            }
            lock (s_lock)
            {
                Run run;
                if (!s_dictRun.TryGetValue(session.player, out run) || run.bOver || run.unLeft == 0 || run.unRoomType != session.room.RoomType)
                {
                    return false;
                }
                run.unLeft--;
                run.setShot.Add(usShotID);
                run.dLastShot = Room.Clock();
                if (run.unRoomType == ROOM_MATCH && !run.bTaskStarted && Config.grandPrix.lstTask.Count > 0
                    && Config.grandPrix.nBulletNum - run.unLeft >= Config.grandPrix.nTaskBullets)
                {
                    StartTask(run);
                }
                return true;
            }
        }

        /// <summary>
        /// A shot's net as the match counts it: for a match shot its points (each dead fish's gold
        /// value) are added. ucIsMatchShot, usShotNum and usPoint are the net's match fields.
        /// </summary>
        public class NetResult
        {
            public byte ucIsMatchShot;
            public ushort usShotNum;
            public ushort usPoint;
        }

        public static NetResult OnShotNet(Session session, ushort usShotID, List<ushort> lstDeadFishType)
        {
            NetResult result = new NetResult();
            lock (s_lock)
            {
                Run run;
                if (session.player == null || !s_dictRun.TryGetValue(session.player, out run) || !run.setShot.Remove(usShotID))
                {
                    return result;
                }
                return Score(run, lstDeadFishType);
            }
        }

        /// <summary>
        /// The strike of a bomb fish or an eel (Room.BombFish): its dead fish count for the run under
        /// way in the room as a shot's do.
        /// </summary>
        public static NetResult OnStrike(Session session, List<ushort> lstDeadFishType)
        {
            lock (s_lock)
            {
                Run run;
                if (session.player == null || session.room == null || !s_dictRun.TryGetValue(session.player, out run) || run.bOver
                    || run.unRoomType != session.room.RoomType)
                {
                    return new NetResult();
                }
                return Score(run, lstDeadFishType);
            }
        }

        static NetResult Score(Run run, List<ushort> lstDeadFishType)
        {
            foreach (ushort usType in lstDeadFishType)
            {
                int nGold;
                if (Config.dictFishGold.TryGetValue(usType, out nGold))
                {
                    run.unPoint += (uint)nGold;
                }
                for (int i = 0; i < TASK_KILLS && run.dTaskEnd > 0; ++i)
                {
                    if (run.arrTaskType[i] == usType && run.arrTaskKilled[i] < run.arrTaskNeed[i])
                    {
                        run.arrTaskKilled[i]++;
                    }
                }
            }
            if (run.dTaskEnd > 0 && TaskMet(run) == run.arrTaskType.Count(t => t != 0))
            {
                FinishTask(run, true);
            }
            NetResult result = new NetResult();
            result.ucIsMatchShot = 1;
            result.usShotNum = (ushort)Math.Min(run.unLeft, ushort.MaxValue);
            result.usPoint = (ushort)Math.Min(run.unPoint, ushort.MaxValue);
            return result;
        }

        /// <summary>
        /// After the net or the strike went out: a fast match's places to its entrants; a run whose
        /// last bullet is netted ends, unless a strike it earned is still to come.
        /// </summary>
        public static void AfterShotNet(Session session, bool bStrikePending)
        {
            lock (s_lock)
            {
                Run run;
                if (session.player == null || !s_dictRun.TryGetValue(session.player, out run) || run.bOver)
                {
                    return;
                }
                if (run.competition != null)
                {
                    SendFastRank(run.competition);
                }
                if (run.unLeft == 0 && run.setShot.Count == 0 && !bStrikePending)
                {
                    EndRun(session.player, true);
                }
            }
        }

        //-------------------------------------------------------------
        // Ends
        //-------------------------------------------------------------

        static void Tick()
        {
            lock (s_lock)
            {
                double dNow = Room.Clock();
                foreach (Run run in new List<Run>(s_dictRun.Values))
                {
                    bool bGone = run.session.IsClosed || run.session.room == null || run.session.room.RoomType != run.unRoomType;
                    if (run.competition != null && !run.competition.bStarted)
                    {
                        if (bGone)
                        {
                            LeaveFast(run);
                        }
                        continue;
                    }
                    if (bGone)
                    {
                        EndRun(run.player, false);
                        continue;
                    }
                    if (run.dTaskEnd > 0 && dNow >= run.dTaskEnd)
                    {
                        FinishTask(run, true);
                    }
                    if (run.unLeft == 0 && dNow - run.dLastShot >= SHOT_NET_WAIT)
                    {
                        EndRun(run.player, true);
                    }
                }

                foreach (Competition competition in s_lstCompetition.ToArray())
                {
                    foreach (Run run in competition.lstRun)
                    {
                        double dAt;
                        if (competition.dictNoticeAt.TryGetValue(run, out dAt) && dNow >= dAt)
                        {
                            competition.dictNoticeAt.Remove(run);
                            run.session.Send(FastStatusMsg(competition));
                        }
                    }
                    if (competition.bStarted && !competition.bOver && dNow - competition.dStart >= Config.FastGameTime(competition.nSize))
                    {
                        EndFast(competition);
                    }
                }
            }
        }

        /// <summary>
        /// A waiting fast match's entrant who left is taken off and refunded.
        /// </summary>
        static void LeaveFast(Run run)
        {
            Competition competition = run.competition;
            competition.lstRun.Remove(run);
            competition.dictNoticeAt.Remove(run);
            s_dictRun.Remove(run.player);
            run.player.unMoney += competition.dictFee[run];
            competition.dictFee.Remove(run);
            run.session.server.accounts.Save();
            if (competition.lstRun.Count == 0)
            {
                s_lstCompetition.Remove(competition);
            }
            else
            {
                SendFastStatus(competition);
            }
        }

        /// <summary>
        /// The player's run ends: a daily match's score is counted and, while the player is still at
        /// the table (bTell), told; a fast match ends once all its entrants' runs have.
        /// </summary>
        static void EndRun(Player player, bool bTell)
        {
            Run run;
            if (player == null || !s_dictRun.TryGetValue(player, out run) || run.bOver)
            {
                return;
            }
            run.bOver = true;
            run.unLeft = 0;
            run.setShot.Clear();
            if (run.competition != null)
            {
                if (run.competition.lstRun.TrueForAll(r => r.bOver))
                {
                    EndFast(run.competition);
                }
                return;
            }
            s_dictRun.Remove(player);
            if (run.dTaskEnd > 0)
            {
                FinishTask(run, bTell);
            }

            bool bGrandPrix = run.unRoomType == ROOM_MATCH;
            MatchConfig.DailyMatch match = bGrandPrix ? Config.grandPrix : Config.allPeople;
            MatchRecord record = Record(player, run.unRoomType);
            DateTime now = DateTime.Now;
            Social.SendMatchRewards(run.session.server);
            NewDay(record, now);
            int nWeek = Week(now);
            NewWeek(record, nWeek);

            ushort usCoeff = (ushort)Math.Min(match.nAddScore * Math.Max(0, (int)record.unSignupCount - 1), match.nAddScoreMax);
            uint unScore = (uint)(run.unPoint * ((100 + usCoeff / 10) * 0.01f));
            record.unDayBest = Math.Max(record.unDayBest, unScore);
            record.unWeekBest = Math.Max(record.unWeekBest, unScore);

            // The grand prix's first reward: once a day, for a score of first_reward_integral; the
            // all-people match's: its first run of the day scoring daily_rewardscore, in gems.
            uint unGem = 0;
            if (!record.bDayRewardPaid)
            {
                if (bGrandPrix && match.nFirstRewardIntegral > 0 && unScore >= match.nFirstRewardIntegral)
                {
                    record.bDayRewardPaid = true;
                    unGem = Pay(player, match.nFirstRewardItem, (uint)match.nFirstRewardNum);
                }
                else if (!bGrandPrix && record.unSignupCount == 1 && unScore >= match.nDailyRewardScore)
                {
                    record.bDayRewardPaid = true;
                    unGem = Pay(player, ITEM_GEM, (uint)match.nDailyReward);
                }
            }
            run.session.server.accounts.Save();
            if (!bTell || run.session.IsClosed)
            {
                return;
            }

            NetMsgBase msg;
            if (bGrandPrix)
            {
                List<Player> lstRank = Ranked(run.session.server, p => WeekBest(p.matchGrandPrix, nWeek));
                msg = Session.NewMsg(MSGFILTER.PLAYCARD_MATCH_USER_END_NOTICE);
                msg.WriteByte(run.session.ucTablePos);
                msg.WriteUShort(0);                             // usVipAdditionCoeff: no VIP levels here
                msg.WriteUShort(0);                             // usGunBetAdditionCoeff
                msg.WriteUShort((ushort)unGem);
                msg.WriteUInt(run.unPoint);
                msg.WriteUInt((uint)(lstRank.IndexOf(player) + 1));
                msg.WriteUInt(record.unWeekBest);
                msg.WriteUShort(usCoeff);
            }
            else
            {
                List<Player> lstRank = Ranked(run.session.server, p => DayBest(p.matchAllPeople, now.Date));
                msg = Session.NewMsg(MSGFILTER.PLAYCARD_ALL_PEOPLE_MATCH_USER_END_NOTICE);
                msg.WriteByte(run.session.ucTablePos);
                msg.WriteUShort((ushort)unGem);
                msg.WriteUInt(run.unPoint);
                msg.WriteUInt((uint)(lstRank.IndexOf(player) + 1));
                msg.WriteUShort(usCoeff);
            }
            run.session.Send(msg);
        }

        /// <summary>
        /// The grand prix's random task comes (see the top): stMatchTaskStart {u8 pos, u16 seconds,
        /// u32 reward points, u32 0, u16[4] fish types, u8[4] kills}.
        /// </summary>
        static void StartTask(Run run)
        {
            MatchConfig.DailyMatch match = Config.grandPrix;
            run.bTaskStarted = true;
            run.dTaskEnd = Room.Clock() + match.nTaskTime;
            List<KeyValuePair<int, int>> lstTask = match.lstTask.OrderBy(t => Room.Random.Next()).Take(Math.Min(match.nTaskNumber, TASK_KILLS)).ToList();
            for (int i = 0; i < lstTask.Count; ++i)
            {
                run.arrTaskType[i] = lstTask[i].Key;
                run.arrTaskNeed[i] = lstTask[i].Value;
            }

            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_MATCH_TASK_START_NOTICE);
            msg.WriteByte(run.session.ucTablePos);
            msg.WriteUShort((ushort)match.nTaskTime);
            msg.WriteUInt((uint)match.nTaskScore);
            msg.WriteUInt(0);                                   // unStartTaskTollFrameIndex: no reader
            for (int i = 0; i < TASK_KILLS; ++i)
            {
                msg.WriteUShort((ushort)run.arrTaskType[i]);
            }
            for (int i = 0; i < TASK_KILLS; ++i)
            {
                msg.WriteByte((byte)Math.Min(run.arrTaskNeed[i], byte.MaxValue));
            }
            run.session.Send(msg);
        }

        static int TaskMet(Run run)
        {
            int nMet = 0;
            for (int i = 0; i < TASK_KILLS; ++i)
            {
                nMet += run.arrTaskType[i] != 0 && run.arrTaskKilled[i] >= run.arrTaskNeed[i] ? 1 : 0;
            }
            return nMet;
        }

        /// <summary>
        /// The task under way finishes: all its fish killed, its reward is added to the run's points.
        /// stMatchTaskFinish {u8 pos, u8 tasks met, u8 0, u32 points added} while the player is at
        /// the table (bTell).
        /// </summary>
        static void FinishTask(Run run, bool bTell)
        {
            int nMet = TaskMet(run);
            uint unAdd = nMet == run.arrTaskType.Count(t => t != 0) ? (uint)Config.grandPrix.nTaskScore : 0;
            run.unPoint += unAdd;
            run.dTaskEnd = 0;
            if (!bTell || run.session.IsClosed)
            {
                return;
            }
            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_MATCH_TASK_FINISH_NOTICE);
            msg.WriteByte(run.session.ucTablePos);
            msg.WriteByte((byte)nMet);
            msg.WriteByte(0);
            msg.WriteUInt(unAdd);
            run.session.Send(msg);
        }

        /// <summary>
        /// The fast match's places (points, then sign-up order) win the match's rewards;
        /// stFastMatchRankInfo {8 × {u16 vip, u16 blue level, u8 blue type, char[128] name},
        /// u32[40] points by place} goes to the entrants still at the table.
        /// </summary>
        static void EndFast(Competition competition)
        {
            if (competition.bOver)
            {
                return;
            }
            competition.bOver = true;
            s_lstCompetition.Remove(competition);
            List<Run> lstPlace = Places(competition);
            MatchConfig.FastMatch match = Config.lstFastMatch.Find(m => m.unRoomType == competition.unRoomType);
            for (int i = 0; i < lstPlace.Count; ++i)
            {
                Run run = lstPlace[i];
                run.bOver = true;
                s_dictRun.Remove(run.player);
                MatchConfig.FastReward reward = match != null ? match.lstReward.Find(r => r.nRankUp <= i + 1 && i + 1 <= r.nRankDown) : null;
                if (reward != null)
                {
                    Pay(run.player, reward.nItemID, (uint)reward.nNum);
                }
            }
            competition.server.accounts.Save();
            if (lstPlace.Count > 0)
            {
                Social.OnFastMatchWon(competition.server, lstPlace[0].player, lstPlace[0].unPoint);
            }

            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_FAST_MATCH_RANK_INFO_NOTICE);
            for (int i = 0; i < FAST_RANK_PLAYERS; ++i)
            {
                msg.WriteUShort(0);                             // usVipLevel
                msg.WriteUShort(0);                             // usBlueDiamondLevel
                msg.WriteByte(0);                               // ucBlueDiamondType
                msg.WriteMultiByte(i < lstPlace.Count ? lstPlace[i].player.strName : string.Empty, LEN_NAME, NetDefine.PAGE_CODE);
            }
            for (int i = 0; i < FAST_RANK_POINTS; ++i)
            {
                msg.WriteUInt(i < lstPlace.Count ? lstPlace[i].unPoint : 0);
            }
            foreach (Run run in lstPlace)
            {
                if (!run.session.IsClosed && run.session.room != null && run.session.room.RoomType == competition.unRoomType)
                {
                    run.session.Send(msg);
                }
            }
        }

        /// <summary>
        /// stFastMatchRankNotice {u16 own place, u32[8] points by place, u32[8] bullets left by
        /// place} to each entrant.
        /// </summary>
        static void SendFastRank(Competition competition)
        {
            List<Run> lstPlace = Places(competition);
            foreach (Run run in lstPlace)
            {
                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_FAST_MATCH_RANK_NOTICE);
                msg.WriteUShort((ushort)(lstPlace.IndexOf(run) + 1));
                for (int i = 0; i < FAST_RANK_PLAYERS; ++i)
                {
                    msg.WriteUInt(i < lstPlace.Count ? lstPlace[i].unPoint : 0);
                }
                for (int i = 0; i < FAST_RANK_PLAYERS; ++i)
                {
                    msg.WriteUInt(i < lstPlace.Count ? lstPlace[i].unLeft : 0);
                }
                run.session.Send(msg);
            }
        }

        static List<Run> Places(Competition competition)
        {
            List<Run> lstPlace = new List<Run>(competition.lstRun);
            // List.Sort is not stable: the sign-up order breaks ties.
            lstPlace.Sort((a, b) => a.unPoint != b.unPoint ? b.unPoint.CompareTo(a.unPoint) : competition.lstRun.IndexOf(a).CompareTo(competition.lstRun.IndexOf(b)));
            return lstPlace;
        }

        /// <summary>
        /// Gold or gems to the player; the gems paid.
        /// </summary>
        static uint Pay(Player player, int nItemID, uint unNum)
        {
            if (nItemID == ITEM_GOLD)
            {
                player.unMoney += unNum;
            }
            else if (nItemID == ITEM_GEM)
            {
                player.unRedGem += unNum;
                return unNum;
            }
            return 0;
        }

        //-------------------------------------------------------------
        // Records and ranks
        //-------------------------------------------------------------

        static MatchRecord Record(Player player, uint unRoomType)
        {
            return unRoomType == ROOM_MATCH ? player.matchGrandPrix : player.matchAllPeople;
        }

        static void NewDay(MatchRecord record, DateTime now)
        {
            if (record.dateDay != now.Date)
            {
                record.dateDay = now.Date;
                record.unSignupCount = 0;
                record.unDayBest = 0;
                record.bDayRewardPaid = false;
            }
        }

        static void NewWeek(MatchRecord record, int nWeek)
        {
            if (record.nWeek != nWeek)
            {
                record.unLastWeekBest = record.nWeek == PreviousWeek(nWeek) ? record.unWeekBest : 0;
                record.unWeekBest = 0;
                record.nWeek = nWeek;
            }
        }

        static uint DayBest(MatchRecord record, DateTime today)
        {
            return record.dateDay == today ? record.unDayBest : 0;
        }

        static uint WeekBest(MatchRecord record, int nWeek)
        {
            return record.nWeek == nWeek ? record.unWeekBest : 0;
        }

        public static uint LastWeekBest(MatchRecord record, int nWeek)
        {
            if (record.nWeek == nWeek)
            {
                return record.unLastWeekBest;
            }
            return record.nWeek == PreviousWeek(nWeek) ? record.unWeekBest : 0;
        }

        public static int Week(DateTime date)
        {
            return ISOWeek.GetYear(date) * 100 + ISOWeek.GetWeekOfYear(date);
        }

        public static int PreviousWeek(int nWeek)
        {
            DateTime monday = ISOWeek.ToDateTime(nWeek / 100, nWeek % 100, DayOfWeek.Monday);
            return Week(monday.AddDays(-7));
        }

        /// <summary>
        /// The players with a score, best first (the user id breaks ties).
        /// </summary>
        static List<Player> Ranked(GameServer server, Func<Player, uint> best)
        {
            List<Player> lstRank = server.accounts.GetAll().FindAll(p => best(p) > 0);
            lstRank.Sort((a, b) => best(a) != best(b) ? best(b).CompareTo(best(a)) : a.nUserID.CompareTo(b.nUserID));
            return lstRank;
        }

        /// <summary>
        /// stMyselfExtra: the match counters (a run under way, the day's sign-ups, the best scores
        /// the ranks count), the gun bet, the golden fish party (RoomExtras) and the relief times
        /// left; nothing else is kept here.
        /// </summary>
        public static NetMsgBase MyselfExtraMsg(Player player)
        {
            DateTime now = DateTime.Now;
            int nWeek = Week(now);
            Run run;
            lock (s_lock)
            {
                s_dictRun.TryGetValue(player, out run);
            }
            Run runGrandPrix = run != null && !run.bOver && run.unRoomType == ROOM_MATCH ? run : null;
            Run runAllPeople = run != null && !run.bOver && run.unRoomType == ROOM_ALL_PEOPLE_MATCH ? run : null;

            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_MYSELF_EXTRA_NOTICE);
            msg.WriteByte(0);                                   // ucMoveSpeed
            msg.WriteUShort((ushort)player.unGunBetValue);      // usCurMaxBetValue
            msg.WriteUShort(0);                                 // usNextBetValue
            msg.WriteUShort(0);                                 // usFireSpeed
            msg.WriteByte(0);                                   // ucShotMoveMaxSpeed
            msg.WriteByte(0);                                   // ucShotHitFrameAddSpeed
            msg.WriteByte(0);                                   // ucShotMaxNum
            msg.WriteByte((byte)player.unRemainReceiveTimes);   // ucCanReliefCount
            msg.WriteUInt(0);                                   // unNextBetRedGem
            msg.WriteUInt(0);                                   // unLockFishGold
            msg.WriteUInt(0);                                   // unCurPower
            msg.WriteUInt(0);                                   // unPowerMax
            msg.WriteByte(0);                                   // ucBuyFrenzySecondMoney
            msg.WriteByte(0);                                   // ucBuyShoutSecondMoney
            msg.WriteByte((byte)Math.Min(Room.PhoneAwardNeedCatch(player), byte.MaxValue));
            msg.WriteByte((byte)player.unPhoneAwardCatched);
            msg.WriteUInt(player.unPhoneAwardPool);
            msg.WriteUInt(0);                                   // unNextBetAwardGold
            msg.WriteUInt(player.unTotalInfullNum);
            msg.WriteUInt(runGrandPrix != null ? runGrandPrix.unLeft : 0);
            msg.WriteUInt(runGrandPrix != null ? runGrandPrix.unPoint : 0);
            msg.WriteUInt(player.matchGrandPrix.dateDay == now.Date ? player.matchGrandPrix.unSignupCount : 0);
            msg.WriteUInt(WeekBest(player.matchGrandPrix, nWeek));     // unMaxMatchPoint: the best the ranks count
            msg.WriteUInt(WeekBest(player.matchGrandPrix, nWeek));
            msg.WriteUInt(runAllPeople != null ? runAllPeople.unLeft : 0);
            msg.WriteUInt(runAllPeople != null ? runAllPeople.unPoint : 0);
            msg.WriteUInt(player.matchAllPeople.dateDay == now.Date ? player.matchAllPeople.unSignupCount : 0);
            msg.WriteUInt(DayBest(player.matchAllPeople, now.Date));
            msg.WriteByte(0);                                   // ucNewTaskStep
            msg.WriteByte(0);
            msg.WriteUShort(0);                                 // usAllNum
            msg.WriteByte(0);                                   // ucNewTaskBeginMonth
            msg.WriteByte(0);                                   // ucNewTaskBeginDay
            msg.WriteByte(0);                                   // ucNewTaskEndMonth
            msg.WriteByte(0);                                   // ucNewTaskEndDay
            msg.WriteUInt(0);                                   // unRemainReceiveTimes of the newbie task
            return msg;
        }
    }

    /// <summary>
    /// What the matches read of data/Config: the match tables, the match rooms' hours and fees,
    /// and the fish's gold values.
    /// </summary>
    public class MatchConfig
    {
        public class RoomRule
        {
            public uint unCostGold;
            public List<KeyValuePair<TimeSpan, TimeSpan>> lstTime = new List<KeyValuePair<TimeSpan, TimeSpan>>();

            public bool IsOpen(DateTime now)
            {
                return lstTime.Exists(t => t.Key <= now.TimeOfDay && now.TimeOfDay < t.Value);
            }
        }

        public class DailyMatch
        {
            public TimeSpan open;
            public TimeSpan end;
            public int nRestartTimes;
            public int nRedStoneNum;
            public int nAddScore;
            public int nAddScoreMax;
            public int nBulletNum;
            public int nFirstRewardIntegral;
            public int nFirstRewardItem;
            public int nFirstRewardNum;
            public int nDailyReward;
            public int nDailyRewardScore;
            public List<int> lstRankUp = new List<int>();
            public int nTaskBullets;
            public int nTaskScore;
            public int nTaskTime;
            public int nTaskNumber;
            public List<KeyValuePair<int, int>> lstTask = new List<KeyValuePair<int, int>>();  // fish type, kills

            public bool IsOpen(DateTime now)
            {
                return open <= now.TimeOfDay && now.TimeOfDay < end;
            }
        }

        public class FastReward
        {
            public int nRankUp;
            public int nRankDown;
            public int nItemID;
            public int nNum;
        }

        public class FastMatch
        {
            public int nCompetitions;
            public uint unRoomType;
            public List<FastReward> lstReward = new List<FastReward>();
        }

        public DailyMatch grandPrix;
        public DailyMatch allPeople;
        public Dictionary<int, KeyValuePair<int, int>> dictFastRoom = new Dictionary<int, KeyValuePair<int, int>>();   // competitions -> (game time, bullets)
        public List<FastMatch> lstFastMatch = new List<FastMatch>();
        public Dictionary<uint, RoomRule> dictRoom = new Dictionary<uint, RoomRule>();
        public Dictionary<int, int> dictFishGold = new Dictionary<int, int>();

        public MatchConfig(string strConfigPath)
        {
            grandPrix = ReadDailyMatch(Path.Combine(strConfigPath, "grand_Prix.xml"), "opening_time", "end_time");
            allPeople = ReadDailyMatch(Path.Combine(strConfigPath, "allpeople_game.xml"), "opentime", "overtime");
            ReadFastMatch(Path.Combine(strConfigPath, "fast_match.xml"));
            ReadRooms(Path.Combine(strConfigPath, "roomInfo.xml"));
            ReadFishGold(Path.Combine(strConfigPath, "fish_visual.csv"));
        }

        /// <summary>
        /// Players a fast match of the room needs.
        /// </summary>
        public int FastSize(uint unRoomType)
        {
            FastMatch match = lstFastMatch.Find(m => m.unRoomType == unRoomType);
            return match != null ? match.nCompetitions : int.MaxValue;
        }

        public uint FastBullets(int nCompetitions)
        {
            KeyValuePair<int, int> room;
            return dictFastRoom.TryGetValue(nCompetitions, out room) ? (uint)room.Value : 0;
        }

        public double FastGameTime(int nCompetitions)
        {
            KeyValuePair<int, int> room;
            return dictFastRoom.TryGetValue(nCompetitions, out room) ? room.Key : 0;
        }

        static int ToInt(string str)
        {
            int n;
            return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        // "H:MM" or "H:MM:SS"; "24:00" is the end of the day.
        static TimeSpan ToTime(string str)
        {
            string[] arrPart = str.Split(':');
            TimeSpan time = TimeSpan.Zero;
            for (int i = 0; i < arrPart.Length && i < 3; ++i)
            {
                time += TimeSpan.FromSeconds(ToInt(arrPart[i]) * Math.Pow(60, 2 - i));
            }
            return time;
        }

        static DailyMatch ReadDailyMatch(string strFile, string strOpen, string strEnd)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strFile);
            XmlElement node = (XmlElement)doc.DocumentElement.GetElementsByTagName("match")[0];
            DailyMatch match = new DailyMatch();
            match.open = ToTime(node.GetAttribute(strOpen));
            match.end = ToTime(node.GetAttribute(strEnd));
            match.nRestartTimes = ToInt(node.GetAttribute("restart_times"));
            match.nRedStoneNum = ToInt(node.GetAttribute("redstone_num"));
            match.nAddScore = ToInt(node.GetAttribute("add_score"));
            match.nAddScoreMax = ToInt(node.GetAttribute("add_score_max"));
            match.nBulletNum = ToInt(node.GetAttribute("bullet_num"));
            match.nFirstRewardIntegral = ToInt(node.GetAttribute("first_reward_integral"));
            match.nFirstRewardItem = ToInt(node.GetAttribute("first_reward_item"));
            match.nFirstRewardNum = ToInt(node.GetAttribute("first_reward_Num"));
            match.nDailyReward = ToInt(node.GetAttribute("daily_reward"));
            match.nDailyRewardScore = ToInt(node.GetAttribute("daily_rewardscore"));
            foreach (XmlElement rank in node.GetElementsByTagName("rank"))
            {
                match.lstRankUp.Add(ToInt(rank.GetAttribute("rankup")));
            }
            XmlElement task = (XmlElement)node.GetElementsByTagName("random_task")[0];
            XmlElement info = task != null ? task["taskinfo"] : null;
            if (info != null)
            {
                match.nTaskBullets = ToInt(task.GetAttribute("usebullet_num"));
                match.nTaskScore = ToInt(task.GetAttribute("task_score"));
                match.nTaskTime = ToInt(task.GetAttribute("task_time"));
                match.nTaskNumber = ToInt(info.GetAttribute("task_number"));
                foreach (XmlElement kill in info.GetElementsByTagName("task"))
                {
                    match.lstTask.Add(new KeyValuePair<int, int>(ToInt(kill.GetAttribute("mosterid")), ToInt(kill.GetAttribute("num"))));
                }
            }
            return match;
        }

        void ReadFastMatch(string strFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strFile);
            foreach (XmlElement room in doc.DocumentElement.GetElementsByTagName("room"))
            {
                dictFastRoom[ToInt(room.GetAttribute("competitions"))] = new KeyValuePair<int, int>(ToInt(room.GetAttribute("game_time")), ToInt(room.GetAttribute("bullet_num")));
            }
            foreach (XmlElement node in doc.DocumentElement.GetElementsByTagName("match"))
            {
                FastMatch match = new FastMatch();
                match.nCompetitions = ToInt(node.GetAttribute("competitions"));
                match.unRoomType = (uint)ToInt(node.GetAttribute("room_type"));
                foreach (XmlElement reward in node.GetElementsByTagName("reward"))
                {
                    FastReward item = new FastReward();
                    item.nRankUp = ToInt(reward.GetAttribute("rankup"));
                    item.nRankDown = ToInt(reward.GetAttribute("rankdowm"));
                    item.nItemID = ToInt(reward.GetAttribute("itemid"));
                    item.nNum = ToInt(reward.GetAttribute("num"));
                    match.lstReward.Add(item);
                }
                lstFastMatch.Add(match);
            }
        }

        void ReadRooms(string strFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strFile);
            foreach (XmlElement mode in doc.DocumentElement.GetElementsByTagName("mode"))
            {
                RoomRule rule = new RoomRule();
                rule.unCostGold = (uint)ToInt(mode.GetAttribute("costgold"));
                foreach (XmlElement time in mode.GetElementsByTagName("time"))
                {
                    rule.lstTime.Add(new KeyValuePair<TimeSpan, TimeSpan>(ToTime(time.GetAttribute("opentime")), ToTime(time.GetAttribute("endtime"))));
                }
                dictRoom[(uint)ToInt(mode.GetAttribute("type"))] = rule;
            }
        }

        void ReadFishGold(string strFile)
        {
            string[] arrLine = File.ReadAllLines(strFile);
            List<string> lstHead = new List<string>(arrLine[0].Split(','));
            int nID = lstHead.IndexOf("id");
            int nGold = lstHead.IndexOf("goldNum");
            for (int i = 1; i < arrLine.Length; ++i)
            {
                string[] arrCell = arrLine[i].Split(',');
                if (arrCell.Length > Math.Max(nID, nGold))
                {
                    dictFishGold[ToInt(arrCell[nID])] = ToInt(arrCell[nGold]);
                }
            }
        }
    }
}
