/*
 * Shows the free-draw hint with the reward pool amount. While the player is still catching, it
 * shows a progress bar: first for the catch steps, then for the pool amount. Once both targets are
 * met, or during the step-type newbie guide, it switches to a click-to-draw message with a star
 * effect. In the progress state m_time runs; Update hides the hint when m_time expires, and
 * clicking always opens the free draw panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FightHUDMainPanelSubLockInfo2 : MonoBehaviour
{
#region field
    UIProgressBar progressBar;
    UILabel txtProgressValue;
    UILabel m_labelReward;
    TweenScale m_ts;
    GameObject m_goEffect;
    UILabel txtLabel1;
    UILabel txtLabel2;
    bool m_bOpen;
    /// <summary>
    /// True while a draw can be claimed. ShowLockInfo then keeps the hint open with no auto-hide
    /// timer.
    /// </summary>
    bool m_bCanReward;
#endregion
    private CTimer m_time = new CTimer();
#region unity
    void Awake()
    {
        CreateUI();
    }
#endregion

#region inner
    private void CreateUI()
    {
        Utils.AttachComponentByPath<UIProgressBar>(ref progressBar, transform, "Progress", false, true);
        Utils.AttachComponentByPath<UILabel>(ref txtProgressValue, transform, "ProgressValue", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_labelReward, transform, "LabelReward", false, true);
        Utils.AttachComponentByPath<TweenScale>(ref m_ts, transform, null, false, true);
        Utils.AttachGameObjectByPath(ref m_goEffect, transform, "UI_XingXing", false, true);
        Utils.AttachComponentByPath<UILabel>(ref txtLabel1, transform, "Label1", false, true);
        Utils.AttachComponentByPath<UILabel>(ref txtLabel2, transform, "Label2", false, true);

        this.m_ts.enabled = false;
        Utils.UIOnClick(gameObject, OnClickInfo);
    }

    public bool bOpen
    {
        get { return m_bOpen; }
    }

    void Update()
    {
        if (this.m_time.TimeOver())
        {
            this.HideLockInfo();
        }
    }

    public void UpdateUI(bool bFirstEnter = false)
    {
        // Clear is only called when the timer is not active, so a running countdown is kept across
        // refreshes.
        if (!this.m_time.IsActive())
        {
            this.m_time.Clear();
        }

        switch (CData.fight.GetRoomType())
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
                return;
        }

        CFightMyUnitData self = CData.fight.GetSelfFightMy();
        if(self == null)
        {
            return;
        }

        string str = Utils.NumberToString((int)self.unPhoneAwardPool, false, false);
        // A formatted amount of four or more characters ending in "000" is shortened to K. For
        // example, "12000" becomes "12K", while "1500" and "500" stay as they are.
        if (str.Length >= 4 && str.Substring(str.Length - 3) == "000")
        {
            str = str.Remove(str.Length - 3);
            str += "K";
        }

        m_labelReward.text = str;

        // The claim state needs the catch steps done and the pool at the draw threshold. The
        // step-type newbie guide forces it on regardless of either.
        if ((self.ucPhoneAwardStepCatched >= self.ucPhoneAwardStepNeedCatch && CConfig.XMLFreeDraw.IsAchieveNeedNum((int)self.unPhoneAwardPool))
            || CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP))
        {
            this.m_bCanReward = true;

            Utils.SetActiveSafety(this.m_goEffect, true);

            Utils.SetActiveSafety(txtLabel1.gameObject, false);
            Utils.SetActiveSafety(progressBar.gameObject, false);
            Utils.SetActiveSafety(txtProgressValue.gameObject, false);

            this.txtLabel2.text = CConfig.CString.FormatStr("strFreeDrawClickDraw");

            // Only the first-enter refresh opens the hint. Either way this returns before the
            // timer code below, so no auto-hide countdown is started here.
            if (bFirstEnter)
            {
                ShowLockInfo();
            }
            return;
        }

        float value = 0.0f;
        this.m_bCanReward = false;

        Utils.SetActiveSafety(this.m_goEffect, false);

        Utils.SetActiveSafety(txtLabel1.gameObject, true);
        Utils.SetActiveSafety(progressBar.gameObject, true);
        Utils.SetActiveSafety(txtProgressValue.gameObject, true);
        this.txtLabel2.text = string.Empty;

		int itemTemplateId = CData.fight.GetCurAwardType();
        CXMLFreeDrawLstUnitConfig drawUnit = CConfig.XMLFreeDraw.GetFreeDrawLstUnitID(itemTemplateId);

        // Before the step target is met, the bar shows steps, for example 3 of 5 is 0.6. After it,
        // the bar shows the pool against the draw unit's nNeedNum, for example 800 of 1000 is 0.8.
        // A missing draw unit leaves the bar at 0.
        if (self.ucPhoneAwardStepNeedCatch != 0 && self.ucPhoneAwardStepCatched < self.ucPhoneAwardStepNeedCatch)
        {
            value = (float)self.ucPhoneAwardStepCatched / self.ucPhoneAwardStepNeedCatch;
        }
        else if (self.ucPhoneAwardStepCatched >= self.ucPhoneAwardStepNeedCatch)
        {
            if (drawUnit != null)
            {
                value = (float)self.unPhoneAwardPool / drawUnit.nNeedNum;
            }
        }
        else
        {
            value = 1;
        }

        // The pool ratio can pass 1 when the pool is over the need, so the bar is clamped to 0–1.
        value = Mathf.Clamp01(value);

        if (self.ucPhoneAwardStepCatched < self.ucPhoneAwardStepNeedCatch)
        {
            this.txtProgressValue.text = self.ucPhoneAwardStepCatched + "/" + self.ucPhoneAwardStepNeedCatch;
        }
        else if (drawUnit != null)
        {
            this.txtProgressValue.text = self.unPhoneAwardPool + "/" + drawUnit.nNeedNum;
        }

        this.progressBar.value = value;

        // In the progress state the countdown starts only if one is not already running, so
        // repeated refreshes do not extend it.
        if (!this.m_time.IsActive())
        {
            this.m_time.Startup(CConfig.Config.GetLockInfoLimitTime());
        }
    }

    public void HideLockInfo()
    {
        m_bOpen = false;
        this.m_time.Clear();

        // The show tween is played in reverse. The object is not deactivated afterwards, unlike
        // FightHUDMainPanelSubLockInfo.
        Utils.StartUITween<TweenScale>(this.m_ts, null, true, false, true);
        Utils.SetActiveSafety(this.m_goEffect, false);
    }

    public void ShowLockInfo()
    {
        m_bOpen = true;

        // A claimable hint stays up until hidden from outside. A progress hint gets the same
        // limited lifetime that UpdateUI uses.
        if(!this.m_bCanReward)
        {
            if (!this.m_time.IsActive())
            {
                this.m_time.Startup(CConfig.Config.GetLockInfoLimitTime());
            }
        }
        else
        {
            this.m_time.Clear();
        }

        Utils.StartUITween<TweenScale>(this.m_ts, null, true, false, false);

        if (m_bCanReward)
        {
            Utils.SetActiveSafety(m_goEffect, true);
        }
    }
#endregion

#region interface
    void OnClickInfo(GameObject go)
    {
        CSoundManager.singleton.PlayEffect("by_com_btn_1");

        CUIPanelContral.ShowFreeLuckDrawPanel();
    }
#endregion
}
