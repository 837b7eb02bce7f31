// Stand-in for the game server: the fight's extras at a table. Chat and emoticons (chat.xml's
// cooldowns), the cannon a seat has on, the gun bet unlock (batteryUp.xml), buying and using fight
// props (item.xml: freeze, release fish, warheads, the nuclear bomb), the bomb fish and the
// electric eel (config.csv 2023, 2026, 2027), cannon skills (skill.xml, config.csv 2046-2054) and
// the golden fish party's free draw (freedraw.xml), whose notable prizes go out to every player
// online as a broadcast (BULL_NOTICE).
//
// Golden fish party: in the hall's rooms each golden fish (quality 2) a seat kills counts, and the
// award rate's share of its pay, which the kill keeps back, goes into the player's pool. With the
// catch a step needs (fristnum for the first draw, needfish_num after) and a pool of a level's
// neednum, the player draws one of six cards dealt from that level's prizes; the draw empties the
// pool.
//
// Drops, in the hall's rooms: a dead fish drops into its killer's bag one prop for each 10 of its
// gold value (fish_visual.csv): the room's phone-card fish (phonecard.xml fishID of the row of the
// room's roomtype) its fragments (require_itemID), any other fish, fish tickets (config.csv 1001's
// item). A golden fish's turntable gives, one time in three, a warhead as well: 606, 607 or 608
// alike. The dead fish's extra (stShotNetSubDeadFishInfoExtra) tells the client what it dropped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Network;
using static GameServer.GameData;

namespace GameServer
{
    public partial class Room
    {
        const int LEN_CHAT = 64;
        const int ITEM_GOLD = 0;
        const int ITEM_GEM = 1;
        const byte RESULT_OK = 0;
        const byte RESULT_FAIL = 1;

        const int PROP_FREEZE = 309;
        const int PROP_FREEZE_ACTIVE = 409;
        const int PROP_RELEASE_FISH = 364;
        const int PROP_RELEASE_FISH_ACTIVE = 464;
        const int PROP_BOMB_FISH = 321;                     // CFightData.QueryBombFish's fire item
        const int PROP_ELECTRIC_FISH = 323;                 // QueryElectricFish's
        const int PROP_NUCLEAR_BOMB = 368;
        static readonly int[] WARHEAD_PROPS = { 606, 607, 608 };
        const int CONFIG_EXCHANGE_ITEM = 1001;              // config.csv: data1 the fish ticket
        const int DROP_GOLD_STEP = 10;
        const int WARHEAD_CHANCE = 3;
        const uint FISH_STATUS_FREEZE = 1u << 25;           // stFishStatusAppearNotice.unExtraData: CFightSea's freeze bit
        const int QUALITY_GOLDEN_FISH = 2;
        const int DRAW_CARDS = 6;
        const int CONFIG_ELECTRIC_FISH = 2023;
        const int CONFIG_BOMB_FISH = 2026;
        const int CONFIG_NUCLEAR_BOMB = 2027;
        // config.csv rows of the skills: data1 the skill, data2 the VIP level it needs; with the
        // gun status each puts the cannon in (CFightData GUNBASE_*).
        static readonly int[,] SKILL_ROWS = { { 2046, 9 }, { 2048, 10 }, { 2052, 2 }, { 2054, 4 } };

        /// <summary>
        /// What a seat has going at the table beyond Room's own: cooldowns, what it may blow up,
        /// its cannon's timed statuses, the cards dealt.
        /// </summary>
        class SeatExtras
        {
            public double dChat = double.MinValue;
            public double dFace = double.MinValue;
            public double dFreezeArmed;                     // a freeze used until then may net fish
            public int nFreezeShot = -1;                    // the shot the freeze goes out with
            public uint unBombBet;                          // a bomb fish killed at this bet; 0 none
            public uint unElectricBet;
            public Dictionary<int, double> dictSkillReady = new Dictionary<int, double>();
            public Dictionary<byte, double> dictStatusEnd = new Dictionary<byte, double>();
            public List<XElement> lstCard;
        }

        struct PhoneAwardAdd
        {
            public byte ucFishNum;
            public uint unPool;
        }

        /// <summary>
        /// What a dead fish dropped (see the top): up to two props, and for a warhead's kill the
        /// pay the client shows.
        /// </summary>
        class FishDrop
        {
            public ushort[] arrPropID = new ushort[2];
            public byte[] arrPropNum = new byte[2];
            public uint unFixGold;
        }

        private readonly Dictionary<Session, SeatExtras> m_dictExtras = new Dictionary<Session, SeatExtras>();

        SeatExtras ExtrasOf(Session session)
        {
            SeatExtras extras;
            if (!m_dictExtras.TryGetValue(session, out extras))
            {
                extras = new SeatExtras();
                m_dictExtras[session] = extras;
            }
            return extras;
        }

        //-------------------------------------------------------------
        // Chat
        //-------------------------------------------------------------

        /// <summary>
        /// PLAYCARD_CHAT_REQ {i32 pos, char[64] text}: the text goes to every seat as stPlayerChat
        /// (the same layout, from the speaker's own seat). An empty text, or one inside the
        /// speaker's cooldown (chat.xml one@cd_time), is dropped.
        /// </summary>
        public static void OnChat(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadInt();
            string strContent = req.ReadMultiByte(LEN_CHAT, NetDefine.PAGE_CODE);
            if (room == null || string.IsNullOrWhiteSpace(strContent))
            {
                return;
            }
            room.Chat(session, MSGFILTER.PLAYCARD_CHAT_REQ, strContent, 0);
        }

