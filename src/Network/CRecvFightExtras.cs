/*
 * Parses the rest of the room traffic: chat, faces, equipment and bet changes, prop purchases,
 * fish statuses, gourd releases, bomb and electric nets, skills, the free draw and server
 * broadcasts. Read fills m_st in the sender's order, and Process syncs CData, raises an
 * EventDispatcher.GameWorld event, or does both, in which case the data is always stored first so
 * listeners see it. Three handlers stop at a refused reply before syncing, and the two net classes
 * inherit CRecvShotNet's Read and change only where the result goes.
 */
namespace Network
{
    /// <summary>
    /// stPlayerChat: a seat's chat line, laid out as PLAYCARD_CHAT_REQ (i32 pos, char[64]).
    /// </summary>
    public class CRecvPlayerChat : NetMsgBase
    {
        public stPlayerChat m_st = new stPlayerChat();

        public CRecvPlayerChat(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // The seat is a full i32 here, unlike the byte seats of the fight messages.
            m_st.nPos = ReadInt();
            m_st.strContent = ReadMultiByte(64, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncPlayerChat(m_st);
            return true;
        }
    }

    /// <summary>
    /// A seat's chat face: the seat and the face id, both i32, passed to SyncPlayerChatFace.
    /// </summary>
    public class CRecvPlayerChatFace : NetMsgBase
    {
        public stPlayerChatFace m_st = new stPlayerChatFace();

        public CRecvPlayerChatFace(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nPos = ReadInt();
            m_st.nFaceID = ReadInt();
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncPlayerChatFace(m_st);
            return true;
        }
    }

    /// <summary>
    /// stUpdateEquipment: a seat's cannon changed; a refused change (ucErrorType not 0), sent to the
    /// asker alone, changes nothing and says so as the bag does.
    /// </summary>
    public class CRecvUpdateEquipment : NetMsgBase
    {
        public stUpdateEquipment m_st = new stUpdateEquipment();

        public CRecvUpdateEquipment(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.ucErrorType = ReadByte();
            // The uid and id fields come in pairs, the equipment to wear first and the one taken
            // off second.
            m_st.unWillUseEquipUWID = ReadUInt32();
            m_st.unUnuseEquipUWID = ReadUInt32();
            m_st.unWillUseEquipmentID = ReadUInt32();
            m_st.unUnuseEquipmentID = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            if (m_st.ucErrorType != 0)
            {
                // strBagEquipGunFail is the key shown; returning here also skips SetEquipGunSeatID
                // and the EquipGun event.
                CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strBagEquipGunFail");
                return true;
            }
            CData.fight.SyncUpdateQuip(m_st);
            // Only the own seat's change updates the player's saved gun; other seats' changes
            // reach CData.fight alone.
            if (m_st.ucPos == CData.fight.m_ucRoomTablePos)
            {
                CData.playerInfo.SetEquipGunSeatID(m_st.unWillUseEquipmentID);
            }
            // Raised last, after both updates, with the whole struct so listeners can tell the
            // seat and the new equipment.
            EventDispatcher.GameWorld.DispatchEvent("EquipGun", m_st);
            return true;
        }
    }

    /// <summary>
    /// stNextUnlockBet: a seat's gun bet unlocked; a refused unlock (ucResult not 0) changes
    /// nothing.
    /// </summary>
    public class CRecvNextUnlockBet : NetMsgBase
    {
        public stNextUnlockBet m_st = new stNextUnlockBet();

        public CRecvNextUnlockBet(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucResult = ReadByte();
            m_st.ucPos = ReadByte();
            // Current and next values come in pairs by type: red gem counts, award gold, then bet
            // values.
            m_st.usCurBetRedGemNum = ReadUInt16();
            m_st.usNextBetRedGemNum = ReadUInt16();
            m_st.unCurBetAwardGold = ReadUInt32();
            m_st.unNextBetAwardGold = ReadUInt32();
            m_st.usCurBetValue = ReadUInt16();
            m_st.usNextBetValue = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            if (m_st.ucResult == 0)
            {
                CData.fight.SyncNextUnlickBet(m_st);
            }
            return true;
        }
    }

    /// <summary>
    /// stBuyProp: a seat bought a fight prop; a refused purchase (ucErrorType not 0) changes
    /// nothing.
    /// </summary>
    public class CRecvBuyProp : NetMsgBase
    {
        public stBuyProp m_st = new stBuyProp();

        public CRecvBuyProp(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // The error byte is read first here, while CRecvUpdateEquipment reads the seat first;
            // each Read follows its own message.
            m_st.ucErrorType = ReadByte();
            m_st.ucPos = ReadByte();
            m_st.ucBuyPropNum = ReadByte();
            m_st.usBuyPropID = ReadUInt16();
            // usCostMoney is a u16, so one purchase's cost as sent is at most 65535.
            m_st.usCostMoney = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            if (m_st.ucErrorType == 0)
            {
                CData.fight.SyncBuyProp(m_st);
            }
            return true;
        }
    }

    /// <summary>
    /// stFishStatusAppearNotice: a fish slowed or frozen (CFightSea reads unExtraData).
    /// </summary>
    public class CRecvFishStatusAppear : NetMsgBase
    {
        public stFishStatusAppearNotice m_st = new stFishStatusAppearNotice();

