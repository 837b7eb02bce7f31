// Stand-in for the game server: the fishing rooms. A room type has tables of four seats; a table
// runs its fish on a frame clock (config.csv's frame interval) through swatches (200.bydr), a fish
// tide and a lineup (300.bydr), and tells its seats with heartbeats and tollgate notices. It takes
// a shot's cost from the player's money, decides the deaths of the fish a shot hit, and uses props
// (the lock) from the player's bag.
//
// Death rule: a hit fish of gold value g (fish_visual.csv) dies with chance 1/g, so on average a
// fish pays back the bet spent on it. It pays g × bet, less the award rate's share (config.csv
// 2013) for quality-2 fish in the hall's rooms, as the client counts it. A fish is paid once per
// tollgate; a shot's net counts once.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using Network;

namespace GameServer
{
    public partial class Session
    {
        // The table the session sits at; null outside a room.
        public Room room;

        // The session's reader has closed the connection.
        internal bool IsClosed
        {
            get { return m_client.Client == null || !m_client.Connected; }
        }
    }

    public partial class Room
    {
        public const int MAX_SEAT = 4;
        public const int KICK_SEAT_TAKEN_ELSEWHERE = 1;     // the client shows its common kick text

        const int TICK_MS = 50;
        const double HEARTBEAT_SECONDS = 3;
        const int SWATCH_TAIL_FRAMES = 200;                 // a swatch's last fish still swims this long
        const uint SPE_FISH_FIRST_MAIN_ID = 1000;           // above the swatches' and lineups' main ids
        const int SPE_FISH_DELAY_FRAMES = 20;
        const int MAX_LIVE_SHOTS = 100;
        const int LEN_NAME = 128;
        // The lock props (CFightData's lock gun status, GUNBASE_LOCKFISH_STATUS).
        static readonly ushort[] LOCK_PROPS = { 310, 410 };
        const byte GUN_STATUS_LOCK = 6;

        /// <summary>
        /// The rooms' clock in seconds. Tests run it on the game's own time.
        /// </summary>
        public static Func<double> Clock = StopwatchSeconds;

        /// <summary>
        /// Decides the fish deaths; a test may seed it.
        /// </summary>
        public static Random Random = new Random();

        /// <summary>
        /// data/ of the repository, whose Config tables the rooms follow.
        /// </summary>
        public static string DataPath = FindDataPath();

        enum PHASE
        {
            SWATCH,
            TIDE,
            LINEUP,
        }

        struct HitFish
        {
            public ushort usType;
            public byte ucSubID;
            public uint unMainID;
        }

        class Seat
        {
            public Session session;
            public uint unBet;
            // Shots fired and not yet netted: shot id → its cost per bet unit (bet × rate).
            public Dictionary<ushort, uint> dictShot = new Dictionary<ushort, uint>();
            public Queue<ushort> queShot = new Queue<ushort>();
            public double dLockEnd;                         // the lock gun status lasts until then; 0 none
        }

        private static readonly ConditionalWeakTable<GameServer, List<Room>> s_tables = new ConditionalWeakTable<GameServer, List<Room>>();
        private static readonly Stopwatch s_watch = Stopwatch.StartNew();
        private static RoomConfig s_config;

        private readonly GameServer m_server;
        private readonly uint m_unRoomType;
        private readonly RoomConfig.RoomRule m_rule;
        private readonly Seat[] m_arrSeat = new Seat[MAX_SEAT];
        private readonly Timer m_timer;
        private readonly HashSet<ulong> m_setDeadFish = new HashSet<ulong>();
        private PHASE m_ePhase = PHASE.SWATCH;
        private int m_nSwatch;                              // index in the config's swatches
        private int m_nLineup;
        private ushort m_usTGSwatchAndLineup;
        private double m_dFrameOrigin;
        private double m_dTideStart;
        private double m_dLastHeartbeat;
        private bool m_bSpeFishSent;
        private int m_nSpeFish;
        private uint m_unNextSpeMainID = SPE_FISH_FIRST_MAIN_ID;
        private volatile bool m_bClosed;

        Room(GameServer server, uint unRoomType)
        {
            m_server = server;
            m_unRoomType = unRoomType;
            m_rule = Config.GetRoom(unRoomType);
            double dNow = Clock();
            m_dFrameOrigin = dNow;
            m_dLastHeartbeat = dNow;
            m_usTGSwatchAndLineup = Config.lstSwatch.Count > 0 ? Config.lstSwatch[0].usID : (ushort)0;
            m_timer = new Timer(s => Tick(), null, TICK_MS, TICK_MS);
        }

        static RoomConfig Config
        {
            get
            {
                if (s_config == null)
                {
                    s_config = new RoomConfig(Path.Combine(DataPath, "Config"));
                }
                return s_config;
            }
        }

        static double StopwatchSeconds()
        {
            return s_watch.Elapsed.TotalSeconds;
        }

