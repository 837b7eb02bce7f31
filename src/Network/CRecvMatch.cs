/*
 * Decodes the fish-room and match replies: the own seat's extra state, the grand prix and
 * all-people match ranks, sign-ups, run ends and random tasks, and the fast match's status, live
 * ranks and result. Each class reads its body into m_st in the server's field order, and Process
 * hands m_st to a CData.fight method; some then raise a GameWorld event so a panel can react.
 * Fixed arrays are read to the length m_st already gives them, so the struct's array sizes, not
 * the packet, set how many values are taken. Process always returns true, even when it drops a
 * refused sign-up.
 */
namespace Network
{
    /// <summary>
    /// The own seat's extra state: cannon, prize pool and the two sets of match counters.
    /// </summary>
    public class CRecvMyselfExtra : NetMsgBase
    {
        public stMyselfExtra m_st = new stMyselfExtra();

        public CRecvMyselfExtra(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Widths change field by field (byte, then 16-bit, then 32-bit). If each read takes
            // its type's size, the body is 91 bytes, and a change to one width or to the order
            // shifts every later field.
            m_st.ucMoveSpeed = ReadByte();
            m_st.usCurMaxBetValue = ReadUInt16();
            m_st.usNextBetValue = ReadUInt16();
            m_st.usFireSpeed = ReadUInt16();
            m_st.ucShotMoveMaxSpeed = ReadByte();
            m_st.ucShotHitFrameAddSpeed = ReadByte();
            m_st.ucShotMaxNum = ReadByte();
            m_st.ucCanReliefCount = ReadByte();
            m_st.unNextBetRedGem = ReadUInt32();
            m_st.unLockFishGold = ReadUInt32();
            m_st.unCurPower = ReadUInt32();
            m_st.unPowerMax = ReadUInt32();
            m_st.ucBuyFrenzySecondMoney = ReadByte();
            m_st.ucBuyShoutSecondMoney = ReadByte();
            m_st.ucPhoneAwardStepNeedCatch = ReadByte();
            m_st.ucPhoneAwardStepCatched = ReadByte();
            m_st.unPhoneAwardPool = ReadUInt32();
            m_st.unNextBetAwardGold = ReadUInt32();
            m_st.unTotalInfullNum = ReadUInt32();
            m_st.unMatchLeftShotNum = ReadUInt32();
            m_st.unMatchCurPoint = ReadUInt32();
            m_st.unMatchSignupCount = ReadUInt32();
            m_st.unMaxMatchPoint = ReadUInt32();
            m_st.unCurWeekMatchPoint = ReadUInt32();
            m_st.unAllPeopleMatchLeftShotNum = ReadUInt32();
            m_st.unAllPeopleMatchCurPoint = ReadUInt32();
            m_st.unAllPeopleMatchSignupCount = ReadUInt32();
            m_st.unAllPeopleMaxMatchPoint = ReadUInt32();
            m_st.ucNewTaskStep = ReadByte();
            // ucTemp is read and stored like the rest, because leaving it out would put usAllNum
            // one byte early and misplace everything after it.
            m_st.ucTemp = ReadByte();
            m_st.usAllNum = ReadUInt16();
            m_st.ucNewTaskBeginMonth = ReadByte();
            m_st.ucNewTaskBeginDay = ReadByte();
            m_st.ucNewTaskEndMonth = ReadByte();
            m_st.ucNewTaskEndDay = ReadByte();
            m_st.unRemainReceiveTimes = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // All of it goes to CData.fight in one call; no event is raised here.
            CData.fight.SyncFightMy(m_st);
            return true;
        }
    }

    /// <summary>
    /// The answer to 1056 CMsgMatch: the grand prix's ranks, which open its panel.
    /// </summary>
    public class CRecvMatchRankInfo : NetMsgBase
    {
        /// <summary>
        /// LEN_NAME is the width passed for every name in this message: the three shown players and
        /// the champion.
        /// </summary>
        const int LEN_NAME = 128;
        public stMatchRankInfo m_st = new stMatchRankInfo();

