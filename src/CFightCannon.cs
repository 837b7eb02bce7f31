/*
 * Builds and drives one seat's turret. Init or ChangeType runs CreateCannon, which tears down the
 * previous gun, reads the visual config for the type, builds a main node, a base and an effect
 * container, and asks CModelManager to load the model. The loader later calls back UpdateAnimator,
 * which binds the Animator, finds the muzzle point and builds the muzzle flash. RotateCannon and
 * Shoot rebuild orientation from the stage camera on each call, with an extra 180-degree flip
 * chosen by seat index and CData.fight.m_bOpposite. Status add and remove calls toggle skill
 * flags, spawn timed effects, and swap the main gun for clone turrets, which the WithFenShen
 * methods reach by slot.
 */
using System.Collections;
using System.IO;
using System.Diagnostics;
using Hashtable = System.Collections.Hashtable;
using Debug = UnityEngine.Debug;
using UnityEngine;

/// <summary>
/// Turret for one player seat. Builds the gun model and base from config, aims relative to the
/// camera, plays the muzzle flash, and keeps skill-state flags and up to MAX_FENSHEN_AMOUNT
/// clone turrets.
/// </summary>
public class CFightCannon : CStageAnimator
{
    /// <summary>
    /// Seat index, set by Init before anything is built. RotateCannon and CreateCannonBarbette read
    /// it for the flip, and clones receive it.
    /// </summary>
    private int m_index;
    /// <summary>
    /// Resolved type. CreateCannon replaces a requested 0 with the configured default before
    /// storing it here.
    /// </summary>
    private int m_type;
    private int m_bulletID;
    /// <summary>
    /// Returned by GetBulletID while any of the KuangBao, FenShen1 or FenShen2 flags is set.
    /// </summary>
    private int m_bulletID2;
    private int m_hitID;
    /// <summary>
    /// Config value in thousandths, so an nHitScale of 1200 becomes 1.2.
    /// </summary>
    private float m_fHitScale;
    private int m_fireID;
    private float m_fFireScale;
    /// <summary>
    /// Set only by SetSelfControl, and nothing in this class clears it.
    /// </summary>
    private bool m_isSelf;
    /// <summary>
    /// Cleared by each CreateCannon. Set again only when UpdateAnimator finds an Animator on the
    /// loaded model.
    /// </summary>
    private bool m_initComplete;
    /// <summary>
    /// One flag covers both KuangBao levels, so removing either level clears it.
    /// </summary>
    private bool m_isInKuangBao;
    /// <summary>
    /// When both FenShen flags are set, CreateFenShenCannon uses the FenShen2 count and type.
    /// </summary>
    private bool m_isInFenShen1;
    private bool m_isInFenShen2;

    /// <summary>
    /// Parent of the gun model. RotateCannon turns it, clone states hide it, and every type change
    /// destroys and rebuilds it.
    /// </summary>
    protected GameObject m_goCannonMain;
    protected GameObject m_goCannonAnimator;
    protected Animator m_animator;
    protected Transform m_shootTransform;
    /// <summary>
    /// The base is a sibling of m_goCannonMain. It is oriented once when created, and RotateCannon
    /// does not turn it.
    /// </summary>
    protected GameObject m_goCannonBarbette;
    /// <summary>
    /// The muzzle flash stays active between shots. It is hidden by moving it to DISAPPEAR_POS, and
    /// Shoot reuses it.
    /// </summary>
    private GameObject m_effectFire;
    /// <summary>
    /// Seconds, converted from an effect-time config value in milliseconds.
    /// </summary>
    private float m_effectFireHideTime;
    /// <summary>
    /// Flash offset local to the muzzle, from config thousandths. For example, an nFireDiffY of 250
    /// gives y = 0.25.
    /// </summary>
    private Vector3 m_vPosFire = Vector3.zero;
    private CTimer timerEffectHide = new CTimer();
    /// <summary>
    /// Holds status and body effects. Its rotation is copied from the main gun's starting aim and
    /// does not follow later rotation.
    /// </summary>
    private GameObject m_goEffectContainer;
    private GameObject m_effectModelBody;
    /// <summary>
    /// Clone slots indexed by clone number. A null slot means no clone, and the WithFenShen methods
    /// return early or give Vector3.zero for it.
    /// </summary>
    private CFightCannonFenShen[] m_arrFenShen = new CFightCannonFenShen[CFightData.MAX_FENSHEN_AMOUNT];

