/*
 * Builds and drives one fish from its FishVisual config. Init stores the effect ids, offsets and
 * scales, starts the model loader and attaches a scaled hit collider; UpdateAnimator later applies
 * the scale to the loaded animator and adds the pan, site and body effects. StartSwim marks the
 * fish as spawned, and CanBeShoot stays true from then until Dead is called. Freeze and fast-move
 * calls change the animator speed, and the slow-down calls show or park one reusable effect. Dead
 * collapses the collider, plays the death animation and destroys the object after the configured
 * delay.
 */
using System;
using UnityEngine;
using Network;
using static CommonDefine;

public class CFightFishCombination : CStageActivityUnit
{
    //类型
    private int m_type;
    //是否死亡
    private bool m_dead; //是否已经申请销毁(等待死亡动画或点击特效播完).
    //动作特效
    private int m_effectVisual;
    //是否开始游动
    private bool m_isStart; //已刷新出来.
    //鱼的冰冻状态
    private bool m_isFrozen;
    //鱼群快速移动标志
    private bool m_isFastMove;
    //鱼的碰撞体
    private GameObject m_fishCollider;          //Size of the fish body.
    //缩放
    private float m_scale = 1f;
    //亡声时间
    private float m_deadTime = 1f;
    //地点特效
    private int m_nSiteEffect;
    /// <summary>
    /// Site effect offset and scale come from the visual config in Init; the pan effect values come
    /// from Init's arguments.
    /// </summary>
    private Vector3 m_vSiteEffectDiff = Vector3.zero;
    private float m_fSiteEffectScale = 1f;
    //渔场中特效
    private int m_nPanEffect;
    private Vector3 m_vPanEffectDiff = Vector3.zero;
    private float m_fPanEffectScale = 1f;
    //分享投影的标识
    private bool m_shadowFlag;
    /// <summary>
    /// Set once the slow-down effect exists, so later calls reuse it instead of creating another.
    /// </summary>
    private bool m_bCreateEffectSlowDown = false;
    private GameObject m_effectModelSlowDown;
    private Vector3 m_vSlowDownDiff = Vector3.zero;
    
