/*
 * Holds the client-side fight state for one fishing room with up to four seats: the seat roles,
 * the money shown for each seat, the fish lineup and swatch frame counters, auto-shot flags, match
 * and quick-match data, message queues and the free-draw wheel. Server notices come in through the
 * Sync and Update methods. These methods write into the seat array or the display-money array and
 * then dispatch a named event on EventDispatcher.GameWorld so the UI and the stage can redraw.
 * Query methods build a Network message from the local seat position and send it through
 * NetworkMgr. EnterRoom must run after the room type and seat position are known on playerInfo,
 * and LeaveRoom clears the per-room arrays. Shooting runs through CanShot, then Shoot, which sends
 * the shot and then calls OnShoot, and the shot is settled later by SyncShot or SyncShotFail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reached through Singleton&lt;CFightData&gt;. Every per-seat array here is indexed by the server
/// table position, from 0 to MAX_ROLE_AMOUNT - 1. The local player's seat is m_ucRoomTablePos.
/// </summary>
public class CFightData : Singleton<CFightData>
{
	#region 子弹枪台状态常量
	/// <summary>
	/// Gun status codes are the values kept in CFightRoleData.lstGunStatus. SyncGunStatueAppear
	/// adds them, SyncGunStatueDisAppear removes them, and the IsInGunStatueLock* checks test for
	/// them.
	/// </summary>
	public const int GUNBASE_NONE_STATUS = 0;           //普通枪台
	public const int GUNBASE_DOUBLESHOT_STATUS = 2;     //双管枪状态
	public const int GUNBASE_TRIBLESHOT_STATUS = 4;     //连射枪状态
	public const int GUNBASE_LOCKFISH_STATUS = 6;       //锁定枪状态
	public const int GUNBASE_KUANGBAO1_STATUS = 9;      //狂暴枪1状态
    public const int GUNBASE_KUANGBAO2_STATUS = 10;     //狂暴枪2状态
	#endregion
	public const int FREEZE_FISH_STATUS = 5;            //冰冻枪状态
	/// <summary>
	/// The two-barrel and rapid-fire counts sit beside the bullet caps that CanShotLimit reads from
	/// CStageDefine for the same gun states.
	/// </summary>
	public const int MAX_FENSHEN_AMOUNT1 = 2;           //双管枪最大数量
	public const int MAX_FENSHEN_AMOUNT2 = 3;           //连射枪最大数量
	public const int MAX_FENSHEN_AMOUNT = 3;            //最大子弹分数
	public const int MAX_GAME_FRAME = 800000000;        //最大游戏帧数
	public const int MAX_ROLE_AMOUNT = 4;               //最大用户个数

	/// <summary>
	/// Retry limit read by QueryReturnLobby. Once the counter below passes this value, the client
	/// goes back to the lobby without waiting for the server.
	/// </summary>
	public const int MAX_QUERY_RETURN_LOBBY_AMOUT = 5;  //收到回大厅消息失败后重回次数
	/// <summary>
	/// Counts QueryReturnLobby calls since the last reset. SyncReturnLobby sets it back to 0, and
	/// so does the retry-limit branch.
	/// </summary>
	public UInt16 m_nQueryReturnLobbyAmount;

	private CommonDefine.ROOM_TYPE m_unRoomType;    //房间类型
	/// <summary>
	/// Packed value: the high byte is the fixed lineup index and the low byte is the random swatch
	/// index. EnterRoom and SyncGateNotice unpack it.
	/// </summary>
	public UInt16 m_usTGSwatchAndLineup;            //鱼阵与定制码（首次进入房间消息返回）
	public UInt16 m_usTGNowFrameIndex;              //现在鱼阵序列图序号（首次进入房间消息返回）
	

	public UInt16 m_usFishFixedLineupIdx;   //鱼出没图编号
	public UInt16 m_usFishRandSwatchIdx;    //鱼游行图编号
	
	public UInt16 m_usFishFixedLineupStartFrame;        //鱼出没图起始帧
	public UInt16 m_usFishFixedLineupEndFrame;          //鱼出没图终止帧
	/// <summary>
	/// Frame cursors that the fish spawners advance. EnterRoom and a resetting gate notice seed the
	/// current cursors from m_gameFrame and set the "Next" cursors to 0. The setters for the "Next"
	/// cursors clamp negative values to 0.
	/// </summary>
	int m_nGameFrameFishInSwatch;                       //鱼游行图当前帧
	int m_nGameFrameFishInSwatchNext;                   //鱼游行图下一个鱼的帧
	int m_nGameFrameFishInLineup;                       //鱼出没图当前帧
	int m_nGameFrameFishInLineupNext;                   //鱼出没图下一个鱼的帧

	public byte m_ucRoomTablePos;                       //角色取得的座位号
	
	/// <summary>
	/// True for table positions 2 and 3 (zero-based). EnterRoom computes it from m_ucRoomTablePos.
	/// </summary>
	public bool m_bOpposite = false;                    //是否是对面某个炮台（座位3，4）

	public LineupInfo m_vFishInLineup;                  //鱼出没图鱼信息
	public List<FishInSwatch> m_lstFishInSwatch;        //鱼游行图鱼信息
	
	/// <summary>
	/// Sub-tollgate fish from the enter-room reply. EnterRoom rebuilds the list on each call, so
	/// entries never carry over from one room to the next.
	/// </summary>
	public List<CFightFishData> m_lstFishInfoHave = new List<CFightFishData>();
	/// <summary>
	/// SyncSpeFish appends special fish here. LeaveRoom clears the list, and so does a gate notice
	/// whose reset bits are clear.
	/// </summary>
	public List<CFightSpeFishData> m_lstFishSpe = new List<CFightSpeFishData>();
	/// <summary>
	/// SyncGateNotice starts this timer when a lineup is announced. IsFishInLineupComing reports
	/// true while it is active and not yet over.
	/// </summary>
	private	CTimer m_timerFishFixedLineupComingTime = new CTimer();     //鱼出没图剩余时间计时器
	
	/// <summary>
	/// One slot per seat. A null slot means the seat is empty. SyncRoomRoleInfo fills a slot, and
	/// SyncRoomRoleLeave and LeaveRoom clear it.
	/// </summary>
	private CFightRoleData[] m_arrRoleData = new CFightRoleData[MAX_ROLE_AMOUNT];
	
	/// <summary>
	/// Money shown for each seat, kept apart from CFightRoleData.unGoldNum, the role's own gold.
	/// Money checks and the "fightDataSyncMoneyForce" redraw read this array.
	/// </summary>
	private UInt32[] m_arrGoldNumCur = new UInt32[MAX_ROLE_AMOUNT];

	private bool m_bGameEffect = true;                  //游戏音效
	/// <summary>
	/// Sequence number for the next shot. It starts at 1, EnterRoom resets it to 1, and
	/// GetNewShotID hands it out and increments it.
	/// </summary>
	public UInt16 m_usShotID = 1;                       //开炮序号

	private bool m_bAutoShot = false;                   //自动射击
	private bool m_bAutoShotWithLock = false;           //是否开炮带锁
	/// <summary>
	/// Current fight frame. SyncHeartBeat, EnterRoom, AddGameFrame and a resetting gate notice set
	/// it. IsInFishInLineup compares it with the lineup's start and end frames.
	/// </summary>
	private Int32 m_gameFrame = 0;                      //游戏当前帧
	private Int32 m_lastSelfShootFrame = 0;             //自己最后一次发射子弹的帧数
	/// <summary>
	/// Accumulates render time so the caller can turn elapsed time into whole fight frames by
	/// adding and subtracting the frame interval.
	/// </summary>
	private float m_saveFrameTime = 0.0f;               //保存帧数时差
	private CFightMyUnitData m_fightMyData = new CFightMyUnitData();
	/// <summary>
	/// Started for MAX_BULLET_TIMEOOUT_LIMIT on every Shoot and on EnterRoom. CheckShootTimeOut
	/// reports when it has run out.
	/// </summary>
	private CTimer m_timerLastShotTime = new CTimer();  //最后一次发射子弹倒计时计时器
	public CXMLFastMatchConfig.QUICK_TYPE m_nQuickGameType = CXMLFastMatchConfig.QUICK_TYPE.QUICK_EIGHT;
	/// <summary>
	/// Shots left in a match. Always access it through the nMatchShoot property so that negative
	/// values are clamped to 0.
	/// </summary>
	private int m_nMatchShoot = 0;
	private bool m_bMatchOver = false;
	public CMatchRankInfoData matchRankInfoData;					//奖金赛排名信息存储类
	public CMatchUserEndNoticeData matchEndData;                    //奖金赛战斗结束
	public CAllPeopleMatchRankInfoData allPeopleMatchRankInfoData;  //全民赛排名信息存储类
	public CAllPeopleMatchUserEndNoticeData allPeopleMatchEndData;  //全名赛战斗结束
    public CMatchTaskStartData matchTaskStartData;
    public CMatchTaskFinishData matchTaskFinishData;

    public byte m_ucQuickGameStatus = 0;                //快速赛比赛状态
	public UInt16 m_usQuickGameSignUpNum = 0;           //快速赛报名人数
	public UInt32 m_unQuickGameStartTime = 0;           //快速赛开始时间（毫秒）
	public UInt32 m_unQuickGameEndTime = 0;             //快速赛结束时间（毫秒）（开始时间+比赛时间）
	/// <summary>
	/// The quick-match arrays have fixed sizes: 8 players, 8 live points and bullet counts, and 40
	/// result rank points. The loops in LeaveRoom, SyncMatchRankNotice and SyncFastMatchResult use
	/// the same literal bounds.
	/// </summary>
	public CFightFastMatchPlayerUnitData[] m_arrQuickGamePlayer = new CFightFastMatchPlayerUnitData[8];     //快速赛用户数据
	public UInt32[] m_arrQuickGameRankPoint = new UInt32[40];       //快速赛排名积分
	public UInt32[] m_arrQuickGameRankPointCur = new UInt32[8];     //快速赛积分
	public UInt32[] m_arrQuickGameBulletCount = new UInt32[8];      //快速赛剩余子弹
	public UInt16 m_usQuickGameSelfRankCur = 0;                     //自己在此次快速比赛中的排名




    /// <summary>
    /// Level of the free-draw pool the player has reached. CheckCurPoolAwardInfo raises it or
    /// resets it to 0, and UpdataLstItem uses it to look up award names.
    /// </summary>
    private int m_nAwardTypeCur = 0;            //当前玩家转盘中奖等级
    public bool bFreeDrawShuffleing = false;    //是否在转盘中


	/// <summary>
	/// The marquee queue has no size limit. AddTrumpetMsg caps the trumpet queue at 100 entries by
	/// dropping the oldest one.
	/// </summary>
	private Queue<Network.stBullNotice> m_broadcastMsg = new Queue<Network.stBullNotice>();    //跑马灯消息队列
	private Queue<Network.stSyncCurPlayerMessageInfo> m_trumpetMsg = new Queue<Network.stSyncCurPlayerMessageInfo>();    //小喇叭消息队列
	private List<CItemUnitData> m_lstItem = new List<CItemUnitData>();    //转盘展示物品

	/// <summary>
	/// Result codes for a match sign-up reply.
	/// </summary>
	public enum MSG_SIGN_UP_RESULT		//报名消息返回码
	{
		RESULT_SUCCESS = 0,
		RESULT_POS_ERROR = 1,			//座位号错误
		RESULT_SIGN_UP_TIME_ERROR = 2,	//报名时间错误
		RESULT_MAX_GUN_BET_ERROR = 3,	//压岁枪最大倍率错误
		RESULT_TIME_ERROR = 4,			//报名时间错误
		RESULT_RED_GEM_ERROR = 5,		//红钻不足
	}


    //当前场景常量定义
	public void InitStageDefine()
	{
		// Copies every fight tuning value from CConfig.Config into the static CStageDefine fields.
		// Run it before any fight code reads those fields, such as the bullet caps in CanShotLimit
		// or the award rate in SyncFishDead.
		CStageDefine.CLEAR_MODEL_TIME = CConfig.Config.GetCleanModelTime();							//清楚缓存的时间
		CStageDefine.FIGHT_FRAME_INTERVAL = CConfig.Config.GetFightFrameInterval();					//游戏中帧间隔时间
		CStageDefine.FIGHT_FISH_DEPTH_DIFF = CConfig.Config.GetFightFishDepthDiff();				//鱼与鱼之间的深度间隔
		CStageDefine.FIGHT_FISH_AWARD_RATE = CConfig.Config.GetAwardFishRate();						//返奖系数	
		CStageDefine.FIGHT_FISH_STATUS_CLEAR_TIME = CConfig.Config.GetFightFishStatusClearTime();	//游戏中关于鱼状态的数据，也会清楚
		CStageDefine.FIGHT_QIPAO_RANDOM = CConfig.Config.GetQiPaoRandom();							//气泡数据
		CStageDefine.MAX_BULLET_AMOUNT = CConfig.Config.GetBulletMaxAmount();						//子弹最大的数量
		CStageDefine.MAX_BULLET_AMOUNT_WITH_FENSHEN1 = CConfig.Config.GetBulletMaxAmountWithFenShen1();	//分身炮台最大子弹数量1
		CStageDefine.MAX_BULLET_AMOUNT_WITH_FENSHEN2 = CConfig.Config.GetBulletMaxAmountWithFenShen2();	//分身炮台最大子弹数量2
		CStageDefine.MIN_BULLET_SHOOT_INTERVAL_FRAME = CConfig.Config.GetBulletShootIntervalFrame();//子弹最小的发射间隔
		CStageDefine.MAX_BULLET_TIMEOOUT = CConfig.Config.GetBulletTimeOut();						//超时时间
		CStageDefine.MAX_BULLET_TIMEOOUT_LIMIT = CConfig.Config.GetBulletTimeOutLimit();			//子弹超时时间
		CStageDefine.CROSS_TIME_WITH_SWIM = CConfig.Config.GetCrossTimeWithSwim();					//同步游动过渡时间								
		CStageDefine.CROSS_TIME_WITH_DEAD = CConfig.Config.GetCrossTimeWithDead();					//死亡过渡时间
		CStageDefine.CROSS_TIME_WITH_STAND = CConfig.Config.GetCrossTimeWithStand();				//静止过渡时间
		CStageDefine.CROSS_TIME_WITH_SHOT = CConfig.Config.GetCrossTimeWithShot();					//射击过渡时间

		CStageDefine.FIGHT_FLASH_COLOR = CConfig.Config.GetFightFlashColor();						//游戏中的泛白颜色
		CStageDefine.FIGHT_FLASH_TIME = CConfig.Config.GetFightFlashTime();							

		CStageDefine.TAI_BANG_LE_GOLD = CConfig.Config.GetTaiBangLeGold();							//奖励值
		CStageDefine.TAI_BANG_LE_BET = CConfig.Config.GetTaiBangLeBet();							//最低倍率

		CStageDefine.FIGHT_FORZEN_COLOR = CConfig.Config.GetFightForzenColor();						//游戏冰冻颜色				
		CStageDefine.ELECTRIC_FISH_TYPE = CConfig.Config.GetElectricFishType();						//闪电鱼类型
		CStageDefine.BOMB_FISH_TYPE = CConfig.Config.GetBOMBFishType();								//炸弹艇类型


		CStageDefine.JIN_BI_SHOW_TIME = CConfig.Config.GetJinBiShowTime();							//所有关于金币数量显示的时间
		CStageDefine.MAX_JIN_BI_AMOUNT = CConfig.Config.GetJinBiMaxAmout();							//金币堆显示最大数量
		CStageDefine.JIN_BI_BET_LIMIT1 = CConfig.Config.GetJinBiBetLimit1();						//金币堆变化数量限制
		CStageDefine.JIN_BI_BET_LIMIT2 = CConfig.Config.GetJinBiBetLimit2();						//金币gold变化数量限制

		CStageDefine.FISH_SLOW_DOWN_EFFECT_ID = CConfig.Config.GetFishSlowDownEffectID();			//慢动作时间ID

		CStageDefine.FISH_GLOD_GLOD_AMOUNT1 = CConfig.Config.GetFishGoldGoldAmount1();				//滚动的显示数量
		CStageDefine.FISH_GLOD_GLOD_AMOUNT2 = CConfig.Config.GetFishGoldGoldAmount2();				//滚动的显示数量
		CStageDefine.FISH_GLOD_GLOD_AMOUNT3 = CConfig.Config.GetFishGoldGoldAmount3();				//滚动的显示数量
		CStageDefine.FISH_GLOD_GLOD_AMOUNT4 = CConfig.Config.GetFishGoldGoldAmount4();				//滚动的显示数量
		CStageDefine.FISH_GLOD_GLOD_AMOUNT5 = CConfig.Config.GetFishGoldGoldAmount5();				//滚动的显示数量
		CStageDefine.FISH_GLOD_GLOD_BET1 = CConfig.Config.GetFishGoldGoldBet1();					//滚动中的倍率变化值
		CStageDefine.FISH_GLOD_GLOD_BET2 = CConfig.Config.GetFishGoldGoldBet2();					//滚动中的倍率变化值
		CStageDefine.FISH_GLOD_GLOD_BET3 = CConfig.Config.GetFishGoldGoldBet3();					//滚动中的倍率变化值
		CStageDefine.FISH_GLOD_GLOD_BET4 = CConfig.Config.GetFishGoldGoldBet4();					//滚动中的倍率变化值
		CStageDefine.FISH_GLOD_GLOD_BET5 = CConfig.Config.GetFishGoldGoldBet5();					//滚动中的倍率变化值

		CStageDefine.FIGHT_FISH_CREATE_FRAME_MIN = CConfig.Config.GetFishCreateFrameMin();			//独立小鱼之间的时间间隔
	}
	/// <summary>
	/// 清楚数据
	/// </summary>
	/// <param name="bReLoginServer"></param>
	public void Clear(bool bReLoginServer)
	{
		// Hands off to CFightMyUnitData.Clear. The flag tells it whether this is a re-login to the
		// server.
		m_fightMyData.Clear(bReLoginServer);
	}


	/// <summary>
	/// 游戏暂停，打到后台的时候
	/// </summary>
	public void GamePause()
	{
		// When the game goes to the background, the stage detonates the local player's bullets at
		// once instead of leaving them in flight.
		CFightStage.singleton.BombOutSelfBullet();//游戏暂停就直接爆炸了
	}
	/// <summary>
	/// 游戏中音效
	/// </summary>
	/// <returns></returns>
	public bool IsOnGameEffect()
	{
		return m_bGameEffect;
	}
	/// <summary>
	/// 设置游戏中音效
	/// </summary>
	/// <param name="bEffect"></param>
	public	void SetGameEffect(bool bEffect)
	{
		m_bGameEffect = bEffect;
		// Listeners on "gameEffectSettingChange" read the new value back through IsOnGameEffect.
		EventDispatcher.GameWorld.DispatchEvent("gameEffectSettingChange");
	}
	public bool IsMatchOver()
	{
		return m_bMatchOver;
	}
	public void SetMatchOver(bool bMatchOver)
	{
		m_bMatchOver = bMatchOver;
	}
	/// <summary>
	/// 取得当前角色的位置
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public CFightRoleData GetRoleData(int index)
	{
		// Returns null for an index outside 0..3 and for an empty seat, so callers must null-check
		// the result.
		if (index >= 0 && index < m_arrRoleData.Length)
		{
			return m_arrRoleData[index];
		}
		return null;
	}
	/// <summary>
	/// 取得当前角色的数量
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public UInt32 GetRoleDataMoney(int index)
	{
		// Reads the display-money array and returns 0 for an out-of-range index.
		if (index >= 0 && index < m_arrGoldNumCur.Length)
		{
			return m_arrGoldNumCur[index];
		}
		return 0;
	}
	/// <summary>
	/// 取得鱼数量（从房间表格中读取）
	/// </summary>
	/// <returns></returns>
	public int GetFishMaxNum()
	{
		// Looks up the room config row by the current room type and returns 0 when there is no
		// row. The four bet getters below follow the same pattern on other fields of that row.
		CXMLRoomUnitConfig room = CConfig.XMLRoom.GetRoomByType((int)GetRoomType());
		if(room != null)
		{
			return room.nMaxFishNum;
		}
		return 0;
	}
	/// <summary>
	/// 取得进入房间的最小倍率和最大倍率
	/// </summary>
	/// <returns></returns>
	public int GetRoomEnterMinBet()
	{
		CXMLRoomUnitConfig room = CConfig.XMLRoom.GetRoomByType((int)GetRoomType());
		if(room != null)
		{
			return room.nEnterBatteryMin;
		}
		return 0;
	}
	public int GetRoomEnterMaxBet()
	{
		CXMLRoomUnitConfig room = CConfig.XMLRoom.GetRoomByType((int)GetRoomType());
		if(room != null)
		{
			return room.nEnterBatteryMax;
		}
		return 0;
	}
	/// <summary>
	/// 设置发送射击消息的倍率范围  /就是开枪的范围大小
	/// </summary>
	/// <returns></returns>
	public int GetRoomShootMinBet()
	{
		// The fight range (nFightBattery*) bounds the bet that InitBetValue may request once the
		// player is seated. The enter range above is a separate pair of fields.
		CXMLRoomUnitConfig room = CConfig.XMLRoom.GetRoomByType((int)GetRoomType());
		if(room != null)
		{
			return room.nFightBatteryMin;
		}
		return 0;
	}
	public int GetRoomShootMaxBet()
	{
		CXMLRoomUnitConfig room = CConfig.XMLRoom.GetRoomByType((int)GetRoomType());
		if(room != null)
		{
			return room.nFightBatteryMax;
		}
		return 0;
	}
	/// <summary>
	/// 当前游戏帧
	/// </summary>
	/// <param name="st"></param>
	public void SyncHeartBeat(Network.stHeartBeatNotice st)
	{
		// The heartbeat overwrites the local frame with the server's frame. Any frames
		// AddGameFrame added since the last heartbeat are replaced.
		m_gameFrame = st.usFrameInServer;
	}
	/// <summary>
	/// 第一次进入房间，会刷新房间信息
	/// </summary>
	public void SyncRoomType()
	{
		// Must run before EnterRoom. InitShoot, InitBetValue and every room-type switch read
		// m_unRoomType.
		m_unRoomType = CData.playerInfo.GetRoomType();
	}
	/// <summary>
	///  设置进入房间的数据
	/// </summary>
	/// <param name="st"></param>
	public void EnterRoom(Network.stEnterRoomSuccess st)
	{
		// Unpacks the lineup and swatch, rebuilds the sub-tollgate fish, seeds the frame cursors,
		// resets the shot state, and then tells listeners the room login succeeded.
		m_usTGSwatchAndLineup = st.usTGSwatchAndLineup;
		m_usTGNowFrameIndex = st.usTGNowFrameIndex;
		// Example: 0x0305 gives lineup index 0x03 = 3 and swatch index 0x05 = 5.
		m_usFishFixedLineupIdx = (UInt16)((m_usTGSwatchAndLineup >> 8) & 0xFF);
		m_usFishRandSwatchIdx = (UInt16)((m_usTGSwatchAndLineup) & 0xFF);
		// The config lookups can return null for an unknown index. IsInFishInLineup checks
		// m_vFishInLineup for null for that reason.
		m_vFishInLineup = CConfig.FishPath.GetFishInLineupByID(m_usFishFixedLineupIdx);
		m_lstFishInSwatch = CConfig.FishPath.GetFishInSwatchByID(m_usFishRandSwatchIdx);
		m_lstFishInfoHave.Clear();
		foreach (Network.stEnterRoomSuccessSubTollgateInfo info in st.lstSubInfo)
		{
			CFightFishData data = new CFightFishData();
			data.m_unMainIDAndFishType = info.unMainIDAndFishType;
			data.m_unMultiFishFlag = info.unMultiFishFlag;
			data.m_unTrackAndExtra = info.unTrackAndExtra;
			data.m_unScriptAndExtra = info.unScriptAndExtra;
			m_lstFishInfoHave.Add(data);
		}
		// The frame restarts at the server's current lineup frame index, read through CData.fight.
		// Both spawn cursors start at that same frame.
		m_gameFrame = CData.fight.m_usTGNowFrameIndex;
		m_nGameFrameFishInSwatch = m_gameFrame;
		m_nGameFrameFishInLineup = m_gameFrame;
		// A value of 0 for the "Next" cursors means no next fish frame has been set yet.
		m_nGameFrameFishInSwatchNext = 0;
		m_nGameFrameFishInLineupNext = 0;
		m_lastSelfShootFrame = 0;
		// Auto-shot and locked auto-shot are switched off on entry. Each setter dispatches
		// "strFightDataAutoShotChange" only if the value actually changes.
		SetAutoShot(false);
		SetAutoShotWithLock(false);
		m_ucRoomTablePos = CData.playerInfo.GetRoomTablePos();
		m_usShotID = 1;
		// Seats 2 and 3 (zero-based) are across the table, so any view code that mirrors the
		// cannons keys off this flag.
		m_bOpposite = m_ucRoomTablePos >= 2;
		m_timerFishFixedLineupComingTime.Clear();
		// Starts the shot timeout so CheckShootTimeOut begins counting from room entry, not from a
		// shot that was fired in an earlier room.
		SetShootTime();
        // InitShoot reads the room type and the match data, so it must run after SyncRoomType.
        InitShoot();        //设置初始的发射子弹数量

		// Both events carry the same tag. The first goes to the load manager, the second to
		// general listeners.
		EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "loginRoomServerSuccess");
		EventDispatcher.GameWorld.DispatchEvent("loginRoomServerSuccess", "loginRoomServerSuccess");

		Singleton<CLoadingModelLoadManager>.singleton.LoadCannon();	//加载下一个場景的炮台的

		// InitBetValue sends a change-bet request. It runs last, after the seat position and room
		// type have been set above.
		InitBetValue();//设置初始倍率
    }
	/// <summary>
	/// 离开房间
	/// </summary>
	public void LeaveRoom()
	{
		// Clears every per-room array and all the match data. The arrays themselves are kept. Only
		// their contents are nulled or zeroed.
		m_lstFishSpe.Clear();
		for(int i = 0; i < m_arrRoleData.Length; ++i)
		{
			m_arrRoleData[i] = null;
		}
		for(int i = 0; i < m_arrGoldNumCur.Length; ++i)
		{
			m_arrGoldNumCur[i] = 0;
		}
		m_nMatchShoot = 0;
		matchRankInfoData = null;
		matchEndData = null;
		allPeopleMatchRankInfoData = null;
		allPeopleMatchEndData = null;
        matchTaskStartData = null;
        matchTaskFinishData = null;
		
		// The 8 and 40 bounds match the sizes of the quick-match arrays declared above.
		for(int i = 0; i < 8; ++i)
		{
			m_arrQuickGamePlayer[i] = null;
		}
		for(int i = 0; i < 40; ++i)
		{
			m_arrQuickGameRankPoint[i] = 0;
		}
		m_ucQuickGameStatus = 0;
		m_usQuickGameSignUpNum = 0;
		m_unQuickGameStartTime = 0;
		m_unQuickGameEndTime = 0;
		m_usQuickGameSelfRankCur = 0;
		for(int i = 0; i < 8; ++i)
		{
			m_arrQuickGameRankPointCur[i] = 0;
            // The remaining quick-match bullets are reset to 1, not 0, while the live points go to
            // 0.
            m_arrQuickGameBulletCount[i] = 1;
		}
	}
	/// <summary>
	/// 取得房间类型
	/// </summary>
	/// <returns></returns>
	public CommonDefine.ROOM_TYPE GetRoomType()
	{
		return m_unRoomType;
	}
	/// <summary>
	/// 游戏中当前帧
	/// </summary>
	/// <returns></returns>
	public int GetGameFrame()
	{
		return m_gameFrame;
	}
	/// <summary>
	/// 游戏当前帧加1
	/// </summary>
	public void AddGameFrame()
	{
		// Advances the frame by one. SyncHeartBeat later overwrites it with the server frame.
		m_gameFrame = m_gameFrame + 1;
	}
	/// <summary>
	/// 设置保持的时间
	/// </summary>
	/// <returns></returns>
	public float GetSaveFrameTime()
	{
		return m_saveFrameTime;
	}
	public void AddSaveFrameTime(float fRenderInterval)
	{
		// The caller adds each render interval here and subtracts the fight frame interval through
		// DelSaveFrameTime as frames are consumed, so the leftover carries over to the next
		// update.
		m_saveFrameTime += fRenderInterval;
	}
	public void DelSaveFrameTime(float fRenderInterval)
	{
		m_saveFrameTime -= fRenderInterval;
	}
	/// <summary>
	/// 检查子弹发射是否超时
	/// </summary>
	/// <returns></returns>
	public bool CheckShootTimeOut()
	{
		// Reports true once the timer started by SetShootTime has run out. CancelShootTime clears
		// it.
		return m_timerLastShotTime.TimeOver();
	}
	/// <summary>
	/// 设置射击计时器
	/// </summary>
	public void SetShootTime()
	{
		m_timerLastShotTime.Startup(CStageDefine.MAX_BULLET_TIMEOOUT_LIMIT);
	}
	public void CancelShootTime()
	{
		m_timerLastShotTime.Clear();
	}
	/// <summary>
	/// 自己最后一次发射子弹数
	/// </summary>
	/// <returns></returns>
	public int GetLastSelfShootFrame()
	{
		return m_lastSelfShootFrame;
	}
	public void SetLastSelfShootFrame(int nFrame)
	{
		// The caller records the frame of its own last shot, which can then be compared against
		// the shoot interval. EnterRoom and a resetting gate notice set it back to 0.
		m_lastSelfShootFrame = nFrame;
	}
	/// <summary>
	/// 鱼游行图游动到当前帧数
	/// </summary>
	/// <returns></returns>
	public int GetGameFrameFishInSwatch()
	{
		return m_nGameFrameFishInSwatch;
	}
	public void SetGameFrameFishInSwatch(int nGameFrameFishInSwatch)
	{
		m_nGameFrameFishInSwatch = nGameFrameFishInSwatch;
	}
	/// <summary>
	/// 鱼游行图的下一条鱼帧数
	/// </summary>
	/// <returns></returns>
	public int GetGameFrameFishInSwatchNext()
	{
		return m_nGameFrameFishInSwatchNext;
	}
	public void SetGameFrameFishInSwatchNext(int nGameFrameFishInSwatchNext)
	{
		// Negative "next fish" frames are stored as 0, for example -5 becomes 0. The lineup setter
		// below does the same.
		if(nGameFrameFishInSwatchNext < 0)
		{
			nGameFrameFishInSwatchNext = 0;
		}
		m_nGameFrameFishInSwatchNext = nGameFrameFishInSwatchNext;
	}
	/// <summary>
	/// 鱼出没图的帧数
	/// </summary>
	/// <returns></returns>
	public int GetGameFrameFishInLineup()
	{
		return m_nGameFrameFishInLineup;
	}
	public void SetGameFrameFishInLineup(int nGameFrameFishInLineup)
	{
		m_nGameFrameFishInLineup = nGameFrameFishInLineup;
	}
	/// <summary>
	/// 鱼出没图下一条鱼出现的帧数
	/// </summary>
	/// <returns></returns>
	public int GetGameFrameFishInLineupNext()
	{
		return m_nGameFrameFishInLineupNext;
	}
	public void SetGameFrameFishInLineupNext(int nGameFrameFishInLineupNext)
	{
		if(nGameFrameFishInLineupNext < 0)
		{
			nGameFrameFishInLineupNext = 0;
		}
		m_nGameFrameFishInLineupNext = nGameFrameFishInLineupNext;
	}
	/// <summary>
	/// 是否自动射击
	/// </summary>
	/// <returns></returns>
	public bool IsAutoShot()
	{
		return m_bAutoShot;
	}
	public void SetAutoShot(bool bValue)
	{
		// The setter only changes the flag and fires the event when the value differs, so repeated
		// calls do not re-notify the UI.
		if(m_bAutoShot == bValue)
		{
			return;
		}
		m_bAutoShot = bValue;
		EventDispatcher.GameWorld.DispatchEvent("strFightDataAutoShotChange");
	}
	/// <summary>
	/// 是强制锁定么
	/// </summary>
	/// <returns></returns>
	public bool IsAutoShotWithLock()
	{
		return m_bAutoShotWithLock;
	}
	public void SetAutoShotWithLock(bool bValue)
	{
		if(m_bAutoShotWithLock == bValue)
		{
			return;
		}
		m_bAutoShotWithLock = bValue;
		EventDispatcher.GameWorld.DispatchEvent("strFightDataAutoShotChange");
	}
	/// <summary>
	/// 鱼出没图是否来了
	/// </summary>
	/// <returns></returns>
	public	bool IsFishInLineupComing()
	{
		// True only while the lineup-coming timer is running. A cleared timer, or one that has run
		// out, gives false.
		if(m_timerFishFixedLineupComingTime.IsActive() && !m_timerFishFixedLineupComingTime.TimeOver())
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 鱼游行图是否已经来了
	/// </summary>
	/// <returns></returns>
	public	bool IsInFishInLineup()
	{
		// The bounds are inclusive: with start 100 and end 200, frames 100 and 200 both count as
		// inside the lineup.
		if(m_vFishInLineup != null && m_gameFrame >= m_vFishInLineup.unStartFrame && m_gameFrame <= m_vFishInLineup.unEndFrame)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 取得枪口表ID
	/// </summary>
	/// <returns></returns>
	public	List<int> GetAllCannonTypeID()
	{
		List<int> listCannonTypeID = new List<int>();
		for (int i = 0; i < CFightData.MAX_ROLE_AMOUNT; i++)
		{
			CFightRoleData role = CData.fight.GetRoleData(i);
			if (role != null)
			{
				// Removing before adding keeps each prop ID once. A duplicate moves to the
				// position of its last seat, so seats with the same cannon give one entry.
				listCannonTypeID.Remove(role.usPropID);
				listCannonTypeID.Add(role.usPropID);
			}
		}
		return listCannonTypeID;
	}
	/// <summary>
	/// 同步特殊的鱼
	/// </summary>
	/// <param name="st"></param>
	public	void SyncSpeFish(Network.stSpeFishCreateNotice st)
	{
		if(st == null)
		{
			return;
		}
		// Copies the notice into a local record, appends it to m_lstFishSpe, and then passes the
		// raw notice on with the event.
		CFightSpeFishData data = new CFightSpeFishData();
		data.ucCycle = st.ucCycle;
		data.ucIfGroupFish = st.ucIfGroupFish;
		data.ucFishLifeTime = st.ucFishLifeTime;
		data.usFishType = st.usFishType;
		data.usCreateFrame = st.usCreateFrame;
		data.unTrackOrScript = st.unTrackOrScript;
		data.unMainID = st.unMainID;
		data.unMultiFishFlag = st.unMultiFishFlag;
		m_lstFishSpe.Add(data);
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncSpeFish", st);
	}
	/// <summary>
	/// 得到新的射击帧数
	/// </summary>
	/// <returns></returns>
	public	UInt16 GetNewShotID()
	{
		// Post-increment: the current ID is returned and the stored value moves up by one. Being
		// UInt16, it wraps from 65535 to 0 in C#'s default unchecked context.
		return m_usShotID++;
	}
	public UInt32 GetBetValue()
	{
		// With no local seat role, this returns 1 so that money comparisons in CanShot and OnShoot
		// still have a non-zero bet.
		CFightRoleData role = GetSelfFightRole();
		if (role != null)
		{
			return role.unBetValue;
		}
		else
		{
			return 1;
		}
	}
	/// <summary>
	/// 收到角色金钱增加
	/// </summary>
	/// <param name="st"></param>
	public	void SyncUserInfoAdd(Network.stPlayerMoneyAdd st)
	{
		if(st == null)
		{
			return;
		}
		CFightRoleData data = GetFightRoleByPos(st.ucpos);
		if(data != null)
		{
			// The VIP level in the notice is added to the stored VIP type, not assigned to it.
			data.ucVipType = (byte)(data.ucVipType + st.ucvipLev);
			data.unGoldNum += st.unaddGold;
            data.unSecondMoney += st.unaddGem;
			// Gold is applied twice over: once to the role's own unGoldNum and once to the display
			// array through SyncUserMoneyAdd. The gem change only triggers the "fightDataSyncZS"
			// event.
			SyncUserMoneyAdd(st.ucpos, st.unaddGold);
			SyncUserZS(st.ucpos);
		}
	}
	/// <summary>
	/// 收到角色爆钱
	/// </summary>
	/// <param name="ucPos"></param>
	/// <param name="nGoldNumDiff"></param>
	public	void SyncUserMoneyAdd(byte ucPos, uint nGoldNumDiff)
	{
		// Read-modify-write on the display array, followed by a forced redraw event for that seat.
		UInt32 nGoldNumCur = CData.fight.GetFightRoleMoneyByPos(ucPos);
		nGoldNumCur += nGoldNumDiff;
		CData.fight.SetFightRoleMoneyByPos(ucPos, nGoldNumCur);
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncMoneyForce", ucPos);
	}
	public	void SyncUserMoneyDel(byte ucPos, uint nGoldNumDiff)
	{
		UInt32 nGoldNumCur = CData.fight.GetFightRoleMoneyByPos(ucPos);
		// The display amount is reduced by the full difference, as an unsigned subtraction.
		nGoldNumCur -= nGoldNumDiff;
		CData.fight.SetFightRoleMoneyByPos(ucPos, nGoldNumCur);
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncMoneyForce", ucPos);
	}
	/// <summary>
	/// 收到角色钻石变化
	/// </summary>
	/// <param name="ucPos"></param>
	public	void SyncUserZS(byte ucPos)
	{
		// Only notifies listeners. The gem value itself lives on CFightRoleData.unSecondMoney,
		// which the caller has already changed.
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncZS", ucPos);
	}
	/// <summary>
	/// 收到角色等级改变
	/// </summary>
	/// <param name="st"></param>
	public	void SyncUserLevelUp(Network.stCurrentPlayerLevel st)
	{
		CFightRoleData role = GetFightRoleByPos(st.ucPlayerPos);
		if(role != null)
		{
			// Updates the seat's level and experience for any seat. Only the local player's own
			// notice also reaches playerInfo.
			role.ucCurExpLevel = (byte)st.usPlayerLevel;
			role.unCurExpValue = st.unPlayerExp;
		}
		if(st.ucPlayerPos == m_ucRoomTablePos)
		{
			// The comparison runs before SyncLevelUp stores the new level. Otherwise the new level
			// would equal the stored level and the level-up panel would never show.
			bool bLevelUp = st.usPlayerLevel > CData.playerInfo.GetLev();
			CData.playerInfo.SyncLevelUp(st);
			if(bLevelUp)
			{
				CUIPanelContral.ShowLevelUpPanel();
			}
		}
	}

	/// <summary>
	/// 开炮消息
	/// </summary>
	/// <param name="usAngleValue"></param>
	/// <param name="usShotID"></param>
	/// <param name="unBetValue"></param>
	/// <param name="ucVirtualPos"></param>
	/// <param name="nBetRate"></param>
	public	void QueryShot(UInt16 usAngleValue, UInt16 usShotID, UInt32 unBetValue, byte ucVirtualPos, uint nBetRate)
	{
		// Every shot is sent with the bullet-need-rebound flag set to 1 and the sixth field set to
		// 0. The bet is narrowed to UInt16 for the message.
		byte ucBulletNeedReb = 1;
		Network.CMsgShot msg = new Network.CMsgShot();
		// The local seat position is always the sender. The caller supplies the virtual position,
		// which picks the barrel.
		msg.Create(m_ucRoomTablePos, ucVirtualPos, usAngleValue, usShotID, ucBulletNeedReb, 0, (UInt16)unBetValue, nBetRate);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	public void SyncShot(Network.stShot st)
	{
		// In match and quick-match rooms, each confirmed shot of the local player uses up one
		// match shot. The nMatchShoot setter keeps the count at 0 or above.
		CommonDefine.ROOM_TYPE unRoomType = GetRoomType();
		switch (unRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_MATCH:
			case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
				if(st.ucPos == m_ucRoomTablePos)
				{
					nMatchShoot--;
				}
				break;
		}
		CFightRoleData roleData = GetFightRoleByPos(st.ucPos);
		if(roleData != null)
		{
			// When the rate is above 1, the deduction is clamped at 0. At rate 1 it is a plain
			// unsigned subtraction.
			if(st.unBetRate > 1)//收到的消息已经乘以倍率的值
			{
				if(roleData.unGoldNum > st.usBetValue)
				{
					roleData.unGoldNum -= st.usBetValue;
				}
				else
				{
					roleData.unGoldNum = 0;
				}
			}
			else
			{
				roleData.unGoldNum -= st.usBetValue;
			}
			// Whatever was deducted above, the role's gold finally takes the server's unMoney. The
			// display array is set to the same value below.
			roleData.unGoldNum = (uint)st.unMoney;
		}
		CData.fight.SetFightRoleMoneyByPos(st.ucPos, (uint)st.unMoney);
        
        EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShot", st);
	}
	/// <summary>
	/// 收到开炮失败（金币不足）
	/// </summary>
	/// <param name="st"></param>
	public	void SyncShotFail(Network.stShotFail st)
	{
		// A failed shot always concerns the local seat, so the money rollback uses
		// m_ucRoomTablePos and not a seat taken from the message.
		CFightRoleData decRoleData = CData.fight.GetFightRoleByPos(m_ucRoomTablePos);
		string strError = "error";
		if (decRoleData != null)
		{
			strError = decRoleData.strName;
		}
		Debug.Log("Sync shot failed shotID " + st.usShotID + " strName " + strError + " moneyReturn "
			+ st.unMoney + " gold " + CData.fight.GetFightRoleMoneyByPos(m_ucRoomTablePos) + " real gold "
			+ CData.fight.GetFightRoleRealMoneyByPos(m_ucRoomTablePos));
		// Both money tracks take the server's returned amount. The log line above records the
		// values before the rollback.
		CData.fight.SetFightRoleMoneyByPos(m_ucRoomTablePos, (uint)st.unMoney);

		if (decRoleData != null)
		{
			decRoleData.unGoldNum = (uint)st.unMoney;
		}

		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotFail", st);
	}
	/// <summary>
	/// 消耗子弹（密集消息）
	/// </summary>
	/// <param name="usShotID"></param>
	/// <param name="unBetValue"></param>
	public	void QueryHitFish(UInt16 usShotID, UInt16 unBetValue, List<Network.stShotNetSubDeadFishInfo> lstFish)
	{
		// Every extra field of the hit message is sent as zero. Only the seat, shot ID, bet and
		// hit fish list carry data.
		byte ucVirtualPos = 0;
		byte ucFishToShotProID = 0;
		UInt32 unFishToShotProValueOP = 0;
		UInt32 unFishToShotProValueEX = 0;
		UInt16 unFishWithItemType1 = 0;
		UInt16 unFishWithItemType2 = 0;
		UInt32 unFintWithGiftPackSpotID = 0;
		Network.CMsgShotNet msg = new Network.CMsgShotNet();
		msg.Create(m_ucRoomTablePos, ucVirtualPos, ucFishToShotProID,
			usShotID, unBetValue, unFishToShotProValueOP, unFishToShotProValueEX,
			unFintWithGiftPackSpotID, unFishWithItemType1, unFishWithItemType2, lstFish);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	public	void SyncShotNet(Network.stShotNet st)
	{
		if(st == null)
		{
			return;
		}
		// For other players' shots, the stage is told to remove their bullet. The local player's
		// bullet has already been handled on the client side.
		if(st.ucPos != m_ucRoomTablePos)
		{
			EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotDead", st.ucPos, st.usShotID);
		}
		// SyncFishDead runs with neither the electric nor the bomb flag, so any electric or bomb
		// fish in the list can start its own follow-up query.
		this.SyncFishDead(st, false, false);
		CFightRoleData roleData = CData.fight.GetFightRoleByPos(st.ucPos);
		if(roleData == null)
		{
			return;
		}
		// The match point and remaining gun count from the server are copied onto the seat role
		// for every player.
		roleData.usMatchPoint = st.usCurMatchPoint;
		roleData.usMatchGunNum = st.usCurMatchShotNum;
		if(st.ucPos == m_ucRoomTablePos)//游戏角色自己
		{
			if(m_fightMyData != null)
			{
				m_fightMyData.SetMatchPoint(st.usCurMatchPoint);
				m_fightMyData.SetMatchGunNum(st.usCurMatchShotNum);
                m_fightMyData.UpdateShootNetData(st);
			}
		}
		else
		{
			switch (m_unRoomType)
			{
				case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
				case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
				case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
				case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
				case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
				case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
				case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
				case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
					// In quick matches, the bet for other seats follows the config table keyed by
					// remaining shots. A table value of 0 leaves the bet as it is.
					int nChangeBet = CConfig.XMLFastMatch.GetFastMatchBet(roleData.usMatchGunNum);
					if(nChangeBet != 0 && nChangeBet != roleData.unBetValue)
					{
						roleData.unBetValue = (UInt32)nChangeBet;
						EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncChangeBet", st.ucPos);
					}
					break;
			}
		}
		// The display money is set to the server's amount only after the role data has been
		// updated, so listeners of "fightDataSyncShotNet" see consistent values.
		CData.fight.SetFightRoleMoneyByPos(st.ucPos, (uint)st.unMoney);
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotNet", st);
	}
	/// <summary>
	/// 上-光波
	/// </summary>
	/// <param name="st"></param>
	public	void SyncGateNotice(Network.stTollGateNotice st)
	{
		// The previous lineup-coming timer is cleared first, so a stale countdown cannot overlap
		// the new one.
		m_timerFishFixedLineupComingTime.Clear();
		m_usTGSwatchAndLineup = st.usTGSwatchAndLineup;
		// Same unpacking as EnterRoom: the high byte is the lineup and the low byte is the swatch.
		m_usFishFixedLineupIdx = (UInt16)((m_usTGSwatchAndLineup >> 8) & 0xFF);
		m_usFishRandSwatchIdx = (UInt16)((m_usTGSwatchAndLineup) & 0xFF);
		m_vFishInLineup = CConfig.FishPath.GetFishInLineupByID(m_usFishFixedLineupIdx);
		m_lstFishInSwatch = CConfig.FishPath.GetFishInSwatchByID(m_usFishRandSwatchIdx);
		// If either of the two low bits of ucShowEffect is set, the frame clock and all spawn
		// cursors restart at 0. For example, 0x1 or 0x2 resets, while 0x4 does not.
		if((st.ucShowEffect & 0x3) > 0)
		{
			m_gameFrame = 0;
			m_lastSelfShootFrame = 0;
			m_nGameFrameFishInSwatch = m_gameFrame;
			m_nGameFrameFishInLineup = m_gameFrame;
			m_nGameFrameFishInSwatchNext = 0;
			m_nGameFrameFishInLineupNext = 0;
		}
		else
		{
			// Without a reset, the special fish are dropped and the lineup-coming timer starts for
			// the configured maximum lineup time, and then the incoming-wave event fires.
			m_lstFishSpe.Clear();
			m_timerFishFixedLineupComingTime.Startup(CConfig.Config.GetFishLineupMaxTime(), true);
			EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncYuChao");
		}
	}
	/// <summary>
	/// 取得指定位置的角色
	/// </summary>
	/// <param name="ucPos"></param>
	/// <returns></returns>
	public CFightRoleData GetFightRoleByPos(byte ucPos)
	{
		// Bounds-checked lookup. Returns null for a position of 4 or more and for an empty seat.
		if (ucPos < 0 || ucPos >= m_arrRoleData.Length)
		{
			return null;
		}
		return m_arrRoleData[ucPos];
	}
	/// <summary>
	/// 角色补助（金币变化）
	/// </summary>
	/// <param name="ucPos"></param>
	public	void FightRoleDailyPayment(byte ucPos, uint nMoney)
	{
		CFightRoleData roleData = GetFightRoleByPos(ucPos);
		if(roleData == null)
		{
			return;
		}
		// Daily payment adds to the role's gold and also, through SyncUserMoneyAdd, to the display
		// array.
		roleData.unGoldNum += nMoney;
		SyncUserMoneyAdd(ucPos, nMoney);
	}
	/// <summary>
	/// 房间发生变化的时候，房间金钱总数
	/// </summary>
	/// <param name="ucPos"></param>
	/// <returns></returns>
	public	uint GetFightRoleRealMoneyByPos(byte ucPos)
	{
		// Returns the role's own gold, which the server sets. GetFightRoleMoneyByPos returns the
		// display copy instead.
		CFightRoleData roleData = GetFightRoleByPos(ucPos);
		if (roleData != null)
		{
			return roleData.unGoldNum;
		}
		return (0);
	}
	/// <summary>
	/// 得到渲染的时候的钱数
	/// </summary>
	/// <param name="ucPos"></param>
	/// <returns></returns>
	public	uint GetFightRoleMoneyByPos(byte ucPos)
	{
		// Returns the display money. Most shooting checks read this value, not the role's gold.
		if (ucPos < 0 || ucPos >= m_arrGoldNumCur.Length)
		{
			return 0;
		}
		return m_arrGoldNumCur[ucPos];
	}
	public CFightRoleData GetSelfFightRole()
	{
		// Returns null when the local seat position is outside the seat array or the seat is
		// empty.
		if (m_ucRoomTablePos < 0 || m_ucRoomTablePos >= m_arrRoleData.Length)
		{
			return null;
		}
		return m_arrRoleData[m_ucRoomTablePos];
	}
	/// <summary>
	/// 取得角色自己的信息
	/// </summary>
	/// <param name="st"></param>
	public	void SyncFightMy(Network.stMyselfExtra st)
	{
		// m_fightMyData is recreated if it is null, so SaveData always has an object to write
		// into.
		if(m_fightMyData == null)
		{
			m_fightMyData = new CFightMyUnitData();
		}
		if(m_fightMyData == null)
		{
			return;
		}
		m_fightMyData.SaveData(st);
		CFightRoleData role = this.GetSelfFightRole();
		if(role != null)
		{
			// After saving, the role's match point and gun count mirror the saved values, narrowed
			// to UInt16.
			role.usMatchPoint = (UInt16)m_fightMyData.GetMatchPoint();
			role.usMatchGunNum = (UInt16)m_fightMyData.GetMatchGunNum();
		}
	}
	public CFightMyUnitData	GetSelfFightMy()
	{
		return m_fightMyData;
	}
	/// <summary>
	/// 设置角色表中角色拥有的现金
	/// </summary>
	/// <param name="ucPos"></param>
	/// <param name="unMoney"></param>
	public	void SetFightRoleMoneyByPos(byte ucPos, UInt32 unMoney)
	{
		// Out-of-range positions are ignored without a write.
		if (ucPos < 0 || ucPos >= m_arrGoldNumCur.Length)
		{
			return;
		}
		m_arrGoldNumCur[ucPos] = unMoney;
	}

	/// <summary>
	/// 指定位置之中，角色是否存在
	/// </summary>
	/// <param name="ucPos"></param>
	/// <returns></returns>
	public	bool IsExistRoomRole(byte ucPos)
	{
		if (ucPos < 0 || ucPos >= m_arrRoleData.Length)
		{
			return false;
		}
		return (null != m_arrRoleData[ucPos]);
	}
	/// <summary>
	/// 获取角色信息
	/// </summary>
	/// <param name="st"></param>
	public	void SyncRoomRoleInfo(Network.stPlayerExtraInfoNotice st)
	{
		// The notice is ignored if its seat position is outside the seat array.
		if (st.ucPos < 0 || st.ucPos >= m_arrRoleData.Length)
		{
			return;
		}
		CFightRoleData role = new CFightRoleData();
		role.ucPos = st.ucPos;
		role.usBlood = st.usBlood;
		role.unGoldNum = st.unGoldNum;
		role.unUserID = st.unUserID;
		role.unCurExpValue = st.unCurExpValue;
		role.ucCurExpLevel = st.ucCurExpLevel;
		role.ucDisplayPos = st.ucDisplayPos;
		role.ucOnlineGiftValue = st.ucOnlineGiftValue;
		role.ucVipType = st.ucVipType;
		role.usGunSeatPropId = st.usGunSeatPropId;
		role.usBloodUpperLimit = st.usBloodUpperLimit;
		role.unBetValue = st.unBetValue;
		role.unActivityScore = st.unActivityScore;
		role.ucBlueDiamondLevel = st.ucBlueDiamondLevel;

		// How the match point and gun count are set depends on the room type: quick matches start
		// at 0 points with the configured bullet count, the grand prix takes its bullet count from
		// XMLGrandPrix, the all-people match uses the notice's own fields, and other rooms have no
		// gun count.
		CommonDefine.ROOM_TYPE unRoomType = GetRoomType();
		switch (unRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
				role.usMatchPoint = 0;
				// The bullet count comes from the quick-match type chosen on the client. If there
				// is no config row, usMatchGunNum keeps its default.
				CXMLFastMatchRoomUnitConfig room = CConfig.XMLFastMatch.GetRoom((int)CData.fight.m_nQuickGameType);
				if(room != null)
				{
					role.usMatchGunNum = (UInt16)room.nBulletNum;
				}
				break;
			case CommonDefine.ROOM_TYPE.ROOM_MATCH:
				role.usMatchPoint = st.usMatchPoint;
				role.usMatchGunNum = (UInt16)CConfig.XMLGrandPrix.nBulletNum;
				break;
			case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
				role.usMatchPoint = st.usAllPeoplePoint;
				role.usMatchGunNum = st.usAllPeopleGunNum;
				break;
			default:
				role.usMatchPoint = st.usMatchPoint;
				role.usMatchGunNum = 0;
				break;
		}
		role.unSecondMoney = st.unSecondMoney;
		role.strName = st.strName;
		// The new role object replaces whatever was in the seat, so a repeated notice for the same
		// seat overwrites and never merges.
		m_arrRoleData[st.ucPos] = role;
		
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncRoomRole", st.ucPos);
	}
	/// <summary>
	/// 获取角色装备配置信息
	/// </summary>
	/// <param name="st"></param>
	public	void SyncRoomRoleEquipInfo(Network.stUseEquipmentNotice st)
	{
		// Equipment can only be applied to a seat that already has a role. A notice for an empty
		// seat is dropped.
		CFightRoleData role = GetFightRoleByPos(st.ucPos);
		if(role == null)
		{
			return;
		}
		role.unUWID = st.unUWID;
		role.unLastTime = st.unLastTime;
		role.usPropID = st.usPropID;
		role.usWearNum = st.usWearNum;
		role.ucLevelNum = st.ucLevelNum;
		role.ucPropUsed = st.ucPropUsed;
		role.usExperienceNum = st.usExperienceNum;

		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncRoomRoleEquip", st.ucPos);
	}
	/// <summary>
	/// 某人离开房间
	/// </summary>
	/// <param name="st"></param>
	public	void SyncRoomRoleLeave(Network.stEscapeNotice st)
	{
		// Clearing the slot makes IsExistRoomRole false for that seat and makes GetFightRoleByPos
		// return null.
		if (st.ucTableNumExtra < 0 || st.ucTableNumExtra >= m_arrRoleData.Length)
		{
			return;
		}
		m_arrRoleData[st.ucTableNumExtra] = null;
		
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncRoomRoleLeave", st.ucTableNumExtra);
	}
	/// <summary>
	/// 会引导变化而变化的广播
	/// </summary>
	/// <param name="st"></param>
	public	void SyncUpdateQuip(Network.stUpdateEquipment st)
	{
		CFightRoleData roleData = GetFightRoleByPos(st.ucPos);
		if (roleData != null)
		{
			// Both values are narrowed to UInt16. No event fires here, unlike
			// SyncRoomRoleEquipInfo.
			roleData.unUWID = (UInt16)st.unWillUseEquipUWID;
			roleData.usPropID = (UInt16)st.unWillUseEquipmentID;
		}
	}
	public bool IsConsumeItemEnough(int nConsumeitemID, int nConsumeitemNum, bool bTip = true)
	{
		// Checks the local seat only. With no role, it reports false and shows no tip.
		CFightRoleData role=CData.fight.GetSelfFightRole();
		if(role == null)
		{
			return false;
		}
		// ID 1 is gems, ID 0 is gold, and any other ID is a bag item. The balances are cast to int
		// before the comparison.
		if(nConsumeitemID == 1)//钻石
		{
			if((int)role.unSecondMoney < nConsumeitemNum)
			{
				if (bTip)
				{
					string strTip = CConfig.CString.GetStr("diamondInsufficient");
					CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, strTip, ()=>{
						CUIPanelContral.ShowUIRechargePanel(RECHARGE_TYPE.GEM);
					},null,null,true,true);
				}
				return false;
			}
		}
		else if(nConsumeitemID == 0)//金币
		{
			if((int)role.unGoldNum < nConsumeitemNum)
			{
				if (bTip)
				{
					string strTip = CConfig.CString.GetStr("strgoldInsufficient");
					CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, strTip, ()=>{
						CUIPanelContral.ShowUIRechargePanel(RECHARGE_TYPE.MONEY);
					},null,null,true,true);
				}
				return false;
			}
		}
		else//道具
		{
			// Bag items are counted through CData.item. A missing item counts as whatever amount
			// GetBagItemNum returns for it.
			int nItemAmount = CData.item.GetBagItemNum(nConsumeitemID);
			if(nItemAmount < nConsumeitemNum)
			{
				if (bTip)
				{
					CUIPanelContral.ShowTipByKey("itemInsufficient");
				}
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 奖励
	/// </summary>
	/// <param name="ucPos"></param>
	/// <param name="nAwardItemID"></param>
	/// <param name="nAwardItemNum"></param>
	public void AwardItem(byte ucPos, UInt32 nAwardItemID, UInt32 nAwardItemNum)
	{
		// Shorthand for a single award with no animation.
		AwardItem(ucPos, nAwardItemID, nAwardItemNum, false, Vector3.zero);
	}
	public void AwardItem(byte ucPos, List<KeyValuePair<UInt32, UInt32>> lstAward, bool bAnimation, Vector3 vPosViewportStart)
	{
		if (lstAward == null)
			return;
		CFightRoleData data = CData.fight.GetFightRoleByPos(ucPos);
		if (data == null)
			return;
		for (int i = 0; i < lstAward.Count; ++i)
		{
			KeyValuePair<UInt32, UInt32> kv = lstAward[i];
			// A pair with both key and value 0 is skipped. A pair with key 0 and a non-zero value
			// is still gold.
			if (kv.Key == 0 && kv.Value == 0)
			{
				continue;
			}
			// Gems and gold are credited for any seat. Bag items are only stored for the local
			// seat, because the bag belongs to this client.
			if (kv.Key == 1)
			{
				data.unSecondMoney += kv.Value;
				SyncUserZS(ucPos);
			}
			else if (kv.Key == 0)
			{
				data.unGoldNum += kv.Value;
				SyncUserMoneyAdd(ucPos, kv.Value);
			}
			else
			{
				if (ucPos == m_ucRoomTablePos)
				{
					CData.item.UpdateItemNum((int)kv.Key, (int)kv.Value);
					EventDispatcher.GameWorld.DispatchEvent("strFightDataSynItem", m_ucRoomTablePos);
				}
			}
		}
		if (bAnimation)
		{
			// The animation event carries the start viewport position and the target cannon's
			// viewport position, which is looked up on the stage.
			EventDispatcher.GameWorld.DispatchEvent("strFightDataGetItem", ucPos, lstAward, vPosViewportStart, CFightStage.singleton.GetCannonViewportPos(ucPos));
		}
	}
	public void AwardItem(byte ucPos, UInt32 nAwardItemID, UInt32 nAwardItemNum,
		bool bAnimation, Vector3 vPosViewportStart)
	{
		// Wraps the single award in a one-entry list so that the list overload does all the
		// crediting.
		List<KeyValuePair<UInt32, UInt32>> lstAward = new List<KeyValuePair<uint, uint>>();
		lstAward.Add(new KeyValuePair<uint, uint>(nAwardItemID, nAwardItemNum));
		AwardItem(ucPos, lstAward, bAnimation, vPosViewportStart);
	}
	/// <summary>
	/// 消耗
	/// </summary>
	/// <param name="ucPos"></param>
	/// <param name="nConsumeitemID"></param>
	/// <param name="nConsumeitemNum"></param>
	public	void ConsumeItem(byte ucPos, int nConsumeitemID, int nConsumeitemNum)
	{
		CFightRoleData data = CData.fight.GetFightRoleByPos(ucPos);
		if(data == null)
		{
			return;
		}
		// Zero or negative amounts are ignored, so the item path never receives a positive number
		// through the negation below.
		if (nConsumeitemNum <= 0)
		{
			return;
		}
		// The role's balance is clamped at 0 instead of wrapping. For example, 30 gems minus 50
		// gives 0.
		if(nConsumeitemID == 1)//钻石
		{
			if((int)data.unSecondMoney < nConsumeitemNum)
			{
				data.unSecondMoney = 0;
			}
			else
			{
				data.unSecondMoney -= (UInt32)nConsumeitemNum;
			}
			SyncUserZS(ucPos);
		}
		else if(nConsumeitemID == 0)//金币
		{
			if((int)data.unGoldNum < nConsumeitemNum)
			{
				data.unGoldNum = 0;
			}
			else
			{
				data.unGoldNum -= (UInt32)nConsumeitemNum;
			}
			// The display array is reduced by the full requested amount, even when the role's gold
			// was clamped.
			SyncUserMoneyDel(ucPos, (UInt32)nConsumeitemNum);
		}
		else//道具
		{
			// Bag items are only reduced for the local seat, by calling UpdateItemNum with a
			// negative amount.
			if(ucPos == m_ucRoomTablePos)
			{
				CData.item.UpdateItemNum(nConsumeitemID, -nConsumeitemNum);
				EventDispatcher.GameWorld.DispatchEvent("strFightDataSynItem", m_ucRoomTablePos);
			}
		}
	}
	/// <summary>
	/// 使用炮台技能－喇叭
	/// </summary>
	/// <param name="usPropID"></param>
	public	void QueryUseItem(UInt16 usPropID)
	{
		// Prop 364 goes out as a release-fish message with throw point 0 instead of a plain
		// use-prop message.
		if(usPropID == 364)
		{
			QueryUseItemHuLu(usPropID, 0);
		}
		else
		{
			Network.CMsgUseProp msg = new Network.CMsgUseProp();
			// The seat is packed into the high nibble of the first byte. For example, seat 2
			// becomes 0x20. SyncUseItem unpacks it with >> 4.
			msg.Create(((byte)(m_ucRoomTablePos << 4)), usPropID, 0, 0, 0);
			Network.NetworkMgr.singleton.SendMsg(msg);
		}
	}
	/// <summary>
	/// 收到角色使用技能(广播)
	/// </summary>
	/// <param name="st"></param>
	public	void SyncUseItem(Network.stUseProp st)
	{
		// Every prop except IDs 0 and 1 uses up one unit from the seat that used it.
		if (st.usPropID != 1 && st.usPropID != 0)
		{
			// Example: ucPosResult 0x30 >> 4 gives seat 3.
			ConsumeItem((byte)(st.ucPosResult >> 4), st.usPropID, 1);
		}
		// Props 309/409 and 310/410 each play their own sound cue before the event fires.
		if(st.usPropID == 309 ||
			st.usPropID == 409)
		{
			CSoundManager.singleton.PlayEffect("ice_ready");
		}
		else if(st.usPropID == 310 ||
			st.usPropID == 410)
		{
			CSoundManager.singleton.PlayEffect("by_research");
		}
		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncUseItem", st);
	}
	/// <summary>
	/// 新手引导時做的假广播
	/// </summary>
	public void SyncUseItemByNewbieGuide()
	{
		// A local-only notice for the tutorial: the local seat in the high nibble, prop 310, and
		// no server round trip and no item consumed.
		Network.stUseProp st = new Network.stUseProp();
		st.ucPosResult = (byte)(CData.fight.m_ucRoomTablePos << 4);
		st.usPropID = 310;
		st.usExtraDataA = 0;
		st.usExtraDataB = 0;
		st.usExtraDataC = 0;

		if (st.usPropID == 309 ||
			st.usPropID == 409)
		{
			CSoundManager.singleton.PlayEffect("ice_ready");
		}
		else if (st.usPropID == 310 ||
			st.usPropID == 410)
		{
			CSoundManager.singleton.PlayEffect("by_research");
		}
		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncUseItem", st);
	}
	/// <summary>
	/// 葫芦娃消息
	/// </summary>
	/// <param name="usPropID"></param>
	public	void QueryUseItemHuLu(UInt16 usPropID, byte ucThrowPoint)
	{
		Network.CMsgReleaseFish msg = new Network.CMsgReleaseFish();
		// The local seat, the prop and the throw point are sent. The two zero fields carry no data
		// here.
		msg.Create(m_ucRoomTablePos, 0, 0, usPropID, ucThrowPoint);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	/// <summary>
	/// 收到葫芦娃
	/// </summary>
	/// <param name="st"></param>
	public	void SyncUseItemHuLu(Network.stReleaseFish st)
	{
		// Only error type 0 is treated as success. Any other value is ignored without an event.
		if(st.ucErrorType == 0)
		{
			if(st.usUseID != 1 && st.usUseID != 0)
			{
				ConsumeItem(st.ucPos, st.usUseID, 1);
			}
			CSoundManager.singleton.PlayEffect("by_research");
			EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncUseItemHuLu", st);
		}
	}
	/// <summary>
	/// 购买扣金币的技能
	/// </summary>
	/// <param name="usBuyPropID"></param>
	public	void QueryBuyProp(UInt16 usBuyPropID)
	{
		Network.CMsgBuyProp msg = new Network.CMsgBuyProp();
		// Buys one unit of the given prop for the local seat. The server's reply arrives at
		// SyncBuyProp.
		msg.Create(0, m_ucRoomTablePos, 1, usBuyPropID, 0);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	/// <summary>
	/// 收到购买道具
	/// </summary>
	/// <param name="st"></param>
	public	void SyncBuyProp(Network.stBuyProp st)
	{
		// The bought prop is added to the bag only for the local player. The cost is deducted from
		// the buyer's gold for any seat.
		if(st.ucPos == m_ucRoomTablePos)
		{
			CData.item.UpdateItemNum(st.usBuyPropID, 1);
		}
		// Item ID 1 is passed here, and ConsumeItem treats ID 1 as gems, so the cost is taken from
		// the gem balance.
		ConsumeItem(st.ucPos, 1, st.usCostMoney);
		
		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncBuyprop", st);
	}
	/// <summary>
	/// 是否自己被锁定
	/// </summary>
	/// <returns></returns>
	public	bool IsInGunStatueLock()
	{
		CFightRoleData data = GetSelfFightRole();
		// Tests whether the lock status code is in the local role's status list. There is no role,
		// the result is false.
		return data != null && data.lstGunStatus.Contains(GUNBASE_LOCKFISH_STATUS);
	}
	public	uint GetGunStatueGoldConsume()
	{
		// With a berserk status, the gold cost comes from that skill's config. Berserk 1 is
		// checked first. A role with neither status yields 0.
		CFightRoleData data = GetSelfFightRole();
		if(data != null)
		{
			int nGoldConsume = 0;
			if(data.lstGunStatus.Contains(CFightData.GUNBASE_KUANGBAO1_STATUS))
			{
				CXMLSkillUnitConfig skillCfg = CConfig.XMLSkill.GetSkillConfigBySkillID(CConfig.Config.GetKuangBaoSkillID1());
				if(skillCfg != null)
				{
					nGoldConsume = skillCfg.nGoldConsume;
				}
			}
            else if (data.lstGunStatus.Contains(GUNBASE_KUANGBAO2_STATUS))
            {
                CXMLSkillUnitConfig skillCfg = CConfig.XMLSkill.GetSkillConfigBySkillID(CConfig.Config.GetKuangBaoSkillID2());
                if (skillCfg != null)
                {
                    nGoldConsume = skillCfg.nGoldConsume;
                }
            }
			return (uint)nGoldConsume;
		}
		// With no local role, the result is 1. CanShot only treats costs above 1 as a real
		// consumption.
		return 1;
	}
	/// <summary>
	/// 是否锁定双管枪
	/// </summary>
	/// <returns></returns>
	public	bool IsInGunStatueLockDoubleShot()
	{
		CFightRoleData data = GetSelfFightRole();
		return data != null && data.lstGunStatus.Contains(GUNBASE_DOUBLESHOT_STATUS);
	}
	/// <summary>
	/// 是否锁定连射枪
	/// </summary>
	/// <returns></returns>
	public	bool IsInGunStatueLockTribleShot()
	{
		CFightRoleData data = GetSelfFightRole();
		return data != null && data.lstGunStatus.Contains(GUNBASE_TRIBLESHOT_STATUS);
	}
	/// <summary>
	/// 是否锁定狂暴枪
	/// </summary>
	/// <returns></returns>
	public	bool IsInGunStatueLockKuangBaoShot()
	{
		// True if either berserk status is active on the local role.
		return IsInGunStatueLockKuangBaoShot1() || IsInGunStatueLockKuangBaoShot2();
	}
	public	bool IsInGunStatueLockKuangBaoShot1()
	{
		CFightRoleData data = GetSelfFightRole();
		return data != null && data.lstGunStatus.Contains(GUNBASE_KUANGBAO1_STATUS);
	}
    public bool IsInGunStatueLockKuangBaoShot2()
    {
        CFightRoleData data = GetSelfFightRole();
        return data != null && data.lstGunStatus.Contains(GUNBASE_KUANGBAO2_STATUS);
    }
	/// <summary>
	/// 枪台状态开启
	/// </summary>
	/// <param name="st"></param>
	public	void SyncGunStatueAppear(Network.stGunStatusApperNotice st)
	{
		// The two top bits of unExtraData hold the seat and bits 23 to 29 hold the status. For
		// example, 0x83000000 gives seat 2 and status 6.
		int nRealPos = (int)(st.unExtraData >> 30);
		int nGunStatueID = (int)((st.unExtraData & 0x3FFFFFFF) >> 23);
		CFightRoleData data = GetFightRoleByPos((byte)nRealPos);
		if(data == null)
		{
			return;
		}
		// Removing before adding keeps each status in the list once, even if the same notice
		// arrives twice.
		data.lstGunStatus.Remove(nGunStatueID);
		data.lstGunStatus.Add(nGunStatueID);

        EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncGunStatusAppearNotice", nRealPos, nGunStatueID);
	}
	/// <summary>
	/// 枪台状态消失
	/// </summary>
	/// <param name="st"></param>
	public	void SyncGunStatueDisAppear(Network.stGunStatusDisapperNotice st)
	{
		CFightRoleData data = GetFightRoleByPos(st.ucPos);
		if(data == null)
		{
			return;
		}
		// Removing a status that is not in the list has no effect, but the event still fires.
		data.lstGunStatus.Remove((int)st.ucRemoveGunStatus);

		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncGunStatusDisappearNotice", st.ucPos, st.ucRemoveGunStatus);
	}

	/// <summary>
	/// 在新手引导过程中产生的假广播
	/// </summary>
	public void SyncGunStatueAppearByNewbieGuide()
	{
		// Tutorial-only: adds the lock status to the local seat exactly as a server notice would,
		// and then fires the same event.
		CFightRoleData data = GetFightRoleByPos(m_ucRoomTablePos);
		if (data == null)
		{
			return;
		}
		data.lstGunStatus.Remove(CFightData.GUNBASE_LOCKFISH_STATUS);
		data.lstGunStatus.Add(CFightData.GUNBASE_LOCKFISH_STATUS);

		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncGunStatusAppearNotice", (int)m_ucRoomTablePos, CFightData.GUNBASE_LOCKFISH_STATUS);
	}

	/// <summary>
	/// 新手引导过程中假广播
	/// </summary>
	public void SyncGunStatueDisAppearByNewbieGuide()
	{
		CFightRoleData data = GetFightRoleByPos(m_ucRoomTablePos);
		if (data == null)
		{
			return;
		}
		data.lstGunStatus.Remove(CFightData.GUNBASE_LOCKFISH_STATUS);

		// The status is cast to byte so listeners get the same argument types as from
		// SyncGunStatueDisAppear.
		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncGunStatusDisappearNotice", m_ucRoomTablePos, (byte)CFightData.GUNBASE_LOCKFISH_STATUS);
	}

	/// <summary>
	/// 冰冻鱼
	/// </summary>
	/// <param name="usShotID"></param>
	/// <param name="lstFish"></param>
	public	void QueryFishFreeze(UInt16 usShotID, List<Network.stShotNetSubDeadFishInfo> lstFish)
	{
		// Freezing sends two messages in this order: the freeze itself, then the net carrying the
		// list of hit fish.
		Network.CMsgFreeze msg = new Network.CMsgFreeze();
		msg.Create(m_ucRoomTablePos, usShotID, 0);
		Network.NetworkMgr.singleton.SendMsg(msg);

		Network.CMsgFreezeNet msg1 = new Network.CMsgFreezeNet();
		msg1.Create(m_ucRoomTablePos, usShotID, lstFish);
		Network.NetworkMgr.singleton.SendMsg(msg1);
	}
	/// <summary>
	/// 改变倍率
	/// </summary>
	/// <param name="unBetValue"></param>
	public	void QueryChangeBet(UInt32 unBetValue)
	{
		Network.CMsgChangeBet msg = new Network.CMsgChangeBet();
		// Only a request is sent here. The local bet changes when SyncChangeBet arrives.
		msg.Create(m_ucRoomTablePos, unBetValue);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	/// <summary>
	/// 收到改变倍率
	/// </summary>
	/// <param name="st"></param>
	public	void SyncChangeBet(Network.stChangeBet st)
	{
		// The event fires even when the seat is empty, so listeners must handle a missing role.
		CFightRoleData roleData = GetFightRoleByPos(st.ucPos);
		if (roleData != null)
		{
			roleData.unBetValue = st.unBetValue;
		}
		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncChangeBet", st.ucPos);
	}
	/// <summary>
	/// 电鱼
	/// </summary>
	/// <param name="usShotID"></param>
	/// <param name="lstFish"></param>
	public	void QueryElectricFish(UInt16 usShotID, List<Network.stShotNetSubDeadFishInfo> lstFish)
	{
		// Fixed item type 323 with zero bet, virtual position and circle count. Only the shot ID
		// and the fish list change between calls.
		UInt16 usFireItenTypeID = 323;
		UInt32 unBetValue = 0;
		byte ucVirtualPos = 0;
		UInt32 nCirNum = 0;
		Network.CMsgElectricFish msg = new Network.CMsgElectricFish();
		msg.Create(m_ucRoomTablePos, usFireItenTypeID, unBetValue, usShotID, ucVirtualPos, nCirNum, lstFish);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	public	void OnSyncElectricNet(Network.stShotNet stElectricNet)
	{
		if (stElectricNet == null)
		{
			return;
		}
		// Processes the local player's electric chain. SyncFishDead runs with bElectric set, so
		// electric fish in the list do not start another electric query.
		EventDispatcher.GameWorld.DispatchEvent("fightDataQueryElectricNetDead");
		SyncFishDead(stElectricNet, true, false);
		if (stElectricNet.ucPos == m_ucRoomTablePos)
		{
			if (m_fightMyData != null)
			{
				m_fightMyData.SetMatchPoint(stElectricNet.usCurMatchPoint);
				m_fightMyData.SetMatchGunNum(stElectricNet.usCurMatchShotNum);
                m_fightMyData.UpdateShootNetData(stElectricNet);
			}
		}
	}
	public	void SyncElectricNet(Network.stShotNet st)
	{
		// For other seats' electric nets, only the removal event for their bullet and the display
		// money are updated here. No fish are settled through SyncFishDead.
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncElectricNet", st);
		//多人发射炸弹的时候，非爆炸的当前用户的同服务器的广播
		if (st.ucPos != m_ucRoomTablePos)
		{
			EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotDead", st.ucPos, st.usShotID);
		}
		CData.fight.SetFightRoleMoneyByPos(st.ucPos, (uint)st.unMoney);
        
        EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotNet", st);
	}
	/// <summary>
	/// 炸鱼
	/// </summary>
	/// <param name="usShotID"></param>
	/// <param name="lstFish"></param>
	public void QueryBombFishByDanTou(UInt16 usPropID, UInt16 usShotID, List<Network.stShotNetSubDeadFishInfo> lstFish)
	{
		// The bomb is sent with the prop ID of the warhead used, instead of the fixed 321 in
		// QueryBombFish below.
		UInt32 unBetValue = 0;
		byte ucVirtualPos = 0;
		UInt32 nCirNum = 0;
		Network.CMsgBombFish msg = new Network.CMsgBombFish();
		msg.Create(m_ucRoomTablePos, usPropID, unBetValue, usShotID, ucVirtualPos, nCirNum, lstFish);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}

	public	void QueryBombFish(UInt16 usShotID, List<Network.stShotNetSubDeadFishInfo> lstFish)
	{
		// Fixed item type 321. The other fields are zero, as in QueryElectricFish.
		UInt16 usFireItenTypeID = 321;
		UInt32 unBetValue = 0;
		byte ucVirtualPos = 0;
		UInt32 nCirNum = 0;
		Network.CMsgBombFish msg = new Network.CMsgBombFish();
		msg.Create(m_ucRoomTablePos, usFireItenTypeID, unBetValue, usShotID, ucVirtualPos, nCirNum, lstFish);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	/// <summary>
	/// 炸弹艇
	/// </summary>
	/// <param name="st"></param>
	public	void SyncBombNet(Network.stShotNet st)
	{
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncBombNet", st);
		//多人发射炸弹的时候，非爆炸的当前用户的同服务器的广播
		if (st.ucPos != m_ucRoomTablePos)
		{
			EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotDead", st.ucPos, st.usShotID);
		}
		// With bBomb set, bomb fish in the list do not start another bomb query.
		SyncFishDead(st, false, true);
		if (st.ucPos == m_ucRoomTablePos)
		{
			if (m_fightMyData != null)
			{
				m_fightMyData.SetMatchPoint(st.usCurMatchPoint);
				m_fightMyData.SetMatchGunNum(st.usCurMatchShotNum);
                m_fightMyData.UpdateShootNetData(st);
			}
		}
		CFightRoleData roleData = CData.fight.GetFightRoleByPos(st.ucPos);
		if (roleData == null)
		{
			return;
		}
		// The display money only follows the server amount when the seat has a role.
		CData.fight.SetFightRoleMoneyByPos(st.ucPos, (uint)st.unMoney);
        
        EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotNet", st);
	}
	void SyncFishDead(Network.stShotNet st, bool bElectric, bool bBomb)
	{
		// Returns early for a null notice, a null fish list or an empty seat, so no award events
		// fire in those cases.
		if (st == null)
		{
			return;
		}
		if (st.lstInfo == null)
		{
			return;
		}
		CFightRoleData role = GetFightRoleByPos(st.ucPos);
		if (role == null)
		{
			return;
		}
		// Clears the position of a previous special-catch display before this batch of fish is
		// settled.
		EventDispatcher.GameWorld.DispatchEvent("fightDataSyncYWDJNetClearPos");

		// Return-rate dilution applies only to these room types.
		bool bBigAward = false;
		CommonDefine.ROOM_TYPE eRoomType = GetRoomType();
		switch (eRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
			case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_MATCH:
			case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
			case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
				bBigAward = true;
				break;
		}

		bool bShakeScreen = false;
		bool bYWDJShow = false;
		UInt32 nTotalAward = 0;
		UInt32 nTotalBet = 0;
		foreach (Network.stShotNetSubDeadFishInfo info in st.lstInfo)
		{
			CFishVisualUnitConfig data = CConfig.FishVisual.GetData(info.usFishType);
			if (data == null)
			{
				continue;
			}
			// An electric fish caught by an ordinary shot starts the electric query. Inside an
			// electric net, bElectric stops a chain from starting again.
			if (!bElectric && info.usFishType == CStageDefine.ELECTRIC_FISH_TYPE)
			{
				EventDispatcher.GameWorld.DispatchEvent("fightDataQueryElectricNet", info.unFishMainID, info.ucFishSubID);

				CSoundManager.singleton.PlayEffect("hit_lightning");
			}
			if (!bBomb && info.usFishType == CStageDefine.BOMB_FISH_TYPE)
			{
				EventDispatcher.GameWorld.DispatchEvent("fightDataQueryBombNet", info.unFishMainID, info.ucFishSubID);
			}
			UInt32 nAward=0;
			//返奖率稀释
			if(bBigAward)
			{
				// Only quality-2 fish in dilution rooms keep back part of their award. Other fish
				// pay bet times gold in full.
				if (data.nQuality == 2)
				{
					// Example: bet 10, gold 50 and rate 0.1 give a kept share of floor(50) = 50
					// and an award of 500 - 50 = 450.
					int nAwardStay = Mathf.FloorToInt(st.usBetValue * data.nGoldNum * CStageDefine.FIGHT_FISH_AWARD_RATE);
					nAward = (UInt32)(st.usBetValue * data.nGoldNum - nAwardStay);
				}
				else
				{
					nAward = (UInt32)(st.usBetValue * data.nGoldNum);
				}
			}
			else
			{
				nAward = (UInt32)(st.usBetValue * data.nGoldNum);
			}

			int nPropID1 = 0;
			int nPropNum1 = 0;
			int nPropID2 = 0;
			int nPropNum2 = 0;
			UInt16 usExtraGoldNum = 0;
			UInt32 unFixGlodNum = 0;
			// Only the first extra record is read. It holds two prop slots, an extra gold amount
			// and a fixed gold amount.
			if(info.lstInfoExtra != null && info.lstInfoExtra.Count > 0)
			{
				Network.stShotNetSubDeadFishInfoExtra extra = info.lstInfoExtra[0];
				if(extra != null)
				{
					nPropID1 = extra.arrPropID[0];
					nPropNum1 = extra.arrPropNum[0];
					nPropID2 = extra.arrPropID[1];
					nPropNum2 = extra.arrPropNum[1];
					if (extra.usExtraGoldNum != 0)
					{
						usExtraGoldNum = extra.usExtraGoldNum;
					}
					if (extra.unFixGlodNum != 0)
					{
						unFixGlodNum = extra.unFixGlodNum;
					}
				}
			}
			// Extra gold is added first. A non-zero fixed gold amount then replaces the whole
			// award. For example, 450 plus 20 extra with a fixed 300 gives 300.
			if (usExtraGoldNum != 0)//算上额外奖励
			{
				nAward += usExtraGoldNum;
			}
			if (unFixGlodNum != 0)
			{
				nAward = unFixGlodNum;
			}
			// The total bet adds the shot's bet once for each dead fish. For example, 3 fish at
			// bet 10 give 30.
			nTotalAward = nTotalAward + nAward;
			nTotalBet = nTotalBet + st.usBetValue;
			if(data.nYWDJFlag != 0)
			{
				bYWDJShow = true;
			}
			// Quality 2 and above with a non-zero award shakes the screen and shows the wheel-gold
			// display for this fish.
			if(data.nQuality >= 2 && nAward != 0)//获得金币掉落鱼
			{
				bShakeScreen = true;
				EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncZhuanPanGold", st.ucPos, nAward);
			}
			if(data.nShake != 0)
			{
				bShakeScreen = true;
			}
			//转盘中道具抽取
			if ( (nPropID1 != 0) && (nPropNum1 != 0) )
			{
				// Only props 606, 607 and 608 with a positive count start the wheel-bullet event.
				// Each of the two slots is checked on its own.
				if(nPropID1 == 606 || 
					nPropID1 == 607 || 
					nPropID1 == 608)
				{
					if (nPropNum1 > 0) 
					{
						EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncZhuanPanBullet", st.ucPos, nPropID1);
					}
				}
			}
			if ( (nPropID2 != 0) && (nPropNum2 != 0) )
			{
				if(nPropID2 == 606 || 
					nPropID2 == 607 || 
					nPropID2 == 608)
				{
					if (nPropNum2 > 0) 
					{
						EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncZhuanPanBullet", st.ucPos, nPropID2);
					}
				}
			}


			// One event per fish carries everything the stage needs to show the catch. bYWDJShow
			// stays true for the rest of the batch once any fish sets it.
			EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotNetDead", 
				st.ucPos, st.usBetValue, info.usFishType, 
				info.unFishMainID, info.ucFishSubID, nAward, data.nGoldNum, nPropID1, nPropNum1, nPropID2, nPropNum2, 
				bElectric, bBomb, bYWDJShow);

		}
		// The role's gold ends up at the server's unMoney whatever total was added just before.
		role.unGoldNum += nTotalAward;
		role.unGoldNum = (uint)st.unMoney;
		//大钱奖励
		if(nTotalAward >= CStageDefine.TAI_BANG_LE_GOLD && nTotalBet >= CStageDefine.TAI_BANG_LE_BET)
		{
			// The big-payout display needs both totals to reach the configured thresholds, and is
			// only used for electric and bomb nets.
			if (bElectric || bBomb)
			{
				bShakeScreen = true;
				EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncTaiBangLe", st.ucPos, nTotalAward);
			}
		}
		// Electric and bomb nets always shake the screen.
		if (bElectric || bBomb)
		{
			bShakeScreen = true;
		}
		if (bShakeScreen)
		{
			EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncSkane");
		}
	}
	/// <summary>
	/// 使用技能
	/// </summary>
	/// <param name="ucPos"></param>
	/// <param name="ucSkillId"></param>
	/// <param name="ucIfExtraShotInfo"></param>
	public	void QueryUseSkillReq(byte ucPos, byte ucSkillId, byte ucIfExtraShotInfo = 0)
	{
		// Sends the seat, the skill and whether extra shot info follows. The result arrives at
		// SyncUseSkill.
		Network.CMsgUseSkillReq msg = new Network.CMsgUseSkillReq();
		msg.Create(ucPos, ucSkillId, ucIfExtraShotInfo);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	public	void SyncUseSkill(Network.stUseSkillNotice st)
	{
		CFightRoleData role = GetFightRoleByPos(st.ucPos);
		if (role == null)
		{
			return;
		}
		CXMLSkillUnitConfig skill = CConfig.XMLSkill.GetSkillConfigBySkillID(st.ucSkillID);
		if (skill == null)
		{
			return;
		}
		// The skill's configured cost is taken from the seat: ID 0 is gold, 1 is gems, anything
		// else is a bag item.
		ConsumeItem(st.ucPos, skill.nConsumeitemID, skill.nConsumeitemNum);
		EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncUseSkill", st);
	}
	/// <summary>
	/// 跑马灯
	/// </summary>
	/// <param name="notice"></param>
	public	void AddBroadcastMsg(Network.stBullNotice notice)
	{
		// Copies three fields into a new notice before queueing it, so later changes to the
		// incoming object do not reach the queue.
		Network.stBullNotice broadcastMsg = new Network.stBullNotice();
		broadcastMsg.strContent = notice.strContent;
		broadcastMsg.ucVipType = notice.ucVipType;
		broadcastMsg.ucPlatformVipLev = notice.ucPlatformVipLev;
		m_broadcastMsg.Enqueue(broadcastMsg);
	}
	/// <summary>
	/// 小喇叭
	/// </summary>
	/// <param name="notice"></param>
	public	void AddTrumpetMsg(Network.stSyncCurPlayerMessageInfo notice)
	{
		// When the trumpet queue already holds 100 entries, the oldest one is dropped before the
		// new one is added.
		if(m_trumpetMsg.Count >= 100)
		{
			m_trumpetMsg.Dequeue();
		}
		Network.stSyncCurPlayerMessageInfo trumpetMsg = new Network.stSyncCurPlayerMessageInfo();
		trumpetMsg.m_uCurNum = notice.m_uCurNum;
		trumpetMsg.name = notice.name;
		trumpetMsg.vipLevel = notice.vipLevel;
		trumpetMsg.platformVipLevel = notice.platformVipLevel;
		trumpetMsg.platformVipType = notice.platformVipType;
		trumpetMsg.content = notice.content;
		trumpetMsg.characterId = notice.characterId;
		trumpetMsg.m_unSex = notice.m_unSex;
		m_trumpetMsg.Enqueue(trumpetMsg);
	}
	/// <summary>
	/// 跑马灯
	/// </summary>
	/// <returns></returns>
	public	bool HasBroadcastMsg()
	{
		return (m_broadcastMsg.Count > 0);
	}
	/// <summary>
	/// 跑马灯
	/// </summary>
	/// <returns></returns>
	public	Network.stBullNotice GetBroadcastMsg()
	{
		// Returns null when the queue is empty. Otherwise it removes the message and returns it.
		if(m_broadcastMsg.Count <= 0)
		{
			return null;
		}
		Network.stBullNotice msg = m_broadcastMsg.Dequeue();
		return msg;
	}
	/// <summary>
	/// 小喇叭
	/// </summary>
	/// <returns></returns>
	public	bool HasTrumpetMsg()
	{
		return (m_trumpetMsg.Count > 0);
	}
	/// <summary>
	/// 小喇叭
	/// </summary>
	/// <returns></returns>
	public	Network.stSyncCurPlayerMessageInfo GetTrumpetMsg()
	{
		// Same dequeue-or-null pattern as GetBroadcastMsg.
		if(m_trumpetMsg.Count <= 0)
		{
			return null;
		}
		Network.stSyncCurPlayerMessageInfo msg = m_trumpetMsg.Dequeue();
		return msg;
	}
	/// <summary>
	/// 回大厅
	/// </summary>
	public void QueryReturnLobby()
	{
        /// 超过重试次数则直接回大厅
		if (m_nQueryReturnLobbyAmount++ > MAX_QUERY_RETURN_LOBBY_AMOUT) 
		{
			// The post-increment compares the old count. Starting from 0, the first six calls send
			// a request, and the seventh takes this branch and leaves without waiting for the
			// server.
			m_nQueryReturnLobbyAmount = 0;
			this.SyncReturnLobby();
			return;
		}

		// Sends the return request. The server's reply then calls SyncReturnLobby, which resets
		// the retry count.
		Network.CMsgReturnLobby msg = new Network.CMsgReturnLobby();
		msg.Create();
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	/// <summary>
	/// 收到回大厅
	/// </summary>
	public	void SyncReturnLobby()
	{
		// The retry count is reset, but the scene only changes while a fight scene is loaded, so a
		// late reply outside the fight does nothing else.
		m_nQueryReturnLobbyAmount = 0;
		if(Singleton<CSceneManager>.singleton.IsInFightScene())
		{
			Singleton<CSceneManager>.singleton.LoadSocialScene(CSceneManager.PortType.NetPort);
            CData.playerInfo.LoginLobbyServer();
		}
	}
	/// <summary>
	/// 收到被踢
	/// </summary>
	/// <param name="nType"></param>
	public	void SyncKickOut(int nType)
	{
		// Kick type 3 returns to the lobby without a dialog. Every other type shows the common
		// kick text and returns once it is confirmed.
		string str = string.Empty;
		switch(nType)
		{
			case 3:
				{
					SyncReturnLobby();
					return;
				}
			default:
				{
					str = CConfig.CString.GetStr("strFightDataKickCommon");
				}
				break;
		}
		// The confirm callback OnConfirmKickOut runs SyncReturnLobby.
		CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, str, OnConfirmKickOut, null, null, false, false);
	}
	void OnConfirmKickOut()
	{
		this.SyncReturnLobby();
	}
	public int nMatchShoot
	{
		// The setter clamps at 0. For example, setting -1 stores 0, so the match-shot decrement in
		// SyncShot never goes negative.
		get { return m_nMatchShoot; }
		set{
			m_nMatchShoot = value;
			if (m_nMatchShoot < 0)
			{
				m_nMatchShoot = 0;
			}
		}
	}
	/// <summary>
	/// 更新奖金赛的排名信息
	/// </summary>
	public void UpdateMatchRankData(Network.stMatchRankInfo st)
	{
		// A null notice is ignored. The stored rank object and its three sub-records are created
		// on first use and then updated in place.
		if (st == null)
		{
			return;
		}
		if (matchRankInfoData == null)
		{
			matchRankInfoData = new CMatchRankInfoData();
		}
		matchRankInfoData.nAppearMatchRank = st.ucAppearMatchRank;
		if (matchRankInfoData.subPlayerInfoOne == null)
		{
			matchRankInfoData.subPlayerInfoOne = new CMatchRankInfoSubData();
		}
		// The top three players are copied field by field, with the widths cast to int.
		matchRankInfoData.subPlayerInfoOne.strPlayerName = st.subPlayerInfoOne.strPlayerName;
		matchRankInfoData.subPlayerInfoOne.nVipLevel = (int)st.subPlayerInfoOne.usVipLevel;
		matchRankInfoData.subPlayerInfoOne.nBlueDiamondLevel = (int)st.subPlayerInfoOne.usBlueDiamondLevel;
		matchRankInfoData.subPlayerInfoOne.nBlueDiamondType = (int)st.subPlayerInfoOne.ucBlueDiamondType;
		if (matchRankInfoData.subPlayerInfoTwo == null)
		{
			matchRankInfoData.subPlayerInfoTwo = new CMatchRankInfoSubData();
		}
		matchRankInfoData.subPlayerInfoTwo.strPlayerName = st.subPlayerInfoTwo.strPlayerName;
		matchRankInfoData.subPlayerInfoTwo.nVipLevel = (int)st.subPlayerInfoTwo.usVipLevel;
		matchRankInfoData.subPlayerInfoTwo.nBlueDiamondLevel = (int)st.subPlayerInfoTwo.usBlueDiamondLevel;
		matchRankInfoData.subPlayerInfoTwo.nBlueDiamondType = (int)st.subPlayerInfoTwo.ucBlueDiamondType;
        if (matchRankInfoData.subPlayerInfoThree == null)
		{
			matchRankInfoData.subPlayerInfoThree = new CMatchRankInfoSubData();
		}
		matchRankInfoData.subPlayerInfoThree.strPlayerName = st.subPlayerInfoThree.strPlayerName;
		matchRankInfoData.subPlayerInfoThree.nVipLevel = (int)st.subPlayerInfoThree.usVipLevel;
		matchRankInfoData.subPlayerInfoThree.nBlueDiamondLevel = (int)st.subPlayerInfoThree.usBlueDiamondLevel;
		matchRankInfoData.subPlayerInfoThree.nBlueDiamondType = (int)st.subPlayerInfoThree.ucBlueDiamondType;

		matchRankInfoData.nCurSelfRank = st.usCurSelfRank;
		// Copies exactly 12 ranks and 15 rank points. The config-side arrays must be at least that
		// long.
		for (int i = 0; i < 12; i++)
		{
			matchRankInfoData.arrRank[i] = st.arrRank[i];
		}
		for (int i = 0; i < 15; i++)
		{
			matchRankInfoData.arrRankPoint[i] = st.arrRankPoint[i];
		}
		matchRankInfoData.strPlayerNameChampion = st.strPlayerNameChampion;
		matchRankInfoData.unChampionPoint = st.unChampionPoint;
	}
    
	public void UpdateMatchEndData(Network.stMatchUserEndNotice st)
	{
		if (st == null)
		{
			return;
		}
		// Only the local seat's end notice is stored. Notices for other seats are ignored.
		if (st.ucPos != CData.fight.m_ucRoomTablePos)
		{
			return;
		}
		if (matchEndData == null)
		{
			matchEndData = new CMatchUserEndNoticeData();
		}
		matchEndData.ucPos = st.ucPos;
		matchEndData.usVipAdditionCoeff = st.usVipAdditionCoeff;
		matchEndData.usGunBetAdditionCoeff = st.usGunBetAdditionCoeff;
		matchEndData.usGemAwardNum = st.usGemAwardNum;
		matchEndData.unMatchPoint = st.unMatchPoint;
		matchEndData.unCurRank = st.unCurRank;
		matchEndData.unCurWeekMatchPoint = st.unCurWeekMatchPoint;
		matchEndData.usSignupAdditionCoeff = st.usSignupAdditionCoeff;
		int matchPoint = (int)CData.fight.matchEndData.unMatchPoint;
		// Each coefficient is divided by 10 and then used as a percent. For example, 200, 100 and
		// 50 give 20%, 10% and 5%, a factor of 1.35.
		int gunbetadditionCoeff = CData.fight.matchEndData.usGunBetAdditionCoeff / 10;
		int vipAdditionCoeff = CData.fight.matchEndData.usVipAdditionCoeff / 10;
		int signUpAdditionCoeff = CData.fight.matchEndData.usSignupAdditionCoeff / 10;
		float floatValue1 = gunbetadditionCoeff * 0.01f + vipAdditionCoeff * 0.01f + signUpAdditionCoeff * 0.01f + 1f;
		// If the factor is about 1, the raw point is kept. Otherwise, 1000 points times 1.35
		// becomes 1350, truncated to int.
		if (! Mathf.Approximately(floatValue1, 1f))
		{
			float floatValue2 = (int)CData.fight.matchEndData.unMatchPoint * floatValue1;
			matchPoint = (int)floatValue2;
		}
		// Keeps the highest boosted match point seen, which OnShoot uses in the all-people tips.
		if (m_fightMyData != null)
		{
			if (m_fightMyData.unMaxMatchPoint < matchPoint)
			{
				m_fightMyData.unMaxMatchPoint = (uint)matchPoint;
			}
		}
	}

    /// <summary>
    /// 奬金賽新增任務Start
    /// </summary>
    /// <param name="st"></param>
    public void UpdateMatchTaskStartData(Network.stMatchTaskStart st)
    {
        if (st == null)
        {
            return;
        }
        // As with the end notice, only the local seat's task is stored.
        if (st.ucPos != CData.fight.m_ucRoomTablePos)
        {
            return;
        }
        if (matchTaskStartData == null)
        {
            matchTaskStartData = new CMatchTaskStartData();
        }
        matchTaskStartData.ucPos = st.ucPos;
        matchTaskStartData.usTimeLimit = st.usTimeLimit;
        // Copies four kill-type and kill-count pairs.
        for (int i = 0; i < 4; ++i)
        {
            matchTaskStartData.arrKillType[i] = st.arrKillType[i];
            matchTaskStartData.arrKillNum[i] = st.arrKillNum[i];
        }

        matchTaskStartData.unRewardPointNum = st.unRewardPointNum;
        matchTaskStartData.unStartTaskTollFrameIndex = st.unStartTaskTollFrameIndex;
        // The sound plays and the task-start event fires after the data is stored, so listeners
        // can read matchTaskStartData.
        CSoundManager.singleton.PlayEffect("by_taskAppear");
        EventDispatcher.GameWorld.DispatchEvent("event_big_reward_match_random_task_start");
    }

    /// <summary>
    /// 奬金賽新增任務Finish
    /// </summary>
    /// <param name="st"></param>
    public void UpdateMatchTaskFinishData(Network.stMatchTaskFinish st)
    {
        if (st == null)
        {
            return;
        }
        // Only the local seat's task result is stored, and then the finish event fires.
        if (st.ucPos != CData.fight.m_ucRoomTablePos)
        {
            return;
        }
        if (matchTaskFinishData == null)
        {
            matchTaskFinishData = new CMatchTaskFinishData();
        }
        matchTaskFinishData.ucPos = st.ucPos;
        matchTaskFinishData.ucResultFlag = st.ucResultFlag;
        matchTaskFinishData.unAddMatchPointNum = st.unAddMatchPointNum;
        EventDispatcher.GameWorld.DispatchEvent("event_big_reward_match_random_task_finish");
    }

    /// <summary>
    /// 更新全民赛的排名信息
    /// </summary>
    public void UpdateAllPeopleMatchRankData(Network.stAllPeopleMatchRankInfo st)
    {
        if (st == null)
        {
            return;
        }
		// Same layout as UpdateMatchRankData, without the champion fields.
		if (allPeopleMatchRankInfoData == null)
		{
			allPeopleMatchRankInfoData = new CAllPeopleMatchRankInfoData();
		}
		allPeopleMatchRankInfoData.nAppearMatchRank = st.ucAppearMatchRank;
		if (allPeopleMatchRankInfoData.subPlayerInfoOne == null)
		{
			allPeopleMatchRankInfoData.subPlayerInfoOne = new CMatchRankInfoSubData();
		}
		allPeopleMatchRankInfoData.subPlayerInfoOne.strPlayerName = st.subPlayerInfoOne.strPlayerName;
		allPeopleMatchRankInfoData.subPlayerInfoOne.nVipLevel = (int)st.subPlayerInfoOne.usVipLevel;
		allPeopleMatchRankInfoData.subPlayerInfoOne.nBlueDiamondLevel = (int)st.subPlayerInfoOne.usBlueDiamondLevel;
		allPeopleMatchRankInfoData.subPlayerInfoOne.nBlueDiamondType = (int)st.subPlayerInfoOne.ucBlueDiamondType;

		if (allPeopleMatchRankInfoData.subPlayerInfoTwo == null)
		{
			allPeopleMatchRankInfoData.subPlayerInfoTwo = new CMatchRankInfoSubData();
		}
		allPeopleMatchRankInfoData.subPlayerInfoTwo.strPlayerName = st.subPlayerInfoTwo.strPlayerName;
		allPeopleMatchRankInfoData.subPlayerInfoTwo.nVipLevel = (int)st.subPlayerInfoTwo.usVipLevel;
		allPeopleMatchRankInfoData.subPlayerInfoTwo.nBlueDiamondLevel = (int)st.subPlayerInfoTwo.usBlueDiamondLevel;
		allPeopleMatchRankInfoData.subPlayerInfoTwo.nBlueDiamondType = (int)st.subPlayerInfoTwo.ucBlueDiamondType;

		if (allPeopleMatchRankInfoData.subPlayerInfoThree == null)
		{
			allPeopleMatchRankInfoData.subPlayerInfoThree = new CMatchRankInfoSubData();
		}
		allPeopleMatchRankInfoData.subPlayerInfoThree.strPlayerName = st.subPlayerInfoThree.strPlayerName;
		allPeopleMatchRankInfoData.subPlayerInfoThree.nVipLevel = (int)st.subPlayerInfoThree.usVipLevel;
		allPeopleMatchRankInfoData.subPlayerInfoThree.nBlueDiamondLevel = (int)st.subPlayerInfoThree.usBlueDiamondLevel;
		allPeopleMatchRankInfoData.subPlayerInfoThree.nBlueDiamondType = (int)st.subPlayerInfoThree.ucBlueDiamondType;

		allPeopleMatchRankInfoData.nCurSelfRank = st.usCurSelfRank;
		// Copies 14 ranks and 17 rank points, a larger table than the grand prix's 12 and 15.
		for (int i = 0; i < 14; i++)
		{
			allPeopleMatchRankInfoData.arrRank[i] = st.arrRank[i];
		}
		for (int i = 0; i < 17; i++)
		{
			allPeopleMatchRankInfoData.arrRankPoint[i] = st.arrRankPoint[i];
		}
    }
	/// <summary>
	/// 更新全民赛排名结算信息
	/// </summary>
	public void UpdateAllPeopleMatchEndData(Network.stAllPeopleMatchUserEndNotice st)
	{
		if (st == null)
		{
			return;
		}
		if (st.ucPos != CData.fight.m_ucRoomTablePos)
		{
			return;
		}
		if (allPeopleMatchEndData == null)
		{
			allPeopleMatchEndData = new CAllPeopleMatchUserEndNoticeData();
		}
		allPeopleMatchEndData.ucPos = st.ucPos;
		allPeopleMatchEndData.usGemAwardNum = st.usGemAwardNum;
		allPeopleMatchEndData.unMatchPoint = st.unMatchPoint;
		allPeopleMatchEndData.unCurRank = st.unCurRank;
		allPeopleMatchEndData.usSignupAdditionCoeff = st.usSignupAdditionCoeff;

		int matchPoint = (int)CData.fight.allPeopleMatchEndData.unMatchPoint;
		int signUpAdditionCoeff = CData.fight.allPeopleMatchEndData.usSignupAdditionCoeff / 10;
		// The factor is (100 + coefficient/10)%. For example, a coefficient of 50 gives 105%, so
		// 1000 points become 1050.
		float floatValue1 = (100 + signUpAdditionCoeff) * 0.01f;
		if (! Mathf.Approximately(floatValue1, 1f))
		{
			float floatValue2 = (int)CData.fight.allPeopleMatchEndData.unMatchPoint * floatValue1;
			matchPoint = (int)floatValue2;
		}

		if (m_fightMyData != null)
		{
			// Keeps the highest all-people point, which OnShoot compares against the daily reward
			// score.
			if (m_fightMyData.unAllPeopleMaxMatchPoint < matchPoint)
			{
				m_fightMyData.unAllPeopleMaxMatchPoint = (uint)matchPoint;
			}
		}
	}
	/// <summary>
	/// 快速赛状态
	/// </summary>
	/// <param name="st"></param>
	public	void SyncFastMatchStatus(Network.stFastMatchStatusNotice st)
	{
		m_ucQuickGameStatus = st.ucStatus;
		m_usQuickGameSignUpNum = st.usSignUpNum;
		m_unQuickGameStartTime = st.unStartTime;
		// A non-zero status means the match is running. It clears the over flag and sets the end
		// time.
		if(m_ucQuickGameStatus != 0)
		{
			CData.fight.SetMatchOver(false);
			CXMLFastMatchRoomUnitConfig room = CConfig.XMLFastMatch.GetRoom((int)m_nQuickGameType);
			if (room != null)
			{
				// Example: start 60000 ms with a 300000 ms game time gives an end time of 360000
				// ms.
				m_unQuickGameEndTime = m_unQuickGameStartTime + (UInt32)room.nGameTime;
			}
		}
		EventDispatcher.GameWorld.DispatchEvent("strFightDataFastMatchStatus", st);
	}
	/// <summary>
	/// 快速赛排名（实时）
	/// </summary>
	/// <param name="st"></param>
	public 	void SyncMatchRankNotice(Network.stFastMatchRankNotice st)
	{
		m_usQuickGameSelfRankCur = st.usCurSelfRank;
		// Copies the 8 live points and bullet counts, one per match player.
		for(int i = 0 ; i < 8 ; ++i)
		{
			m_arrQuickGameRankPointCur[i] = st.arrRankPoint[i];
            m_arrQuickGameBulletCount[i] = st.arrFastMatchBulletCount[i];
		}
		EventDispatcher.GameWorld.DispatchEvent("strFightDataFastMatchRankNotice", st);
	}
	/// <summary>
	/// 快速赛结算
	/// </summary>
	/// <param name="st"></param>
	public	void SyncFastMatchResult(Network.stFastMatchRankInfo st)
	{
		// Each player record is created new, replacing any earlier result.
		for(int i = 0; i < 8; ++i)
		{
			CFightFastMatchPlayerUnitData player = new CFightFastMatchPlayerUnitData();
			player.m_strPlayerNameOne = st.arrPlayer[i].strPlayerNameOne;
			player.m_usVipLevel = st.arrPlayer[i].usVipLevel;
			player.m_usBlueDiamondLevel = st.arrPlayer[i].usBlueDiamondLevel;
			player.m_ucBlueDiamondType = st.arrPlayer[i].ucBlueDiamondType;

            m_arrQuickGamePlayer[i] = player;
		}
		// Copies all 40 rank points of the result.
		for(int i = 0; i < 40; ++i)
		{
			m_arrQuickGameRankPoint[i] = st.arrRankPoint[i];
		}
		EventDispatcher.GameWorld.DispatchEvent("strFightDataFastMatchResult");
	}
	public	CommonDefine.QUICK_GAME_STATUS GetFastMatchStaus()
	{
		// Any non-zero status reads as running. Zero reads as waiting.
		if( m_ucQuickGameStatus!=0 )
		{
			return CommonDefine.QUICK_GAME_STATUS.QUICK_GAME_GO;
		}
		return CommonDefine.QUICK_GAME_STATUS.QUICK_GAME_WAIT;	
	}
	/// <summary>
	/// 第一进房间初始化报名数据
	/// </summary>
	public void InitShoot()
	{
		// Seeds the match shot count on entering a room. Quick matches take it from the config.
		// Grand prix and all-people matches take it from the saved gun count.
		CommonDefine.ROOM_TYPE eRoomType = GetRoomType();
		switch (eRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
				{
					CXMLFastMatchRoomUnitConfig data = CConfig.XMLFastMatch.GetRoom((int)CData.fight.m_nQuickGameType);
					if (data != null)
					{
						// Written to the field directly, without the clamping setter. A missing
						// config row leaves the previous count in place.
						m_nMatchShoot = data.nBulletNum;
					}
				}
				break;
			case CommonDefine.ROOM_TYPE.ROOM_MATCH:
			case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
				{
					CFightMyUnitData mydata = GetSelfFightMy();
					if (mydata != null)
					{
						m_nMatchShoot = (int)mydata.GetMatchGunNum();
					}
				}
				break;
		}
	}
    /// <summary>
    /// 第一进房间初始化倍率
    /// </summary>
    public void InitBetValue()
    {
        // Applies only to normal rooms. Match rooms are left at their current bet.
        int nMin = GetRoomShootMinBet();
        int nMax = GetRoomShootMaxBet();
        CommonDefine.ROOM_TYPE eRoomType = GetRoomType();
        switch (eRoomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
            case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
            case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
                {
                    CXMLRoomUnitConfig data = CConfig.XMLRoom.GetRoomByType((int)eRoomType);
                    // A minimum shot count of 0 becomes 1, so the division below never divides by
                    // zero.
                    uint unFireMinBull = (uint)data.nMinShootNum;
                    if (unFireMinBull <= 0)//最小开炮子弹数量，不能为0
                    {
                        unFireMinBull = 1;
                    }
                    // Example: 10000 gold with a minimum of 100 shots gives 100, which goes to
                    // GetGunBetLimit. The result is then capped by the unlocked gun bet and
                    // clamped into [nMin, nMax].
                    uint unFireMaxBull = CData.playerInfo.unMoney;
                    uint unBetMax = (uint)nMin;
                    if (unFireMaxBull > 0)
                    {
                        unFireMaxBull = unFireMaxBull / unFireMinBull;
                    }
                    int nMaxBetByLev = CData.playerInfo.GetGunBetLimit((int)unFireMaxBull);

                    unBetMax = (uint)Mathf.Min(nMaxBetByLev, CData.playerInfo.unGunBetValue);
                    unBetMax = (uint)Mathf.Max((float)nMin, Mathf.Min(unBetMax, nMax));//最小值为当前房间最小倍率

                    // The starting bet is only requested here. The role's bet changes when
                    // SyncChangeBet arrives.
                    QueryChangeBet(unBetMax);
                }
                break;
        }
    }
    /// <summary>
    /// 发射子弹
    /// </summary>
    /// <param name="usAngleValue"></param>
    /// <param name="usShotID"></param>
    /// <param name="ucVirtualPos"></param>
    public void Shoot(UInt16 usAngleValue, UInt16 usShotID, byte ucVirtualPos, uint nBetRate)
	{
		// The steps run in this order: restart the timeout, send the shot, tell listeners, then
		// run the local after-shot checks in OnShoot.
		CFightRoleData roleData = this.GetSelfFightRole();
		if(roleData == null)
		{
			return;
		}
		SetShootTime();
		QueryShot(usAngleValue, usShotID, roleData.unBetValue, ucVirtualPos, nBetRate);
        
        EventDispatcher.GameWorld.DispatchEvent("fightDataQueryShot", roleData.unBetValue, usShotID, nBetRate);

		OnShoot(usAngleValue, usShotID, roleData.unBetValue);
	}
	/// <summary>
	/// 限制射击
	/// </summary>
	/// <returns></returns>
	public bool CanShotLimit()
	{
		// The limit depends on the gun state: two-barrel first, then rapid-fire, then the normal
		// cap. Firing is refused once the live bullet count is above the limit.
		int nBulletAmountCur = CFightStage.singleton.GetSelfBulletAmout();
		int nBulletAmountLimit = 0;
		if(this.IsInGunStatueLockDoubleShot() == true)
		{
			nBulletAmountLimit = CStageDefine.MAX_BULLET_AMOUNT_WITH_FENSHEN1;
		}
		else if(this.IsInGunStatueLockTribleShot() == true)
		{
			nBulletAmountLimit = CStageDefine.MAX_BULLET_AMOUNT_WITH_FENSHEN2;
		}
		else
		{
			nBulletAmountLimit = CStageDefine.MAX_BULLET_AMOUNT;
		}
		if(nBulletAmountCur > nBulletAmountLimit)
		{
			CUIPanelContral.ShowTipByKey("bulletNumberBeyond", nBulletAmountLimit);
			return false;
		}
		return true;
	}
	/// <summary>
	/// 检测是否需要关闭自动射击
	/// </summary>
	/// <returns></returns>
	public bool NeedCancleAutoShot()
	{
		// Auto-shot should stop when the local role is missing or its display money is 0.
		CFightRoleData roleData = this.GetSelfFightRole();
		if(roleData == null)
		{
			return true;
		}
        uint unGoldNum = CData.fight.GetFightRoleMoneyByPos(CData.fight.m_ucRoomTablePos);
        if (unGoldNum == 0)
        {
            return true;
        }
		return false;
	}
	/// <summary>
	/// 检测子弹发射条件
	/// </summary>
	/// <returns></returns>
	public bool CanShot()
	{
		// The checks run in order: the grand prix auto-adjust, the money and bet check, the
		// bet-unlock check, the remaining match shots, and the quick-match status. Any failure
		// returns false.
		CFightRoleData roleData = this.GetSelfFightRole();
		if(roleData == null)
		{
			return false;
		}

		CommonDefine.ROOM_TYPE eRoomType = GetRoomType();
        switch (eRoomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
            {
                // In the grand prix, when the bet is above the money, the bet drops to the limit
                // for that money, capped by the unlocked gun bet. A change refuses this shot so
                // the new bet applies to the next one.
                uint unMoney = CData.fight.GetFightRoleMoneyByPos(CData.fight.m_ucRoomTablePos);
                                //自动将倍率调至绑定级别
                if (unMoney > 0)
                {
                    if (roleData.unBetValue > unMoney)//当前钱数小于倍率的时候
                    {
                        int nGunBet = CData.playerInfo.GetGunBetLimit((int)unMoney);
                        if (nGunBet > CData.playerInfo.unGunBetValue)
                        {
                            nGunBet = (int)CData.playerInfo.unGunBetValue;
                        }
                        if (nGunBet != 0 && roleData.unBetValue != nGunBet)
                        {
                            CData.fight.QueryChangeBet((ushort)nGunBet);
                            return false;
                        }
                    }
                    else if (unMoney >= CData.playerInfo.unGunBetValue && roleData.unBetValue < CData.playerInfo.unGunBetValue &&
                        roleData.unBetValue < CConfig.XMLGrandPrix.nSwitchMinRate)//自动调节，金币钱数大于金炮倍率
                    {
                        // With enough money and a bet below both the unlocked bet and the grand
                        // prix switch rate, the bet goes up to the unlocked value and this shot is
                        // refused.
                        CData.fight.QueryChangeBet((ushort)CData.playerInfo.unGunBetValue);
                        return false;
                    }
                }
                break;
            }
        }

		// Money is only checked in the normal rooms and the grand prix.
		bool bCheckMoney = false;
		switch (eRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
			case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_MATCH:
			case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
			case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
				bCheckMoney = true;
				break;
		}
		if (bCheckMoney)
		{
			UInt32 unMoney= CData.fight.GetFightRoleMoneyByPos(CData.fight.m_ucRoomTablePos);
			if (unMoney <= 0)
			{
				return false;
			}
			// Both berserk cost branches end in the same comparison: money below the current bet
			// refuses the shot.
			if(CData.fight.IsInGunStatueLockKuangBaoShot())
			{
				UInt32 nGunCost = this.GetGunStatueGoldConsume();
				if(nGunCost > 1)
				{
					//监测这个花费
					if(unMoney < CData.fight.GetBetValue())
					{
                        return false;
                    }
				}
                else
                {
                    if (unMoney < CData.fight.GetBetValue())
                    {
                        return false;
                    }
                }
			}
			else
			{
                if (unMoney < CData.fight.GetBetValue())
                {
                    return false;
                }
			}
		}
		//倍率小于最低限制
		if(!CheckBet())
		{
            // The tip depends on whether the UI bet is above the highest bet the battery upgrade
            // table offers.
            if (roleData.unBetValueUI > CConfig.XMLBatteryUp.nMaxBet)
            {
                CUIPanelContral.ShowTipByKey("str_forge_gun_unlock_higher_bet");
            }
            else
            {
                CUIPanelContral.ShowTipByKey("strFightDataBetValueNotInsufficient");
            }
			return false;
		}


		switch (eRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_MATCH:
			case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
				// All match types stop firing when no match shots are left.
				if(m_nMatchShoot <= 0)
				{
					return false;
				}
				break;
		}
		switch (eRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
				// Quick matches only allow shots while the match status reads as running.
				CommonDefine.QUICK_GAME_STATUS status = CData.fight.GetFastMatchStaus();
				if(status != CommonDefine.QUICK_GAME_STATUS.QUICK_GAME_GO)
				{
					return false;
				}
				break;
		}
		return true;
	}
	/// <summary>
	/// 倍率小于最低限制
	/// </summary>
	/// <returns></returns>
	public bool CheckBet()
	{
		// In normal rooms, a UI bet above the unlocked gun bet fails. Other rooms always pass.
		bool bCheckCanFire = false;
        CommonDefine.ROOM_TYPE eRoomType = GetRoomType();

        switch (eRoomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
            case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
            case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
                bCheckCanFire = true;
			    break;
		}
		if(bCheckCanFire == true)
		{
			CFightRoleData role = this.GetSelfFightRole();
			// With no local role, the check passes.
			if(role != null && role.unBetValueUI > CData.playerInfo.unGunBetValue)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// 发射子弹失败
	/// </summary>
	public void OnShootFail(bool showRechargePanel = true)
	{
		// In normal rooms and the grand prix, zero money opens the recharge panel if the flag
		// allows. Money below the bet asks for a bet the money can cover.
		CommonDefine.ROOM_TYPE eRoomType = GetRoomType();
        switch (eRoomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
		    case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
            case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
                {
                    UInt32 unMoney = CData.fight.GetFightRoleMoneyByPos(CData.fight.m_ucRoomTablePos);
                    if (unMoney <= 0)
                    {
                        if (showRechargePanel)
                            CUIPanelContral.ShowUIRechargePanel(RECHARGE_TYPE.MONEY);
                        return;
                    }
                    if (unMoney < CData.fight.GetBetValue())//当前钱数小于倍率的时候
                    {
                        int nGunBet = CData.playerInfo.GetGunBetLimit((int)unMoney);
                        if (nGunBet != 0)
                        {
                            CData.fight.QueryChangeBet((ushort)nGunBet);
                        }
                    }
                }
                break;
        }
    }

	/// <summary>
	/// 发射子弹
	/// </summary>
	/// <param name="usAngleValue"></param>
	/// <param name="usShotID"></param>
	/// <param name="unBetValue"></param>
	private void OnShoot(UInt16 usAngleValue, UInt16 usShotID, UInt32 unBetValue)
	{
		// In normal rooms and the grand prix, the bet is checked against the money after each
		// shot.
		bool bCheckMoney = false;
		int nConvertRate = 0; // 倍率转炮张数用 開炮強制變倍率
		
		CommonDefine.ROOM_TYPE eRoomType = GetRoomType();
		switch (eRoomType)
		{
			case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
			case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
            case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
                bCheckMoney = true;
                break;
			case CommonDefine.ROOM_TYPE.ROOM_MATCH:
				{
                    bCheckMoney = true;
                    // The grand prix switch rate is capped by the unlocked gun bet. For example, a
                    // switch rate of 100 with an unlocked bet of 50 gives 50.
                    nConvertRate = CConfig.XMLGrandPrix.nSwitchMinRate;
                    nConvertRate = System.Math.Min(nConvertRate,(int)CData.playerInfo.unGunBetValue);
                }
                break;
			case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
			case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
				// In quick matches, the local bet follows the config table keyed by the shots
				// left. A table value of 0 leaves the bet as it is.
				CFightRoleData data = this.GetSelfFightRole();
				if(data != null)
				{
					int nFastMatchBet = CConfig.XMLFastMatch.GetFastMatchBet(nMatchShoot);
					if(nFastMatchBet != 0 && nFastMatchBet != data.unBetValue)
					{
						data.unBetValue = (UInt32)nFastMatchBet;
						EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncChangeBet", data.ucPos);
					}
				}
				break;
		}

		if (bCheckMoney)
        {
            // When money drops below the bet, a lower bet is requested. Zero money also stops
            // auto-shot. The held shoot press is released either way.
            UInt32 unMoney = CData.fight.GetFightRoleMoneyByPos(CData.fight.m_ucRoomTablePos);
			if (unMoney < CData.fight.GetBetValue())//当前钱数小于倍率的时候
			{
                int nGunBet = CData.playerInfo.GetGunBetLimit((int)unMoney);
                if (nGunBet != 0)
                {
                    CData.fight.QueryChangeBet((ushort)nGunBet);
                }
                if (unMoney <= 0)//钱数为0的时候，停止自动射击
				{
					CData.fight.SetAutoShot(false);
				}
                CFightStage.singleton.CancleShootPress();
			}

			// Outside the grand prix, nConvertRate stays 0, and a uint bet is never below 0, so
			// the bet is only raised in the grand prix.
			if (unMoney >= nConvertRate && CData.fight.GetBetValue() < nConvertRate)//自动调节到转换倍率
			{
				CData.fight.QueryChangeBet((ushort)nConvertRate);
			}
		}

		// Only the all-people match does anything here. The other cases are empty.
		switch (eRoomType)
		{
		case CommonDefine.ROOM_TYPE.ROOM_NONEROOM:

			break;
        case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_MATCH:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
			break;
        case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI_CHOOSE:
			break;
        case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
			// At three configured counts of shots left, a tip shows if the best all-people point
			// is still below the daily reward score.
			if(nMatchShoot == CConfig.Config.GetAllPeopleMatchLeftBulletTip1())
			{
				if(m_fightMyData != null 
					&& m_fightMyData.unAllPeopleMaxMatchPoint < CConfig.XMLAllPeople.nDailyRewardScore)
				{
					EventDispatcher.GameWorld.DispatchEvent("event_all_people_show_tip", CConfig.CString.GetStr("strScoreRewardTip1"));
				}
			}
			else if(nMatchShoot == CConfig.Config.GetAllPeopleMatchLeftBulletTip2())
			{
				if(m_fightMyData != null 
					&& m_fightMyData.unAllPeopleMaxMatchPoint < CConfig.XMLAllPeople.nDailyRewardScore)
				{
					EventDispatcher.GameWorld.DispatchEvent("event_all_people_show_tip", CConfig.CString.GetStr("strScoreRewardTip2"));
				}
			}
			else if(nMatchShoot == CConfig.Config.GetAllPeopleMatchLeftBulletTip3())
			{
				if(m_fightMyData != null 
					&& m_fightMyData.unAllPeopleMaxMatchPoint < CConfig.XMLAllPeople.nDailyRewardScore)
				{
					EventDispatcher.GameWorld.DispatchEvent("event_all_people_show_tip", CConfig.CString.GetStr("strScoreRewardTip3"));
				}
			}
			break;
		case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
			break;
		case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
			break;
		}
		// The gun sound plays for every shot, in every room type.
		CSoundManager.singleton.PlayEffect("gunShot");
	}
	/// <summary>
	/// 是否已经报名
	/// </summary>
	/// <returns></returns>
	public bool IsMatchSignUp()
	{
		CFightMyUnitData data = this.GetSelfFightMy();
		// A non-zero saved match gun count counts as signed up.
		if(data != null && data.GetMatchGunNum() != 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 奖金赛排名查询
	/// </summary>
	public	void QueryMatchRankInfo(int nPos)
	{
		Network.CMsgMatch msg = new Network.CMsgMatch();
		// The position is narrowed to a byte for the rank query.
		msg.Create((byte)nPos);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	/// <summary>
	/// 报名
	/// </summary>
	/// <param name="nPos"></param>
	public	void SignBigRewardMatch(int nPos)
	{
		Network.CMsgMatchSignUp msg = new Network.CMsgMatchSignUp();
		msg.Create((byte)nPos);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	public	void SyncSignUp(Network.stMatchSignUp st)
	{
		// The match is open again as soon as the sign-up reply arrives, before any cost is
		// deducted.
		CData.fight.SetMatchOver(false);
		if (st != null)
		{
			if(st.unCostNum > 0)
			{
				// The cost type is passed on as the consume item ID, so 0 takes gold, 1 takes
				// gems, and other values take bag items.
				ConsumeItem(CData.fight.m_ucRoomTablePos, st.ucCostType, (int)st.unCostNum);
			}
		}

		CFightRoleData roleData = this.GetSelfFightRole();
		if(roleData != null)
		{
			roleData.usMatchPoint = 0;
		}
		if(m_fightMyData != null)
		{
			// The match info is reset, the sign-up count goes up, and the shot count reloads from
			// the reset gun count through the clamping setter.
			m_fightMyData.InitMatchInfo();
			m_fightMyData.unMatchSignupCount++;
			nMatchShoot = (int)m_fightMyData.GetMatchGunNum();
		}
	}
	/// <summary>
	/// 全名赛排名查询
	/// </summary>
	public	void QueryAllPeopleMatchRankInfo(int nPos)
	{
		Network.CMsgAllPeopleMatch msg = new Network.CMsgAllPeopleMatch();
		msg.Create((byte)nPos);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	/// <summary>
	/// 全名赛报名
	/// </summary>
	/// <param name="nPos"></param>
	public	void SignAllPeopleMatch(int nPos)
	{
		Network.CMsgAllPeopleMatchSignUp msg = new Network.CMsgAllPeopleMatchSignUp();
		msg.Create((byte)nPos);
		Network.NetworkMgr.singleton.SendMsg(msg);
	}
	public	void SyncAllPeopleSignUp(Network.stAllPeopleMatchSignUp st)
	{
		// The all-people sign-up follows the same steps as SyncSignUp but increments the
		// all-people counter.
		CData.fight.SetMatchOver(false);
		if (st != null)
		{
			if(st.unCostNum > 0)
			{
                CData.fight.ConsumeItem(CData.fight.m_ucRoomTablePos, st.ucCostType, (int)st.unCostNum);
			}
		}
		CFightRoleData roleData = this.GetSelfFightRole();
		if(roleData != null)
		{
			roleData.usMatchPoint = 0;
		}
		if(m_fightMyData != null)
		{
			m_fightMyData.InitMatchInfo();
			m_fightMyData.unAllPeopleMatchSignupCount++;
			nMatchShoot = (int)m_fightMyData.GetMatchGunNum();
		}
	}
    /// <summary>
    /// 发送查询抽奖信息的消息
    /// </summary>
    public void SendGetLotteryInfoMsg(byte nAwardTypeCur)
    {
		// Asks for the wheel contents of the given award level. The reply fills m_lstItem through
		// UpdataLstItem.
		Network.CMsgGetFreeLotteryInfo msg = new Network.CMsgGetFreeLotteryInfo();
        msg.Create(nAwardTypeCur);
		Network.NetworkMgr.singleton.SendMsg(msg);
    }
    /// <summary>
    /// 发送免费抽奖
    /// </summary>
    public void SendFreeDrawMsg(byte ucDrawPos)
    {
        Network.CMsgFreeLotteryDraw msg = new Network.CMsgFreeLotteryDraw();
        msg.Create(ucDrawPos);
        Network.NetworkMgr.singleton.SendMsg(msg);

    }

    /// <summary>
    /// 用抽奖信息更新物品
    /// </summary>
    /// <param name="st"></param>
    public void UpdataLstItem(Network.stGetFreeLotteryInfo st)
    {
        // The wheel is rebuilt from the reply's parallel ID and amount arrays. The names come from
        // the current award level.
        m_lstItem.Clear();
        for (int i = 0; i < st.arrAwardId.Length; i++)
        {
            CItemUnitData item = new CItemUnitData();
            item.nItemID = (int)st.arrAwardId[i];
            item.nAmount = (int)st.arrAwardNum[i];
            item.strName = CConfig.XMLFreeDraw.GetAwardNameByLevAndID(this.m_nAwardTypeCur, item.nItemID);
            this.m_lstItem.Add(item);
        }
    }
/// <summary>
/// 使用道具更新物品
/// </summary>
/// <param name="nItemID"></param>
/// <param name="nItemAmount"></param>
    public void UpdataLstItemByNewbieGuide(int nItemID, int nItemAmount)
    {
        m_lstItem.Clear();
        // The tutorial wheel takes up to six entries from level 0 of the draw config.
        List<CXMLFreeDrawUnitConfig> oFakeListForGuide = CConfig.XMLFreeDraw.GetDrawDataByLevelID(0);
        for(int i = 0; i < 6 && i < oFakeListForGuide.Count; i++)
        {            
                CItemUnitData item = new CItemUnitData();
                item.nItemID = oFakeListForGuide[i].nItemID;
                item.nAmount = oFakeListForGuide[i].nItemNum;
                item.strName = CConfig.XMLFreeDraw.GetAwardNameByLevAndID(this.m_nAwardTypeCur, item.nItemID);
                this.m_lstItem.Add(item);
        }

        // Any empty slots up to six get the target item with a random amount from 1 to
        // nItemAmount.
        for (int i = m_lstItem.Count; i < 6; i++)
        {
            CItemUnitData item = new CItemUnitData();
            item.nItemID = nItemID;
            // Unity's integer Random.Range excludes the upper bound, so the +1 makes nItemAmount
            // itself possible.
            item.nAmount = UnityEngine.Random.Range(1, nItemAmount + 1);
            item.strName = CConfig.XMLFreeDraw.GetAwardNameByLevAndID(this.m_nAwardTypeCur, nItemID);
            this.m_lstItem.Add(item);
        }

        bool isMatching = false;
        for (int i = 0; i < m_lstItem.Count; i++)
        {
            if (m_lstItem[i].nItemID == nItemID && m_lstItem[i].nAmount == nItemAmount)
            {
                isMatching = true;
                break;
            }
        }

        // If no slot already shows exactly the target item and amount, one random slot is
        // overwritten so the prize is always on the wheel.
        if (!isMatching && m_lstItem.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, m_lstItem.Count);
            m_lstItem[randomIndex].nItemID = nItemID;
            m_lstItem[randomIndex].nAmount = nItemAmount;
        }
    }
    /// <summary>
    /// 获取单次转盘中需要展示的物品
    /// </summary>
    /// <returns></returns>
    public List<CItemUnitData> GetFreeDrawShowItem()
    {
        // Returns the live list, not a copy. Callers see the reordering done in LotterySuccess.
        return m_lstItem;
    }
    /// <summary>
    /// 抽奖成功消息
    /// </summary>
    /// <param name="st"></param>
    public void LotterySuccess(Network.stFreeLotteryDraw st)
    {
        ///做出转盘动作
        byte beginPos = st.ucDrawPos;
        // endPos ends as the last slot matching the prize, or 0 if none matches.
        int endPos = 0;

        for (int i = 0; i < m_lstItem.Count; i++)
        {
            if (m_lstItem[i].nItemID == st.unItemCfgID && m_lstItem[i].nAmount == st.unNum)
            {
                endPos = i;
            }
        }
        // A byte is never negative, so the swap always runs. It moves the prize into the slot at
        // the draw position.
        if (beginPos >= 0)
        {
            CItemUnitData item = m_lstItem[beginPos];
            m_lstItem[beginPos] = m_lstItem[endPos];
            m_lstItem[endPos] = item;
        }
        
        /// 在新手引导步骤中屏蔽掉这次设置
        if (!CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(4)) 
        {
            /// 重置抽奖的逻辑信息
            CFightMyUnitData mydata = CData.fight.GetSelfFightMy();
            // Outside tutorial step 4, the pool progress is reset and the next draw needs the
            // server's new catch count.
            if (mydata != null)
            {
                mydata.unPhoneAwardPool = 0;
                mydata.ucPhoneAwardStepCatched = 0;
                mydata.ucPhoneAwardStepNeedCatch = st.ucNeedCatchFish;
            }
        }
        
        //重新选取当前的奖金池信息
        this.CheckCurPoolAwardInfo();

        ///赋予物品
        if (st.unItemCfgID == 0)//金币
        {
            // Gold goes to player money and gems to the second currency; a bag item is added by
            // the draw panel's AwardItem, with the seat's gold and gems.
            CData.playerInfo.ChangeMoney((int)st.unNum);
        }
        else if (st.unItemCfgID == 1)//钻石
        {
            // Gems go straight to the player's second currency through ChangeEMoney.
            CData.playerInfo.ChangeEMoney((int)st.unNum);
        }

    }
    /// <summary>
    /// 获取当前奖池信息
    /// </summary>
    /// <returns></returns>
    public int GetCurAwardType()
    {
        return m_nAwardTypeCur;
    }
    /// <summary>
    /// 选取当前赋值之后刷新存储在CFightData的信息
    /// </summary>
    public void CheckCurPoolAwardInfo()
    {

        // With no local data, the level stays unchanged and no event fires.
        CFightMyUnitData pData = CData.fight.GetSelfFightMy();
        if (pData == null)
            return ;
        int nCatched=pData.ucPhoneAwardStepCatched;
        int nNeed=pData.ucPhoneAwardStepNeedCatch;

        // If fewer fish are caught than needed, the level drops to 0 and the method returns before
        // the refresh event.
        if (nCatched < nNeed)   //小于最小的抽奖的猎鱼条件
        {
            m_nAwardTypeCur = 0;
            return;
        }
        else
        {
            //查找相应的等级返奖项目
            Dictionary<int, CXMLFreeDrawLstUnitConfig> dMapAwardData = CConfig.XMLFreeDraw.GetMapAllData();

            // Takes the highest level whose requirement the pool meets, starting from the current
            // level. For example, requirements 100 and 500 with a pool of 300 give the 100 level.
            foreach(KeyValuePair<int,CXMLFreeDrawLstUnitConfig> pair in dMapAwardData)
            {
                if (pair.Value.nNeedNum <= pData.unPhoneAwardPool && pair.Value.nLevelID > m_nAwardTypeCur)
                {
                    m_nAwardTypeCur = pair.Value.nLevelID;
                }
            }
        }
        // Fires only when the catch requirement was met.
        EventDispatcher.GameWorld.DispatchEvent("fightDataFreeDraw");
    }

    /// <summary>
    /// 升级枪台倍率
    /// </summary>
    public void QueryUpgradeNextGunBet()
    {
        // The request carries no fields. The server replies through SyncNextUnlickBet.
        Network.CMsgNextUnlockBet msg = new Network.CMsgNextUnlockBet();
        msg.Create();
        Network.NetworkMgr.singleton.SendMsg(msg);
    }
    /// <summary>
    /// 返回升级枪台信息
    /// </summary>
    /// <param name="st"></param>
    public void SyncNextUnlickBet(Network.stNextUnlockBet st)
    {
        // The gem cost and gold award come from the reply and are applied on both the player and
        // the seat side.
        int curCostGems = st.usCurBetRedGemNum;
        int curWinGolds = (int)st.unCurBetAwardGold;

        /// 信息更新到本地
        if (st.ucPos == CData.fight.m_ucRoomTablePos)
        {
            // For the local player, playerInfo pays the gems, takes the gold and gets the new
            // unlocked bet.
            CData.playerInfo.ChangeEMoney(-curCostGems);
            CData.playerInfo.ChangeMoney(curWinGolds);
            CData.playerInfo.unGunBetValue = st.usCurBetValue;
        }
        else
        { 
            // For another seat, only the seat's gold is credited.
            CData.fight.AwardItem(st.ucPos, 0, (uint)curWinGolds);
        }
        
        /// 扣除這個寶石的消耗
        CData.fight.ConsumeItem(st.ucPos, 1, curCostGems);

        // The gem cost is also deducted from the seat role, for every seat, before the unlock
        // event and the tutorial checks run.
        EventDispatcher.GameWorld.DispatchEvent("event_gun_unlock_success", st);
        CNewbieGuideManager.singleton.CheckNewbieGuide(false);                   /// 升級檢查
        CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
    }

}