        static string FindDataPath([CallerFilePath] string strSourceFile = "")
        {
            foreach (string strStart in new string[] { AppContext.BaseDirectory, Path.GetDirectoryName(strSourceFile) })
            {
                for (DirectoryInfo dir = new DirectoryInfo(strStart); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "data", "Config", "fish_visual.csv")))
                    {
                        return Path.Combine(dir.FullName, "data");
                    }
                }
            }
            return "data";
        }

        public uint RoomType
        {
            get { return m_unRoomType; }
        }

        int FrameAt(double dNow)
        {
            return (int)((dNow - m_dFrameOrigin) / Config.fFrameInterval);
        }

        //-------------------------------------------------------------
        // Seats
        //-------------------------------------------------------------

        /// <summary>
        /// Seats the session's player at a table of the room type with a free seat, a new table
        /// when none has one; the seat is session.ucTablePos. The player's seat at any other table
        /// (another connection of the account) is taken back first, that connection kicked out.
        /// </summary>
        public static Room Join(Session session, uint unRoomType)
        {
            Leave(session, 0);
            List<Room> lstRoom = s_tables.GetValue(session.server, s => new List<Room>());
            lock (lstRoom)
            {
                lstRoom.RemoveAll(r => r.m_bClosed);
                foreach (Room other in lstRoom.ToArray())
                {
                    other.KickPlayer(session.player);
                }
                foreach (Room room in lstRoom)
                {
                    if (room.m_unRoomType == unRoomType && room.TrySeat(session))
                    {
                        return room;
                    }
                }
                Room roomNew = new Room(session.server, unRoomType);
                lstRoom.Add(roomNew);
                roomNew.TrySeat(session);
                return roomNew;
            }
        }

        /// <summary>
        /// The tables of a server, for a look at who sits where.
        /// </summary>
        public static List<Room> Tables(GameServer server)
        {
            List<Room> lstRoom = s_tables.GetValue(server, s => new List<Room>());
            lock (lstRoom)
            {
                return lstRoom.FindAll(r => !r.m_bClosed);
            }
        }

        bool TrySeat(Session session)
        {
            lock (this)
            {
                if (m_bClosed)
                {
                    return false;
                }
                for (int i = 0; i < MAX_SEAT; ++i)
                {
                    if (m_arrSeat[i] == null)
                    {
                        Seat seat = new Seat();
                        seat.session = session;
                        seat.unBet = Math.Min(Math.Max(session.player.unGunBetValue, m_rule.unBetMin), m_rule.unBetMax);
                        m_arrSeat[i] = seat;
                        session.room = this;
                        session.ucTablePos = (byte)i;
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// After the seat's answer: every occupant with the cannon on (PLAYER_EXTRA_INFO,
        /// USE_EQUIPMENT) to the newcomer, so that its loading fetches their cannons, then the
        /// table's state (ENTER_ROOM_SUCCESS); the newcomer to the others.
        /// </summary>
        public void SendEnter(Session session)
        {
            lock (this)
            {
                for (int i = 0; i < MAX_SEAT; ++i)
                {
                    if (m_arrSeat[i] == null)
                    {
                        continue;
                    }
                    session.Send(SeatMsg((byte)i));
                    session.Send(EquipmentMsg((byte)i));
                    if (m_arrSeat[i].session != session)
                    {
                        m_arrSeat[i].session.Send(SeatMsg(session.ucTablePos));
                        m_arrSeat[i].session.Send(EquipmentMsg(session.ucTablePos));
                    }
                }

                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_ENTER_ROOM_SUCCESS_NOTICE);
                msg.WriteByte(0);                                   // ucResultAndTGID
                msg.WriteUShort(0);                                 // usFishNumDataLen: the fish come with the next spawns
                msg.WriteUShort(m_usTGSwatchAndLineup);
                msg.WriteUShort((ushort)FrameAt(Clock()));
                msg.WriteUInt(0);                                   // unAutoPickLeftTime
                session.Send(msg);
            }
        }

        /// <summary>
        /// stPlayerExtraInfoNotice of a seat's occupant.
        /// </summary>
        NetMsgBase SeatMsg(byte ucPos)
        {
            Seat seat = m_arrSeat[ucPos];
            Player player = seat.session.player;
            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_PLAYER_EXTRA_INFO_NOTICE);
            msg.WriteByte(ucPos);
            msg.WriteUShort(0);                                 // usBlood
            msg.WriteUInt(player.unMoney);
            msg.WriteUInt((uint)player.nUserID);
            msg.WriteUInt(player.unExperience);
            msg.WriteByte((byte)player.unLevel);
            msg.WriteByte(ucPos);                               // ucDisplayPos
            msg.WriteByte(0);                                   // ucOnlineGiftValue
            msg.WriteByte(0);                                   // ucVipType
            msg.WriteUShort((ushort)player.unEquipGunSeatId);
            msg.WriteUShort(0);                                 // usBloodUpperLimit
            msg.WriteUInt(seat.unBet);
            msg.WriteUInt(0);                                   // unActivityScore
            msg.WriteByte(0);                                   // ucBlueDiamondLevel
            msg.WriteUShort(0);                                 // usMatchPoint
            msg.WriteUShort(0);                                 // usAllPeoplePoint
            msg.WriteUShort(0);                                 // usAllPeopleGunNum
            msg.WriteUInt(player.unRedGem);
            msg.WriteMultiByte(player.strName, LEN_NAME, NetDefine.PAGE_CODE);
            return msg;
        }

        /// <summary>
        /// stUseEquipmentNotice: the cannon the seat's player has equipped; without one, 0, the
        /// default cannon.
        /// </summary>
        NetMsgBase EquipmentMsg(byte ucPos)
        {
            Player player = m_arrSeat[ucPos].session.player;
            Equip equip = player.lstEquip.Find(e => e.bEquiped) ?? new Equip();
            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_USE_EQUIPMENT_NOTICE);
            msg.WriteByte(ucPos);
            msg.WriteUInt((uint)player.nUserID);
            msg.WriteUInt(equip.unUUID);                        // unUWID
            msg.WriteUInt(equip.unEndTime);                     // unLastTime
            msg.WriteUShort((ushort)equip.unPropID);
            msg.WriteUShort(0);                                 // usWearNum
            msg.WriteByte(0);                                   // ucLevelNum
            msg.WriteByte(0);                                   // ucPropUsed
            msg.WriteUShort(0);                                 // usExperienceNum
            return msg;
        }

        /// <summary>
        /// Takes the session's seat back and tells the others (stEscapeNotice with the type).
        /// </summary>
        public static void Leave(Session session, byte ucType)
        {
            Room room = session.room;
            if (room != null)
            {
                room.Remove(session, ucType);
            }
        }

        void Remove(Session session, byte ucType)
        {
            lock (this)
            {
                byte ucPos = session.ucTablePos;
                if (session.room != this || m_arrSeat[ucPos] == null || m_arrSeat[ucPos].session != session)
                {
                    return;
                }
                m_arrSeat[ucPos] = null;
                session.room = null;
                m_server.accounts.Save();

                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_ESCAPE_NOTICE);
                msg.WriteByte(ucPos);
                msg.WriteUInt((uint)session.player.nUserID);
                msg.WriteByte(ucType);
                msg.WriteUInt(0);                               // unExpTime
                Broadcast(msg);

                if (PlayerCountLocked() == 0)
                {
                    Close();
                }
            }
        }

        // The session's seat here; null once it has left (a request may cross its leaving).
        Seat SeatOf(Session session)
        {
            Seat seat = session.room == this ? m_arrSeat[session.ucTablePos] : null;
            return seat != null && seat.session == session ? seat : null;
        }

        int PlayerCountLocked()
        {
            int nCount = 0;
            foreach (Seat seat in m_arrSeat)
            {
                nCount += seat != null ? 1 : 0;
            }
            return nCount;
        }

        // An empty table stops; Join drops it from the list.
        void Close()
        {
            m_bClosed = true;
            m_timer.Dispose();
        }

        void KickPlayer(Player player)
        {
            lock (this)
            {
                for (int i = 0; i < MAX_SEAT; ++i)
                {
                    if (m_arrSeat[i] != null && m_arrSeat[i].session.player == player)
                    {
                        Session session = m_arrSeat[i].session;
                        NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_KICK_OUT_NOTICE);
                        msg.WriteInt(KICK_SEAT_TAKEN_ELSEWHERE);
                        session.Send(msg);
                        Remove(session, KICK_SEAT_TAKEN_ELSEWHERE);
                    }
                }
            }
        }

        /// <summary>
        /// Money a seated player got outside the shots (relief gold): the other seats are told
        /// (stPlayerMoneyAdd {u8 seat, u8 vip 0, u32 gold, u32 gems}); the player has its own answer.
        /// </summary>
        public void MoneyAdded(Session session, uint unGold, uint unGem)
        {
            lock (this)
            {
                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_PLAYER_MONEY_ADD_NOTICE);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(0);
                msg.WriteUInt(unGold);
                msg.WriteUInt(unGem);
                foreach (Seat seat in m_arrSeat)
                {
                    if (seat != null && seat.session != session)
                    {
                        seat.session.Send(msg);
                    }
                }
            }
        }

        void Broadcast(NetMsgBase msg)
        {
            foreach (Seat seat in m_arrSeat)
            {
                if (seat != null)
                {
                    seat.session.Send(msg);
                }
            }
        }

        //-------------------------------------------------------------
        // Requests in a room
        //-------------------------------------------------------------

        /// <summary>
        /// 1005 CMsgShot {u8 pos, u8 virtualPos, u8 0, u16 angle, u16 shotID, u8 level,
        /// u8 penetrate, u16 bet, u32 rate, u64 0}: the shot costs the seat's bet × rate. Paid, it
        /// goes to every seat as stShot with the money left; short of money, the shooter gets
        /// stShotFail.
        /// </summary>
        public static void OnShot(Session session, NetMsgBase req)
        {
            Room room = session.room;
            if (room == null)
            {
                return;
            }
            req.ReadByte();
            byte ucVirtualPos = req.ReadByte();
            req.ReadByte();
            ushort usAngle = req.ReadUInt16();
            ushort usShotID = req.ReadUInt16();
            byte ucLevel = req.ReadByte();
            byte ucPenetrate = req.ReadByte();
            req.ReadUInt16();
            uint unRate = Math.Max(1u, req.ReadUInt32());
            room.Shot(session, ucVirtualPos, usAngle, usShotID, ucLevel, ucPenetrate, unRate);
        }

        void Shot(Session session, byte ucVirtualPos, ushort usAngle, ushort usShotID, byte ucLevel, byte ucPenetrate, uint unRate)
        {
            lock (this)
            {
                Seat seat = SeatOf(session);
                if (seat == null)
                {
                    return;
                }
                Player player = session.player;
                ulong ulCost = Match.ShotCost(session, (ulong)seat.unBet * unRate);
                if (player.unMoney < ulCost || !Match.OnShot(session, usShotID))
                {
                    NetMsgBase fail = Session.NewMsg(MSGFILTER.PLAYCARD_SHOT_FAIL_NOTICE);
                    fail.WriteUShort(usShotID);
                    fail.WriteUShort((ushort)seat.unBet);
                    fail.WriteUInt(unRate);
                    fail.WriteUInt64(player.unMoney);
                    session.Send(fail);
                    return;
                }

                player.unMoney -= (uint)ulCost;
                if (!seat.dictShot.ContainsKey(usShotID))
                {
                    seat.queShot.Enqueue(usShotID);
                }
                seat.dictShot[usShotID] = seat.unBet;
                while (seat.queShot.Count > MAX_LIVE_SHOTS)
                {
                    seat.dictShot.Remove(seat.queShot.Dequeue());
                }

                NetMsgBase msg = Session.NewMsg(1005);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(ucVirtualPos);
                msg.WriteByte(0);
                msg.WriteUShort(usAngle);
                msg.WriteUShort(usShotID);
                msg.WriteByte(ucLevel);
                msg.WriteByte(ucPenetrate);
                // With a rate above 1 the client takes the bet as already multiplied.
                msg.WriteUShort((ushort)ulCost);
                msg.WriteUInt(unRate);
                msg.WriteUInt64(player.unMoney);
                Broadcast(msg);
            }
        }

        /// <summary>
        /// 1006 CMsgShotNet {u8 fishCount, u8 pos, u8, u8, u8 0, u16 0, u16 shotID, u16 bet,
        /// u32, u32, u32, u16, u16, u64 0, fishCount × FishBlock}: the fish a fired shot hit. Each
        /// may die (see the top); the dead and the money after their pay go to every seat as
        /// stShotNet. A shot not fired, or netted already, kills nothing and is told the shooter
        /// only.
        /// </summary>
        public static void OnShotNet(Session session, NetMsgBase req)
        {
            Room room = session.room;
            if (room == null)
            {
                return;
            }
            byte ucFishCount = req.ReadByte();
            req.ReadByte();
            req.ReadByte();
            req.ReadByte();
            req.ReadByte();
            req.ReadUInt16();
            ushort usShotID = req.ReadUInt16();
            req.ReadUInt16();
            req.ReadUInt32();
            req.ReadUInt32();
            req.ReadUInt32();
            req.ReadUInt16();
            req.ReadUInt16();
            req.ReadUInt64();
            List<HitFish> lstFish = new List<HitFish>();
            for (int i = 0; i < ucFishCount; ++i)
            {
                HitFish fish = new HitFish();
                fish.usType = req.ReadUInt16();
                fish.ucSubID = req.ReadByte();
                byte ucExtra = req.ReadByte();
                fish.unMainID = req.ReadUInt32();
                req.ReadByteArray(ucExtra * 20);
                lstFish.Add(fish);
            }
            room.ShotNet(session, usShotID, lstFish);
        }

        void ShotNet(Session session, ushort usShotID, List<HitFish> lstFish)
        {
            lock (this)
            {
                Seat seat = SeatOf(session);
                if (seat == null)
                {
                    return;
                }
                Player player = session.player;
                uint unBet;
                bool bFired = seat.dictShot.TryGetValue(usShotID, out unBet);
                seat.dictShot.Remove(usShotID);

                List<HitFish> lstDead = new List<HitFish>();
                List<FishDrop> lstDrop = new List<FishDrop>();
                uint unAward = 0;
                uint unExp = 0;
                if (bFired)
                {
                    foreach (HitFish fish in lstFish)
                    {
                        RoomConfig.Fish config;
                        ulong ulKey = ((ulong)fish.unMainID << 8) | fish.ucSubID;
                        if (!Config.dictFish.TryGetValue(fish.usType, out config) || config.nGold <= 0 || m_setDeadFish.Contains(ulKey))
                        {
                            continue;
                        }
                        if (Random.NextDouble() * config.nGold >= 1.0)
                        {
                            continue;
                        }
                        m_setDeadFish.Add(ulKey);
                        lstDead.Add(fish);
                        lstDrop.Add(Drop(player, fish.usType));
                        unAward += Award(unBet, config);
                        unExp += (uint)config.nGold;
                    }
                    unAward = Match.ShotAward(session, unAward);
                    player.unMoney += unAward;
                    if (unAward > 0)
                    {
                        m_server.accounts.Save();
                    }
                }
                Match.NetResult match = Match.OnShotNet(session, usShotID, lstDead.ConvertAll(f => f.usType));
                PhoneAwardAdd award = FishKilled(session, unBet, lstDead.ConvertAll(f => f.usType));

                NetMsgBase msg = Session.NewMsg(1006);
                msg.WriteByte((byte)lstDead.Count);
                msg.WriteByte(session.ucTablePos);
                msg.WriteByte(award.ucFishNum);                 // ucPhoneAwardFishNumAdd
                msg.WriteByte(match.ucIsMatchShot);
                msg.WriteByte(0);
                msg.WriteUShort(0);
                msg.WriteUShort(usShotID);
                msg.WriteUShort((ushort)unBet);
                msg.WriteUInt(unAward);
                msg.WriteUInt(award.unPool);                    // unPhoneAwardPoolAdd
                msg.WriteUInt(0);                               // unNumbFishMainID
                msg.WriteUShort(match.usShotNum);
                msg.WriteUShort(match.usPoint);
                msg.WriteUInt64(player.unMoney);
                for (int i = 0; i < lstDead.Count; ++i)
                {
                    WriteDeadFish(msg, lstDead[i], lstDrop[i]);
                }
                if (bFired)
                {
                    Broadcast(msg);
                }
                else
                {
                    session.Send(msg);
                }
                if (unExp > 0)
                {
                    Lobby.GainExperience(session, unExp);
                }
                Match.AfterShotNet(session, StrikePending(session));
            }
        }

        /// <summary>
        /// What a dead fish pays for a bet, as CFightData.SyncFishDead counts it.
        /// </summary>
        uint Award(uint unBet, RoomConfig.Fish fish)
        {
            uint unFull = (uint)(unBet * fish.nGold);
            if (fish.nQuality == 2 && m_rule.bAwardRate)
            {
                return unFull - (uint)Math.Floor(unBet * fish.nGold * Config.fAwardRate);
            }
            return unFull;
        }

        /// <summary>
        /// PLAYCARD_CHANGEBET {u8 pos, u32 bet}: a bet within the room's fight range
        /// (roomInfo.xml) and not above the player's unlocked gun bet is the seat's, told to every
        /// seat; any other is refused with the seat's bet as it stays, to the asker only.
        /// </summary>
        public static void OnChangeBet(Session session, NetMsgBase req)
        {
            Room room = session.room;
            if (room == null)
            {
                return;
            }
            req.ReadByte();
            room.ChangeBet(session, req.ReadUInt32());
        }

        void ChangeBet(Session session, uint unBet)
        {
            lock (this)
            {
                Seat seat = SeatOf(session);
                if (seat == null)
                {
                    return;
                }
                bool bAllowed = unBet >= m_rule.unBetMin && unBet <= m_rule.unBetMax && unBet <= session.player.unGunBetValue;
                if (bAllowed)
                {
                    seat.unBet = unBet;
                }
                NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_CHANGEBET);
                msg.WriteByte(session.ucTablePos);
                msg.WriteUInt(seat.unBet);
                if (bAllowed)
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
        /// 1024 CMsgUseProp {u8 seat << 4, u16 propID, u16, u16, u16}: a prop of the player's bag is
        /// used up and told to every seat (stUseProp, the same layout). A lock prop puts the seat's
        /// gun in the lock status for the prop's use_cd_time (item.xml): stGunStatusApperNotice
        /// {u8 seconds, u16 0, u16 0, u32 seat << 30 | status << 23, u16 0} now,
        /// stGunStatusDisapperNotice {u8 seat, u8 status} when it ends. A prop not in the bag is
        /// not used, and not answered.
        /// </summary>
        public static void OnUseProp(Session session, NetMsgBase req)
        {
            Room room = session.room;
            if (room == null)
            {
                return;
            }
            req.ReadByte();
            ushort usPropID = req.ReadUInt16();
            room.UseProp(session, usPropID, req.ReadUInt16(), req.ReadUInt16(), req.ReadUInt16());
        }

        void UseProp(Session session, ushort usPropID, ushort usExtraA, ushort usExtraB, ushort usExtraC)
        {
            lock (this)
            {
                Seat seat = SeatOf(session);
                Player player = session.player;
                uint unNum;
                if (seat == null || !player.dictItem.TryGetValue(usPropID, out unNum) || unNum == 0)
                {
                    return;
                }
                if (unNum == 1)
                {
                    player.dictItem.Remove(usPropID);
                }
                else
                {
                    player.dictItem[usPropID] = unNum - 1;
                }
                Social.OnItemUsed(player);
                m_server.accounts.Save();

                NetMsgBase msg = Session.NewMsg(1024);
                msg.WriteByte((byte)(session.ucTablePos << 4));
                msg.WriteUShort(usPropID);
                msg.WriteUShort(usExtraA);
                msg.WriteUShort(usExtraB);
                msg.WriteUShort(usExtraC);
                Broadcast(msg);
                PropUsed(session, usPropID);

                if (Array.IndexOf(LOCK_PROPS, usPropID) >= 0)
                {
                    int nSeconds = Config.GetItemUseSeconds(usPropID);
                    seat.dLockEnd = Clock() + nSeconds;
                    NetMsgBase appear = Session.NewMsg(MSGFILTER.PLAYCARD_GUN_STATUS_APPEAR_NOTICE);
                    appear.WriteByte((byte)nSeconds);
                    appear.WriteUShort(0);                      // usInstantBloodChange
                    appear.WriteUShort(0);                      // usInstantEnergyChange
                    appear.WriteUInt(((uint)session.ucTablePos << 30) | ((uint)GUN_STATUS_LOCK << 23));
                    appear.WriteUShort(0);                      // usExtraDataB
                    Broadcast(appear);
                }
            }
        }

        /// <summary>
        /// RETURN_TO_LOBBY_REQ (no body): the seat is given up and the player let go
        /// (stReturnLobby {u8 0}); a session no longer seated is let go as well.
        /// </summary>
        public static void OnReturnLobby(Session session, NetMsgBase req)
        {
            Leave(session, 0);
            NetMsgBase msg = Session.NewMsg(MSGFILTER.RETURN_TO_LOBBY_REQ);
            msg.WriteByte(0);
            session.Send(msg);
        }

        //-------------------------------------------------------------
        // The table's clock
        //-------------------------------------------------------------

        void Tick()
        {
            lock (this)
            {
                if (m_bClosed)
                {
                    return;
                }
                foreach (Seat seat in m_arrSeat)
                {
                    if (seat != null && seat.session.IsClosed)
                    {
                        Remove(seat.session, 0);
                    }
                }
                if (m_bClosed)
                {
                    return;
                }

                double dNow = Clock();
                int nFrame = FrameAt(dNow);
                switch (m_ePhase)
                {
                    case PHASE.SWATCH:
                        {
                            RoomConfig.Swatch swatch = Config.lstSwatch[m_nSwatch];
                            if (!m_bSpeFishSent && nFrame >= swatch.nLastFrame / 2)
                            {
                                SendSpeFish(swatch, nFrame);
                            }
                            if (nFrame >= swatch.nLastFrame + SWATCH_TAIL_FRAMES)
                            {
                                if (Config.lstLineup.Count > 0)
                                {
                                    StartTide(dNow);
                                }
                                else
                                {
                                    NextSwatch(dNow);
                                }
                            }
                        }
                        break;
                    case PHASE.TIDE:
                        if (dNow - m_dTideStart >= Config.fLineupWait)
                        {
                            StartLineup(dNow);
                        }
                        break;
                    case PHASE.LINEUP:
                        if (nFrame > Config.lstLineup[m_nLineup].nEndFrame)
                        {
                            NextSwatch(dNow);
                        }
                        break;
                }

                for (int i = 0; i < MAX_SEAT; ++i)
                {
                    if (m_arrSeat[i] != null && m_arrSeat[i].dLockEnd > 0 && dNow >= m_arrSeat[i].dLockEnd)
                    {
                        m_arrSeat[i].dLockEnd = 0;
                        NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_GUN_STATUS_DISAPPEAR_NOTICE);
                        msg.WriteByte((byte)i);
                        msg.WriteByte(GUN_STATUS_LOCK);
                        Broadcast(msg);
                    }
                }

                TickExtras(dNow);

                if (dNow - m_dLastHeartbeat >= HEARTBEAT_SECONDS)
                {
                    m_dLastHeartbeat = dNow;
                    NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_HEART_BEAT_NOTICE);
                    msg.WriteByte(0);
                    msg.WriteUShort((ushort)FrameAt(dNow));
                    Broadcast(msg);
                }
            }
        }

        /// <summary>
        /// The fish tide: the tollgate names the next lineup without restarting the frames; the
        /// fish on screen swim off and no new ones come while the tide warning lasts.
        /// </summary>
        void StartTide(double dNow)
        {
            m_ePhase = PHASE.TIDE;
            m_dTideStart = dNow;
            m_usTGSwatchAndLineup = (ushort)(Config.lstLineup[m_nLineup].usID << 8);
            SendTollGate(0);
        }

        void StartLineup(double dNow)
        {
            m_ePhase = PHASE.LINEUP;
            RestartFrames(dNow);
            SendTollGate(1);
        }

        void NextSwatch(double dNow)
        {
            if (m_ePhase == PHASE.LINEUP)
            {
                m_nLineup = (m_nLineup + 1) % Config.lstLineup.Count;
            }
            m_ePhase = PHASE.SWATCH;
            m_nSwatch = (m_nSwatch + 1) % Config.lstSwatch.Count;
            m_usTGSwatchAndLineup = Config.lstSwatch[m_nSwatch].usID;
            m_bSpeFishSent = false;
            RestartFrames(dNow);
            SendTollGate(1);
        }

        void RestartFrames(double dNow)
        {
            m_dFrameOrigin = dNow;
            m_setDeadFish.Clear();
        }

        /// <summary>
        /// stTollGateNotice {u8 showEffect, u16 lineup << 8 | swatch}: a show effect in the low two
        /// bits restarts the frames from 0.
        /// </summary>
        void SendTollGate(byte ucShowEffect)
        {
            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_TOLLGATE_NOTICE);
            msg.WriteByte(ucShowEffect);
            msg.WriteUShort(m_usTGSwatchAndLineup);
            Broadcast(msg);
        }

        /// <summary>
        /// Halfway through a swatch, one of the room's special fish (roomInfo.xml special_pic, in
        /// turn) swims in on a track of the swatch: stSpeFishCreateNotice.
        /// </summary>
        void SendSpeFish(RoomConfig.Swatch swatch, int nFrame)
        {
            m_bSpeFishSent = true;
            if (m_rule.arrSpecialFish.Length == 0 || swatch.lstTrack.Count == 0)
            {
                return;
            }
            int nType = m_rule.arrSpecialFish[m_nSpeFish % m_rule.arrSpecialFish.Length];
            ushort usTrack = swatch.lstTrack[m_nSpeFish % swatch.lstTrack.Count];
            m_nSpeFish++;

            NetMsgBase msg = Session.NewMsg(MSGFILTER.PLAYCARD_SPE_FISH_CREATE_NOTICE);
            msg.WriteByte(0);                                   // ucCycle
            msg.WriteByte(0);                                   // ucIfGroupFish
            msg.WriteByte(0);                                   // ucFishLifeTime
            msg.WriteUShort((ushort)nType);
            msg.WriteUShort((ushort)(nFrame + SPE_FISH_DELAY_FRAMES));
            msg.WriteUInt(usTrack);                             // a track, no script (high half 0)
            msg.WriteUInt(m_unNextSpeMainID++);
            msg.WriteUInt(0);                                   // unMultiFishFlag
            Broadcast(msg);
        }
    }

    /// <summary>
    /// What the rooms read of data/Config: fish values, the frame clock, the rooms' bet ranges and
    /// special fish, the swatches and lineups.
    /// </summary>
    public class RoomConfig
    {
        // config.csv rows and the hall's room types (CommonDefine.ROOM_TYPE 1..5), whose quality-2
        // fish pay less the award rate.
        const int CONFIG_FIGHT_GAME = 2013;
        const int CONFIG_YUCHAO = 2029;
        const uint ROOM_HALL_FIRST = 1;
        const uint ROOM_HALL_LAST = 5;
        const int FISH_TYPE_SCRIPT = 100;

        public class Fish
        {
            public int nGold;
            public int nQuality;
        }

        public class RoomRule
        {
            public uint unBetMin = 1;
            public uint unBetMax = 1;
            public int[] arrSpecialFish = new int[0];
            public bool bAwardRate;
        }

        public class Swatch
        {
            public ushort usID;
            public int nLastFrame;
            public List<ushort> lstTrack = new List<ushort>();
        }

        public class Lineup
        {
            public ushort usID;
            public int nEndFrame;
        }

        public float fFrameInterval = 0.05f;
        public float fAwardRate = 0.1f;
        public float fLineupWait = 5f;
        public Dictionary<int, Fish> dictFish = new Dictionary<int, Fish>();
        public Dictionary<uint, RoomRule> dictRoom = new Dictionary<uint, RoomRule>();
        public List<Swatch> lstSwatch = new List<Swatch>();
        public List<Lineup> lstLineup = new List<Lineup>();
        public Dictionary<int, int> dictItemUseSeconds = new Dictionary<int, int>();

        public RoomConfig(string strConfigPath)
        {
            ReadConfig(Path.Combine(strConfigPath, "config.csv"));
            ReadFish(Path.Combine(strConfigPath, "fish_visual.csv"));
            ReadRooms(Path.Combine(strConfigPath, "roomInfo.xml"));
            ReadSwatches(Path.Combine(strConfigPath, "200.bydr"));
            ReadLineups(Path.Combine(strConfigPath, "300.bydr"));
            ReadItems(Path.Combine(strConfigPath, "item.xml"));
            if (lstSwatch.Count == 0)
            {
                lstSwatch.Add(new Swatch());
            }
        }

        public RoomRule GetRoom(uint unRoomType)
        {
            RoomRule rule;
            return dictRoom.TryGetValue(unRoomType, out rule) ? rule : new RoomRule();
        }

        public int GetItemUseSeconds(int nPropID)
        {
            int nSeconds;
            return dictItemUseSeconds.TryGetValue(nPropID, out nSeconds) ? nSeconds : 0;
        }

        static List<Dictionary<string, string>> ReadCsv(string strFile)
        {
            List<Dictionary<string, string>> lstRow = new List<Dictionary<string, string>>();
            string[] arrLine = File.ReadAllLines(strFile);
            string[] arrHead = arrLine[0].Split(',');
            for (int i = 1; i < arrLine.Length; ++i)
            {
                string[] arrCell = arrLine[i].Split(',');
                Dictionary<string, string> row = new Dictionary<string, string>();
                for (int j = 0; j < arrHead.Length && j < arrCell.Length; ++j)
                {
                    row[arrHead[j]] = arrCell[j];
                }
                lstRow.Add(row);
            }
            return lstRow;
        }

        static int ToInt(string str)
        {
            int n;
            return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        void ReadConfig(string strFile)
        {
            foreach (Dictionary<string, string> row in ReadCsv(strFile))
            {
                switch (ToInt(row["type"]))
                {
                    case CONFIG_FIGHT_GAME:
                        fFrameInterval = ToInt(row["data1"]) * 0.001f;
                        fAwardRate = ToInt(row["data5"]) * 0.001f;
                        break;
                    case CONFIG_YUCHAO:
                        fLineupWait = ToInt(row["data3"]) * 0.001f;
                        break;
                }
            }
        }

        void ReadFish(string strFile)
        {
            foreach (Dictionary<string, string> row in ReadCsv(strFile))
            {
                Fish fish = new Fish();
                fish.nGold = ToInt(row["goldNum"]);
                fish.nQuality = ToInt(row["quality"]);
                dictFish[ToInt(row["id"])] = fish;
            }
        }

        void ReadRooms(string strFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strFile);
            foreach (XmlElement mode in doc.DocumentElement.GetElementsByTagName("mode"))
            {
                RoomRule rule = new RoomRule();
                uint unType = (uint)ToInt(mode.GetAttribute("type"));
                rule.unBetMin = (uint)ToInt(mode.GetAttribute("fight_battery_min"));
                rule.unBetMax = (uint)ToInt(mode.GetAttribute("fight_battery_max"));
                rule.bAwardRate = unType >= ROOM_HALL_FIRST && unType <= ROOM_HALL_LAST;
                XmlElement pic = mode["fish_pic"];
                if (pic != null && pic.GetAttribute("special_pic").Length > 0)
                {
                    rule.arrSpecialFish = Array.ConvertAll(pic.GetAttribute("special_pic").Split(','), ToInt);
                }
                dictRoom[unType] = rule;
            }
        }

        // item.xml's use_cd_time: how long a used prop lasts, in seconds.
        void ReadItems(string strFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strFile);
            foreach (XmlElement item in doc.DocumentElement.GetElementsByTagName("item"))
            {
                dictItemUseSeconds[ToInt(item.GetAttribute("prop_id"))] = ToInt(item.GetAttribute("use_cd_time"));
            }
        }

        static byte[] Inflate(string strFile)
        {
            using (ZLibStream zlib = new ZLibStream(File.OpenRead(strFile), CompressionMode.Decompress))
            using (MemoryStream stream = new MemoryStream())
            {
                zlib.CopyTo(stream);
                return stream.ToArray();
            }
        }

        static int BigEndian(byte[] buf, int nOffset, int nBytes)
        {
            int n = 0;
            for (int i = 0; i < nBytes; ++i)
            {
                n = (n << 8) | buf[nOffset + i];
            }
            return n;
        }

        // As CFishPathConfig reads it: {u16 id, u16 count, count × {u32 mainID, u8 type,
        // u32 actFrame, u16 trackOrScript, u16 extra}}, big-endian. Type 100 is a script.
        void ReadSwatches(string strFile)
        {
            byte[] buf = Inflate(strFile);
            int nOffset = 0;
            while (nOffset + 4 <= buf.Length)
            {
                Swatch swatch = new Swatch();
                swatch.usID = (ushort)BigEndian(buf, nOffset, 2);
                int nCount = BigEndian(buf, nOffset + 2, 2);
                nOffset += 4;
                for (int i = 0; i < nCount && nOffset + 13 <= buf.Length; ++i, nOffset += 13)
                {
                    int nType = buf[nOffset + 4];
                    swatch.nLastFrame = Math.Max(swatch.nLastFrame, BigEndian(buf, nOffset + 5, 4));
                    if (nType != FISH_TYPE_SCRIPT)
                    {
                        swatch.lstTrack.Add((ushort)BigEndian(buf, nOffset + 9, 2));
                    }
                }
                lstSwatch.Add(swatch);
            }
        }

        // {u16 id, u16 groups, groups × {u32 start, u32 end, u16 n, n × 10 bytes}}, big-endian.
        void ReadLineups(string strFile)
        {
            byte[] buf = Inflate(strFile);
            int nOffset = 0;
            while (nOffset + 4 <= buf.Length)
            {
                Lineup lineup = new Lineup();
                lineup.usID = (ushort)BigEndian(buf, nOffset, 2);
                int nGroups = BigEndian(buf, nOffset + 2, 2);
                nOffset += 4;
                for (int i = 0; i < nGroups && nOffset + 10 <= buf.Length; ++i)
                {
                    lineup.nEndFrame = Math.Max(lineup.nEndFrame, BigEndian(buf, nOffset + 4, 4));
                    nOffset += 10 + BigEndian(buf, nOffset + 8, 2) * 10;
                }
                lstLineup.Add(lineup);
            }
        }
    }
}
