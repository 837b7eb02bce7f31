/*
 * Each class decodes one server packet: Read fills the public m_st, or plain fields, in wire
 * order, and Process saves the result in a CData store or a singleton and then raises a named
 * GameWorld event. Because the store is written first, listeners always find the new data already
 * saved. NetMsgFactory builds these classes by message id and calls Read straight away, so a Read
 * that skips or reorders a field shifts every field after it. Replies that carry a result code
 * either act only on zero or ignore the code. No Process raises a failure event, and every Read
 * and Process returns true.
 */
using System.Collections.Generic;

// Replies and pushes of tasks, mail, rank lists, the fish-ticket and phone-card exchanges and the
// message board. Each reads its st* struct field by field in declared order; a list follows its
// count. Strings are fixed-width fields: names 128 bytes, mail content and attachments 128, rank
// info 32, card number and PIN 32, board content 256.
namespace Network
{
    /// <summary>
    /// Reply to id 360, holding one int and nothing else. Unlike the other task replies it raises
    /// no event, so a view must read CData.task to learn of the flag.
    /// </summary>
    public class CRecvTaskNewerWhether : NetMsgBase
    {
        public stTaskNewerWhether m_st = new stTaskNewerWhether();

        public CRecvTaskNewerWhether(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            return true;
        }

        /// <summary>
        /// A non-zero result: every novice task has been claimed.
        /// </summary>
        public override bool Process()
        {
            CData.task.bTaskNoviceAllFinished = m_st.nResult != 0;
            return true;
        }
    }

    /// <summary>
    /// Reply to id 361: three result and number pairs in a fixed order, with no leading count, so
    /// the layout cannot grow without changing Read.
    /// </summary>
    public class CRecvTaskNewer : NetMsgBase
    {
        public stTaskNewer m_st = new stTaskNewer();

        public CRecvTaskNewer(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResultOne = ReadInt();
            m_st.nNumOne = ReadInt();
            m_st.nResultTwo = ReadInt();
            m_st.nNumTwo = ReadInt();
            m_st.nResultThree = ReadInt();
            m_st.nNumThree = ReadInt();
            return true;
        }

        public override bool Process()
        {
            // The store is written before the event so that listeners reading CData.task see this
            // reply.
            CData.task.SaveTaskNovice(m_st);
            // The everyday reply raises the same event, so a listener cannot tell from the event
            // alone which task list changed.
            EventDispatcher.GameWorld.DispatchEvent("eventTaskRequestFinished");
            return true;
        }
    }

    /// <summary>
    /// Reply to id 362. A count of zero reads nothing more, and Process still stores the empty list
    /// and raises the event.
    /// </summary>
    public class CRecvTaskEveryday : NetMsgBase
    {
        public stTaskEveryDay m_st = new stTaskEveryDay();

        public CRecvTaskEveryday(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unItemsCount = ReadUInt32();
            // Each item is three ints in the order task, result, number; a count of 2, for
            // example, reads six ints after the count.
            for (uint i = 0; i < m_st.unItemsCount; ++i)
            {
                stTaskEveryDaySubInfo info = new stTaskEveryDaySubInfo();
                info.nTask = ReadInt();
                info.nResult = ReadInt();
                info.nNum = ReadInt();
                m_st.lstInfo.Add(info);
            }
            return true;
        }

        public override bool Process()
        {
            CData.task.SaveTaskEveryday(m_st);
            EventDispatcher.GameWorld.DispatchEvent("eventTaskRequestFinished");
            return true;
        }
    }

    /// <summary>
    /// stTaskNewerReward and stTaskEveryDayReward share one layout; the id tells which task list
    /// was claimed. A refused claim (non-zero result) changes nothing.
    /// </summary>
    public class CRecvTaskReward : NetMsgBase
    {
        public int m_nResult;
        /// <summary>
        /// Read only to keep the wire layout in step; Process picks its event from the message id.
        /// </summary>
        public uint m_unTaskType;

        public CRecvTaskReward(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_nResult = ReadInt();
            m_unTaskType = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            // No failure event is raised, so a listener waiting for success simply hears nothing.
            if (m_nResult != 0)
            {
                return true;
            }
            // Id 363 raises the Newer event; any other id, which through the factory can only be
            // 364, raises the EveryDay event.
            if (GetMsgType() == 363)
            {
                EventDispatcher.GameWorld.DispatchEvent("eventTaskNewerRewardSuccess");
            }
            else
            {
                EventDispatcher.GameWorld.DispatchEvent("eventTaskEveryDayRewardSuccess");
            }
            return true;
        }
    }

