// Stand-in for the game server: the fight's extras at a table. Chat and emoticons (chat.xml's
// cooldowns), the cannon a seat has on, the gun bet unlock (batteryUp.xml), buying and using fight
// props (item.xml), cannon skills (skill.xml) and the golden fish party's free draw (freedraw.xml),
// whose notable prizes go out to every player online as a broadcast.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Network;

namespace GameServer
{
    public partial class Room
    {
        const int LEN_CHAT = 64;
        const int ITEM_GOLD = 0;
        const int ITEM_GEM = 1;
        const byte RESULT_OK = 0;
        const byte RESULT_FAIL = 1;

        private readonly Dictionary<Session, double> m_dictChatTime = new Dictionary<Session, double>();
        private readonly Dictionary<Session, double> m_dictFaceTime = new Dictionary<Session, double>();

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
            if (room == null || !ExtrasConfig.Chat.Element("open").Element("two").Elements("face").Any(f => ExtrasConfig.Attr(f, "expression") == nFace))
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
                if (SeatOf(session) == null || session.player.unLevel < ExtrasConfig.Attr(open, "openlev"))
                {
                    return;
                }
                Dictionary<Session, double> dictTime = strContent != null ? m_dictChatTime : m_dictFaceTime;
                int nCDTime = ExtrasConfig.Attr(strContent != null ? open.Element("one") : open.Element("two"), "cd_time");
                double dNow = Clock();
                double dLast;
                if (dictTime.TryGetValue(session, out dLast) && dNow - dLast < nCDTime)
                {
                    return;
                }
                dictTime[session] = dNow;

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
                int nRow = lstRow.FindIndex(r => ExtrasConfig.Attr(r, "batteryMultiple") == player.unGunBetValue);
                XElement cur = nRow >= 0 ? lstRow[nRow] : null;
                XElement next = nRow >= 0 && nRow + 1 < lstRow.Count ? lstRow[nRow + 1] : null;
                XElement after = nRow >= 0 && nRow + 2 < lstRow.Count ? lstRow[nRow + 2] : null;
                XElement material = cur != null ? cur.Element("material") : null;
                bool bDone = next != null && material != null
                    && ExtrasConfig.Attr(next, "batteryMultiple") <= ExtrasConfig.Attr(ExtrasConfig.BatteryUp, "batteryMaxMultiple")
                    && TakeItem(player, ExtrasConfig.Attr(material, "itemid"), ExtrasConfig.Attr(material, "num"));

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
                uint unReward = (uint)ExtrasConfig.Attr(cur, "rewardNum");
                player.unMoney += unReward;
                player.unGunBetValue = (uint)ExtrasConfig.Attr(next, "batteryMultiple");
                m_server.accounts.Save();
                msg.WriteUShort((ushort)ExtrasConfig.Attr(material, "num"));
                msg.WriteUShort((ushort)(after != null ? ExtrasConfig.Attr(next.Element("material"), "num") : 0));
                msg.WriteUInt(unReward);
                msg.WriteUInt(after != null ? (uint)ExtrasConfig.Attr(next, "rewardNum") : 0);
                msg.WriteUShort((ushort)player.unGunBetValue);
                msg.WriteUShort((ushort)(after != null ? ExtrasConfig.Attr(after, "batteryMultiple") : 0));
                Broadcast(msg);
            }
        }

        //-------------------------------------------------------------
        // The player's goods
        //-------------------------------------------------------------

        static uint ItemNum(Player player, int nItemID)
        {
            uint unNum;
            switch (nItemID)
            {
                case ITEM_GOLD:
                    return player.unMoney;
                case ITEM_GEM:
                    return player.unRedGem;
                default:
                    return player.dictItem.TryGetValue(nItemID, out unNum) ? unNum : 0;
            }
        }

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

        static void GiveItem(Player player, int nItemID, long lNum)
        {
            long lNew = Math.Clamp(ItemNum(player, nItemID) + lNum, 0, uint.MaxValue);
            switch (nItemID)
            {
                case ITEM_GOLD:
                    player.unMoney = (uint)lNew;
                    break;
                case ITEM_GEM:
                    player.unRedGem = (uint)lNew;
                    break;
                default:
                    if (lNew == 0)
                    {
                        player.dictItem.Remove(nItemID);
                    }
                    else
                    {
                        player.dictItem[nItemID] = (uint)lNew;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The XML tables of data/Config the extras follow, read once.
    /// </summary>
    static class ExtrasConfig
    {
        private static readonly Dictionary<string, XElement> s_mapRoot = new Dictionary<string, XElement>();

        public static XElement Chat { get { return Root("chat.xml"); } }
        public static XElement BatteryUp { get { return Root("batteryUp.xml").Element("open"); } }

        static XElement Root(string strFile)
        {
            lock (s_mapRoot)
            {
                XElement root;
                if (!s_mapRoot.TryGetValue(strFile, out root))
                {
                    root = XElement.Load(Path.Combine(Room.DataPath, "Config", strFile));
                    s_mapRoot[strFile] = root;
                }
                return root;
            }
        }

        public static int Attr(XElement e, string strName)
        {
            int n;
            return e != null && int.TryParse((string)e.Attribute(strName), out n) ? n : 0;
        }
    }
}