        public CRecvFishStatusAppear(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucContinuedTime = ReadByte();
            m_st.ucSubID = ReadByte();
            m_st.unMainID = ReadUInt32();
            m_st.unExtraData = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // There is no CData sync: the struct goes only to the strFightDataSyncStatusAppear
            // listeners.
            EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncStatusAppear", m_st);
            return true;
        }
    }

    /// <summary>
    /// stReleaseFish: a seat used a release fish prop.
    /// </summary>
    public class CRecvReleaseFish : NetMsgBase
    {
        public stReleaseFish m_st = new stReleaseFish();

        public CRecvReleaseFish(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.ucErrorType = ReadByte();
            m_st.ucUseType = ReadByte();
            m_st.usUseID = ReadUInt16();
            m_st.ucThrowPoint = ReadByte();
            return true;
        }

        public override bool Process()
        {
            // ucErrorType is not checked here; SyncUseItemHuLu gets refused and accepted uses
            // alike, with ucThrowPoint for the gourd's target.
            CData.fight.SyncUseItemHuLu(m_st);
            return true;
        }
    }

    /// <summary>
    /// The fish a bomb blew up, laid out as a shot's net (stShotNet).
    /// </summary>
    public class CRecvBombNet : CRecvShotNet
    {
        public CRecvBombNet(NetPacket m) : base(m) { }

        /// <summary>
        /// Read is inherited unchanged from CRecvShotNet, so a bomb packet must follow the shot-net
        /// layout exactly; only the sync target differs.
        /// </summary>
        public override bool Process()
        {
            CData.fight.SyncBombNet(m_st);
            return true;
        }
    }

    /// <summary>
    /// The fish an electric eel struck, laid out as a shot's net (stShotNet).
    /// </summary>
    public class CRecvElectricNet : CRecvShotNet
    {
        public CRecvElectricNet(NetPacket m) : base(m) { }

        /// <summary>
        /// Same as CRecvBombNet, but synced through SyncElectricNet.
        /// </summary>
        public override bool Process()
        {
            CData.fight.SyncElectricNet(m_st);
            return true;
        }
    }

    /// <summary>
    /// A seat used a skill: ucMsgInfo, the seat and the skill id, each one byte, go to
    /// SyncUseSkill.
    /// </summary>
    public class CRecvUseSkill : NetMsgBase
    {
        public stUseSkillNotice m_st = new stUseSkillNotice();

        public CRecvUseSkill(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucMsgInfo = ReadByte();
            m_st.ucPos = ReadByte();
            m_st.ucSkillID = ReadByte();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncUseSkill(m_st);
            return true;
        }
    }

    /// <summary>
    /// stGetFreeLotteryInfo: the six cards of a free draw; the draw panel turns to them.
    /// </summary>
    public class CRecvGetFreeLotteryInfo : NetMsgBase
    {
        public stGetFreeLotteryInfo m_st = new stGetFreeLotteryInfo();

        public CRecvGetFreeLotteryInfo(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPlayerSeatPos = ReadByte();
            // usUnused is still read, since it sits between the seat and the award ids.
            m_st.usUnused = ReadUInt16();
            // The loop lengths come from the struct's arrays, not from the packet, so the arrays
            // and the sender's card count must match; all ids are read before any amount.
            for (int i = 0; i < m_st.arrAwardId.Length; ++i)
            {
                m_st.arrAwardId[i] = ReadUInt16();
            }
            for (int i = 0; i < m_st.arrAwardNum.Length; ++i)
            {
                m_st.arrAwardNum[i] = ReadUInt32();
            }
            return true;
        }

        public override bool Process()
        {
            // The cards are stored before freeDrawStartItemInfoRes fires, as that event carries no
            // data.
            CData.fight.UpdataLstItem(m_st);
            EventDispatcher.GameWorld.DispatchEvent("freeDrawStartItemInfoRes");
            return true;
        }
    }

    /// <summary>
    /// stFreeLotteryDraw: the card drawn and its prize.
    /// </summary>
    public class CRecvFreeLotteryDraw : NetMsgBase
    {
        public stFreeLotteryDraw m_st = new stFreeLotteryDraw();

        public CRecvFreeLotteryDraw(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Seat and result share ucSeatPosAndResult, which is passed on undivided.
            m_st.ucSeatPosAndResult = ReadByte();
            m_st.ucDrawPos = ReadByte();
            m_st.ucNeedCatchFish = ReadByte();
            m_st.unCurAwardPoolNum = ReadUInt32();
            m_st.unItemCfgID = ReadUInt32();
            m_st.unNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.fight.LotterySuccess(m_st);
            // Unlike freeDrawStartItemInfoRes, this event carries the struct itself.
            EventDispatcher.GameWorld.DispatchEvent("freeDrawSuccess", m_st);
            return true;
        }
    }

    /// <summary>
    /// stBullNotice: a server broadcast for the ticker; the text is u16-sized.
    /// </summary>
    public class CRecvBullNotice : NetMsgBase
    {
        public stBullNotice m_st = new stBullNotice();

        public CRecvBullNotice(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucVipType = ReadByte();
            m_st.ucPlatformVipLev = ReadByte();
            // ReadMidStr is given no length, unlike the ReadMultiByte calls with fixed lengths,
            // since the text's size travels with it.
            m_st.strContent = ReadMidStr(NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            // The message is stored through AddBroadcastMsg before broadcast_message fires with
            // the same struct.
            CData.fight.AddBroadcastMsg(m_st);
            EventDispatcher.GameWorld.DispatchEvent("broadcast_message", m_st);
            return true;
        }
    }
}