    /// <summary>
    /// Reply to id 370: a count of mails of one type.
    /// </summary>
    public class CRecvRequestMailsNum : NetMsgBase
    {
        public stRequestMailsNum m_st = new stRequestMailsNum();

        public CRecvRequestMailsNum(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nNum = ReadInt();
            m_st.nMailType = ReadInt();
            return true;
        }

        public override bool Process()
        {
            // Both mailbox calls receive the same struct before the event. The event also carries
            // the struct as its payload, so listeners get the count and type without querying the
            // store.
            CData.mailbox.SetMsgNum(m_st);
            CData.mailbox.MailboxMessageNumUpdate(m_st);
            EventDispatcher.GameWorld.DispatchEvent("mailbox_messag_num_update", m_st);
            return true;
        }
    }

    /// <summary>
    /// Reply to id 371. nResult is read but not checked: Process stores whatever list arrived, even
    /// an empty one.
    /// </summary>
    public class CRecvRequestMails : NetMsgBase
    {
        public stRequestMails m_st = new stRequestMails();

        public CRecvRequestMails(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.nMailType = ReadInt();
            m_st.unItemsCount = ReadUInt32();
            for (uint i = 0; i < m_st.unItemsCount; ++i)
            {
                stRequestMailsSubInfo info = new stRequestMailsSubInfo();
                info.unMailID = ReadUInt32();
                info.nMailType = ReadInt();
                info.unMoney = ReadUInt32();
                info.unStatus = ReadUInt32();
                info.unRank = ReadUInt32();
                info.unCreateTime = ReadUInt32();
                info.strContent = ReadMultiByte(128, NetDefine.PAGE_CODE);
                info.strThing = ReadMultiByte(128, NetDefine.PAGE_CODE);
                m_st.lstInfo.Add(info);
            }
            return true;
        }

        public override bool Process()
        {
            CData.mailbox.UpdateMsg(m_st);
            // Only the mail type travels with the event; listeners take the mails themselves from
            // CData.mailbox.
            EventDispatcher.GameWorld.DispatchEvent("mailbox_message_update", m_st.nMailType);
            return true;
        }
    }

    /// <summary>
    /// Reply to id 372: a result and the id of the mail picked up.
    /// </summary>
    public class CRecvPickUpMail : NetMsgBase
    {
        public stPickUpMail m_st = new stPickUpMail();

        public CRecvPickUpMail(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.unMailID = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            if (m_st.nResult != 0)
            {
                return true;
            }
            // This UpdateMsg takes an stPickUpMail, a different overload from the one the list
            // reply uses, chosen by argument type.
            CData.mailbox.UpdateMsg(m_st);
            // Fires only for a zero result and carries the picked-up mail id.
            EventDispatcher.GameWorld.DispatchEvent("mailbox_receive_success", m_st.unMailID);
            return true;
        }
    }

    /// <summary>
    /// Push for a new mail: only the mail type arrives, with no id or content.
    /// </summary>
    public class CRecvNewMail : NetMsgBase
    {
        public stNewMail m_st = new stNewMail();

        public CRecvNewMail(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nMailType = ReadInt();
            return true;
        }

        public override bool Process()
        {
            CData.mailbox.NewMsg(m_st);
            EventDispatcher.GameWorld.DispatchEvent("mailbox_new_mail");
            return true;
        }
    }

    /// <summary>
    /// Reply to id 470. The ranking store gets the struct first, then the whole struct travels as
    /// the event payload.
    /// </summary>
    public class CRecvRankingListNum : NetMsgBase
    {
        public stRankingListNum m_st = new stRankingListNum();

        public CRecvRankingListNum(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nNum = ReadInt();
            m_st.nRankingType = ReadInt();
            return true;
        }

        public override bool Process()
        {
            CData.ranking.SetRankMaxNum(m_st);
            EventDispatcher.GameWorld.DispatchEvent("eventRankMaxNum", m_st);
            return true;
        }
    }

    /// <summary>
    /// Reply to id 471. nResult is not checked, and each entry repeats a ranking type of its own
    /// besides the one in the header.
    /// </summary>
    public class CRecvRankingListInfo : NetMsgBase
    {
        public stRankingListInfo m_st = new stRankingListInfo();

