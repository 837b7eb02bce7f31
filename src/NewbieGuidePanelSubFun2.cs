/*
 * Guides the player through a betting step. `UpdateUI` reads the target bet value and the award ID
 * from the current guide step and shows the step 1 hint with its click effect. A
 * "fightDataBetLock" event whose bet equals the target switches to step 2 and advances the guide
 * once. A "strNewbieGuideDoStepDone" event also advances the guide. When the manager accepts the
 * advance, the panel hides, requests the award if its flag is not yet set, and rechecks the guide.
 */
using Network;
using UnityEngine;

public class NewbieGuidePanelSubFun2 : MonoBehaviour
{
    #region 界面资源
    GameObject goStep1 = null;
    GameObject goStep2 = null;
    GameObject goStepEffect1 = null;
    #endregion

    /// <summary>
    /// The bet value the player must lock in. It comes from `nOpenConditionData` of the current
    /// step.
    /// </summary>
    private int m_nBetValueTarget;
    /// <summary>
    /// Set after the first matching bet, so later matching events don't advance again.
    /// </summary>
    private bool m_bBetLock;

    private int m_nAwardID;

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goStep1, transform, "Step1");
        Utils.AttachGameObjectByPath(ref goStepEffect1, transform, "Step1/UI_DianJi");

        Utils.AttachGameObjectByPath(ref goStep2, transform, "Step2");

        // Both handlers return early while the panel is inactive, so events that arrive at other
        // times are ignored.
        EventDispatcher.GameWorld.Regist("fightDataBetLock", OnEventBetLock);
        EventDispatcher.GameWorld.Regist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("fightDataBetLock", OnEventBetLock);
        EventDispatcher.GameWorld.UnRegist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
    }

    public void Update()
    {
        // A click that is not over the UI only dismisses the step 1 hint; it does not advance the
        // guide.
        if(!UICamera.isOverUI && Input.GetMouseButtonDown(0))
        {
            Utils.SetActiveSafety(goStep1, false);
        }
    }

    void UpdateUI()
    {
        // Reset on every call, so the target stays 0 when there is no current step config.
        m_nBetValueTarget = 0;
        m_bBetLock = false;

        CNewbieGuideUnitConfig config = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();

        if (config != null)
        {
            m_nBetValueTarget = config.nOpenConditionData;
            m_nAwardID = config.nCompleteAwardID;
        }

        Utils.SetActiveSafety(goStep1, true);
        Utils.SetActiveSafety(goStep2, false);
        // Hiding and then showing the click effect restarts it.
        Utils.SetActiveSafety(goStepEffect1, false);
        Utils.SetActiveSafety(goStepEffect1, true);
    }

    object OnEventBetLock(params object[] objs)
    {
        if (gameObject.activeInHierarchy == false)
        {
            return null;
        }

        int nBetValue = EventDispatcher.GetParamValue<int>(0, objs);
        // With a target of 500, the first lock at 500 advances the guide. A second lock at 500 is
        // ignored because `m_bBetLock` is then true.
        if (nBetValue == m_nBetValueTarget && !m_bBetLock)
        {
            Utils.SetActiveSafety(goStep1, false);
            Utils.SetActiveSafety(goStep2, true);

            NextNewbieGuideStep();

            m_bBetLock = true;
        }

        return null;
    }

    object OnNewbieGuideStepDone (params object[] objs)
    {       
        if (gameObject.activeInHierarchy == false)
        {
            return null;
        }

        NextNewbieGuideStep();

        return null;
    }

    void NextNewbieGuideStep()
    {
        if (CNewbieGuideManager.singleton.NextNewbieGuideStep())
        {
            gameObject.SetActive(false);

            // The award is requested only once the step change is accepted, and only for a nonzero
            // ID whose flag is not yet set.
            if (m_nAwardID != 0 && !CNewbieGuideManager.singleton.IsNewbieGuideFlag(m_nAwardID))
            {
                CNewbieGuideManager.singleton.QueryNewbieGuideReward(m_nAwardID);
                CNewbieGuideManager.singleton.AwardNewbieGuide(m_nAwardID);
            }
            CNewbieGuideManager.singleton.CheckNewbieGuide(false);
        }
        CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
    }
}
