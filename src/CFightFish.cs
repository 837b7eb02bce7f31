/*
 * Moves one fish along a track of precomputed points and handles its hit, slow-down, freeze,
 * fast-move and death states. Init reads the fish's visual config, builds either combination
 * children or a model plus a shot collider, and snaps the fish onto its starting track frame.
 * After StartSwim, each logic tick (UpdateFrame) advances a fractional frame counter, clears
 * expired status timers and loads the offset to the next track point. Each render tick (Update)
 * then moves and rotates the transform by a time-scaled share of that offset. Reaching the end of
 * the track dispatches a destroy event, while Dead plays the death and destroys the object after a
 * configured delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFightFish : CStageActivityUnit
{
	private int m_id;
	private int m_type;
	private uint m_unFishMainID;
	private byte m_ucFishSubID;
	private int m_effectVisual;
	private int m_nGoldNum;
	private bool m_dead;
	private bool m_shadowFlag;
	private bool m_isInvalid;
	private bool m_isStart;
	
	private bool m_isFrozen;
	private bool m_isFastMove;
	
	/// <summary>
	/// Fractional position along the track; the slow-down speed and the fast-move step both scale
	/// how fast it grows.
	/// </summary>
	private float m_currentFrame;
	/// <summary>
	/// Last integer frame that SyncTrackPos loaded; 0 means nothing is loaded yet, so a sync always
	/// runs.
	/// </summary>
	private int m_currentFrameSyncPos;
	private const float DEFAULT_CURRENT_FRAME_SPEED = 1f;
	private int m_currentFrameStep = 1;
	private float m_currentFrameSpeed = DEFAULT_CURRENT_FRAME_SPEED;
	private float m_currentFrameSpeedTimeOut = 0f;
	private float m_currentFrameFrozenTimeOut = 0f;
	private float m_currentFrameWaitElectricTimeOut = 0f;


	private GameObject m_fishCollider;

	private float m_deadTime = 1f;

	/// <summary>
	/// Offset from the current position to the next track point, and how much of it Update has not
	/// yet applied.
	/// </summary>
	private Vector3 vPosDistanceNext = Vector3.zero;
	private Vector3 vPosDistanceNextLeft = Vector3.zero;
	private Vector3 vPosRotateNext = Vector3.zero;
	private Vector3 vPosRotateNextLeft = Vector3.zero;

	//变深的偏移值
	private Vector3 m_vPosDiffDepth = Vector3.zero;
	private Vector3 m_vPosDiff = Vector3.zero;

	private float m_scale = 1f;

	private int m_nSiteEffect = 0;
	private Vector3 m_vSiteEffectDiff = Vector3.zero;
	private float m_fSiteEffectScale = 1f;

	private bool m_bFishCombination = false;
	private List<CFightFishCombination> m_lstFishCombination = null;

	private bool m_bPlayQiPao = false;
	private int m_nMinBet = 0;
	private string m_strQiPao;
	private string m_strQiPaoBetTooLow;
	private Vector3 m_vQiPaoDiff = Vector3.zero;

	private bool m_bFishMove = true;

	private bool m_bCreateEffectSlowDown = false;
	private GameObject m_effectModelSlowDown = null;
	private Vector3 m_vSlowDownDiff = Vector3.zero;
	private float m_fSlowDownScale = 1f;

	private int m_dead_voice = 0;
	private bool m_isBoss = false;

	private bool m_bNewbieGuideFish = false;
	private bool m_bFishWaitElectric = false;

	/// <summary>
	/// Shared by every fish, so ids are unique only until the counter wraps.
	/// </summary>
	private static int ID = 1;

	/// <summary>
	/// Increments before returning, so the first id is 2; once the counter passes 50000 it
	/// restarts, giving 1, then 2, and so on up to 50001.
	/// </summary>
	private int GetID()
	{
		if (ID > 50000)
		{
            ID = 0;
		}
		return ID = ID + 1;
	}
	
	/// <summary>
	/// Only stops movement here; removing the fish is left to whoever handles the destroy event for
	/// m_id.
	/// </summary>
	private void MoveComplete()
	{
		m_isStart = false;
		
		EventDispatcher.GameWorld.DispatchEvent("fightDataDestroyFish", m_id);
	}
	
	private void DelayDead()
	{
		DestroySelf();
	}
	
	public void Update()
	{
		if (m_bNewbieGuideFish)
			return;

		if (!m_bFishMove)
			return;

		if (m_bFishWaitElectric)
			return;

		// Interpolates smoothly between the points loaded by SyncTrackPos. If the interval is 0.1
		// s, deltaTime is 0.02 s and speed is 1, an offset of 0.6 gives 0.12 per tick, so the
		// point is reached in five ticks.
		if (m_isStart && !isFrozen && !m_dead)
		{
			Vector3 move = vPosDistanceNext / CStageDefine.FIGHT_FRAME_INTERVAL * Time.deltaTime * GetFrameSpeed();
			Vector3 moveDiff = vPosDistanceNextLeft - move;

			//如果总共走的那段距离已经小于我们需要移动的距离，那么我们就不移动
			if ( (vPosDistanceNextLeft.x > 0 && moveDiff.x < 0) || (vPosDistanceNextLeft.x < 0 && moveDiff.x > 0)
             || (vPosDistanceNextLeft.z > 0 && moveDiff.z < 0) || (vPosDistanceNextLeft.z < 0 && moveDiff.z > 0))
			{

			}
			else
			{
				vPosDistanceNextLeft -= move;
				this.transform.localPosition += move;
			}

			if (m_bFishCombination)
			{
				Vector3 rotate = vPosRotateNext / CStageDefine.FIGHT_FRAME_INTERVAL * Time.deltaTime * GetFrameSpeed();
				Vector3 rotateDiff = vPosRotateNextLeft - rotate;
				
				//如果总共走的那段距离已经小于我们需要移动的距离，那么我们就不移动
				if ( (vPosRotateNextLeft.y > 0 && rotateDiff.y < 0) || (vPosRotateNextLeft.y < 0 && rotateDiff.y > 0))
				{
					
				}
				else
				{
					vPosRotateNextLeft -= rotate;
					this.transform.localEulerAngles += rotate;
				}
			}
		}
	}
	
	private void SyncTrackPos()
	{
		int frame = Mathf.FloorToInt(m_currentFrame);
		// Under slow-down the frame grows by less than 1 per tick. At speed 0.5, a frame of 10.5
		// floors to 10, which is already synced, so a new point loads only every second logic
		// tick.
		if (m_currentFrameSyncPos != 0 && frame <= m_currentFrameSyncPos)
		{
			return;
		}

		
		Vector3 vPos = Vector3.zero;
		Vector3 vRotate = Vector3.zero;
		// Snaps to the exact track point first, so any error left by Update does not build up
		// between points.
		if (GetTrackPos(frame, ref vPos, ref vRotate))
		{
			//鱼的高度永远为0
			vPos.y = 0;
			//加上偏移值
			vPos += m_vPosDiffDepth;
			vPos += m_vPosDiff;
			//更新位置
			this.transform.localPosition = vPos;
			this.transform.localEulerAngles = vRotate;
		}

		int frameNext = frame + m_currentFrameStep;
		vPos = Vector3.zero;
		vRotate = Vector3.zero;
		// Looks ahead by the step size, so in fast move one offset spans several track points and
		// still gets applied within one interval.
		if (GetTrackPos(frameNext, ref vPos, ref vRotate))
		{
			//鱼的高度永远为0
			vPos.y = 0;
			//加上偏移值
			vPos += m_vPosDiffDepth;
			vPos += m_vPosDiff;
			
			//计算下一个点的位置
			vPosDistanceNext = vPos - this.transform.localPosition;
			vPosDistanceNextLeft = vPosDistanceNext;
			
			vPosRotateNext = vRotate - this.transform.localEulerAngles;
			vPosRotateNextLeft = vPosRotateNext;
		}
		
		m_currentFrameSyncPos = frame;
	}
	
	private void CheckTrackPosEnd()
	{
		//如果超出缓存范围，那么认为已经游走，退去吧
		if (m_lstTrackInfo == null || Mathf.FloorToInt(m_currentFrame) >= m_lstTrackInfo.vTrackPoint.Count)
		{
			MoveComplete();
			return;
		}
	}

	public void UpdateFrame(int gameFrame)
	{
		if (m_bNewbieGuideFish)
			return;

		if (!m_bFishMove)
			return;

		// Runs before the electric-wait check, because that check would otherwise return before
		// the wait timeout could ever clear.
		CheckFishStatus();

		if (m_bFishWaitElectric)
			return;

		if (m_isStart && !isFrozen && !m_dead)
		{
			// The gameFrame argument is not used; progress comes only from step and speed.
			m_currentFrame += m_currentFrameStep * GetFrameSpeed();
			
			SyncTrackPos();
			CheckTrackPosEnd();
		}
	}

	public override void UpdateAnimator(GameObject animator, Renderer bodyRender = null)
	{
		//设置渲染
		if (animator != null)
		{
			m_animator = animator.GetComponent<Animator>();
			if (m_animator != null)
			{
				// Skipped for a zero scale, so the animator is never collapsed to nothing.
				if (m_scale != 0)
				{
					m_animator.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
				}

				m_bodyRender = bodyRender;

				if (m_nSiteEffect != 0)
				{
					// Attaches the site effect to a child at the configured offset. Each call adds
					// another child and, below, another body effect component.
					GameObject effect = new GameObject();
					effect.name = "effectSite";
					effect.transform.parent = this.transform;
					effect.transform.localPosition = m_vSiteEffectDiff;
					effect.transform.localScale = Vector3.one;
					effect.transform.localEulerAngles = Vector3.zero;
					CStageLightingEffectLoader stageEffectLoader = effect.AddComponent<CStageLightingEffectLoader>();
					stageEffectLoader.Create(m_nSiteEffect, 1, m_fSiteEffectScale, -1);
				}
				
				if (m_effectVisual != 0)
				{
					CStageFishEffectLoader effectLoader = this.gameObject.AddComponent<CStageFishEffectLoader>();
					effectLoader.Create(m_effectVisual, -1);
				}
			}
		}
	}

	public GameObject CreateEffect(int nEffectID, Vector3 vPos, float playSpeed = 1f, float scale = 1f, float delayDestroyTime = 2.1f)
	{
		GameObject effect = new GameObject();
		effect.name = "effect";
		effect.transform.parent = this.transform;
		effect.transform.localPosition = vPos;
		effect.transform.rotation = Quaternion.identity;
		
		//延时
		CEffectTimeUnitConfig timeConfig = CConfig.EffectTime.GetData(nEffectID);
		if (timeConfig !=null)
		{
			delayDestroyTime = timeConfig.nTime * 0.001f / playSpeed;
		}
		
		// With no configured time and a delay of zero or less, no destroy script is added, so the
		// effect lives as long as the fish.
		if (delayDestroyTime > 0)
		{
			CStageDestroyLightingEffect destroyScript = effect.AddComponent<CStageDestroyLightingEffect>();
			destroyScript.DelayDestroy(delayDestroyTime);
		}

		CStageLightingEffectLoader stageEffectLoader = effect.AddComponent<CStageLightingEffectLoader>();
		stageEffectLoader.Create(nEffectID, playSpeed, scale, -1);

		return effect;
	}

	public void Init(uint unFishMainID, byte ucFishSubID, int type, VectorTrackInfo lstTrackInfo, int nActFrame, 
		Vector3 vPosDiff, bool bFishMove,
		bool bForcePlayQiPao, bool bNewbieGuideFish, float fFishRotate)
	{
		// Newbie-guide fish never move, so they need no track and are placed directly here.
		if (bNewbieGuideFish)
		{
			bFishMove = false;
		}

		if (lstTrackInfo == null && bFishMove)
		{
			return;
		}

		if (bNewbieGuideFish)
		{
			this.transform.localEulerAngles = new Vector3(0, fFishRotate, 0);

			if (vPosDiff != Vector3.zero)
			{
				this.transform.localPosition = vPosDiff;
			}
			else
			{
				Vector3 vDiffDepth = CStageDefine.FIGHT_FISH_DEPTH_DIFF;
				if (CData.fight.m_bOpposite)
				{
					vDiffDepth.z = -vDiffDepth.z;
				}	
				Vector3 vPosDiffDepth = CFightSea.FISH_DEPTH_MAX * vDiffDepth;
				this.transform.localPosition = vPosDiffDepth;
			}
		}

		m_bNewbieGuideFish = bNewbieGuideFish;
		m_bFishMove = bFishMove;
		m_lstTrackInfo = lstTrackInfo;
		m_id = GetID();
		m_type = type;

		m_vPosDiff = vPosDiff;

		// 赋值
		m_unFishMainID = unFishMainID;
		m_ucFishSubID = ucFishSubID;

		if (CConfig.FishCombination.IsExistData(m_type))
		{
			m_bFishCombination = true;

			CFishVisualUnitConfig visualData = CConfig.FishVisual.GetData(m_type);
			if (visualData != null)
			{
				m_dead_voice = visualData.nDeadVoice;
				m_nGoldNum = visualData.nGoldNum;
				m_isBoss = (visualData.nBossTag == 0 ? false : true);
			}

			m_lstFishCombination = new List<CFightFishCombination>();

			List<CFishCombinationUnitConfig> lst = CConfig.FishCombination.GetData(m_type);

			for (int i = 0; i < lst.Count; i++)
			{
				CFishCombinationUnitConfig config = lst[i];
				if (config == null)
					continue;

				GameObject child = new GameObject();
				child.name = "FishCombination" + i;
				child.transform.parent = this.transform;

				CFightFishCombination script = child.AddComponent<CFightFishCombination>();
				// Every child gets this fish's id and its own offset. Skipped null configs still
				// use up their index i in the child names.
				script.Init(m_id, config.nSubFishID, config.nPanEffect, config.nPanEffectScale, new Vector3(config.nDiffX, 0, config.nDiffY), new Vector3(config.nPanEffectDiffX * 0.001f, config.nPanEffectDiffY * 0.001f, config.nPanEffectDiffZ * 0.001f));

				m_lstFishCombination.Add(script);
			}
		}
		else
		{
			m_bFishCombination = false;

			//如果能取到数据，那么加载该组件
			CFishVisualUnitConfig visualData = CConfig.FishVisual.GetData(m_type);
			if (visualData != null)
			{

				if (!string.IsNullOrEmpty(visualData.strQiPao))
				{
					// Random.Range on ints returns 0..999, so the chance is (threshold + 1) /
					// 1000; a threshold of 99 gives 10%.
					if (bForcePlayQiPao || Random.Range(0, 1000) <= CStageDefine.FIGHT_QIPAO_RANDOM)
					{
						m_bPlayQiPao = true;
						m_strQiPao = visualData.strQiPao;
						m_vQiPaoDiff = new Vector3(visualData.nQiPaoDiffX * 0.001f, 0, visualData.nQiPaoDiffZ * 0.001f);
					}
				}

				if (!string.IsNullOrEmpty(visualData.strBetNotify))
				{
					m_strQiPaoBetTooLow = visualData.strBetNotify;
					m_nMinBet = visualData.nMinBet;
					// Uses the same bubble offset as the random bubble, so it overrides any value
					// set just above.
					m_vQiPaoDiff = new Vector3(visualData.nQiPaoDiffX * 0.001f, 0, visualData.nQiPaoDiffZ * 0.001f);
				}

				//碰撞器大小转换成真实大小
				float colliderWidth = visualData.nWidth * 0.001f;
				float colliderHigh = visualData.nHigh * 0.001f;
				float colliderLength = visualData.nLength * 0.001f;
				float colliderHighEx = visualData.nColliderHigh * 0.001f;

				//初始鱼的深度数据
				int depth = (visualData.nDepth > CFightSea.FISH_DEPTH_MAX) ? CFightSea.FISH_DEPTH_MAX : visualData.nDepth;

				m_nSiteEffect = visualData.nSiteEffect;
				m_fSiteEffectScale = visualData.nSiteEffectScale * 0.001f;
				m_vSiteEffectDiff = new Vector3(visualData.nSiteEffectDiffX * 0.001f, visualData.nSiteEffectDiffY * 0.001f, visualData.nSiteEffectDiffZ * 0.001f);

				m_dead_voice = visualData.nDeadVoice;
				m_isBoss = (visualData.nBossTag == 0 ? false : true);
				m_nGoldNum = visualData.nGoldNum;
				
				m_effectVisual = visualData.nBodyEffectVisual;
				
				//赋值死亡时间
				m_deadTime = visualData.nDeadTime * 0.001f;

				//是否出阴影
				m_shadowFlag = (visualData.nShadow > 0 ? true : false);
				
				//阴影处理	
				Vector3 vDiffDepth = CStageDefine.FIGHT_FISH_DEPTH_DIFF;
				if (CData.fight.m_bOpposite)
				{
					// On the opposite seat the view is mirrored, so the depth offset flips on z.
					vDiffDepth.z = -vDiffDepth.z;
				}
				// Added to every synced track position, so deeper fish run along a parallel,
				// shifted path.
				m_vPosDiffDepth = depth * vDiffDepth;
				
				//加载鱼模型
				m_scale = visualData.nScale * 0.001f;
				this.gameObject.AddComponent<CStageFishModelLoader>().Create(visualData.nModelID, visualData.nTextureID, visualData.nEffectQuality, visualData.nColorLightParam * 0.001f,
				                                                             (m_shadowFlag == true) ? LayerMask.NameToLayer("Fish") : -1, this);

				//生成一个碰撞器，该碰撞器做射击碰撞判定，需要标记到鱼上
				Object fishColliderObj = Resources.Load(CFightPath.GetAssetsResourcesFishColliderPath());
				m_fishCollider = (GameObject)GameObject.Instantiate(fishColliderObj, Vector3.zero, Quaternion.identity);

				if (bNewbieGuideFish)
				{
					m_fishCollider.name = FISH_COLLIDER_NAME_NEWBIEGUIDE;
				}
				else
				{
					// The id in the name is the only link from a hit collider back to this fish.
					m_fishCollider.name = FISH_COLLIDER_NAME + "_" + m_id;
				}

				m_fishCollider.tag = "fightFish";
				m_fishCollider.transform.parent = this.transform;
				m_fishCollider.transform.rotation = Quaternion.identity;
				m_fishCollider.transform.localScale = new Vector3(colliderWidth*m_scale, colliderHigh*m_scale, colliderLength*m_scale);
				m_fishCollider.transform.localPosition = new Vector3(0, colliderHighEx, 0);
			}
		}

		// Resets all status state so that the first SyncTrackPos, with sync position 0, always
		// places the fish on the start frame.
		m_currentFrame = nActFrame;
		m_currentFrameSyncPos = 0;

		m_currentFrameStep = 1;
		m_currentFrameSpeed = DEFAULT_CURRENT_FRAME_SPEED;
		m_currentFrameSpeedTimeOut = 0f;
		m_currentFrameFrozenTimeOut = 0f;
		m_currentFrameWaitElectricTimeOut = 0f;

		/// 同步位置
		SyncTrackPos();
	}

	public void StartSwim()
	{
		// Until this runs, Update and UpdateFrame do nothing and CanBeShoot returns false.
		m_isStart = true;

		if (m_lstFishCombination != null)
		{
		    for (int i = 0; i < m_lstFishCombination.Count; i++)
		    {
		        m_lstFishCombination[i].StartSwim();
		    }
		}
	}

	protected override void OnResetRender()
	{
		base.OnResetRender();

		// Reapplies the freeze after the render reset, so the animator stops again and the frozen
		// look comes back.
		if (m_isFrozen)
		{
            SetFrozen(true);			
		}
	}
	
	/// <summary>
	/// Only sets the expiry time; SetFrozen(true) must also be called. Without this call the
	/// timeout stays 0, and the next UpdateFrame unfreezes the fish at once.
	/// </summary>
	public void SetFrozenTime(float fTime)
	{
		m_currentFrameFrozenTimeOut = RealTime.time + fTime;
	}

	public void SetFrozen(bool flag)
	{
		m_isFrozen = flag;
		if (m_animator != null)
		{
			if (m_isFrozen)
			{
				m_animator.speed = 0f;
			}
			else
			{
				m_animator.speed = 1f;
			}
		}
		if (m_isFrozen)
		{
			Forzen();
		}
		else
		{
			UnForzen();
		}

		if (m_lstFishCombination != null)
		{
			for (int i = 0; i < m_lstFishCombination.Count; i++)
			{
				m_lstFishCombination[i].SetFrozen(flag);
			}
		}
	}
	
	private void CheckFishStatus()
	{
		//慢速
		if (!Mathf.Approximately(m_currentFrameSpeed, DEFAULT_CURRENT_FRAME_SPEED) && RealTime.time > m_currentFrameSpeedTimeOut)
		{
			m_currentFrameSpeed = DEFAULT_CURRENT_FRAME_SPEED;
			HideSlowDownEffect();
		}
		
		//冻结
		if (m_isFrozen && RealTime.time > m_currentFrameFrozenTimeOut)
		{
			m_currentFrameFrozenTimeOut = 0f;
			SetFrozen(false);
		}

		//闪电
		if (m_bFishWaitElectric && RealTime.time > m_currentFrameWaitElectricTimeOut)
		{
			m_currentFrameWaitElectricTimeOut = 0f;
			m_bFishWaitElectric = false;
		}
	}

	private float GetFrameSpeed()
	{
		return m_currentFrameSpeed;
	}
	
	public void SetSlowDownMove(float fSpeed, float fTime)
	{
		// The speed scales both frame growth and the Update interpolation, so the fish stays on
		// its track and only moves more slowly.
		m_currentFrameSpeed = fSpeed;
		m_currentFrameSpeedTimeOut = RealTime.time + fTime;

		ShowSlowDownEffect();
	}

	public void ShowSlowDownEffect()
	{
		if (!m_bFishCombination)
		{
			// The effect is created once and then reused; hiding only moves it to DISAPPEAR_POS,
			// and showing it again moves it back.
			if (!m_bCreateEffectSlowDown)
			{
				//如果能取到数据，那么加载该组件
				CFishVisualUnitConfig visualData = CConfig.FishVisual.GetData(m_type);
				if (visualData != null)
				{
					m_vSlowDownDiff = new Vector3(visualData.nSiteEffectDiffX * 0.001f, visualData.nSiteEffectDiffY * 0.001f, visualData.nSiteEffectDiffZ * 0.001f);
					m_fSlowDownScale = visualData.nSlowDownScale * 0.001f;
				}
				
				// A destroy delay of 0 keeps the effect alive unless effect time config gives it a
				// lifetime.
				m_effectModelSlowDown = CreateEffect(CStageDefine.FISH_SLOW_DOWN_EFFECT_ID, m_vSlowDownDiff, 1, m_fSlowDownScale, 0f);
				
				m_bCreateEffectSlowDown = true;
			}
			else
			{
				if (m_effectModelSlowDown != null)
				{
					m_effectModelSlowDown.transform.localPosition = m_vSlowDownDiff;
				}
			}
		}
		else
		{
			if (m_lstFishCombination != null)
			{
				for (int i = 0; i < m_lstFishCombination.Count; i++)
				{
					m_lstFishCombination[i].ShowSlowDownEffect();
				}
			}
		}
	}

	public void HideSlowDownEffect()
	{
		if (!m_bFishCombination)
		{
			if (m_effectModelSlowDown != null)
			{
				m_effectModelSlowDown.transform.localPosition = CFightStage.DISAPPEAR_POS;
			}
		}
		else
		{
			if (m_lstFishCombination != null)
			{
				for (int i = 0; i < m_lstFishCombination.Count; i++)
				{
					m_lstFishCombination[i].HideSlowDownEffect();
				}
			}
		}
	}

	public void SetFastMove(bool flag)
	{
		// Unfreezes first so that the animator speed set below is not left at 0.
		SetFrozen(false);

		int moveSpeed = 1;
		// Uses integer half of the point count. With 100 points, frame 50 gets the maximum speed
		// and frame 51 the minimum.
		if (m_lstTrackInfo != null && Mathf.RoundToInt(m_currentFrame) <= m_lstTrackInfo.vTrackPoint.Count / 2)
		{
			moveSpeed = CConfig.Config.GetFishLineupMaxSpeed();
		}
		else
		{
			moveSpeed = CConfig.Config.GetFishLineupMinSpeed();
		}
		
		m_isFastMove = flag;
		if (m_animator != null)
		{
			if (m_isFastMove)
			{
				m_animator.speed = 1f * moveSpeed;
			}
			else
			{
				m_animator.speed = 1f;
			}
		}


		if (m_isFastMove)
		{
			// The step is an integer number of track points per logic tick; turning fast move off
			// puts it back to 1.
			m_currentFrameStep = moveSpeed;
		}
		else
		{
			m_currentFrameStep = 1;
		}
		
		if (m_lstFishCombination != null)
		{
			for (int i = 0; i < m_lstFishCombination.Count; i++)
			{
				m_lstFishCombination[i].SetFastMove(flag, moveSpeed);
			}
		}
	}
	
	/// 是否在可视范围
	public bool IsInViewport()
	{
        // A fish that has not started, or is dead, counts as off screen whatever its position.
        if (!m_isStart || m_dead)
        {
            return false;
        }

		if (Camera.main != null)
		{
			Vector3 vPos = Camera.main.WorldToViewportPoint(this.transform.position);
			// Viewport coordinates run 0 to 1 across the visible area, so the edges count as
			// inside.
			if (vPos.x >= 0 && vPos.x <= 1 && vPos.y >= 0 && vPos.y <= 1)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool IsYWDJFish()
	{
		CFishVisualUnitConfig visualData = CConfig.FishVisual.GetData(m_type);
		if (visualData != null)
		{
			// With no visual config this returns false.
			return visualData.nYWDJFlag != 0;
		}
		return false;
	}
	
	public bool CanBeShoot()
	{
		if (m_isStart && !m_dead)
		{
			return true;
		}
		
		return false;
	}

	public void WaitElectric()
	{
		m_bFishWaitElectric = true;
		// The pause ends in CheckFishStatus once RealTime.time passes this timeout.
		m_currentFrameWaitElectricTimeOut = RealTime.time + CStageDefine.FIGHT_FISH_STATUS_CLEAR_TIME;
	}

	public void HitFish(int bet = -1)
	{
		// The default bet of -1, and any bet of 0, skip the check. With a minimum of 100, a bet of
		// 50 shows the low-bet notice, which replaces the regular bubble.
		bool bBetToLow = (bet > 0 && bet < m_nMinBet);
		if (bBetToLow)
		{
			Debug.LogError ("Show bet notice");
			//需要显示文字
			EventDispatcher.GameWorld.DispatchEvent("strFightDataQiPao", m_id, m_strQiPaoBetTooLow, m_vQiPaoDiff, this.gameObject, false);
		}

		if (!bBetToLow && m_bPlayQiPao)
		{
			//需要显示文字
			EventDispatcher.GameWorld.DispatchEvent("strFightDataQiPao", m_id, m_strQiPao, m_vQiPaoDiff, this.gameObject, false);
		}

		Flash();

		if (m_bFishCombination && m_lstFishCombination != null)
		{
			for (int i = 0; i < m_lstFishCombination.Count; i++)
			{
				m_lstFishCombination[i].HitFish();
			}
		}
	}

	public void Dead()
	{
		// Unfreezes first so that the animator runs at speed 1 and the death animation can play.
		SetFrozen(false);

		m_isInvalid = true;
		m_dead = true;

		//鱼死亡，需要播放死亡框架，播放死亡音效，停止所有效果，但效果要延时销毁。自身的响应在gamesvr已经给我们决定好
		EventDispatcher.GameWorld.DispatchEvent("strFightDataDeadFish", unFishMainID, ucFishSubID, type, m_isBoss, this.transform.position);

		CSoundManager.singleton.PlayFishDeadEffect(m_dead_voice);
			
		if (m_fishCollider != null)
		{
			// Zero scale leaves the collider in place but lets no further shots register.
			m_fishCollider.transform.localScale = Vector2.zero;
		}

		// Destruction waits for the configured death time (1 s by default) so that the death
		// animation and effects can finish.
		Invoke("DelayDead", m_deadTime);

		AnimatorPlay(CStageDefine.ROLE_ANIMATOR_STATUS_DEAD);

		if (m_lstFishCombination != null)
		{
			for (int i = 0; i < m_lstFishCombination.Count; i++)
			{
				m_lstFishCombination[i].Dead();
			}
		}
	}
	
	public void DestroySelf()
	{
		// Marked invalid first, because Unity's Destroy takes effect only at the end of the frame,
		// and IsInvalid must report true at once.
		m_isInvalid = true;
		Destroy(this.gameObject);
	}
	
	public bool IsInvalid()
	{
		return m_isInvalid;
	}

	public int id
	{
		get
		{
			return m_id;
		}
	}

	public bool dead
	{
		get
		{
			return m_dead;
		}
	}

	public int type
	{
		get
		{
			return m_type;
		}
	}

	public bool isFrozen
	{
		get
		{
			return m_isFrozen;
		}
	}

	public uint unFishMainID
	{
		get
		{
			return m_unFishMainID;
		}
	}

	public byte ucFishSubID
	{
		get
		{
			return m_ucFishSubID;
		}
	}

	public int nGoldNum
	{
		get
		{
			return m_nGoldNum;
		}
	}

	/// <summary>
	/// Base name for the shot collider; Init appends the fish id unless the fish is a newbie-guide
	/// fish.
	/// </summary>
	public static string FISH_COLLIDER_NAME = "fishCollider";
	public static string FISH_COLLIDER_NAME_NEWBIEGUIDE = "fishColliderNewbieGuide";
}