    void Update()
    {
        // Once the flash timer is over, the flash is parked off-screen rather than deactivated.
        if (timerEffectHide.TimeOver())
        {
            if (m_effectFire != null)
            {
                m_effectFire.transform.localPosition = CFightStage.DISAPPEAR_POS;
            }
        }
    }

    /// <summary>
    /// Receives the loaded gun model. CreateCannon passed this object to LoadCannon as the callback
    /// target.
    /// </summary>
    public override void UpdateAnimator(GameObject animator, Renderer bodyRender = null)
    {
        if (animator != null)
        {
            m_animator = animator.GetComponent<Animator>();
            if (m_animator != null)
            {
                // Zeroing the model's own rotation leaves the 180-degree yaw on m_goCannonAnimator
                // as the only one below the main node.
                m_animator.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                // If the model has no "shoot1" child, this is null. The flash setup below then
                // parents to the model root, and GetShootPosition falls back to the turret
                // root.
                m_shootTransform = m_animator.gameObject.transform.FindChild("shoot1");
                m_initComplete = true;
            }

            // AnimatorPlay does nothing if no Animator was found, so this line is harmless for
            // models without one.
            AnimatorPlay(CStageDefine.ROLE_ANIMATOR_STATUS_STAND);

            if (m_fireID != 0)
            {
                // Milliseconds to seconds. An effect time of 300 keeps the flash visible for 0.3 s
                // after each shot.
                m_effectFireHideTime = (float)CConfig.EffectTime.GetEffectTimeByID(m_fireID) * 0.001f;
                m_effectFire = new GameObject();
                m_effectFire.name = "effectFire";
                // The flash sits under the model, so destroying the model or m_goCannonMain also
                // removes it.
                m_effectFire.transform.parent = m_shootTransform != null ? m_shootTransform : animator.transform;
                // The flash starts hidden, and Shoot moves it to m_vPosFire.
                m_effectFire.transform.localPosition = CFightStage.DISAPPEAR_POS;
                m_effectFire.transform.localEulerAngles = Vector3.zero;
                m_effectFire.transform.localScale = Vector3.one;
                CStageLightingEffectLoader effectFireLoader = m_effectFire.AddComponent<CStageLightingEffectLoader>();
                effectFireLoader.Create(m_fireID, 1.0f, m_fFireScale);
            }

            // The body effect depends on m_type, which CreateCannon set before the load began.
            ShowBodyEffect();
        }
    }

    public void Init(int indexValue, int typeValue)
    {
        // The index must be stored before CreateCannon, because the base and the first
        // RotateCannon read it.
        m_index = indexValue;

        CreateCannon(typeValue);
    }

    /// <summary>
    /// Keeps the seat index, the skill flags and any clones. Only the main gun, base and effect
    /// container are rebuilt.
    /// </summary>
    public void ChangeType(int typeValue)
    {
        CreateCannon(typeValue);
    }

