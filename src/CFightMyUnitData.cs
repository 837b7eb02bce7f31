/*
 * Holds the local player's fight state and several plain data records: other players' seats,
 * special fish spawns, items, sub-equipment and sign-in rewards. CFightMyUnitData is filled in one
 * pass from a server struct by SaveData and zeroed by Clear. Its match getters and setters ask
 * CData.fight for the current room type on each call, so the same call reads or writes the
 * regular-match fields or the all-people-match fields depending on which room is active. The
 * phone-award updates change the pool, dispatch "strFightDataPhoneAwardChange", and in two of the
 * three cases ask CData.fight to recheck the pool award. InitMatchInfo seeds the remaining bullet
 * count from config for the active room type.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using System;

/// <summary>
/// Mutable per-fight state of the local player, kept as public fields. Only the match helpers and
/// the phone-award updates read other state, through CData.fight and the event dispatcher.
/// </summary>
public class CFightMyUnitData
{
	public byte ucMoveSpeed;						//移动速度，每帧走的点	
	public UInt16 usCurMaxBetValue;					//最大炮弹倍率
	public UInt16 usNextBetValue;					//下一个倍率	
	public UInt16 usFireSpeed;						//发炮间隔			
	public byte ucShotMoveMaxSpeed;					//子弹移动速度
	public byte ucShotHitFrameAddSpeed;				//子弹打中渔网时已经过帧数加速的数值
	public byte ucShotMaxNum;						//最大同时子弹数目
	public byte ucCanReliefCount;					//救急次数
	public UInt32 unNextBetRedGem;					//下一个倍率要消耗的钻石数
	public UInt32 unLockFishGold;					//锁定鱼消耗金币数

	public UInt32 unCurPower;						//金币到能量转换
	public UInt32 unPowerMax;						//当前能量上限
	public byte ucBuyFrenzySecondMoney;				//购买狂暴场次 可触发
	public byte ucBuyShoutSecondMoney;				//购买捕捞场次 可触发
	public byte ucPhoneAwardStepNeedCatch;			//话费卷步骤能捕获的鱼

	public byte ucPhoneAwardStepCatched;			//话费卷步骤已经捕获的鱼
	public UInt32 unPhoneAwardPool;					//话费卷池子

	public UInt32 unNextBetAwardGold;				//充值可获得金币

	public uint unTotalInfullNum;					//比赛进场时总人数
	public uint unMatchLeftShotNum;					//比赛剩余子弹数
	public uint unMatchCurPoint;					//比赛当前积分数
	public uint unMatchSignupCount;					//比赛下一排名奖
	public uint unMaxMatchPoint;					//历史最高积分

	public uint unCurWeekMatchPoint;				//本周最高积分

	//全员赛
	public uint unAllPeopleMatchLeftShotNum;			//比赛剩余子弹数
	public uint unAllPeopleMatchCurPoint;				//比赛当前积分数
	public uint unAllPeopleMatchSignupCount;			//比赛下一排名奖
	public uint unAllPeopleMaxMatchPoint;				//历史最高积分

	public byte ucNewTaskStep;						//新手任务目前所处的阶段
	public UInt16 usAllNum;							//领取奖励的数量
	public byte ucNewTaskBeginMonth;				//新手任务开始月份
	public byte ucNewTaskBeginDay;					//新手任务开始天数
	public byte ucNewTaskEndMonth;					//新手任务结束月份
	public byte ucNewTaskEndDay;					//新手任务结束天数

	public uint unRemainReceiveTimes;				//剩余领取次数
	
	
	public CFightMyUnitData(){}
	
	//保存数据
	public void SaveData(stMyselfExtra st)
	{
		ucMoveSpeed = st.ucMoveSpeed;
		usCurMaxBetValue = st.usCurMaxBetValue;
		usNextBetValue = st.usNextBetValue;
		usFireSpeed = st.usFireSpeed;
		ucShotMoveMaxSpeed = st.ucShotMoveMaxSpeed;
		ucShotHitFrameAddSpeed = st.ucShotHitFrameAddSpeed;
		ucShotMaxNum = st.ucShotMaxNum;
		ucCanReliefCount = st.ucCanReliefCount;
		unNextBetRedGem = st.unNextBetRedGem;
		unLockFishGold = st.unLockFishGold;
		unCurPower = st.unCurPower;
		unPowerMax = st.unPowerMax;
		ucBuyFrenzySecondMoney = st.ucBuyFrenzySecondMoney;
		ucBuyShoutSecondMoney = st.ucBuyShoutSecondMoney;
		ucPhoneAwardStepNeedCatch = st.ucPhoneAwardStepNeedCatch;
		ucPhoneAwardStepCatched = st.ucPhoneAwardStepCatched;
		unPhoneAwardPool = st.unPhoneAwardPool;
		unNextBetAwardGold = st.unNextBetAwardGold;
		unTotalInfullNum = st.unTotalInfullNum;
		unMatchLeftShotNum = st.unMatchLeftShotNum;
		unMatchCurPoint = st.unMatchCurPoint;
		unMatchSignupCount = st.unMatchSignupCount;
		unMaxMatchPoint = st.unMaxMatchPoint;
		unCurWeekMatchPoint = st.unCurWeekMatchPoint;

		unAllPeopleMatchLeftShotNum = st.unAllPeopleMatchLeftShotNum;
		unAllPeopleMatchCurPoint = st.unAllPeopleMatchCurPoint;
		unAllPeopleMatchSignupCount = st.unAllPeopleMatchSignupCount;
		unAllPeopleMaxMatchPoint = st.unAllPeopleMaxMatchPoint;

		ucNewTaskStep = st.ucNewTaskStep;
		usAllNum = st.usAllNum;
		ucNewTaskBeginMonth = st.ucNewTaskBeginMonth;
		ucNewTaskBeginDay = st.ucNewTaskBeginDay;
		ucNewTaskEndMonth = st.ucNewTaskEndMonth;
		ucNewTaskEndDay = st.ucNewTaskEndDay;

		unRemainReceiveTimes = st.unRemainReceiveTimes;
	}
	
	//清空数据
	public void Clear(bool bReLoginServer)
	{
		ucMoveSpeed = 0;
		usCurMaxBetValue = 0;					
		usNextBetValue = 0;					
		usFireSpeed = 0;					
		ucShotMoveMaxSpeed = 0;					
		ucShotHitFrameAddSpeed = 0;			
		ucShotMaxNum = 0;							
		ucCanReliefCount = 0;						
		unNextBetRedGem = 0;							
		unLockFishGold = 0;	
		unCurPower = 0;						
		unPowerMax = 0;						
		ucBuyFrenzySecondMoney = 0;				
		ucBuyShoutSecondMoney = 0;				
		ucPhoneAwardStepNeedCatch = 0;
		ucPhoneAwardStepCatched = 0;
		unPhoneAwardPool = 0;
		unNextBetAwardGold = 0;
		unTotalInfullNum = 0;						
		unMatchLeftShotNum = 0;						
		unMatchCurPoint = 0;							
		unMatchSignupCount = 0;							
		unMaxMatchPoint = 0;							
		unCurWeekMatchPoint = 0;

		unAllPeopleMatchLeftShotNum = 0;						
		unAllPeopleMatchCurPoint = 0;							
		unAllPeopleMatchSignupCount = 0;							
		unAllPeopleMaxMatchPoint = 0;	

		ucNewTaskStep = 0;						
		usAllNum = 0;						
		ucNewTaskBeginMonth  = 0;				
		ucNewTaskBeginDay  = 0;				
		ucNewTaskEndMonth  = 0;				
		ucNewTaskEndDay  = 0;				

		unRemainReceiveTimes = 0;
	}

	/// <summary>
	/// The nine match room types and the default case all read unMatchCurPoint. Only
	/// ROOM_ALL_PEOPLE_MATCH reads unAllPeopleMatchCurPoint. Because the room type is read at call
	/// time, a value written in one room type is not seen after the room type changes.
	/// </summary>
	public UInt32 GetMatchPoint()
	{
		CommonDefine.ROOM_TYPE nRoomType = CData.fight.GetRoomType();
		switch(nRoomType)
		{
		case CommonDefine.ROOM_TYPE.ROOM_MATCH:
		case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
			return unMatchCurPoint;
		case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			return unAllPeopleMatchCurPoint;
		default:
			return unMatchCurPoint;
		}
	}
	/// <summary>
	/// Uses the same room-type mapping as GetMatchPoint, so a read in the same room returns what
	/// was written. For example, in ROOM_ALL_PEOPLE_MATCH, SetMatchPoint(120) stores into
	/// unAllPeopleMatchCurPoint, and GetMatchPoint then returns 120.
	/// </summary>
	public void SetMatchPoint(UInt32 unValue)
	{
		CommonDefine.ROOM_TYPE nRoomType = CData.fight.GetRoomType();
		switch(nRoomType)
		{
		case CommonDefine.ROOM_TYPE.ROOM_MATCH:
		case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
			unMatchCurPoint = unValue;
			break;
		case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			unAllPeopleMatchCurPoint = unValue;
			break;
		default:
			unMatchCurPoint = unValue;
			break;
		}
	}
	/// <summary>
	/// Uses the same mapping as the point helpers, but for remaining shots:
	/// unAllPeopleMatchLeftShotNum for ROOM_ALL_PEOPLE_MATCH, and unMatchLeftShotNum for every
	/// other room type.
	/// </summary>
	public void SetMatchGunNum(UInt32 unValue)
	{
		CommonDefine.ROOM_TYPE nRoomType = CData.fight.GetRoomType();
		switch(nRoomType)
		{
		case CommonDefine.ROOM_TYPE.ROOM_MATCH:
		case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
			unMatchLeftShotNum = unValue;
			break;
		case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			unAllPeopleMatchLeftShotNum = unValue;
			break;
		default:
			unMatchLeftShotNum = unValue;
			break;
		}
	}
	/// <summary>
	/// Reads the shot field that SetMatchGunNum would write in the current room type.
	/// </summary>
	public UInt32 GetMatchGunNum()
	{
		CommonDefine.ROOM_TYPE nRoomType = CData.fight.GetRoomType();
		switch(nRoomType)
		{
		case CommonDefine.ROOM_TYPE.ROOM_MATCH:
		case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
			return unMatchLeftShotNum;
		case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			return unAllPeopleMatchLeftShotNum;
		default:
			return unMatchLeftShotNum;
		}
	}

	/// <summary>
	/// Adds the per-shot increments to the catch count and the pool. For example, catched 3 and
	/// pool 500 with increments 1 and 20 become 4 and 520. The change event is dispatched before
	/// CheckCurPoolAwardInfo runs, so listeners see the new values first.
	/// </summary>
	public void UpdateShootNetData(stShotNet st)
	{
		if(st == null)
		{
			return;
		}
		// If both increments are zero, nothing is added and no change event fires.
		if(st.ucPhoneAwardFishNumAdd == 0 && st.unPhoneAwardPoolAdd == 0)
		{
			return;
		}
		ucPhoneAwardStepCatched += st.ucPhoneAwardFishNumAdd;
		unPhoneAwardPool += st.unPhoneAwardPoolAdd;
		EventDispatcher.GameWorld.DispatchEvent("strFightDataPhoneAwardChange");
		
		CData.fight.CheckCurPoolAwardInfo();
	}

	/// <summary>
	/// Adds straight to the pool and fires the change event. Unlike the other two updates, it does
	/// not call CheckCurPoolAwardInfo.
	/// </summary>
	public void UpdateShootNetDataByNewbieGuide(uint nGoldMoney)
	{
		unPhoneAwardPool += nGoldMoney;
		EventDispatcher.GameWorld.DispatchEvent("strFightDataPhoneAwardChange");
	}

	/// <summary>
	/// Subtracts the amount, fires the change event, then rechecks the pool award. If this amount
	/// matches an earlier call to UpdateShootNetDataByNewbieGuide, the pool returns to where it
	/// was: 500 + 50 = 550, then 550 - 50 = 500.
	/// </summary>
	public void UpdateShootNetDataByNewbieGuideDone(uint nGoldMoney)
	{
		unPhoneAwardPool -= nGoldMoney;
		EventDispatcher.GameWorld.DispatchEvent("strFightDataPhoneAwardChange");
		CData.fight.CheckCurPoolAwardInfo();
	}

	/// <summary>
	/// Seeds the remaining bullet count from config according to the current room type. For any
	/// room type not listed here, no field changes.
	/// </summary>
	public void InitMatchInfo()
	{
		CommonDefine.ROOM_TYPE nRoomType = CData.fight.GetRoomType();
		CXMLFastMatchRoomUnitConfig xmlNode;
		switch(nRoomType)
		{
		case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN://6元场
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
			// The fast-match config is looked up by CData.fight.m_nQuickGameType, not by the room
			// type. If the lookup returns null, unMatchLeftShotNum keeps its previous value.
			xmlNode = CConfig.XMLFastMatch.GetRoom((int)CData.fight.m_nQuickGameType);
			if (xmlNode != null)
			{
				unMatchLeftShotNum = (uint)xmlNode.nBulletNum;
			}
			break;
		case CommonDefine.ROOM_TYPE.ROOM_MATCH:
			// ROOM_MATCH takes one fixed bullet count from the Grand Prix config, with no per-room
			// lookup.
			unMatchLeftShotNum = (uint)CConfig.XMLGrandPrix.nBulletNum;
			break;
		case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			// The all-people match has its own bullet field, so seeding it leaves the regular
			// match count untouched.
			unAllPeopleMatchLeftShotNum =(uint)CConfig.XMLAllPeople.nBulletNum;
			break;
		}
	}
}

/// <summary>
/// Plain record for one player seat in a fight, with no behaviour. strName starts empty and
/// lstGunStatus starts as an empty list, so neither is null after construction.
/// </summary>
public class CFightRoleData 
{
	public string strName = string.Empty;							//名称
	public byte  ucPos;												//位置坐标索引
	public UInt16	usBlood;											//血量
	public uint 	unGoldNum;											//金币数量
	public uint  	unUserID;											//用户编号ID
	public uint unCurExpValue;										//经验
	public byte ucCurExpLevel;										//经验等级
	public byte ucDisplayPos;										//显示位置

	//道具
	public List<int> lstGunStatus = new List<int>();
	public byte ucOnlineGiftValue;
	public byte ucVipType;											//vip状态类型
	public UInt16 usGunSeatPropId;									//炮座id；
	public UInt16 usBloodUpperLimit;								//生命上限


	public UInt32 unBetValue;										//炮弹倍数
	public UInt32	unBetValueUI;		
	public uint unActivityScore;									//活动积分
	public byte ucBlueDiamondLevel;									//蓝钻等级

	/// <summary>
	/// Stored as 16-bit values, unlike the 32-bit match point and shot count fields in
	/// CFightMyUnitData.
	/// </summary>
	public UInt16 usMatchPoint;										//比赛场积分
	public UInt16 usMatchGunNum;									//比赛剩余子弹数
	public UInt32 unSecondMoney;									//疾时话费券
	public UInt32 unUWID;											//作为选中人物的索引

	public UInt32 unLastTime;										// 玩家上次离开游戏的时间
	public byte ucPropUsed;											// 道具被用掉了

	//云梯场
	public UInt16 usPropID;
	public UInt16 usWearNum;
	public byte ucLevelNum;
	

	public UInt16 usExperienceNum;


}

/// <summary>
/// Plain record describing one fish spawn, with no behaviour.
/// </summary>
public class CFightSpeFishData
{
	public UInt16 usFishType; //生成鱼的种类
	public uint unTrackOrScript;//鱼的轨迹id
	public byte ucCycle; //循环
	public byte ucIfGroupFish; //是否在鱼群中
	public UInt16 usCreateFrame;
	public uint unMainID;
	public byte ucFishLifeTime; //存在条件 最大的生命周期
	public uint unMultiFishFlag;//唯一识别符	
	public int nCreateFishFrame;//创建鱼的帧数
	
}


/// <summary>
/// Inventory entry. Its two init methods fill the display fields from different config tables, and
/// each leaves nAmount and unEndTimeStamp to the caller.
/// </summary>
public class CItemUnitData
{
	public int nID;
	public int nItemID;											// 道具ID
	public int nAmount;										// 道具数量
	public long nValue;											// 道具价格 金币
	public string strName = string.Empty;								// 道具名称
	public string strDesc = string.Empty;							// 道具描述内容
	public int nCanSendLimit;									// 是否可以赠送
	public int nCanPrecent;										// 是否可以点击购买
	public bool bEquip;											// 能否装备穿戴
	public uint unIsEquiped;										// 是否已经被装备
	public int unEndTimeStamp;									// 使用截止时间
	/// <summary>
	/// Looks up the gun config. On a hit it copies the id, name and description and marks the item
	/// equippable. On a miss no field changes.
	/// </summary>
	public void InitDataFromConfigXML(int nPropID)
	{
		CXMLUnitGunConfig tmpConfig = CConfig.XMLConfig.GetGunInfoByID(nPropID);
		if(tmpConfig != null)
		{
			nItemID = tmpConfig.nID;
			strName = tmpConfig.strName;
			strDesc = tmpConfig.strDesc;
			bEquip = true;
		}
	}

	/// <summary>
	/// Looks up the item config and copies the id, name, flags and price. Unlike
	/// InitDataFromConfigXML, it leaves bEquip as it was. On a miss no field changes.
	/// </summary>
	public void InitDataFromItemXML(int nPropID)
	{
		CXMLItemUnitConfig tmpConfig = CConfig.XMLItem.GetSingleItem(nPropID);
		if(tmpConfig != null)
		{
			nItemID = tmpConfig.nPropID;
			strName = tmpConfig.strOne;
			nCanPrecent = tmpConfig.nCanPrecent;
			nCanSendLimit = tmpConfig.nCanSendLimit;
			nValue = tmpConfig.nValue;

			// Builds the description from strTwo, then appends each non-empty strThree to strFive
			// on its own line. Afterwards every "|" becomes a line break. For example, strTwo
			// "A|B" and strThree "C", with the rest empty, gives "A\nB\nC".
			string tmpDesc = tmpConfig.strTwo;
			if(tmpConfig.strThree != string.Empty)
				tmpDesc += "\n" + tmpConfig.strThree;
			if(tmpConfig.strFour != string.Empty)
				tmpDesc += "\n" + tmpConfig.strFour;
			if(tmpConfig.strFive != string.Empty)
				tmpDesc += "\n" + tmpConfig.strFive;
			strDesc = tmpDesc.Replace("|", "\n");
		}
	}
}

/// <summary>
/// Plain record for one sub-equipment piece with two skill slots. Each slot keeps its id, level and
/// experience side by side under the suffix 1 or 2.
/// </summary>
public class CSubEquipInfoData
{
	public uint unUUID;		// 子装备UUID
	public uint unPropID;	// 子装备道具ID
	public uint unLevel; // 子装备等级
	public uint unEndTimeStamp; // 有效截止时间
	public uint unIsEquiped; // 是否装备
	
	public uint unSkillId1; // 子装备技能1的道具ID
	public uint unSkillLevel1; // 子装备技能1的等级
	public uint unSkillExp1; // 子装备技能1的当前经验
	public uint unSkillId2; // 子装备技能2的道具ID
	public uint unSkillLevel2; // 子装备技能2的等级
	public uint unSkillExp2; // 子装备技能2的当前经验
}

//签到技能大礼包数据
public class LoginRewardData
{
	public int id;							//奖励ID
	public string icon;					//类型
	public int rewardNum;					//数量
	public bool isGet;						//是否领取
}
