/*
 * Parses the room's in-fight messages: shots and their refusals, nets of dead fish, bet changes,
 * heartbeats, stage changes, special fish, equipment, money, props, gun statuses, departures,
 * kicks and the return to the lobby. Every class follows the same two steps: Read copies the
 * packet into its m_st field by field in the sender's order and widths, then Process hands that
 * struct to one CData.fight method. Only CRecvShotNet reads nested, count-driven data, and
 * CRecvBombNet and CRecvElectricNet reuse its Read. CRecvReturnLobby is the only handler here that
 * checks a result before syncing.
 */
namespace Network
{
    /// <summary>
    /// stShot: a seat's shot, its cost taken; unMoney is the seat's money after it. The layout is
    /// that of 1005 CMsgShot.
    /// </summary>
    public class CRecvShot : NetMsgBase
    {
        public stShot m_st = new stShot();

        public CRecvShot(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            // ucVirtualPos is read right after the real seat, and SyncShot receives both.
            m_st.ucVirtualPos = ReadByte();
            m_st.ucTemp = ReadByte();
            m_st.usAngleValue = ReadUInt16();
            m_st.usShotID = ReadUInt16();
            m_st.ucShotLevel = ReadByte();
            m_st.ucPenetrateNum = ReadByte();
            m_st.usBetValue = ReadUInt16();
            m_st.unBetRate = ReadUInt32();
            // unMoney is the only 64-bit read in this message and comes last, after usBetValue
            // (u16) and unBetRate (u32).
            m_st.unMoney = ReadUInt64();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncShot(m_st);
            return true;
        }
    }

    /// <summary>
    /// stShotFail: the own shot was refused (money short); unMoney is the money as it stays.
    /// </summary>
    public class CRecvShotFail : NetMsgBase
    {
        public stShotFail m_st = new stShotFail();

        public CRecvShotFail(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // The refusal carries no seat byte; it identifies the shot by usShotID alone.
            m_st.usShotID = ReadUInt16();
            // usBetValue and unBetRate are read in the same widths as in CRecvShot, u16 then u32.
            m_st.usBetValue = ReadUInt16();
            m_st.unBetRate = ReadUInt32();
            m_st.unMoney = ReadUInt64();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncShotFail(m_st);
            return true;
        }
    }

    /// <summary>
    /// stShotNet: the fish a seat's shot killed, and its money after their pay. The head is laid
    /// out as 1006 CMsgShotNet's; each dead fish is a FishBlock as the request writes it.
    /// </summary>
    public class CRecvShotNet : NetMsgBase
    {
        public stShotNet m_st = new stShotNet();

        public CRecvShotNet(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // ucFishNum, read first, is the loop count for the dead-fish blocks at the end;
            // everything between is a fixed head of 13 fields.
            m_st.ucFishNum = ReadByte();
            m_st.ucPos = ReadByte();
            m_st.ucPhoneAwardFishNumAdd = ReadByte();
            m_st.ucIsMatchShot = ReadByte();
            m_st.ucTemp = ReadByte();
            m_st.usTemp2 = ReadUInt16();
            m_st.usShotID = ReadUInt16();
            m_st.usBetValue = ReadUInt16();
            m_st.unGoldNum = ReadUInt32();
            m_st.unPhoneAwardPoolAdd = ReadUInt32();
            m_st.unNumbFishMainID = ReadUInt32();
            m_st.usCurMatchShotNum = ReadUInt16();
            m_st.usCurMatchPoint = ReadUInt16();
            m_st.unMoney = ReadUInt64();
            // Both loops use counts read from the packet, so the struct's lists grow by exactly
            // what the sender declared.
            for (int i = 0; i < m_st.ucFishNum; ++i)
            {
                stShotNetSubDeadFishInfo info = new stShotNetSubDeadFishInfo();
                info.usFishType = ReadUInt16();
                info.ucFishSubID = ReadByte();
                // ucExtraInfo is used as the number of extra blocks that follow this fish's main
                // id: two fish, the first with ucExtraInfo 1 and the second with 0, read as first
                // fish head, one extra block, then second fish head, so a wrong count misreads
                // every later fish.
                info.ucExtraInfo = ReadByte();
                info.unFishMainID = ReadUInt32();
                for (int j = 0; j < info.ucExtraInfo; ++j)
                {
                    stShotNetSubDeadFishInfoExtra extra = new stShotNetSubDeadFishInfoExtra();
                    // Each extra block is twelve reads: two prop ids, an equipment id, three click
                    // ids, two prop counts, a token, two u16 values and a u32 fixed gold;
                    // arrPropID and arrPropNum must already be allocated by
                    // stShotNetSubDeadFishInfoExtra, since only their elements are written here.
                    extra.arrPropID[0] = ReadUInt16();
                    extra.arrPropID[1] = ReadUInt16();
                    extra.usEquipmentID = ReadUInt16();
                    extra.ucPropClickID1 = ReadByte();
                    extra.ucPropClickID2 = ReadByte();
                    extra.ucEquipClickID = ReadByte();
                    extra.arrPropNum[0] = ReadByte();
                    extra.arrPropNum[1] = ReadByte();
                    extra.ucToken = ReadByte();
                    extra.usExtraGoldNum = ReadUInt16();
                    extra.usPropID1Extra = ReadUInt16();
                    extra.unFixGlodNum = ReadUInt32();
                    info.lstInfoExtra.Add(extra);
                }
                // Extras are attached to their fish before the fish is added, so
                // lstInfo[i].lstInfoExtra holds the blocks that followed fish i.
                m_st.lstInfo.Add(info);
            }
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncShotNet(m_st);
            return true;
        }
    }