    private void CreateCannon(int typeValue)
    {
        // Destroy is deferred to the end of the frame. Dropping the references keeps later calls
        // away from the old objects.
        if (m_goCannonMain != null)
        {
            Destroy(m_goCannonMain);
            m_goCannonMain = null;
        }
        if (m_goEffectContainer != null)
        {
            Destroy(m_goEffectContainer);
            m_goEffectContainer = null;
        }

        // These all lived under the destroyed nodes. They come back only when the new model's
        // UpdateAnimator runs, and initComplete stays false until then.
        m_goCannonAnimator = null;
        m_initComplete = false;
        m_animator = null;
        m_shootTransform = null;
        m_effectFire = null;
        timerEffectHide.Clear();

        // A type of 0 means the configured default cannon.
        if (typeValue == 0)
        {
            typeValue = CConfig.Config.GetCannonDefaultID();
        }
        m_type = typeValue;

        m_goCannonMain = new GameObject();
        m_goCannonMain.name = "cannonMain";
        m_goCannonMain.transform.parent = this.transform;
        m_goCannonMain.transform.localPosition = Vector3.zero;
        m_goCannonMain.transform.localEulerAngles = Vector3.zero;
        m_goCannonMain.transform.localScale = Vector3.one;

        // With no config for the type, the bullet, hit and fire fields keep their previous values
        // and no model loads. The base and effect container are still built.
        CCannonVisualUnitConfig dataCannon = CConfig.CannonVisual.GetData(m_type);
        if (dataCannon != null)
        {
            m_bulletID = dataCannon.nBullet;
            m_bulletID2 = dataCannon.nBullet2;
            m_hitID = dataCannon.nHit;
            // Config values are thousandths. An nFireScale of 1500, for example, gives 1.5.
            m_fHitScale = (float)dataCannon.nHitScale * 0.001f;
            m_fireID = dataCannon.nFire;
            m_fFireScale = (float)dataCannon.nFireScale * 0.001f;
            m_vPosFire.x = (float)dataCannon.nFireDiffX * 0.001f;
            m_vPosFire.y = (float)dataCannon.nFireDiffY * 0.001f;
            m_vPosFire.z = (float)dataCannon.nFireDiffZ * 0.001f;

            m_goCannonAnimator = new GameObject();
            m_goCannonAnimator.name = "cannon";
            m_goCannonAnimator.transform.parent = m_goCannonMain.transform;
            m_goCannonAnimator.transform.localPosition = Vector3.zero;
            m_goCannonAnimator.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            m_goCannonAnimator.transform.localScale = Vector3.one * dataCannon.nScale * 0.001f;
            // Passing this makes the loader call UpdateAnimator on this turret when the model is
            // ready.
            CModelManager.singleton.LoadCannon(dataCannon.nModelID, m_goCannonAnimator, this);
        }

        CreateCannonBarbette();

        // An angle of 0 aims the gun straight along the camera-front rotation, with the seat flip
        // applied.
        RotateCannon(0.0f);

        m_goEffectContainer = new GameObject();
        m_goEffectContainer.name = "effect";
        m_goEffectContainer.transform.parent = this.transform;
        m_goEffectContainer.transform.localPosition = Vector3.zero;
        // Uses world rotation, so effect offsets from config are laid out in the gun's starting
        // aim frame.
        m_goEffectContainer.transform.rotation = m_goCannonMain.transform.rotation;
        m_goEffectContainer.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The base always comes from the default barbette config, whatever the cannon type.
    /// </summary>
    private void CreateCannonBarbette()
    {
        if (m_goCannonBarbette != null)
        {
            Destroy(m_goCannonBarbette);
            m_goCannonBarbette = null;
        }

        CCannonBarbetteVisualUnitConfig dataCannonBarbette = CConfig.CannonBarbetteVisual.GetData(CConfig.Config.GetCannonBarbetteDefaultID());
        if (dataCannonBarbette != null)
        {
            m_goCannonBarbette = new GameObject(); 
            m_goCannonBarbette.name = "cannonBarbette";
            m_goCannonBarbette.transform.parent = this.transform;
            m_goCannonBarbette.transform.localPosition = Vector3.zero;
            m_goCannonBarbette.transform.localScale = Vector3.one * dataCannonBarbette.nScale * 0.001f;
            // Same orientation rule as RotateCannon plus one extra 180-degree yaw. For index 3
            // without m_bOpposite, the two flips cancel and the base faces camera-front.
            m_goCannonBarbette.transform.rotation = CFightStage.singleton.GetCameraRotationWithFront();
            m_goCannonBarbette.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
            //先进制摄像机的朝向判断
            if (!CData.fight.m_bOpposite)
            {
                if (this.index >= 2)
                {
                    m_goCannonBarbette.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
                }
            }
            else
            {
                if (this.index < 2)
                {
                    m_goCannonBarbette.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
                }
            }

            GameObject goBarbette = new GameObject();
            goBarbette.name = "cannonBarbette";
            goBarbette.transform.parent = m_goCannonBarbette.transform;
            // Config offset in thousandths. The null callback means no UpdateAnimator runs for the
            // base model.
            goBarbette.transform.localPosition = new Vector3(dataCannonBarbette.nPosX * 0.001f, dataCannonBarbette.nPosY * 0.001f, dataCannonBarbette.nPosZ * 0.001f);
            goBarbette.transform.localEulerAngles = Vector3.zero;
            goBarbette.transform.localScale = Vector3.one;
            CModelManager.singleton.LoadCannonBarbette(dataCannonBarbette.nModelID, goBarbette, null);
        }
    }

    /// <summary>
    /// The angle is absolute, not incremental, because the rotation is reset from the camera on
    /// every call. For example, with index 2, no m_bOpposite and fAngles 30, the yaw is
    /// camera-front plus 180 plus 30.
    /// </summary>
    public void RotateCannon(float fAngles)
    {
        // Before CreateCannon has run there is nothing to rotate.
        if (m_goCannonMain == null)
        {
            return;
        }
        m_goCannonMain.transform.rotation = CFightStage.singleton.GetCameraRotationWithFront();
        //先进制摄像机的朝向判断
        if (!CData.fight.m_bOpposite)
        {
            if (this.index >= 2)
            {
                m_goCannonMain.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
            }
        }
        else
        {
            if (this.index < 2)
            {
                m_goCannonMain.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
            }
        }
        m_goCannonMain.transform.Rotate(new Vector3(0.0f, fAngles, 0.0f));
    }

    /// <summary>
    /// UpdateAnimator creates m_effectFire when m_fireID is not zero. If Shoot is called before
    /// the model loads, m_effectFire is null and only the animation plays.
    /// </summary>
    public void Shoot(float fAngles)
    {
        if (m_fireID != 0 && m_effectFire != null)
        {
            // Restarts the hide countdown, so rapid shots keep the flash visible.
            timerEffectHide.Startup(m_effectFireHideTime);
            //先关掉,再设置特效位置和角度,再打开，这样做是为了避免渲染延迟，特效会错位
            m_effectFire.SetActive(false);
            m_effectFire.SetActive(true);
            m_effectFire.transform.localPosition = m_vPosFire;
            // Position is local to the muzzle, but rotation is set in world space from the camera
            // and fAngles, so the flash follows the aim and not the animated pose.
            m_effectFire.transform.rotation = CFightStage.singleton.GetCameraRotationWithFront();
            m_effectFire.transform.Rotate(new Vector3(0.0f, fAngles, 0.0f));
            m_effectFire.transform.localScale = Vector3.one;
        }

        // The shoot animation plays whether or not a flash exists.
        AnimatorPlay(CStageDefine.ROLE_ANIMATOR_STATUS_SHOOT);
    }

    /// <summary>
    /// Out-of-range indexes and empty slots are ignored without error.
    /// </summary>
    public void RotateCannonWithFenShen(int nIndex, float fAngles)
    {
        if (nIndex < 0 || nIndex >= CFightData.MAX_FENSHEN_AMOUNT)
        {
            return;
        }
        if (m_arrFenShen[nIndex] == null)
        {
            return;
        }

        m_arrFenShen[nIndex].RotateCannon(fAngles);
    }

    /// <summary>
    /// Forwards to the clone in the given slot. Out-of-range indexes and empty slots are ignored.
    /// </summary>
    public void ShootWithFenShen(int nIndex, float fAngles)
    {
        if (nIndex < 0 || nIndex >= CFightData.MAX_FENSHEN_AMOUNT)
        {
            return;
        }
        if (m_arrFenShen[nIndex] == null)
        {
            return;
        }

        m_arrFenShen[nIndex].Shoot(fAngles);
    }

    public void SetSelfControl()
    {
        m_isSelf = true;
    }

    /// <summary>
    /// Uses the muzzle only while its viewport y is within 0..1. A muzzle at viewport y 1.05, or no
    /// muzzle at all, falls back to the turret root. Camera.main must exist.
    /// </summary>
    public Vector3 GetShootPosition()
    {
        if (m_shootTransform != null)
        {
            Vector3 vShootViewPos = Camera.main.WorldToViewportPoint(m_shootTransform.position);
            if (vShootViewPos.y < 0.0f || vShootViewPos.y > 1.0f)
            {
                return transform.position;
            }
            return m_shootTransform.position;
        }
        return transform.position;
    }

    /// <summary>
    /// Returns Vector3.zero for an out-of-range index or an empty slot.
    /// </summary>
    public Vector3 GetShootPositionWithFenShen(int nIndex)
    {
        if (nIndex < 0 || nIndex >= CFightData.MAX_FENSHEN_AMOUNT)
        {
            return Vector3.zero;
        }
        if (m_arrFenShen[nIndex] == null)
        {
            return Vector3.zero;
        }

        return m_arrFenShen[nIndex].GetShootPosition();
    }

    public void DestroySelf()
    {
        // Immediate destruction also removes the clones, base and effects parented under this
        // turret, in the same call.
        DestroyImmediate(this.gameObject);
    }

    protected void AnimatorPlay(string stateName)
    {
        if (m_animator != null)
        {
            m_animator.CrossFade(stateName, CStageDefine.CROSS_TIME_WITH_SHOT, CStageDefine.LAYER_ROLE_BODY, 0);
        }
    }

    /// <summary>
    /// The flash lives under the model, so its reference is dropped along with the Animator.
    /// </summary>
    public void DestroyAnimator()
    {
        if (m_animator != null)
        {
            Destroy(m_animator.gameObject);
            m_animator = null;
            m_effectFire = null;
        }
    }

    /// <summary>
    /// Each status code maps to one branch, and unknown codes are ignored. The 2.1 s lifetime
    /// applies only when the effect ID has no effect-time config, because CreateEffect overrides it
    /// from config.
    /// </summary>
    public void SyncGunStatusAdd(byte ucStatus)
    {
        //锁定炮台
        if (ucStatus == CFightData.GUNBASE_LOCKFISH_STATUS)
        {
            //在炮塔位置创建特效
            CreateEffect(CConfig.Config.GetSuodingCannonEffectID(), CConfig.Config.GetSuodingCannonEffectPos(), 1.0f, CConfig.Config.GetSuodingCannonEffectScale(), 2.1f);
        }
        //狂暴1
        else if (ucStatus == CFightData.GUNBASE_KUANGBAO1_STATUS)
        {
            m_isInKuangBao = true;
            CreateEffect(CConfig.Config.GetKuangBaoCannonEffectID1(), CConfig.Config.GetKuangBaoCannonEffectPos1(), 1.0f, CConfig.Config.GetKuangBaoCannonEffectScale1(), 2.1f);
        }
        //狂暴2
        else if (ucStatus == CFightData.GUNBASE_KUANGBAO2_STATUS)
        {
            m_isInKuangBao = true;
            CreateEffect(CConfig.Config.GetKuangBaoCannonEffectID2(), CConfig.Config.GetKuangBaoCannonEffectPos2(), 1.0f, CConfig.Config.GetKuangBaoCannonEffectScale2(), 2.1f);
        }
        //分身1
        else if (ucStatus == CFightData.GUNBASE_DOUBLESHOT_STATUS)
        {
            // The flag must be set before CreateFenShenCannon, which picks clone count and type
            // from the flags. GetBulletID then returns m_bulletID2 for the clones.
            m_isInFenShen1 = true;
            CreateFenShenCannon();
            
            // Only the main gun is hidden. The base and effect container stay visible under the
            // clones.
            Utils.SetActiveSafety(m_goCannonMain, false);
        }
        //分身2
        else if (ucStatus == CFightData.GUNBASE_TRIBLESHOT_STATUS)
        {
            m_isInFenShen2= true;
            CreateFenShenCannon();
            Utils.SetActiveSafety(m_goCannonMain, false);
        }
    }

    /// <summary>
    /// Lock status keeps no state here, and its effect ends on its own timer.
    /// </summary>
    public void SyncGunStatusDel(byte ucStatus)
    {
        //锁定炮台
        if (ucStatus == CFightData.GUNBASE_LOCKFISH_STATUS)
        {
        }
        //狂暴1
        else if (ucStatus == CFightData.GUNBASE_KUANGBAO1_STATUS)
        {
            m_isInKuangBao = false;
        }
        //狂暴2
        else if (ucStatus == CFightData.GUNBASE_KUANGBAO2_STATUS)
        {
            m_isInKuangBao = false;
        }
        //分身1
        else if (ucStatus == CFightData.GUNBASE_DOUBLESHOT_STATUS)
        {
            // DestroyFenShenCannon clears every slot, and the main gun is shown again.
            m_isInFenShen1 = false;
            DestroyFenShenCannon();

            Utils.SetActiveSafety(m_goCannonMain, true);
        }
        //分身2
        else if (ucStatus == CFightData.GUNBASE_TRIBLESHOT_STATUS)
        {
            m_isInFenShen2 = false;
            DestroyFenShenCannon();

            Utils.SetActiveSafety(m_goCannonMain, true);
        }
    }

    /// <summary>
    /// Rebuilds from scratch by clearing all slots, then filling slots 0..n-1. Here n is the
    /// smaller of MAX_FENSHEN_AMOUNT and the active level's count.
    /// </summary>
    private void CreateFenShenCannon()
    {
        DestroyFenShenCannon();
        if (m_isInFenShen2)
        {
            for (int i = 0; i < CFightData.MAX_FENSHEN_AMOUNT && i < CFightData.MAX_FENSHEN_AMOUNT2; i++)
            {
                // Every clone takes the bullet ID current at this call, and later flag changes do
                // not update it.
                CreateFenShenCannon(i, CConfig.Config.GetFenShenCannonID2(), GetBulletID());
            }
        }
        else if (m_isInFenShen1)
        {
            for (int i = 0; i < CFightData.MAX_FENSHEN_AMOUNT && i < CFightData.MAX_FENSHEN_AMOUNT1; i++)
            {
                CreateFenShenCannon(i, CConfig.Config.GetFenShenCannonID1(), GetBulletID());
            }
        }
    }

    private void CreateFenShenCannon(int nIndex, int nType, int nBulletID)
    {
        if (nIndex < 0 || nIndex >= CFightData.MAX_FENSHEN_AMOUNT)
        {
            return;
        }

        GameObject goFenShenCannon = new GameObject();
        goFenShenCannon.name = string.Format("cannonFenShen{0:d}", nIndex);
        goFenShenCannon.transform.parent = this.transform;
        // Each slot is raised 0.001 per index, so slot 2 sits 0.002 above the turret root.
        goFenShenCannon.transform.localPosition = new Vector3(0.0f, 0.001f, 0.0f) * nIndex;
        goFenShenCannon.transform.localEulerAngles = Vector3.zero;
        goFenShenCannon.transform.localScale = Vector3.one;

        CFightCannonFenShen fenShenCannon = goFenShenCannon.AddComponent<CFightCannonFenShen>();
        // Passes the seat index so the clone applies the same flip rule as this turret.
        fenShenCannon.Init(this.index, nIndex, nType, nBulletID);

        m_arrFenShen[nIndex] = fenShenCannon;
    }

    private void DestroyFenShenCannon()
    {
        for (int i = 0; i < m_arrFenShen.Length; i++)
        {
            if (m_arrFenShen[i] != null)
            {
                // Destruction is deferred, but the slot is nulled at once, so the WithFenShen
                // methods skip it immediately.
                Destroy(m_arrFenShen[i].gameObject);
            }
            m_arrFenShen[i] = null;
        }
    }

    /// <summary>
    /// Returns null before CreateCannon has built the container. When effect-time config exists, it
    /// replaces the given lifetime with the config milliseconds divided by 1000 and by playSpeed.
    /// For example, 2000 at playSpeed 2 gives 1 s. A lifetime of zero or less adds no destroy
    /// component, so the effect lasts until the container goes.
    /// </summary>
    public GameObject CreateEffect(int nEffectID, Vector3 vPos, float playSpeed = 1.0f, float scale = 1.0f, float delayDestroyTime = CStageDefine.LIGHTING_EFFECT_DESTROY_TIME)
    {
        if (m_goEffectContainer == null)
        {
            return null;
        }
        GameObject goEffect = new GameObject();
        goEffect.name = "effect";
        goEffect.transform.parent = m_goEffectContainer.transform;
        goEffect.transform.localPosition = vPos;
        goEffect.transform.localEulerAngles = Vector3.zero;

        CEffectTimeUnitConfig dataEffectTime = CConfig.EffectTime.GetData(nEffectID);
        if (dataEffectTime != null)
        {
            delayDestroyTime = (float)dataEffectTime.nTime * 0.001f / playSpeed;
        }

        if (delayDestroyTime > 0.0f)
        {
            CStageDestroyLightingEffect destoryEffect = goEffect.AddComponent<CStageDestroyLightingEffect>();
            destoryEffect.DelayDestroy(delayDestroyTime);
        }

        CStageLightingEffectLoader effectLoader = goEffect.AddComponent<CStageLightingEffectLoader>();
        effectLoader.Create(nEffectID, playSpeed, scale);

        return goEffect;
    }

    /// <summary>
    /// Any active skill flag switches to the secondary bullet.
    /// </summary>
    public int GetBulletID()
    {
        if (m_isInKuangBao || m_isInFenShen1 || m_isInFenShen2)
        {
            return m_bulletID2;
        }
        else
        {
            return m_bulletID;
        }
    }

    /// <summary>
    /// Replaces the previous body effect. The 0.0 lifetime keeps it alive unless effect-time config
    /// for its ID sets a lifetime.
    /// </summary>
    public void ShowBodyEffect()
    {
        if (m_effectModelBody != null)
        {
            Destroy(m_effectModelBody);
            m_effectModelBody = null;
        }

        CCannonVisualUnitConfig dataCannon = CConfig.CannonVisual.GetData(m_type);
        if (dataCannon != null)
        {
            if (dataCannon.nBodyEffectID != 0)
            {
                m_effectModelBody = CreateEffect(dataCannon.nBodyEffectID, new Vector3(dataCannon.nBodyEffectX * 0.001f, dataCannon.nBodyEffectY * 0.001f, dataCannon.nBodyEffectZ * 0.001f), 1.0f, dataCannon.nBodyEffectScale * 0.001f, 0.0f);
            }
        }
    }

    public int index
    {
        get
        {
            return m_index;
        }
    }

    public int type
    {
        get
        {
            return m_type;
        }
    }

    public bool isSelf
    {
        get
        {
            return m_isSelf;
        }
    }

    public bool isInKuangBao
    {
        get
        {
            return m_isInKuangBao;
        }
    }

    public bool isInFenShen1
    {
        get
        {
            return m_isInFenShen1;
        }
    }

    public bool isInFenShen2
    {
        get
        {
            return m_isInFenShen2;
        }
    }

    public int hitID
    {
        get
        {
            return m_hitID;
        }
    }

    public float fHitScale
    {
        get
        {
            return m_fHitScale;
        }
    }

    public int fireID
    {
        get
        {
            return m_fireID;
        }
    }

    public float fFireScale
    {
        get
        {
            return m_fFireScale;
        }
    }

    /// <summary>
    /// True once UpdateAnimator has bound an Animator for the current type.
    /// </summary>
    public bool initComplete
    {
        get
        {
            return m_initComplete;
        }
    }



}
