/*
 * A staged newbie-guide panel: Step1 slides in, then after a pause Step21 or Step22 slides in
 * depending on the completion type, then Step3 shows the goal tip, countdown and reward. UpdateUI
 * resets all state from the current guide step's config and starts this chain. Each tween's finish
 * starts a show timer, and Update polls those timers to move to the next stage. Game events count
 * progress toward the goal; when it is met, Step4 appears, and clicking it claims the reward and
 * starts the close timer after which the guide advances. If the optional timeout runs out first,
 * the panel hides and the step is marked done.
 */
using UnityEngine;

public class NewbieGuidePanelSubFun5 : MonoBehaviour
{
	/// <summary>
	/// Durations in seconds: SHOW_TIME is the pause after each tween before the next stage,
	/// EFFECT_TIME2 the delay between clicking Step4 and advancing the guide.
	/// </summary>
	const float SHOW_TIME = 1.2f;
	const float EFFECT_TIME2 = 1.6f;

	GameObject goStep1;
	GameObject goStep21;
	GameObject goStep22;
	GameObject goStep3;
	GameObject goStep4;

	TweenPosition twPos1;
	TweenPosition twPos21;
	TweenPosition twPos22;

	UILabel m_lblTip;
	UILabel m_lblTime;
	UILabel m_txtJoinAwardConditonNum;
	UISprite m_sprJoinAwardConditonCoin;
	UITexture m_imgJoinAwardConditonCoin;

	/// <summary>
	/// Type 1 counts net-dead events at the player's own table seat in m_nCompleteCur; type 2
	/// compares the player's gun bet value against m_nCompleteTotal; m_nCompleteCur is only used
	/// for type 1.
	/// </summary>
	int m_nCompleteType = 0;
	int m_nCompleteCur = 0;
	int m_nCompleteTotal = 0;
	int m_nCompleteAwardID = 0;

	CTimer timerClose = new CTimer();
	CTimer timerTimeOut = new CTimer();
	CTimer timerShow1 = new CTimer();
	CTimer timerShow2 = new CTimer();