    /// <summary>
    /// stChangeBet: a seat's bet, changed or (refused) as it stays.
    /// </summary>
    public class CRecvChangeBet : NetMsgBase
    {
        public stChangeBet m_st = new stChangeBet();

        public CRecvChangeBet(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            // The bet here is a u32, while the shot messages carry usBetValue as a u16.
            m_st.unBetValue = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncChangeBet(m_st);
            return true;
        }
    }

    /// <summary>
    /// Carries a u16 server frame index, after one byte, to SyncHeartBeat.
    /// </summary>
    public class CRecvHeartBeat : NetMsgBase
    {
        public stHeartBeatNotice m_st = new stHeartBeatNotice();

        public CRecvHeartBeat(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucTemp = ReadByte();
            m_st.usFrameInServer = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncHeartBeat(m_st);
            return true;
        }
    }

    /// <summary>
    /// stTollGateNotice: the room's next lineup and swatch.
    /// </summary>
    public class CRecvTollGate : NetMsgBase
    {
        public stTollGateNotice m_st = new stTollGateNotice();

        public CRecvTollGate(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucShowEffect = ReadByte();
            // Lineup and swatch share one u16, as in CRecvEnterRoomSuccess; ucShowEffect comes
            // first.
            m_st.usTGSwatchAndLineup = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncGateNotice(m_st);
            return true;
        }
    }

    /// <summary>
    /// Announces one special fish, with its type, creation frame, track or script, main id and
    /// group flags, passed whole to SyncSpeFish.
    /// </summary>
    public class CRecvSpeFishCreate : NetMsgBase
    {
        public stSpeFishCreateNotice m_st = new stSpeFishCreateNotice();

        public CRecvSpeFishCreate(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Fields are laid out by size, bytes first, then u16, then u32, so their order follows
            // width rather than meaning.
            m_st.ucCycle = ReadByte();
            m_st.ucIfGroupFish = ReadByte();
            m_st.ucFishLifeTime = ReadByte();
            m_st.usFishType = ReadUInt16();
            m_st.usCreateFrame = ReadUInt16();
            m_st.unTrackOrScript = ReadUInt32();
            m_st.unMainID = ReadUInt32();
            m_st.unMultiFishFlag = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncSpeFish(m_st);
            return true;
        }
    }

    /// <summary>
    /// stUseEquipmentNotice: the cannon a seat's player has on.
    /// </summary>
    public class CRecvUseEquipment : NetMsgBase
    {
        public stUseEquipmentNotice m_st = new stUseEquipmentNotice();

        public CRecvUseEquipment(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Nine reads in fixed order, seat first; the struct goes whole to
            // SyncRoomRoleEquipInfo.
            m_st.ucPos = ReadByte();
            m_st.unUserID = ReadUInt32();
            m_st.unUWID = ReadUInt32();
            m_st.unLastTime = ReadUInt32();
            m_st.usPropID = ReadUInt16();
            m_st.usWearNum = ReadUInt16();
            m_st.ucLevelNum = ReadByte();
            m_st.ucPropUsed = ReadByte();
            m_st.usExperienceNum = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncRoomRoleEquipInfo(m_st);
            return true;
        }
    }

