/*
 * Client cache for novice and daily tasks. It sends query and reward messages, then rebuilds lists
 * from the server's replies by looking up each task's configuration. Novice tasks come as three
 * fixed groups numbered 1 to 3; daily tasks come as one entry per 1-based position. Each kind is
 * held in parallel lists that share an index, and the ByPos getters read them by that index,
 * returning 0 when it is past the end. A reward flag is raised when any task's progress reaches
 * its configured nValue.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

/// <summary>
/// One stored daily entry: nTask and nResult are the two keys passed with the position to the daily
/// config lookup, and nNum is the current progress.
/// </summary>
public class CTaskEveryDaySubInfo {
    public int nTask;
    public int nResult;
    public int nNum;
}
public class CTaskNoviceSubInfo {
    public int nResultOne;
    public int nNumOne;
    public int nResultTwo;
    public int nNumTwo;
    public int nResultThree;
    public int nNumThree;
}

public class CTaskData : Singleton<CTaskData> {
    public enum TASK_TYPE {
        NOVICE,
        EVERYDAY,
    }
    /// <summary>
    /// Entries in lstTaskNovice, lstTaskNoviceCurValue and lstTaskNoviceGroupID line up by index,
    /// as do the three daily lists, so all entries for one kind must be added or skipped together.
    /// </summary>
    private List<CXMLTaskInfoUnitConfig> lstTaskNovice = new List<CXMLTaskInfoUnitConfig>();
    private List<CXMLTaskInfoUnitConfig> lstTaskEveryday = new List<CXMLTaskInfoUnitConfig>();
    private List<CTaskEveryDaySubInfo> lstTaskEverydaySubInfo = new List<CTaskEveryDaySubInfo>();

    private List<int> lstTaskNoviceCurValue = new List<int>();
    private List<int> lstTaskNoviceGroupID = new List<int>();
    private List<int> lstTaskEveryDayPostionID = new List<int>();

    public bool bTaskNoviceAllFinished;
    public int nTaskGetAwardIndex;
    public int nTaskGetAwardID;
    public int nTaskGetAwardNum;
    public bool bHaveTaskNoviceCanReward;
    public bool bHaveTaskEveryDayCanReward;


    /// <summary>
    /// The novice group-id and daily position-id lists are left as they are; the next
    /// SaveTaskNovice or SaveTaskEveryday call rebuilds them.
    /// </summary>
    public void Clear() {
        lstTaskEveryday.Clear();
        lstTaskNovice.Clear();
        lstTaskEverydaySubInfo.Clear();
        lstTaskNoviceCurValue.Clear();
        bHaveTaskEveryDayCanReward = false;
        bHaveTaskNoviceCanReward = false;
    }

    //主动Query新手任务是否已结束
    public void SendTaskNewerWhehterMsg() {
        CMsgTaskNewerWhether msg = new CMsgTaskNewerWhether();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }

    //主动查询新手任务
    public void SendTaskNewerMsg() {
        CMsgTaskNewer msg = new CMsgTaskNewer();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }

    //发送新手任务领奖请求
    public void SendTaskNewerRewardMsg(int nTaskID, int nNum) {
        CMsgTaskNewerReward msg = new CMsgTaskNewerReward();
        msg.Create(nTaskID, nNum);// nTaskID:领取奖励的任务ID  nNum:用于校验领奖的数量，客户端需要传后端保存的当前值
        NetworkMgr.singleton.SendMsg(msg);
    }

    //主动查询每日任务
    public void SendTaskEverydayMsg() {
        CMsgTaskEveryday msg = new CMsgTaskEveryday();
        msg.Create();
        NetworkMgr.singleton.SendMsg(msg);
    }

    //发送每日任务领奖请求
    public void SendTaskEverydayRewardMsg(int nPosition, int nNum, int extra) {
        CMsgTaskEverydayReward msg = new CMsgTaskEverydayReward();
        msg.Create(nPosition, nNum, extra);//nPosition:组号---数组角表   nNum:用于校验领奖的数量
        NetworkMgr.singleton.SendMsg(msg);
    }

    //保存新手任务信息
    public void SaveTaskNovice(stTaskNewer st) {
        // Every call rebuilds the novice lists from scratch and recomputes the reward flag from
        // this reply alone.
        lstTaskNovice.Clear();
        lstTaskNoviceCurValue.Clear();
        lstTaskNoviceGroupID.Clear();
        bHaveTaskNoviceCanReward = false;
        // A group whose config is not found is skipped entirely, which shifts later groups down.
        // For example, if group 1 has no config, index 0 holds group 2; that is why the group
        // number is stored alongside.
        CXMLTaskInfoUnitConfig xmlConfigOne = CConfig.XMLTaskNovice.GetTaskInfoByTypeIDAndTaskID(1, st.nResultOne);
        if (xmlConfigOne != null) {
            lstTaskNovice.Add(xmlConfigOne);
            lstTaskNoviceCurValue.Add(st.nNumOne);
            lstTaskNoviceGroupID.Add(1);
            // Progress equal to or above the target counts as claimable: 5 of 5 sets the flag,
            // while 4 of 5 does not.
            if (st.nNumOne - xmlConfigOne.nValue >= 0)
                bHaveTaskNoviceCanReward = true;
        }
        CXMLTaskInfoUnitConfig xmlConfigTwo = CConfig.XMLTaskNovice.GetTaskInfoByTypeIDAndTaskID(2, st.nResultTwo);
        if (xmlConfigTwo != null) {
            lstTaskNovice.Add(xmlConfigTwo);
            lstTaskNoviceCurValue.Add(st.nNumTwo);
            lstTaskNoviceGroupID.Add(2);
            if (st.nNumTwo - xmlConfigTwo.nValue >= 0)
                bHaveTaskNoviceCanReward = true;
        }
        CXMLTaskInfoUnitConfig xmlConfigThree = CConfig.XMLTaskNovice.GetTaskInfoByTypeIDAndTaskID(3, st.nResultThree);
        if (xmlConfigThree != null) {
            lstTaskNovice.Add(xmlConfigThree);
            lstTaskNoviceCurValue.Add(st.nNumThree);
            lstTaskNoviceGroupID.Add(3);
            if (st.nNumThree - xmlConfigThree.nValue >= 0)
                bHaveTaskNoviceCanReward = true;
        }
    }

    //获取新手任务
    public List<CXMLTaskInfoUnitConfig> GetTaskNovice() {
        return lstTaskNovice;
    }

    //保存每日任务
    public void SaveTaskEveryday(stTaskEveryDay st) {
        lstTaskEveryday.Clear();
        lstTaskEverydaySubInfo.Clear();
        lstTaskEveryDayPostionID.Clear();
        bHaveTaskEveryDayCanReward = false;
        // Positions are 1-based, taken from the reply order. An entry without config leaves a gap,
        // so lstTaskEveryDayPostionID maps list indexes back to positions. For example, if the
        // second entry is missing, list index 1 holds position 3.
        for (int i = 0; i < st.lstInfo.Count; i++) {
            CXMLTaskInfoUnitConfig xmlConfig = CConfig.XMLTaskEveryday.GetTaskInfoByPosAndGroupAndTaskID(i + 1, st.lstInfo[i].nTask, st.lstInfo[i].nResult);
            if (xmlConfig != null) {
                lstTaskEveryday.Add(xmlConfig);
                lstTaskEveryDayPostionID.Add(i + 1);
                // Once one task is claimable the flag stays true, so later entries skip the
                // comparison but are still stored.
                if (!bHaveTaskEveryDayCanReward) {
                    if (st.lstInfo[i].nNum >= xmlConfig.nValue)
                        bHaveTaskEveryDayCanReward = true;
                }
                CTaskEveryDaySubInfo info = new CTaskEveryDaySubInfo();
                info.nTask = st.lstInfo[i].nTask;
                info.nResult = st.lstInfo[i].nResult;
                info.nNum = st.lstInfo[i].nNum;
                lstTaskEverydaySubInfo.Add(info);
            }
        }
    }

    //获取每日任务
    public List<CXMLTaskInfoUnitConfig> GetTaskEveryday() {
        return lstTaskEveryday;
    }

    //获取每日任务组号
    public int GetTaskEveryGroupIDByPos(int nPos) {
        // nPos is a list index, not the 1-based position. A 0 from this getter cannot be told
        // apart from a stored value of 0.
        if (nPos < lstTaskEverydaySubInfo.Count)
            return lstTaskEverydaySubInfo[nPos].nTask;
        return 0;
    }

    //获取每日任务当前值
    public int GetTaskEveryDayCurValueByPos(int nPos) {
        if (nPos < lstTaskEverydaySubInfo.Count)
            return lstTaskEverydaySubInfo[nPos].nNum;
        return 0;
    }

    //获取每日任务ID
    public int GetTaskEveryDayResultByPos(int nPos) {
        if (nPos < lstTaskEverydaySubInfo.Count)
            return lstTaskEverydaySubInfo[nPos].nResult;
        return 0;
    }
    //获取每日任务位置ID
    public int GetTaskEverydayPositionIDByPos(int nPos) {
        if (nPos < lstTaskEveryDayPostionID.Count)
            return lstTaskEveryDayPostionID[nPos];
        return 0;
    }

    //获取新手任务当前值
    public int GetTaskNoviceCurValueByPos(int nIndex) {
        if (nIndex < lstTaskNoviceCurValue.Count)
            return lstTaskNoviceCurValue[nIndex];
        return 0;
    }

    //获取新手任务组号
    public int GetTaskNoviceTypeIDByPos(int nPos) {
        if (nPos < lstTaskNoviceGroupID.Count)
            return lstTaskNoviceGroupID[nPos];
        return 0;
    }
}
