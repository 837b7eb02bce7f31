/*
 * Runs a two-step reward panel for the newbie guide. In step 1 the player clicks a gift, which
 * replays its effect and starts `timer`; once `timer` is over, `Update` switches to step 2 and
 * fills up to four item slots from the reward config of `m_nAwardID`. Clicking step 2 requests the
 * reward if its flag is not yet set, sends a fly-out event for each visible slot, hides the panel
 * parts and starts `timerClose`. When that timer ends, the guide advances and the player
 * quick-enters a room. `UpdateUI` reads `m_nAwardID` from the current guide step, and both timers
 * and the click handlers then use it.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;

public class NewbieGuidePanelSubFun1 : MonoBehaviour
{
    /// <summary>
    /// Seconds between clicking the step 1 gift and showing step 2.
    /// </summary>
    const float EFFECT_TIME1 = 1f;
    /// <summary>
    /// Seconds between claiming in step 2 and advancing the guide.
    /// </summary>
    const float EFFECT_TIME2 = 1.6f;
    /// <summary>
    /// Number of item slots under Step2; the reward config arrays are read at indexes 0 to 3, so
    /// they must hold at least this many entries.
    /// </summary>
    const int MAX_AWARD_ITEM = 4;

    #region 界面资源
    GameObject goMask = null;
    GameObject goStep1 = null;
    GameObject goStep1Award = null;
    GameObject goStep1Awarded = null;
    GameObject goStepEffect1 = null;
    GameObject goStep2 = null;
    UICommonItem[] uiSubAwardItem = new UICommonItem[MAX_AWARD_ITEM];
    #endregion

    private CTimer timer = new CTimer();
    private CTimer timerClose = new CTimer();

    private int m_nAwardID;

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goStep1, transform, "Step1");
        Utils.AttachGameObjectByPath(ref goStepEffect1, transform, "Step1/UI_LiBao");
        Utils.AttachGameObjectByPath(ref goStep1Award, transform, "Step1/award");
        Utils.AttachGameObjectByPath(ref goStep1Awarded, transform, "Step1/awarded");

        Utils.AttachGameObjectByPath(ref goStep2, transform, "Step2");
        Utils.AttachGameObjectByPath(ref goMask, transform, "mask");

        for(int i = 0;i < MAX_AWARD_ITEM;i++)
        {
            // The slots are named from 1, so i = 0 binds "UICommonItem1" and i = 3 binds
            // "UICommonItem4". Every slot starts hidden until `Update` fills it.
            Utils.AttachComponentByPath<UICommonItem>(ref uiSubAwardItem[i], goStep2.transform, string.Format("UICommonItem{0:d}", i + 1));
            Utils.SetActiveSafety(uiSubAwardItem[i], false);
        }

        // Each step has its own child named "award", and each one gets a different handler.
        Utils.UIOnClick(goStep1, "award", OnClickBtnAward);
        Utils.UIOnClick(goStep2, "award", OnClickBtnAward1);
    }

    void Update()
    {
        // This branch runs only after `OnClickBtnAward` has started `timer`.
        if(timer.TimeOver())
        {
            Utils.SetActiveSafety(goStep1, false);
            Utils.SetActiveSafety(goStep2, true);

            CNewbieGuideRewardUnitConfig config = CConfig.NewbieGuideReward.GetNewbieGuideAwardByID(m_nAwardID);
            if(config != null)
            {
                for(int i = 0;i < MAX_AWARD_ITEM;i++)
                {
                    if(uiSubAwardItem[i] != null)
                    {
                        // A slot is shown only for a nonzero amount, so amounts {100, 5, 0, 0}
                        // show the first two slots and hide the other two.
                        if(config.arrItemAmount[i] != 0)
                        {
                            Utils.SetActiveSafety(uiSubAwardItem[i], true);
                            uiSubAwardItem[i].SetData(config.arrItemID[i], config.arrItemAmount[i], false);
                        }   
                        else
                        {
                            Utils.SetActiveSafety(uiSubAwardItem[i], false);
                        }
                    }
                }
            }
        }

        // `timerClose` is started only by `OnClickBtnAward1`. The guide step advances before the
        // room entry is requested.
        if(timerClose.TimeOver())
        {
            NextNewbieGuideStep();
            CData.playerInfo.QuickEnterRoom();
        }
    }

    void UpdateUI()
    {
        if(goStepEffect1 != null)
        {
            // The old children of the effect node are collected and destroyed before a fresh
            // "UI_LiBao" effect is loaded, so repeated calls don't stack effects.
            List<Transform> listAni = new List<Transform>();

            foreach(Transform child in goStepEffect1.transform)
            {
                listAni.Add(child);
            }

            for(int i = 0;i < listAni.Count;i++)
            {
                Destroy(listAni[i].gameObject);
            }

            CUIManager.singleton.LoadUIEffectToScene(goStepEffect1, "UI_LiBao", true);
        }

        // Resets to step 1 with the gift unclaimed. The effect stays hidden until the gift is
        // clicked.
        Utils.SetActiveSafety(goStep1, true);
        Utils.SetActiveSafety(goStep2, false);
        Utils.SetActiveSafety(goStepEffect1, false);
        Utils.SetActiveSafety(goStep1Award, true);
        Utils.SetActiveSafety(goStep1Awarded, false);
        
        CNewbieGuideUnitConfig config = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();
        if (config != null)
        {
            // If there is no current step config, `m_nAwardID` keeps whatever value it had before.
            m_nAwardID = config.nCompleteAwardID;
        }

        // If the manager already reports the flag for this award as set, the step is finished at
        // once and the guide moves on.
        if(m_nAwardID != 0 && CNewbieGuideManager.singleton.IsNewbieGuideFlag(m_nAwardID))
        {
            CNewbieGuideManager.singleton.CurNewGuideDone();
            CNewbieGuideManager.singleton.CheckNewbieGuide(false);
            CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
        }
    }

    void OnClickBtnAward (GameObject go)
    {
        timer.Startup(EFFECT_TIME1, false);

        // Hiding and then showing the effect restarts it, even if it was already active.
        Utils.SetActiveSafety(goStepEffect1, false);
        Utils.SetActiveSafety(goStepEffect1, true);
        Utils.SetActiveSafety(goStep1Award, false);
        Utils.SetActiveSafety(goStep1Awarded, true);
    }

    void OnClickBtnAward1 (GameObject go)
    {
        // The reward is requested only for a nonzero ID whose flag is not yet set.
        if (m_nAwardID != 0 && !CNewbieGuideManager.singleton.IsNewbieGuideFlag(m_nAwardID))
        {
            CNewbieGuideManager.singleton.QueryNewbieGuideReward(m_nAwardID);
            CNewbieGuideManager.singleton.AwardNewbieGuide(m_nAwardID);
        }

        // The fly-out events are sent while the slots are still in place, before the step objects
        // are hidden.
        ShowAnimation();

        timerClose.Startup(EFFECT_TIME2);

        Utils.SetActiveSafety(goStep1, false);
        Utils.SetActiveSafety(goStep2, false);
        Utils.SetActiveSafety(goMask, false);
    }

    void ShowAnimation()
    {
        if (UICamera.mainCamera == null)
        {
            return;
        }
        
        for (int i = 0; i < uiSubAwardItem.Length; i++)
        {
            if (uiSubAwardItem[i] == null)
            {
                continue;
            }
            
            // Only slots that `Update` activated for a nonzero amount are animated.
            if (!uiSubAwardItem[i].gameObject.activeSelf)
            {
                continue;
            }
            
            // The position is converted to viewport coordinates, where x and y run from 0 to 1
            // across the UI camera's view.
            Vector3 screenPos = UICamera.mainCamera.WorldToViewportPoint(uiSubAwardItem[i].transform.position);

            EventDispatcher.GameWorld.DispatchEvent("strMaintDataGetItem", uiSubAwardItem[i].nItemTypeID, uiSubAwardItem[i].nItemAmount, screenPos);
        }
    }

    void NextNewbieGuideStep()
    {
        // When the manager accepts the step change, the panel hides itself and the guide is
        // rechecked. The widget refresh runs in either case.
        if (CNewbieGuideManager.singleton.NextNewbieGuideStep())
        {
            gameObject.SetActive(false);
            CNewbieGuideManager.singleton.CheckNewbieGuide(false);
        }
        CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
    }

}
