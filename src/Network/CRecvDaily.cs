/*
 * Parses lobby replies about sign-in, login rewards, lotteries, activation codes, renaming and the
 * newbie guide. Each class's Read pulls its fields into its own m_st in the exact order and widths
 * the server wrote them, and Process then hands that struct to CData or a manager; reordering any
 * Read line shifts every later field. The sign-in and newbie-guide handlers drop a reply whose
 * result is non-zero, while the others pass every reply on unchecked.
 */
namespace Network
{
    /// <summary>
    /// The month's sign-in state, asked for when the sign-in panel loads; SignInPanel draws the
    /// calendar on "signinLoad".
    /// </summary>
    public class CRecvMonthDailySign : NetMsgBase
    {
        public stMonthDailySign m_st = new stMonthDailySign();

        public CRecvMonthDailySign(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unSignNum = ReadUInt32();
            m_st.unIsTodaySign = ReadUInt32();
            m_st.unCurrentMonth = ReadUInt32();
            m_st.unRetroactiveDayNum = ReadUInt32();
            m_st.unIsTodayTroactive = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // A refused sign-in load changes nothing and raises no event, so the calendar keeps
            // its previous state.
            if (m_st.unResult != 0)
            {
                return true;
            }
            // The data is stored before the event is dispatched so that signinLoad listeners read
            // the new state.
            CData.signin.SaveSignin(m_st);
            EventDispatcher.GameWorld.DispatchEvent("signinLoad");
            return true;
        }
    }

    public class CRecvGainMonthDailySignAward : NetMsgBase
    {
        public stGainMonthDailySignAward m_st = new stGainMonthDailySignAward();

        public CRecvGainMonthDailySignAward(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unAwardID = ReadUInt32();
            m_st.unAwardNum = ReadUInt32();
            m_st.unSignNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            if (m_st.unResult != 0)
            {
                return true;
            }
            CData.signin.ParserSignin(m_st);
            // Both sign-in answers raise signinBtn; the SIGNIN_TYPE argument tells a normal
            // sign-in (BTN_SIGNIN) from a retroactive one (BTN_BUSIGNIN).
            EventDispatcher.GameWorld.DispatchEvent("signinBtn", CommonDefine.SIGNIN_TYPE.BTN_SIGNIN);
            return true;
        }
    }

    public class CRecvRetroactive : NetMsgBase
    {
        public stRetroactive m_st = new stRetroactive();

        public CRecvRetroactive(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unAwardID = ReadUInt32();
            m_st.unAwardNum = ReadUInt32();
            m_st.unSignNum = ReadUInt32();
            m_st.unRetroactiveDayNum = ReadUInt32();
            m_st.unCostGem = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            if (m_st.unResult != 0)
            {
                return true;
            }
            // ParserBuSignin, not ParserSignin, takes this reply, since it also carries
            // unRetroactiveDayNum and unCostGem.
            CData.signin.ParserBuSignin(m_st);
            EventDispatcher.GameWorld.DispatchEvent("signinBtn", CommonDefine.SIGNIN_TYPE.BTN_BUSIGNIN);
            return true;
        }
    }

    public class CRecvContinueLoginReward : NetMsgBase
    {
        public stContinueLoginReward m_st = new stContinueLoginReward();

        public CRecvContinueLoginReward(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucResult = ReadInt();
            return true;
        }

        public override bool Process()
        {
            // No result check is made here; the struct goes to SyncContinueLoginReward as read.
            CData.playerInfo.SyncContinueLoginReward(m_st);
            return true;
        }
    }

    public class CRecvDailyLottery : NetMsgBase
    {
        public stDailyLottery m_st = new stDailyLottery();

        public CRecvDailyLottery(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unPropID = ReadUInt32();
            m_st.unPropNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // As with the login reward, unResult is not checked here; SyncDailyLottery gets it
            // along with the prop id and count.
            CData.playerInfo.SyncDailyLottery(m_st);
            return true;
        }
    }

    public class CRecvVipLottery : NetMsgBase
    {
        public stVipLottery m_st = new stVipLottery();

        public CRecvVipLottery(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // unSpendMoney is read second, between the result and the prop id, matching the
            // sender's order.
            m_st.unResult = ReadUInt32();
            m_st.unSpendMoney = ReadUInt32();
            m_st.unPropCfgID = ReadUInt32();
            m_st.unPropNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncVipLottery(m_st);
            return true;
        }
    }

    /// <summary>
    /// {u32 result, u32 count, count × (u16 item id, u16 amount)}: the items are two-byte pairs as
    /// stActivationCode notes.
    /// </summary>
    public class CRecvActivationCode : NetMsgBase
    {
        public stActivationCode m_st = new stActivationCode();

        public CRecvActivationCode(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            uint unCount = ReadUInt32();
            // The count comes from the packet: a count of 2 means four u16 reads after it, and a
            // count of 0 adds nothing to itemList.
            for (uint i = 0; i < unCount; i++)
            {
                // Each u16 is widened to uint before the Item is built.
                uint unItemID = ReadUInt16();
                uint unItemNum = ReadUInt16();
                m_st.itemList.Add(new stActivationCode.Item(unItemID, unItemNum));
            }
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncActivationCode(m_st);
            return true;
        }
    }

    public class CRecvChangeName : NetMsgBase
    {
        public stChangeName m_st = new stChangeName();

        public CRecvChangeName(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucResult = ReadInt();
            m_st.ucSex = ReadInt();
            // The name follows the two ints as a text field read with length 128 in
            // NetDefine.PAGE_CODE.
            m_st.strPlayerName = ReadMultiByte(128, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            CData.playerInfo.SyncChangeName(m_st);
            return true;
        }
    }

    public class CRecvNewbieGuideReward : NetMsgBase
    {
        public stNewbieGuideReward m_st = new stNewbieGuideReward();

        public CRecvNewbieGuideReward(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucResult = ReadInt();
            m_st.nStep = ReadInt();
            return true;
        }

        public override bool Process()
        {
            // Only a successful reward records the guide step; a failure is dropped without any
            // notice.
            if (m_st.ucResult == 0)
            {
                CNewbieGuideManager.singleton.SyncNewbieGuideFlag(m_st.nStep);
            }
            return true;
        }
    }
}
