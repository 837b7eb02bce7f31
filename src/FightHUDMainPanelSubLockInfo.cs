/*
 * Shows the next gun-bet unlock hint. It displays either the coin progress toward the next bet or
 * a ready-to-unlock reward with a star effect. Awake builds the UI, leaves it hidden with zero x
 * scale, and subscribes to fight sync, unlock-success and show-UI events, each of which calls
 * UpdateUI. UpdateUI picks the next bet from the battery config list. In the progress state it
 * also starts m_time, and Update hides the hint once m_time runs out. Clicking either requests the
 * upgrade or opens the unlock panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FightHUDMainPanelSubLockInfo : MonoBehaviour
{
#region define
    /// <summary>
    /// Hidden resting scale, with zero width. HideAnimDone sets it so the panel is collapsed before
    /// it is deactivated.
    /// </summary>
    readonly Vector3 NORMAL_SCALE     = new Vector3(0, 1, 1);
#endregion

#region field
    UIWidget m_widgetUnlock;
    UIWidget m_widgetProgress;

    UILabel m_labelProgress;
    UISprite m_spriteProgress;

	UILabel m_labelBet;
    UILabel m_labelReward;
    TweenScale m_ts;
    GameObject m_goEffect;
    UISprite m_spriteGold;
    /// <summary>
    /// Battery-up config list, loaded lazily on the first UpdateUI that gets past the room and
    /// max-bet checks. It is kept once it is non-null.
    /// </summary>
    List<CXMLBatteryUpUnitConfig> m_lstCfg;

    private CTimer m_time = new CTimer();
#endregion

#region unity
    void Awake()
    {
        CreateUI();

        EventDispatcher.GameWorld.Regist("fightDataSyncZS", new MyEventHandler(this.OnFightSyncZS));
        EventDispatcher.GameWorld.Regist("event_gun_unlock_success", new MyEventHandler(OnEventGunUnlockSuccess));
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", new MyEventHandler(OnShowUI));
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("fightDataSyncZS", new MyEventHandler(this.OnFightSyncZS));
        EventDispatcher.GameWorld.UnRegist("event_gun_unlock_success", new MyEventHandler(OnEventGunUnlockSuccess));
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", new MyEventHandler(OnShowUI));
    }
#endregion

#region inner
    private void CreateUI()
    {
        Utils.AttachComponentByPath<UIWidget>(ref m_widgetUnlock, transform, "Unlock", false, true);
        Utils.AttachComponentByPath<TweenScale>(ref m_ts, transform, null, false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_labelBet, transform, "LabelBet", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_labelReward, transform, "Unlock/LabelReward", false, true);
        Utils.AttachGameObjectByPath(ref m_goEffect, transform, "UI_XingXing", false, true);
        Utils.AttachComponentByPath<UISprite>(ref m_spriteGold, transform, "Unlock/SpriteGold", false, true);

        Utils.AttachComponentByPath<UIWidget>(ref m_widgetProgress, transform, "Progress", false, true);
        Utils.AttachComponentByPath<UISprite>(ref m_spriteProgress, transform, "Progress/SpriteProgress", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_labelProgress, transform, "Progress/LabelProgress", false, true);

        m_ts.enabled = false;
        // Starts hidden and inactive. Because Awake has already registered the event handlers,
        // later events can still turn the panel on.
        HideAnimDone();

        Utils.UIOnClick(gameObject, OnClickInfo);

        // Both sub-widgets start transparent. UpdateUI later sets one of them to alpha 1,
        // depending on whether the player has enough coins.
        this.m_widgetUnlock.alpha = 0.0f;
        this.m_widgetProgress.alpha = 0.0f;
    }

    void Update()
    {
        // m_time is only started in the not-enough-coins branch of UpdateUI, so only that state
        // hides itself here.
        if(this.m_time.TimeOver())
        {
            this.HideLockInfo();
        }
    }

    private bool m_bOpen;
    public bool bOpen
    {
        get { return m_bOpen; }
    }

    public void UpdateUI(bool bAnim = false)
    {
        // Any pending auto-hide is cancelled first, even when the room-type check below returns
        // early.
        this.m_time.Clear();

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

        // Once the player is at the top bet there is nothing to unlock. The object is switched off
        // directly, with no scale-down tween.
        if (CData.playerInfo.unGunBetValue >= CConfig.XMLBatteryUp.nMaxBet)
        {
            Utils.SetActiveSafety(gameObject, false);
            return;
        }

        //数据
        if (m_lstCfg == null)
        {
            this.m_lstCfg = CConfig.XMLBatteryUp.GetAllItems();
            if (m_lstCfg == null)
            {
                return;
            }
        }
        bool bFind = false;
        CXMLBatteryUpUnitConfig cfgbet = null;
        CXMLBatteryUpUnitConfig cfgUnlock = null;
        // Finds the entry whose multiple equals the current bet, then takes the next non-null
        // entry as the bet to unlock. For example, with multiples 10, 20, 50 and a bet of 20,
        // cfgUnlock is 50. If the bet is the last entry or not in the list, cfgUnlock stays null
        // and the block below is skipped.
        for (int i = 0; i < this.m_lstCfg.Count; ++i)
        {
            cfgbet = this.m_lstCfg[i];
            if (cfgbet == null)
            {
                continue;
            }
            if (cfgbet.nBatteryMultiple == CData.playerInfo.unGunBetValue)
            {
                bFind = true;
            }
            else if (bFind)
            {
                cfgUnlock = this.m_lstCfg[i];
                break;
            }
        }

		// cfgbet is looked up again by bet value, replacing whatever the loop left in it. The cost
		// and reward therefore come from the current bet's own entry.
		cfgbet = CConfig.XMLBatteryUp.GetBatteryUpUnitConfig((int)CData.playerInfo.unGunBetValue);
		if (cfgbet == null)
		{
		    Utils.SetActiveSafety(m_goEffect, false);
            if (bAnim)
            {
                HideAnimDone();
            }
        	return;
		}

        if (cfgbet != null && cfgUnlock != null)
        {
			//解锁信息
	        //消耗物品
	        if (cfgbet.nUpgradeItemID != 1)
	        {
		        Utils.SetActiveSafety(m_goEffect, false);
                if (bAnim)
                {
                    HideAnimDone();
                }
	            return;
	        }

            CFightRoleData dataFightRole = CData.fight.GetSelfFightRole();
            if (dataFightRole == null)
            {
                return;
            }

			// unSecondMoney is the amount compared against the upgrade cost. With 30 owned and 100
			// needed, the label reads 30/100 and the fill is 0.3.
			if (cfgbet.nUpgradeItemNum > dataFightRole.unSecondMoney)
			{
				this.m_widgetProgress.alpha = 1.0f;
				this.m_widgetUnlock.alpha = 0;

                this.m_labelProgress.text = String.Format("{0}/{1}", dataFightRole.unSecondMoney, cfgbet.nUpgradeItemNum);

                float fillAmout = 0.0f;
                // A zero cost would divide by zero, so the fill stays at 0 in that case.
                if (cfgbet.nUpgradeItemNum != 0)
                {
                    fillAmout = (float)dataFightRole.unSecondMoney / cfgbet.nUpgradeItemNum;
                }
                this.m_spriteProgress.fillAmount = fillAmout;

				Utils.SetActiveSafety(m_goEffect, false);

                if (bAnim)
                {
                    // With bAnim the hint scales away at once instead of popping up. The timer
                    // started next still clears when it expires.
                    HideLockInfo();
                }
                // In this state the hint hides itself after the configured lock-info time.
                this.m_time.Startup(CConfig.Config.GetLockInfoLimitTime());
			}
			else
			{
				this.m_widgetProgress.alpha = 0.0f;
				this.m_widgetUnlock.alpha = 1.0f;

				//获得的奖励
                this.m_labelReward.text = cfgbet.nRewardNum.ToString();
				Utils.SetActiveSafety(m_goEffect, true);

                // Tells listeners which multiple is now affordable. This fires on every UpdateUI
                // that reaches this branch, not only when the state changes.
                EventDispatcher.GameWorld.DispatchEvent("fightDataBetLock", cfgUnlock.nBatteryMultiple);

                if (bAnim)
                {
				    ShowAnim();
                }

			}

			//炮倍数
			this.m_labelBet.text = cfgUnlock.nBatteryMultiple.ToString();
		}
    }

    /// <summary>
    /// Tween-finished callback for HideLockInfo, and the initial hidden state. It resets the scale,
    /// then deactivates the effect and the whole object.
    /// </summary>
    private void HideAnimDone()
    {
        this.transform.localScale = this.NORMAL_SCALE;

        Utils.SetActiveSafety(this.m_goEffect, false);
        Utils.SetActiveSafety(this.gameObject, false);
    }

    /// <summary>
    /// m_bOpen is set before the object is activated, so bOpen reports true for the whole show
    /// tween.
    /// </summary>
    private void ShowAnim()
    {
        this.m_bOpen = true;

        Utils.SetActiveSafety(this.gameObject, true);
        Utils.StartUITween<TweenScale>(this.m_ts, null, true, false, false);
    }

    public void HideLockInfo()
    {
        m_bOpen = false;
        m_time.Clear();

        // Plays the TweenScale the other way and deactivates everything in HideAnimDone when it
        // finishes.
        Utils.StartUITween<TweenScale>(this.m_ts, new EventDelegate(HideAnimDone), true, false, true);
    }

    public void ShowLockInfo()
    {
        // Refreshes without bAnim, so the state-driven show and hide calls are skipped. The
        // explicit ShowAnim that follows is what opens the panel.
        UpdateUI(false);
        ShowAnim();
    }
#endregion

#region interface
    void OnClickInfo(GameObject go)
    {
        CXMLBatteryUpUnitConfig cfg = CConfig.XMLBatteryUp.GetBatteryUpUnitConfig((int)CData.playerInfo.unGunBetValue);

        CSoundManager.singleton.PlayEffect("by_com_btn_1");

        // The upgrade request is sent only when the current bet has a config entry, is not the max
        // bet, and the required item count is in stock. Otherwise the unlock panel opens.
        if(cfg != null && CData.playerInfo.unGunBetValue != CConfig.XMLBatteryUp.nMaxBet && CData.fight.IsConsumeItemEnough(cfg.nUpgradeItemID, cfg.nUpgradeItemNum, false))
        {
            CData.fight.QueryUpgradeNextGunBet();
        }
        else
        {
            CUIPanelContral.ShowGunUnlockPanel();
        }
    }
#endregion

#region event
    private object OnShowUI(params object[] objs)
    {
        UpdateUI(false);

        return null;
    }

    private object OnFightSyncZS(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        // Fight data syncs for other seats are ignored. Only the local player's seat refreshes
        // with animation.
        if (CData.fight.m_ucRoomTablePos == ucPos)
	    {
            UpdateUI(true);
        }

        return null;
    }

    private object OnEventGunUnlockSuccess(params object[] objs)
    {
        Network.stNextUnlockBet update = EventDispatcher.GetParamValue<Network.stNextUnlockBet>(0, objs);
        if (update != null && update.ucPos == CData.fight.m_ucRoomTablePos)
        {
            if (UICamera.mainCamera != null && this.m_spriteGold != null)
            {
                // The gold sprite's screen spot is turned into viewport coordinates, so the
                // awarded gold appears to come from the hint itself.
                UnityEngine.Vector3 vPos = UICamera.mainCamera.WorldToViewportPoint(this.m_spriteGold.transform.position);

                CData.fight.AwardItem(update.ucPos, 0, update.unCurBetAwardGold, true, vPos);
            }

            UpdateUI(true);
        }

        return null;
    }
#endregion
}