        /// <summary>
        /// PLAYCARD_CHAT_FACE_REQ {i32 pos, i32 face}: an emoticon of chat.xml to every seat as
        /// stPlayerChatFace, within its own cooldown (two@cd_time).
        /// </summary>
        public static void OnChatFace(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadInt();
            int nFace = req.ReadInt();
            if (room == null || !ExtrasConfig.Chat.Element("open").Element("two").Elements("face").Any(f => Attr(f, "expression") == nFace))
            {
                return;
            }
            room.Chat(session, MSGFILTER.PLAYCARD_CHAT_FACE_REQ, null, nFace);
        }

        void Chat(Session session, MSGFILTER eId, string strContent, int nFace)
        {
            lock (this)
            {
                XElement open = ExtrasConfig.Chat.Element("open");
                if (SeatOf(session) == null || session.player.unLevel < Attr(open, "openlev"))
                {
                    return;
                }
                SeatExtras extras = ExtrasOf(session);
                int nCDTime = Attr(strContent != null ? open.Element("one") : open.Element("two"), "cd_time");
                double dNow = Clock();
                if (dNow - (strContent != null ? extras.dChat : extras.dFace) < nCDTime)
                {
                    return;
                }
                if (strContent != null)
                {
                    extras.dChat = dNow;
                }
                else
                {
                    extras.dFace = dNow;
                }

                NetMsgBase msg = Session.NewMsg(eId);
                msg.WriteInt(session.ucTablePos);
                if (strContent != null)
                {
                    msg.WriteMultiByte(strContent, LEN_CHAT, NetDefine.PAGE_CODE);
                }
                else
                {
                    msg.WriteInt(nFace);
                }
                Broadcast(msg);
            }
        }

        //-------------------------------------------------------------
        // The cannon on
        //-------------------------------------------------------------

        /// <summary>
        /// PLAYCARD_UPDATE_EQUIPMENT {u8 pos, u8 0, u32 cannon uuid}: a cannon of the player's that
        /// has not run out goes on; every seat gets stUpdateEquipment {u8 pos, u8 error 0, u32 new
        /// uuid, u32 old uuid, u32 new cannon id, u32 old cannon id}. Any other is refused to the
        /// asker (error 1).
        /// </summary>
        public static void OnUpdateEquipment(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadByte();
            req.ReadByte();
            uint unUUID = req.ReadUInt32();
            if (room != null)
            {
                room.UpdateEquipment(session, unUUID);
            }
        }

        void UpdateEquipment(Session session, uint unUUID)
        {
            lock (this)
            {
                if (SeatOf(session) == null)
                {
                    return;
                }
                Player player = session.player;
                uint unNow = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                Equip equip = player.lstEquip.FirstOrDefault(e => e.unUUID == unUUID);
                Equip old = player.lstEquip.FirstOrDefault(e => e.bEquiped);
                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_UPDATE_EQUIPMENT);
                msg.WriteByte(session.ucTablePos);
                if (equip == null || (equip.unEndTime != 0 && equip.unEndTime <= unNow))
                {
                    msg.WriteByte(RESULT_FAIL);
                    msg.WriteUInt(unUUID);
                    msg.WriteUInt(old != null ? old.unUUID : 0);
                    msg.WriteUInt(0);
                    msg.WriteUInt(player.unEquipGunSeatId);
                    session.Send(msg);
                    return;
                }
                foreach (Equip e in player.lstEquip)
                {
                    e.bEquiped = e == equip;
                }
                uint unOldID = player.unEquipGunSeatId;
                player.unEquipGunSeatId = equip.unPropID;
                m_server.accounts.Save();
                msg.WriteByte(RESULT_OK);
                msg.WriteUInt(equip.unUUID);
                msg.WriteUInt(old != null ? old.unUUID : 0);
                msg.WriteUInt(equip.unPropID);
                msg.WriteUInt(unOldID);
                Broadcast(msg);
            }
        }

        //-------------------------------------------------------------
        // Gun bet unlock
        //-------------------------------------------------------------

        /// <summary>
        /// 1044 CMsgNextUnlockBet (no body): the player's gun bet goes up to batteryUp.xml's next
        /// row, for the material of the current row (itemid 1 gems, 0 gold, else a bag prop), and
        /// the row's rewardNum in gold is paid. Every seat gets stNextUnlockBet {u8 result 0,
        /// u8 pos, u16 cost, u16 next cost, u32 reward, u32 next reward, u16 new bet, u16 next bet};
        /// at the top or short of the material the asker gets result 1 with the bet as it stays.
        /// </summary>
        public static void OnNextUnlockBet(Session session, NetMsgBase req)
        {
            Room room = session.room;
            if (room != null)
            {
                room.NextUnlockBet(session);
            }
        }