    /// <summary>
    /// 死亡
    /// </summary>
    private void DelayDead()
    {
        // Called by name through Invoke in Dead after m_deadTime seconds, so renaming this method
        // stops the delayed destroy.
        DestroySelf();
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

    /// <summary>
    /// 刷新
    /// </summary>
    public void Update()
    {
        if (m_isStart && !m_isFrozen && !m_dead)
        {      
        	
        }
    }
	
	public void UpdateFrame(int gameFrame)
	{
		
	}
	
	/// <summary>
	/// Takes the animator object once the model is loaded, applies m_scale to it and adds the
	/// effect children. The effects are created only when an Animator component is found.
	/// </summary>
	public override void UpdateAnimator(GameObject animator,Renderer bodyRender = null)
	{
		if(animator != null)
		{
			//animator 从loader.load后，无法马上getComponent到,所以必须retrieve
			m_animator = animator.GetComponent<Animator>();
			if(m_animator != null)
			{
				// A scale of 0 (config nScale 0) leaves the model at its loaded size instead of
				// collapsing it.
				if (m_scale != 0)
		        {
		            m_animator.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
		        }
		        
		        m_bodyRender = bodyRender;
		        
		        // An effect id of 0 means that effect is not created.
		        if (m_nPanEffect != 0)
				{	
					 GameObject effectPan = new GameObject();
		             effectPan.name = "effectPan";
		             effectPan.transform.parent = this.transform;
		             effectPan.transform.localPosition = m_vPanEffectDiff;
		             effectPan.transform.localScale = Vector3.one;
		             CStageLightingEffectLoader effectLoader2 = effectPan.AddComponent<CStageLightingEffectLoader>();
		             effectLoader2.Create(m_nPanEffect, 1f, m_fPanEffectScale);
				}
				if (m_nSiteEffect != 0)
				{
					GameObject effectSite = new GameObject();
		             effectSite.name = "effectSite";
		             effectSite.transform.parent = this.transform;
		             effectSite.transform.localPosition = m_vSiteEffectDiff;
		             effectSite.transform.localScale = Vector3.one;
		             effectSite.transform.localEulerAngles = Vector3.zero;
		             CStageLightingEffectLoader effectLoader1 = effectSite.AddComponent<CStageLightingEffectLoader>();
		             effectLoader1.Create(m_nSiteEffect, 1f, m_fSiteEffectScale);
				}
				if (m_effectVisual != 0)
				{
					gameObject.AddComponent<CStageFishEffectLoader>().Create(m_effectVisual);
				}
			}
		}
	}
	
	/// <summary>
	/// Parents a new effect object to the fish at a local offset. An EffectTime entry replaces
	/// delayDestroyTime with its millisecond time divided by playSpeed: nTime 3000 at speed 2 gives
	/// 1.5 seconds. A result of 0 or less adds no destroyer, so the effect lasts until the fish
	/// object is destroyed.
	/// </summary>
	public GameObject CreateEffect(int nEffectID, Vector3 vPos, float playSpeed = 1f, float scale = 1f, float delayDestroyTime = 2.1f)
	{
		GameObject effectModel = new GameObject();
        effectModel.name = "effect";
        effectModel.transform.parent = this.transform;
        effectModel.transform.localPosition = vPos;
		effectModel.transform.rotation = Quaternion.identity;
        CEffectTimeUnitConfig cfg = CConfig.EffectTime.GetData(nEffectID);
        if (cfg != null)
        {
        	delayDestroyTime = cfg.nTime * 0.001f / playSpeed;
        }
        if (delayDestroyTime > 0)
        {
        	CStageDestroyLightingEffect effectDestroyer = effectModel.AddComponent<CStageDestroyLightingEffect>();
        	effectDestroyer.DelayDestroy(delayDestroyTime);
		}
		
        CStageLightingEffectLoader effectLoader = effectModel.AddComponent<CStageLightingEffectLoader>();
        effectLoader.Create(nEffectID, playSpeed, scale);
        
        return effectModel;
	}
	
	/// <summary>
    /// 初始化鱼
    /// </summary>
    /// <param name="type">鱼的类型</param>
    /// <param name="nPanID">渔场中特效id</param>
    /// <param name="nPanScale">渔场中特效缩放</param>
    /// <param name="vPosDiff">位置偏移.</param>
    /// <param name="vPanEffectDiff">渔场中特效偏移.</param>
    public void Init(int id, int type, int nPanID, int nPanScale, Vector3 vPosDiff, Vector3 vPanEffectDiff)
    {
        m_type = type;
        transform.localPosition = vPosDiff;

        // Without a visual config for the type, only the type and position are set: no model,
        // collider or effects are created.
        CFishVisualUnitConfig cfg = CConfig.FishVisual.GetData(m_type);
        if (cfg != null)
        {
            m_nPanEffect = nPanID;
            // Config and argument values are in thousandths: nPanScale 500 gives 0.5, and nScale
            // 1500 gives 1.5.
            m_fPanEffectScale = nPanScale * 0.001f;
            m_vPanEffectDiff = vPanEffectDiff;

            m_nSiteEffect = cfg.nSiteEffect;
            m_fSiteEffectScale = cfg.nSiteEffectScale * 0.001f;
            m_vSiteEffectDiff = new Vector3(cfg.nSiteEffectDiffX * 0.001f, cfg.nSiteEffectDiffY * 0.001f, cfg.nSiteEffectDiffZ * 0.001f);
            
            //body_size
            float width = cfg.nWidth * 0.001f;
            float high = cfg.nHigh * 0.001f;
            float length = cfg.nLength * 0.001f;
            //collider_high
            float fColliderHigh = cfg.nColliderHigh * 0.001f;

            m_effectVisual = cfg.nBodyEffectVisual;

            m_deadTime = cfg.nDeadTime * 0.001f;

            m_shadowFlag = cfg.nShadow <= 0 ? false : true;

            m_scale = cfg.nScale * 0.001f;

            // The Fish layer is passed only when the config enables shadows; otherwise -1 is
            // passed.
            gameObject.AddComponent<CStageFishModelLoader>().Create
            (
                cfg.nModelID, cfg.nTextureID, cfg.nEffectQuality,
                cfg.nColorLightParam*0.001f,
				!m_shadowFlag?-1:LayerMask.NameToLayer("Fish"),
                this
            );

            m_fishCollider = (GameObject)GameObject.Instantiate(Resources.Load(CFightPath.GetAssetsResourcesFishColliderPath()), Vector3.zero, Quaternion.identity);
            m_fishCollider.name = CFightFish.FISH_COLLIDER_NAME + "_" + id;      //对模型进一步命名. "FishCollider_XXX".
            m_fishCollider.tag = "fightFish";
            m_fishCollider.transform.parent = transform;
            m_fishCollider.transform.rotation = Quaternion.identity;

            // Collider size is the body size times m_scale: nWidth 2000 with nScale 1500 gives an
            // x scale of 2 * 1.5 = 3. The collider is then raised by the collider height.
            m_fishCollider.transform.localScale = new Vector3(width * m_scale, high * m_scale, length * m_scale);
            m_fishCollider.transform.localPosition = new Vector3(0, fColliderHigh, 0);
        }
    }

    /// <summary>
    /// 开始游鱼
    /// </summary>
    public void StartSwim()
    {
        m_isStart = true;
    }

    /// <summary>
    /// 设置鱼冰冻
    /// </summary>
    /// <param name="flag"></param>
    public void SetFrozen(bool flag)
    {
        // Stops the animator at speed 0 while frozen and restores speed 1 on thaw, then runs the
        // base class freeze or unfreeze handling.
        m_isFrozen = flag;
        if (m_animator != null)
        {
            if (m_isFrozen)
            {
                m_animator.speed = 0;
            }
            else
            {
                m_animator.speed = 1;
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
    }
    
    public void  ShowSlowDownEffect()
    {
   		// The first call creates the effect at the site-effect offset, and later calls move the
   		// existing one back there, undoing HideSlowDownEffect. The 0 destroy delay leaves it
   		// without a timed destroyer unless an EffectTime entry supplies one.
   		if (!m_bCreateEffectSlowDown)
    	{
    		CFishVisualUnitConfig cfg = CConfig.FishVisual.GetData(m_type);
	        if (cfg != null)
	        {
		        m_vSlowDownDiff = new Vector3(cfg.nSiteEffectDiffX * 0.001f, cfg.nSiteEffectDiffY * 0.001f, cfg.nSiteEffectDiffZ * 0.001f);
	        }
	        
   			m_effectModelSlowDown = CreateEffect(CStageDefine.FISH_SLOW_DOWN_EFFECT_ID, m_vSlowDownDiff, 1f ,1f, 0f);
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
    
    public void  HideSlowDownEffect()
    {
    	if (m_effectModelSlowDown != null)
    	{
    		// The effect is parked rather than destroyed, so the next ShowSlowDownEffect can reuse
    		// it.
    		m_effectModelSlowDown.transform.localPosition = CFightStage.DISAPPEAR_POS;
    	}
   		
    }
    
    
    /// <summary>
    /// 快速移动
    /// </summary>
    /// <param name="flag"></param>
    public void SetFastMove(bool flag,int nSpeed)
    {
	    //只要快速状态则强行解冻结
	    SetFrozen(false);
        // SetFrozen(false) above already set speed 1; with flag true the speed then becomes
        // nSpeed, so 3 plays the animation three times as fast.
        m_isFastMove = flag;
        if (m_animator != null)
        {
            if (m_isFastMove)
            {
                m_animator.speed = 1 * nSpeed;
            }
            else
            {
                m_animator.speed = 1;
            }
        }
    }

    /// <summary>
    /// 检查目标是否可以射击.
    /// 已经杀死，没有刷新，都不可以开火.
    /// </summary>
    public bool CanBeShoot()
    {
        if (m_isStart && !m_dead)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 击中鱼
    /// 仅颤抖.
    /// </summary>
    public void HitFish()
    {
        // A frozen fish does not flash when hit.
        if (!m_isFrozen)
        {
            Flash();
        }
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Dead()
    {
        // Setting m_dead first makes CanBeShoot false at once, and the collider is collapsed to
        // zero size during the death animation. The object is destroyed m_deadTime seconds later.
        m_dead = true;
        if (m_fishCollider != null)
        {
            m_fishCollider.transform.localScale = Vector2.zero;
        }

        Invoke("DelayDead", m_deadTime);
        AnimatorPlay(CStageDefine.ROLE_ANIMATOR_STATUS_DEAD);
    }

    public void DestroySelf()
    {      
        UnityEngine.Object.Destroy(gameObject);
    }
}