        public CRecvRankingListInfo(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.nResult = ReadInt();
            m_st.nRankingType = ReadInt();
            m_st.unItemsCount = ReadUInt32();
            // Within an entry the two strings are not adjacent: the name follows the ranking and
            // strInfo follows vipLevel.
            for (uint i = 0; i < m_st.unItemsCount; ++i)
            {
                stRankingListInfoSub sub = new stRankingListInfoSub();
                sub.nRankingType = ReadInt();
                sub.nRanking = ReadInt();
                sub.strName = ReadMultiByte(128, NetDefine.PAGE_CODE);
                sub.nLevel = ReadInt();
                sub.nExp = ReadInt();
                sub.nMoney = ReadInt();
                sub.nPoint = ReadInt();
                sub.yellowType = ReadInt();
                sub.yellowLevel = ReadInt();
                sub.vipLevel = ReadInt();
                sub.strInfo = ReadMultiByte(32, NetDefine.PAGE_CODE);
                sub.infullBgId = ReadInt();
                sub.sex = ReadInt();
                m_st.lstSub.Add(sub);
            }
            return true;
        }

        public override bool Process()
        {
            CData.ranking.SetRankList(m_st);
            // No payload: listeners read the list from CData.ranking.
            EventDispatcher.GameWorld.DispatchEvent("eventRankQuery");
            return true;
        }
    }

    /// <summary>
    /// Reply to LOBBY_INIT_EXCHANGE_FISH_TICKET_REQ. Nothing is stored and unResult is not checked:
    /// the item list goes straight to listeners as the event payload.
    /// </summary>
    public class CRecvInitExchangeFishTicket : NetMsgBase
    {
        public stInitExchangeFishTicket m_st = new stInitExchangeFishTicket();

        public CRecvInitExchangeFishTicket(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.unResult = ReadUInt32();
            m_st.unItemsCount = ReadUInt32();
            for (uint i = 0; i < m_st.unItemsCount; ++i)
            {
                stInitExchangeFishTicketSub sub = new stInitExchangeFishTicketSub();
                sub.unItemID = ReadUInt32();
                sub.unItemNum = ReadUInt32();
                sub.unCostItemCount = ReadUInt32();
                m_st.lstItemInfo.Add(sub);
            }
            return true;
        }

        public override bool Process()
        {
            EventDispatcher.GameWorld.DispatchEvent("msg_exchange_fish_ticket", m_st.lstItemInfo);
            return true;
        }
    }

    /// <summary>
    /// A refused exchange (non-zero result) credits and charges nothing.
    /// </summary>
    public class CRecvExchangeFishTicket : NetMsgBase
    {
        public stExchangeFishTicket m_st = new stExchangeFishTicket();

        public CRecvExchangeFishTicket(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Five uints in fixed order; only unResult decides whether Process acts.
            m_st.unResult = ReadUInt32();
            m_st.unItemID = ReadUInt32();
            m_st.unItemNum = ReadUInt32();
            m_st.unCostItemType = ReadUInt32();
            m_st.unCostItemNum = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            if (m_st.unResult != 0)
            {
                return true;
            }
            // The store is updated first so that listeners of exchange_item_success, which receive
            // only the item id, can read the new data.
            CData.item.UpdateExchangeData(m_st);
            EventDispatcher.GameWorld.DispatchEvent("exchange_item_success", m_st.unItemID);
            return true;
        }
    }

    /// <summary>
    /// Reply to CHARGE_CARD_STORAGE_REQ. m_left comes before the count and is not part of the list;
    /// the whole struct goes to CData.Conversion.
    /// </summary>
    public class CRecvTelcardStorage : NetMsgBase
    {
        public stTelcardStorage m_st = new stTelcardStorage();

        public CRecvTelcardStorage(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.m_left = ReadUInt32();
            m_st.m_numStorageInfo = ReadUInt32();
            // m_numStorageInfo alone sets how many type, value and storage triples follow.
            for (uint i = 0; i < m_st.m_numStorageInfo; ++i)
            {
                TelcardStorageInfo info = new TelcardStorageInfo();
                info.m_type = ReadUInt32();
                info.m_value = ReadUInt32();
                info.m_storage = ReadUInt32();
                m_st.m_lstStrageInfo.Add(info);
            }
            return true;
        }

        public override bool Process()
        {
            CData.Conversion.SetStorageList(m_st);
            EventDispatcher.GameWorld.DispatchEvent("storageUpdate");
            return true;
        }
    }

    /// <summary>
    /// stExchangeTelCard answers both the exchange (the cards just given) and the history query
    /// (every card given so far); the id tells which.
    /// </summary>
    public class CRecvExchangeTelCard : NetMsgBase
    {
        public stExchangeTelCard m_st = new stExchangeTelCard();

