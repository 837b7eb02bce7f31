namespace Network
{
    /// <summary>
    /// stPropAndEquip answers LOBBY_GET_PROP_AND_EQUIP_REQ: the whole bag.
    /// </summary>
    public class CRecvPropAndEquip : NetMsgBase
    {
        public stPropAndEquip m_st = new stPropAndEquip();

        public CRecvPropAndEquip(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unPropNum = ReadUInt32();
            m_st.unEquipNum = ReadUInt32();
            for (uint i = 0; i < m_st.unPropNum; i++)
            {
                stSubPropInfo prop = new stSubPropInfo();
                prop.unPropID = ReadUInt32();
                prop.unPropNum = ReadUInt32();
                prop.unLastTime = ReadUInt32();
                prop.unPropUsed = ReadUInt32();
                m_st.lstPropData.Add(prop);
            }
            for (uint i = 0; i < m_st.unEquipNum; i++)
            {
                m_st.lstEquipData.Add(ReadEquip(this));
            }
            return true;
        }

        public static stSubEquipInfo ReadEquip(NetMsgBase msg)
        {
            stSubEquipInfo equip = new stSubEquipInfo();
            equip.unUUID = msg.ReadUInt32();
            equip.unPropID = msg.ReadUInt32();
            equip.unLevel = msg.ReadUInt32();
            equip.unEndTimeStamp = msg.ReadUInt32();
            equip.unIsEquiped = msg.ReadUInt32();
            equip.unSkillId1 = msg.ReadUInt32();
            equip.unSkillLevel1 = msg.ReadUInt32();
            equip.unSkillExp1 = msg.ReadUInt32();
            equip.unSkillId2 = msg.ReadUInt32();
            equip.unSkillLevel2 = msg.ReadUInt32();
            equip.unSkillExp2 = msg.ReadUInt32();
            return equip;
        }

        public override bool Process()
        {
            if (m_st.unResult == 0)
            {
                CData.item.SaveBagItem(m_st);
                EventDispatcher.GameWorld.DispatchEvent("bagQuery");
            }
            return true;
        }
    }

    public class CRecvBuyItem : NetMsgBase
    {
        public stBuyItem m_st = new stBuyItem();

        public CRecvBuyItem(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unItemID = ReadUInt32();
            m_st.unItemNum = ReadUInt32();
            m_st.unLeftMoney = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.item.SyncBuyItem(m_st);
            return true;
        }
    }

    public class CRecvEquipGun : NetMsgBase
    {
        public stEquipGun m_st = new stEquipGun();

        public CRecvEquipGun(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unIDKey = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            EventDispatcher.GameWorld.DispatchEvent("BagEquipGun", m_st);
            return true;
        }
    }

    public class CRecvSendPresent : NetMsgBase
    {
        public stSendPresent m_st = new stSendPresent();

        public CRecvSendPresent(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            return true;
        }

        public override bool Process()
        {
            EventDispatcher.GameWorld.DispatchEvent("bagSendPresent", m_st);
            return true;
        }
    }

    /// <summary>
    /// The receiver's name before a gift is sent; no such player gets the wrong-ID message.
    /// </summary>
    public class CRecvGetNickName : NetMsgBase
    {
        public stGetNickName m_st = new stGetNickName();

        public CRecvGetNickName(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.strNickName = ReadMultiByte(128, NetDefine.PAGE_CODE);
            return true;
        }

        public override bool Process()
        {
            if (m_st.nResult == 0)
            {
                EventDispatcher.GameWorld.DispatchEvent("bagGetNickName", m_st.strNickName);
            }
            else
            {
                CUIPanelContral.ShowCommonConfirmPanel(1, CConfig.CString.FormatStr("strBagSendIDIsError"));
            }
            return true;
        }
    }

    public class CRecvDecomposeMaterial : NetMsgBase
    {
        public stDecomposeMaterial m_st = new stDecomposeMaterial();

        public CRecvDecomposeMaterial(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.nEssence = ReadInt();
            return true;
        }

        public override bool Process()
        {
            EventDispatcher.GameWorld.DispatchEvent("bagDecomposeItem", m_st);
            return true;
        }
    }

    /// <summary>
    /// stForgeGunInfo answers the forge query (353) and a forge (354). A forge the server refused
    /// (result 2) took nothing, so it raises no event.
    /// </summary>
    public class CRecvForgeGunInfo : NetMsgBase
    {
        public const int FORGE_SUCCESS = 0;
        public const int FORGE_FAIL = 1;

        public stForgeGunInfo m_st = new stForgeGunInfo();

        public CRecvForgeGunInfo(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.nNextGunBet = ReadInt();
            m_st.nNeedEssence = ReadInt();
            for (int i = 0; i < m_st.arrNeedMaterial.Length; i++)
            {
                m_st.arrNeedMaterial[i] = ReadInt();
            }
            return true;
        }

        public override bool Process()
        {
            if (GetMsgType() == 353)
            {
                EventDispatcher.GameWorld.DispatchEvent("event_query_forge_gun_info_success", m_st);
            }
            else if (m_st.nResult == FORGE_SUCCESS)
            {
                EventDispatcher.GameWorld.DispatchEvent("event_forge_gun_success", m_st);
            }
            else if (m_st.nResult == FORGE_FAIL)
            {
                EventDispatcher.GameWorld.DispatchEvent("event_forge_gun_fail", m_st);
            }
            return true;
        }
    }

    /// <summary>
    /// A payment the server has credited. The first one also raises eventRecharge_firstTime.
    /// </summary>
    public class CRecvCheckInFull : NetMsgBase
    {
        public stCheckInFull m_st = new stCheckInFull();

        public CRecvCheckInFull(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unMoneyNum = ReadUInt32();
            m_st.unRedGemNum = ReadUInt32();
            m_st.unTotalInfullNum = ReadUInt32();
            m_st.unActivityCharge = ReadUInt32();
            m_st.unEquipmentNum = ReadUInt32();
            for (uint i = 0; i < m_st.unEquipmentNum; i++)
            {
                m_st.lstEquipInfo.Add(CRecvPropAndEquip.ReadEquip(this));
            }
            return true;
        }

        public override bool Process()
        {
            bool bFirst = CData.playerInfo.IsFirstTimeRecharge;
            CData.rechargeData.SetRechargeData(m_st);
            if (bFirst && !CData.playerInfo.IsFirstTimeRecharge)
            {
                EventDispatcher.GameWorld.DispatchEvent("eventRecharge_firstTime");
            }
            return true;
        }
    }

    public class CRecvSynChargeRecord : NetMsgBase
    {
        public stSynChargeRecord m_st = new stSynChargeRecord();

        public CRecvSynChargeRecord(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.usChargeTypeNum = ReadUInt16();
            for (int i = 0; i < m_st.usChargeTypeNum; i++)
            {
                stSynChargeRecordSubCount sub = new stSynChargeRecordSubCount();
                sub.unChargeType = ReadUInt32();
                sub.unAmount = ReadUInt32();
                m_st.lstSub.Add(sub);
            }
            return true;
        }

        public override bool Process()
        {
            CData.rechargeData.SetSynChargeRecordSubCount(m_st);
            return true;
        }
    }
}
