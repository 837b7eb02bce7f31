using UnityEngine;

/// <summary>
/// Same as CMatchRankInfoData minus the champion fields, so both arrays shift to keys 0x05 and
/// 0x06.
/// </summary>
public class CAllPeopleMatchRankInfoData
{
    public int nAppearMatchRank = 0;//是否入圆桌参赛 0 没入桌 1 入桌
    public int nCurSelfRank = 0;//自己当前排名 1~20 原数据-1//key 0x01
    /// <summary>
    /// Top-three entries use CMatchRankInfoSubData, not CAllPeopleMatchRankInfoSubData.
    /// </summary>
    public CMatchRankInfoSubData subPlayerInfoOne = new CMatchRankInfoSubData();//第一名玩家名字//key 0x02
    public CMatchRankInfoSubData subPlayerInfoTwo = new CMatchRankInfoSubData();//第二名玩家名字//key 0x03
    public CMatchRankInfoSubData subPlayerInfoThree = new CMatchRankInfoSubData();//第三名玩家名字//key 0x04
    /// <summary>
    /// 14 rank slots against 17 point slots.
    /// </summary>
    public int[] arrRank = new int[14];//key 0x05 臭美排名 3:3号玩家　其余为0
    public uint[] arrRankPoint = new uint[17];//key 0x06 臭美排名积分　3: 3号玩家的积分  其余为0
}

public class CAllPeopleMatchRankInfoSubData
{
    public string strPlayerName = string.Empty;//key 0x11
    public int nVipLevel = 0;//玩家vip等级
    public int nBlueDiamondLevel = 0;//玩家蓝钻等级
    public int nBlueDiamondType = 0;//玩家蓝钻类型
}
