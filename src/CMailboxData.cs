/*
 * Caches two paged mailbox lists, one per mail type, along with the server's total count for each.
 * QueryMsg requests an index range and records its end so that QueryMsgNextPage does not request
 * the same page twice. Replies are merged by UpdateMsg, and SetMsgNum stores the counts. The
 * currType set through SetCurrType picks the list that GetMsgList, GetMailInfo, QueryMsgNextPage
 * and the pickup update work on. ParseItem turns one mail's attachments into display text plus a
 * list of (item id, count) pairs, with id 0 for money.
 */
using System;
using System.IO;
using System.Text;
using Network;
using MyExtensionMethod;
using System.Collections.Generic;
using UnityEngine;

public class CMailboxData : Singleton<CMailboxData>
{
    /// <summary>
    /// The first pair are the mail type values sent to the server. The status pair matches unStatus
    /// as the pickup code sets it: 1 after a pickup, 0 before.
    /// </summary>
    public const int ActiveMsg = 0;
    public const int SystemMsg = 1;
    public const int ArealyPickuP = 1;
    public const int CanPickuP = 0;
    private const int PerPageCount = 5;

    public int activeMsgNum { get; private set; }
    public int systemMsgNum { get; private set; }
    public int currType { get; private set; }
    public int currMsgNum { get { return (currType == ActiveMsg) ? activeMsgNum : systemMsgNum; } }
    /// <summary>
    /// Highest end index already requested for each type; Clear resets both to 0.
    /// </summary>
    private int m_activeMsgQueryMaxIdx = 0;
    private int m_systemMsgQueryMaxIdx = 0;

    private List<stRequestMailsSubInfo> m_activeMsgList = new List<stRequestMailsSubInfo>();
    private List<stRequestMailsSubInfo> m_systemMsgList = new List<stRequestMailsSubInfo>();


    /// <summary>
    /// The two total counts are left as they are; only the current type, the request marks and the
    /// cached lists are reset.
    /// </summary>
    public void Clear()
    {
        currType = ActiveMsg;
        m_activeMsgQueryMaxIdx = 0;
        m_systemMsgQueryMaxIdx = 0;
        m_activeMsgList.Clear();
        m_systemMsgList.Clear();
    }

    #region query mail
    public void SetCurrType(int mailType)
    {
        currType = mailType;
    }

