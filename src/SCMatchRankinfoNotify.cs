using UnityEngine;

/// <summary>
/// Top-three entries are created up front and strings start empty, so a fresh instance holds no
/// null members.
/// </summary>
public class CMatchRankInfoData
{
    public int nAppearMatchRank = 0;//是否入圆桌参赛 0 没入桌 1 入桌
    public int nCurSelfRank = 0;//自己当前排名 1~20 原数据-1//key 0x01
    public CMatchRankInfoSubData subPlayerInfoOne = new CMatchRankInfoSubData();//第一名玩家名字//key 0x02
    public CMatchRankInfoSubData subPlayerInfoTwo = new CMatchRankInfoSubData();//第二名玩家名字//key 0x03
    public CMatchRankInfoSubData subPlayerInfoThree = new CMatchRankInfoSubData();//第三名玩家名字//key 0x04
    public uint unChampionPoint = 0;//历届冠军本届比赛的积分//key 0x05
    public string strPlayerNameChampion = string.Empty;//上届冠军玩家名字//key 0x06
    /// <summary>
    /// arrRank has 12 slots but arrRankPoint has 15, so one loop bound cannot serve both arrays.
    /// </summary>
    public int[] arrRank = new int[12];//key 0x07 臭美排名 3:3号玩家　其余为0
    public uint[] arrRankPoint = new uint[15];//key 0x08 臭美排名积分　3: 3号玩家的积分  其余为0
}

public class CMatchRankInfoSubData
{
    public string strPlayerName = string.Empty;//key 0x11
    public int nVipLevel = 0;//玩家vip等级
    public int nBlueDiamondLevel = 0;//玩家蓝钻等级
    public int nBlueDiamondType = 0;//玩家蓝钻类型
}
