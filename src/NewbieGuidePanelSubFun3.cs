/*
 * Scripts a fish-catching tutorial made of several sub-steps. `UpdateUI` resets the flags and
 * reads the tutorial fish's IDs, type, death delay, rotation and reward from the current step.
 * `Update` moves the hint from step 1 to step 2 on a click outside the UI. Once the fight has
 * started, it spawns the scripted fish and advances the guide. After the death timer ends, it
 * requests the reward, sends a gold event and kills the fish with the configured gold. Successive
 * "strNewbieGuideDoStepDone" events walk through the use-item stage, then the click-fish stage,
 * and after that only advance the guide. A net-death sync for this seat and this fish advances the
 * guide once.
 */
using Network;
using UnityEngine;

public class NewbieGuidePanelSubFun3 : MonoBehaviour
{
    #region 界面资源
    GameObject goStep1 = null;
    GameObject goStep2 = null;
    GameObject goStep3 = null;
    #endregion

    /// <summary>
    /// Default fish identity and timings, used until `UpdateUI` finds a step config.
    /// </summary>
    private uint m_unFishMainID = 9999u;
    private byte m_ucFishSubID = 99;
    private int m_ucFishType = 56;
    private float m_fFishDeadTime = 5f;

    /// <summary>
    /// One-shot flags, each reset by `UpdateUI`, that stop the same stage from running twice.
    /// </summary>
    private bool m_bCreateFish = false;
    private bool m_bUseItem = false;
    private bool m_bClickFish = false;
    private bool m_bDeadFish = false;

    /// <summary>
    /// Started only in the click-fish branch of `OnNewbieGuideStepDone`.
    /// </summary>
    private CTimer m_timerFishDead = new CTimer();

    private float m_fFishRotate = 0f;
    private int m_nAwardID = 0;