    public void QueryMsg(int beginIdx, int endIdx, int mailType)
    {
        if (mailType == ActiveMsg)
        {
            m_activeMsgQueryMaxIdx = endIdx;
        }
        else
        {
            m_systemMsgQueryMaxIdx = endIdx;
        }
        CMsgRequestMails msg = new CMsgRequestMails();
        msg.Create(beginIdx, endIdx, mailType);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void QueryMsgNum(int mailType)
    {
        CMsgRequestMailsNum msg = new CMsgRequestMailsNum();
        msg.Create(mailType);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void PickUpMsg(uint mailID)
    {
        CMsgPickUpMail msg = new CMsgPickUpMail();
        msg.Create(mailID);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void SetMsgNum(stRequestMailsNum st)
    {
        if (st.nMailType == ActiveMsg)
        {
            activeMsgNum = st.nNum;
        }
        else
        {
            systemMsgNum = st.nNum;
        }
    }

    public void UpdateMsg(stRequestMails st)
    {
        if (st.nMailType == ActiveMsg)
        {
            AddOrPeplaceMsg(ref m_activeMsgList, st);
        }
        else
        {
            AddOrPeplaceMsg(ref m_systemMsgList, st);
        }
    }

    /// <summary>
    /// Re-requests the count for that type and drops its cached list. MailboxMessageNumUpdate later
    /// refills an empty current list once a positive count arrives.
    /// </summary>
    public void NewMsg(stNewMail st)
    {
        QueryMsgNum(st.nMailType);

        if (st.nMailType == ActiveMsg)
        {
            m_activeMsgList.Clear();
        }
        else
        {
            m_systemMsgList.Clear();
        }
    }

    private void AddOrPeplaceMsg(ref List<stRequestMailsSubInfo> msgList, stRequestMails st)
    {
        for (int i = 0; i < st.lstInfo.Count; ++i)
        {
            var info = st.lstInfo[i];
            // Each incoming mail is matched against the cache by unMailID.
            msgList.AddOrPeplace(info, n => n.unMailID == info.unMailID);
        }
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers that change it change the cache.
    /// </summary>
    public List<stRequestMailsSubInfo> GetMsgList(int msgType = -1) //按当前列表类型取
    {
        if (msgType == -1)
            msgType = currType;

        return (msgType == ActiveMsg) ? m_activeMsgList : m_systemMsgList;
    }

    /// <summary>
    /// Requests the next page once the row at index is the last one loaded. With PerPageCount 5, 5
    /// mails loaded (num 4) and a total of 12 (totalCount 11) give queryMaxCount min(10, 11) = 10.
    /// So if index is 4 and the last request ended below 10, indices 5 to 10 are requested.
    /// </summary>
    public void QueryMsgNextPage(int index)
    {
        int num = (currType == ActiveMsg) ? (m_activeMsgList.Count - 1) : (m_systemMsgList.Count - 1);
        int totalCount = (currType == ActiveMsg) ? (activeMsgNum - 1) : (systemMsgNum - 1);
        int queryMaxIdx = (currType == ActiveMsg) ? m_activeMsgQueryMaxIdx : m_systemMsgQueryMaxIdx;
        int queryMaxCount = Math.Min(num+PerPageCount+1, totalCount);

        if (index == num && num < totalCount && queryMaxIdx < queryMaxCount)
        {
            CData.mailbox.QueryMsg(num + 1, queryMaxCount, currType);
        }
    }

    /// <summary>
    /// Works only on the current type's list and ignores an unknown mail id. The picked mail is
    /// reinserted before the first picked-up mail created earlier than it, or appended: with [D
    /// open, A open, B picked t=50, C picked t=30], picking D created at 40 gives [A, B, D, C].
    /// </summary>
    public void UpdateMsg(stPickUpMail st)
    {
        List<stRequestMailsSubInfo> msgList = GetMsgList();
        stRequestMailsSubInfo tmp = msgList.Find(n => n.unMailID == st.unMailID);
        if (tmp == null)
        {
            return;
        }

        tmp.unStatus = 1; //标记为已领取
        msgList.Remove(tmp);

        int index = msgList.FindIndex(n => n.unStatus == 1 && n.unCreateTime < tmp.unCreateTime);
        if (index != -1)
        {
            msgList.Insert(index, tmp); //未领取邮件在前，同领取状态时间晚的在前
        }
        else
        {
            msgList.Add(tmp);
        }
    }

    public stRequestMailsSubInfo GetMailInfo(int idx)
    {
        List<stRequestMailsSubInfo> info = GetMsgList();
        if (idx >= 0 && idx < info.Count)
        {
            return info[idx];
        }

        return null;
    }
    #endregion

    #region parse item
    /// <summary>
    /// Returns empty text, with itemsList already cleared, when strThing does not hold whole
    /// triples; int.Parse throws on a non-numeric field. Items without a config are skipped. The
    /// first shown item uses the rank or award format, while later items and any money after them
    /// use mailbox_award_1. With no strThing, only money is listed, under item id 0.
    /// </summary>
    public string ParseItem(ref stRequestMailsSubInfo data, ref List<KeyValuePair<int, int>> itemsList)
    {
        var builder = new StringBuilder(120);
        itemsList.Clear();
        if (string.IsNullOrEmpty(data.strThing))
        {
            if (data.unMoney > 0)
            {
                string str = ParseItemString(0, (int)data.unMoney, 0, CConfig.CString.FormatStr("comm_money"));
                itemsList.Add(new KeyValuePair<int, int>(0, (int)data.unMoney));
                builder.Append(str);
            }
            return builder.ToString();
        }

        // For example, "101,2,0,205,1,7" yields item 101 with count 2 and time 0, and item 205
        // with count 1 and time 7.
        var childs = data.strThing.Split(',');//道具ID、道具数量、过期时间
        if (childs.Length % 3 != 0)
            return string.Empty;

        bool bAddItem = false;

        for (int i = 0; i<childs.Length; i+=3)
        {
            var itemId = int.Parse(childs[i]);
            var itemNum = int.Parse(childs[i+1]);
            var effectiveTime = int.Parse(childs[i+2]);

            var cfg = CConfig.XMLItem.GetSingleItem(itemId);
            if (cfg == null)
                continue;

            string str = ParseItemString(data.unRank, itemNum, effectiveTime, cfg.strOne, bAddItem);
            builder.Append(str);

            itemsList.Add(new KeyValuePair<int, int>(itemId, itemNum));

            bAddItem = true;
        }

        if (data.unMoney > 0)
        {
            string str = ParseItemString( 0, (int)data.unMoney, 0, CConfig.CString.FormatStr("comm_money"), true );
            itemsList.Add( new KeyValuePair<int, int>( 0, (int)data.unMoney ) );
            builder.Append( str );
        }

        return builder.ToString();

    }

    /// <summary>
    /// 获得邮件字符串
    /// </summary>
    private static string ParseItemString(uint rank, int num, int effectiveTime, string itemName, bool bAddItem = false)
    {
        string mailString = string.Empty;

        // bAddItem overrides both rank and effective time. Otherwise a positive effectiveTime
        // first wraps the name in mailbox_equip, and a positive rank selects mailbox_rank over
        // mailbox_award.
        if(bAddItem)
        {
            mailString = CConfig.CString.FormatStr("mailbox_award_1", itemName, num);
            return mailString;
        }

        if (rank > 0)
        {
            if (effectiveTime > 0)
            {
                string equip = CConfig.CString.FormatStr("mailbox_equip", itemName, effectiveTime);
                mailString = CConfig.CString.FormatStr("mailbox_rank", rank, equip, num);
            }
            else
            {
                mailString = CConfig.CString.FormatStr("mailbox_rank", rank, itemName, num);
            }
        }
        else
        {
            if (effectiveTime > 0)
            {
                string equip = CConfig.CString.FormatStr("mailbox_equip", itemName, effectiveTime);
                mailString = CConfig.CString.FormatStr("mailbox_award", equip, num);
            }
            else
            {
                mailString = CConfig.CString.FormatStr("mailbox_award", itemName, num);
            }
        }

        return mailString;
    }

    #endregion

    /// <summary>
    /// Checks both cached lists for unStatus 0; mails never loaded into either list are not
    /// counted.
    /// </summary>
    public bool IsHaveNotReadMail()
    {
        for (int i = 0; i < m_activeMsgList.Count; ++i)
        {
            if (m_activeMsgList[i].unStatus == 0)
            {
                return true;
            }
        }

        for (int i = 0; i < m_systemMsgList.Count; ++i)
        {
            if (m_systemMsgList[i].unStatus == 0)
            {
                return true;
            }
        }

        return false;
    }


	public void MailboxMessageNumUpdate(stRequestMailsNum st)
	{
		// For the type on show, a positive count with an empty cached list loads the first page,
		// as a range that starts at ActiveMsg's value, 0, and ends at PerPageCount, 5.
		if ( st != null && st.nMailType == CData.mailbox.currType && st.nNum > 0 )
		{
			//need update
			var mailList = CData.mailbox.GetMsgList();
			if ( mailList.Count == 0 )
			{
				QueryMsg( CMailboxData.ActiveMsg, CMailboxData.PerPageCount, st.nMailType );
			}
		}
	}
}
