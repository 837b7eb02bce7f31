// Stand-in for the game server: the monthly sign-in and its make-up, the continuous-login reward,
// the everyday and VIP lucky wheels, activation codes, renaming and the newbie guide's progress and
// rewards. The rewards and limits come from the client's own config tables (data/Config: signin.xml,
// land.xml, daliylanddraw.xml, vipluckdraw.xml, vip.xml, new_reward.csv), read here with System.Xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Network;
using static GameServer.GameData;

namespace GameServer
{
    public static class Daily
    {
        // CMsg.cs numbers.
        public const ushort RETROACTIVE_REQ = 79;
        public const ushort VIP_LOTTERY_REQ = 80;
        public const ushort DAILY_LOTTERY_REQ = 81;
        public const ushort CONTINUE_LOGIN_REWARD_REQ = 410;

        const uint OK = 0;
        const uint FAIL = 1;
        // stActivationCode.unResult refusals.
        const uint CODE_NOT_EXIST = 1;
        const uint CODE_ALREADY_USED = 2;
        const uint CODE_EXPIRED = 3;

        const int LEN_NAME = 128;
        const int LEN_CODE = 256;
        const int LEN_NEWBIE_INFO = 256;

        class ActivationCode
        {
            public DateTime dateExpire;
            public (int nItemID, int nNum)[] arrItem;
        }

        // The codes this server hands out, each good once per player until it expires.
        static readonly Dictionary<string, ActivationCode> s_mapCode = new Dictionary<string, ActivationCode>()
        {
            { "WELCOME", new ActivationCode { dateExpire = DateTime.MaxValue, arrItem = new[] { (ITEM_MONEY, 5000), (309, 2) } } },
            { "SPRING2020", new ActivationCode { dateExpire = new DateTime(2020, 6, 1), arrItem = new[] { (ITEM_GEM, 20) } } },
        };

        static readonly Random s_rnd = new Random();

        static XElement Pick(List<XElement> lstRow)
        {
            lock (s_rnd)
            {
                return lstRow.Count == 0 ? null : lstRow[s_rnd.Next(lstRow.Count)];
            }
        }

        static DateTime Today()
        {
            return DateTime.Now.Date;
        }

        static void Reply(Session session, ushort usId, params uint[] arrValue)
        {
            NetMsgBase msg = Session.NewMsg(usId);
            foreach (uint unValue in arrValue)
            {
                msg.WriteUInt(unValue);
            }
            session.Send(msg);
        }

        //-------------------------------------------------------------
        // Monthly sign-in (signin.xml: base@resignnum gems a make-up, base@resigntimes make-ups a
        // month; accumulation row n is the n-th day signed)
        //-------------------------------------------------------------
        static void EnsureSignMonth(Player p)
        {
            DateTime today = Today();
            int nMonth = today.Year * 100 + today.Month;
            if (p.nSignMonth != nMonth)
            {
                p.nSignMonth = nMonth;
                p.unSignNum = 0;
                p.unRetroactiveNum = 0;
            }
        }

        static uint RetroactiveLeft(Player p)
        {
            XElement baseRow = Rows("signin.xml", "base").FirstOrDefault();
            return (uint)Math.Max(0, Attr(baseRow, "resigntimes") - (int)p.unRetroactiveNum);
        }

        /// <summary>
        /// The reward of the next day signed: its amount doubles on a "double" day for a VIP of
        /// at least the row's level.
        /// </summary>
        static (int nItemID, int nNum) NextSignAward(Player p)
        {
            List<XElement> lstRow = Rows("signin.xml", "accumulation");
            if (p.unSignNum >= lstRow.Count)
            {
                return (ITEM_MONEY, 0);
            }
            XElement row = lstRow[(int)p.unSignNum];
            int nNum = Attr(row, "num");
            if (Attr(row, "double") != 0 && VipLevel(p) >= Attr(row, "vip"))
            {
                nNum *= 2;
            }
            return (Attr(row, "itemid"), nNum);
        }

