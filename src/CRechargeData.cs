/*
 * Applies a recharge result from the server to client state. It credits money and red gems,
 * updates the total recharge figure, counts the charge type, extends the month card, raises UI
 * events, records returned equipment and, in a fight scene, shows award effects for the credited
 * amounts. listSynChargeRecordSubCount is replaced wholesale by SetSynChargeRecordSubCount and
 * incremented by each SetRechargeData call. GetRechargeAddNum therefore reflects the last sync
 * plus any recharges since.
 */
using UnityEngine;
using Network;
using System.Collections.Generic;

public class CRechargeData : Singleton<CRechargeData> {
    /// <summary>
    /// Only appended to by SetRechargeData, so it accumulates across recharges; nothing in this
    /// class clears it.
    /// </summary>
    private List<CSubEquipInfoData> listEquipInfo = new List<CSubEquipInfoData>();
    public int totalInfullNum;
    public int activityCharge;
    public List<SynChargeRecordSubCount> listSynChargeRecordSubCount = new List<SynChargeRecordSubCount>();

    //充值数据
    public void SetRechargeData(stCheckInFull st) {
        //充值增加的数值
        CData.playerInfo.ChangeMoney((int)st.unMoneyNum);
        CData.playerInfo.ChangeEMoney((int)st.unRedGemNum);
        // Both branches store the new total; the difference is that only a previous total of zero
        // sets the first-recharge reward flag. For example, with a stored total of 0 and a reply
        // of 30, the flag becomes true; with a stored total of 30, it is left alone.
        if (CData.playerInfo.TotalInfullNum == 0) {
            CData.playerInfo.TotalInfullNum = (int)st.unTotalInfullNum;
            CData.playerInfo.IsGetFirstTimeRechargeReward = true;
        } else {
            CData.playerInfo.TotalInfullNum = (int)st.unTotalInfullNum;
        }
        activityCharge = (int)st.unActivityCharge;
        // The activity charge value doubles as the charge-type id whose purchase count goes up by
        // one.
        AddSynChargeRecordSubCount(activityCharge);
        int cardId = CConfig.XMLRecharger.GetMonthCardData();
        bool firsty = false;
        // A card id of -1 is treated as no month card, so the month-card branch is skipped.
        if (cardId != -1) {
            if (activityCharge == cardId) {
                // With no days left, the purchase counts as a fresh card: firsty becomes true and
                // the reward state is reset before the days are added. For example, 0 days plus a
                // hold time of 30 gives 30 days and firsty true; 5 days gives 35 and firsty false.
                if (CData.playerInfo.MonthCardRemainDays == 0) {
                    firsty = true;
                    CData.playerInfo.MonthCardCanGetReward = 0;
                }
                int day = CConfig.XMlMonthCard.GetMonthCardHoldtime();
                CData.playerInfo.MonthCardRemainDays += day;
            }
        }
        // Events fire before the equipment list below is recorded, so their listeners see the
        // updated money, total and month card but not the new equipment.
        EventDispatcher.GameWorld.DispatchEvent("rechargerMonthCard", firsty);
        EventDispatcher.GameWorld.DispatchEvent("rechargesucceed");

        EventDispatcher.GameWorld.DispatchEvent("DestroyUIPanel",100000);
        List<stSubEquipInfo> listInfo = st.lstEquipInfo;
        if (listInfo != null) {
            for (int i = 0; i < listInfo.Count; i++) {
                CSubEquipInfoData info = new CSubEquipInfoData();
                info.unUUID = listInfo[i].unUUID;
                info.unPropID = listInfo[i].unPropID;
                info.unLevel = listInfo[i].unLevel;
                info.unEndTimeStamp = listInfo[i].unEndTimeStamp;
                info.unIsEquiped = listInfo[i].unIsEquiped;
                info.unSkillId1 = listInfo[i].unSkillId1;
                info.unSkillLevel1 = listInfo[i].unSkillLevel1;
                info.unSkillExp1 = listInfo[i].unSkillExp1;
                info.unSkillId2 = listInfo[i].unSkillId2;
                info.unSkillLevel2 = listInfo[i].unSkillLevel2;
                info.unSkillExp2 = listInfo[i].unSkillExp2;
                listEquipInfo.Add(info);
            }
        }
        //添加钻石显示
        if (CSceneManager.singleton.IsInFightScene()) {
            // Item id 0 carries the money amount and 1 the red gems, matching the two credits at
            // the top of the method; zero amounts produce no effect.
            if (st.unMoneyNum > 0)
                CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, 0u, st.unMoneyNum);
            if (st.unRedGemNum > 0)
                CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, 1u, st.unRedGemNum);
        }
    }

    //设置充值次数
    public void SetSynChargeRecordSubCount(stSynChargeRecord st) {
        // The list is cleared before the count check, so a sync with zero charge types leaves it
        // empty rather than keeping old counts.
        listSynChargeRecordSubCount.Clear();
        if (st.usChargeTypeNum == 0)
            return;
        for (int i = 0; i < st.lstSub.Count; i++) {
            SynChargeRecordSubCount sub = new SynChargeRecordSubCount();
            sub.unChargeType = st.lstSub[i].unChargeType;
            sub.unAmount = st.lstSub[i].unAmount;
            listSynChargeRecordSubCount.Add(sub);
        }
    }

    //接数据查询充值
    public SynChargeRecordSubCount GetRechargeAddNum(int rechargerId) {
        // Never returns null: an unknown id gives a new record with type and amount both 0. A
        // found record is the stored object, so editing it changes the kept count.
        SynChargeRecordSubCount sub = new SynChargeRecordSubCount();
        for (int i = 0; i < listSynChargeRecordSubCount.Count; i++) {
            if (listSynChargeRecordSubCount[i].unChargeType == rechargerId) {
                sub = listSynChargeRecordSubCount[i];
                break;
            }
        }
        return sub;
    }

    //增加SynChargeRecord_SubCount
    private void AddSynChargeRecordSubCount(int rechargerId) {
        bool add = true;
        for (int i = 0; i < listSynChargeRecordSubCount.Count; i++) {
            if (listSynChargeRecordSubCount[i].unChargeType == rechargerId) {
                listSynChargeRecordSubCount[i].unAmount++;
                add = false;
                break;
            }
        }
        if (add) {
            SynChargeRecordSubCount sub = new SynChargeRecordSubCount();
            sub.unChargeType = (uint)rechargerId;
            sub.unAmount = 1;
            listSynChargeRecordSubCount.Add(sub);
        }
    }
}
public class SynChargeRecordSubCount {
    public uint unChargeType;
    public uint unAmount;
}