    /// <summary>
    /// stPlayerMoneyAdd: money another seat's player got outside the shots.
    /// </summary>
    public class CRecvPlayerMoneyAdd : NetMsgBase
    {
        public stPlayerMoneyAdd m_st = new stPlayerMoneyAdd();

        public CRecvPlayerMoneyAdd(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Gold and gem are read as separate u32 amounts after the seat and VIP level bytes.
            m_st.ucpos = ReadByte();
            m_st.ucvipLev = ReadByte();
            m_st.unaddGold = ReadUInt32();
            m_st.unaddGem = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncUserInfoAdd(m_st);
            return true;
        }
    }

    /// <summary>
    /// stUseProp: a seat used a prop; the seat is in the high nibble of ucPosResult. The layout is
    /// that of 1024 CMsgUseProp.
    /// </summary>
    public class CRecvUseProp : NetMsgBase
    {
        public stUseProp m_st = new stUseProp();

        public CRecvUseProp(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // ucPosResult is passed on undivided; this class does not split its nibbles.
            m_st.ucPosResult = ReadByte();
            m_st.usPropID = ReadUInt16();
            m_st.usExtraDataA = ReadUInt16();
            m_st.usExtraDataB = ReadUInt16();
            m_st.usExtraDataC = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncUseItem(m_st);
            return true;
        }
    }

    /// <summary>
    /// stGunStatusApperNotice: a seat's gun took on a status (seat and status in unExtraData).
    /// </summary>
    public class CRecvGunStatusAppear : NetMsgBase
    {
        public stGunStatusApperNotice m_st = new stGunStatusApperNotice();

        public CRecvGunStatusAppear(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucContinuedTime = ReadByte();
            m_st.usInstantBloodChange = ReadUInt16();
            m_st.usInstantEnergyChange = ReadUInt16();
            // usExtraDataB is read after the u32, so it is separate from the seat and status that
            // unExtraData holds.
            m_st.unExtraData = ReadUInt32();
            m_st.usExtraDataB = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncGunStatueAppear(m_st);
            return true;
        }
    }

    /// <summary>
    /// Removes a gun status from a seat: a seat byte, then the status to remove, both passed to
    /// SyncGunStatueDisAppear.
    /// </summary>
    public class CRecvGunStatusDisappear : NetMsgBase
    {
        public stGunStatusDisapperNotice m_st = new stGunStatusDisapperNotice();

        public CRecvGunStatusDisappear(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.ucRemoveGunStatus = ReadByte();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncGunStatueDisAppear(m_st);
            return true;
        }
    }

    /// <summary>
    /// stEscapeNotice: the player of a seat (ucTableNumExtra) has left the table.
    /// </summary>
    public class CRecvEscape : NetMsgBase
    {
        public stEscapeNotice m_st = new stEscapeNotice();

        public CRecvEscape(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucTableNumExtra = ReadByte();
            m_st.unUserID = ReadUInt32();
            // ucType and unExpTime follow the user id, and all four fields go to
            // SyncRoomRoleLeave.
            m_st.ucType = ReadByte();
            m_st.unExpTime = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncRoomRoleLeave(m_st);
            return true;
        }
    }

    /// <summary>
    /// The server has put the player out of the room; the body is the kick type (i32).
    /// </summary>
    public class CRecvKickOut : NetMsgBase
    {
        /// <summary>
        /// The value stays 0 until Read runs, so Process must follow Read for the real kick type to
        /// reach SyncKickOut.
        /// </summary>
        public int m_nType = 0;

        public CRecvKickOut(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // The kick type is a signed 32-bit read, unlike the byte results elsewhere in this
            // file.
            m_nType = ReadInt();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncKickOut(m_nType);
            return true;
        }
    }

    /// <summary>
    /// stReturnLobby: the answer to RETURN_TO_LOBBY_REQ; ucResult 0 lets the player go.
    /// </summary>
    public class CRecvReturnLobby : NetMsgBase
    {
        public stReturnLobby m_st = new stReturnLobby();

        public CRecvReturnLobby(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucResult = ReadByte();
            return true;
        }

        public override bool Process()
        {
            // Any non-zero result is ignored here: the player stays in the room and this class
            // shows no notice.
            if (m_st.ucResult == 0)
            {
                CData.fight.SyncReturnLobby();
            }
            return true;
        }
    }
}
