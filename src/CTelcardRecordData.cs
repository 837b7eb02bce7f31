/*
 * Caches the reply to a phone-card exchange record request. QueryRecord sends the request;
 * UpdateRecord stores the count, the whole reply and a copy of its record list; GetRecord and
 * GetTelCard hand these back. The file also declares two plain data holders, one for chat units
 * and one for fast-match player display.
 */
using UnityEngine;
using Network;
using System.Collections.Generic;

public class CTelcardRecordData : Singleton<CTelcardRecordData> {

    public int recordCount { get; private set; }

    List<TelCardInfo> m_systemMsgList = new List<TelCardInfo>();
    stExchangeTelCard telRecord = new stExchangeTelCard();

    public CTelcardRecordData()
    {
        recordCount = 0;
    }
    //清除
    public void Clear() {
        recordCount = 0;
        m_systemMsgList.Clear();
    }
    //请求兑换记录
    public void QueryRecord() {
        Debug.Log("run into QueryRecord");
        CMsgExchangeTelCardRecord msg = new CMsgExchangeTelCardRecord();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }
    //得到兑换记录
    public void UpdateRecord(stExchangeTelCard st)
    {
        // The count comes from the reply's own field, not from the list length, so the two can
        // differ.
        recordCount = (int)st.m_numNum;
        telRecord = st;
        // A shallow copy: later changes to the reply's list do not alter the cached list, but its
        // elements are shared.
        m_systemMsgList = new List<TelCardInfo>(st.m_listInfo);
    }
    //给UI返回兑换记录
    public List<TelCardInfo> GetRecord()
    {
        return m_systemMsgList;
    }
    public stExchangeTelCard GetTelCard()
    {
        return telRecord;
    }
}
//聊天表情、物品等数据
public class CChatUnitData {
    public int ucPos;
    public int nEmoticonID = 0;
    public string strContent = string.Empty;
    public bool bContent = true;
}

public class CFightFastMatchPlayerUnitData {
    public string m_strPlayerNameOne = string.Empty;
    public ushort m_usVipLevel;
    public ushort m_usBlueDiamondLevel;
    public byte m_ucBlueDiamondType;
}
