/*
 * Tracks the player's progress through configured tutorial guides, each a sequence of numbered
 * steps, and keeps that progress in step with the server. Init parses the server string into two
 * version numbers and a map from guide ID to the step reached. CheckNewbieGuide then walks the
 * configured guides in order, marks finished ones with the sentinel step 99, and makes the first
 * guide that can open the current one (nIDCur, nStepCur). Step advancement, click and drag
 * interception and soft rollback all read and move that current pair. Each change to progress is
 * written back by re-formatting the map and sending it in a message, while showing and clearing
 * guide widgets is signalled through GameWorld events.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Network;

public class CNewbieGuideManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that awoke last; it is null before any Awake runs.
    /// </summary>
    static CNewbieGuideManager _singleton = null;

    /// <summary>
    /// Makes Init a one-shot: later server syncs are ignored until Clear resets this flag.
    /// </summary>
    bool bInit = false;
    /// <summary>
    /// Guide configuration version stored with the progress; 0 means unknown, and Init then
    /// replaces it with the current config version.
    /// </summary>
    int nCurVersion = 0;
    /// <summary>
    /// Version at which every guide was finished; when it equals the config version,
    /// IsNeedNewbieGuide returns false.
    /// </summary>
    int nDoneVersion = 0;
    /// <summary>
    /// Bit mask of claimed rewards, where award N sets bit N-1.
    /// </summary>
    int nNewGuideFlag = 0;
    string strNewbieGuide = string.Empty;
    /// <summary>
    /// Progress per guide ID. A value at or above MAX_NEW_GUIDE_STEP marks that guide as finished;
    /// a smaller value is the step reached.
    /// </summary>
    Dictionary<int, int> mapNewbieStep = new Dictionary<int, int>(); // mapID:nStep
    /// <summary>
    /// Current guide and step; an ID of 0 means no guide is active.
    /// </summary>
    int nIDCur = 0;
    int nStepCur = 0;

    /// <summary>
    /// Sentinel step value meaning a guide is complete; every done check compares with &gt;=
    /// against it.
    /// </summary>
    public const int MAX_NEW_GUIDE_STEP = 99;

    public enum NEW_GUIDE_FLAG
    {
        NEW_GUIDE_FLAG_NONE = 0,
    }

    public const int NEWBIE_GUIDE_OPEN_CONDITION_TYPE_LOGIN = 1; // 第一次进入游戏主界面
    public const int NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_LOCK = 2; // 完全解锁引导		数据：炮台倍率 bgnew1，2
    public const int NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_OPEN = 3; // 特殊引导		数据：炮台倍率 bgnew3，4，5
    public const int NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP = 4; //  普通引导步骤开启
    public const int NEWBIE_GUIDE_OPEN_CONDITION_TYPE_NEWBIE = 5; //  新手引导步骤开启（修改on集合后导致新手引导结束）

    public const int NEWBIE_GUIDE_COMPLETE_CONDITION_TYPE_FUN = 1; // 点击按钮继续
    public const int NEWBIE_GUIDE_COMPLETE_CONDITION_TYPE_STEP = 2; // 步骤完成下一步继续
    public const int NEWBIE_GUIDE_COMPLETE_CONDITION_TYPE_FUN5_FISH_DEAD = 1; // 完成条件类型：指定鱼死亡后完成step
    public const int NEWBIE_GUIDE_COMPLETE_CONDITION_TYPE_FUN5_BET_LOCK = 2; // 完成条件类型：解锁炮倍后完成step

    public const int NEWBIE_GUIDE_TYPE_UIPANEL = 1;
    public const int NEWBIE_GUIDE_TYPE_SCENE_OBJ = 2;  // 场景物体
    public const int NEWBIE_GUIDE_TYPE_FUN = 3;	// 触发功能

    /// <summary>
    /// Values of a step's nScene, checked in IsNewbieGuideOpen: NORMAL needs the main scene and
    /// FIGHT needs the fight scene.
    /// </summary>
    public const int NEWBIE_GUIDE_TYPE_NORMAL = 0;
    public const int NEWBIE_GUIDE_TYPE_FIGHT = 1;

    static public CNewbieGuideManager singleton
    {
        get
        {
            return _singleton;
        }
    }

    void Awake()
    {
        // The subscription below is removed in OnDestroy so the dispatcher stops calling a
        // destroyed object.
        _singleton = this;

        EventDispatcher.GameWorld.Regist("loadConfigComplete", OnLoadNewbieGuideConfigComplete);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("loadConfigComplete", OnLoadNewbieGuideConfigComplete);
    }

    /// <summary>
    /// Resets all progress, the current pair and the click and dynamic-target state, including
    /// bInit, so the next Init parses again.
    /// </summary>
    public void Clear()
    {
        bInit = false;
        nCurVersion = 0;
        nDoneVersion = 0;
        nNewGuideFlag = 0;
        strNewbieGuide = string.Empty;
        mapNewbieStep.Clear();

        nIDCur = 0;
        nStepCur = 0;

        nStepUIClickGoIDLast = 0;
        fTimeUIClickGoIDLast = 0;

        nUIPanelWidgetOBJID = 0;
        strUIWidgetDynamicTarget = string.Empty;
    }

    public int GetCurID()
    {
        return nIDCur;
    }

    public int GetCurStep()
    {
        return nStepCur;
    }

    /// <summary>
    /// Returns null when no guide is active or the step is past the last configured step; callers
    /// treat null as "no step".
    /// </summary>
    public CNewbieGuideUnitConfig GetCurNewbieGuideStep()
    {
        return CConfig.NewbieGuide.GetNewbieGuideByIDAndStep(nIDCur, nStepCur);
    }

    // 从服务器同步的数据形式: 当前新手版本，说明新手是否完成的版本，新手信息("id:step,id:step..."), 注: id 为0时step保存记录新手引导头炮礼包领取状况
    public void Init(string strNewbieGuideCur, int nFlag)
    {
        // Only the first call after Clear parses anything; later calls return with nothing
        // changed.
        if (bInit)
            return;

        Clear();

        nNewGuideFlag = nFlag;

        strNewbieGuide = strNewbieGuideCur;
        // Example: "3,2,5:1;7:99;" splits into version "3", done version "2" and "5:1;7:99;". The
        // last part splits on ';' into "5:1", "7:99" and an empty entry, which is skipped.
        string[] arrayNewbieCur = strNewbieGuide.Split(',');

        string strVersion = string.Empty;
        string strDoneVersion = string.Empty;
        string strIDStep = string.Empty;
        if (arrayNewbieCur.Length > 0)
        {
            strVersion = arrayNewbieCur[0];
        }
        if (arrayNewbieCur.Length > 1)
        {
            strDoneVersion = arrayNewbieCur[1];
        }
        try
        {
            // A non-numeric version falls back to 0 instead of aborting Init.
            if (!string.IsNullOrEmpty(strVersion))
            {
                nCurVersion = Convert.ToInt32(strVersion);
            }
        }
        catch (System.Exception)
        {
            nCurVersion = 0;
        }
        try
        {
            if (!string.IsNullOrEmpty(strDoneVersion))
            {
                nDoneVersion = Convert.ToInt32(strDoneVersion);
            }
        }
        catch (System.Exception)
        {
            nDoneVersion = 0;
        }

        if (arrayNewbieCur.Length > 2)
        {
            strIDStep = arrayNewbieCur[2];
        }
        if (!string.IsNullOrEmpty(strIDStep))
        {
            string[] arrayIDStep = strIDStep.Split(';');
            foreach (string strIDStepCur in arrayIDStep)
            {
                if (string.IsNullOrEmpty(strIDStepCur))
                    continue;

                string[] arrayIDStepCur = strIDStepCur.Split(':');

                int nID = 0;
                // A pair with no ':' part keeps step 1.
                int nStep = 1;
                try
                {
                    if (arrayIDStepCur.Length > 0)
                    {
                        nID = Convert.ToInt32(arrayIDStepCur[0]);
                    }
                    if (arrayIDStepCur.Length > 1)
                    {
                        nStep = Convert.ToInt32(arrayIDStepCur[1]);
                    }

                    // IDs missing from the config are dropped; this continue inside the try moves
                    // on to the next pair.
                    if (CConfig.NewbieGuide.GetNewbieGuideByID(nID) == null)
                        continue;

                    // If an ID appears twice, its first step is the one kept.
                    if (!mapNewbieStep.ContainsKey(nID))
                    {
                        mapNewbieStep.Add(nID, nStep);
                    }
                }
                catch (System.Exception)
                {
                    // A pair that fails to parse is skipped, and the other pairs are still read.
                    continue;
                }
            }
        }

        bInit = true;

        // When no version was stored, the current config version is adopted so that the mismatch
        // test in CheckNewbieGuide does not treat fresh progress as outdated.
        if (nCurVersion == 0)
        {
            nCurVersion = CConfig.NewbieGuide.GetVersion();
        }

        CheckNewbieGuide();
    }

    /// <summary>
    /// Rebuilds the string Init parses, with nStep put in place of nID's stored step; an nID not
    /// already in the map is not added, and key 0 is always left out. Example: versions 3 and 0,
    /// map {5:1, 7:99}, nID 5, nStep 2 gives "3,0,5:2;7:99;". Pair order follows the dictionary's
    /// enumeration.
    /// </summary>
    string FormatNewbieGuideStr(int nID, int nStep)
    {
        string strInfo = string.Empty;
        strInfo += string.Format("{0:d},{1:d},", nCurVersion, nDoneVersion);
        if (mapNewbieStep.Count > 0)
        {
            foreach (KeyValuePair<int, int> kvp in mapNewbieStep)
            {
                if (kvp.Key == 0)
                    continue;

                if (nID == kvp.Key)
                {
                    strInfo += string.Format("{0:d}:{1:d};", nID, nStep);
                    continue;
                }

                strInfo += string.Format("{0:d}:{1:d};", kvp.Key, kvp.Value);
            }
        }
        return strInfo;
    }

    /// <summary>
    /// Uses the current pair. Many callers reset nIDCur to 0 first, and then the map is sent
    /// unchanged because key 0 is skipped.
    /// </summary>
    void SyncNewbieGuideToServer()
    {
        string strInfo = FormatNewbieGuideStr(nIDCur, nStepCur);
        SendNewbieGuideToServer(strInfo);
    }

    void SyncNewbieGuideToServer(int nID, int nStep)
    {
        string strInfo = FormatNewbieGuideStr(nID, nStep);
        SendNewbieGuideToServer(strInfo);
    }

    void SendNewbieGuideToServer(string strNewbieGuideCur)
    {
        // Keeps strNewbieGuide equal to the string last sent.
        strNewbieGuide = strNewbieGuideCur;
        CMsgNewGuideProcessOpt cmdNewbieGuide = new CMsgNewGuideProcessOpt();
        cmdNewbieGuide.Create(strNewbieGuideCur);
        Singleton<NetworkMgr>.singleton.SendMsg(cmdNewbieGuide);
    }

    public void QueryNewbieGuideReward(int nAwardID)
    {
        // 发送操作请求
        CMsgNewGuideRewardOpt cmdNewbieGuide = new CMsgNewGuideRewardOpt();
        // The award ID is narrowed to a byte for the message.
        cmdNewbieGuide.Create((byte)nAwardID);
        Singleton<NetworkMgr>.singleton.SendMsg(cmdNewbieGuide);
    }

    /// <summary>
    /// Applies a reward from config locally. It reads up to four item slots, so both arrays need at
    /// least four entries, and slots with amount 0 are skipped. In a fight scene each item goes
    /// through the fight data for the player's own seat. Elsewhere, item ID 0 changes money, ID 1
    /// changes EMoney, and any other ID changes that item's count.
    /// </summary>
    public void AwardNewbieGuide(int nAwardID)
    {
        CNewbieGuideRewardUnitConfig config = CConfig.NewbieGuideReward.GetNewbieGuideAwardByID(nAwardID);
        if (config != null)
        {
            for (int i = 0; i < 4; i++)
            {
                if (config.arrItemAmount[i] == 0)
                    continue;
                
                if (Singleton<CSceneManager>.singleton.IsInFightScene())
                {
                    CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, (uint)config.arrItemID[i], (uint)config.arrItemAmount[i]);
                }
                else
                {
                    if (config.arrItemID[i] == 0)
                    {
                        CData.playerInfo.ChangeMoney(config.arrItemAmount[i]);
                    }
                    else if (config.arrItemID[i] == 1)
                    {
                        CData.playerInfo.ChangeEMoney(config.arrItemAmount[i]);
                    }
                    else
                    {
                        CData.item.UpdateItemNum(config.arrItemID[i], config.arrItemAmount[i]);
                    }
                }
            }
        }
    }

    public void SyncNewbieGuideFlag(int nAwardID)
    {
        // Example: award 3 sets 1 << 2 = 4. Listeners are then notified through the event.
        nNewGuideFlag |= 1 << (nAwardID - 1); // 服务端AutoID从1开始
        EventDispatcher.GameWorld.DispatchEvent("syncNewbieGuideFlag");
    }

    // 是否没有任何引导进度
    public bool IsNewbieGuidePure()
    {
        // True only while no reward bit is set, whatever the step progress is.
        return nNewGuideFlag == 0;
    }
    public bool IsNewbieGuideFlag(int nAwardID)
    {
        // IDs of 0 or below have no bit.
        if (nAwardID <= 0)
            return false;
        // 服务端AutoID从1开始
        int nFlagCur = 1 << (nAwardID - 1);
        return (nNewGuideFlag & nFlagCur) > 0 ? true : false;
    }

    /// <summary>
    /// Only stored and returned here; no logic in this class reads it.
    /// </summary>
    bool bNewGuideStepLucky = false;
    public bool IsNewbieGuideStepLuck()
    {
        return bNewGuideStepLucky;
    }

    public void SetNewbieGuideStepLuck(bool bLuckyStep)
    {
        bNewGuideStepLucky = bLuckyStep;
    }

    // 新手引导全部完成
    void NewbieGuideDone()
    {
        nIDCur = 0;
        nStepCur = 0;
        nDoneVersion = CConfig.NewbieGuide.GetVersion();

        mapNewbieStep.Clear();
        List<CNewbieGuideStepUnitConfig> listAllNewbieGuide = CConfig.NewbieGuide.GetAllNewbieGuide();
        foreach (var newbieGuideStep in listAllNewbieGuide)
        {
            if (!mapNewbieStep.ContainsKey(newbieGuideStep.nID))
            {
                mapNewbieStep.Add(newbieGuideStep.nID, MAX_NEW_GUIDE_STEP);
            }
        }
    }

    /// <summary>
    /// Decides from the guide's first step. The scene must match first, and then the open condition
    /// is checked. BET_LOCK opens while the gun bet is below the data value and BET_OPEN at or
    /// above it: with data 10 and bet 5, BET_LOCK opens and BET_OPEN does not. STEP and NEWBIE need
    /// the guide whose ID is the data value to be finished. Any other condition gives false.
    /// </summary>
    bool IsNewbieGuideOpen(CNewbieGuideStepUnitConfig config)
    {
        if (config == null)
            return false;

        CNewbieGuideUnitConfig firstNewbieGuideConfig = config.GetFirstNewbieGuide();
        if (firstNewbieGuideConfig == null)
            return false;

        if (firstNewbieGuideConfig.nScene == NEWBIE_GUIDE_TYPE_NORMAL
            && !Singleton<CSceneManager>.singleton.IsInMainScene())
            return false;

        if (firstNewbieGuideConfig.nScene == NEWBIE_GUIDE_TYPE_FIGHT
            && !Singleton<CSceneManager>.singleton.IsInFightScene())
            return false;


        switch (firstNewbieGuideConfig.nOpenCondition)
        {
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_LOGIN:
                return true;
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_LOCK:
                return (long)CData.playerInfo.unGunBetValue < firstNewbieGuideConfig.nOpenConditionData;
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_OPEN:
                return (long)CData.playerInfo.unGunBetValue >= firstNewbieGuideConfig.nOpenConditionData;
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP:
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_NEWBIE:
                if (mapNewbieStep.ContainsKey(firstNewbieGuideConfig.nOpenConditionData)
                    && mapNewbieStep[firstNewbieGuideConfig.nOpenConditionData] >= MAX_NEW_GUIDE_STEP)
                    return true;
                else
                    return false;
        }
        return false;
    }

    // 需要特异处理（新手引导内有功能引导，无法判断开启条件）
    bool IsNewbieGuideFinish(CNewbieGuideStepUnitConfig config)
    {
        if (config == null)
            return false;

        CNewbieGuideUnitConfig firstNewbieGuideConfig = config.GetFirstNewbieGuide();
        if (firstNewbieGuideConfig == null)
            return false;

        switch (firstNewbieGuideConfig.nOpenCondition)
        {
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_LOGIN:
                return false;
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_LOCK:
                // 特殊判断炮倍（完全解锁引导必定炮台倍率在完成倍率以下，high的情况光降低炮倍场景中不会出现高炮程序上调整场景不会出现小炮）
                if ((long)CData.playerInfo.unGunBetValue >= firstNewbieGuideConfig.nOpenConditionData)
                    return true;
                break;
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_OPEN:
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP:
            case NEWBIE_GUIDE_OPEN_CONDITION_TYPE_NEWBIE:
                return false;
        }
        return false;
    }

    /// <summary>
    /// Any difference between the done version and the config version, higher or lower, means the
    /// guide is needed again.
    /// </summary>
    public bool IsNeedNewbieGuide()
    {
        // 判断是否需要新手引导
        // 任意不同配置版本重走新手引导，服务器在领取头炮礼包时标记新手已完成
        if (nDoneVersion == CConfig.NewbieGuide.GetVersion())
            return false;

        return true;
    }

    public void CheckNewbieGuide(bool bForceCheck = false)
    {
        // Early exits, in order: loading scene, new role, already done, and a gun bet at the pet
        // limit. The last of these also clears the current guide.
        if (Singleton<CSceneManager>.singleton.IsInLoadingScene())
            return;

        if (CData.playerInfo.IsNewRole())
            return;

        if (!IsNeedNewbieGuide())
            return;

        if ((long)CData.playerInfo.unGunBetValue >= CConfig.Config.GetNewbieGuidePetLimit())
        {
            nIDCur = 0;
            nStepCur = 0;
            return;
        }

        // AutoCheck 并且不同版本（清除记录并刷新内存记录使用新流程）
        if (nCurVersion != 0 && CConfig.NewbieGuide.GetVersion() != 0 && nCurVersion != CConfig.NewbieGuide.GetVersion())
        {
            NewbieGuideDone();  // 新手引导完成记录
            SyncNewbieGuideToServer();
            return;
        }

        // AutoCheck 并且当前已无新手引导，重新检查开启新手引导
        if (nIDCur != 0 && !bForceCheck)
        {
            return;
        }
        //---从头开始重新检测
        nIDCur = 0;
        nStepCur = 0;

        // The config list order sets priority: the first guide that can open wins.
        List<CNewbieGuideStepUnitConfig> listAllNewbieGuide = CConfig.NewbieGuide.GetAllNewbieGuide();
        foreach (var newbieGuideStep in listAllNewbieGuide)
        {
            // 检测已完成的引导
            if (mapNewbieStep.ContainsKey(newbieGuideStep.nID))
            {
                // For a guide with unfinished progress, a key step before the stored step makes
                // the guide count as finished. Example: stored step 4 and step 2 flagged as key
                // gives 99. Otherwise the guide falls through to the open check and restarts at
                // step 1, not at the stored step.
                int nStepOld = mapNewbieStep[newbieGuideStep.nID];
                if (nStepOld >= MAX_NEW_GUIDE_STEP)
                    continue;

                bool bKeyStepDone = false;
                // This nStepCur is a local that hides the field; the field is not changed by this
                // loop.
                for (int nStepCur = 1; nStepCur < nStepOld; nStepCur++)
                {
                    CNewbieGuideUnitConfig newbieGuide = CConfig.NewbieGuide.GetNewbieGuideByIDAndStep(newbieGuideStep.nID, nStepCur);
                    if (newbieGuide != null)
                    {
                        if (newbieGuide.bKeyStepFlag)
                        {
                            bKeyStepDone = true;
                            break;
                        }
                    }
                }
                if (bKeyStepDone)
                {
                    mapNewbieStep[newbieGuideStep.nID] = MAX_NEW_GUIDE_STEP;
                    continue;
                }
            }
            else
            {
                if (IsNewbieGuideFinish(newbieGuideStep))
                {
                    if (!mapNewbieStep.ContainsKey(newbieGuideStep.nID))
                    {
                        mapNewbieStep.Add(newbieGuideStep.nID, MAX_NEW_GUIDE_STEP);
                    }
                    else
                    {
                        mapNewbieStep[newbieGuideStep.nID] = MAX_NEW_GUIDE_STEP;
                    }
                    continue;
                }
            }

            // 检测当前开启的引导
            if (IsNewbieGuideOpen(newbieGuideStep))
            {
                // The opened guide becomes current at step 1, its stored progress is overwritten
                // with 1, and the scan stops.
                nIDCur = newbieGuideStep.nID;
                nStepCur = 1;
                if (!mapNewbieStep.ContainsKey(newbieGuideStep.nID))
                {
                    mapNewbieStep.Add(nIDCur, nStepCur);
                }
                else
                    mapNewbieStep[nIDCur] = nStepCur;
                break;
            }
        }
        if (nIDCur == 0)
        {
            // No guide was selected, so the UI is told to remove guide widgets.
            EventDispatcher.GameWorld.DispatchEvent("strNewbieGuideClearWidget");
        }
        
        // 检测是否已没有需要引导的引导（bForceCheck限制问题，ID为0的新手步骤已完成，但nDoneVersion没来得及设置）
        if (mapNewbieStep.Count >= listAllNewbieGuide.Count)
        {
            bool bNewbieStepDone = true;
            foreach (KeyValuePair<int, int> kvp in mapNewbieStep)
            {
                if (kvp.Value < MAX_NEW_GUIDE_STEP)
                {
                    bNewbieStepDone = false;
                    break;
                }
            }
            if (bNewbieStepDone)
            {
                NewbieGuideDone(); // 新手引导完成记录
                SyncNewbieGuideToServer();
            }
        }
    }

    public void CurNewGuideDone()
    {
        // Finishes the current guide whatever step it is on. With no matching step config it only
        // clears the current pair, with no event and no sync.
        CNewbieGuideUnitConfig nextNewbieGuide = GetCurNewbieGuideStep();
        if (nextNewbieGuide == null)
        {
            nIDCur = 0;
            nStepCur = 0;
            return;
        }

        // The exit event carries the guide ID and its open condition so listeners can tell which
        // guide ended.
        EventDispatcher.GameWorld.DispatchEvent("strNewbieGuideExitStep", nextNewbieGuide.nID, nextNewbieGuide.nOpenCondition);
                        
        if (!mapNewbieStep.ContainsKey(nextNewbieGuide.nID))
        {
            mapNewbieStep.Add(nextNewbieGuide.nID, MAX_NEW_GUIDE_STEP);
        }
        else
        {
            mapNewbieStep[nextNewbieGuide.nID] = MAX_NEW_GUIDE_STEP;
        }
        
        nIDCur = 0;
        nStepCur = 0;
        SyncNewbieGuideToServer();
    }

    public void DoNewbieGuideStepDone(CNewbieGuideUnitConfig newbieGuide)
    {
        // 根据类型处理自动跳转
        if (newbieGuide != null && newbieGuide.nCompleteCondition == NEWBIE_GUIDE_COMPLETE_CONDITION_TYPE_STEP)
        {
            // 直接跳转
            NextNewbieGuideStep();
        }
        else
        {
            EventDispatcher.GameWorld.DispatchEvent("strNewbieGuideDoStepDone");
        }
    }

    // 引导步骤下一步
    // 引导结束返回true
    public bool NextNewbieGuideStep()
    {
        CNewbieGuideUnitConfig curNewbieGuide = CConfig.NewbieGuide.GetNewbieGuideByIDAndStep(nIDCur, nStepCur);
        if (curNewbieGuide != null)
        {
            // Reported as "id-step", e.g. "5-2".
            CSDKInterface.singleton.SyncNewTaskComplete(string.Format("{0:d}-{1:d}", curNewbieGuide.nID, curNewbieGuide.nStep));
        }
        // This sync sends the step before the increment; the second sync further down sends the
        // new state.
        SyncNewbieGuideToServer(); //  记录当前步骤

        nStepCur++;
        CNewbieGuideUnitConfig nextNewbieGuide = CConfig.NewbieGuide.GetNewbieGuideByIDAndStep(nIDCur, nStepCur);
        // A missing config for the next step means the guide has ended, so any dynamic widget
        // target is dropped.
        if (nextNewbieGuide == null)
        {
            ClearUIWidgetDynamicTarget();
        }
        if (curNewbieGuide != null)
        {
            // The finished guide is stored as 99 and the current pair is reset. Without a current
            // step nothing is recorded and the method returns false.
            if (nextNewbieGuide == null)
            {
                // 新手引导完成记录
                if (!mapNewbieStep.ContainsKey(nIDCur))
                {
                    mapNewbieStep.Add(nIDCur, MAX_NEW_GUIDE_STEP);
                }
                else
                {
                    mapNewbieStep[nIDCur] = MAX_NEW_GUIDE_STEP;
                }
                nIDCur = 0;
                nStepCur = 0;
            }
            SyncNewbieGuideToServer();
        }

        EventDispatcher.GameWorld.DispatchEvent("strNewbieGuidenNextWidget");
        
        // The widget is not shown again when the next step points at the same UI panel as the
        // current one, or at a panel that is already visible. If there is no current step, a panel
        // step is always shown.
        bool bCheckAndShow = true;
        if (nextNewbieGuide != null)
        {
            switch (nextNewbieGuide.nStepType)
            {
                case NEWBIE_GUIDE_TYPE_UIPANEL:
                    if (curNewbieGuide != null)
                    {
                        if (curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_UIPANEL && curNewbieGuide.nStepData == nextNewbieGuide.nStepData)
                        {
                            // 防止频繁刷新UIPanel
                            bCheckAndShow = false;
                        }
                        else
                        {
                            if (CUIManager.singleton.IsUIPanelVisiableByID(nextNewbieGuide.nStepData))
                                bCheckAndShow = false;
                        }
                    }
                    break;
                
                case NEWBIE_GUIDE_TYPE_SCENE_OBJ:
                    EventDispatcher.GameWorld.DispatchEvent("strNewbieGuidePreShowWidget");
                    break;
            }

            CSDKInterface.singleton.SyncNewTaskBegin(string.Format("{0:d}-{1:d}", nextNewbieGuide.nID, nextNewbieGuide.nStep)); 
        }

        if (bCheckAndShow)
            CheckAndShowNewbieGuideWidget();

        // True only when a real step existed and it was the last one.
        if (curNewbieGuide != null && nextNewbieGuide == null)
        {
            return true;
        }
        return false;
    }

    // 检测是否可触发场景物体
    public bool CheckNewbieGuideSceneOBJClick()
    {
        // Returns whether a scene click may go through. It is allowed with no guide, no step, a
        // non-forced step or a step type other than panel or scene object, and blocked for a
        // forced panel step.
        if (!IsInNewbieGuide())
            return true;

        CNewbieGuideUnitConfig curNewbieGuide = GetCurNewbieGuideStep();
        if (curNewbieGuide == null)
            return true;

        if (!curNewbieGuide.bForceFlag)
        {
            // 非强制触发直接返回
            return true;
        }

        if (curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_UIPANEL)
            return false;

        if (curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_SCENE_OBJ)
        {
            // 计算相应点击位置
            GameObject goBase = GameObject.Find(curNewbieGuide.strWidgetName);
            GameObject goCamera = GameObject.Find(curNewbieGuide.strWidgetCamera);
            if (null != goCamera)
            {
                Camera camera = goCamera.camera;
                if (null != camera)
                {
                    Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit m_HitInfo;
                    GameObject goClickCur = null;

                    if (Physics.Raycast(ray, out m_HitInfo))
                    {
                        goClickCur = m_HitInfo.collider.gameObject;
                        if (goBase != null && goClickCur.GetInstanceID() == goBase.GetInstanceID())
                        {
                            DoNewbieGuideStepDone(curNewbieGuide);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Guides are inactive in the login and loading scenes.
    /// </summary>
    bool IsCanNewbieGuide()
    {
        if (Singleton<CSceneManager>.singleton.IsInLoginScene() || Singleton<CSceneManager>.singleton.IsInLoadingScene())
            return false;

        return true;
    }

    // 强制新手引导中
    public bool IsInNewbieGuideForce()
    {
        if (!IsCanNewbieGuide())
            return false;

        if (nIDCur == 0)
            return false;

        CNewbieGuideUnitConfig curNewbieGuide = GetCurNewbieGuideStep();
        if (curNewbieGuide != null)
            return curNewbieGuide.bForceFlag;

        return false;
    }

    public bool IsInNewbieGuideStepUI()
    {
        if (!IsCanNewbieGuide())
            return false;

        if (nIDCur == 0)
            return false;

        CNewbieGuideUnitConfig curNewbieGuide = CConfig.NewbieGuide.GetNewbieGuideByIDAndStep(nIDCur, nStepCur);
        if (curNewbieGuide != null && curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_UIPANEL)
            return true;

        return false;
    }

    public bool IsInNewbieGuide()
    {
        if (!IsCanNewbieGuide())
            return false;

        // Being in a guide needs both an ID and a step config; a step past the end counts as not
        // in a guide.
        if (nIDCur == 0)
            return false;

        CNewbieGuideUnitConfig curNewbieGuide = CConfig.NewbieGuide.GetNewbieGuideByIDAndStep(nIDCur, nStepCur);
        if (curNewbieGuide != null)
            return true;

        return false;
    }

    public bool IsInNewbieGuideByOpenCondition(int nOpenCodition)
    {
        if (!IsCanNewbieGuide())
            return false;

        if (nIDCur == 0)
            return false;

        CNewbieGuideUnitConfig curNewbieGuide = GetCurNewbieGuideStep();
        if (curNewbieGuide != null && curNewbieGuide.nOpenCondition == nOpenCodition)
            return true;
        
        return false;
    }

    /// <summary>
    /// Builds a slash path from the clicked object upward until an ancestor that carries CUIName,
    /// whose ID and type are returned through the refs; that ancestor's name is not part of the
    /// path. Example: Panel(CUIName)/Grid/Btn clicked on Btn gives "Grid/Btn". With no such
    /// ancestor the path runs to the top and the refs keep their values.
    /// </summary>
    public string GetUIWidgetPath(GameObject objUIClick, ref int nUIID, ref int nUIType)
    {
        if (objUIClick == null)
            return string.Empty;

        string strWidgetPath = objUIClick.name;
        while (objUIClick.transform.parent != null)
        {
            objUIClick = objUIClick.transform.parent.gameObject;
            CUIName cCUIName = objUIClick.GetComponent<CUIName>();
            if (cCUIName != null)
            {
                nUIID = cCUIName.nUIID;
                nUIType = cCUIName.nUIType;
                break;
            }
            strWidgetPath = objUIClick.name + "/" + strWidgetPath;
        }

        return strWidgetPath;
    }

    /// <summary>
    /// Set by a wrong click on a non-forced panel step and used once by NewbieGuideUIPostfixClick
    /// after the click has run.
    /// </summary>
    bool bSoftUIPanelRollback = false;
    /// <summary>
    /// Last object that matched a panel step, and when, used to ignore repeats within 0.3 s.
    /// </summary>
    int nStepUIClickGoIDLast = 0;
    float fTimeUIClickGoIDLast = 0;
    public bool NewbieGuideUIClick(GameObject go)
    {
        // Returns false with no active guide, for FUN steps, for objects under a CUIName of type 5
        // or 6, and for a fast repeat click; scene and panel steps otherwise return true.
        if (go == null)
            return false;

        bSoftUIPanelRollback = false;
        if (!IsInNewbieGuide())
            return false;

        CNewbieGuideUnitConfig curNewbieGuide = GetCurNewbieGuideStep();
        if (curNewbieGuide == null)
            return false;

        if (curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_FUN)
            return false; // 功能介绍直接拦截界面响应（不管非强制跳转）

        bool bSoftCheck = !curNewbieGuide.bForceFlag; // 界面点击一般采取的是非强制引导（强制引导走回调拦截）

        GameObject objUIClick = go;
        int nUIIDCur = 0;
        int nUITypeCur = 0;
        string strWidgetPath = GetUIWidgetPath(objUIClick, ref nUIIDCur, ref nUITypeCur);
        
        if (curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_SCENE_OBJ)
        {
            nStepUIClickGoIDLast = 0;
            if (nUITypeCur == 5
                || nUITypeCur == 6)
            {
                // 特殊物体忽略新手引导检测，但也不响应界面点击事件（实际功能不响应编辑器模式检查点击部件只响应点击UI）
                return false;
            }

            GameObject root = NGUITools.GetRoot(go);
            // For scene steps, a click on anything but the NGUI root also drops the pressed widget
            // so that held-button behaviour does not start; both branches return true.
            if (go.GetInstanceID() != root.GetInstanceID())
            {
                // 引导点击时需要清除widget中的鼠标按下操作（如炮台加减炮会触发鼠标长按操作）
                UICamera.currentTouch.pressed = null;
                return true;
            }

            return true; // 场景物体新手引导中默认不执行原功能
        }
        else if (curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_UIPANEL)
        {   
            if (nUITypeCur == 5
                || nUITypeCur == 6)
            {
                return false;
            }

            bool bUIEqual = false;
            // A match needs the path, after dynamic-target substitution, to equal the configured
            // widget name and the panel ID to equal nStepData. Cloned widgets must also be the
            // instance recorded through RecordUIPanelWidgetOBJID.
            if (strWidgetPath.Equals(GetUIWidgetDynamicTarget(curNewbieGuide.strWidgetName)) && nUIIDCur == curNewbieGuide.nStepData)
            {
                bUIEqual = true;
                if (strWidgetPath.Contains("(Clone)") && go.GetInstanceID() != nUIPanelWidgetOBJID)
                {
                    bUIEqual = false;
                }
            }
            if (bUIEqual)
            {
                // The same object clicked again within 0.3 s of real time after a match is
                // ignored.
                if (go.GetInstanceID() == nStepUIClickGoIDLast && nStepUIClickGoIDLast != 0 && RealTime.time - fTimeUIClickGoIDLast < 0.3f)
                {
                    // 连点屏蔽
                    return false;
                }
                DoNewbieGuideStepDone(curNewbieGuide);
                nStepUIClickGoIDLast = go.GetInstanceID();
                fTimeUIClickGoIDLast = RealTime.time;
            }
            else
            {
                // On a mismatch, soft steps flag a rollback to run after the click, while forced
                // steps drop the press so the click does not land.
                if (bSoftCheck)
                {
                    bSoftUIPanelRollback = true;
                    // 如果点击了其他UI，但是点击项响应了引导步骤（如某点击按钮生成引导步骤跳转），使用引导正确跳转UI（找到第1引导步骤）
                }
                else
                {
                    // 强制模式不执行点击
                    UICamera.currentTouch.pressed = null;
                }
                
                nStepUIClickGoIDLast = 0;
            }
         
            return true;
      
        }

        return false;
    }

    public void NewbieGuideUIPostfixClick(GameObject go)
    {
        if (!bSoftUIPanelRollback)
            return;

        // The flag is reset before the rollback, so each flagged click triggers it at most once.
        bSoftUIPanelRollback = false;

        NewbieGuideSoftRollback();
    }

    public void CheckNewbieGuideSoftRollBack()
    {
        NewbieGuideSoftRollback();
    }

    // 当点击非新手引导预计点击对象时尝试执行响应对应引导步骤（由于同时开启多个界面列少杀等特殊情况都会触发新手引导）
    // 新手引导步骤返回操作
    // 操作合法返回true
    public bool NewbieGuideSoftRollback()
    {
        // Only forced steps past step 1 are handled. The loop walks back from the current step
        // and, for each panel step whose panel exists, looks for its widget, stopping at the first
        // one active in the hierarchy. The flags record whether the current step's own panel and
        // widget were found.
        CNewbieGuideUnitConfig curNewbieGuide = GetCurNewbieGuideStep();
        if (curNewbieGuide == null)
            return false;

        if (!curNewbieGuide.bForceFlag)
            return false; // 强制引导才执行（强制点击通过回调主动拦截，执行到此说明是在检测防止界面竞争）

        if (nStepCur <= 1)
            return false; // 已经回退到第一步骤的情况不再处理（新手引导处理多个UI引导，合法情况）

        bool bRollBack = false;
        bool bCurActive = false;
        bool bLastVisiable = false;
        bool bLastActive = false;
        int nStepRoll = nStepCur;
        for (nStepRoll = nStepCur; nStepRoll > 0; nStepRoll--)
        {
            CNewbieGuideUnitConfig newbieGuide = CConfig.NewbieGuide.GetNewbieGuideByIDAndStep(nIDCur, nStepRoll);
            if (newbieGuide == null)
                continue;

            if (newbieGuide.nStepType != NEWBIE_GUIDE_TYPE_UIPANEL)
                continue;

            GameObject goNewbiePanel = CUIManager.singleton.GetUIPanelByID(newbieGuide.nStepData);
            if (null == goNewbiePanel)
                continue;

            if (nStepCur == nStepRoll)
                bLastVisiable = true;

            Transform trans = goNewbiePanel.transform.FindChild(GetUIWidgetDynamicTarget(newbieGuide.strWidgetName));
            if (null == trans || trans.gameObject == null)
                continue;

            if (nStepCur == nStepRoll)
                bLastActive = true;

            if (trans.gameObject.activeInHierarchy)
            { // Fixed:界面关闭时也会响应此条件，不需要额外判断界面是否被关闭
                bCurActive = true;
                break;
            }
        }

        // When nothing active was found the loop ends at 0, so the step is clamped to 1.
        if (nStepRoll < 1)
        {
            nStepRoll = 1;
        }

        // Example: current step 4, step 4's panel is missing and step 3's widget is active, so the
        // step moves to 3 and the method returns true. If nothing is active and the current widget
        // exists, the step stays put; otherwise it goes back to step 1.
        if (nStepCur > 1 && nStepRoll == 1 && bLastVisiable != false)
        {
            // 回退到界面的第一步骤上（如回退列少杀界面到第1步骤时显示界面），但是也不回退显示界面
            bRollBack = false;
        }
        else if (bCurActive)
        { // 如果找到界面已经打开，回到最后一个打开界面的步骤上
            if (nStepCur != nStepRoll)
                bRollBack = true;
            nStepCur = nStepRoll;
        }
        else
        {
            // 界面如果未显示，向前查找最后上一个未显示界面的引导打开界面（仅查找至界面未被打开的步骤上，界面由多步骤组成时）
            if (bLastActive)
            {
                nStepRoll = nStepCur;
                bRollBack = false;
            }
            else
            {
                if (nStepCur != nStepRoll)
                    bRollBack = true;
                nStepRoll = 1;
            }
            nStepCur = nStepRoll;
        }

        // The widget is shown for whatever step is now current, even when the step did not change.
        CheckAndShowNewbieGuideWidget();

        return bRollBack;
    }

    public bool NewbieGuideUIDragStart(GameObject go)
    {
        if (!IsInNewbieGuide())
            return false;

        CNewbieGuideUnitConfig curNewbieGuide = GetCurNewbieGuideStep();
        if (curNewbieGuide == null)
            return false;

        // A forced panel step cancels any drag just started. The method still returns true
        // whenever a guide step is active.
        if (curNewbieGuide.bForceFlag && curNewbieGuide.nStepType == NEWBIE_GUIDE_TYPE_UIPANEL)
        {
            // 强制引导中不允许UI拖动事件（结束拖动事件）
            UICamera.currentTouch.dragged = null;
            UICamera.currentTouch.dragStarted = false;
        }
        return true;
    }
    
    public void CheckAndShowNewbieGuideWidget()
    {
        if (!IsCanNewbieGuide())
            return;
        
        CNewbieGuideUnitConfig curNewbieGuide = GetCurNewbieGuideStep();
        if (curNewbieGuide == null)
            return;
        
        // All three step types raise the same show event; any other type shows nothing.
        switch (curNewbieGuide.nStepType)
        {
            case CNewbieGuideManager.NEWBIE_GUIDE_TYPE_UIPANEL:
            case CNewbieGuideManager.NEWBIE_GUIDE_TYPE_SCENE_OBJ:
            case CNewbieGuideManager.NEWBIE_GUIDE_TYPE_FUN:
                EventDispatcher.GameWorld.DispatchEvent("strNewbieGuideShowWidget");
                break;
            default:
                break;
        }
    }

    public bool IsNewbieGuideDone(int nID)
    {
        // A guide with no entry counts as not done.
        if (mapNewbieStep.ContainsKey(nID)
            && mapNewbieStep[nID] >= MAX_NEW_GUIDE_STEP)
            return true;

        return false;
    }

    #region 动态目标

    /// <summary>
    /// Placeholder in configured widget names. Example: "Grid/{UIWidgetTarget}/Btn" with the target
    /// "Item3" becomes "Grid/Item3/Btn"; with no registered target the name is returned unchanged.
    /// </summary>
    const string UIWIDGET_DYNAMIC_TARGET_NAME = "{UIWidgetTarget}";

    string strUIWidgetDynamicTarget = string.Empty;

    public string GetUIWidgetDynamicTarget(string strWidget)
    {
        if (string.IsNullOrEmpty(strUIWidgetDynamicTarget))
            return strWidget;

        return strWidget.Replace(UIWIDGET_DYNAMIC_TARGET_NAME, strUIWidgetDynamicTarget);
    }

    public void RegisterUIWidgetDynamicTarget(string strWidget)
    {
        strUIWidgetDynamicTarget = strWidget;
    }

    public void ClearUIWidgetDynamicTarget()
    {
        if (!string.IsNullOrEmpty(strUIWidgetDynamicTarget))
        {
            strUIWidgetDynamicTarget = string.Empty;
        }
    }
    #endregion

    /// <summary>
    /// 屏蔽引导，直接跳过
    /// </summary>
    public void ExitNewGuide()
    {
        CurNewGuideDone();
        EventDispatcher.GameWorld.DispatchEvent("strNewbieGuideClearWidget");
    }

    /// <summary>
    /// 逃离引导
    /// </summary>
    public void ClearNewGuideByNG()
    {
        EventDispatcher.GameWorld.DispatchEvent("strNewbieGuideClearWidget");
        NewbieGuideDone();
        SyncNewbieGuideToServer();
    }

    /// <summary>
    /// Instance ID that cloned widget clicks must match in NewbieGuideUIClick.
    /// </summary>
    int nUIPanelWidgetOBJID = 0;
    public void RecordUIPanelWidgetOBJID(int nID)
    {
        nUIPanelWidgetOBJID = nID;
    }

    /// <summary>
    /// Does nothing and returns null; its registration in Awake is its only use.
    /// </summary>
    object OnLoadNewbieGuideConfigComplete(params object[] objs)
    {
        return null;
    }
}
