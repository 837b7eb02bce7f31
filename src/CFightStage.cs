/*
 * Runs the fishing battle scene as a Unity MonoBehaviour whose one live instance is reachable
 * through a static singleton. Awake registers handlers on EventDispatcher.GameWorld and OnDestroy
 * removes them; the handlers turn dispatched fight events into calls on m_ground (cannons and
 * bullets) and m_sea (fish). Start places the camera and seabed from config, builds the container
 * objects and initialises ground and sea, and only after that does Update step the fixed-interval
 * game frame. Update also follows mouse press and release to drive self shooting and fish clicks
 * that choose lock targets. Electric net results are buffered in stElectricNet and handed to
 * CData.fight when timerElectricNet fires or when the next electric net arrives.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class CFightStage: MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently and read through the static singleton
    /// property; it is null before any instance has woken.
    /// </summary>
    private static CFightStage m_singleton = null;

    CStageCamrea m_camera = null;
    GameObject m_fishContainer = null;
    GameObject m_bulletContainer = null;
    GameObject m_cannonContainer = null;
    GameObject m_effectContainer = null;

    /// <summary>
    /// Found by tag in Start. When it is missing, the whole camera, seabed and shadow setup block
    /// in Start is skipped.
    /// </summary>
    GameObject m_seabed = null;

    /// <summary>
    /// Set true near the end of Start, after the containers exist and before ground and sea are
    /// initialised. Update runs game frames only while it is true.
    /// </summary>
    bool m_isStart = false;

    /// <summary>
    /// True from a left press that began outside the UI, with no fish bomb and no newbie guide UI
    /// step, until the release. RunGameFrame passes it to SelfControlShoot on every step.
    /// </summary>
    bool m_shootPressDown = false;
    /// <summary>
    /// Marks a press that began outside the UI, so that a release outside the UI can test for a
    /// clicked fish.
    /// </summary>
    bool m_clickPressDown = false;
    /// <summary>
    /// Mouse position in viewport units (0 to 1 on each axis), refreshed on every Update while
    /// shooting is held.
    /// </summary>
    Vector3 m_posShootPressDown = Vector3.zero;

    CFightGround m_ground = new CFightGround();
    CFightSea m_sea = new CFightSea();

    public static Vector3 DISAPPEAR_POS = new Vector3(5000, 10000, 10000);

    Quaternion m_vCameraRotation = Quaternion.identity;
    /// <summary>
    /// Camera rotation with an extra -90 degree turn about X, captured in Start and used as the
    /// orientation for YWDJ line renders.
    /// </summary>
    Quaternion m_vCameraRotationWithFront = Quaternion.identity;

    /// <summary>
    /// Started when an electric net is shown. When it fires in Update, the buffered stElectricNet
    /// is passed to CData.fight.OnSyncElectricNet.
    /// </summary>
    CTimer timerElectricNet = new CTimer();


    CDynamicShadow m_dynamicShadow = null;         // 动态阴影

    /// <summary>
    /// Up to three lock targets. The first is used by plain lock, the second by double shot and
    /// triple shot, and the third by triple shot only. SetFishTarget is the single place that
    /// publishes changes to them.
    /// </summary>
    CFightFish m_fishTarget = null;
    CFightFish m_fishTargetDoubleShot = null;
    CFightFish m_fishTargetTribleShot = null;
    /// <summary>
    /// Counts accepted fish clicks so that successive clicks fill the slots in rotation. It is
    /// reset to 0 when the own seat gains gun status 6.
    /// </summary>
    int m_nFishTargetClickIndex = 0;

    /// <summary>
    /// Fish id recorded by OnFightQueryElectricNet. OnFightSyncElectricNet draws from this fish,
    /// and OnFightQueryElectricNetDead removes it and resets the id to 0.
    /// </summary>
    int m_electricFishID = 0;
    /// <summary>
    /// Deep copy of the last electric net result that has not yet been delivered to CData.fight;
    /// null when nothing is pending.
    /// </summary>
    Network.stShotNet stElectricNet = null;

    int m_nFishIDLastHit = 0;

    /// <summary>
    /// Id returned by m_sea.CreateFish for the newbie guide fish; 0 means no guide fish exists.
    /// </summary>
    int m_nFishIDNewbieGuide = 0;

    /// <summary>
    /// World position of the previous YWDJ fish death, used as the start of the next line.
    /// Vector3.zero means there is no start, so the next such death only records its own position.
    /// </summary>
    Vector3 m_ywdjStartWorldPos = Vector3.zero;



    /// <summary>
    /// Every handler registered here is removed under the same name in OnDestroy. Adding a handler
    /// needs a line in both methods, or it stays registered after the stage is destroyed.
    /// </summary>
    public void Awake()
    {
        m_singleton = this;
        // Attaches the stage camera component to the object tagged MainCamera.
        // FindGameObjectWithTag returns null when no such object exists, and this line then
        // throws.
        m_camera = GameObject.FindGameObjectWithTag("MainCamera").AddComponent <CStageCamrea>();

        EventDispatcher.GameWorld.Regist("fightDataBulletHitFish", OnFightBulletHitFishHandler);
        EventDispatcher.GameWorld.Regist("fightDataSyncSpeFish", OnFightSyncSpeFish);
        EventDispatcher.GameWorld.Regist("fightDataSyncShot", OnFightSyncShot);
        EventDispatcher.GameWorld.Regist("fightDataSyncShotDead", OnFightSyncShotDead);
        EventDispatcher.GameWorld.Regist("fightDataSyncShotNet", OnFightSyncShotNet);
        EventDispatcher.GameWorld.Regist("fightDataSyncYWDJNetClearPos", OnFightSyncYWDJClearPos);
        EventDispatcher.GameWorld.Regist("fightDataSyncElectricNet", OnFightSyncElectricNet);
        EventDispatcher.GameWorld.Regist("fightDataSyncBombNet", OnFightSyncBombNet);
        EventDispatcher.GameWorld.Regist("fightDataSyncShotNetDead", OnFightSyncShotNetDead);
        EventDispatcher.GameWorld.Regist("fightDataQueryElectricNet", OnFightQueryElectricNet);
        EventDispatcher.GameWorld.Regist("fightDataQueryElectricNetDead", OnFightQueryElectricNetDead);
        EventDispatcher.GameWorld.Regist("fightDataQueryBombNet", OnFightQueryBombNet);

        EventDispatcher.GameWorld.Regist("strFightDataSyncSkane", OnFightSyncSkane);

        EventDispatcher.GameWorld.Regist("fightDataSyncRoomRole", OnSyncRoomRole);
        EventDispatcher.GameWorld.Regist("fightDataSyncRoomRoleEquip", OnSyncRoomRoleEquip);
        EventDispatcher.GameWorld.Regist("fightDataSyncRoomRoleLeave", OnSyncRoomRoleLeave);

        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItem", OnSyncUseItem);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseItemHuLu", OnSyncUseItemHuLu);
        EventDispatcher.GameWorld.Regist("strFightDataSyncUseSkill", OnSyncUseSkill);
        EventDispatcher.GameWorld.Regist("strFightDataSyncGunStatusAppearNotice", OnSyncGunStatusAppearNotice);
        EventDispatcher.GameWorld.Regist("strFightDataSyncGunStatusDisappearNotice", OnSyncGunStatusDisappearNotice);

        EventDispatcher.GameWorld.Regist("strFightDataSelfChangeBet", OnFightSelfCannonChangeBetHandler);
        EventDispatcher.GameWorld.Regist("EquipGun", OnEquipGunEvent);

        EventDispatcher.GameWorld.Regist("gameEffectSettingChange", OnGameEffectSetChange);

        EventDispatcher.GameWorld.Regist("clientReConnetRoomSuccess", OnClientReconnectRoomSuccess);
    }

    public void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("fightDataBulletHitFish", OnFightBulletHitFishHandler);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncSpeFish", OnFightSyncSpeFish);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShot", OnFightSyncShot);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotDead", OnFightSyncShotDead);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNet", OnFightSyncShotNet);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncYWDJNetClearPos", OnFightSyncYWDJClearPos);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncElectricNet", OnFightSyncElectricNet);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncBombNet", OnFightSyncBombNet);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNetDead", OnFightSyncShotNetDead);
        EventDispatcher.GameWorld.UnRegist("fightDataQueryElectricNet", OnFightQueryElectricNet);
        EventDispatcher.GameWorld.UnRegist("fightDataQueryElectricNetDead", OnFightQueryElectricNetDead);
        EventDispatcher.GameWorld.UnRegist("fightDataQueryBombNet", OnFightQueryBombNet);

        EventDispatcher.GameWorld.UnRegist("strFightDataSyncSkane", OnFightSyncSkane);

        EventDispatcher.GameWorld.UnRegist("fightDataSyncRoomRole", OnSyncRoomRole);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncRoomRoleEquip", OnSyncRoomRoleEquip);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncRoomRoleLeave", OnSyncRoomRoleLeave);

        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItem", OnSyncUseItem);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseItemHuLu", OnSyncUseItemHuLu);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncUseSkill", OnSyncUseSkill);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncGunStatusAppearNotice", OnSyncGunStatusAppearNotice);
        EventDispatcher.GameWorld.UnRegist("strFightDataSyncGunStatusDisappearNotice", OnSyncGunStatusDisappearNotice);

        EventDispatcher.GameWorld.UnRegist("strFightDataSelfChangeBet", OnFightSelfCannonChangeBetHandler);
        EventDispatcher.GameWorld.UnRegist("EquipGun", OnEquipGunEvent);

        EventDispatcher.GameWorld.UnRegist("gameEffectSettingChange", OnGameEffectSetChange);

        EventDispatcher.GameWorld.UnRegist("clientReConnetRoomSuccess", OnClientReconnectRoomSuccess);
    }

    /// <summary>
    /// One fixed step, called from the loop in Update. The frame counter advances first so that
    /// ground and sea receive the new frame number. Empty lock slots are refilled before
    /// SelfControlShoot, so a target chosen in this step is already used when shooting in the same
    /// step.
    /// </summary>
    void RunGameFrame()
    {
        CData.fight.AddGameFrame();

        CheckGunSuoDingWithTargetFish();

        m_ground.RunGameFrame(CData.fight.GetGameFrame());
        m_sea.RunGameFrame(CData.fight.GetGameFrame());

        m_ground.SelfControlShoot(m_shootPressDown, m_posShootPressDown, m_fishTarget,
            m_fishTargetDoubleShot, m_fishTargetTribleShot);
    }

    public CStageCamrea GetStageCamrea()
    {
        return m_camera;
    }

    public Camera GetCamera()
    {
        // Returns null only when the stage camera component is absent.
        if (m_camera != null)
        {
            return m_camera.GetCamera();
        }
        return null;
    }

    public Quaternion GetCameraRotation()
    {
        return m_vCameraRotation;
    }

    public Quaternion GetCameraRotationWithFront()
    {
        return m_vCameraRotationWithFront;
    }

    public Vector3 GetCannonViewportPos(int nIndex)
    {
        return m_ground.GetCannonViewportPos(nIndex);
    }

    public void QueryFishBombByHeDanDanTou()
    {
        m_sea.QueryFishBombByHeDanDanTou();
    }

    public void QueryFishBombByDanTou(ushort usPropID)
    {
        // While a fish bomb is active, a second throw is ignored: no sound plays and no query is
        // sent.
        if (m_sea.IsInFishBomb()) return;

        CSoundManager.singleton.PlayEffect("by_n_bomb_throw");

        m_sea.QueryFishBombByDanTou(usPropID);
    }

    public bool CanCalSpeFish()
    {
        return m_sea.CanCalSpeFish();
    }

    public void  ClearFish()
    {
        m_sea.ClearFish();
    }

    public int GetFishIDLastHit()
    {
        return m_nFishIDLastHit;
    }

    /// <summary>
    /// Stores the three targets and dispatches strFightDataSyncFishTargetChange with their
    /// GameObjects, using null for each empty slot. All target changes in this class go through
    /// here so that listeners see the same slots.
    /// </summary>
    void SetFishTarget(CFightFish fishTarget1, CFightFish fishTarget2, CFightFish fishTarget3)
    {
        m_fishTarget = fishTarget1;
        m_fishTargetDoubleShot = fishTarget2;
        m_fishTargetTribleShot = fishTarget3;

        GameObject gameObjectTarget1 = null, gameObjectTarget2 = null, gameObjectTarget3 = null;

        if (m_fishTarget != null)
        {
            gameObjectTarget1 = m_fishTarget.gameObject;
        }

        if (m_fishTargetDoubleShot != null)
        {
            gameObjectTarget2 = m_fishTargetDoubleShot.gameObject;
        }

        if (m_fishTargetTribleShot != null)
        {
            gameObjectTarget3 = m_fishTargetTribleShot.gameObject;
        }

        EventDispatcher.GameWorld.DispatchEvent("strFightDataSyncFishTargetChange", gameObjectTarget1, gameObjectTarget2, gameObjectTarget3);
    }

    // 持续检查自己炮台是否新增或删除锁定状态
    void CheckGunSuoDingWithTargetFish()
    {
        // Fills only empty slots. Each slot is requested from GetMostGoldFish together with the
        // other two slots. bChanged is set even when the lookup returns null, so the event is
        // dispatched again on each frame while a slot stays empty.
        bool bChanged = false;

        // 自动探测目标鱼
        if (CData.fight.IsInGunStatueLock() && m_fishTarget == null)
        {
            // 引导时锁定对应的鱼
            if (m_nFishIDNewbieGuide != 0 && CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_BET_OPEN))
            {
                m_fishTarget = m_sea.GetFish(m_nFishIDNewbieGuide);
                bChanged = true;
            }
            else
            {
                m_fishTarget = m_sea.GetMostGoldFish(m_fishTargetDoubleShot, m_fishTargetTribleShot);
                bChanged = true;
            }
        }
        // The second slot is needed under both double-shot lock and triple-shot lock, and the
        // third slot below is needed under triple-shot lock only.
        if (CData.fight.IsInGunStatueLockDoubleShot() || CData.fight.IsInGunStatueLockTribleShot())
        {
            if (m_fishTargetDoubleShot == null)
            {
                m_fishTargetDoubleShot = m_sea.GetMostGoldFish(m_fishTarget, m_fishTargetTribleShot);
                bChanged = true;
            }
        }
        if (CData.fight.IsInGunStatueLockTribleShot())
        {
            if (m_fishTargetTribleShot == null)
            {
                m_fishTargetTribleShot = m_sea.GetMostGoldFish(m_fishTarget, m_fishTargetDoubleShot);
                bChanged = true;
            }
        }

        // 检查炮台是否改变了
        if (bChanged)
        {
            SetFishTarget(m_fishTarget, m_fishTargetDoubleShot, m_fishTargetTribleShot);
        }
    }

    void CheckClickFish()
    {
        // Clicking picks a fish only while the own gun is in lock status or while a fish bomb is
        // active. Any other click returns at once.
        bool bCanClick = false;

        if (CData.fight.IsInGunStatueLock()) bCanClick = true;

        if (m_sea.IsInFishBomb()) bCanClick = true;

        if (!bCanClick) return;

        int nFishID = 0;

        Vector3 viewportPoint = Input.mousePosition;
        // Converts pixels to viewport units. For example, a mouse at (960, 540) on a 1920x1080
        // screen gives (0.5, 0.5).
        viewportPoint = new Vector3(Input.mousePosition.x * 1.0f / Screen.width, Input.mousePosition.y * 1.0f / Screen.height, 0.0f);

        Ray ray = Camera.main.ViewportPointToRay(viewportPoint);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit) && hit.transform.gameObject.CompareTag("fightFish"))
        {
            bool bHaveNewbieGuideFish = false;

            // 引导时，指定鱼不可点击
            if (CNewbieGuideManager.singleton.IsInNewbieGuide())
            {
                if (CNewbieGuideManager.singleton.CheckNewbieGuideSceneOBJClick())
                {
                    if (hit.transform.name.Equals(CFightFish.FISH_COLLIDER_NAME_NEWBIEGUIDE))
                    {
                        nFishID = m_nFishIDNewbieGuide;

                        bHaveNewbieGuideFish = true;
                    }
                }
                else
                {
                    nFishID = 0;

                    bHaveNewbieGuideFish = true;
                }
            }

            if (!bHaveNewbieGuideFish)
            {
                // Collider names are expected as FISH_COLLIDER_NAME, an underscore, then the
                // numeric id; for example, a name that splits into the prefix and "123" yields
                // 123. Convert.ToInt32 throws if the second part is not a number.
                string name = hit.transform.name;
                string[] strID = name.Split('_');
                if (strID.Length > 1)
                {
                    if (strID[0] == CFightFish.FISH_COLLIDER_NAME)
                    {
                        nFishID = System.Convert.ToInt32(strID[1]);
                    }
                }
            }           
        }

        // The slot rotates with the click index. Under triple shot, clicks 0, 1 and 2 fill slots
        // one, two and three, and click 3 returns to slot one. Under double shot, the index modulo
        // 2 picks slot one or two and slot three is published as null. The index grows on every
        // accepted click, including clicks made only for a bomb.
        if (nFishID != 0)
        {
            if (CData.fight.IsInGunStatueLockTribleShot())
            {
                if (m_nFishTargetClickIndex % 3 == 0)
                {
                    m_fishTarget = m_sea.GetFish(nFishID);
                }
                else if (m_nFishTargetClickIndex % 3 == 1)
                {
                    m_fishTargetDoubleShot = m_sea.GetFish(nFishID);
                }
                else
                {
                    m_fishTargetTribleShot = m_sea.GetFish(nFishID);
                }
                SetFishTarget(m_fishTarget, m_fishTargetDoubleShot, m_fishTargetTribleShot);
            }
            else if (CData.fight.IsInGunStatueLockDoubleShot())
            {
                if (m_nFishTargetClickIndex % 2 == 0)
                {
                    m_fishTarget = m_sea.GetFish(nFishID);
                }
                else
                {
                    m_fishTargetDoubleShot = m_sea.GetFish(nFishID);
                }
                SetFishTarget(m_fishTarget, m_fishTargetDoubleShot, null);
            }
            else if (CData.fight.IsInGunStatueLock())
            {
                m_fishTarget = m_sea.GetFish(nFishID);
                SetFishTarget(m_fishTarget, null, null);
            }
            m_nFishTargetClickIndex++;

            // During a fish bomb, the clicked fish is sent to QueryFishBombWithServerByDanTou only
            // if m_sea reports it as a bomb fish.
            if (m_sea.IsInFishBomb())
            {
                CFightFish fish = m_sea.GetFish(nFishID);
                if (fish!=null)
                {
                    bool bFishBombFish = m_sea.IsFishBombFish(fish);
                    if (bFishBombFish)
                    {
                        m_sea.QueryFishBombWithServerByDanTou(fish);
                    }
                }
            }
        }
    }

    public void BombOutSelfBullet()
    {
        m_ground.BombOutSelfBullet();
    }

    public int GetSelfBulletAmout()
    {
        return m_ground.GetSelfBulletAmout();
    }

    /// <summary>
    /// The parameters arrive in this order: seat byte, shot id, equipment id and fish id. The last
    /// hit id is recorded even when it is 0. A shot id of 0 means there is no bullet to remove, and
    /// the net query needs both a shot id and a fish id.
    /// </summary>
    object OnFightBulletHitFishHandler(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        ushort usShotID = EventDispatcher.GetParamValue<ushort>(1, objs);
        ushort usEquipmentID = EventDispatcher.GetParamValue<ushort>(2, objs);
        int nFishID = EventDispatcher.GetParamValue<int>(3, objs);

        m_nFishIDLastHit = nFishID;

        if (usShotID != 0)
        {
            m_ground.BulletDead(ucPos, usShotID);
        }
        // 是别人碰到鱼的子弹，不是客户端自己的子弹
        if (usShotID!=0 && nFishID != 0)
        {    
            m_sea.QueryFishNet(usShotID, nFishID, usEquipmentID);
        }

        return null;
    }

    object OnFightSyncSpeFish(params object[] objs)
    {
        return null;
    }

    /// <summary>
    /// Own-seat shots are produced by SelfControlShoot in RunGameFrame. Only other seats are
    /// replayed here, with their angle, shot id and virtual position.
    /// </summary>
    object OnFightSyncShot(params object[] objs)
    {
        Network.stShot stInfo = EventDispatcher.GetParamValue<Network.stShot>(0, objs);
        if (stInfo != null && stInfo.ucPos!= CData.fight.m_ucRoomTablePos)  // 不是自己才处理
        {
            m_ground.OtherControlShoot(stInfo.ucPos, stInfo.usAngleValue, stInfo.usShotID,stInfo.ucVirtualPos);
        }

        return null;
    }

    object OnFightSyncShotDead(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        ushort usShotID = EventDispatcher.GetParamValue<ushort>(1, objs);

        m_ground.BulletDead(ucPos, usShotID);

        return null;
    }

    object OnFightSyncShotNet(params object[] objs)
    {
        return null;
    }

    object OnFightSyncYWDJClearPos(params object[] objs)
    {
        // After this, the next YWDJ death starts a new chain and draws no line.
        m_ywdjStartWorldPos = Vector3.zero;
        return null;
    }

    /// <summary>
    /// Proceeds only when the info is present and the fish recorded by OnFightQueryElectricNet
    /// still exists. Entries whose fish type has no visual config, or whose fish is gone, get no
    /// line drawn but are still copied into the buffer below.
    /// </summary>
    object OnFightSyncElectricNet(params object[] objs)
    {
        Network.stShotNet stInfo = EventDispatcher.GetParamValue<Network.stShotNet>(0, objs);

        if (stInfo == null)
        {
            return null;
        }

        CFightFish electricFish = m_sea.GetFish(m_electricFishID);
        if (electricFish == null)  // 本身已经不存在且没有触发闪电，此时直接退出
        {
            return null;
        }

        // A result still waiting from an earlier net is delivered now, before the buffer is
        // overwritten, so overlapping nets do not drop results.
        if (stElectricNet != null)
        {
            CData.fight.OnSyncElectricNet(stElectricNet);
            stElectricNet = null;
        }

        electricFish.WaitElectric();

        EventDispatcher.GameWorld.DispatchEvent("fightDataSyncElectricNetLineBegin");

        // Every line starts at the electric fish's position at this moment and ends at each listed
        // fish.
        Vector3 startWorldPos = electricFish.transform.position;
        foreach (Network.stShotNetSubDeadFishInfo tempstInfo in stInfo.lstInfo)
        {
            CFishVisualUnitConfig tempFishInfoVisual = CConfig.FishVisual.GetData(tempstInfo.usFishType);
            if (tempFishInfoVisual == null)
            {
                continue;
            }

            CFightFish tempFish = m_sea.GetFishByMainID(tempstInfo.unFishMainID, tempstInfo.ucFishSubID);
            if (tempFish == null)
            {
                continue;
            }
            tempFish.WaitElectric();

            EventDispatcher.GameWorld.DispatchEvent("fightDataSyncElectricNetLineAdd", startWorldPos, tempFish.transform.position);
        }

        // 定时器
        timerElectricNet.Startup(CConfig.Config.GetElectricFishDurationTime());

        // Copied field by field into new objects and new lists, so the buffered result shares no
        // objects with stInfo. Each extra's arrPropID and arrPropNum copy exactly two elements, so
        // both the source arrays and the newly constructed ones need a length of at least two.
        stElectricNet = new Network.stShotNet();

        stElectricNet.ucFishNum = stInfo.ucFishNum;
        stElectricNet.ucPos = stInfo.ucPos;
        stElectricNet.ucPhoneAwardFishNumAdd = stInfo.ucPhoneAwardFishNumAdd;
        stElectricNet.ucIsMatchShot = stInfo.ucIsMatchShot;
        stElectricNet.ucTemp = stInfo.ucTemp;
        stElectricNet.usTemp2 = stInfo.usTemp2;
        stElectricNet.usShotID = stInfo.usShotID;
        stElectricNet.usBetValue = stInfo.usBetValue;
        stElectricNet.unGoldNum = stInfo.unGoldNum;
        stElectricNet.unPhoneAwardPoolAdd = stInfo.unPhoneAwardPoolAdd;
        stElectricNet.unNumbFishMainID = stInfo.unNumbFishMainID;
        stElectricNet.usCurMatchShotNum = stInfo.usCurMatchShotNum;
        stElectricNet.usCurMatchPoint = stInfo.usCurMatchPoint;

        for (int i = 0; i < stInfo.lstInfo.Count; i++)
        {
            Network.stShotNetSubDeadFishInfo subInfo = new Network.stShotNetSubDeadFishInfo();
            subInfo.usFishType = stInfo.lstInfo[i].usFishType;
            subInfo.ucFishSubID = stInfo.lstInfo[i].ucFishSubID;
            subInfo.ucExtraInfo = stInfo.lstInfo[i].ucExtraInfo;
            subInfo.unFishMainID = stInfo.lstInfo[i].unFishMainID;
            for (int j = 0; j < stInfo.lstInfo[i].lstInfoExtra.Count; j++)
            {
                Network.stShotNetSubDeadFishInfoExtra subInfoExtra = new Network.stShotNetSubDeadFishInfoExtra();
                for (int k = 0; k < 2; k++)
                {
                    subInfoExtra.arrPropID[k] = stInfo.lstInfo[i].lstInfoExtra[j].arrPropID[k];
                }
                subInfoExtra.usEquipmentID = stInfo.lstInfo[i].lstInfoExtra[j].usEquipmentID;
                subInfoExtra.ucPropClickID1 = stInfo.lstInfo[i].lstInfoExtra[j].ucPropClickID1;
                subInfoExtra.ucPropClickID2 = stInfo.lstInfo[i].lstInfoExtra[j].ucPropClickID2;
                subInfoExtra.ucEquipClickID = stInfo.lstInfo[i].lstInfoExtra[j].ucEquipClickID;
                for (int k = 0; k < 2; k++)
                {
                    subInfoExtra.arrPropNum[k] = stInfo.lstInfo[i].lstInfoExtra[j].arrPropNum[k];
                }
                subInfoExtra.ucToken = stInfo.lstInfo[i].lstInfoExtra[j].ucToken;
                subInfoExtra.usExtraGoldNum = stInfo.lstInfo[i].lstInfoExtra[j].usExtraGoldNum;
                subInfoExtra.usPropID1Extra = stInfo.lstInfo[i].lstInfoExtra[j].usPropID1Extra;
                subInfoExtra.unFixGlodNum = stInfo.lstInfo[i].lstInfoExtra[j].unFixGlodNum;

                subInfo.lstInfoExtra.Add(subInfoExtra);
            }

            stElectricNet.lstInfo.Add(subInfo);
        }

        return null;
    }

    object OnFightSyncBombNet(params object[] objs)
    {
        return null;
    }

    object OnFightSyncShotNetDead(params object[] objs)
    {      
        // The parameter indices must match the dispatch in FishDeadByNewbieGuide and in any other
        // sender. Index 12 is not read here.
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        ushort usShotID = EventDispatcher.GetParamValue<ushort>(1, objs);
        ushort usFishType = EventDispatcher.GetParamValue<ushort>(2, objs);
        uint unFishMainID = EventDispatcher.GetParamValue<uint>(3, objs);
        byte ucFishSubID = EventDispatcher.GetParamValue<byte>(4, objs);
        uint unGetGold = EventDispatcher.GetParamValue<uint>(5, objs);
        int nFishGold = EventDispatcher.GetParamValue<int>(6, objs);
        int nElectricAwardPropIndex1 = EventDispatcher.GetParamValue<int>(7, objs);
        int nElectricAwardPropNum1 = EventDispatcher.GetParamValue<int>(8, objs);
        int nElectricAwardPropIndex2 = EventDispatcher.GetParamValue<int>(9, objs);
        int nElectricAwardPropNum2 = EventDispatcher.GetParamValue<int>(10, objs);
        bool bElectricAward = EventDispatcher.GetParamValue<bool>(11, objs);

        bool bYwdj = EventDispatcher.GetParamValue<bool>(13, objs);

        CFightFish fish = m_sea.GetFishByMainID(unFishMainID, ucFishSubID);
        // When the fish is already gone, none of the gold display, lines, prop awards or death
        // below happen.
        if (fish == null)
        {
            return null;
        }

        Vector3 viewportPointFish = Camera.main.WorldToViewportPoint(fish.transform.position);
        // The gold event carries both the fish's viewport position and the cannon's viewport
        // position for the seat, taken from m_ground through GetCannonViewportPos.
        EventDispatcher.GameWorld.DispatchEvent("strFightDataGetGold", ucPos, usShotID, usFishType, unGetGold, nFishGold, viewportPointFish, singleton.GetCannonViewportPos(ucPos));

        // Only one of the two effects is dispatched. LIMIT2 is tested first, so a value that meets
        // both limits shows only the big effect.
        if (nFishGold >= CStageDefine.JIN_BI_BET_LIMIT2)
        {
            EventDispatcher.GameWorld.DispatchEvent("strFightDataShowJinBiDa", viewportPointFish);
        }
        else if (nFishGold >= CStageDefine.JIN_BI_BET_LIMIT1)
        {
            EventDispatcher.GameWorld.DispatchEvent("strFightDataShowJinBiXiao", viewportPointFish);
        }

        // Each YWDJ death links to the previous one: with deaths A, B and C, A only records its
        // position, B draws a line from A to B, and C draws one from B to C. Both ends are moved
        // to the configured viewport depth, so the line lies at a fixed distance from the camera.
        if (bYwdj)
        {
            if (m_ywdjStartWorldPos != Vector3.zero)
            {
                float posZ = CConfig.Config.GetFightFlashLinerenderPosHigh();

                Vector3 lineStart = m_ywdjStartWorldPos;
                Vector3 lineStartViewportPos = Camera.main.WorldToViewportPoint(lineStart);
                lineStartViewportPos.z = posZ;
                lineStart = Camera.main.ViewportToWorldPoint(lineStartViewportPos);

                Vector3 lineEnd = fish.transform.position;
                Vector3 lineEndViewportPos = Camera.main.WorldToViewportPoint(lineEnd);
                lineEndViewportPos.z = posZ;
                lineEnd = Camera.main.ViewportToWorldPoint(lineEndViewportPos);

                CreateLineRender(CConfig.Config.GetYWDJMaterialID(), lineStart, lineEnd, GetCameraRotationWithFront(), CConfig.Config.GetYWDJDurationTime());
            }

            m_ywdjStartWorldPos = fish.transform.position;
        }

        bool bLightingAward = false;
        // 闪电抽取道具奖励
        if ((nElectricAwardPropNum1 != 0 && nElectricAwardPropIndex1 != 0) || (nElectricAwardPropNum2 != 0 && nElectricAwardPropIndex2 != 0))
        {
            bLightingAward = true;

            List< KeyValuePair<uint, uint> > lstInfo = new List< KeyValuePair<uint, uint> >();
            lstInfo.Add(new KeyValuePair<uint, uint>((uint)nElectricAwardPropIndex1, (uint)nElectricAwardPropNum1));
            lstInfo.Add(new KeyValuePair<uint, uint>((uint)nElectricAwardPropIndex2, (uint)nElectricAwardPropNum2));
            CData.fight.AwardItem(ucPos, lstInfo, true, viewportPointFish);
        }
        if (bLightingAward)
        {
            CSoundManager.singleton.PlayEffect("by_prop");
        }

        // An electric-type fish stays alive here unless bElectricAward is set. The fish stored in
        // m_electricFishID is removed by OnFightQueryElectricNetDead.
        bool bCanDead = true;
        if (!bElectricAward && usFishType == CStageDefine.ELECTRIC_FISH_TYPE)
        {
            bCanDead = false;
        }
        if (bCanDead)
        {
            m_sea.FishDead(fish.id);
        }

        return null;
    }

    object OnFightQueryElectricNet(params object[] objs)
    {
        uint unFishMainID = EventDispatcher.GetParamValue<uint>(0, objs);
        byte ucFishSubID = EventDispatcher.GetParamValue<byte>(1, objs);

        CFightFish fish = m_sea.GetFishByMainID(unFishMainID, ucFishSubID);
        if (fish == null)
        {
            return null;
        }

        // The id must be recorded before querying, because OnFightSyncElectricNet and
        // OnFightQueryElectricNetDead both look the fish up through it.
        m_electricFishID = fish.id;

        m_sea.QueryFishElectric();

        return null;
    }

    object OnFightQueryElectricNetDead(params object[] objs)
    {
        if (m_electricFishID  != 0)
        {
            m_sea.FishDead(m_electricFishID);
            m_electricFishID = 0;
        }

        return null;
    }

    object OnFightQueryBombNet(params object[] objs)
    {
        uint unFishMainID = EventDispatcher.GetParamValue<uint>(0, objs);
        byte ucFishSubID = EventDispatcher.GetParamValue<byte>(1, objs);
        // The fish is looked up only to confirm it exists; QueryFishBomb receives no fish
        // argument.
        CFightFish fish = m_sea.GetFishByMainID(unFishMainID, ucFishSubID);
        if (fish == null)
        {
            return null;
        }
        m_sea.QueryFishBomb();
        return null;
    }

    object OnFightSyncSkane(params object[] objs)
    {
        m_camera.Shake(CConfig.Config.GetShakeScreenPower(), CConfig.Config.GetShakeScreenTime());
        return null;
    }

    object OnSyncRoomRole(params object[] objs)
    {
        return null;
    }

    object OnSyncRoomRoleEquip(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        // Only seats 0 to 3 are accepted. The last argument tells SetCannonControl whether the
        // seat is the local player's.
        if (ucPos < 0 || ucPos >= 4) return null;

        CFightRoleData roleData = CData.fight.GetRoleData(ucPos);
        if (roleData != null)
        {
            m_ground.SetCannonControl(ucPos, roleData.usPropID, CData.fight.m_ucRoomTablePos == ucPos);
        }

        return null;
    }

    object OnSyncRoomRoleLeave(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        if (ucPos < 0 || ucPos >= 4) return null;

        m_ground.ClearCannon(ucPos);

        return null;
    }

    object OnSyncUseItem(params object[] objs)
    {
        Network.stUseProp stInfo = EventDispatcher.GetParamValue<Network.stUseProp>(0, objs);
        if (stInfo == null)
        {
            return null;
        }

        // Only these two prop ids trigger a freeze query. The acting seat is stored in the upper
        // four bits of ucPosResult; for example, 0x21 >> 4 gives seat 2.
        if (stInfo.usPropID == 309 || stInfo.usPropID == 409)
        {
            if (stInfo.ucPosResult >> 4 == CData.fight.m_ucRoomTablePos)  // 自己的道具才需要查询
            {
                m_sea.QueryFishFreeze();
            }
        }

        return null;
    }

    object OnSyncUseItemHuLu(params object[] objs)
    {
        return null;
    }

    object OnSyncUseSkill(params object[] objs)
    {
        Network.stUseSkillNotice stInfo = EventDispatcher.GetParamValue<Network.stUseSkillNotice>(0, objs);
        if (stInfo == null)
        {
            return null;
        }

        return null;
    }

    object OnSyncGunStatusAppearNotice(params object[] objs)
    {
        int nPos = EventDispatcher.GetParamValue<int>(0, objs);
        int nGunStatus = EventDispatcher.GetParamValue<int>(1, objs);

        if (nPos < 0 || nPos >= 4) return null;

        // The status is applied to the cannon for every seat. The block below acts only for the
        // own seat and status 6.
        m_ground.SyncGunStatusAdd((byte)nPos, (byte)nGunStatus);

        // 自己添加状态（只管锁定）
        if (nPos == CData.fight.m_ucRoomTablePos && nGunStatus == 6)
        {
            // Reads the lock state after SyncGunStatusAdd has applied the status. The click index
            // is reset so that the next click fills slot one, and empty slots are filled now
            // instead of waiting for the next frame.
            bool bAutoShootLast = CData.fight.IsInGunStatueLock();

            if (bAutoShootLast)
            {
                CData.fight.SetAutoShotWithLock(true);
            }

            // 重新设置锁定标志                 
            if(CData.fight.IsInGunStatueLock()||CData.fight.IsInGunStatueLockDoubleShot()||CData.fight.IsInGunStatueLockTribleShot())
            {
                m_nFishTargetClickIndex = 0;
                CheckGunSuoDingWithTargetFish();
            }
        }

        return null;
    }

    object OnSyncGunStatusDisappearNotice(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        byte ucGunStatus = EventDispatcher.GetParamValue<byte>(1, objs);

        if (ucPos < 0 || ucPos >= 4) return null;

        // After the removal, if the own seat is no longer in lock, auto shot with lock is switched
        // off and all three slots are published as empty.
        m_ground.SyncGunStatusDel(ucPos, ucGunStatus);

        // 自己添加删除（只管锁定）
        if (ucPos == CData.fight.m_ucRoomTablePos && ucGunStatus == 6)
        {
            bool bAutoShootLast = CData.fight.IsInGunStatueLock();
            if (!bAutoShootLast)
            {
                CData.fight.SetAutoShotWithLock(false);

                // 清空瞄准鱼标记
                SetFishTarget(null, null, null);
            }

        }

        return null;
    }

    object OnFightSelfCannonChangeBetHandler(params object[] objs)
    {
        if (m_ground != null)
        {
            m_ground.SelfCannonChangeBet();
        }

        return null;
    }

    object OnEquipGunEvent(params object[] objs)
    {
        Network.stUpdateEquipment stInfo = EventDispatcher.GetParamValue<Network.stUpdateEquipment>(0, objs);
        if (stInfo == null)
        {
            return null;
        }

        CFightRoleData roleData = CData.fight.GetRoleData(stInfo.ucPos);
        if (roleData != null)
        {
            m_ground.SetCannonControl(stInfo.ucPos, roleData.usPropID, CData.fight.m_ucRoomTablePos == stInfo.ucPos);
        }

        return null;
    }

    object OnGameEffectSetChange(params object[] objs)
    {
        UpdateDynamicShadow();

        return null;
    }

    object OnClientReconnectRoomSuccess(params object[] objs)
    {
        // Both sides are re-initialised after a reconnect, and bullets from other seats are
        // removed.
        m_sea.Init();

        m_ground.Init();
        m_ground.BombOutOtherBullet();

        return null;
    }

    public void CreateLightingEffect(int lightingEffectID, Vector3 pos, Quaternion rotation, float playSpeed = 1.0f, float scale = 51.0f)
    {
        // A play speed of 0 returns before the delay below would divide by it. An effect id of 0
        // or less creates nothing.
        if (playSpeed == 0)
        {
            return;
        }

        if (lightingEffectID > 0)
        {
            GameObject go = new GameObject();
            go.name = "effect";

            // m_effectContainer is created in Start, so this method and CreateLineRender throw if
            // they are called before Start.
            go.transform.parent = m_effectContainer.transform;
            go.transform.position = pos;
            go.transform.rotation = rotation;

            // 2.1 seconds is the fallback used when the effect has no time config. Otherwise the
            // time is nTime milliseconds divided by the play speed; for example, 3000 at speed 1.5
            // gives 2 seconds. A delay of 0 or less adds no auto-destroy component.
            float delayTime = 2.1f;        // 动画有问题，每个资源不一样，动态目前配置进去
            CEffectTimeUnitConfig effectTimeInfo = CConfig.EffectTime.GetData(lightingEffectID);
            if (effectTimeInfo != null)
            {
                delayTime = (float)effectTimeInfo.nTime * 0.001f / playSpeed;
            }
            if (delayTime > 0)
            {
                go.AddComponent<CStageDestroyLightingEffect>().DelayDestroy(delayTime);
            }

            // create
            go.AddComponent<CStageLightingEffectLoader>().Create(lightingEffectID, playSpeed, scale, -1);
        }
    }

    public void CreateLineRender(int materialID, Vector3 startWorldPos, Vector3 endWorldPos, Quaternion rotation, float durationTime)
    {
        // Nothing is created unless the material id and the duration are both positive. The line's
        // lifetime is handed to CStageLineRender.Run.
        if (materialID > 0 && durationTime > 0)
        {
            GameObject go = new GameObject();
            go.name = "effect";

            go.transform.parent = m_effectContainer.transform;
            go.transform.rotation = rotation;

            CStageLineRender lr = go.AddComponent<CStageLineRender>();
            lr.Init(materialID, startWorldPos, endWorldPos);
            lr.Run(durationTime);
        }
    }
    
    void OnConfirmLeaveRoom()
    {
        CSceneManager.singleton.SwitchSceneByFightOver();
    }

    // Use this for initialization
    public void Start()
    {
        m_seabed = GameObject.FindGameObjectWithTag("seabed");
        if (m_camera != null && seabed != null)
        {
            Vector3 posCamera = CConfig.Config.GetFightCameraPos();
            // Seen from the opposite side, the camera's z is mirrored before it looks at the
            // origin.
            if (CData.fight.m_bOpposite)
            {
                posCamera.z = -posCamera.z;
            }

            m_camera.SetPosition(posCamera);
            m_camera.transform.LookAt(Vector3.zero);

            m_camera.SetOrthographic(CConfig.Config.IsCameraOrthographic());
            m_camera.SetOrthographicSize(CConfig.Config.GetCameraSize());
            m_camera.SetNearFar(CConfig.Config.GetCameraNear(), CConfig.Config.GetCameraFar());
            m_camera.SetBackgroundColor(CConfig.Config.GetCameraBackgroundColorR(), CConfig.Config.GetCameraBackgroundColorG(), CConfig.Config.GetCameraBackgroundColorB(), CConfig.Config.GetCameraBackgroundColorA());
            m_camera.SetAmbientLight(CConfig.Config.GetCameraAmbientLightColorR(), CConfig.Config.GetCameraAmbientLightColorG(), CConfig.Config.GetCameraAmbientLightColorB(), CConfig.Config.GetCameraAmbientLightColorA());

            m_vCameraRotation = m_camera.transform.rotation;
            m_vCameraRotationWithFront = m_camera.transform.rotation * Quaternion.Euler(-90, 0, 0);

            CModelManager.singleton.LoadTextureMap(CFightPath.GetAssetsSeabedTexturePath(), m_seabed);

            // The seabed is placed at the configured viewport point. Its width is the world
            // distance between viewport corners (0,0) and (1,0), and its height is the distance
            // between (0,1) and (0,0), all at the configured depth. The configured scale then
            // multiplies this size and the configured diff is added to it.
            Vector3 viewPointSeabed = CConfig.Config.GetFightSeabedViewportPos();
            Vector3 posTransform = Camera.main.ViewportToWorldPoint(viewPointSeabed);

            Vector3 viewPointSeabedSub = viewPointSeabed;
            viewPointSeabedSub.x = 0;
            viewPointSeabedSub.y = 1;
            Vector3 posTransform3 = Camera.main.ViewportToWorldPoint(viewPointSeabedSub);

            Vector3 viewPointSeabedSub2 = viewPointSeabed;
            viewPointSeabedSub2.x = 0;
            viewPointSeabedSub2.y = 0;
            Vector3 posTransform2 = Camera.main.ViewportToWorldPoint(viewPointSeabedSub2);

            Vector3 viewPointSeabedSub3 = viewPointSeabed;
            viewPointSeabedSub3.x = 1;
            viewPointSeabedSub3.y = 0;
            Vector3 posTransform4 = Camera.main.ViewportToWorldPoint(viewPointSeabedSub3);

            m_seabed.transform.position = posTransform;
            // Copies the camera angles, then turns the seabed 180 degrees about its own Y axis.
            m_seabed.transform.eulerAngles = m_camera.transform.eulerAngles;
            m_seabed.transform.Rotate(new Vector3(0, 180, 0));

            Vector3 scaleTransform = new Vector3(Vector3.Distance(posTransform2, posTransform4),
                                                Vector3.Distance(posTransform3, posTransform2), 1);
            scaleTransform = scaleTransform * CConfig.Config.GetFightSeabedScale();
            scaleTransform = scaleTransform + CConfig.Config.GetFightSeabedDiff();

            m_seabed.transform.localScale = scaleTransform;

            // 动态阴影
            GameObject gameObjectShadow = GameObject.FindGameObjectWithTag("dynamicShadow");
            if (gameObjectShadow != null)
            {
                m_dynamicShadow = gameObjectShadow.AddComponent<CDynamicShadow>();
                m_dynamicShadow.Run();
            }
        }

        // The containers are created after camera setup and before ground and sea are initialised;
        // the container properties and the effect creators depend on them.
        m_fishContainer = new GameObject();
        m_fishContainer.name = "fishContainer";
        m_bulletContainer = new GameObject();
        m_bulletContainer.name = "bulletContainer";
        m_cannonContainer = new GameObject();
        m_cannonContainer.name = "cannonContainer";
        m_effectContainer = new GameObject();
        m_effectContainer.name = "effectContainer";

        m_isStart = true;

        m_ground.Init();
        m_sea.Init();

        UpdateDynamicShadow();

        // fightDataInitComplete is dispatched only after ground, sea and shadow have been set up.
        InitDone();

        if (!Mathf.Approximately(CStageDefine.CLEAR_MODEL_TIME, 0))
        {
            // Invoke finds CleanModel by its name as a string, so renaming that method stops this
            // call without any compile error. A time of 0 schedules nothing.
            Invoke("CleanModel", CStageDefine.CLEAR_MODEL_TIME);
        }
    }

    void InitDone()
    {
        EventDispatcher.GameWorld.DispatchEvent("fightDataInitComplete");
    }

    void CleanModel()
    {
        CModelManager.singleton.ClearCannonCache();
        CModelManager.singleton.ClearCannonBarbetteCache();
        CModelManager.singleton.ClearTextureMap();
    }

    public bool IsStart()
    {
        return m_isStart;
    }

    public int gameFrame
    {
        get
        {
            // The frame number lives in CData.fight; this property only reads it.
            return CData.fight.GetGameFrame();
        }
    }

    public GameObject seabed
    {
        get
        {
            return m_seabed;
        }
    }

    public GameObject fishContainer
    {
        get
        {
            return m_fishContainer;
        }
    }

    public GameObject bulletContainer
    {
        get
        {
            return m_bulletContainer;
        }
    }

    public GameObject cannonContainer
    {
        get
        {
            return m_cannonContainer;
        }
    }

    public static CFightStage singleton
    {
        get
        {
            return m_singleton;
        }
    }

    private void UpdateDynamicShadow()
    {
        // Shows or hides the dynamic shadow to follow the game effect setting. It runs in Start
        // and again on every gameEffectSettingChange event.
        Utils.SetActiveSafety(m_dynamicShadow, CData.fight.IsOnGameEffect());
    }

    public void CancleShootPress()
    {
        // Clears only the shooting flag. The next RunGameFrame passes false to SelfControlShoot
        // until a new press sets it again.
        m_shootPressDown = false;
    }

    // Update is called once per frame
    public void Update()
    {
        // Delivers the buffered electric net result once the timer set in OnFightSyncElectricNet
        // fires.
        if (timerElectricNet.ToNextTime())
        {
            if (stElectricNet != null)
            {
                CData.fight.OnSyncElectricNet(stElectricNet);
                stElectricNet = null;
            }
        }

        if (!UICamera.isOverUI)
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_clickPressDown = true;

                if (!m_sea.IsInFishBomb() && !CNewbieGuideManager.singleton.IsInNewbieGuideStepUI())
                {
                    m_shootPressDown = true;
                }
            }
        }

        if (m_shootPressDown)
        {
            m_posShootPressDown = new Vector3(Input.mousePosition.x * 1.0f / Screen.width, Input.mousePosition.y * 1.0f / Screen.height, 0.0f);
        }

        // Both branches clear both flags on release, so a release over the UI cancels shooting
        // without testing a click. A click is tested only when both the press and the release
        // happen outside the UI.
        bool bMouseUp = Input.GetMouseButtonUp(0);
        if (!UICamera.isOverUI)
        {
            if (bMouseUp)
            {
                if (m_clickPressDown)
                {
                    CheckClickFish();
                }

                m_clickPressDown = false;
                m_shootPressDown = false;
            }
        }
        else
        {
            if (bMouseUp)
            {
                m_shootPressDown = false;
                m_clickPressDown = false;
            }
        }

        if (m_isStart)
        {
            // Fixed-step accumulator. For example, with an interval of 0.05 and 0.12 accumulated,
            // two frames run and 0.02 is left. At most 100 frames run per Update; any remaining
            // time stays accumulated for later Updates.
            CData.fight.AddSaveFrameTime(Time.deltaTime);
            int nRunCount = 0;
            while (CData.fight.GetSaveFrameTime() > CStageDefine.FIGHT_FRAME_INTERVAL)
            {
                if ((++nRunCount) > 100)
                {
                    break;
                }

                RunGameFrame();

                CData.fight.DelSaveFrameTime(CStageDefine.FIGHT_FRAME_INTERVAL);
            }

            // CancelShootTime is called before the panel is shown. Confirming the panel calls
            // OnConfirmLeaveRoom, which leaves the fight scene.
            if (!CData.fight.IsMatchOver() && CData.fight.CheckShootTimeOut())
            {
                CData.fight.CancelShootTime();
                CUIPanelContral.ShowCommonConfirmPanel(1, CConfig.CString.FormatStr("timeBeyond"), OnConfirmLeaveRoom);
                return;
            }
        }
    }

    public int GetGoldAmountByFishGlodNum(int nFishGlodNum)
    {
        int nGlodAmount = CStageDefine.FISH_GLOD_GLOD_AMOUNT0;
        // Thresholds are tested from the highest down with a strict greater-than, so a value equal
        // to a threshold falls to the tier below. With thresholds ascending from BET1 to BET5, a
        // value exactly equal to BET3 gets AMOUNT2.
        if (nFishGlodNum > CStageDefine.FISH_GLOD_GLOD_BET5)
        {
            nGlodAmount = CStageDefine.FISH_GLOD_GLOD_AMOUNT5;
        }
        else if (nFishGlodNum > CStageDefine.FISH_GLOD_GLOD_BET4)
        {
            nGlodAmount = CStageDefine.FISH_GLOD_GLOD_AMOUNT4;
        }
        else if (nFishGlodNum > CStageDefine.FISH_GLOD_GLOD_BET3)
        {
            nGlodAmount = CStageDefine.FISH_GLOD_GLOD_AMOUNT3;
        }
        else if (nFishGlodNum > CStageDefine.FISH_GLOD_GLOD_BET2)
        {
            nGlodAmount = CStageDefine.FISH_GLOD_GLOD_AMOUNT2;
        }
        else if (nFishGlodNum > CStageDefine.FISH_GLOD_GLOD_BET1)
        {
            nGlodAmount = CStageDefine.FISH_GLOD_GLOD_AMOUNT1;
        }
        else
        {
            nGlodAmount = CStageDefine.FISH_GLOD_GLOD_AMOUNT0;
        }

        return nGlodAmount;
    }

    public void StopCreateFish()
    {
        CData.fight.SetGameFrameFishInLineup(800000000);
        CData.fight.SetGameFrameFishInSwatch(800000000);
    }

    public void CreateFishByNewbieGuide(uint unFishMainID, byte ucFishSubID, int ucFishType, float fFishRotate)
    {
        // The returned id is kept so that the guide lock in CheckGunSuoDingWithTargetFish and the
        // guide click in CheckClickFish can find this fish.
        m_nFishIDNewbieGuide = m_sea.CreateFish(unFishMainID, ucFishSubID, ucFishType,null, 0,Vector3.zero,true, false,true, fFishRotate);
    }

    public void FishDeadByNewbieGuide(ushort ucFishType, uint unFishMainID, byte ucFishSubID, uint nGoldMoney, int nFishGold)
    {
        CFightRoleData roleData = CData.fight.GetSelfFightRole();
        if (roleData != null)
        {
            // Adds the gold to the local role directly, then replays the death through the same
            // event that OnFightSyncShotNetDead handles. The false values at indices 11 and 13
            // mean no electric award and no YWDJ line, and the zero prop values give no prop
            // award.
            roleData.unGoldNum += nGoldMoney;
        }

        // 鱼死亡
        EventDispatcher.GameWorld.DispatchEvent("fightDataSyncShotNetDead", CData.fight.m_ucRoomTablePos, (ushort)CData.fight.GetBetValue(), ucFishType, unFishMainID, ucFishSubID, nGoldMoney, nFishGold, 0, 0, 0, 0, false, false, false);

        m_nFishIDNewbieGuide = 0;
    }

    public void ClearFishByNewbieGuide()
    {
        // Does nothing when no guide fish is stored. Otherwise the fish is removed and the id
        // reset.
        if (m_nFishIDNewbieGuide != 0)
        {
            m_sea.FishDead(m_nFishIDNewbieGuide);

            m_nFishIDNewbieGuide = 0;
        }
    }

    public void CreateFishByPM(int ucFishType, bool bForcePlayQiPao)
    {
        uint nFishMainID = 9999;
        byte ucFishSubID = 99;
        // Creates one fish of the given type with fixed main and sub ids.
        m_sea.CreateFish(nFishMainID, ucFishSubID, ucFishType,  null, 0, Vector3.zero, false,true,false, 0);
    }

    public void CreateAllFishByPM(float fX, float fY)
    {
        uint nFishMainID = 9999;
        byte ucFishSubID = 99;

        // The depth offset is mirrored in z on the opposite side and scaled by FISH_DEPTH_MAX. Its
        // y component becomes the viewport depth, which is the distance from the camera.
        Vector3 posTo = CStageDefine.FIGHT_FISH_DEPTH_DIFF;
        if (CData.fight.m_bOpposite)
        {
            posTo.z = -posTo.z;
        }
        posTo = CFightSea.FISH_DEPTH_MAX * posTo;

        // Places floor(1/fX) fish per row, with a minimum of one. For example, fX = 0.2 gives 5
        // per row, and index 7 lands at x = (7 % 5 + 1) * 0.2 = 0.6 and y = 1 * fY + 0.1.
        int nPerLineAmount = Mathf.Max(1, Mathf.FloorToInt(1 / fX));

        List<CFishVisualUnitConfig> listInfo = CConfig.FishVisual.GetAllData();
        int nIndex = 0;
        for (int i = 0; i < listInfo.Count; i++)
        {
            CFishVisualUnitConfig data = listInfo[i];
            if (data == null)
            {
                continue;
            }

            CFishVisualUnitConfig fishVisualUnitConfig = CConfig.FishVisual.GetData(data.nID);
            if (fishVisualUnitConfig == null)
            {
                continue;
            }

            // Fish ids that exist in the combination config are skipped, as are null entries and
            // ids without visual data; nIndex grows only for fish that are actually created.
            if (CConfig.FishCombination.IsExistData(data.nID)) continue;

            Vector3 viewportPos = Vector3.zero;
            viewportPos.x = (nIndex % nPerLineAmount + 1) * fX;
            viewportPos.y = (nIndex / nPerLineAmount) * fY + 0.1f;
            viewportPos.z = posTo.y;

            Vector3 wordPos = Camera.main.ViewportToWorldPoint(viewportPos);

            m_sea.CreateFish(nFishMainID, ucFishSubID, data.nID,null, 0, wordPos, true,false,true, 0);

            nIndex++;
        }
    }
}