        /// <summary>
        /// LOBBY_MONTH_DAILY_SIGN_REQ → stMonthDailySign {result, days signed this month, signed
        /// today, month * 100 + day, make-ups left this month, made up today}.
        /// </summary>
        public static void OnMonthDailySign(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureSignMonth(p);
            DateTime today = Today();
            Reply(session, (ushort)MSGFILTER.LOBBY_MONTH_DAILY_SIGN_REQ, OK, p.unSignNum, p.dateSignIn.Date == today ? 1u : 0u,
                (uint)(today.Month * 100 + today.Day), RetroactiveLeft(p), p.dateRetroactive.Date == today ? 1u : 0u);
        }

        /// <summary>
        /// LOBBY_GAIN_MONTH_DAILY_SIGN_AWARD_REQ → stGainMonthDailySignAward {result, award id,
        /// amount, days signed}: once a day, the next day's reward.
        /// </summary>
        public static void OnGainMonthDailySignAward(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureSignMonth(p);
            if (p.dateSignIn.Date == Today())
            {
                Reply(session, (ushort)MSGFILTER.LOBBY_GAIN_MONTH_DAILY_SIGN_AWARD_REQ, FAIL, 0, 0, p.unSignNum);
                return;
            }
            (int nItemID, int nNum) = NextSignAward(p);
            GiveItem(p, nItemID, nNum);
            p.unSignNum++;
            p.dateSignIn = DateTime.Now;
            Social.OnSignIn(p);
            session.server.accounts.Save();
            Reply(session, (ushort)MSGFILTER.LOBBY_GAIN_MONTH_DAILY_SIGN_AWARD_REQ, OK, (uint)nItemID, (uint)nNum, p.unSignNum);
        }

        /// <summary>
        /// 79 (no body) → stRetroactive {result, award id, amount, days signed, make-ups left, gems
        /// paid}: after today's sign-in, one missed day of the month is made up for gems, once a
        /// day while the month's make-ups last.
        /// </summary>
        public static void OnRetroactive(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            EnsureSignMonth(p);
            DateTime today = Today();
            uint unCost = (uint)Attr(Rows("signin.xml", "base").FirstOrDefault(), "resignnum");
            if (p.dateSignIn.Date != today || today.Day <= p.unSignNum || RetroactiveLeft(p) == 0
                || p.dateRetroactive.Date == today || p.unRedGem < unCost)
            {
                Reply(session, RETROACTIVE_REQ, FAIL, 0, 0, p.unSignNum, RetroactiveLeft(p), 0);
                return;
            }
            (int nItemID, int nNum) = NextSignAward(p);
            p.unRedGem -= unCost;
            GiveItem(p, nItemID, nNum);
            p.unSignNum++;
            p.unRetroactiveNum++;
            p.dateRetroactive = DateTime.Now;
            session.server.accounts.Save();
            Reply(session, RETROACTIVE_REQ, OK, (uint)nItemID, (uint)nNum, p.unSignNum, RetroactiveLeft(p), unCost);
        }

        //-------------------------------------------------------------
        // Continuous login (land.xml: one row a day of the run, the run going round them)
        //-------------------------------------------------------------
        public static bool ContinuousLoginReceived(Player p)
        {
            return p.dateContinuousLoginReward.Date == Today();
        }

        /// <summary>
        /// The day of the run the reward is for, from 0; the rows start again after the last.
        /// </summary>
        static int ContinuousLoginIndex(Player p)
        {
            int nRows = Math.Max(1, Rows("land.xml", "accumulation").Count);
            return p.unContinousLoginDays == 0 ? 0 : (int)((p.unContinousLoginDays - 1) % nRows);
        }

        /// <summary>
        /// What the client's ContinousLoginDays means: the run's days whose reward is taken.
        /// </summary>
        public static uint ContinuousLoginDaysTaken(Player p)
        {
            return (uint)(ContinuousLoginIndex(p) + (ContinuousLoginReceived(p) ? 1 : 0));
        }

