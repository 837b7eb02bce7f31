/*
 * Declares the message data holders in the Network namespace as plain classes of public fields.
 * Most fields start at zero or an empty string, every List starts as a new empty list, arrays are
 * created at a fixed length, and nested single records are created up front. The Item constructor
 * is the only code that runs; everything else is read and written directly through fields.
 * Repeated records are held either as a List of a sub-class next to a separate count field, or as
 * fixed-length arrays whose sizes are set here. Some sub-records are shared by several messages,
 * so a change to one of them reaches every message that holds it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
    /// <summary>
    /// Pairs a result code with the items granted; on a new instance unResult is 0 and itemList is
    /// empty, not null.
    /// </summary>
    public class stActivationCode
    {
        public uint unResult = 0U;

        //以下是成功获得的物品列表，物品是2字节的itemid  已经2字节的数量。
        public List<Item> itemList = new List<Item>();
        /// <summary>
        /// Item is a value type, so itemList[i] returns a copy. Writing itemList[i].itemNum = 5
        /// does not compile, so replace the whole element instead, e.g. itemList[i] = new Item(id,
        /// 5).
        /// </summary>
        public struct Item
        {
            public uint itemID;
            public uint itemNum;

            /// <summary>
            /// Sets both fields from the arguments. A default Item, which every C# struct has,
            /// leaves both at 0.
            /// </summary>
            public Item(uint id,uint num)
            {
                this.itemID = id;
                this.itemNum = num;
            }
        }
    }

    /// <summary>
    /// The three sub-player objects are created with the instance, so their fields can be written
    /// without a null check.
    /// </summary>
    public class stAllPeopleMatchRankInfo
    {
        public byte ucAppearMatchRank = 0;
        public ushort usTemp = 0;
        public ushort usCurSelfRank = 0;
        public stAllPeopleMatchRankInfoSub subPlayerInfoOne = new stAllPeopleMatchRankInfoSub();
        public stAllPeopleMatchRankInfoSub subPlayerInfoTwo = new stAllPeopleMatchRankInfoSub();
        public stAllPeopleMatchRankInfoSub subPlayerInfoThree = new stAllPeopleMatchRankInfoSub();
        /// <summary>
        /// Fourteen ushort slots, indexes 0 to 13, each starting at 0.
        /// </summary>
        public ushort[] arrRank = new ushort[14];
        /// <summary>
        /// Seventeen uint slots, indexes 0 to 16, so this array is three longer than arrRank. A
        /// loop over one array must not use the other's length.
        /// </summary>
        public uint[] arrRankPoint = new uint[17];
    }

    /// <summary>
    /// One ranked player entry. strPlayerName starts as an empty string, so string methods can be
    /// called on a fresh instance.
    /// </summary>
    public class stAllPeopleMatchRankInfoSub
    {
        public ushort usVipLevel = 0;
        public ushort usBlueDiamondLevel = 0;
        public byte ucBlueDiamondType = 0;
        public string strPlayerName = string.Empty;
    }

    /// <summary>
    /// Same four fields with the same widths as stMatchSignUp below; the cost type values listed in
    /// that class's comments apply to its ucCostType.
    /// </summary>
    public class stAllPeopleMatchSignUp
    {
        public byte ucPos = 0;
        public byte ucResult = 0;
        public byte ucCostType = 0;
        public uint unCostNum = 0;
    }

    /// <summary>
    /// Compared with stMatchUserEndNotice, this has no VIP or gun bet coefficients and no weekly
    /// point total; the other five fields have the same types.
    /// </summary>
    public class stAllPeopleMatchUserEndNotice
    {
        public byte ucPos = 0;
        public ushort usGemAwardNum = 0;
        public uint unMatchPoint = 0;
        public uint unCurRank = 0;
        public ushort usSignupAdditionCoeff = 0;
    }

    /// <summary>
    /// The result is a signed int, so it can hold negative codes, unlike the uint unResult fields
    /// used by many other classes here.
    /// </summary>
    public class stAntiAddictionAuth
    {
        public int nResult = 0;
    }

    /// <summary>
    /// The three flags are stored as short, not bool. The type itself does not limit them to 0 and
    /// 1, so each reader chooses the test it applies.
    /// </summary>
    public class stAntiAddictionStatus
    {
        public short sIsAuth = 0;
        public short sIsAdult = 0;
        public short sIsAddiction = 0;
        public uint unOnlineSeconds = 0;
    }

    /// <summary>
    /// Carries unProtectLeftTime with the same name and type as stSecurityCodeStatus, next to a
    /// signed result.
    /// </summary>
    public class stBindSecurityCode
    {
        public int nResult = 0;
        public uint unProtectLeftTime = 0;
    }

    public class stBullNotice
    {
        public byte ucVipType = 0;
        public byte ucPlatformVipLev = 0;
        //string戳————CString
        public string strContent = string.Empty;
        // VIP和平台类型，现在与GM工具统一。具体请看wiki文档
        //仅作参考，华丽分割线。。。。。。平台类型 原0普通玩家，1水晶(不为0则有VIP等)，2黄金，3白金    VIP类型  0无VIP 1银牌 2金牌 3白金 4钻石 5大师
    }

    public class stBuyItem
    {
        public uint unResult = 0;
        public uint unItemID = 0;
        public uint unItemNum = 0;
        public uint unLeftMoney = 0;
    }

    /// <summary>
    /// usCostMoney is a ushort, so it holds at most 65535. stBuyItem, by contrast, holds its money
    /// in a uint.
    /// </summary>
    public class stBuyProp
    {
        public byte ucErrorType = 0;
        public byte ucPos = 0;
        public byte ucBuyPropNum = 0;
        public ushort usBuyPropID = 0;
        public ushort usCostMoney = 0;
    }

    public class stChangeBet
    {
        public byte ucPos = 0;
        ///改变后炮的面值
        public uint unBetValue = 0;
    }

    public class stChangeName
    {
        public int ucResult = 0;
        public int ucSex = 0;
        public string strPlayerName = string.Empty;
    }

    /// <summary>
    /// unEquipmentNum and lstEquipInfo are set separately. Adding to the list does not change the
    /// count, so whoever fills one has to keep the other matching.
    /// </summary>
    public class stCheckInFull
    {
        public uint unResult = 0;
        public uint unMoneyNum = 0;
        public uint unRedGemNum = 0;
        public uint unTotalInfullNum = 0;
        public uint unActivityCharge = 0;
        public uint unEquipmentNum = 0;
        public List<stSubEquipInfo> lstEquipInfo = new List<stSubEquipInfo>();
    }

    //终端收到的结构体
    public class stContinueLoginReward
    {
        public int ucResult = 0;
        // 成功 或者其他错误
    }

    /// <summary>
    /// Holds the same nUserID and strToken pair as stLogin, plus the sex and name. Both strings
    /// start empty.
    /// </summary>
    public class stCreateRole
    {
        public int nResult = 0;
        public int ucSex = 0;
        public int nUserID = 0;
        public string strPlayerName = string.Empty;
        public string strToken = string.Empty;
        //string戳 传输CString
    }

    public class stCurrentPlayerLevel
    {
        public byte ucPlayerPos = 0;
        //玩家当前等级，其中0为无等级（游客）。这个值点开排行榜可以看到，描述为“黄金等级”
        public ushort usPlayerLevel = 0;
        //玩家当前经验，具体请参考相应的文档
        public uint unPlayerExp = 0;


        //赠送的道具，如果v1109之后id会返回0，这3个属性不用考虑。
        public ushort[] arrPresentPropID = new ushort[4];
        /// <summary>
        /// Has the same four slots as arrPresentPropID, so index i of each array can describe one
        /// present.
        /// </summary>
        public ushort[] arrPresentPropNum = new ushort[4];
    }

    public class stDailyLottery
    {
        public uint unResult = 0;
        public uint unPropID = 0;
        public uint unPropNum = 0;
    }

    /// <summary>
    /// stDailyPaymentRoom repeats these four fields with the same types and adds a seat byte.
    /// </summary>
    public class stDailyPayment
    {
        public uint unResult = 0;
        //领取金币数量
        public uint unReceiveGoldMoney = 0;
        //目前首次赠送接口里面玩家有多金币
        public uint unGoldMoney = 0;
        //距离下次领取的秒tim数
        public uint unNextReceiveTimeSpan = 0;
    }

    public class stDailyPaymentRoom
    {
        public uint unResult = 0;
        //领取金币数量
        public uint unReceiveGoldMoney = 0;
        //目前首次赠送接口里面玩家有多金币
        public uint unGoldMoney = 0;
        //距离下次领取的秒tim数
        public uint unNextReceiveTimeSpan = 0;
        //玩家炮筒位置，只有对应的玩家能收到。注：报了这个位置服务器可方便记录log
        public byte ucPos = 0;
    }

    public class stDecomposeMaterial
    {
        public int nResult = 0;
        public int nEssence = 0;
        //分解出来的结晶，当前等级剩余的结晶需要进位
    }

    /// <summary>
    /// strIP starts empty and unPort at 0. Only the range 0 to 65535 of this uint is a usable port
    /// number.
    /// </summary>
    public class stEnterRoom
    {
        public uint unResult = 0;
        public string strIP = string.Empty;
        public uint unPort = 0;
        public uint unTableIdx = 0;
        public byte ucTablePos = 0;
    }

    /// <summary>
    /// usFishNumDataLen is a separate value and is not tied to lstSubInfo.Count. Adding entries to
    /// the list leaves it unchanged.
    /// </summary>
    public class stEnterRoomSuccess
    {
        public byte ucResultAndTGID = 0;
        public ushort usFishNumDataLen = 0;
        public ushort usTGSwatchAndLineup = 0;
        public ushort usTGNowFrameIndex = 0;
        public uint unAutoPickLeftTime = 0;
        public List<stEnterRoomSuccessSubTollgateInfo> lstSubInfo = new List<stEnterRoomSuccessSubTollgateInfo>();
    }

    /// <summary>
    /// Four uint fields. Names such as unMainIDAndFishType join two values in one field, and this
    /// class does not say how the bits are split.
    /// </summary>
    public class stEnterRoomSuccessSubTollgateInfo
    {
        public uint unMainIDAndFishType = 0;
        public uint unMultiFishFlag = 0;
        public uint unTrackAndExtra = 0;
        public uint unScriptAndExtra = 0;
    }

    public class stEquipGun
    {
        public uint unResult = 0;
        // 成功 或者其他错误
        public uint unIDKey = 0;
    }

    public class stEquipGunSeat
    {
        public int nResult = 0;
        public uint unItemCfgID = 0;
    }

    /// <summary>
    /// ucTableNumExtra and unExpTime have the same names and types as in stPlayerInfoNoticeSub,
    /// whose comments describe them.
    /// </summary>
    public class stEscapeNotice
    {
        public byte ucTableNumExtra = 0;
        public uint unUserID = 0;
        public byte ucType = 0;
        public uint unExpTime = 0;
    }

    public class stExchangeFishTicket
    {
        public uint unResult = 0;
        public uint unItemID = 0;
        public uint unItemNum = 0;
        public uint unCostItemType = 0;
        public uint unCostItemNum = 0;
    }

    /// <summary>
    /// m_mcard and m_password have no initializer, so on a new instance they are null, not empty.
    /// Check for null before calling string methods on them.
    /// </summary>
    public class TelCardInfo
    {
        //点卡的类型
        public uint m_type = 0;
        //点卡的张数
        public uint m_num = 0;
        //点卡的领取时间， 最近一次是在
        public uint m_date = 0;
        //点卡的卡号
        public string m_mcard;
        //点卡的密码
        public string m_password;
    }

    /// <summary>
    /// m_numNum is kept apart from m_listInfo.Count. With three cards added but m_numNum left at 0,
    /// the two disagree.
    /// </summary>
    public class stExchangeTelCard
    {
        public uint m_unResult = 0;
        public uint m_numNum = 0;
        public List<TelCardInfo> m_listInfo = new List<TelCardInfo>();
    }

    public class stFastMatchRankInfo
    {
        /// <summary>
        /// Eight slots, but each slot is a null reference until an stFastMatchRankInfoPlayerInfo is
        /// assigned to it. This differs from the sub-player objects in stMatchRankInfo, which are
        /// created up front.
        /// </summary>
        public stFastMatchRankInfoPlayerInfo[] arrPlayer = new stFastMatchRankInfoPlayerInfo[8];
        /// <summary>
        /// Forty points against eight player slots. The index of a point does not map one-to-one
        /// onto arrPlayer, so the two arrays cannot be walked with one shared index.
        /// </summary>
        public uint[] arrRankPoint = new uint[40];
    }

    /// <summary>
    /// Same fields and types as stMatchRankInfoSub, except that the name field is called
    /// strPlayerNameOne.
    /// </summary>
    public class stFastMatchRankInfoPlayerInfo
    {
        public ushort usVipLevel = 0;
        public ushort usBlueDiamondLevel = 0;
        public byte ucBlueDiamondType = 0;
        public string strPlayerNameOne = string.Empty;
    }

    public class stFastMatchRankNotice
    {
        public ushort usCurSelfRank = 0;
        // 玩家当前排名
        public uint[] arrRankPoint = new uint[8];
        //分数
        public uint[] arrFastMatchBulletCount = new uint[8];
    }

    public class stFastMatchStatusNotice
    {
        public byte ucStatus = 0;
        public ushort usSignUpNum = 0;
        public uint unStartTime = 0;
    }

    public class stFishStatusAppearNotice
    {
        public byte ucContinuedTime = 0;
        //持续时间，如果是常驻状态为255，在怪中的时间可以从怪的信息中获知。
        public byte ucSubID = 0;
        public uint unMainID = 0;
        public uint unExtraData = 0;
        //服务器相关数据，每个异常类型都会有，具体定义呢翻文档
    }

    /// <summary>
    /// Carries the same ucSubID and unMainID pair as stFishStatusAppearNotice, so both notices can
    /// name the same target.
    /// </summary>
    public class stFishStatusDisappearNotice
    {
        public byte ucRemoveFishSpeStatus = 0;
        public byte ucSubID = 0;
        public uint unMainID = 0;
    }

    /// <summary>
    /// arrNeedMaterial has four int slots, all 0 on a new instance. The need values are signed
    /// ints.
    /// </summary>
    public class stForgeGunInfo
    {
        public int nResult = 0;
        public int nNextGunBet = 0;
        public int nNeedEssence = 0;
        public int[] arrNeedMaterial = new int[4];
    }

    public class stFreeLotteryDraw
    {
        //byte 主视角位置｜byte 中奖结果【落入彩池的harvest，中奖开火型的opening】
        public byte ucSeatPosAndResult = 0;
        public byte ucDrawPos = 0;
        public byte ucNeedCatchFish = 0;
        public uint unCurAwardPoolNum = 0;
        public uint unItemCfgID = 0;
        public uint unNum = 0;
    }

    public class stFreeze
    {
        public byte ucPos = 0;
        public ushort usShotID = 0;
        public uint unSpeShotExtraInfo = 0;
    }

    /// <summary>
    /// usShotID is a ushort like stShot.usShotID. Unchecked C# arithmetic wraps it from 65535 back
    /// to 0, so IDs repeat after 65536 shots.
    /// </summary>
    public class stFreezeNet
    {
        public byte ucPos = 0;
        public byte ucFishNum = 0;
        public byte ucTemp = 0;
        public ushort usShotID = 0;
        public ushort usTemp1 = 0;
    }

    public class stFriendFinish
    {
        public int nResult = 0;
    }

    /// <summary>
    /// unItemsCount is independent of lstSub.Count. Trust the list when iterating, since indexing
    /// past Count throws.
    /// </summary>
    public class stFriendInfo
    {
        public uint unItemsCount = 0;
        //string戳 传输CString
        public List<stFriendInfoSub> lstSub = new List<stFriendInfoSub>();
    }

    /// <summary>
    /// Both strings start empty. unStatus, unLevel and unMoney are unsigned and start at 0.
    /// </summary>
    public class stFriendInfoSub
    {
        public string strName = string.Empty;
        public string strURL = string.Empty;
        public uint unMoney = 0;
        public uint unLevel = 0;
        public uint unStatus = 0;
    }
    /// <summary>
    /// 返回用户好友数更和好友邀请奖励数目
    /// </summary>
    public class stFriendInfoNum
    {
        public int nFriendNum = 0;
    }

    public class stGainMonthDailySignAward
    {
        public uint unResult = 0;
        public uint unAwardID = 0;
        public uint unAwardNum = 0;
        public uint unSignNum = 0;
    }

    /// <summary>
    /// arrAwardId and arrAwardNum both have six slots. IDs are ushort and amounts are uint, so a
    /// single amount can be far larger than any ID.
    /// </summary>
    public class stGetFreeLotteryInfo
    {
        public byte ucPlayerSeatPos = 0;
        public ushort usUnused = 0;
        public ushort[] arrAwardId = new ushort[6];
        //道具id
        public uint[] arrAwardNum = new uint[6];
    }

    public class stGetMouthCardReward
    {
        public int nResult = 0;
    }
    //终端收到的结构体

    public class stGetNickName
    {
        public int nResult = 0;
        //string戳 传输CString
        public string strNickName = string.Empty;
        // 成功 或者其他错误
    }

    /// <summary>
    /// Has no ID fields, unlike stFishStatusAppearNotice. unExtraData is followed by a second extra
    /// value, usExtraDataB.
    /// </summary>
    public class stGunStatusApperNotice
    {
        //持续时间，如果是常驻状态为255，在怪中的时间可以从怪的信息中获知。
        public byte ucContinuedTime = 0;
        // 瞬时炮的数据变化
        public ushort usInstantBloodChange = 0;
        public ushort usInstantEnergyChange = 0;
        // 服务器相关数据，每个异常类型都会有，具体定义呢翻文档
        public uint unExtraData = 0;
        public ushort usExtraDataB = 0;
    }

    public class stGunStatusDisapperNotice
    {
        public byte ucPos = 0;
        public byte ucRemoveGunStatus = 0;
    }

    /// <summary>
    /// usFrameInServer is a ushort, so it can only represent frame counts up to 65535.
    /// </summary>
    public class stHeartBeatNotice
    {
        public byte ucTemp = 0;
        //客户端报的心跳包的序号
        // 服务器端记录的服务器当前架子数， iRunGameFrames， GetRunGameFrame();
        public ushort usFrameInServer = 0;

    }

    /// <summary>
    /// unItemsCount and lstItemInfo are separate; an empty list with a nonzero count is possible on
    /// this class.
    /// </summary>
    public class stInitExchangeFishTicket
    {
        public uint unResult = 0;

        public uint unItemsCount = 0;
        public List<stInitExchangeFishTicketSub> lstItemInfo = new List<stInitExchangeFishTicketSub>();
    }


    public class stInitExchangeFishTicketSub
    {
        public uint unItemID = 0;
        public uint unItemNum = 0;
        //兑换某个道具，需要消耗的券数量
        public uint unCostItemCount = 0;
    }

    public class stLogin
    {
        /// <summary>
        /// TYPE_LOGIN is 0 and TYPE_LOGIN_FAIL is 1 by position; 2 to 6 have no name. nResult is an
        /// int, not TYPE, so compare with a cast, e.g. nResult == (int)TYPE.TYPE_LOGIN_NO_REGISTER,
        /// which is 8.
        /// </summary>
        public enum TYPE
        {
            TYPE_LOGIN,
            TYPE_LOGIN_FAIL,
            /// <summary>
            /// Fixed explicit values. A member inserted above would shift only the implicit 0 and
            /// 1, never 7 or 8.
            /// </summary>
            TYPE_LOGIN_CREATE_USER = 7,
            TYPE_LOGIN_NO_REGISTER = 8,
        }

        public int nResult = 0;
        public int nUserID = 0;
        public string strToken = string.Empty;
    }

    /// <summary>
    /// Same layout idea as stAllPeopleMatchRankInfo, but with 12 rank slots and 15 point slots,
    /// plus a champion point total and champion name.
    /// </summary>
    public class stMatchRankInfo
    {
        public byte ucAppearMatchRank = 0;
        public ushort usTemp = 0;
        public ushort usCurSelfRank = 0;
        public uint unChampionPoint = 0;
        public stMatchRankInfoSub subPlayerInfoOne = new stMatchRankInfoSub();
        public stMatchRankInfoSub subPlayerInfoTwo = new stMatchRankInfoSub();
        public stMatchRankInfoSub subPlayerInfoThree = new stMatchRankInfoSub();
        public ushort[] arrRank = new ushort[12];
        public uint[] arrRankPoint = new uint[15];
        public string strPlayerNameChampion = string.Empty;
        //string戳 CString
    }

    public class stMatchRankInfoSub
    {
        public ushort usVipLevel = 0;
        public ushort usBlueDiamondLevel = 0;
        public byte ucBlueDiamondType = 0;
        public string strPlayerName = string.Empty;
    }

    public class stMatchSignUp
    {
        public byte ucPos = 0;
        //可能的报名错误的类型，网络模块中：SIGNUP_RESULE_BASE 0 SIGNUP_RESULT_VERSION_NOT_MATCH 1	活动入口客户端与服务器版本不匹配    
        public byte ucResult = 0;
        //可能的报名记账类型，网络模块中：ENUM_CONSUME_TYPE 其中用到了这个几个 CONSUME_TYPE_MONEY 01 CONSUME_TYPE_GEM 02 CONSUME_TYPE_REDGEM 03 CONSUME_TYPE_PROPID 04
        public byte ucCostType = 0;
        public uint unCostNum = 0;
    }

    public class stMatchTaskFinish
    {
        public byte ucPos = 0;
        public byte ucResultFlag = 0;
        public byte ucTemp = 0;
        public uint unAddMatchPointNum = 0;
    }

    /// <summary>
    /// arrKillType and arrKillNum both have four slots. Kill types are ushort, while kill numbers
    /// are bytes limited to 0 to 255.
    /// </summary>
    public class stMatchTaskStart
    {
        public byte ucPos = 0;
        public ushort usTimeLimit = 0;
        public uint unRewardPointNum = 0;
        public uint unStartTaskTollFrameIndex = 0;
        public ushort[] arrKillType = new ushort[4];
        public byte[] arrKillNum = new byte[4];
    }

    public class stMatchUserEndNotice
    {
        public byte ucPos = 0;
        public ushort usVipAdditionCoeff = 0;
        public ushort usGunBetAdditionCoeff = 0;
        //获得到的钻石数量
        public ushort usGemAwardNum = 0;
        //本次比赛获得的比赛点数
        public uint unMatchPoint = 0;
        public uint unCurRank = 0;
        //本周的比赛点数,终端不用关心，为了方便运营统计，比赛日志会用到
        public uint unCurWeekMatchPoint = 0;
        //报名加成
        public ushort usSignupAdditionCoeff = 0;
    }

    /// <summary>
    /// messageCount and num are two separate counts, and neither is tied to lstNotice.Count by this
    /// class.
    /// </summary>
    public class stMessageBoard
    {
        public uint messageCount = 0;
        public uint num = 0;
        public List<PlayerNoticeInfo> lstNotice = new List<PlayerNoticeInfo>();
    }
    /// <summary>
    /// name and content start empty, so a fresh entry can be shown without a null check.
    /// </summary>
    public class PlayerNoticeInfo
    {
        public int index = 0;
        public string name = string.Empty;
        public int vipLevel = 0;
        public int platformVipLevel = 0;
        public int platformVipType = 0;
        public string content = string.Empty;
        public int m_unSex = 0;
    }
    /// <summary>
    /// Unlike PlayerNoticeInfo, name and content have no initializer here and start null.
    /// </summary>
    public class stSyncCurPlayerMessageInfo
    {
        public int m_uCurNum = 0;
        public string name;
        public int vipLevel = 0;
        public int platformVipLevel = 0;
        public int platformVipType = 0;
        public string content;
        public int characterId = 0;
        public int m_unSex = 0;
    }
    public class stMsgReq
    {
        public uint ucode = 0;
        public uint m_itemType = 0;
    }

    public class stMonthDailySign
    {
        public uint unResult = 0;
        /// <summary>  unsigned int 本月的签到天数 </summary>
        public uint unSignNum = 0;
        /// <summary> unsigned int 今天是否已经签到过了 </summary>
        public uint unIsTodaySign = 0;
        public uint unCurrentMonth = 0;
        //本月的签到的补签天数
        public uint unRetroactiveDayNum = 0;
        //今天是否已经补签过了
        public uint unIsTodayTroactive = 0;
    }

    /// <summary>
    /// A flat block of byte, ushort and uint fields, all 0 on creation. A C# class gets no fixed
    /// memory layout from its field order unless a StructLayout attribute is applied.
    /// </summary>
    public class stMyselfExtra
    {
        public byte ucMoveSpeed = 0;
        //当前炮台可以使用的最大炮筒等级，应该只有超级vip才会有意义
        public ushort usCurMaxBetValue = 0;
        //下一个等级解锁的炮筒等级
        public ushort usNextBetValue = 0;
        //当前炮台的发射速度
        public ushort usFireSpeed = 0;
        public byte ucShotMoveMaxSpeed = 0;
        public byte ucShotHitFrameAddSpeed = 0;
        public byte ucShotMaxNum = 0;
        /// <summary>
        /// 当前玩家还可以请求服务器的重新送钱次数，是服务器逻辑处理，等同于财神爷次数走势，也清0
        ///	由于历史原因收到这条消息之后，终端显示时需要检测上面收到的重新送钱的消息的frontBase.ucMsgType是否是SMT_DailyPayment，如果是，使用重新送钱的数值，否则使用这条出现得数值。
        /// </summary>
        public byte ucCanReliefCount = 0;
        //静态结构体中，下一炮能够使用的钻石数量
        public uint unNextBetRedGem = 0;
        public uint unLockFishGold = 0;
        public uint unCurPower = 0;
        public uint unPowerMax = 0;
        public byte ucBuyFrenzySecondMoney = 0;
        public byte ucBuyShoutSecondMoney = 0;

        //电话奖实对话框当前步骤需要捕获的数量（区间）
        public byte ucPhoneAwardStepNeedCatch = 0;
        //电话奖实对话框当前步骤已经捕获的数量
        public byte ucPhoneAwardStepCatched = 0;
        //电话奖实对话框当前 奖励金额
        public uint unPhoneAwardPool = 0;
        public uint unNextBetAwardGold = 0;
        /// <summary>
        /// 不是非常重要的属性，我先占位
        /// </summary>
        public uint unTotalInfullNum = 0;
        /// <summary>
        /// Match progress fields. The all-people match keeps its own parallel set of four just
        /// below, so updating one set does not touch the other.
        /// </summary>
        public uint unMatchLeftShotNum = 0;
        public uint unMatchCurPoint = 0;
        public uint unMatchSignupCount = 0;
        public uint unMaxMatchPoint = 0;
        public uint unCurWeekMatchPoint = 0;

        public uint unAllPeopleMatchLeftShotNum = 0;
        public uint unAllPeopleMatchCurPoint = 0;
        public uint unAllPeopleMatchSignupCount = 0;
        public uint unAllPeopleMaxMatchPoint = 0;

        public byte ucNewTaskStep = 0;
        public byte ucTemp = 0;
        public ushort usAllNum = 0;

        /// <summary>
        /// Month and day are bytes, enough for 1 to 12 and 1 to 31; no year is held.
        /// </summary>
        public byte ucNewTaskBeginMonth = 0;
        public byte ucNewTaskBeginDay = 0;
        public byte ucNewTaskEndMonth = 0;
        public byte ucNewTaskEndDay = 0;
        //新手任务当前剩余的领奖机会次数
        public uint unRemainReceiveTimes = 0;
    }

    public class stNewMail
    {
        public int nMailType = 0;
    }

    public class stNewbieGuideReward
    {
        public int ucResult = 0;
        public int nStep = 0;
    }

    /// <summary>
    /// Current and next values come in pairs: red gem counts and bet values as ushort, award gold
    /// as uint.
    /// </summary>
    public class stNextUnlockBet
    {
        public byte ucResult = 0;
        public byte ucPos = 0;
        public ushort usCurBetRedGemNum = 0;
        public ushort usNextBetRedGemNum = 0;
        public uint unCurBetAwardGold = 0;
        public uint unNextBetAwardGold = 0;
        public ushort usCurBetValue = 0;
        public ushort usNextBetValue = 0;
    }

    public class stPickUpMail
    {
        public int nResult = 0;
        public uint unMailID = 0;
        // gm_mail表主键
    }

    public class stPlayerChat
    {
        public int nPos = 0;
        public string strContent = string.Empty;
        //string戳 传输CString
    }

    public class stPlayerChatFace
    {
        public int nPos = 0;
        public int nFaceID = 0;
    }

    /// <summary>
    /// Holds only one stPlayerInfoNoticeSub, created up front; ucPlayerNum is a separate byte next
    /// to it.
    /// </summary>
    public class stPlayerInfoNotice
    {
        public byte ucPlayerNum = 0;
        public byte ucIfSee = 0;
        public ushort usTemp = 0;
        public stPlayerInfoNoticeSub sub = new stPlayerInfoNoticeSub();
    }

    /// <summary>
    /// Win rate is unWinNum / (unWinNum + unLostNum), computed in floating point. With 30 wins and
    /// 10 losses that is 30.0/40 = 0.75, but uint division gives 0, and 0 wins with 0 losses
    /// divides by zero.
    /// </summary>
    public class stPlayerInfoNoticeSub
    {
        //用户ID
        public uint unUserID = 0;
        //string戳 传输CString
        public string strNickName = string.Empty;
        public uint unAmount = 0;
        public uint unMoney = 0;
        public uint unTableNum = 0;
        //0：金银铜，1黑五类，当下需求将炮筒面值统一都打上金币，黑五类也显示金币
        public byte ucTableNumExtra = 0;
        //胜场数。根据这个可以算一下胜率
        public uint unWinNum = 0;
        //败场数。根据这个可以算一下胜率
        public uint unLostNum = 0;
        public uint unPunishNum = 0;

        //VIP类型 
        public byte ucVipType = 0;
        public byte ucSeeTableNumExtra = 0;

        public byte ucIconNum = 0;
        public byte ucIfReady = 0;
        //小赢家排行，  每局赢得鱼的积分由每条鱼决定
        public uint unIntegral = 0;
        //目前只有0和3两种值
        public uint unAreaID = 0;
        //非常微弱的1s精度的时间戳信息，代表兑换券结束时间
        public uint unExpTime = 0;
        /// <summary>
        /// Six buff values in two groups, A0 to A2 and B0 to B2, all uint and all 0 at start.
        /// </summary>
        public uint unBuffA0 = 0;
        public uint unBuffA1 = 0;
        public uint unBuffA2 = 0;
        public uint unBuffB0 = 0;
        public uint unBuffB1 = 0;
        public uint unBuffB2 = 0;
        public uint unChitMoney = 0;
        //原值位0代表离线，1代表在线（屏蔽）。2013年7月8日添加，保留老的逻辑，增加0代表离线，1代表断线，2代表在线
        public byte ucLoginType = 0;
        public ushort usTemp = 0;
        public byte ucTemp1 = 0;
        /// <summary>
        /// Both start empty. strNickName2 is a field separate from strNickName, and setting one
        /// leaves the other unchanged.
        /// </summary>
        public string strAreaName = string.Empty;
        public string strNickName2 = string.Empty;
    }

    public class stPlayerMoneyAdd
    {
        public byte ucpos = 0;
        // 玩家位置
        public byte ucvipLev = 0;
        // vip等级
        public uint unaddGold = 0;
        //增加的金币
        public uint unaddGem = 0;
    }

    /// <summary>
    /// Each of the two counts goes with its own list. The counts and lists are set separately, so
    /// both pairs need filling.
    /// </summary>
    public class stPropAndEquip
    {
        public uint unResult = 0;
        // 成功 或者其他错误
        public uint unPropNum = 0;
        public uint unEquipNum = 0;
        public List<stSubPropInfo> lstPropData = new List<stSubPropInfo>();
        public List<stSubEquipInfo> lstEquipData = new List<stSubEquipInfo>();
    }

    public class stSubPropInfo
    {
        public uint unPropID = 0;
        public uint unPropNum = 0;
        public uint unLastTime = 0;
        public uint unPropUsed = 0;
    }

    /// <summary>
    /// Shared by stCheckInFull, stPropAndEquip and stUpdateEquipInfo, so a field change here
    /// affects all three. The two skill slots are spread over numbered fields rather than an array.
    /// </summary>
    public class stSubEquipInfo
    {
        public uint unUUID = 0;
        public uint unPropID = 0;
        public uint unLevel = 0;
        public uint unEndTimeStamp = 0;
        public uint unIsEquiped = 0;
        public uint unSkillId1 = 0;
        public uint unSkillLevel1 = 0;
        public uint unSkillExp1 = 0;
        public uint unSkillId2 = 0;
        public uint unSkillLevel2 = 0;
        public uint unSkillExp2 = 0;
    }

    /// <summary>
    /// nWeaponNum is a signed int count next to lstWeapon. Only lstWeapon.Count shows how many
    /// weapons the list actually holds.
    /// </summary>
    public class stRadiusFishMainInfo
    {
        public int nSocketIdx = 0;
        public uint unCharacterID = 0;
        public ushort usSubMsgType = 0;
        public int nWeaponNum = 0;
        public List<stRadiusFishMainInfoSubUserWeapon> lstWeapon = new List<stRadiusFishMainInfoSubUserWeapon>();
    }

    /// <summary>
    /// The same wear, level, used and experience fields as stUseEquipmentNotice, with matching
    /// types, but an expire time in place of a last time.
    /// </summary>
    public class stRadiusFishMainInfoSubUserWeapon
    {
        public uint unWeaponUUID = 0;
        public uint unExpireTime = 0;
        public ushort usWeaponCfgID = 0;
        public ushort usWearNum = 0;
        public byte ucLevelNum = 0;
        public byte ucPropUsed = 0;
        public ushort usExperienceNum = 0;
    }

    /// <summary>
    /// nRankingType appears both here and in every sub entry as independent ints; setting one does
    /// not set the others.
    /// </summary>
    public class stRankingListInfo
    {
        public int nResult = 0;
        public int nRankingType = 0;
        public uint unItemsCount = 0;
        //string戳 传输L"%s"
        public List<stRankingListInfoSub> lstSub = new List<stRankingListInfoSub>();
    }

    /// <summary>
    /// Everything except the two strings is a signed int. strName and strInfo start empty.
    /// </summary>
    public class stRankingListInfoSub
    {
        public int nRankingType = 0;
        public int nRanking = 0;
        public string strName = string.Empty;
        public int nLevel = 0;
        public int nExp = 0;
        public int nMoney = 0;
        public int nPoint = 0;
        public int yellowType = 0;
        public int yellowLevel = 0;
        public int vipLevel = 0;
        public string strInfo = string.Empty;
        public int infullBgId = 0;
        public int sex = 0;
    }
    /// <summary>
    /// 返回某种排行榜的玩家数量
    /// </summary>
    public class stRankingListNum
    {
        public int nNum = 0;
        public int nRankingType = 0;
    }

    public class stReleaseFish
    {
        //放怪结果，可以参考释放鱼的返回消息
        public byte ucPos = 0;
        public byte ucErrorType = 0;
        public byte ucUseType = 0;
        public ushort usUseID = 0;
        public byte ucThrowPoint = 0;
    }

    public class stRequestMails
    {
        public int nResult = 0;
        //MT_NEWBIE 0， 新手奖励MT_RETCH 1， 斋赛赎分MT_IDCARD 2， 身份验证MT_PROMOTE 3， 上升奖励MT_PHONEVERIFY 4， 手机验证MT_FFPUZZLE 5， 疯狂拼图活动
        public int nMailType = 0;
        //返回的邮件的数量
        public uint unItemsCount = 0;
        //string戳 传输CString
        public List<stRequestMailsSubInfo> lstInfo = new List<stRequestMailsSubInfo>();
    }

    public class stRequestMailsSubInfo
    {
        public uint unMailID = 0;
        public int nMailType = 0;
        public uint unMoney = 0;
        /// <summary>
        /// 领取状态：
        ///STATUS_UNCLAIM 0， 未领取
        ///STATUS_CLAIMED 1， 已领取
        ///STATUS_REGISTERED 2， 登记中
        ///STATUS_CLAIMING 3， 领取中
        ///STATUS_NONEED 4， 无需额外验证
        ///STATUS_CAPTURED 5， 已成功参赛
        ///STATUS_UNCAPTURED 6， 未参赛
        ///STATUS_CANCEL 7， 取消MT_FFPUZZLE类型活动
        /// </summary>
        public uint unStatus = 0;
        public uint unRank = 0;
        /// <summary>
        /// 这个unCreateTime我没有实际加进去，服务器现在没有放邮件的创建时间
        /// </summary>
        public uint unCreateTime = 0;
        //string戳 传输CString
        public string strContent = string.Empty;
        /// <summary>
        /// A second string next to strContent; it also starts empty.
        /// </summary>
        public string strThing = string.Empty;
    }

    public class stRequestMailsNum
    {
        public int nNum = 0;
        //MT_NEWBIE 0， 新手奖励MT_RETCH 1， 斋赛赎分MT_IDCARD 2， 身份验证MT_PROMOTE 3， 上升奖励MT_PHONEVERIFY 4， 手机验证MT_FFPUZZLE 5， 疯狂拼图活动
        public int nMailType = 0;
    }

    public class stRetroactive
    {
        public uint unResult = 0;
        public uint unAwardID = 0;
        public uint unAwardNum = 0;
        public uint unSignNum = 0;
        //本月补签天数
        public uint unRetroactiveDayNum = 0;
        //补签时消耗多少钻石
        public uint unCostGem = 0;
    }

    public class stReturnLobby
    {
        public byte ucResult = 0;
    }

    /// <summary>
    /// unRoomNum is not derived from lstRoomListInfo; each entry holds just a room index.
    /// </summary>
    public class stRoomListInfo
    {
        public uint unRoomType = 0;
        public uint unRoomNum = 0;
        public List<stRoomListInfoSub> lstRoomListInfo = new List<stRoomListInfoSub>();
    }

    public class stRoomListInfoSub
    {
        public uint unRoomIdx = 0;
    }

    public class stSecurityCodeStatus
    {
        public int nResult = 0;
        //string戳 传输CString
        public string strVerificationCode = string.Empty;
        public int nBindStatus = 0;
        public uint unProtectLeftTime = 0;
    }

    public class stSelectSeat
    {
        public byte ucPos = 0;
        //0 选择玩， 1 选择围
        public byte ucSelectSeat = 0;
        /// <summary>
        /// A byte cost, so only 0 to 255 fits.
        /// </summary>
        public byte ucCostMoney = 0;
    }

    public class stSendPresent
    {
        public int nResult = 0;
        // 成功 或者其他错误
    }

    /// <summary>
    /// unMoney is a ulong here and in stShotFail and stShotNet, while most other money fields in
    /// this namespace are uint.
    /// </summary>
    public class stShot
    {
        public byte ucPos = 0;
        public byte ucVirtualPos = 0;
        public byte ucTemp = 0;
        //角度是[-180,180]，0代表正向右发射
        public ushort usAngleValue = 0;
        ///本次射击的编号
        public ushort usShotID = 0;
        public byte ucShotLevel = 0;
        public byte ucPenetrateNum = 0;
        public ushort usBetValue = 0;
        public uint unBetRate = 0;
        public ulong unMoney = 0;
    }

    public class stShotFail
    {
        public ushort usShotID = 0;
        public ushort usBetValue = 0;
        /// <summary>
        /// 射击某条鱼收回复的是这个，比例 * 100。比如100炮打 1倍杆 5海豚  得到比例是20000，100而
        /// </summary>
        public uint unBetRate = 0;
        public ulong unMoney = 0;
    }

    /// <summary>
    /// Two levels of nesting: each lstInfo entry has its own lstInfoExtra list. ucFishNum is a
    /// separate byte, not lstInfo.Count.
    /// </summary>
    public class stShotNet
    {
        public byte ucFishNum = 0;
        // 总共捕获的鱼的数量
        public byte ucPos = 0;
        public byte ucPhoneAwardFishNumAdd = 0;
        // 当前射击是否是 比赛射击
        public byte ucIsMatchShot = 0;
        public byte ucTemp = 0;
        public ushort usTemp2 = 0;
        //射击的编号，这个值应该是全局唯一的（同一炮筒位置内），做射击和响应的一一对应
        public ushort usShotID = 0;
        public ushort usBetValue = 0;
        public uint unGoldNum = 0;
        // 最后增加的电话话费奖券池数目
        public uint unPhoneAwardPoolAdd = 0;
        public uint unNumbFishMainID = 0;
        public ushort usCurMatchShotNum = 0;
        public ushort usCurMatchPoint = 0;
        public ulong unMoney = 0;
        // 被影响的鱼，大于0的时候，stShotNet后面会跟一个stShotNetSubDeadFishInfo数组
        public List<stShotNetSubDeadFishInfo> lstInfo = new List<stShotNetSubDeadFishInfo>();
    }

    /// <summary>
    /// The nested list is created with each entry, so a fresh dead-fish record can be added to
    /// without a null check.
    /// </summary>
    public class stShotNetSubDeadFishInfo
    {
        public ushort usFishType = 0;
        public byte ucFishSubID = 0;
        public byte ucExtraInfo = 0;
        public uint unFishMainID = 0;
        //告诉客户端，这条鱼附带了什么道具
        public List<stShotNetSubDeadFishInfoExtra> lstInfoExtra = new List<stShotNetSubDeadFishInfoExtra>();
    }

    /// <summary>
    /// arrPropID and arrPropNum each have two slots; amounts are bytes, so at most 255 per slot.
    /// ucPropClickID1 and ucPropClickID2 sit next to them as plain fields.
    /// </summary>
    public class stShotNetSubDeadFishInfoExtra
    {
        public ushort usEquipmentID = 0;
        public byte ucPropClickID1 = 0;
        public byte ucPropClickID2 = 0;
        public byte ucEquipClickID = 0;
        //0 击中就能 1 token-1040
        public byte ucToken = 0;
        public ushort usExtraGoldNum = 0;
        public ushort usPropID1Extra = 0;
        //固定奖励的金币数量，怎么奖励就直接命中即可。调试工具推送道具时UseType的值为2时表明奖励固定数量
        public uint unFixGlodNum = 0;
        public ushort[] arrPropID = new ushort[2];
        public byte[] arrPropNum = new byte[2];
    }

    public class stSpeFishCreateNotice
    {
        public byte ucCycle = 0;
        //0 无组阵 1 有组阵
        public byte ucIfGroupFish = 0;
        public byte ucFishLifeTime = 0;
        public ushort usFishType = 0;
        public ushort usCreateFrame = 0;
        //周期版本写轨迹信息，串联版本写剧本信息|除trackOrScript属性之外的属性和stFishCreateNotice的相关属性一致
        public uint unTrackOrScript = 0;
        public uint unMainID = 0;
        public uint unMultiFishFlag = 0;
    }

    public class stSummerCarnivalLock
    {
        public int nResult = 0;
        public int nTime = 0;
    }

    public class stSummerCarnivalLottery
    {
        public int nResult = 0;
        public int nPoint = 0;
        public int nID = 0;
        public int nNum = 0;
    }

    /// <summary>
    /// nItemsCount is an int count separate from lstInfo.Count. The open flags are ints rather than
    /// bool.
    /// </summary>
    public class stSummerCarnivalOpen
    {
        public int nIsOpen = 0;
        public int nPoint = 0;
        public int nLotteryIsOpen = 0;
        public int nItemsCount = 0;
        public List<stSummerCarnivalOpenSubInfo> lstInfo = new List<stSummerCarnivalOpenSubInfo>();
    }

    public class stSummerCarnivalOpenSubInfo
    {
        public int nResult = 0;
        public int nIsUnlock = 0;
        public int nTime = 0;
    }

    /// <summary>
    /// unItemsCount sits beside lstInfo; appending to the list leaves the count at whatever was
    /// assigned.
    /// </summary>
    public class stSummerCarnivalOpenBox
    {
        public int nResult = 0;
        public uint unItemsCount = 0;
        public List<stSummerCarnivalOpenBoxSubInfo> lstInfo = new List<stSummerCarnivalOpenBoxSubInfo>();
    }

    public class stSummerCarnivalOpenBoxSubInfo
    {
        public int nID = 0;
        public int nNum = 0;
    }

    public class stSynChargeRecord
    {
        public ushort usChargeTypeNum = 0;
        // 充值类型的多少
        public List<stSynChargeRecordSubCount> lstSub = new List<stSynChargeRecordSubCount>();
    }

    public class stSynChargeRecordSubCount
    {
        public uint unChargeType = 0;
        public uint unAmount = 0;
    }

    /// <summary>
    /// unTableNum is stored on its own and does not follow lstTableInfo.Count.
    /// </summary>
    public class stTableInfo
    {
        public uint unRoomType = 0;
        public uint unRoomIdx = 0;
        public uint unTableNum = 0;
        // 后面动态跟着该房间内的那些桌子的状况
        public List<stTableInfoSub> lstTableInfo = new List<stTableInfoSub>();
    }

    public class stTableInfoSub
    {
        public uint unTableIdx = 0;
        //后面再恶动态跟着五个字节，指明各个位置的玩家情况，值为0代表无人，非0代表有人
        public byte ucPlayerNum = 0;
    }

    public class stTaskEveryDay
    {
        //每日任务数
        public uint unItemsCount = 0;
        public List<stTaskEveryDaySubInfo> lstInfo = new List<stTaskEveryDaySubInfo>();
    }
    public class stTaskEveryDaySubInfo
    {
        public int nTask = 0;
        public int nResult = 0;
        public int nNum = 0;
    }

    /// <summary>
    /// Same two fields and types as stTaskNewerReward.
    /// </summary>
    public class stTaskEveryDayReward
    {
        public int nResult = 0;
        public uint unTaskType = 0;
    }

    /// <summary>
    /// Three result and count pairs spread over six numbered fields instead of a list; One, Two and
    /// Three go together by suffix.
    /// </summary>
    public class stTaskNewer
    {
        public int nResultOne = 0;
        public int nNumOne = 0;
        public int nResultTwo = 0;
        public int nNumTwo = 0;
        public int nResultThree = 0;
        public int nNumThree = 0;
    }

    public class stTaskNewerReward
    {
        public int nResult = 0;
        public uint unTaskType = 0;
    }

    public class stTaskNewerWhether
    {
        public int nResult = 0;
    }

    public class TelcardStorageInfo
    {
        //点卡的类型
        public uint m_type = 0;
        //兑换的数量
        public uint m_value = 0;
        //剩余库存
        public uint m_storage = 0;
    }

    public class stTelcardStorage
    {
        //点卡的剩余支付宝限额
        public uint m_left = 0;
        //返回的点卡库存的结构体数目
        public uint m_numStorageInfo = 0;
        //点卡库存信息,一个包含若干个TelcardStorageInfo结构体
        public List<TelcardStorageInfo> m_lstStrageInfo = new List<TelcardStorageInfo>();
    }

    /// <summary>
    /// usTGSwatchAndLineup has the same name and type as the field in stEnterRoomSuccess.
    /// </summary>
    public class stTollGateNotice
    {
        public byte ucShowEffect = 0;
        public ushort usTGSwatchAndLineup = 0;
    }

    /// <summary>
    /// unEquipNum and lstEquipData are filled independently; the list holds the shared
    /// stSubEquipInfo records.
    /// </summary>
    public class stUpdateEquipInfo
    {
        public uint unResult = 0;
        public uint unEquipNum = 0;
        public List<stSubEquipInfo> lstEquipData = new List<stSubEquipInfo>();
    }

    /// <summary>
    /// Names the equipment going on and the equipment coming off, each by a uint identifier and a
    /// uint equipment ID.
    /// </summary>
    public class stUpdateEquipment
    {
        public byte ucPos = 0;
        public byte ucErrorType = 0;
        //将要装备的装备的标示
        public uint unWillUseEquipUWID = 0;
        public uint unUnuseEquipUWID = 0;
        public uint unWillUseEquipmentID = 0;
        public uint unUnuseEquipmentID = 0;
    }

    public class stUseEquipmentNotice
    {
        //炮筒位置
        public byte ucPos = 0;
        //用户ID
        public uint unUserID = 0;
        //唯一ID
        public uint unUWID = 0;
        //剩余时间
        public uint unLastTime = 0;
        //物品类型
        public ushort usPropID = 0;
        //穿戴值
        public ushort usWearNum = 0;
        //当前等级
        public byte ucLevelNum = 0;
        //是否真是才会武器
        public byte ucPropUsed = 0;
        //当前经验
        public ushort usExperienceNum = 0;
    }

    public class stUseProp
    {
        //第一个byte 炮台位置，后面3个bit,使用结果
        public byte ucPosResult = 0;
        //道具ID
        public ushort usPropID = 0;
        //额外数据对于BUFF道具和祝福来说是剩余时间
        public ushort usExtraDataA = 0;
        /// <summary>
        /// Two more ushort extra values after usExtraDataA; this class gives them no fixed meaning.
        /// </summary>
        public ushort usExtraDataB = 0;
        public ushort usExtraDataC = 0;
    }
}