        void NextUnlockBet(Session session)
        {
            lock (this)
            {
                if (SeatOf(session) == null)
                {
                    return;
                }
                Player player = session.player;
                List<XElement> lstRow = ExtrasConfig.BatteryUp.Elements("data").ToList();
                int nRow = lstRow.FindIndex(r => Attr(r, "batteryMultiple") == player.unGunBetValue);
                XElement cur = nRow >= 0 ? lstRow[nRow] : null;
                XElement next = nRow >= 0 && nRow + 1 < lstRow.Count ? lstRow[nRow + 1] : null;
                XElement after = nRow >= 0 && nRow + 2 < lstRow.Count ? lstRow[nRow + 2] : null;
                XElement material = cur != null ? cur.Element("material") : null;
                bool bDone = next != null && material != null
                    && Attr(next, "batteryMultiple") <= Attr(ExtrasConfig.BatteryUp, "batteryMaxMultiple")
                    && TakeItem(player, Attr(material, "itemid"), Attr(material, "num"));

                NetMsgBase msg = Session.NewMsg(1044);
                msg.WriteByte(bDone ? RESULT_OK : RESULT_FAIL);
                msg.WriteByte(session.ucTablePos);
                if (!bDone)
                {
                    msg.WriteUShort(0);
                    msg.WriteUShort(0);
                    msg.WriteUInt(0);
                    msg.WriteUInt(0);
                    msg.WriteUShort((ushort)player.unGunBetValue);
                    msg.WriteUShort(0);
                    session.Send(msg);
                    return;
                }
                uint unReward = (uint)Attr(cur, "rewardNum");
                player.unMoney += unReward;
                player.unGunBetValue = (uint)Attr(next, "batteryMultiple");
                m_server.accounts.Save();
                msg.WriteUShort((ushort)Attr(material, "num"));
                msg.WriteUShort((ushort)(after != null ? Attr(next.Element("material"), "num") : 0));
                msg.WriteUInt(unReward);
                msg.WriteUInt(after != null ? (uint)Attr(next, "rewardNum") : 0);
                msg.WriteUShort((ushort)player.unGunBetValue);
                msg.WriteUShort((ushort)(after != null ? Attr(after, "batteryMultiple") : 0));
                Broadcast(msg);
            }
        }

        //-------------------------------------------------------------
        // Fight props
        //-------------------------------------------------------------

        /// <summary>
        /// PLAYCARD_BUY_PROP {u8 error, u8 pos, u8 count, u16 prop, u16 cost}: a prop with an
        /// item.xml price is bought for that many gems each; every seat gets stBuyProp (the same
        /// layout, error 0, the gems paid). Not for sale or short of gems: the asker gets error 1.
        /// </summary>
        public static void OnBuyProp(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadByte();
            req.ReadByte();
            byte ucNum = req.ReadByte();
            ushort usPropID = req.ReadUInt16();
            if (room != null)
            {
                room.BuyProp(session, Math.Max((byte)1, ucNum), usPropID);
            }
        }

