/*
 * Keeps four leaderboards on the client, numbered 0 to 3: level, gold, DaJiangSai and champion.
 * QueryRankNum and QueryRankList only send requests through NetworkMgr. SetRankMaxNum and
 * SetRankList store the reply structures. One integer type selects the max-count field in
 * SetRankMaxNum, the target list in AddRamkData and the list returned by GetShowList. Pages
 * collect in the lists until Clear, and AddRamkData keys them by rank, so a page fetched twice
 * does not duplicate its entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public class CRankData : Singleton<CRankData> {
    public int levelRankMax;
    public int goldRankMax;
    public int daJiangSaiRankMax;
    public int championRankMax;

    public List<RankItemData> listLevelRank = new List<RankItemData>();
    public List<RankItemData> listGoldRank = new List<RankItemData>();
    public List<RankItemData> listDaJiangSaiRank = new List<RankItemData>();
    public List<RankItemData> listChampionRank = new List<RankItemData>();

    /// <summary>
    /// Set by AddRamkData only when it appends a new rank or gets an unknown type, not when it
    /// replaces an existing rank; Clear does not reset it.
    /// </summary>
    public bool isWaitEnd;

    public int indexLevel;
    public int indexGold;
    public int indexDaJiangSai;
    public int indexChampion;

    /// <summary>
    /// Empties the lists and zeroes the maxima, but leaves isWaitEnd and the index fields as they
    /// are.
    /// </summary>
    public void Clear() {
        listLevelRank.Clear();
        listGoldRank.Clear();
        listDaJiangSaiRank.Clear();
        listChampionRank.Clear();
        levelRankMax = 0;
        goldRankMax = 0;
        daJiangSaiRankMax = 0;
        championRankMax = 0;
    }

    //获取排行榜条数
    public void QueryRankNum(int nRankingType) {
        CMsgRankingListNum msg = new CMsgRankingListNum();
        msg.Create(nRankingType);
        NetworkMgr.singleton.SendMsg(msg);
    }
    //设置排行榜条数
    public void SetRankMaxNum(stRankingListNum st) {
        // Any type outside 0 to 3 is ignored, so every maximum stays unchanged.
        switch (st.nRankingType) {
            case 0: levelRankMax = st.nNum; break;
            case 1: goldRankMax = st.nNum; break;
            case 2: daJiangSaiRankMax = st.nNum; break;
            case 3: championRankMax = st.nNum; break;
        }
    }

    //查询排行榜
    public void QueryRankList(int index0, int index1, int rankType) {
        CMsgRankingListInfo msg = new CMsgRankingListInfo();
        msg.Create(index0, index1, rankType);
        NetworkMgr.singleton.SendMsg(msg);
    }
    //设置排行榜
    public void SetRankList(stRankingListInfo st) {
        // The target list is chosen by the message-level st.nRankingType, while each entry's own
        // nRankingType is only copied into data.rankingType; if a type-1 message carries entries
        // tagged 0, they still go to the gold list.
        for (int i = 0; i < st.lstSub.Count; i++) {
            RankItemData data = new RankItemData();
            data.rankingType = st.lstSub[i].nRankingType;
            data.rank = st.lstSub[i].nRanking;
            data.name = st.lstSub[i].strName;
            data.playerLevel = st.lstSub[i].nLevel;
            data.fishingExp = st.lstSub[i].nExp;
            data.money = st.lstSub[i].nMoney;
            data.point = st.lstSub[i].nPoint;
            data.strInfo = st.lstSub[i].strInfo;
            data.vipLevel = st.lstSub[i].vipLevel;
            data.infullBgId = st.lstSub[i].infullBgId;
            data.sex = st.lstSub[i].sex;
            AddRamkData(st.nRankingType, data);
        }
    }
    /// <summary>
    /// Uses rank as the key. If the list already holds ranks 1 to 10 and a later page brings rank 5
    /// again, slot 4 is overwritten and the method returns early without touching isWaitEnd. A new
    /// rank 11 is appended at the end, so list order follows arrival order, not rank order.
    /// </summary>
    private void AddRamkData(int nType, RankItemData data) {
        if (data == null)
            return;
        if (nType == 0) { //LevelRank
            for (int i = 0; i < listLevelRank.Count; i++) {
                if (listLevelRank[i].rank == data.rank) {
                    listLevelRank[i] = data;
                    return;
                }
            }
            listLevelRank.Add(data);
        } else if (nType == 1) { //GoldRank
            for (int i = 0; i < listGoldRank.Count; i++) {
                if (listGoldRank[i].rank == data.rank) {
                    listGoldRank[i] = data;
                    return;
                }
            }
            listGoldRank.Add(data);
        } else if (nType == 2) { //DaJiangSaiRank
            for (int i = 0; i < listDaJiangSaiRank.Count; i++) {
                if (listDaJiangSaiRank[i].rank == data.rank) {
                    listDaJiangSaiRank[i] = data;
                    return;
                }
            }
            listDaJiangSaiRank.Add(data);
        } else if (nType == 3) { //ChampionRank
            for (int i = 0; i < listChampionRank.Count; i++) {
                if (listChampionRank[i].rank == data.rank) {
                    listChampionRank[i] = data;
                    return;
                }
            }
            listChampionRank.Add(data);
        }
        // Also reached when nType matches no list, because the final else-if has no else branch.
        isWaitEnd = true;
    }

    //获取显示集合
    public List<RankItemData> GetShowList(int listType) {
        // Returns the live list, not a copy, so later SetRankList calls and Clear change what the
        // caller holds. Any type other than 0 to 3 gives null.
        if (listType == 0) return listLevelRank;
        else if (listType == 1) return listGoldRank;
        else if (listType == 2) return listDaJiangSaiRank;
        else if (listType == 3) return listChampionRank;
        return null;
    }
}
