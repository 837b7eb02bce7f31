/*
 * Runs a lucky-draw step of the newbie guide. `UpdateUI` shows the hint, reads the award ID and
 * gold amount, clears the lucky flag and applies the gold amount to the player's own shoot-net
 * data. On "syncNewbieGuideLuckyDone", the class sets the lucky flag and starts the free-draw UI.
 * It builds a `stFreeLotteryDraw` message locally from the seat and the configured reward, applies
 * it, sends the draw result and marks the current step done. A step-done event hides the hint and
 * advances the guide. An accepted advance restores the net data and requests the reward if its
 * flag is not yet set.
 */
using UnityEngine;
using Network;

public class NewbieGuidePanelSubFun4 : MonoBehaviour
{
    #region 界面资源
    GameObject goStep1 = null;
    #endregion

    private int m_nAwardID = 0;
    /// <summary>
    /// Default gold amount, replaced by `nCompleteData1` of the current step when a config exists.
    /// </summary>
    private int m_nGoldMoney = 20;

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goStep1, transform, "Step1");

        EventDispatcher.GameWorld.Regist("syncNewbieGuideLuckyDone", OnNewbieGuideLuckyDone);
        EventDispatcher.GameWorld.Regist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("syncNewbieGuideLuckyDone", OnNewbieGuideLuckyDone);
        EventDispatcher.GameWorld.UnRegist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
    }

    void UpdateUI()
    {
        Utils.SetActiveSafety(goStep1, true);

        CNewbieGuideUnitConfig config = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();
        if (config != null)
        {
            m_nAwardID = config.nCompleteAwardID;
            m_nGoldMoney = config.nCompleteData1;
        }

        //首先设置当前为非幸运状态
        CNewbieGuideManager.singleton.SetNewbieGuideStepLuck(false);

        CFightMyUnitData selfFightMy = CData.fight.GetSelfFightMy();
        if (selfFightMy != null)
        {
            // The same amount is later passed to `UpdateShootNetDataByNewbieGuideDone` when the
            // step change is accepted.
            selfFightMy.UpdateShootNetDataByNewbieGuide((uint)m_nGoldMoney);
        }
    }

    object OnNewbieGuideLuckyDone(params object[] objs)
    {
        // This handler has no active check and runs whenever the event arrives.
        byte nDrawPos = EventDispatcher.GetParamValue<byte>(0,objs);
        //设置当前状态为幸运状态
        CNewbieGuideManager.singleton.SetNewbieGuideStepLuck(true);
        //执行幸运引导 发送开始轮盘到UI
        EventDispatcher.GameWorld.DispatchEvent("freeDrawStartSelect");

        byte byCurSeatPos = CData.fight.m_ucRoomTablePos;
        // The seat is moved into the top two bits of the byte, leaving the low six bits zero. Seat
        // 2 gives 128 and seat 3 gives 192.
        byCurSeatPos <<= 6;

        stFreeLotteryDraw msg = new stFreeLotteryDraw();
        msg.ucSeatPosAndResult = byCurSeatPos;
        msg.ucDrawPos = nDrawPos;
        // The catch-fish and pool fields are zeroed because the draw is built locally rather than
        // received.
        msg.ucNeedCatchFish = 0;
        msg.unCurAwardPoolNum = 0;

        CNewbieGuideUnitConfig config = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();
        if (config != null)
        {
            // The item ID and count are filled only when the step has a nonzero award ID and a
            // matching reward config; otherwise they keep their defaults.
            if (config.nCompleteAwardID != 0)
            {
                CNewbieGuideRewardUnitConfig rewardConfig = CConfig.NewbieGuideReward.GetNewbieGuideAwardByID(config.nCompleteAwardID);
                if (rewardConfig != null)
                {
                    msg.unItemCfgID = (uint)rewardConfig.arrItemID[0];
                    msg.unNum = (uint)rewardConfig.arrItemAmount[0];
                }
            }
        }

        // The result is applied to the fight data before "freeDrawSuccess" is dispatched to the
        // UI.
        CData.fight.LotterySuccess(msg);
        //执行幸运引导 发送转动结束停止轮盘
        EventDispatcher.GameWorld.DispatchEvent("freeDrawSuccess",msg);

        // The step read here is the current one at this point, after the draw has been applied.
        CNewbieGuideManager.singleton.DoNewbieGuideStepDone(CNewbieGuideManager.singleton.GetCurNewbieGuideStep());

        return null;
    }

    object OnNewbieGuideStepDone(params object[] objs)
    {
        if (gameObject.activeInHierarchy == false)
        {
            return null;
        }

        // The hint is hidden before the guide advances, even if the manager rejects the step
        // change.
        Utils.SetActiveSafety(goStep1, false);

        NextNewbieGuideStep();

        return null;
    }

    void NextNewbieGuideStep()
    {
        if (CNewbieGuideManager.singleton.NextNewbieGuideStep())
        {
            gameObject.SetActive(false);

            CFightMyUnitData selfFightMy = CData.fight.GetSelfFightMy();
            if (selfFightMy != null)
            {
                // Restores the net data with the same gold amount that `UpdateUI` applied.
                selfFightMy.UpdateShootNetDataByNewbieGuideDone((uint)m_nGoldMoney);
            }

            if (m_nAwardID != 0 && !CNewbieGuideManager.singleton.IsNewbieGuideFlag(m_nAwardID))
            {
                CNewbieGuideManager.singleton.QueryNewbieGuideReward(m_nAwardID);
            }

            CNewbieGuideManager.singleton.CheckNewbieGuide(false);
        }
        CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
    }

}