        void BuyProp(Session session, byte ucNum, ushort usPropID)
        {
            lock (this)
            {
                if (SeatOf(session) == null)
                {
                    return;
                }
                Player player = session.player;
                int nCost = Attr(ExtrasConfig.Item(usPropID), "price") * ucNum;
                bool bDone = nCost > 0 && nCost <= ushort.MaxValue && TakeItem(player, ITEM_GEM, nCost);
                if (bDone)
                {
                    GiveItem(player, usPropID, ucNum);
                    m_server.accounts.Save();
                }
                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_BUY_PROP);
                msg.WriteByte(bDone ? RESULT_OK : RESULT_FAIL);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(ucNum);
                msg.WriteUShort(usPropID);
                msg.WriteUShort((ushort)(bDone ? nCost : 0));
                if (bDone)
                {
                    Broadcast(msg);
                }
                else
                {
                    session.Send(msg);
                }
            }
        }

        /// <summary>
        /// A prop of the bag used (Room.UseProp): a freeze lets the seat's next freeze net (1084,
        /// 1085) stop fish for the freeze's use time.
        /// </summary>
        void PropUsed(Session session, ushort usPropID)
        {
            if (usPropID == PROP_FREEZE || usPropID == PROP_FREEZE_ACTIVE)
            {
                SeatExtras extras = ExtrasOf(session);
                extras.dFreezeArmed = Clock() + Config.GetItemUseSeconds(PROP_FREEZE);
                extras.nFreezeShot = -1;
            }
        }

        /// <summary>
        /// 1084 CMsgFreeze {u8 pos, u16 shot, u32 0}: the shot a freeze just used goes out with.
        /// </summary>
        public static void OnFreeze(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadByte();
            ushort usShotID = req.ReadUInt16();
            if (room != null)
            {
                lock (room)
                {
                    if (room.SeatOf(session) != null && Clock() < room.ExtrasOf(session).dFreezeArmed)
                    {
                        room.ExtrasOf(session).nFreezeShot = usShotID;
                    }
                }
            }
        }

        /// <summary>
        /// 1085 CMsgFreezeNet {u8 pos, u8 count, u8 0, u16 shot, u16 0, fish blocks}: the fish on
        /// the freezer's screen stop; each living one goes to every seat as stFishStatusAppearNotice
        /// {u8 seconds, u8 sub id, u32 main id, u32 freeze bit}. Once per freeze.
        /// </summary>
        public static void OnFreezeNet(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadByte();
            byte ucCount = req.ReadByte();
            req.ReadByte();
            ushort usShotID = req.ReadUInt16();
            req.ReadUInt16();
            List<HitFish> lstFish = ReadFish(req, ucCount);
            if (room != null)
            {
                room.FreezeNet(session, usShotID, lstFish);
            }
        }

        void FreezeNet(Session session, ushort usShotID, List<HitFish> lstFish)
        {
            lock (this)
            {
                SeatExtras extras = SeatOf(session) != null ? ExtrasOf(session) : null;
                if (extras == null || extras.nFreezeShot != usShotID || Clock() >= extras.dFreezeArmed)
                {
                    return;
                }
                extras.dFreezeArmed = 0;
                extras.nFreezeShot = -1;
                byte ucSeconds = (byte)Math.Min(Config.GetItemUseSeconds(PROP_FREEZE), byte.MaxValue - 1);
                foreach (HitFish fish in lstFish)
                {
                    if (m_setDeadFish.Contains(FishKey(fish)))
                    {
                        continue;
                    }
                    NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_FISH_STATUS_APPEAR_NOTICE);
                    msg.WriteByte(ucSeconds);
                    msg.WriteByte(fish.ucSubID);
                    msg.WriteUInt(fish.unMainID);
                    msg.WriteUInt(FISH_STATUS_FREEZE);
                    Broadcast(msg);
                }
            }
        }

        /// <summary>
        /// PLAYCARD_KILL_FISH {u8 pos, u8 error, u8 use type, u16 prop, u8 throw point}: a release
        /// fish prop of the bag (364, 464) is used up; every seat gets stReleaseFish (the same
        /// layout, error 0), then one of the room's special fish (roomInfo.xml special_pic) swims
        /// in on a track of the swatch. Without the prop the asker gets error 1.
        /// </summary>
        public static void OnReleaseFish(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadByte();
            req.ReadByte();
            byte ucUseType = req.ReadByte();
            ushort usPropID = req.ReadUInt16();
            byte ucThrowPoint = req.ReadByte();
            if (room != null)
            {
                room.ReleaseFish(session, ucUseType, usPropID, ucThrowPoint);
            }
        }

        void ReleaseFish(Session session, byte ucUseType, ushort usPropID, byte ucThrowPoint)
        {
            lock (this)
            {
                if (SeatOf(session) == null)
                {
                    return;
                }
                bool bDone = (usPropID == PROP_RELEASE_FISH || usPropID == PROP_RELEASE_FISH_ACTIVE) && TakeItem(session.player, usPropID, 1);
                if (bDone)
                {
                    m_server.accounts.Save();
                }
                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_KILL_FISH);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(bDone ? RESULT_OK : RESULT_FAIL);
                msg.WriteByte(ucUseType);
                msg.WriteUShort(usPropID);
                msg.WriteByte(ucThrowPoint);
                if (!bDone)
                {
                    session.Send(msg);
                    return;
                }
                Broadcast(msg);

                RoomConfig.Swatch swatch = Config.lstSwatch[m_nSwatch];
                if (m_rule.arrSpecialFish.Length == 0 || swatch.lstTrack.Count == 0)
                {
                    return;
                }
                NetMsgBase fish = Session.NewMsg(MSGFILTER.PLAYCARD_SPE_FISH_CREATE_NOTICE);
                fish.WriteByte(0);                              // ucCycle
                fish.WriteByte(0);                              // ucIfGroupFish
                fish.WriteByte(0);                              // ucFishLifeTime
                fish.WriteUShort((ushort)m_rule.arrSpecialFish[Random.Next(m_rule.arrSpecialFish.Length)]);
                fish.WriteUShort((ushort)(FrameAt(Clock()) + SPE_FISH_DELAY_FRAMES));
                fish.WriteUInt(swatch.lstTrack[Random.Next(swatch.lstTrack.Count)]);
                fish.WriteUInt(m_unNextSpeMainID++);
                fish.WriteUInt(0);                              // unMultiFishFlag
                Broadcast(fish);
            }
        }

        //-------------------------------------------------------------
        // Bomb fish, electric eel, warheads, the nuclear bomb
        //-------------------------------------------------------------

        /// <summary>
        /// 1039 CMsgBombFish {u8 pos, u8 count, u16 prop, u32 0, u16 shot, u16 0, u8 0, u8 0,
        /// u16 0, u32 0, fish blocks}. The fish the prop blows up die: 321 after the seat killed a
        /// bomb fish, at that kill's bet; 368 (a nuclear bomb of the bag) at the seat's bet; a
        /// warhead (606-608, of the bag) one fish, paid its item.xml value. The bomb fish's and
        /// the nuclear bomb's fish must be worth less than config.csv's fish limit and of at most
        /// its quality, and they die until their values summed pass its limit. In a match they
        /// count as a shot's kills do (Match.OnStrike, Match.ShotAward). Every seat gets the dead
        /// as stShotNet (1006's layout) under 1039; a bomb not earned is dropped.
        /// </summary>
        public static void OnBombFish(Session session, NetMsgBase req)
        {
            Room room = session.room;
            ushort usPropID;
            ushort usShotID;
            List<HitFish> lstFish = ReadBombHead(req, out usPropID, out usShotID);
            if (room != null)
            {
                room.BombFish(session, 1039, usPropID, usShotID, lstFish);
            }
        }

        /// <summary>
        /// 1041 CMsgElectricFish, laid out as 1039 with prop 323: after the seat killed an
        /// electric eel, the fish it strikes die at that kill's bet (config.csv 2023's limits).
        /// </summary>
        public static void OnElectricFish(Session session, NetMsgBase req)
        {
            Room room = session.room;
            ushort usPropID;
            ushort usShotID;
            List<HitFish> lstFish = ReadBombHead(req, out usPropID, out usShotID);
            if (room != null)
            {
                room.BombFish(session, 1041, PROP_ELECTRIC_FISH, usShotID, lstFish);
            }
        }

        static List<HitFish> ReadBombHead(NetMsgBase req, out ushort usPropID, out ushort usShotID)
        {
            req.ReadByte();
            byte ucCount = req.ReadByte();
            usPropID = req.ReadUInt16();
            req.ReadUInt32();
            usShotID = req.ReadUInt16();
            req.ReadUInt16();
            req.ReadByte();
            req.ReadByte();
            req.ReadUInt16();
            req.ReadUInt32();
            return ReadFish(req, ucCount);
        }

        // Fish blocks as CMsgShotNet writes them: {u16 type, u8 sub id, u8 extras, u32 main id,
        // 20 bytes an extra}.
        static List<HitFish> ReadFish(NetMsgBase req, int nCount)
        {
            List<HitFish> lstFish = new List<HitFish>();
            for (int i = 0; i < nCount; ++i)
            {
                HitFish fish = new HitFish();
                fish.usType = req.ReadUInt16();
                fish.ucSubID = req.ReadByte();
                byte ucExtra = req.ReadByte();
                fish.unMainID = req.ReadUInt32();
                req.ReadByteArray(ucExtra * 20);
                lstFish.Add(fish);
            }
            return lstFish;
        }

        static ulong FishKey(HitFish fish)
        {
            return ((ulong)fish.unMainID << 8) | fish.ucSubID;
        }

        void BombFish(Session session, ushort usMsgID, ushort usPropID, ushort usShotID, List<HitFish> lstFish)
        {
            lock (this)
            {
                Seat seat = SeatOf(session);
                if (seat == null)
                {
                    return;
                }
                SeatExtras extras = ExtrasOf(session);
                Player player = session.player;
                bool bWarhead = Array.IndexOf(WARHEAD_PROPS, (int)usPropID) >= 0;
                uint unBet = seat.unBet;
                int[] arrLimit;
                if (usPropID == PROP_BOMB_FISH && extras.unBombBet > 0)
                {
                    unBet = extras.unBombBet;
                    extras.unBombBet = 0;
                    arrLimit = ExtrasConfig.ConfigRow(CONFIG_BOMB_FISH);
                }
                else if (usPropID == PROP_ELECTRIC_FISH && extras.unElectricBet > 0)
                {
                    unBet = extras.unElectricBet;
                    extras.unElectricBet = 0;
                    arrLimit = ExtrasConfig.ConfigRow(CONFIG_ELECTRIC_FISH);
                }
                else if ((usPropID == PROP_NUCLEAR_BOMB || bWarhead) && TakeItem(player, usPropID, 1))
                {
                    arrLimit = ExtrasConfig.ConfigRow(CONFIG_BOMB_FISH);
                    if (usPropID == PROP_NUCLEAR_BOMB)
                    {
                        arrLimit[1] = ExtrasConfig.ConfigRow(CONFIG_NUCLEAR_BOMB)[0];
                    }
                    NetMsgBase use = Session.NewMsg(1024);
                    use.WriteByte((byte)(session.ucTablePos << 4));
                    use.WriteUShort(usPropID);
                    use.WriteUShort(0);
                    use.WriteUShort(0);
                    use.WriteUShort(0);
                    Broadcast(use);
                }
                else
                {
                    return;
                }

                // config.csv data2: the sum; data3: a fish's value below; data4: the top quality.
                List<HitFish> lstDead = new List<HitFish>();
                List<FishDrop> lstDrop = new List<FishDrop>();
                List<ushort> lstType = new List<ushort>();
                uint unAward = 0;
                int nSum = 0;
                foreach (HitFish fish in lstFish)
                {
                    RoomConfig.Fish config;
                    if (!Config.dictFish.TryGetValue(fish.usType, out config) || m_setDeadFish.Contains(FishKey(fish))
                        || config.nGold >= arrLimit[2] || config.nQuality > arrLimit[3] || (bWarhead && config.nQuality != arrLimit[3]))
                    {
                        continue;
                    }
                    m_setDeadFish.Add(FishKey(fish));
                    lstDead.Add(fish);
                    lstDrop.Add(Drop(player, fish.usType));
                    lstType.Add(fish.usType);
                    unAward += bWarhead ? (uint)Attr(ExtrasConfig.Item(usPropID), "value") : Award(unBet, config);
                    nSum += config.nGold;
                    if (bWarhead || nSum > arrLimit[1])
                    {
                        break;
                    }
                }
                unAward = Match.ShotAward(session, unAward);
                player.unMoney += unAward;
                m_server.accounts.Save();
                Match.NetResult match = Match.OnStrike(session, lstType);
                PhoneAwardAdd award = FishKilled(session, unBet, lstType);
                // As the client asks: a bomb's kills set off no other bomb, an eel's no other eel.
                if (usMsgID == 1039)
                {
                    extras.unBombBet = 0;
                }
                else
                {
                    extras.unElectricBet = 0;
                }

                NetMsgBase msg = Session.NewMsg(usMsgID);
                msg.WriteByte((byte)lstDead.Count);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(award.ucFishNum);
                msg.WriteByte(match.ucIsMatchShot);
                msg.WriteByte(0);
                msg.WriteUShort(0);
                msg.WriteUShort(usShotID);
                msg.WriteUShort((ushort)unBet);
                msg.WriteUInt(unAward);
                msg.WriteUInt(award.unPool);
                msg.WriteUInt(0);                               // unNumbFishMainID
                msg.WriteUShort(match.usShotNum);
                msg.WriteUShort(match.usPoint);
                msg.WriteUInt64(player.unMoney);
                for (int i = 0; i < lstDead.Count; ++i)
                {
                    if (bWarhead)
                    {
                        lstDrop[i].unFixGold = unAward;
                    }
                    WriteDeadFish(msg, lstDead[i], lstDrop[i]);
                }
                Broadcast(msg);
                Match.AfterShotNet(session, StrikePending(session));
            }
        }

        /// <summary>
        /// A seat's kills at a bet (Room.ShotNet and the bombs): a bomb fish or an electric eel
        /// lets the seat blow up or strike the fish around it once; in the hall's rooms each
        /// golden fish counts for the golden fish party and puts the award rate's share of its
        /// pay into the pool. Returns what the kill answer tells of the party.
        /// </summary>
        PhoneAwardAdd FishKilled(Session session, uint unBet, List<ushort> lstType)
        {
            PhoneAwardAdd award = new PhoneAwardAdd();
            SeatExtras extras = ExtrasOf(session);
            Player player = session.player;
            foreach (ushort usType in lstType)
            {
                RoomConfig.Fish config;
                Social.OnFishCaught(player, usType);
                if (usType == ExtrasConfig.ConfigRow(CONFIG_BOMB_FISH)[0])
                {
                    extras.unBombBet = unBet;
                }
                if (usType == ExtrasConfig.ConfigRow(CONFIG_ELECTRIC_FISH)[0])
                {
                    extras.unElectricBet = unBet;
                }
                if (m_rule.bAwardRate && Config.dictFish.TryGetValue(usType, out config) && config.nQuality == QUALITY_GOLDEN_FISH && award.ucFishNum < byte.MaxValue)
                {
                    award.ucFishNum++;
                    award.unPool += (uint)Math.Floor(unBet * config.nGold * Config.fAwardRate);
                }
            }
            if (award.ucFishNum > 0 && award.unPool > 0)
            {
                player.unPhoneAwardCatched = Math.Min(player.unPhoneAwardCatched + award.ucFishNum, byte.MaxValue);
                player.unPhoneAwardPool += award.unPool;
            }
            else
            {
                award = new PhoneAwardAdd();
            }
            return award;
        }

        /// <summary>
        /// A dead fish's drop (see the top), put in the killer's bag.
        /// </summary>
        FishDrop Drop(Player player, ushort usType)
        {
            FishDrop drop = new FishDrop();
            RoomConfig.Fish config;
            if (!m_rule.bAwardRate || !Config.dictFish.TryGetValue(usType, out config))
            {
                return drop;
            }
            XElement card = Rows("phonecard.xml", "phonecard").FirstOrDefault(c => Attr(c, "roomtype") == m_unRoomType && Attr(c, "fishID") == usType);
            int nItemID = card != null ? Attr(card, "require_itemID") : ExtrasConfig.ConfigRow(CONFIG_EXCHANGE_ITEM)[0];
            int nNum = Math.Min(config.nGold / DROP_GOLD_STEP, byte.MaxValue);
            if (nNum > 0)
            {
                drop.arrPropID[0] = (ushort)nItemID;
                drop.arrPropNum[0] = (byte)nNum;
                GiveItem(player, nItemID, nNum);
            }
            if (config.nQuality == QUALITY_GOLDEN_FISH && Random.Next(WARHEAD_CHANCE) == 0)
            {
                int nWarhead = WARHEAD_PROPS[Random.Next(WARHEAD_PROPS.Length)];
                drop.arrPropID[1] = (ushort)nWarhead;
                drop.arrPropNum[1] = 1;
                GiveItem(player, nWarhead, 1);
            }
            return drop;
        }

        /// <summary>
        /// A dead fish of a kill answer: {u16 type, u8 sub id, u8 extras, u32 main id}, and when it
        /// dropped something or pays a fixed sum one stShotNetSubDeadFishInfoExtra {u16[2] props,
        /// u16, u8, u8, u8, u8[2] counts, u8, u16, u16, u32 fixed pay}.
        /// </summary>
        static void WriteDeadFish(NetMsgBase msg, HitFish fish, FishDrop drop)
        {
            bool bExtra = drop.arrPropNum[0] > 0 || drop.arrPropNum[1] > 0 || drop.unFixGold > 0;
            msg.WriteUShort(fish.usType);
            msg.WriteByte(fish.ucSubID);
            msg.WriteByte((byte)(bExtra ? 1 : 0));
            msg.WriteUInt(fish.unMainID);
            if (bExtra)
            {
                msg.WriteUShort(drop.arrPropID[0]);
                msg.WriteUShort(drop.arrPropID[1]);
                msg.WriteUShort(0);                         // usEquipmentID
                msg.WriteByte(0);                           // ucPropClickID1
                msg.WriteByte(0);                           // ucPropClickID2
                msg.WriteByte(0);                           // ucEquipClickID
                msg.WriteByte(drop.arrPropNum[0]);
                msg.WriteByte(drop.arrPropNum[1]);
                msg.WriteByte(0);                           // ucToken
                msg.WriteUShort(0);                         // usExtraGoldNum
                msg.WriteUShort(0);                         // usPropID1Extra
                msg.WriteUInt(drop.unFixGold);
            }
        }

        /// <summary>
        /// The seat may still blow up or strike fish for a bomb fish or an eel it killed.
        /// </summary>
        bool StrikePending(Session session)
        {
            SeatExtras extras = ExtrasOf(session);
            return extras.unBombBet > 0 || extras.unElectricBet > 0;
        }

        //-------------------------------------------------------------
        // Cannon skills
        //-------------------------------------------------------------

        /// <summary>
        /// PLAYCARD_USE_SKILL {u8 pos, u8 skill, u8 0}: a skill of skill.xml for a player of the VIP
        /// level config.csv asks, outside its cd_time and rooms it is forbidden in, for its
        /// consumeitemId × consumeitemNum. Every seat gets stUseSkillNotice {u8 0, u8 pos,
        /// u8 skill} and the cannon's status for skill_time (stGunStatusApperNotice, then
        /// stGunStatusDisapperNotice). Any other is dropped.
        /// </summary>
        public static void OnUseSkill(Session session, NetMsgBase req)
        {
            Room room = session.room;
            req.ReadByte();
            byte ucSkillID = req.ReadByte();
            if (room != null)
            {
                room.UseSkill(session, ucSkillID);
            }
        }

        void UseSkill(Session session, byte ucSkillID)
        {
            lock (this)
            {
                XElement skill = ExtrasConfig.Skill.Elements().FirstOrDefault(e => Attr(e, "skillid") == ucSkillID);
                int nRow = -1;
                for (int i = 0; i < SKILL_ROWS.GetLength(0); ++i)
                {
                    if (ExtrasConfig.ConfigRow(SKILL_ROWS[i, 0])[0] == ucSkillID)
                    {
                        nRow = i;
                    }
                }
                if (SeatOf(session) == null || skill == null || nRow < 0)
                {
                    return;
                }
                Player player = session.player;
                SeatExtras extras = ExtrasOf(session);
                double dNow = Clock();
                double dReady;
                string[] arrForbid = ((string)skill.Attribute("forbid_room") ?? string.Empty).Split(',');
                if (VipLevel(player) < ExtrasConfig.ConfigRow(SKILL_ROWS[nRow, 0])[1]
                    || Array.IndexOf(arrForbid, m_unRoomType.ToString()) >= 0
                    || (extras.dictSkillReady.TryGetValue(ucSkillID, out dReady) && dNow < dReady)
                    || !TakeItem(player, Attr(skill, "consumeitemId"), Attr(skill, "consumeitemNum")))
                {
                    return;
                }
                m_server.accounts.Save();
                extras.dictSkillReady[ucSkillID] = dNow + Attr(skill, "cd_time");

                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_USE_SKILL);
                msg.WriteByte(0);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(ucSkillID);
                Broadcast(msg);

                byte ucStatus = (byte)SKILL_ROWS[nRow, 1];
                int nSeconds = Math.Min(Attr(skill, "skill_time"), byte.MaxValue - 1);
                extras.dictStatusEnd[ucStatus] = dNow + nSeconds;
                NetMsgBase appear = Session.NewMsg(MSGFILTER.PLAYCARD_GUN_STATUS_APPEAR_NOTICE);
                appear.WriteByte((byte)nSeconds);
                appear.WriteUShort(0);                          // usInstantBloodChange
                appear.WriteUShort(0);                          // usInstantEnergyChange
                appear.WriteUInt(((uint)session.ucTablePos << 30) | ((uint)ucStatus << 23));
                appear.WriteUShort(0);                          // usExtraDataB
                Broadcast(appear);
            }
        }

        /// <summary>
        /// The table's clock (Room.Tick): the skills' cannon statuses that have run out go; the
        /// extras of seats given up are dropped.
        /// </summary>
        void TickExtras(double dNow)
        {
            foreach (Session session in m_dictExtras.Keys.ToList())
            {
                if (SeatOf(session) == null)
                {
                    m_dictExtras.Remove(session);
                    continue;
                }
                Dictionary<byte, double> dictStatusEnd = m_dictExtras[session].dictStatusEnd;
                foreach (KeyValuePair<byte, double> status in dictStatusEnd.ToList())
                {
                    if (dNow >= status.Value)
                    {
                        dictStatusEnd.Remove(status.Key);
                        NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_GUN_STATUS_DISAPPEAR_NOTICE);
                        msg.WriteByte(session.ucTablePos);
                        msg.WriteByte(status.Key);
                        Broadcast(msg);
                    }
                }
            }
        }

        //-------------------------------------------------------------
        // The golden fish party's free draw
        //-------------------------------------------------------------

        /// <summary>
        /// The golden fish a player's next draw needs caught.
        /// </summary>
        public static uint PhoneAwardNeedCatch(Player player)
        {
            return (uint)(player.nPhoneAwardNeedCatch >= 0 ? player.nPhoneAwardNeedCatch : Attr(ExtrasConfig.FreeDraw.Element("base"), "fristnum"));
        }

        /// <summary>
        /// After the seat's answer in a hall room: the player's golden fish party as it stands
        /// (stMyselfExtra; a match room's comes with the match state).
        /// </summary>
        public static void SendPhoneAward(Session session, uint unRoomType)
        {
            if (Config.GetRoom(unRoomType).bAwardRate)
            {
                session.Send(Match.MyselfExtraMsg(session.player));
            }
        }

        /// <summary>
        /// 1048 CMsgGetFreeLotteryInfo {u8 level}: with the catch done and the pool at the level's
        /// neednum, six cards are dealt from the level's prizes, in turn and shuffled: the asker
        /// gets stGetFreeLotteryInfo {u8 pos, u16 0, u16[6] item ids, u32[6] counts}. Else
        /// nothing is dealt.
        /// </summary>
        public static void OnGetFreeLotteryInfo(Session session, NetMsgBase req)
        {
            Room room = session.room;
            byte ucLevel = req.ReadByte();
            if (room != null)
            {
                room.GetFreeLotteryInfo(session, ucLevel);
            }
        }

        void GetFreeLotteryInfo(Session session, byte ucLevel)
        {
            lock (this)
            {
                Player player = session.player;
                XElement level = ExtrasConfig.FreeDraw.Elements("level").FirstOrDefault(e => Attr(e, "levelid") == ucLevel);
                if (SeatOf(session) == null || !m_rule.bAwardRate || level == null || !level.Elements().Any()
                    || player.unPhoneAwardCatched < PhoneAwardNeedCatch(player) || player.unPhoneAwardPool < Attr(level, "neednum"))
                {
                    return;
                }
                List<XElement> lstPrize = level.Elements().ToList();
                List<XElement> lstCard = Enumerable.Range(0, DRAW_CARDS).Select(i => lstPrize[i % lstPrize.Count]).OrderBy(e => Random.Next()).ToList();
                ExtrasOf(session).lstCard = lstCard;

                NetMsgBase msg = Session.NewMsg(1048);
                msg.WriteByte(session.ucTablePos);
                msg.WriteUShort(0);
                foreach (XElement card in lstCard)
                {
                    msg.WriteUShort((ushort)Attr(card, "itemid"));
                }
                foreach (XElement card in lstCard)
                {
                    msg.WriteUInt((uint)Attr(card, "num"));
                }
                session.Send(msg);
            }
        }

        /// <summary>
        /// 1051 CMsgFreeLotteryDraw {u8 card}: one of the cards dealt is the prize; the pool and
        /// the catch start again, the next draw needing needfish_num. The asker gets
        /// stFreeLotteryDraw {u8 pos << 6, u8 card, u8 catch needed, u32 pool 0, u32 item,
        /// u32 count}; other seats see gold or gems won (PLAYER_MONEY_ADD); a prize with notice 1
        /// goes to every player online (BULL_NOTICE). Without cards dealt nothing is drawn.
        /// </summary>
        public static void OnFreeLotteryDraw(Session session, NetMsgBase req)
        {
            Room room = session.room;
            byte ucCard = req.ReadByte();
            if (room != null)
            {
                room.FreeLotteryDraw(session, ucCard);
            }
        }

        void FreeLotteryDraw(Session session, byte ucCard)
        {
            lock (this)
            {
                SeatExtras extras = SeatOf(session) != null ? ExtrasOf(session) : null;
                if (extras == null || extras.lstCard == null || ucCard >= extras.lstCard.Count)
                {
                    return;
                }
                Player player = session.player;
                XElement prize = extras.lstCard[Random.Next(extras.lstCard.Count)];
                extras.lstCard = null;
                int nItemID = Attr(prize, "itemid");
                int nNum = Attr(prize, "num");
                GiveItem(player, nItemID, nNum);
                player.unPhoneAwardPool = 0;
                player.unPhoneAwardCatched = 0;
                player.nPhoneAwardNeedCatch = Attr(ExtrasConfig.FreeDraw.Element("base"), "needfish_num");
                m_server.accounts.Save();

                NetMsgBase msg = Session.NewMsg(1051);
                msg.WriteByte((byte)(session.ucTablePos << 6));
                msg.WriteByte(ucCard);
                msg.WriteByte((byte)Math.Min(player.nPhoneAwardNeedCatch, byte.MaxValue));
                msg.WriteUInt(player.unPhoneAwardPool);
                msg.WriteUInt((uint)nItemID);
                msg.WriteUInt((uint)nNum);
                session.Send(msg);
                if (nItemID == ITEM_GOLD || nItemID == ITEM_GEM)
                {
                    MoneyAdded(session, nItemID == ITEM_GOLD ? (uint)nNum : 0, nItemID == ITEM_GEM ? (uint)nNum : 0);
                }
                if (Attr(prize, "notice") == 1)
                {
                    Bulletin(m_server, (byte)VipLevel(player), string.Format("{0} won {1} {2} at the golden fish party", player.strName, nNum, (string)prize.Attribute("reawrdname")));
                }
            }
        }

        /// <summary>
        /// BULL_NOTICE to every player online: stBullNotice {u8 vip, u8 platform vip 0, u16-sized
        /// text}.
        /// </summary>
        public static void Bulletin(GameServer server, byte ucVip, string strContent)
        {
            NetMsgBase msg = Session.NewMsg(MSGFILTER.BULL_NOTICE);
            msg.WriteByte(ucVip);
            msg.WriteByte(0);
            msg.WriteMidString(strContent, NetDefine.PAGE_CODE);
            foreach (Session session in server.GetSessions())
            {
                if (session.player != null)
                {
                    session.Send(msg);
                }
            }
        }

        //-------------------------------------------------------------
        // The player's goods
        //-------------------------------------------------------------

        /// <summary>
        /// Takes nNum of gold, gems or a bag prop; false (nothing taken) when the player has less.
        /// </summary>
        static bool TakeItem(Player player, int nItemID, int nNum)
        {
            if (nNum < 0 || ItemNum(player, nItemID) < nNum)
            {
                return false;
            }
            GiveItem(player, nItemID, -nNum);
            return true;
        }
    }

    /// <summary>
    /// The XML tables of data/Config the extras follow, read once.
    /// </summary>
    static class ExtrasConfig
    {
        private static readonly Dictionary<int, int[]> s_mapConfigRow = new Dictionary<int, int[]>();

        public static XElement Chat { get { return Config("chat.xml"); } }
        public static XElement BatteryUp { get { return Config("batteryUp.xml").Element("open"); } }
        public static XElement Skill { get { return Config("skill.xml"); } }
        public static XElement FreeDraw { get { return Config("freedraw.xml"); } }

        public static XElement Item(int nPropID)
        {
            return Config("item.xml").Elements("item").FirstOrDefault(e => Attr(e, "prop_id") == nPropID);
        }

        /// <summary>
        /// data1 .. data5 of a config.csv row (a copy); zeros for a row not there.
        /// </summary>
        public static int[] ConfigRow(int nType)
        {
            lock (s_mapConfigRow)
            {
                if (s_mapConfigRow.Count == 0)
                {
                    foreach (string strLine in File.ReadAllLines(Path.Combine(ConfigDir, "config.csv")).Skip(1))
                    {
                        int[] arrCell = strLine.Split(',').Select(c => { int n; return int.TryParse(c, out n) ? n : 0; }).ToArray();
                        s_mapConfigRow[arrCell[0]] = arrCell.Skip(1).Concat(new int[5]).Take(5).ToArray();
                    }
                }
                int[] arrRow;
                return s_mapConfigRow.TryGetValue(nType, out arrRow) ? (int[])arrRow.Clone() : new int[5];
            }
        }
    }
}
