/*
 * Keeps the fish that are alive in a battle scene, keyed by id. It spawns them from schedules held
 * in CData.fight: a snapshot at Init, then formation, swatch and special-fish lists checked each
 * frame. RunGameFrame drives it in a fixed order: it ends a timed-out targeting state, spawns fish
 * that are now due, updates each fish, and then removes entries that are null or report IsInvalid.
 * Handlers registered in the constructor apply server notices such as destroy, freeze, slow and
 * fast move, finding fish by main and sub id. The Query methods pick fish from the map by
 * configured gold and quality limits and pass them to CData.fight requests.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFightSea
{
    /// <summary>
    /// A swatch entry whose fish type equals this value is read as a script of several fish, and
    /// its track-or-script id is used as a script id rather than a single track id.
    /// </summary>
    public const int FISH_TYPE_MULTI = 100;
    public static int FISH_DEPTH_MIN = 0;
    public static int FISH_DEPTH_MAX = 20;
    /// <summary>
    /// Keyed by the id that CFightFish.Init assigns. DestroyFish and FishDead leave entries in
    /// place; RunGameFrame removes them once the value is null or IsInvalid returns true.
    /// </summary>
    protected Dictionary<int, CFightFish> m_mapFish = new Dictionary<int, CFightFish>();
    /// <summary>
    /// Ids of fish for which IsYWDJFish returned true at creation. RunGameFrame removes ids
    /// together with their map entries, and Init clears the set; QueryFishNet walks it when the hit
    /// fish's config flag is set.
    /// </summary>
    protected HashSet<int> m_setYWDJFishID = new HashSet<int>();
    /// <summary>
    /// Targeting state entered by QueryFishBombByDanTou and left only through OnFishBombFishDone.
    /// The timer limits how long it lasts, and the prop id is kept to be sent with the request that
    /// resolves it.
    /// </summary>
    protected bool m_bInFishBomb = false;
    protected CTimer m_timerFishBomb = new CTimer();
    protected ushort m_usInFishBombPropID = 0;
    public CFightSea()
    {
        // Each event string pairs with a handler in the event handler region; the finalizer
        // unregisters the same four pairs.
        EventDispatcher.GameWorld.Regist("fightDataDestroyFish", OnFightDestroyFishHandler);
        EventDispatcher.GameWorld.Regist("strFightDataSyncStatusAppear", OnFightDataSyncFishStatusAppearNotice);
        EventDispatcher.GameWorld.Regist("strFightDataSyncStatusDisAppear", OnFightDataSyncFishStatusDisappearNotice);
        EventDispatcher.GameWorld.Regist("strFightDataSyncYuChao", OnSyncYuChao);
    }
    ~CFightSea()
    {
        EventDispatcher.GameWorld.UnRegist("fightDataDestroyFish", OnFightDestroyFishHandler);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncStatusAppear", OnFightDataSyncFishStatusAppearNotice);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncStatusDisAppear", OnFightDataSyncFishStatusDisappearNotice);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncYuChao", OnSyncYuChao);
    }

    /// <summary>
    /// Existing fish are destroyed first, so objects from an earlier round don't stay beside the
    /// snapshot fish that InitFish spawns. CreateFish would overwrite a map entry with the same id
    /// without destroying its old object.
    /// </summary>
    public void Init()
    {
        ClearFish();
        m_setYWDJFishID.Clear();

        InitFish();
    }

    /// <summary>
    /// Destroys each non-null fish and empties the map. The YWDJ id set is left alone here, and
    /// Init clears it separately.
    /// </summary>
    public void ClearFish()
    {
        foreach(KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            if (kv.Value != null)
            {
                kv.Value.DestroySelf();
            }
        }
        m_mapFish.Clear();
    }

    /// <summary>
    /// The comparison includes equality. With a maximum of 30 this returns true for 30 fish and
    /// false for 31.
    /// </summary>
    public bool CanCalSpeFish()
    {
        return m_mapFish.Count <= CData.fight.GetFishMaxNum();
    }

    /// <summary>
    /// Returns null for an unknown id. A key whose stored value is null also yields null.
    /// </summary>
    public CFightFish GetFish(int fishID)
    {
        if (m_mapFish.ContainsKey(fishID))
        {
            return m_mapFish[fishID];
        }

        return null;
    }

    /// <summary>
    /// Linear scan that returns the first match. Main id plus sub id is how server notices name a
    /// fish: fish spawned from scripts share a main id and get sub ids from 1, while single-track
    /// fish get sub id 0.
    /// </summary>
    public CFightFish GetFishByMainID(uint unFishMainID, byte ucFishSubID)
    {
        foreach(KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            if(kv.Value == null)
            {
                continue;
            }

            if(kv.Value.unFishMainID == unFishMainID && kv.Value.ucFishSubID == ucFishSubID)
            {
                return kv.Value;
            }
        }

        return null;
    }

    public CFightFish GetMostGoldFish(CFightFish fishExcept1, CFightFish fishExcept2)
    {
        CFightFish fishRet = null;
        // Keeps the visible fish with the highest nGoldNum, skipping up to two given fish by id. A
        // strict greater-than keeps the first fish found on ties, so golds 5, 20, 20 return the
        // first 20 in dictionary order. Returns null when no other fish is in the viewport.
        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            if (kv.Value == null)
            {
                continue;
            }

            // 排除两只鱼
            if(fishExcept1 != null && kv.Value.id == fishExcept1.id)
            {
                continue;
            }
            if (fishExcept2 != null && kv.Value.id == fishExcept2.id)
            {
                continue;
            }

            if(!kv.Value.IsInViewport())
            {
                continue;
            }

            if(fishRet == null || kv.Value.nGoldNum > fishRet.nGoldNum)
            {
                fishRet = kv.Value;
            }
        }
        return fishRet;
    }

    public bool HaveFish(int fishID)
    {
        return m_mapFish.ContainsKey(fishID);
    }

    public bool HaveFishCanBeShoot(int fishID)
    {
        // An unknown id counts as not shootable.
        CFightFish fish = GetFish(fishID);
        if(fish == null)
        {
            return false;
        }
        return fish.CanBeShoot();
    }

    public void HitFish(int fishID)
    {
        // Passes -1 in the parameter where QueryFishNet passes the bet value.
        CFightFish fish = GetFish(fishID);
        if(fish != null)
        {
            fish.HitFish(-1);
        }
    }

    public void DestroyFish(int fishID)
    {
        // Only tells the fish to destroy itself; the map entry stays until RunGameFrame sees it as
        // null or invalid.
        if (m_mapFish.ContainsKey(fishID))
        {
            m_mapFish[fishID].DestroySelf();            
        }        
    }

    /// <summary>
    /// 鱼死亡
    /// </summary>
    public void FishDead(int fishID)
    {
        // Marks the fish dead through CFightFish.Dead without touching the map; removal waits for
        // RunGameFrame like any other invalid fish.
        if (m_mapFish.ContainsKey(fishID))
        {
            m_mapFish[fishID].Dead();
        }
    }

    /// <summary>
    /// 鱼死亡
    /// </summary>
    public void FishDead(uint unFishMainID, byte ucFishSubID)
    {
        // Turns the server's main and sub id pair into the local id and reuses the int overload;
        // an unmatched pair is ignored.
        CFightFish fishTemp = GetFishByMainID(unFishMainID, ucFishSubID);
        if (fishTemp != null)
        {
            FishDead(fishTemp.id);
        }
    }

    /// <summary>
    /// The order matters. The targeting timeout is checked first, and spawning runs before the
    /// update loop so new fish get UpdateFrame in the same frame. Removal runs last, so fish that
    /// become invalid during their update leave in this call.
    /// </summary>
    public void RunGameFrame(int gameFrame)
    {
        // 检查刀鱼放鱼
        CheckFishBombFish();

        CheckFishCreateFish();

        foreach(KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            if(kv.Value == null)
            {
                continue;
            }

            kv.Value.UpdateFrame(gameFrame);
        }
        // Keys are gathered and removed after the loop because a Dictionary cannot be changed
        // while it is enumerated. The list is only allocated when something needs removing.
        List<int> removeKey = null;
        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            bool bNeedRemove = false;
            if (kv.Value == null || kv.Value.IsInvalid())
            {
                bNeedRemove = true;
            }

            if (bNeedRemove)
            {
                if(removeKey == null)
                {
                    removeKey = new List<int>();
                }
                if(removeKey != null)
                {
                    removeKey.Add(kv.Key);
                }
            }            
        }
        if(removeKey != null)
        {
            for(int i = 0; i < removeKey.Count; i++)
            {
                m_mapFish.Remove(removeKey[i]);
                // The YWDJ set is pruned together with the map so QueryFishNet never sees stale
                // ids from removed fish.
                m_setYWDJFishID.Remove(removeKey[i]);
            }
        }        
    }

    #region event handler

    /// <summary>
    ///  删除鱼
    /// </summary>
    protected object OnFightDestroyFishHandler(params object[] objs)
    {
        // The fish id comes as the first event argument.
        int id = EventDispatcher.GetParamValue<int>(0, objs);
        DestroyFish(id);

        return null;
    }

    protected object OnFightDataSyncFishStatusAppearNotice(params object[] objs)
    {
        Network.stFishStatusAppearNotice notice = EventDispatcher.GetParamValue<Network.stFishStatusAppearNotice>(0, objs);
        if (notice == null)
        {
            return null;
        }

        CFightFish fish = GetFishByMainID(notice.unMainID, notice.ucSubID);
        if (fish != null)
        {
            // 特效
            int nSpeType = (int)notice.unExtraData >> 25;
            // nSpeType holds bits 25 and up of unExtraData, after the cast to int. If either bit
            // under the 0x05 mask is set, the fish freezes for ucContinuedTime and any slow value
            // is ignored.
            if ((nSpeType & 0x05) > 0)
            {
                fish.SetFrozen(true);

                fish.SetFrozenTime(notice.ucContinuedTime);
            }
            else
            {
                // nSlowNum holds bits 21 and up. Movement scales by 1/(1+n): a value of 1 gives
                // half speed and 3 gives a quarter. If the sign bit is set, the int cast makes the
                // shift negative, and the greater-than-zero check skips the slow.
                int nSlowNum = (int)notice.unExtraData >> 21;
                if (nSlowNum > 0)
                {
                    float rate = 1.0f / (1 + nSlowNum);
                    fish.SetSlowDownMove(rate, notice.ucContinuedTime);
                }
            }
        }

        return null;
    }

    protected object OnFightDataSyncFishStatusDisappearNotice(params object[] objs)
    {
        Network.stFishStatusDisappearNotice notice = EventDispatcher.GetParamValue<Network.stFishStatusDisappearNotice>(0, objs);
        if(notice != null)
        {
            CFightFish fish = GetFishByMainID(notice.unMainID, notice.ucSubID);
            // Only a removed status equal to 5 unfreezes the fish; other values are ignored here
            // and slow-downs are not undone.
            if(fish != null && notice.ucRemoveFishSpeStatus == 5)
            {
                fish.SetFrozen(false);
            }
        }

        return null;
    }

    /// <summary>
    /// Switches each non-null fish to fast movement; no handler here turns it back off.
    /// </summary>
    protected object OnSyncYuChao(params object[] objs)
    {
        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            if (kv.Value == null)
            {
                continue;
            }

            kv.Value.SetFastMove(true);
        }

        return null;
    }
    #endregion

    #region cteate fish

    /// <summary>
    /// Builds a new GameObject under the stage's fish container and lets CFightFish.Init set its
    /// id. An existing entry with the same id is replaced, but its old object is not destroyed. The
    /// fish is registered before StartSwim and the create event, so listeners can already find it
    /// through GetFish. Returns the assigned id.
    /// </summary>
    public int CreateFish(uint unFishMainID, byte ucFishSubID, int type, VectorTrackInfo lstTrackInfo, int nActFrame, Vector3 vPosDiff, bool bFishMove = true, bool bForcePlayQiPao = false, bool bNewbieGuideFish = false, float fFishRotate = 0)
    {
        GameObject fishGameObject = new GameObject();
        fishGameObject.name = "fish";       
        fishGameObject.transform.parent = CFightStage.singleton.fishContainer.transform;

        CFightFish fish = fishGameObject.AddComponent<CFightFish>();
        fish.Init(unFishMainID, ucFishSubID, type, lstTrackInfo, nActFrame, vPosDiff, bFishMove, bForcePlayQiPao, bNewbieGuideFish, fFishRotate);
        if(m_mapFish.ContainsKey(fish.id))
        {
            m_mapFish[fish.id] = fish;
        }
        else
        {
            m_mapFish.Add(fish.id, fish);
        }

        if(fish.IsYWDJFish() && !m_setYWDJFishID.Contains(fish.id))
        {
            m_setYWDJFishID.Add(fish.id);
        }

        fish.StartSwim();

        EventDispatcher.GameWorld.DispatchEvent("strFightDataCreateFish", unFishMainID, ucFishSubID, type, nActFrame);

        // 可能是刀鱼，同步目标
        if(IsInFishBomb() && IsFishBombFish(fish))
        {
            // While a targeting state is active, qualifying fish that spawn later are also
            // announced, with their GameObject, to listeners of that state.
            EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncUseItemDaoDanFishCreate", fish.gameObject);
        }

        return fish.id;
    }
	
	/// <summary>
	/// 请求冰冻
	/// </summary>
    public void QueryFishFreeze()
    {
        // Sends every non-null fish in the map, on screen or not, under a fresh shot id.
        List<Network.stShotNetSubDeadFishInfo> lstFish = new List<Network.stShotNetSubDeadFishInfo>();

        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            CFightFish fish = kv.Value;
            if (fish == null)
            {
                continue;
            }

            Network.stShotNetSubDeadFishInfo info = new Network.stShotNetSubDeadFishInfo();
            info.usFishType = (ushort)fish.type;
            info.ucFishSubID = fish.ucFishSubID;
            info.unFishMainID = fish.unFishMainID;
            lstFish.Add(info);
        }

        ushort usShotID = CData.fight.GetNewShotID();
        CData.fight.QueryFishFreeze(usShotID, lstFish);
    }

    /// <summary>
    /// 请求电鱼
    /// </summary>
    public void QueryFishElectric()
    {
        // Candidates must have a config entry, a gold value below the configured fish-bet limit
        // (equal is excluded), a quality no higher than the configured limit, and be on screen.
        List<CFightFish> lstFish = new List<CFightFish>();
        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            CFightFish fish = kv.Value;
            if(fish == null)
            {
                continue;
            }

            CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
            if(fishData == null)
            {
                continue;
            }        

            if(fishData.nGoldNum >= CConfig.Config.GetElectricFishFishBet())
            {
                continue;
            }

            if (fishData.nQuality > CConfig.Config.GetElectricFishQuality())
            {
                continue;
            }

            if(!fish.IsInViewport())
            {
                continue;
            }

            lstFish.Add(fish);
        }
        // Ascending gold, so the cheapest fish are taken first.
        lstFish.Sort(SortByBet);

        // Fish are added until the gold sum exceeds the needed bet, and the fish that crosses it
        // is included. With golds 2, 3, 5, 10 and a need of 6, the sums are 2, 5, then 10 > 6, so
        // three fish are sent. If the total never exceeds the need, all candidates are sent, and
        // an empty list is still sent.
        int nSumGoldNum = 0;
        int nNeedBet = CConfig.Config.GetElectricFishBet();
        List<Network.stShotNetSubDeadFishInfo> lstSelFish = new List<Network.stShotNetSubDeadFishInfo>();
        for(int i = 0; i < lstFish.Count; i++)
        {
            CFightFish fish = lstFish[i];
            if(fish == null)
            {
                continue;
            }

            CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
            if(fishData == null)
            {
                continue;
            }

            Network.stShotNetSubDeadFishInfo info = new Network.stShotNetSubDeadFishInfo();
            info.usFishType = (ushort)fish.type;
            info.ucFishSubID = fish.ucFishSubID;
            info.unFishMainID = fish.unFishMainID;
            lstSelFish.Add(info);

            nSumGoldNum += fishData.nGoldNum;
            if(nSumGoldNum > nNeedBet)
            {
                break;
            }
        }
        ushort usShotID = CData.fight.GetNewShotID();
        CData.fight.QueryElectricFish(usShotID, lstSelFish);
    }

    /// <summary>
    /// Ascending by configured nGoldNum. A null fish or a missing config compares as equal, and
    /// List.Sort is not stable, so the order among equal fish is not fixed.
    /// </summary>
    public static int SortByBet(CFightFish fish1, CFightFish fish2)
    {
        if(fish1 != null && fish2 != null)
        {
            CFishVisualUnitConfig data1 = CConfig.FishVisual.GetData(fish1.type);
            CFishVisualUnitConfig data2 = CConfig.FishVisual.GetData(fish2.type);
            if(data1 != null && data2 != null)
            {
                return data1.nGoldNum.CompareTo(data2.nGoldNum);
            }            
        }

        return 0;
    }

    /// <summary>
    /// Plays the hit with the bet value before anything else. It returns without a request if the
    /// id is unknown or the fish type has no config.
    /// </summary>
    public void QueryFishNet(ushort usShotID, int fishID, ushort unBetValue)
    {
        CFightFish fish = GetFish(fishID);
        if(fish == null)
        {
            return;
        }

        fish.HitFish(unBetValue);

        CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
        if(fishData == null)
        {
            return;
        }

        List<Network.stShotNetSubDeadFishInfo> lstDeadFishInfo = new List<Network.stShotNetSubDeadFishInfo>();
        // 延迟电击拉网鱼
        if (fishData.nYWDJFlag != 0)
        {
            // When the hit fish's config flag is nonzero, the request lists the YWDJ-set fish that
            // still resolve through GetFish instead of the hit fish alone.
            foreach (int nYWDJFishID in m_setYWDJFishID)
            {
                CFightFish fishTemp = GetFish(nYWDJFishID);
                if (fishTemp == null)
                {
                    continue;
                }

                CFishVisualUnitConfig fishDataTemp = CConfig.FishVisual.GetData(fish.type);
                if (fishDataTemp == null)
                {
                    continue;
                }

                if (fishDataTemp.nYWDJFlag != 0)
                {
                    Network.stShotNetSubDeadFishInfo info = new Network.stShotNetSubDeadFishInfo();
                    info.usFishType = (ushort)fishTemp.type;
                    info.ucFishSubID = fishTemp.ucFishSubID;
                    info.unFishMainID = fishTemp.unFishMainID;
                    lstDeadFishInfo.Add(info);
                }
            }
        }
        else
        {
            // Ordinary fish: the request names only the fish that was hit.
            Network.stShotNetSubDeadFishInfo info = new Network.stShotNetSubDeadFishInfo();
            info.usFishType = (ushort)fish.type;
            info.ucFishSubID = fish.ucFishSubID;
            info.unFishMainID = fish.unFishMainID;
            lstDeadFishInfo.Add(info);
        }

        CData.fight.QueryHitFish(usShotID, unBetValue, lstDeadFishInfo);
    }

    /// <summary>
    /// Same selection as QueryFishElectric, but it uses the bomb limits and needed bet from config
    /// and sends through QueryBombFish.
    /// </summary>
    public void QueryFishBomb()
    {
        List<CFightFish> lstFish = new List<CFightFish>();
        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            CFightFish fish = kv.Value;
            if (fish == null)
            {
                continue;
            }

            CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
            if (fishData == null)
            {
                continue;
            }

            if (fishData.nGoldNum >= CConfig.Config.GetBOMBFishFishBet())
            {
                continue;
            }

            if (fishData.nQuality > CConfig.Config.GetBOMBFishQuality())
            {
                continue;
            }

            if (!fish.IsInViewport())
            {
                continue;
            }

            lstFish.Add(fish);
        }
        lstFish.Sort(SortByBet);

        int nSumGoldNum = 0;
        int nNeedBet = CConfig.Config.GetBOMBFishBet();
        List<Network.stShotNetSubDeadFishInfo> lstSelFish = new List<Network.stShotNetSubDeadFishInfo>();
        for (int i = 0; i < lstFish.Count; i++)
        {
            CFightFish fish = lstFish[i];
            if (fish == null)
            {
                continue;
            }

            CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
            if (fishData == null)
            {
                continue;
            }

            Network.stShotNetSubDeadFishInfo info = new Network.stShotNetSubDeadFishInfo();
            info.usFishType = (ushort)fish.type;
            info.ucFishSubID = fish.ucFishSubID;
            info.unFishMainID = fish.unFishMainID;
            lstSelFish.Add(info);

            nSumGoldNum += fishData.nGoldNum;
            if (nSumGoldNum > nNeedBet)
            {
                break;
            }
        }
        ushort usShotID = CData.fight.GetNewShotID();
        CData.fight.QueryBombFish(usShotID, lstSelFish);
    }
   
    /// <summary>
    /// Requires a gold value below the bomb fish-bet limit and a quality exactly equal to the
    /// configured bomb quality, which is stricter than the at-most test in QueryFishBomb. Viewport
    /// is not checked here.
    /// </summary>
    public bool IsFishBombFish(CFightFish fish)
    {
        if(fish == null)
        {
            return false;
        }

        CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
        if (fishData == null)
        {
            return false;
        }

        if (fishData.nGoldNum >= CConfig.Config.GetBOMBFishFishBet())
        {
            return false;
        }

        if (fishData.nQuality != CConfig.Config.GetBOMBFishQuality())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Collects qualifying fish whether or not they are on screen; visibility is checked by the
    /// caller.
    /// </summary>
    protected List<CFightFish> GetAllFishBombFisByDanTou(ushort usPropID)
    {
        List<CFightFish> lstSelFish = new List<CFightFish>();
        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            CFightFish fish = kv.Value;
            if (fish == null || fish.gameObject == null)
            {
                continue;
            }
            
            if(!IsFishBombFish(fish))
            {
                continue;
            }

            lstSelFish.Add(fish);
        }

        return lstSelFish;
    }

    public bool IsInFishBomb()
    {
        return m_bInFishBomb;
    }

    protected void CheckFishBombFish()
    {
        // When the targeting time runs out, the state is resolved with no target, so a qualifying
        // fish is picked automatically or the state simply ends.
        if(m_bInFishBomb && m_timerFishBomb.TimeOver())
        {
            // 放弃查询，取消放鱼状态
            QueryFishBombWithServerByDanTou(null);
        }
    }

    /// <summary>
    /// It only enters the targeting state if at least one qualifying fish is on screen; otherwise
    /// it shows a tip and returns with no state change. It then cancels the held shot, stores the
    /// prop id and starts the timer. The full candidate list, including off-screen fish, is
    /// dispatched.
    /// </summary>
    public void QueryFishBombByDanTou(ushort usPropID)
    {
        List<CFightFish> lstFish = GetAllFishBombFisByDanTou(usPropID);

        bool bExsitFishInViewport = false;
        foreach (CFightFish fish in lstFish)
        {
            if (fish != null && fish.IsInViewport())
            {
                bExsitFishInViewport = true;
                break;
            }
        }
        // 场景内没有鱼
        if (!bExsitFishInViewport)
        {
            CUIPanelContral.ShowTipByKey("strFightNoTargetInScene");
            return;
        }

        CFightStage.singleton.CancleShootPress();

        m_bInFishBomb = true;
        m_usInFishBombPropID = usPropID;
        m_timerFishBomb.Startup(CConfig.Config.GetBOMBFishTime());

        EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncUseItemDaoDan", lstFish);
    }

    /// <summary>
    /// Resolves the targeting state. With no target, the first qualifying fish in dictionary order
    /// is used, on screen or not. If there is none, the state ends with no request. Otherwise one
    /// fish is sent with the stored prop id and a fresh shot id.
    /// </summary>
    public void QueryFishBombWithServerByDanTou(CFightFish fishTarget)
    {
        // 如果没有鱼被命中，则自动找一条合法的鱼
        if (fishTarget == null)
        {
            foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
            {
                CFightFish fish = kv.Value;
                if (!IsFishBombFish(fish))
                {
                    continue;
                }
                // 随便找一条合法鱼
                fishTarget = fish;
                break;
            }
        }

        // 没有合法的鱼可用
        if(fishTarget == null)
        {
            OnFishBombFishDone();
            return;
        }

        // 只有一条鱼有效
        List<Network.stShotNetSubDeadFishInfo> lstDeadFishInfo = new List<Network.stShotNetSubDeadFishInfo>();
        Network.stShotNetSubDeadFishInfo info = new Network.stShotNetSubDeadFishInfo();
        info.usFishType = (ushort)fishTarget.type;
        info.ucFishSubID = fishTarget.ucFishSubID;
        info.unFishMainID = fishTarget.unFishMainID;
        lstDeadFishInfo.Add(info);
        ushort usShotID = CData.fight.GetNewShotID();
        CData.fight.QueryBombFishByDanTou(m_usInFishBombPropID, usShotID, lstDeadFishInfo);

        OnFishBombFishDone();
    }

    /// <summary>
    /// Both resolution paths end here, so the flag, the timer and the done event are always reset
    /// together.
    /// </summary>
    private void OnFishBombFishDone()
    {
        m_bInFishBomb = false;
        m_timerFishBomb.Clear();

        EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncUseItemDaoDanDone");
    }

    /// <summary>
    /// Uses the bomb filters with the HeDan needed bet. It sends through QueryBombFishByDanTou with
    /// the fixed literal 368 as prop id, not the stored m_usInFishBombPropID, and does not enter
    /// the targeting state.
    /// </summary>
    public void QueryFishBombByHeDanDanTou()
    {
        List<CFightFish> lstFish = new List<CFightFish>();
        foreach (KeyValuePair<int, CFightFish> kv in m_mapFish)
        {
            CFightFish fish = kv.Value;
            if (fish == null)
            {
                continue;
            }

            CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
            if (fishData == null)
            {
                continue;
            }

            if (fishData.nGoldNum >= CConfig.Config.GetBOMBFishFishBet())
            {
                continue;
            }

            if (fishData.nQuality > CConfig.Config.GetBOMBFishQuality())
            {
                continue;
            }

            if (!fish.IsInViewport())
            {
                continue;
            }

            lstFish.Add(fish);
        }
        lstFish.Sort(SortByBet);

        int nSumGoldNum = 0;
        int nNeedBet = CConfig.Config.GetBOMBFishHeDanBet();
        List<Network.stShotNetSubDeadFishInfo> lstSelFish = new List<Network.stShotNetSubDeadFishInfo>();
        for (int i = 0; i < lstFish.Count; i++)
        {
            CFightFish fish = lstFish[i];
            if (fish == null)
            {
                continue;
            }

            CFishVisualUnitConfig fishData = CConfig.FishVisual.GetData(fish.type);
            if (fishData == null)
            {
                continue;
            }

            Network.stShotNetSubDeadFishInfo info = new Network.stShotNetSubDeadFishInfo();
            info.usFishType = (ushort)fish.type;
            info.ucFishSubID = fish.ucFishSubID;
            info.unFishMainID = fish.unFishMainID;
            lstSelFish.Add(info);

            nSumGoldNum += fishData.nGoldNum;
            if (nSumGoldNum > nNeedBet)
            {
                break;
            }
        }
        ushort usShotID = CData.fight.GetNewShotID();
        CData.fight.QueryBombFishByDanTou(368, usShotID, lstSelFish);
    }
    #endregion

    /// <summary>
    /// 初始化鱼
    /// </summary>
    protected void InitFish()
    {
        // Spawns the snapshot of fish that were already alive when the round was joined, then
        // clears it.
        if (CData.fight.m_lstFishInfoHave != null)
        {
            foreach (CFightFishData fishData in CData.fight.m_lstFishInfoHave)
            {
                // Packed fields: main id is bits 12 and up, fish type is the low 11 bits, and bit
                // 0x800 flags a script. For example, 0x5803 gives main id 5, type 3 and the script
                // flag set.
                uint unFishMainID = fishData.m_unMainIDAndFishType >> 12;
                uint unFishType = fishData.m_unMainIDAndFishType & 0x7FF;
                // The low 15 bits hold the creation frame and the bits above hold the track id;
                // the script id is the top 16 bits of m_unScriptAndExtra, and it is read only when
                // flagged.
                uint create_frame = fishData.m_unTrackAndExtra & 0x7FFF;
                uint unTrackID = fishData.m_unTrackAndExtra >> 15;
                bool flag_script = ((fishData.m_unMainIDAndFishType & 0x800) != 0);
                uint unScriptID = ((!flag_script) ? 0 : fishData.m_unScriptAndExtra >> 16);

                if(flag_script)
                {
                    List<ScriptFrame> lstScriptFrame = CConfig.FishPath.GetFishScriptFrameByID((int)unScriptID);
                    byte tempID = 1;
                    foreach (ScriptFrame frame in lstScriptFrame)
                    {
                        // A fish that has already started gets the elapsed frames as its offset,
                        // so it joins mid-track. With game frame 500, create frame 300 and act
                        // index 50, the start is 350 and the offset is 150. A fish not yet due
                        // gets offset 0 and spawns now at its track start.
                        uint nStartFrame = frame.m_usActFrameIndex + create_frame;
                        if (CData.fight.GetGameFrame() > nStartFrame)
                        {
                            nStartFrame = (uint)(CData.fight.GetGameFrame() - nStartFrame);
                        }
                        else
                        {
                            nStartFrame = 0;
                        }

                        VectorTrackInfo lstCreateScene = CConfig.FishPath.GetTrackInfoByID(frame.m_usTrackID);
                        if (lstCreateScene == null)
                        {
                            continue;
                        }
                        // The script's X and Y offsets are stored in tenths and become the X and Z
                        // of the position offset. tempID only advances for fish that were actually
                        // created.
                        CreateFish(unFishMainID, tempID, frame.m_ucFishType, lstCreateScene, (int)nStartFrame, new Vector3(frame.m_sX / 10.0f, 0, frame.m_sY / 10.0f));
                        tempID++;
                    }
                }
                else
                {
                    if (CData.fight.GetGameFrame() > create_frame)
                    {
                        create_frame = (uint)(CData.fight.GetGameFrame() - create_frame);
                    }
                    else
                    {
                        create_frame = 0;
                    }

                    VectorTrackInfo lstCreateScene = CConfig.FishPath.GetTrackInfoByID((int)unTrackID);
                    if (lstCreateScene == null)
                    {
                        continue;
                    }
                    CreateFish(unFishMainID, 0, (int)unFishType, lstCreateScene, (int)create_frame, Vector3.zero);
                }
            }
            // Clearing the snapshot stops a later Init from spawning the same fish again.
            CData.fight.m_lstFishInfoHave.Clear();
        }

        InitFishInLineupCreateFish();

        InitFishInSwatchCreateFish();
    }

    private void InitFishInLineupCreateFish()
    {
    }

    private void InitFishInSwatchCreateFish()
    {
    }

    /// <summary>
    /// Special fish are checked on each call. After that, either formation fish (during a
    /// formation) or swatch fish (when no formation is active or coming) are checked, each only
    /// while its last-checked frame is below 800000000.
    /// </summary>
    protected void CheckFishCreateFish()
    {        
        // 更新特殊鱼放鱼
        CheckFishSpeCreateFish();

        // 更新阵型鱼放鱼
        if (CData.fight.IsInFishInLineup())
        {
            if(CData.fight.GetGameFrameFishInLineup() < 800000000)
            {
                CheckFishInLineupCreateFish();
            }
        }
        else if(!CData.fight.IsFishInLineupComing())
        {
            if(CData.fight.GetGameFrameFishInSwatch() < 800000000)
            {
                CheckFishInSwatchCreateFish();
            }
        }

        // Moves each last-checked frame up to now, so the next check covers frames after this one.
        // A swatch start that falls while a formation is coming is passed over by this marker and
        // is not spawned later.
        if(CData.fight.GetGameFrameFishInLineup() < 800000000)
        {
            CData.fight.SetGameFrameFishInLineup(CData.fight.GetGameFrame());
        }
        if(CData.fight.GetGameFrameFishInSwatch() < 800000000)
        {
            CData.fight.SetGameFrameFishInSwatch(CData.fight.GetGameFrame());
        }
    }

    /// <summary>
    /// Spawns swatch fish whose start frame lies after the last-checked frame and at or before the
    /// current frame. It also records the earliest future start, so calls before that frame return
    /// at once.
    /// </summary>
    protected void CheckFishInSwatchCreateFish()
    {
        if (CData.fight.m_lstFishInSwatch == null)
        {
            return;
        }

        // A next frame of 0 means nothing future is known, so every call scans.
        if (CData.fight.GetGameFrameFishInSwatchNext() != 0 && CData.fight.GetGameFrame() < CData.fight.GetGameFrameFishInSwatchNext())
        {
            return;
        }
        uint unFishInSwatchNext = 0;
        foreach (FishInSwatch fishSwatch in CData.fight.m_lstFishInSwatch)
        {
            // In a script entry each frame gets sub id 1, 2, 3 by position, and the id advances
            // even for skipped frames, so a fish keeps the same sub id whatever call spawns it.
            if (fishSwatch.m_ucFishType == FISH_TYPE_MULTI)
            {
                List<ScriptFrame> lstScriptFrame = CConfig.FishPath.GetFishScriptFrameByID(fishSwatch.m_usTrackOrScriptID);
                byte nSubID = 1;
                foreach (ScriptFrame scriptFrame in lstScriptFrame)
                {
                    uint nStartFrame = scriptFrame.m_usActFrameIndex + fishSwatch.m_unActFrame;
                    if(nStartFrame <= CData.fight.GetGameFrame() && nStartFrame > CData.fight.GetGameFrameFishInSwatch())
                    {
                        VectorTrackInfo lstCreateScene = CConfig.FishPath.GetTrackInfoByID(scriptFrame.m_usTrackID);
                        if (lstCreateScene == null)
                        {
                            nSubID += 1;
                            continue;
                        }

                        // Late start: an offset beyond the track's point count means the fish
                        // would already have left, so it is skipped. An offset below
                        // FIGHT_FISH_CREATE_FRAME_MIN is reset to 0. For example, a start at 100
                        // checked at 130 gives offset 30, which is skipped on a track of 20
                        // points.
                        int nFrameNext = CData.fight.GetGameFrame() - (int)nStartFrame;
                        if(nFrameNext > lstCreateScene.vTrackPoint.Count)
                        {
                            nSubID += 1;
                            continue;
                        }
                        if(nFrameNext < CStageDefine.FIGHT_FISH_CREATE_FRAME_MIN)
                        {
                            nFrameNext = 0;
                        }

                        CreateFish(fishSwatch.m_unMainID, nSubID, scriptFrame.m_ucFishType, lstCreateScene, nFrameNext, new Vector3(scriptFrame.m_sX / 10.0f, 0, scriptFrame.m_sY / 10.0f));
                    }
                    // Only starts still in the future count toward the next check frame; the
                    // smallest one is kept.
                    if(nStartFrame > CData.fight.GetGameFrame())
                    {
                        if(unFishInSwatchNext == 0 || nStartFrame < unFishInSwatchNext)
                        {
                            unFishInSwatchNext = nStartFrame;
                        }
                    }
                    nSubID += 1;
                }
            }
            else
            {
                uint nStartFrame = fishSwatch.m_unActFrame;
                if (nStartFrame <= CData.fight.GetGameFrame() && nStartFrame > CData.fight.GetGameFrameFishInSwatch())
                {
                    VectorTrackInfo lstCreateScene = CConfig.FishPath.GetTrackInfoByID(fishSwatch.m_usTrackOrScriptID);
                    if (lstCreateScene == null)
                    {
                        continue;
                    }

                    int nFrameNext = CData.fight.GetGameFrame() - (int)nStartFrame;
                    if (nFrameNext > lstCreateScene.vTrackPoint.Count)
                    {
                        continue;
                    }
                    if (nFrameNext < CStageDefine.FIGHT_FISH_CREATE_FRAME_MIN)
                    {
                        nFrameNext = 0;
                    }

                    CreateFish(fishSwatch.m_unMainID, 0, fishSwatch.m_ucFishType, lstCreateScene, nFrameNext, Vector3.zero);
                }
                if (nStartFrame > CData.fight.GetGameFrame())
                {
                    if (unFishInSwatchNext == 0 || nStartFrame < unFishInSwatchNext)
                    {
                        unFishInSwatchNext = nStartFrame;
                    }
                }
            }
        }
        // Stores 0 when no start lies ahead.
        CData.fight.SetGameFrameFishInSwatchNext((int)unFishInSwatchNext);
    }

    /// <summary>
    /// Same windowed spawning as the swatch check, using the formation list, the formation markers
    /// and sub ids by script frame position.
    /// </summary>
    protected void CheckFishInLineupCreateFish()
    {
        if (CData.fight.m_vFishInLineup == null)
        {
            return;
        }

        if (CData.fight.GetGameFrameFishInLineupNext() != 0 && CData.fight.GetGameFrame() < CData.fight.GetGameFrameFishInLineupNext())
        {
            return;
        }

        uint unFishInLineupNext = 0;
        foreach (FishInLineup fishLineUp in CData.fight.m_vFishInLineup.vcFishLineup)
        {
            List<ScriptFrame> lstScriptFrame = CConfig.FishPath.GetFishScriptFrameByID((int)fishLineUp.m_usScriptID);
            byte nSubID = 1;
            foreach (ScriptFrame scriptFrame in lstScriptFrame)
            {
                uint nStartFrame = scriptFrame.m_usActFrameIndex + fishLineUp.m_unActFrame;
                if (nStartFrame <= CData.fight.GetGameFrame() && nStartFrame > CData.fight.GetGameFrameFishInLineup())
                {                    
                    VectorTrackInfo lstCreateScene = CConfig.FishPath.GetTrackInfoByID(scriptFrame.m_usTrackID);
                    if (lstCreateScene == null)
                    {
                        nSubID += 1;
                        continue;
                    }

                    int nFrameNext = CData.fight.GetGameFrame() - (int)nStartFrame;
                    if (nFrameNext > lstCreateScene.vTrackPoint.Count)
                    {
                        nSubID += 1;
                        continue;
                    }
                    if (nFrameNext < CStageDefine.FIGHT_FISH_CREATE_FRAME_MIN)
                    {
                        nFrameNext = 0;
                    }

                    CreateFish(fishLineUp.m_unMainID, nSubID, scriptFrame.m_ucFishType, lstCreateScene, nFrameNext, new Vector3(scriptFrame.m_sX / 10.0f, 0, scriptFrame.m_sY / 10.0f));
                }
                if (nStartFrame > CData.fight.GetGameFrame())
                {
                    if (unFishInLineupNext == 0 || nStartFrame < unFishInLineupNext)
                    {
                        unFishInLineupNext = nStartFrame;
                    }
                }
                nSubID += 1;
            }
        }
        CData.fight.SetGameFrameFishInLineupNext((int)unFishInLineupNext);
    }

    /// <summary>
    /// Each special entry keeps its own last-spawn frame in nCreateFishFrame instead of a shared
    /// marker. The entry is dropped once its latest track end has passed.
    /// </summary>
    protected void CheckFishSpeCreateFish()
    {
        if (CData.fight.m_lstFishSpe == null)
        {
            return;
        }

        // 需要移除的
        List<CFightSpeFishData> lstRemove = new List<CFightSpeFishData>();
        // Entries are collected in lstRemove and removed after the loop, because the list cannot
        // change while foreach runs over it.
        foreach (CFightSpeFishData fishSpe in CData.fight.m_lstFishSpe)
        {
            int nEndCreateFrame = 0;
            // The top 16 bits of unTrackOrScript hold a script id. When that part is zero, the
            // whole value is used as a single track id.
            uint unScriptID = fishSpe.unTrackOrScript >> 16;
            if (unScriptID > 0)
            {
                int nScriptEndTime = 0;
                List<ScriptFrame> lstScriptFrame = CConfig.FishPath.GetFishScriptFrameByID((int)unScriptID);
                byte nSubID = 1;
                foreach (ScriptFrame scriptFrame in lstScriptFrame)
                {
                    uint nStartFrame = (uint)(scriptFrame.m_usActFrameIndex + fishSpe.usCreateFrame);
                    if (nStartFrame <= CData.fight.GetGameFrame() && nStartFrame > fishSpe.nCreateFishFrame)
                    {
                        VectorTrackInfo lstCreateScene = CConfig.FishPath.GetTrackInfoByID(scriptFrame.m_usTrackID);
                        if (lstCreateScene == null)
                        {
                            nSubID += 1;
                            continue;
                        }
                        int nFrameNext = CData.fight.GetGameFrame() - (int)nStartFrame;
                        if (nFrameNext > lstCreateScene.vTrackPoint.Count)
                        {
                            nSubID += 1;
                            continue;
                        }
                        if (nFrameNext < CStageDefine.FIGHT_FISH_CREATE_FRAME_MIN)
                        {
                            nFrameNext = 0;
                        }
                        CreateFish(fishSpe.unMainID, nSubID, scriptFrame.m_ucFishType, lstCreateScene, nFrameNext, new Vector3(scriptFrame.m_sX / 10.0f, 0, scriptFrame.m_sY / 10.0f));
                    }
                    // End frame = the frame's start + its track length, keeping the largest. For a
                    // create frame of 100, frames at 0 and 40 with lengths 200 and 150 give ends
                    // 300 and 290. The entry is removed once the game frame passes 300, and a
                    // script with no frames leaves 0.
                    nScriptEndTime = scriptFrame.m_usActFrameIndex + fishSpe.usCreateFrame;
                    nScriptEndTime += CConfig.FishPath.GetTrackInfoAmountByID(scriptFrame.m_usTrackID);
                    if(nEndCreateFrame == 0 || nScriptEndTime > nEndCreateFrame)
                    {
                        nEndCreateFrame = nScriptEndTime;
                    }
                    nSubID += 1;
                }
                // Marking this frame as scanned keeps the same script frame from spawning again on
                // later calls.
                fishSpe.nCreateFishFrame = CData.fight.GetGameFrame();
            }
            else
            {
                uint nStartFrame = fishSpe.usCreateFrame;
                if (nStartFrame <= CData.fight.GetGameFrame() && nStartFrame > fishSpe.nCreateFishFrame)
                {
                    VectorTrackInfo lstCreateScene = CConfig.FishPath.GetTrackInfoByID((int)fishSpe.unTrackOrScript);
                    if (lstCreateScene == null)
                    {
                        continue;
                    }

                    // An unknown track or an offset beyond the track leaves through continue, so
                    // this entry's spawn marker and removal check are not updated on that call.
                    int nFrameNext = CData.fight.GetGameFrame() - (int)nStartFrame;
                    if (nFrameNext > lstCreateScene.vTrackPoint.Count)
                    {
                        continue;
                    }
                    if (nFrameNext < CStageDefine.FIGHT_FISH_CREATE_FRAME_MIN)
                    {
                        nFrameNext = 0;
                    }

                    CreateFish(fishSpe.unMainID, 0, fishSpe.usFishType, lstCreateScene, nFrameNext, Vector3.zero);
                }
                // For a single track, the end is the create frame plus the track length. The
                // marker is set to now so the fish spawns once.
                nEndCreateFrame = fishSpe.usCreateFrame;
                nEndCreateFrame += CConfig.FishPath.GetTrackInfoAmountByID((int)fishSpe.unTrackOrScript);
                fishSpe.nCreateFishFrame = CData.fight.GetGameFrame();
            }
            if (nEndCreateFrame < CData.fight.GetGameFrame())
            {
                lstRemove.Add(fishSpe);
            }
        }

        // Only entries whose end frame is before the current frame are removed; the rest are
        // checked again next frame.
        for(int i = 0; i < lstRemove.Count; i++)
        {
            CData.fight.m_lstFishSpe.Remove(lstRemove[i]);
        }
    }
}
