// Stand-in for the game server: the bag (props and cannons), the shop, gifts, breaking items down,
// forging the cannon bet, the VIP daily gift, the month card and its daily reward, and payments.
// Prices and rewards come from the client's own config tables (data/Config), read with System.Xml.
// No payment is ever made here: the HTTP payment addresses answer unpaid (Http.cs), and a top-up
// reaches a player only through SetPaid, which nothing but a test calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Network;
using static GameServer.GameData;

namespace GameServer
{
    public class Equip
    {
        public uint unUUID;
        public uint unPropID;
        public uint unEndTime;      // unix seconds; 0 never ends
        public bool bEquiped;
    }

    public static class Shop
    {
        const uint DEFAULT_CANNON = 1000;           // CConfigConfig.GetCannonDefaultID without its config row
        const int MONTHCARD_ID = 10;                // CXMLRechargerConfig.MONTHCARD_ID: the Play gold pack that is the month card
        const int LEN_NAME = 128;
        const int SIZE_PROP = 16;
        const int SIZE_EQUIP = 44;

        public const uint RESULT_OK = 0;
        public const uint RESULT_FAIL = 1;
        public const uint RESULT_NO_GEM = 2;
        // stForgeGunInfo.nResult of a forge: done, failed (materials spent), refused (nothing spent)
        const int FORGE_SUCCESS = 0;
        const int FORGE_FAIL = 1;
        const int FORGE_REFUSED = 2;

        static readonly Random s_random = new Random();

        static uint Now()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        //-------------------------------------------------------------
        // Money, gems, props and cannons
        //-------------------------------------------------------------
        /// <summary>
        /// The player's cannons; a player always has the default one, equipped until another is.
        /// </summary>
        static List<Equip> Equips(Player p)
        {
            if (!p.lstEquip.Any(e => e.unPropID == DEFAULT_CANNON))
            {
                bool bOther = p.lstEquip.Any(e => e.bEquiped);
                p.lstEquip.Insert(0, new Equip { unUUID = p.unNextEquipUUID++, unPropID = DEFAULT_CANNON, bEquiped = !bOther });
                if (!bOther)
                {
                    p.unEquipGunSeatId = DEFAULT_CANNON;
                }
            }
            return p.lstEquip;
        }

        /// <summary>
        /// A cannon for nDays (0 for good); one the player has already runs nDays longer, from now
        /// if it had run out.
        /// </summary>
        internal static void GiveCannon(Player p, uint unPropID, int nDays)
        {
            Equip equip = Equips(p).FirstOrDefault(e => e.unPropID == unPropID);
            if (equip == null)
            {
                equip = new Equip { unUUID = p.unNextEquipUUID++, unPropID = unPropID, unEndTime = 0 };
                p.lstEquip.Add(equip);
                if (nDays > 0)
                {
                    equip.unEndTime = Now() + (uint)nDays * 86400;
                }
            }
            else if (equip.unEndTime != 0)
            {
                equip.unEndTime = nDays > 0 ? Math.Max(equip.unEndTime, Now()) + (uint)nDays * 86400 : 0;
            }
        }

        static void WriteEquip(NetMsgBase msg, Equip equip)
        {
            msg.WriteUInt(equip.unUUID);
            msg.WriteUInt(equip.unPropID);
            msg.WriteUInt(0);                           // unLevel
            msg.WriteUInt(equip.unEndTime);
            msg.WriteUInt(equip.bEquiped ? 1u : 0u);
            for (int i = 0; i < 6; i++)
            {
                msg.WriteUInt(0);                       // no cannon skills
            }
        }

        /// <summary>
        /// LOBBY_GET_PROP_AND_EQUIP_REQ {u32 0} → stPropAndEquip: the props, then the cannons, as
        /// many as one message holds.
        /// </summary>
        public static void OnBagQuery(Session session, NetMsgBase req)
        {
            Player p = session.player;
            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_GET_PROP_AND_EQUIP_REQ);
            if (p == null)
            {
                msg.WriteUInt(RESULT_FAIL);
                msg.WriteUInt(0);
                msg.WriteUInt(0);
                session.Send(msg);
                return;
            }