        public CRecvMatchRankInfo(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucAppearMatchRank = ReadByte();
            m_st.usTemp = ReadUInt16();
            m_st.usCurSelfRank = ReadUInt16();
            m_st.unChampionPoint = ReadUInt32();
            // The three subs are written through the array's references, so the values land in the
            // objects m_st already holds. They must therefore exist before Read runs, and the
            // order here (one, two, three) is the wire order.
            foreach (stMatchRankInfoSub sub in new stMatchRankInfoSub[] { m_st.subPlayerInfoOne, m_st.subPlayerInfoTwo, m_st.subPlayerInfoThree })
            {
                sub.usVipLevel = ReadUInt16();
                sub.usBlueDiamondLevel = ReadUInt16();
                sub.ucBlueDiamondType = ReadByte();
                sub.strPlayerName = ReadMultiByte(LEN_NAME, NetDefine.PAGE_CODE);
            }
            // Ranks are read as 16-bit values, then points as 32-bit ones, each for as many slots
            // as m_st's arrays have, so the server and the struct must agree on those sizes.
            for (int i = 0; i < m_st.arrRank.Length; ++i)
            {
                m_st.arrRank[i] = ReadUInt16();
            }
            for (int i = 0; i < m_st.arrRankPoint.Length; ++i)
            {
                m_st.arrRankPoint[i] = ReadUInt32();
            }
            // The champion's name comes last, after both arrays; the all-people reply below has no
            // such field.
            m_st.strPlayerNameChampion = ReadMultiByte(LEN_NAME, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            CData.fight.UpdateMatchRankData(m_st);
            // The data is stored before the event goes out, so a listener that opens the panel
            // reads the new ranks.
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.EVENT_QUERY_BIG_REWARD_MATCH_INFO_SUCCESS);
            return true;
        }
    }

    /// <summary>
    /// The answer to 1061 CMsgAllPeopleMatch: the all-people match's ranks, which open its panel.
    /// </summary>
    public class CRecvAllPeopleMatchRankInfo : NetMsgBase
    {
        const int LEN_NAME = 128;
        public stAllPeopleMatchRankInfo m_st = new stAllPeopleMatchRankInfo();

        public CRecvAllPeopleMatchRankInfo(NetPacket m) : base(m) { }

        /// <summary>
        /// Same layout as the grand prix reply, but with no unChampionPoint after the self rank and
        /// no champion name at the end.
        /// </summary>
        public override bool Read()
        {
            m_st.ucAppearMatchRank = ReadByte();
            m_st.usTemp = ReadUInt16();
            m_st.usCurSelfRank = ReadUInt16();
            foreach (stAllPeopleMatchRankInfoSub sub in new stAllPeopleMatchRankInfoSub[] { m_st.subPlayerInfoOne, m_st.subPlayerInfoTwo, m_st.subPlayerInfoThree })
            {
                sub.usVipLevel = ReadUInt16();
                sub.usBlueDiamondLevel = ReadUInt16();
                sub.ucBlueDiamondType = ReadByte();
                sub.strPlayerName = ReadMultiByte(LEN_NAME, NetDefine.PAGE_CODE);
            }
            for (int i = 0; i < m_st.arrRank.Length; ++i)
            {
                m_st.arrRank[i] = ReadUInt16();
            }
            for (int i = 0; i < m_st.arrRankPoint.Length; ++i)
            {
                m_st.arrRankPoint[i] = ReadUInt32();
            }
            return true;
        }

