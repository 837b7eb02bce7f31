/*
 * Holds the paged message board: the last server reply, the notices gathered from all replies so
 * far, the highest index requested, and the result of the player's own post. ChatList requests a
 * range and records its end. SetMessageBoardData appends the reply's notices, and QueryMsgPrePage
 * asks for more once the last loaded notice is reached.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Network;

public class CMessageBoardData : Singleton<CMessageBoardData>
{
    private int mMsgQueryMaxIdx = 0;

	public List<PlayerNoticeInfo> listMsgBoard = new List<PlayerNoticeInfo> ();
    public void Clear()
    {
        listMsgBoard.Clear();
        mMsgQueryMaxIdx = 0;
    }

    public void ChatList(int startNum, int endNum)
    {
        mMsgQueryMaxIdx = endNum;
        CMsgPlayerMessageListReq msg = new CMsgPlayerMessageListReq();
        msg.Create((UInt16)startNum, (UInt16)endNum);
        NetworkMgr.singleton.SendMsg(msg);
    }

    public void PlayerChat(int costItem, string strContent)
    {
        CMsgPlayerMessageReq msg = new CMsgPlayerMessageReq();
        msg.Create((UInt16)costItem, strContent);
        NetworkMgr.singleton.SendMsg(msg);
    }

	stMessageBoard sMsgboard = new stMessageBoard ();
    /// <summary>
    /// Each reply replaces sMsgboard but is appended to listMsgBoard, which only Clear empties; a
    /// null reply changes nothing.
    /// </summary>
    public void SetMessageBoardData(stMessageBoard st)
	{
        if (st == null)
        {
            return;
        }
		sMsgboard = st;		
		for ( int i = 0; i < st.lstNotice.Count; i++ )
		{
			PlayerNoticeInfo info = new PlayerNoticeInfo ();
			info.index = st.lstNotice [i].index;
			info.vipLevel = st.lstNotice [i].vipLevel;
			info.platformVipLevel = st.lstNotice [i].platformVipLevel;
			info.platformVipType = st.lstNotice [i].platformVipType;
			info.name = st.lstNotice [i].name.ToString ();
			info.content = st.lstNotice [i].content.ToString ();
			info.m_unSex = st.lstNotice [i].m_unSex;
			listMsgBoard.Add (info);
		}
	}

	public stMessageBoard GetMsgBoardList()
	{
		return sMsgboard;
	}


	public List<PlayerNoticeInfo> GetNoticeInfoList()
	{
		return listMsgBoard;
	}

    /// <summary>
    /// Requests more once the row at index is the last one loaded. With 10 notices loaded (num 9)
    /// and messageCount 30, queryMaxCount is min(14, 29) = 14, so indices 10 to 14 are requested
    /// when index is 9 and no earlier request reached 14.
    /// </summary>
    public void QueryMsgPrePage(int index)
    {
        int num = listMsgBoard.Count - 1;
        int totalCount = (int)sMsgboard.messageCount - 1;
        int queryMaxIdx = mMsgQueryMaxIdx;
        int queryMaxCount = Math.Min(num + 5, totalCount);

        if (index == num && num < totalCount && queryMaxIdx < queryMaxCount)
        {
            ChatList(num + 1, queryMaxCount);
        }
    }

    public stMsgReq SetSendMsgResult(stMsgReq st)
    {
        stmsgreq = st;
        return stmsgreq;
    }
    //玩家发消息成功返回数据
    stMsgReq stmsgreq = new stMsgReq();
    public stMsgReq GetMsgReq()
    {
        return stmsgreq;
    }

	static int ucode;
}