        /// <summary>
        /// 410 (no body) → stContinueLoginReward {i32 result}: once a day, the run's day's reward,
        /// the VIP amount for a VIP.
        /// </summary>
        public static void OnContinueLoginReward(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            XElement row = Rows("land.xml", "accumulation").ElementAtOrDefault(ContinuousLoginIndex(p));
            if (ContinuousLoginReceived(p) || row == null)
            {
                Reply(session, CONTINUE_LOGIN_REWARD_REQ, FAIL);
                return;
            }
            GiveItem(p, Attr(row, "itemid"), Attr(row, VipLevel(p) > 0 ? "vipnum" : "num"));
            p.dateContinuousLoginReward = DateTime.Now;
            session.server.accounts.Save();
            Reply(session, CONTINUE_LOGIN_REWARD_REQ, OK);
        }

        //-------------------------------------------------------------
        // Lucky wheels
        //-------------------------------------------------------------
        public static bool DailyLotteryDrawn(Player p)
        {
            return p.dateDailyLottery.Date == Today();
        }

        /// <summary>
        /// The VIP draws taken today.
        /// </summary>
        public static uint VipLotteryNum(Player p)
        {
            return p.dateVipLottery.Date == Today() ? p.unVipLotteryNum : 0;
        }

        /// <summary>
        /// 81 (no body) → stDailyLottery {result, daliylanddraw.xml id drawn, amount}: one free
        /// turn a day, the VIP amount for a VIP.
        /// </summary>
        public static void OnDailyLottery(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            XElement row = Pick(Rows("daliylanddraw.xml", "draw"));
            if (DailyLotteryDrawn(p) || row == null)
            {
                Reply(session, DAILY_LOTTERY_REQ, FAIL, 0, 0);
                return;
            }
            int nNum = Attr(row, VipLevel(p) > 0 ? "vipnum" : "num");
            GiveItem(p, Attr(row, "itemid"), nNum);
            p.dateDailyLottery = DateTime.Now;
            session.server.accounts.Save();
            Reply(session, DAILY_LOTTERY_REQ, OK, (uint)Attr(row, "id"), (uint)nNum);
        }

        /// <summary>
        /// 80 (no body) → stVipLottery {result, coins paid, vipluckdraw.xml id drawn, amount}: a
        /// VIP turns the wheel for base@drawcost coins, vip.xml luckDraw_num times a day.
        /// </summary>
        public static void OnVipLottery(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            int nVip = VipLevel(p);
            XElement vip = Rows("vip.xml", "vip").FirstOrDefault(v => Attr(v, "lv") == nVip);
            uint unCost = (uint)Attr(Rows("vipluckdraw.xml", "base").FirstOrDefault(), "drawcost");
            XElement row = Pick(Rows("vipluckdraw.xml", "draw"));
            if (nVip == 0 || VipLotteryNum(p) >= Attr(vip, "luckDraw_num") || p.unMoney < unCost || row == null)
            {
                Reply(session, VIP_LOTTERY_REQ, FAIL, 0, 0, 0);
                return;
            }
            p.unMoney -= unCost;
            GiveItem(p, Attr(row, "item"), Attr(row, "num"));
            p.unVipLotteryNum = VipLotteryNum(p) + 1;
            p.dateVipLottery = DateTime.Now;
            session.server.accounts.Save();
            Reply(session, VIP_LOTTERY_REQ, OK, unCost, (uint)Attr(row, "id"), (uint)Attr(row, "num"));
        }

        //-------------------------------------------------------------
        // Settings: activation code, rename
        //-------------------------------------------------------------

        /// <summary>
        /// LOBBY_ACTIVATION_CODE_REQ {char[256] code} → stActivationCode {u32 result, u32 count,
        /// count × (u16 item, u16 amount)}.
        /// </summary>
        public static void OnActivationCode(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            string strCode = req.ReadMultiByte(LEN_CODE, NetDefine.PAGE_CODE).Trim();
            ActivationCode code;
            uint unResult = OK;
            if (!s_mapCode.TryGetValue(strCode, out code))
            {
                unResult = CODE_NOT_EXIST;
            }
            else if (p.lstActivationCode.Contains(strCode))
            {
                unResult = CODE_ALREADY_USED;
            }
            else if (DateTime.Now >= code.dateExpire)
            {
                unResult = CODE_EXPIRED;
            }

            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_ACTIVATION_CODE_REQ);
            msg.WriteUInt(unResult);
            if (unResult != OK)
            {
                msg.WriteUInt(0);
                session.Send(msg);
                return;
            }
            p.lstActivationCode.Add(strCode);
            msg.WriteUInt((uint)code.arrItem.Length);
            foreach ((int nItemID, int nNum) in code.arrItem)
            {
                GiveItem(p, nItemID, nNum);
                msg.WriteUShort((ushort)nItemID);
                msg.WriteUShort((ushort)nNum);
            }
            session.server.accounts.Save();
            session.Send(msg);
        }