        public CRecvExchangeTelCard(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Read but checked by neither branch of Process.
            m_st.m_unResult = ReadUInt32();
            m_st.m_numNum = ReadUInt32();
            for (uint i = 0; i < m_st.m_numNum; ++i)
            {
                TelCardInfo info = new TelCardInfo();
                info.m_type = ReadUInt32();
                info.m_num = ReadUInt32();
                info.m_date = ReadUInt32();
                info.m_mcard = ReadMultiByte(32, NetDefine.PAGE_CODE);
                info.m_password = ReadMultiByte(32, NetDefine.PAGE_CODE);
                m_st.m_listInfo.Add(info);
            }
            return true;
        }

        public override bool Process()
        {
            // The id is narrowed to ushort before the enum cast, matching how the factory keys it.
            // The exchange id, the only other id mapped to this class, takes the else branch.
            if ((MSGFILTER)(ushort)GetMsgType() == MSGFILTER.CHARGE_CARD_EXCHANGE_QUERY_REQ)
            {
                Singleton<CTelcardRecordData>.singleton.UpdateRecord(m_st);
                EventDispatcher.GameWorld.DispatchEvent("telcardrecord_recived");
            }
            else
            {
                CData.Conversion.SetConversionList(m_st);
                EventDispatcher.GameWorld.DispatchEvent("conversionDataUpdate");
            }
            return true;
        }
    }

    public class CRecvMessageBoard : NetMsgBase
    {
        public stMessageBoard m_st = new stMessageBoard();

        public CRecvMessageBoard(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // messageCount is kept but does not drive the loop: only num, read next, sets how many
            // entries follow, so the two can differ.
            m_st.messageCount = ReadUInt32();
            m_st.num = ReadUInt32();
            for (uint i = 0; i < m_st.num; ++i)
            {
                PlayerNoticeInfo info = new PlayerNoticeInfo();
                info.index = ReadInt();
                info.name = ReadMultiByte(128, NetDefine.PAGE_CODE);
                info.vipLevel = ReadInt();
                info.platformVipLevel = ReadInt();
                info.platformVipType = ReadInt();
                info.content = ReadMultiByte(256, NetDefine.PAGE_CODE);
                info.m_unSex = ReadInt();
                m_st.lstNotice.Add(info);
            }
            return true;
        }

        public override bool Process()
        {
            CData.msgboard.SetMessageBoardData(m_st);
            EventDispatcher.GameWorld.DispatchEvent("eventMessageBoard");
            return true;
        }
    }

    /// <summary>
    /// Reply to LOBBY_PLAYER_MESSAGE_REQ: a code and an item type. Neither is checked here; both go
    /// to CData.msgboard before the event.
    /// </summary>
    public class CRecvPlayerMessage : NetMsgBase
    {
        public stMsgReq m_st = new stMsgReq();

        public CRecvPlayerMessage(NetPacket m) : base(m) { }

        public override bool Read()
        {
            m_st.ucode = ReadUInt32();
            m_st.m_itemType = ReadUInt32();
            return true;
        }

        public override bool Process()
        {
            CData.msgboard.SetSendMsgResult(m_st);
            EventDispatcher.GameWorld.DispatchEvent("eventMessageBoardupdate");
            return true;
        }
    }

    /// <summary>
    /// Someone posted on the board: the post joins the trumpet ticker and an open board reloads.
    /// </summary>
    public class CRecvSyncPlayerMessage : NetMsgBase
    {
        public stSyncCurPlayerMessageInfo m_st = new stSyncCurPlayerMessageInfo();

        public CRecvSyncPlayerMessage(NetPacket m) : base(m) { }

        public override bool Read()
        {
            // Unlike a board list entry, this layout has no index and has a characterId between
            // content and sex, so the two cannot share one reader.
            m_st.m_uCurNum = ReadInt();
            m_st.name = ReadMultiByte(128, NetDefine.PAGE_CODE);
            m_st.vipLevel = ReadInt();
            m_st.platformVipLevel = ReadInt();
            m_st.platformVipType = ReadInt();
            m_st.content = ReadMultiByte(256, NetDefine.PAGE_CODE);
            m_st.characterId = ReadInt();
            m_st.m_unSex = ReadInt();
            return true;
        }

        public override bool Process()
        {
            // CData.msgboard is not touched here; only the event reaches the board.
            CData.fight.AddTrumpetMsg(m_st);
            EventDispatcher.GameWorld.DispatchEvent("eventSyncMessageBoardupdate");
            return true;
        }
    }
}