            List<Equip> lstEquip = Equips(p);
            int nRoom = NetDefine.MAX_MSG_SIZE - 6 - 12;
            int nEquip = Math.Min(lstEquip.Count, nRoom / SIZE_EQUIP);
            List<KeyValuePair<int, uint>> lstProp = p.dictItem.Take((nRoom - nEquip * SIZE_EQUIP) / SIZE_PROP).ToList();
            msg.WriteUInt(RESULT_OK);
            msg.WriteUInt((uint)lstProp.Count);
            msg.WriteUInt((uint)nEquip);
            foreach (KeyValuePair<int, uint> prop in lstProp)
            {
                msg.WriteUInt((uint)prop.Key);
                msg.WriteUInt(prop.Value);
                msg.WriteUInt(0);                       // unLastTime
                msg.WriteUInt(0);                       // unPropUsed
            }
            for (int i = 0; i < nEquip; i++)
            {
                WriteEquip(msg, lstEquip[i]);
            }
            session.Send(msg);
        }

        /// <summary>
        /// LOBBY_BUY_ITEM_REQ {u32 gun or prop id} → stBuyItem {result, id, count now, gems left}.
        /// A cannon the player has is bought as its renewal offer, one it lacks as its first offer;
        /// a prop by its offer of recharge.xml. The price (goldnum) is paid in gems.
        /// </summary>
        public static void OnBuyItem(Session session, NetMsgBase req)
        {
            int nItemID = (int)req.ReadUInt32();
            Player p = session.player;
            uint unResult = RESULT_FAIL;
            uint unNum = 0;
            if (p != null)
            {
                XElement root = Config("recharge.xml");
                bool bHave = Equips(p).Any(e => e.unPropID == nItemID);
                XElement gun = root.Elements("battery").Elements("item").FirstOrDefault(e => Attr(e, "gun_id") == nItemID && (Attr(e, "is_renew") != 0) == bHave);
                XElement prop = root.Elements("prop").Elements("item").FirstOrDefault(e => Attr(e, "prop_id") == nItemID);
                XElement offer = gun ?? prop;
                if (offer != null && p.unRedGem < Attr(offer, "goldnum"))
                {
                    unResult = RESULT_NO_GEM;
                }
                else if (offer != null)
                {
                    p.unRedGem -= (uint)Attr(offer, "goldnum");
                    if (gun != null)
                    {
                        GiveCannon(p, (uint)nItemID, Attr(gun, "valid_period"));
                        unNum = 1;
                    }
                    else
                    {
                        AddProp(p, nItemID, Attr(prop, "num"));
                        unNum = PropNum(p, nItemID);
                    }
                    unResult = RESULT_OK;
                    session.server.accounts.Save();
                }
            }

            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_BUY_ITEM_REQ);
            msg.WriteUInt(unResult);
            msg.WriteUInt((uint)nItemID);
            msg.WriteUInt(unNum);
            msg.WriteUInt(p != null ? p.unRedGem : 0);
            session.Send(msg);
        }

        /// <summary>
        /// LOBBY_EQUIP_GUN_REQ {u32 uuid} → stEquipGun {result, uuid}. A cannon that has run out
        /// cannot be equipped.
        /// </summary>
        public static void OnEquipGun(Session session, NetMsgBase req)
        {
            uint unUUID = req.ReadUInt32();
            Player p = session.player;
            Equip equip = p != null ? Equips(p).FirstOrDefault(e => e.unUUID == unUUID) : null;
            uint unResult = RESULT_FAIL;
            if (equip != null && (equip.unEndTime == 0 || equip.unEndTime > Now()))
            {
                foreach (Equip e in p.lstEquip)
                {
                    e.bEquiped = e == equip;
                }
                p.unEquipGunSeatId = equip.unPropID;
                session.server.accounts.Save();
                unResult = RESULT_OK;
            }

            NetMsgBase msg = Session.NewMsg(MSGFILTER.LOBBY_EQUIP_GUN_REQ);
            msg.WriteUInt(unResult);
            msg.WriteUInt(unUUID);
            session.Send(msg);
        }

        /// <summary>
        /// 335 {u32 characterId} → stGetNickName {i32 result, char[128] name}.
        /// </summary>
        public static void OnGetNickName(Session session, NetMsgBase req)
        {
            Player target = session.server.accounts.FindByUserID((int)req.ReadUInt32());
            bool bFound = session.player != null && target != null && target.bRoleCreated;
            NetMsgBase msg = Session.NewMsg(335);
            msg.WriteInt(bFound ? 0 : 1);
            msg.WriteMultiByte(bFound ? target.strName : string.Empty, LEN_NAME, NetDefine.PAGE_CODE);
            session.Send(msg);
        }

        /// <summary>
        /// 332 {u32 characterId, u32 prop, u32 num, u8[20] password} → stSendPresent {i32 result}:
        /// a prop item.xml lets be given (can_precent), in steps of its can_send_limit, from a
        /// player whose recharge total reaches send_limit_num, to another player.
        /// </summary>
        public static void OnSendPresent(Session session, NetMsgBase req)
        {
            int nTarget = (int)req.ReadUInt32();
            int nItemID = (int)req.ReadUInt32();
            uint unNum = req.ReadUInt32();
            Player p = session.player;
            Player target = session.server.accounts.FindByUserID(nTarget);
            XElement root = Config("item.xml");
            XElement item = root.Elements("item").FirstOrDefault(e => Attr(e, "prop_id") == nItemID);
            int nStep = Math.Max(1, Attr(item, "can_send_limit"));
            bool bOK = p != null && target != null && target != p && target.bRoleCreated
                && Attr(item, "can_precent") > 0 && unNum > 0 && unNum % nStep == 0 && PropNum(p, nItemID) >= unNum
                && p.unTotalInfullNum >= Attr(root.Element("send"), "send_limit_num");
            if (bOK)
            {
                AddProp(p, nItemID, -unNum);
                AddProp(target, nItemID, unNum);
                session.server.accounts.Save();
            }

            NetMsgBase msg = Session.NewMsg(332);
            msg.WriteInt(bOK ? 0 : 1);
            session.Send(msg);
        }

        /// <summary>
        /// 355 {i32 prop, i32 num} → stDecomposeMaterial {i32 result, i32 made}: decompose.xml's row
        /// of the prop turns each item_num of it into newitemNum of newitemId.
        /// </summary>
        public static void OnDecompose(Session session, NetMsgBase req)
        {
            int nItemID = req.ReadInt();
            int nNum = req.ReadInt();
            Player p = session.player;
            XElement row = Config("decompose.xml").Descendants("item").FirstOrDefault(e => Attr(e, "itemId") == nItemID);
            int nStep = Math.Max(1, Attr(row, "item_num"));
            int nMade = 0;
            bool bOK = p != null && row != null && nNum >= nStep && PropNum(p, nItemID) >= nNum;
            if (bOK)
            {
                nMade = nNum / nStep * Attr(row, "newitemNum");
                AddProp(p, nItemID, -nNum);
                AddProp(p, Attr(row, "newitemId"), nMade);
                session.server.accounts.Save();
            }

            NetMsgBase msg = Session.NewMsg(355);
            msg.WriteInt(bOK ? 0 : 1);
            msg.WriteInt(nMade);
            session.Send(msg);
        }

        //-------------------------------------------------------------
        // Forging the cannon bet (forged.xml)
        //-------------------------------------------------------------

        /// <summary>
        /// The row of the next bet above the player's, while it is at least initial_Multiple and
        /// below batteryMaxMultiple.
        /// </summary>
        static XElement NextForge(Player p)
        {
            XElement open = Config("forged.xml").Element("open");
            if (open == null || p.unGunBetValue < Attr(open, "initial_Multiple") || p.unGunBetValue >= Attr(open, "batteryMaxMultiple"))
            {
                return null;
            }
            return open.Elements("data").Where(e => Attr(e, "batteryMultiple") > p.unGunBetValue).OrderBy(e => Attr(e, "batteryMultiple")).FirstOrDefault();
        }

        static int[] Materials(XElement row, out int[] arrItem)
        {
            int[] arrNum = new int[4];
            arrItem = new int[4];
            foreach (XElement mat in row != null ? row.Elements("material") : Enumerable.Empty<XElement>())
            {
                int i = Attr(mat, "id") - 1;
                if (i >= 0 && i < 4)
                {
                    arrItem[i] = Attr(mat, "itemid");
                    arrNum[i] = Attr(mat, "num");
                }
            }
            return arrNum;
        }

        static void SendForge(Session session, ushort usId, int nResult, int nEssence)
        {
            XElement next = NextForge(session.player);
            int[] arrItem;
            int[] arrNum = Materials(next, out arrItem);
            NetMsgBase msg = Session.NewMsg(usId);
            msg.WriteInt(nResult);
            msg.WriteInt(Attr(next, "batteryMultiple"));
            msg.WriteInt(nEssence);
            foreach (int n in arrNum)
            {
                msg.WriteInt(n);
            }
            session.Send(msg);
        }

        /// <summary>
        /// 353 → stForgeGunInfo: the next bet to forge (0 at the top or below the start) and what
        /// it takes.
        /// </summary>
        public static void OnForgeGunInfo(Session session, NetMsgBase req)
        {
            if (session.player == null)
            {
                return;
            }
            SendForge(session, 353, 0, Attr(NextForge(session.player), "essenceNum"));
        }

        /// <summary>
        /// 354 {i32 next bet, i32[4] materials, i32 essence} → stForgeGunInfo. The request must
        /// name the next bet and the row's materials, and the essence either 0 or the row's. The
        /// table has no odds: with essence a forge always takes, without it half of them do, and a
        /// failed one spends the materials (and essence) and gives back returnMin-returnMax of
        /// returnId. nNeedEssence tells how the essence changed, as the client adds it.
        /// </summary>
        public static void OnForgeGun(Session session, NetMsgBase req)
        {
            int nNextBet = req.ReadInt();
            int[] arrAsked = new int[4];
            for (int i = 0; i < 4; i++)
            {
                arrAsked[i] = req.ReadInt();
            }
            int nEssence = req.ReadInt();
            Player p = session.player;
            if (p == null)
            {
                return;
            }

            XElement row = NextForge(p);
            int[] arrItem;
            int[] arrNum = Materials(row, out arrItem);
            int nEssenceID = Attr(row, "essenceId");
            bool bOK = row != null && nNextBet == Attr(row, "batteryMultiple") && arrAsked.SequenceEqual(arrNum)
                && (nEssence == 0 || (nEssence == Attr(row, "essenceNum") && PropNum(p, nEssenceID) >= nEssence));
            for (int i = 0; i < 4 && bOK; i++)
            {
                bOK = arrNum[i] == 0 || PropNum(p, arrItem[i]) >= arrNum[i];
            }
            if (!bOK)
            {
                SendForge(session, 354, FORGE_REFUSED, 0);
                return;
            }

            for (int i = 0; i < 4; i++)
            {
                AddProp(p, arrItem[i], -arrNum[i]);
            }
            AddProp(p, nEssenceID, -nEssence);
            bool bSuccess = nEssence > 0 || s_random.Next(2) == 0;
            if (bSuccess)
            {
                p.unGunBetValue = (uint)nNextBet;
            }
            else
            {
                AddProp(p, Attr(row, "returnId"), s_random.Next(Attr(row, "returnMin"), Attr(row, "returnMax") + 1));
            }
            session.server.accounts.Save();
            SendForge(session, 354, bSuccess ? FORGE_SUCCESS : FORGE_FAIL, bSuccess ? nEssence : -nEssence);
        }

        //-------------------------------------------------------------
        // VIP daily gift, month card, payments
        //-------------------------------------------------------------

        /// <summary>
        /// The highest vip.xml level whose sum the player's recharge total reaches; 0 below all.
        /// </summary>
        static XElement Vip(Player p)
        {
            return Config("vip.xml").Elements("vip").Where(v => p.unTotalInfullNum >= Attr(v, "sum")).OrderBy(v => Attr(v, "lv")).LastOrDefault();
        }

        /// <summary>
        /// stUserAuthen.unVipdailygift: 1 once today's VIP gift is taken (or there is none).
        /// </summary>
        public static uint VipDailyGiftTaken(Player p)
        {
            return Vip(p) == null || p.dateVipDailyGift.Date == DateTime.Now.Date ? 1u : 0u;
        }

        public static uint MonthCardRemainDays(Player p)
        {
            double dDays = (p.dateMonthCardEnd - DateTime.Now).TotalDays;
            return dDays > 0 ? (uint)Math.Ceiling(dDays) : 0;
        }

        /// <summary>
        /// stUserAuthen.unMonthCardCanGetReward: 0 while today's month-card reward is still there.
        /// </summary>
        public static uint MonthCardRewardTaken(Player p)
        {
            return p.dateMonthCardReward.Date == DateTime.Now.Date ? 1u : 0u;
        }

        /// <summary>
        /// 380: today's VIP gift, as the hall's award panel showed it: the gold of the level's
        /// vipGive rows, raised to freegoldMax when the player has less, and its other items.
        /// </summary>
        public static void OnVipDailyGift(Session session, NetMsgBase req)
        {
            Player p = session.player;
            XElement vip = p != null ? Vip(p) : null;
            if (vip == null || VipDailyGiftTaken(p) != 0)
            {
                return;
            }

            int nGold = 0;
            foreach (XElement give in vip.Elements("vipGive"))
            {
                if (Attr(give, "itemId") == ITEM_MONEY)
                {
                    nGold += Attr(give, "num");
                }
                else
                {
                    GiveItem(p, Attr(give, "itemId"), Attr(give, "num"));
                }
            }
            int nMax = Attr(vip, "freegoldMax");
            GiveItem(p, ITEM_MONEY, nMax != 0 && p.unMoney + nGold < nMax ? nMax - (int)p.unMoney : nGold);
            p.dateVipDailyGift = DateTime.Now;
            session.server.accounts.Save();
        }

        /// <summary>
        /// 383: today's month-card reward (monthcard.xml), while the card runs.
        /// </summary>
        public static void OnMonthCardReward(Session session, NetMsgBase req)
        {
            Player p = session.player;
            if (p == null || MonthCardRemainDays(p) == 0 || MonthCardRewardTaken(p) != 0)
            {
                return;
            }

            foreach (XElement reward in Config("monthcard.xml").Descendants("reward"))
            {
                GiveItem(p, Attr(reward, "itemid"), Attr(reward, "num"));
            }
            p.dateMonthCardReward = DateTime.Now;
            session.server.accounts.Save();
        }

        /// <summary>
        /// CHARGE_SYN_RECORD_NOTICE: how often each pack was bought, sent at login.
        /// </summary>
        public static void SendChargeRecord(Session session, Player p)
        {
            NetMsgBase msg = Session.NewMsg(MSGFILTER.CHARGE_SYN_RECORD_NOTICE);
            msg.WriteUShort((ushort)p.dictChargeRecord.Count);
            foreach (KeyValuePair<int, uint> record in p.dictChargeRecord)
            {
                msg.WriteUInt((uint)record.Key);
                msg.WriteUInt(record.Value);
            }
            session.Send(msg);
        }

        /// <summary>
        /// A paid pack of recharge.xml (Play or VISA, gold or gems), credited to the account and
        /// pushed to its client as CHARGE_CHECK_IN_FULL_NOTICE. Only tests call this: no payment
        /// reaches the stand-in. The first purchase of a pack adds its send_num; the month card
        /// runs holdtime days longer; a first top-up also gives fristrecharge.xml's rewards, which
        /// the client credits itself from its award panel. False for an unknown account or pack.
        /// </summary>
        public static bool SetPaid(GameServer server, string strAccount, int nRechargeID)
        {
            Player p = server.accounts.Find(strAccount);
            XElement pack = Config("recharge.xml").Descendants("item").FirstOrDefault(e => Attr(e, "item_id") == nRechargeID && e.Attribute("cost_emoney") != null);
            if (p == null || pack == null)
            {
                return false;
            }

            bool bGem = pack.Parent.Name == "gem";
            uint unRecord;
            p.dictChargeRecord.TryGetValue(nRechargeID, out unRecord);
            int nNum = Attr(pack, "goods_num") + (unRecord == 0 ? Attr(pack, "send_num") : 0);
            if (p.unTotalInfullNum == 0)
            {
                foreach (XElement reward in Config("fristrecharge.xml").Elements("reward"))
                {
                    GiveItem(p, Attr(reward, "itemid"), Attr(reward, "num"));
                }
            }
            GiveItem(p, bGem ? ITEM_GEM : ITEM_MONEY, nNum);
            p.unTotalInfullNum += (uint)Attr(pack, "cost_emoney");
            p.dictChargeRecord[nRechargeID] = unRecord + 1;
            if (nRechargeID == MONTHCARD_ID)
            {
                DateTime start = p.dateMonthCardEnd > DateTime.Now ? p.dateMonthCardEnd : DateTime.Now;
                p.dateMonthCardEnd = start.AddDays(Attr(Config("monthcard.xml").Element("monthcard"), "holdtime"));
            }
            server.accounts.Save();

            Session session = server.FindSession(p);
            if (session != null)
            {
                NetMsgBase msg = Session.NewMsg(MSGFILTER.CHARGE_CHECK_IN_FULL_NOTICE);
                msg.WriteUInt(RESULT_OK);
                msg.WriteUInt(bGem ? 0 : (uint)nNum);
                msg.WriteUInt(bGem ? (uint)nNum : 0);
                msg.WriteUInt(p.unTotalInfullNum);
                msg.WriteUInt((uint)nRechargeID);
                msg.WriteUInt(0);                       // no cannons come with a pack
                session.Send(msg);
            }
            return true;
        }
    }
}