        /// <summary>
        /// LOBBY_CHANGE_NAME_REQ {char[128] name, u32 sex} → stChangeName {i32 result, i32 sex,
        /// char[128] name}; an empty name or one another role has is refused.
        /// </summary>
        public static void OnChangeName(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            string strName = req.ReadMultiByte(LEN_NAME, NetDefine.PAGE_CODE);
            uint unSex = req.ReadUInt32();
            bool bOk = !string.IsNullOrEmpty(strName) && !session.server.accounts.IsNameTaken(strName, p);
            if (bOk)
            {
                p.strName = strName;
                p.unSex = unSex;
                session.server.accounts.Save();
            }
            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_CHANGE_NAME_REQ);
            msg.WriteInt(bOk ? (int)OK : (int)FAIL);
            msg.WriteInt((int)p.unSex);
            msg.WriteMultiByte(p.strName, LEN_NAME, NetDefine.PAGE_CODE);
            session.Send(msg);
        }

        //-------------------------------------------------------------
        // Newbie guide
        //-------------------------------------------------------------

        /// <summary>
        /// LOBBY_NEW_GUIDE_PROCESS_OPTION {char[256] progress}: kept as sent, it comes back at the
        /// next login (stUserAuthen.strNewbieInfo). No answer.
        /// </summary>
        public static void OnNewGuideProcess(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            p.strNewbieInfo = req.ReadMultiByte(LEN_NEWBIE_INFO, NetDefine.PAGE_CODE);
            session.server.accounts.Save();
        }

        /// <summary>
        /// new_reward.csv's row of the award: up to four item / amount pairs.
        /// </summary>
        static List<(int nItemID, int nNum)> NewbieAward(int nAwardID)
        {
            List<(int, int)> lstItem = new List<(int, int)>();
            string strPath = Path.Combine(ConfigDir ?? string.Empty, "new_reward.csv");
            if (!File.Exists(strPath))
            {
                return lstItem;
            }
            foreach (string strLine in File.ReadLines(strPath).Skip(1))
            {
                int[] arrValue = strLine.Split(',').Select(s => { int n; return int.TryParse(s, out n) ? n : 0; }).ToArray();
                if (arrValue.Length < 9 || arrValue[0] != nAwardID)
                {
                    continue;
                }
                for (int i = 1; i + 1 < 9; i += 2)
                {
                    if (arrValue[i + 1] != 0)
                    {
                        lstItem.Add((arrValue[i], arrValue[i + 1]));
                    }
                }
            }
            return lstItem;
        }

        /// <summary>
        /// LOBBY_NEW_GUIDE_REWARD_OPTION {i32 award id} → stNewbieGuideReward {i32 result, i32 award
        /// id}: each award once, marked in the flag the login sends (bit id - 1).
        /// </summary>
        public static void OnNewGuideReward(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null)
            {
                return;
            }
            int nAwardID = req.ReadInt();
            List<(int nItemID, int nNum)> lstItem = NewbieAward(nAwardID);
            uint unBit = nAwardID >= 1 && nAwardID <= 32 ? 1u << (nAwardID - 1) : 0;
            bool bOk = unBit != 0 && (p.unNewbieGuideFlag & unBit) == 0 && lstItem.Count > 0;
            if (bOk)
            {
                foreach ((int nItemID, int nNum) in lstItem)
                {
                    GiveItem(p, nItemID, nNum);
                }
                p.unNewbieGuideFlag |= unBit;
                session.server.accounts.Save();
            }
            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_NEW_GUIDE_REWARD_OPTION);
            msg.WriteInt(bOk ? (int)OK : (int)FAIL);
            msg.WriteInt(nAwardID);
            session.Send(msg);
        }
    }
}