    /// <summary>
    /// `nFishGold` comes from the fish visual config and `nGoldMoney` from the first reward item.
    /// These are their defaults.
    /// </summary>
    private int nFishGold = 100;
    private int nGoldMoney = 200;

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goStep1, transform, "Step1");
        Utils.AttachGameObjectByPath(ref goStep2, transform, "Step2");
        Utils.AttachGameObjectByPath(ref goStep3, transform, "Step3");

        EventDispatcher.GameWorld.Regist("fightDataSyncShotNetDead", OnFightSyncShotNetDead);
        EventDispatcher.GameWorld.Regist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
        EventDispatcher.GameWorld.Regist("strNewbieGuideExitStep", OnNewbieGuideExitStep);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNetDead", OnFightSyncShotNetDead);
        EventDispatcher.GameWorld.UnRegist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
        EventDispatcher.GameWorld.UnRegist("strNewbieGuideExitStep", OnNewbieGuideExitStep);
    }

    void Update()
    {
        if(!UICamera.isOverUI && Input.GetMouseButtonDown(0))
        {
            // Only the click made while step 1 is shown moves the hint on to step 2.
            if(goStep1.activeSelf)
            {
                Utils.SetActiveSafety(goStep1, false);
                Utils.SetActiveSafety(goStep2, true);
                Utils.SetActiveSafety(goStep3, false);
            }
        }

        if (!m_bCreateFish)
        {
            // Checked every frame until a fight scene is loaded and the fight stage has started.
            // The fish is then created exactly once per `UpdateUI`.
            if (Singleton<CSceneManager>.singleton.IsInFightScene() && CFightStage.singleton.IsStart())
            {
                CFightStage.singleton.CreateFishByNewbieGuide(m_unFishMainID, m_ucFishSubID, m_ucFishType, m_fFishRotate);

                NextNewbieGuideStep();

                m_bCreateFish = true;
            }
        }

        if(m_timerFishDead.TimeOver())
        {
            if (m_nAwardID != 0 && !CNewbieGuideManager.singleton.IsNewbieGuideFlag(m_nAwardID))
            {
                CNewbieGuideManager.singleton.QueryNewbieGuideReward(m_nAwardID);
            }
            // The gold event and the fish death both use `nGoldMoney`, the amount of the first
            // reward item, passed as uint.
            EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncZhuanPanGold", CData.fight.m_ucRoomTablePos,(uint)nGoldMoney);
            CFightStage.singleton.FishDeadByNewbieGuide((ushort)m_ucFishType, m_unFishMainID, m_ucFishSubID, (uint)nGoldMoney,nFishGold);
        }
    }

    void UpdateUI()
    {
        Utils.SetActiveSafety(goStep1, true);
        Utils.SetActiveSafety(goStep2, false);
        Utils.SetActiveSafety(goStep3, false);

        // Clearing the flags and the timer lets the whole sequence run again from the start.
        m_bCreateFish = false;
        m_bUseItem = false;
        m_bClickFish = false;
        m_bDeadFish = false;

        m_timerFishDead.Clear();

        CNewbieGuideUnitConfig config = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();
        if (config != null)
        {
            m_unFishMainID = (uint)config.nCompleteData1;
            m_ucFishSubID = (byte)config.nCompleteData2;
            m_ucFishType = config.nCompleteData3;
            // The config stores milliseconds: a value of 5000 gives a delay of 5 seconds.
            m_fFishDeadTime = config.nCompleteData4 * 0.001f;
            // This value is also scaled by 0.001, so 1571 becomes 1.571.
            m_fFishRotate = config.nCompleteData5 * 0.001f;
            m_nAwardID = config.nCompleteAwardID;

            CNewbieGuideRewardUnitConfig rewardConfig = CConfig.NewbieGuideReward.GetNewbieGuideAwardByID(m_nAwardID);
            if (rewardConfig != null)
            {
                // Only the first reward item's amount is used, as the gold paid out for the fish.
                nGoldMoney = rewardConfig.arrItemAmount[0];
            }
            CFishVisualUnitConfig fishConfig = CConfig.FishVisual.GetData(m_ucFishType);
            if (fishConfig != null)
            {
                nFishGold = fishConfig.nGoldNum;
            }
        }
    }

    object OnFightSyncShotNetDead(params object[] objs)
    {
        if (gameObject.activeInHierarchy == false)
        {
            return null;
        }

        // Parameter index 0 is the seat, index 3 the dead fish's main ID and index 4 its sub ID.
        byte byPos         = EventDispatcher.GetParamValue<byte>(0,objs);
        uint unDeadFishMID = EventDispatcher.GetParamValue<uint>(3,objs);
        byte ucDeadFishSID = EventDispatcher.GetParamValue<byte>(4,objs);

        // The guide advances only when this player's seat killed the tutorial fish, and only for
        // the first such event.
        if (byPos == CData.fight.m_ucRoomTablePos && unDeadFishMID == m_unFishMainID && ucDeadFishSID == m_ucFishSubID && !m_bDeadFish)
        {
            NextNewbieGuideStep();
            
            m_bDeadFish = true;
        }
        
        return null;
    }
    
    object OnNewbieGuideStepDone(params object[] objs)
    {
        if (gameObject.activeInHierarchy == false)
        {
            return null;
        }

        // The first done event shows step 3. The second hides all three steps and starts the death
        // timer. Any later done event only advances the guide.
        if (!m_bUseItem)
        {
            Utils.SetActiveSafety(goStep1, false);
            Utils.SetActiveSafety(goStep2, false);
            Utils.SetActiveSafety(goStep3, true);
            
            m_bUseItem = true;

            NextNewbieGuideStep();
        }
        else if (!m_bClickFish)
        {
            Utils.SetActiveSafety(goStep1, false);
            Utils.SetActiveSafety(goStep2, false);
            Utils.SetActiveSafety(goStep3, false);

            m_timerFishDead.Startup(m_fFishDeadTime);

            m_bClickFish = true;

            NextNewbieGuideStep();
        }
        else
        {
            NextNewbieGuideStep();
        }

        return null;
    }

    object OnNewbieGuideExitStep(params object[] objs)
    {
        if (gameObject.activeInHierarchy == false)
        {
            return null;
        }

        int nSubFunIndex = EventDispatcher.GetParamValue<int>(1, objs);
        // Cleanup runs only when the event's second parameter equals 3 and a fight scene is
        // loaded.
        if (nSubFunIndex == 3 && Singleton<CSceneManager>.singleton.IsInFightScene())
        {
            CFightStage.singleton.ClearFishByNewbieGuide();
            CData.fight.SyncGunStatueDisAppearByNewbieGuide();
        }

        return null;
    }

    void NextNewbieGuideStep()
    {
        if (CNewbieGuideManager.singleton.NextNewbieGuideStep())
        {
            gameObject.SetActive(false);

            // When the step change is accepted, the gun state is also cleared before the guide is
            // rechecked.
            CData.fight.SyncGunStatueDisAppearByNewbieGuide();

            CNewbieGuideManager.singleton.CheckNewbieGuide(false);
        }
        CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
    }

}
