/*
 * Plain data holders in the Network namespace: each class has only public fields with zero or
 * empty defaults, and none has methods. stUserPropInfo groups several stUserPropInfoSub entries in
 * a list that starts empty rather than null, so callers can add entries without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// Every numeric field is a uint set to 0, and both strings start as string.Empty, so a new
    /// instance has no null fields.
    /// </summary>
    public class stUserAuthen
    {
        public uint unResult = 0;
        public string strUserName = string.Empty;
        public uint unSex = 0;
        public uint unMoney = 0;
        public uint unBuYuLevel = 0;
		public uint unBuYuExperience = 0;
		public uint unGunBetValue = 0;
        public uint unServerTimeStamp = 0;
        public uint unTotalInfullNum = 0;
        public uint unRemainReceiveTimes = 0;
        public uint unEquipGunSeatId = 0;
        public uint unContinousLoginDays = 0;
        public uint unMonthCardRemainDays = 0;
        public uint unTodayFirstLogin = 0;
        public uint unInfullCount = 0;
        public uint unIsDailyLotteryDraw = 0;
        public uint unVipLotteryNum = 0;
        public uint unVipdailygift = 0;
        public uint unBeginCDTime = 0;
        public uint unIsContinousLoginReceived = 0;
        public uint unHeadPortrait = 0;
        public uint unHeadPortraitTime = 0;
        public uint unRedGem = 0;
        public uint unMonthCardCanGetReward = 0;
        public uint unLastEnterRoomType = 0;
        public uint gotFreshRewardLev = 0;
        public uint newbieRewardInfo = 0;
        public string strNewbieInfo = string.Empty;
         
    }
    
    public class stUserPropInfo
    {
        public uint unSocketIndex = 0;
        public uint unUserID = 0;
        public uint unAllPropNum = 0;
        /// <summary>
        /// Created empty with the object; unAllPropNum is a separate field, and nothing here keeps
        /// it equal to the list's Count.
        /// </summary>
        public List<stUserPropInfoSub> lstPropInfo = new List<stUserPropInfoSub>();
    }

    public class stUserPropInfoSub
    {
        public uint unPropID = 0;
        public uint unPropNum = 0;
        public uint unLastTime = 0;
        public uint unPropUsed = 0;
    }

    public class stVipLottery
    {
        public uint unResult = 0;
        public uint unSpendMoney = 0;
        public uint unPropCfgID = 0;
        public uint unPropNum = 0;
    }

    public class stVipDailyGift
    {
        /// <summary>
        /// Unlike the uint unResult in stVipLottery, this result field is a signed int.
        /// </summary>
        public int nResult = 0;
    }

    public class stUseSkillNotice
    {
        /// <summary>
        /// Each field is a single byte, so its values range from 0 to 255.
        /// </summary>
        public byte ucMsgInfo = 0;

        public byte ucPos = 0;

        public byte ucSkillID = 0;
    };
}