        public override bool Process()
        {
            CData.fight.UpdateAllPeopleMatchRankData(m_st);
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.EVENT_QUERY_ALL_PEOPLE_MATCH_INFO_SUCCESS);
            return true;
        }
    }

    /// <summary>
    /// The answer to a grand prix sign-up: ucResult 0 is a sign-up (its cost taken), any other value a
    /// refusal (closed, no times left, or the cost not met).
    /// </summary>
    public class CRecvMatchSignUp : NetMsgBase
    {
        public stMatchSignUp m_st = new stMatchSignUp();

        public CRecvMatchSignUp(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.ucResult = ReadByte();
            m_st.ucCostType = ReadByte();
            m_st.unCostNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // A nonzero ucResult only shows a tip and returns, so fight data is not touched and no
            // success event is raised. For 0, the data is stored first, and then the event carries
            // m_st to its listeners.
            if (m_st.ucResult != 0)
            {
                CUIPanelContral.ShowTipByKey("str_all_people_sign_up_time_error");
                return true;
            }
            CData.fight.SyncSignUp(m_st);
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.EVENT_SIGN_UP_BIG_REWARD_MATCH_SUCCESS, m_st);
            return true;
        }
    }

    /// <summary>
    /// The answer to an all-people match sign-up, as CRecvMatchSignUp.
    /// </summary>
    public class CRecvAllPeopleMatchSignUp : NetMsgBase
    {
        public stAllPeopleMatchSignUp m_st = new stAllPeopleMatchSignUp();

        public CRecvAllPeopleMatchSignUp(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.ucResult = ReadByte();
            m_st.ucCostType = ReadByte();
            m_st.unCostNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // Same flow as the grand prix sign-up, using the all-people sync and event.
            if (m_st.ucResult != 0)
            {
                CUIPanelContral.ShowTipByKey("str_all_people_sign_up_time_error");
                return true;
            }
            CData.fight.SyncAllPeopleSignUp(m_st);
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.EVENT_SIGN_UP_ALL_PEOPLE_MATCH_SUCCESS, m_st);
            return true;
        }
    }

    /// <summary>
    /// A grand prix run is over (its last bullet netted, or the seat left); the own seat's opens
    /// the result.
    /// </summary>
    public class CRecvMatchUserEnd : NetMsgBase
    {
        public stMatchUserEndNotice m_st = new stMatchUserEndNotice();

        public CRecvMatchUserEnd(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.usVipAdditionCoeff = ReadUInt16();
            m_st.usGunBetAdditionCoeff = ReadUInt16();
            m_st.usGemAwardNum = ReadUInt16();
            m_st.unMatchPoint = ReadUInt32();
            m_st.unCurRank = ReadUInt32();
            m_st.unCurWeekMatchPoint = ReadUInt32();
            m_st.usSignupAdditionCoeff = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            // Every seat's end notice is stored, but only one whose ucPos equals the own table
            // position raises the result event. For example, ucPos 2 with m_ucRoomTablePos 0
            // updates the data and shows nothing.
            CData.fight.UpdateMatchEndData(m_st);
            if (m_st.ucPos == CData.fight.m_ucRoomTablePos)
            {
                EventDispatcher.GameWorld.DispatchEvent(EventDefine.EVENT_BIG_REWARD_SHOW_FIGHT_RESULT);
            }
            return true;
        }
    }

    /// <summary>
    /// The grand prix's random task has come: the fish to kill, the time and the reward.
    /// </summary>
    public class CRecvMatchTaskStart : NetMsgBase
    {
        public stMatchTaskStart m_st = new stMatchTaskStart();

        public CRecvMatchTaskStart(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            m_st.usTimeLimit = ReadUInt16();
            m_st.unRewardPointNum = ReadUInt32();
            m_st.unStartTaskTollFrameIndex = ReadUInt32();
            // The wire holds all kill types (16-bit) first and then all kill counts (one byte
            // each), not type-count pairs, each read to its array's length.
            for (int i = 0; i < m_st.arrKillType.Length; ++i)
            {
                m_st.arrKillType[i] = ReadUInt16();
            }
            for (int i = 0; i < m_st.arrKillNum.Length; ++i)
            {
                m_st.arrKillNum[i] = ReadByte();
            }
            return true;
        }

        public override bool Process()
        {
            // Only stored; no event is raised from here.
            CData.fight.UpdateMatchTaskStartData(m_st);
            return true;
        }
    }

    /// <summary>
    /// The grand prix's random task is over: how many of its kills were met and the points added.
    /// </summary>
    public class CRecvMatchTaskFinish : NetMsgBase
    {
        public stMatchTaskFinish m_st = new stMatchTaskFinish();

        public CRecvMatchTaskFinish(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucPos = ReadByte();
            // ucTemp is read so that unAddMatchPointNum is taken from its own place in the body.
            m_st.ucResultFlag = ReadByte();
            m_st.ucTemp = ReadByte();
            m_st.unAddMatchPointNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.fight.UpdateMatchTaskFinishData(m_st);
            return true;
        }
    }

    public class CRecvAllPeopleMatchUserEnd : NetMsgBase
    {
        public stAllPeopleMatchUserEndNotice m_st = new stAllPeopleMatchUserEndNotice();

        public CRecvAllPeopleMatchUserEnd(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // A narrower body than the grand prix end notice: there are no VIP, bet or week
            // fields, just position, gems, points, rank and the sign-up coefficient.
            m_st.ucPos = ReadByte();
            m_st.usGemAwardNum = ReadUInt16();
            m_st.unMatchPoint = ReadUInt32();
            m_st.unCurRank = ReadUInt32();
            m_st.usSignupAdditionCoeff = ReadUInt16();
            return true;
        }

        public override bool Process()
        {
            CData.fight.UpdateAllPeopleMatchEndData(m_st);
            // As with the grand prix, the data is stored for any seat and the result event is
            // raised only for the own one.
            if (m_st.ucPos == CData.fight.m_ucRoomTablePos)
            {
                EventDispatcher.GameWorld.DispatchEvent(EventDefine.EVENT_ALL_PEOPLE_SHOW_FIGHT_RESULT);
            }
            return true;
        }
    }

    /// <summary>
    /// A fast match's state: waiting for players (ucStatus 0, how many have signed up) or under way.
    /// </summary>
    public class CRecvFastMatchStatus : NetMsgBase
    {
        public stFastMatchStatusNotice m_st = new stFastMatchStatusNotice();

        public CRecvFastMatchStatus(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Read in order: one status byte, a 16-bit sign-up count, then a 32-bit start time.
            m_st.ucStatus = ReadByte();
            m_st.usSignUpNum = ReadUInt16();
            m_st.unStartTime = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncFastMatchStatus(m_st);
            return true;
        }
    }

    /// <summary>
    /// A fast match's live ranks: the own place, then points and bullets left by place.
    /// </summary>
    public class CRecvFastMatchRankNotice : NetMsgBase
    {
        public stFastMatchRankNotice m_st = new stFastMatchRankNotice();

        public CRecvFastMatchRankNotice(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // The own rank comes first, then all points and then all bullet counts, each array
            // read to its own length.
            m_st.usCurSelfRank = ReadUInt16();
            for (int i = 0; i < m_st.arrRankPoint.Length; ++i)
            {
                m_st.arrRankPoint[i] = ReadUInt32();
            }
            for (int i = 0; i < m_st.arrFastMatchBulletCount.Length; ++i)
            {
                m_st.arrFastMatchBulletCount[i] = ReadUInt32();
            }
            return true;
        }

        public override bool Process()
        {
            CData.fight.SyncMatchRankNotice(m_st);
            return true;
        }
    }

    /// <summary>
    /// A fast match's result: the first eight players by place and the points of every place.
    /// </summary>
    public class CRecvFastMatchRankInfo : NetMsgBase
    {
        const int LEN_NAME = 128;
        public stFastMatchRankInfo m_st = new stFastMatchRankInfo();

        public CRecvFastMatchRankInfo(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // A new player object fills each slot, replacing whatever the array held, so the names
            // stored are always the ones just read.
            for (int i = 0; i < m_st.arrPlayer.Length; ++i)
            {
                stFastMatchRankInfoPlayerInfo player = new stFastMatchRankInfoPlayerInfo();
                player.usVipLevel = ReadUInt16();
                player.usBlueDiamondLevel = ReadUInt16();
                player.ucBlueDiamondType = ReadByte();
                player.strPlayerNameOne = ReadMultiByte(LEN_NAME, NetDefine.PAGE_CODE);
                m_st.arrPlayer[i] = player;
            }
            // The points follow all the player blocks rather than sitting inside them, so the two
            // arrays are read one after the other, each to its own length.
            for (int i = 0; i < m_st.arrRankPoint.Length; ++i)
            {
                m_st.arrRankPoint[i] = ReadUInt32();
            }
            return true;
        }

        public override bool Process()
        {
            // Stored through SyncFastMatchResult alone; no event is raised here.
            CData.fight.SyncFastMatchResult(m_st);
            return true;
        }
    }
}