	void Awake()
	{
		Utils.AttachGameObjectByPath(ref goStep1, this.transform, "Step1", false, true);
		Utils.AttachGameObjectByPath(ref goStep21, this.transform, "Step21", false, true);
		Utils.AttachGameObjectByPath(ref goStep22, this.transform, "Step22", false, true);
		Utils.AttachGameObjectByPath(ref goStep3, this.transform, "Step3", false, true);
		Utils.AttachGameObjectByPath(ref goStep4, this.transform, "Step4", false, true);

		Utils.AttachComponentByPath<TweenPosition>(ref twPos1, this.transform, "Step1", false, true);
		Utils.AttachComponentByPath<TweenPosition>(ref twPos21, this.transform, "Step21", false, true);
		Utils.AttachComponentByPath<TweenPosition>(ref twPos22, this.transform, "Step22", false, true);

		Utils.AttachComponentByPath<UILabel>(ref m_lblTip, this.transform, "Step3/tip/bgTip", false, true);
		Utils.AttachComponentByPath<UILabel>(ref m_lblTime, this.transform, "Step3/tip/Time", false, true);
		Utils.AttachComponentByPath<UILabel>(ref m_txtJoinAwardConditonNum, this.transform, "Step3/tip/award/Num", false, true);
		Utils.AttachComponentByPath<UISprite>(ref m_sprJoinAwardConditonCoin, this.transform, "Step3/tip/award/Coin", false, true);
		Utils.AttachComponentByPath<UITexture>(ref m_imgJoinAwardConditonCoin, this.transform, "Step3/tip/award/Icon", false, true);
		
		Utils.UIOnClick(this.gameObject, "Step4/mask", OnClickStep4);

		// These three registrations must stay paired with the UnRegist calls in OnDestroy, or
		// handlers would outlive the destroyed panel.
		EventDispatcher.GameWorld.Regist("fightDataSyncShotNetDead", OnFightSyncShotNetDead);
		EventDispatcher.GameWorld.Regist("event_gun_unlock_success", OnEventGunUnlockSuccess);
		EventDispatcher.GameWorld.Regist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
	}

	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNetDead", OnFightSyncShotNetDead);
		EventDispatcher.GameWorld.UnRegist("event_gun_unlock_success", OnEventGunUnlockSuccess);
		EventDispatcher.GameWorld.UnRegist("strNewbieGuideDoStepDone", OnNewbieGuideStepDone);
	}

	/// <summary>
	/// Timers are polled each frame in stage order, then the countdown label and timeout, then the
	/// delayed close started by OnClickStep4.
	/// </summary>
	void Update()
	{
		if (timerShow1.TimeOver())
		{
			OnStepDone1();
		}
		if (timerShow2.TimeOver())
		{
			OnStepDone2();
		}
		UpdateTime();
		//try close this panel
		if (timerClose.TimeOver())
		{
			NextNewbieGuideStep();
		}
	}

	void OnTweenFinish1()
	{
		timerShow1.Startup(SHOW_TIME);
	}
	
	/// <summary>
	/// onFinished is cleared before adding so repeated runs don't stack duplicate callbacks; a
	/// missing tween calls OnTweenFinish2 directly so the sequence doesn't stall.
	/// </summary>
	void OnStepDone1()
	{
		Utils.SetActiveSafety(goStep1, false);
		if (m_nCompleteType == 1)
		{
			Utils.SetActiveSafety(goStep21, true);
			Utils.SetActiveSafety(goStep22, false);
			if (twPos21 != null)
			{
				twPos21.ResetToBeginning();
				twPos21.PlayForward();
				twPos21.onFinished.Clear();
				twPos21.onFinished.Add(new EventDelegate(OnTweenFinish2));
			}
			else
			{
				OnTweenFinish2();
			}
		}
		else
		{
			Utils.SetActiveSafety(goStep21, false);
			Utils.SetActiveSafety(goStep22, true);
			if (twPos22 != null)
			{
				twPos22.ResetToBeginning();
				twPos22.PlayForward();
				twPos22.onFinished.Clear();
				twPos22.onFinished.Add(new EventDelegate(OnTweenFinish2));
			}
			else
			{
				OnTweenFinish2();
			}
		}
		Utils.SetActiveSafety(goStep3, false);
		Utils.SetActiveSafety(goStep4, false); 
	}

	void OnTweenFinish2()
    {
		timerShow2.Startup(SHOW_TIME);
	}

	void OnStepDone2()
	{
		Utils.SetActiveSafety(goStep1, false);
		Utils.SetActiveSafety(goStep21, false);
		Utils.SetActiveSafety(goStep22, false);
		Utils.SetActiveSafety(goStep3, true);
		Utils.SetActiveSafety(goStep4, false);
		UpdateInfo();
	}

	/// <summary>
	/// Step4 is hidden first so it can't be clicked twice, and the running close timer also makes
	/// the event handlers stop re-showing it.
	/// </summary>
	void OnClickStep4(GameObject go)
	{
		Utils.SetActiveSafety(goStep4, false);
		
		timerClose.Startup(EFFECT_TIME2);
		
		// The reward is requested only for a nonzero award ID whose flag isn't yet set; each of
		// the four item slots with a nonzero amount is then played as an award at the player's
		// seat.
		if (m_nCompleteAwardID != 0 && !CNewbieGuideManager.singleton.IsNewbieGuideFlag(m_nCompleteAwardID))
		{
			CNewbieGuideManager.singleton.QueryNewbieGuideReward(m_nCompleteAwardID);
			
			CNewbieGuideRewardUnitConfig config = CConfig.NewbieGuideReward.GetNewbieGuideAwardByID(m_nCompleteAwardID);
			if (config != null)
			{
				for (int i = 0; i < 4; ++i)
				{
					if (config.arrItemAmount[i] != 0)
					{
						CData.fight.AwardItem(
							CData.fight.m_ucRoomTablePos,
							(uint)config.arrItemID[i],
							(uint)config.arrItemAmount[i],
							true,
							new Vector3(0.5f, 0.5f, 0));
					}
				}
			}
		}
	}

	/// <summary>
	/// Panel depth is set one above the main guide panel so it draws on top.
	/// </summary>
	void UpdateUI()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			int depth = CUIManager.singleton.GetUIPanelDepthByID(CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID);
			panel.depth = depth + 1;
		}

		Utils.SetActiveSafety(goStep1, true);
		Utils.SetActiveSafety(goStep21, false);
		Utils.SetActiveSafety(goStep22, false);
		Utils.SetActiveSafety(goStep3, false);
		Utils.SetActiveSafety(goStep4, false);

		if (twPos1 != null)
		{
			twPos1.ResetToBeginning();
			twPos1.PlayForward();
			twPos1.onFinished.Clear();
			twPos1.onFinished.Add(new EventDelegate(OnTweenFinish1));
		}
		else
		{
			OnTweenFinish1();
		}
		
		// Counters and timers are cleared before the config is read, so a null config leaves the
		// goal at zero and the labels unchanged.
		m_nCompleteType = 0;
		m_nCompleteCur = 0;
		m_nCompleteTotal = 0;
		m_nCompleteAwardID = 0;
		timerClose.Clear();
		timerTimeOut.Clear();
		
		CNewbieGuideUnitConfig config = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();
		if (config != null)
		{
			m_nCompleteType = config.nCompleteData1;
			m_nCompleteTotal = config.nCompleteData2;
			m_nCompleteAwardID = config.nCompleteAwardID;
			
			// nCompleteData5 is the time limit in seconds; zero means no limit and shows the
			// "notLimit" string instead of a countdown.
			if (config.nCompleteData5 != 0)
			{
				timerTimeOut.Startup((float)config.nCompleteData5);
				UpdateTime();
			}
			else
			{
				m_lblTime.text = CConfig.CString.GetStr("notLimit");
			}
			
			if (m_nCompleteAwardID != 0)
			{
				CNewbieGuideRewardUnitConfig config2 = CConfig.NewbieGuideReward.GetNewbieGuideAwardByID(m_nCompleteAwardID);
				if (config2 != null)
				{
					// Only the first reward slot is shown: item ID 0 uses sprite "jb", ID 1 uses
					// "zs", and any other ID loads its item icon into the texture.
					m_txtJoinAwardConditonNum.text = string.Format("{0:d}", config2.arrItemAmount[0]);
					
					if (config2.arrItemID[0] == 0)
					{
						Utils.SetActiveSafety(m_sprJoinAwardConditonCoin, true);
						Utils.SetActiveSafety(m_imgJoinAwardConditonCoin, false);
						m_sprJoinAwardConditonCoin.spriteName = "jb";
					}
					else if (config2.arrItemID[0] == 1)
					{
						Utils.SetActiveSafety(m_sprJoinAwardConditonCoin, true);
						Utils.SetActiveSafety(m_imgJoinAwardConditonCoin, false);
						m_sprJoinAwardConditonCoin.spriteName = "zs";
					}
					else
					{
						Utils.SetActiveSafety(m_sprJoinAwardConditonCoin, false);
						Utils.SetActiveSafety(m_imgJoinAwardConditonCoin, true);
						CResManager.singleton.LoadItemUIRes(m_imgJoinAwardConditonCoin, config2.arrItemID[0]);
					}
				}
			}
			else
			{
				m_txtJoinAwardConditonNum.text = string.Empty;
				m_imgJoinAwardConditonCoin.mainTexture = null;
				m_sprJoinAwardConditonCoin.spriteName = string.Empty;
			}
		}
	}

	/// <summary>
	/// The remaining time is rounded to whole seconds and shown as minutes:seconds without padding,
	/// e.g. 125.4 becomes 125 and shows "2:5".
	/// </summary>
	void UpdateTime()
	{
		if (timerTimeOut.IsActive())
		{
			int time = Mathf.RoundToInt(timerTimeOut.GetRemain());
			m_lblTime.text = string.Format("{0:d}:{1:d}", time / 60, time % 60);
			// On timeout the panel hides and the manager marks the current step done and rechecks
			// which guide to show.
			if (timerTimeOut.TimeOver())
			{
				gameObject.SetActive(false);
				CNewbieGuideManager.singleton.CurNewGuideDone();
				CNewbieGuideManager.singleton.CheckNewbieGuide(false);
				CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
			}
		}
	}

	/// <summary>
	/// Type 1 shows current/total kills; any other type shows only the target bet value.
	/// </summary>
	void UpdateInfo()
	{
		if (m_lblTip != null)
		{
			if (m_nCompleteType == 1)
			{
				m_lblTip.text = CConfig.CString.FormatStr("strNewbieGuideFun5Tip", m_nCompleteCur, m_nCompleteTotal);
			}
			else
			{
				m_lblTip.text = CConfig.CString.FormatStr("strFightBetLock", m_nCompleteTotal);
			}
		}
	}

	/// <summary>
	/// Ignored while the panel is inactive, for other completion types, or for another seat. Each
	/// matching event raises the count; once it reaches the total, Step4 is shown unless the close
	/// timer is already running.
	/// </summary>
	object OnFightSyncShotNetDead(params object[] objs)
	{
		if (!this.gameObject.activeInHierarchy)
		{
			return null;
		}

		if (m_nCompleteType != 1)
		{
			return null;
		}

		byte ucTablePos = EventDispatcher.GetParamValue<byte>(0, objs);
		if (ucTablePos != CData.fight.m_ucRoomTablePos)
		{
			return null;
		}

		m_nCompleteCur++;
		UpdateInfo();
		if (m_nCompleteCur >= m_nCompleteTotal)
		{
			if (timerClose.IsActive())
				return null;

			Utils.SetActiveSafety(goStep1, false);
			Utils.SetActiveSafety(goStep21, false);
			Utils.SetActiveSafety(goStep22, false);
			Utils.SetActiveSafety(goStep3, false);
			Utils.SetActiveSafety(goStep4, true);
		}

		return null;
	}

	/// <summary>
	/// Any step-done event while the panel is active advances the guide at once, without waiting
	/// for the close timer.
	/// </summary>
	object OnNewbieGuideStepDone(params object[] objs)
	{
		if (!this.gameObject.activeInHierarchy)
			return null;

		NextNewbieGuideStep();
		return null;
	}

	/// <summary>
	/// Progress for type 2 is read from the player's current gun bet value, not counted, so only
	/// the event's seat and the value compared against the target matter.
	/// </summary>
	object OnEventGunUnlockSuccess(params object[] objs)
	{
		if (!this.gameObject.activeInHierarchy)
		{
			return null;
		}

		if (m_nCompleteType != 2)
		{
			return null;
		}

		Network.stNextUnlockBet unlockBet = EventDispatcher.GetParamValue<Network.stNextUnlockBet>(0, objs);
		if (unlockBet == null)
		{
			return null;
		}

		if (unlockBet.ucPos != CData.fight.m_ucRoomTablePos)
		{
			return null;
		}

		UpdateInfo();
		if (CData.playerInfo.unGunBetValue >= m_nCompleteTotal)
		{
			if (timerClose.IsActive())
				return null;

			Utils.SetActiveSafety(goStep1, false);
			Utils.SetActiveSafety(goStep21, false);
			Utils.SetActiveSafety(goStep22, false);
			Utils.SetActiveSafety(goStep3, false);
			Utils.SetActiveSafety(goStep4, true);
		}

		return null;
	}

	/// <summary>
	/// The panel hides and the guide is rechecked only when the manager reports it moved to another
	/// step; the widget check always runs.
	/// </summary>
	void NextNewbieGuideStep()
	{
		if (CNewbieGuideManager.singleton.NextNewbieGuideStep())
		{
			gameObject.SetActive(false);
			CNewbieGuideManager.singleton.CheckNewbieGuide(false);
		}
		CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
	}
}
