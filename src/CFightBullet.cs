/*
 * Flies one bullet through the fight scene and reports hits by dispatching
 * "fightDataBulletHitFish" with its seat position, shot id, bet value and a fish instance id. A
 * caller sets it up with Init, CreateBulletModel, SetShotID and optionally SetTargetFish, then
 * calls StartFly. From then on Update homes toward the target, moves the bullet and bounces it off
 * the viewport edges, while UpdateFrame raycasts for hits on the local player's bullets that have
 * no target. Dead plays the hit effect, clears the shot data and parks the object out of view.
 * DestroyBullet is what removes it.
 */
using UnityEngine;
using System;

public class CFightBullet : MonoBehaviour 
{
    /// <summary>
    /// Bounds are in viewport units (0 to 1); the Z pair is compared against viewport y in
    /// CheckOutSide.
    /// </summary>
    public const float FIGHT_BULLET_MAX_X = 1f;
    public const float FIGHT_BULLET_MIN_X = 0f;
    public const float FIGHT_BULLET_MAX_Z = 1f;
    public const float FIGHT_BULLET_MIN_Z = 0f;
    
    private int m_textureID;
    private int m_hitID;
    private float m_hitScale;
    private byte m_ucPos;
    private ushort m_usShotID;
    private ushort m_usBetValue;
    private int m_type;
    private float m_speed;
    private bool m_isSelf;
    private bool m_isStart;
    private bool m_isDead;
    private CTimer m_timerOut = new CTimer();

    /// <summary>
    /// Viewport depth (distance from the camera) of the bullet when the target was set; Update
    /// projects the target to this depth.
    /// </summary>
    private float m_fDistance;
    private int m_nTargetFishID;
    /// <summary>
    /// Position before the latest move, restored when the bullet leaves the viewport so the bounce
    /// starts inside it.
    /// </summary>
    private Vector3 m_lastPos = Vector3.zero;
    private CFightFish m_target;

    private object OnFightBulletTextureLoadSuccessHandler(params object[] objs)
    {
        return null;
    }

    private void CheckRaycast()
    {
        // The ray goes from the camera through the bullet's screen point, so it finds what lies
        // under the bullet on screen, not what lies along its flight path.
        Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position));
        RaycastHit hit;
        if (Physics.Raycast(ray,out hit))
        {
            if(hit.transform.gameObject.CompareTag("fightFish"))
            {
                // Collider names are read as prefix "_" id; with the FISH_COLLIDER_NAME prefix, a
                // name ending in "_17" reports instance 17. Convert.ToInt32 throws if the second
                // part is not numeric.
                string[] strName = hit.transform.name.Split(new char[]{'_'});
                if(strName.Length > 1)
                {
                    if(strName[0] == CFightFish.FISH_COLLIDER_NAME)
                    {
                        int nFishInstanceID = Convert.ToInt32(strName[1]);
                        EventDispatcher.GameWorld.DispatchEvent("fightDataBulletHitFish", m_ucPos, m_usShotID, m_usBetValue, nFishInstanceID);   
                    }
                }
                
            }
        }
    }

    private void CheckOutSide()
    {
        Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
        if(pos.x < FIGHT_BULLET_MIN_X || pos.x > FIGHT_BULLET_MAX_X)
        {
            //子弹移动边界后回归到边界前的位置并反弹
            transform.position = m_lastPos;
            Vector3 vForward = transform.forward;
            // Reflection v - 2(v·n)n about the camera's right axis flips only the
            // screen-horizontal part of the direction; forward (1,0,0) with right (1,0,0) becomes
            // (-1,0,0).
            Vector3 vForward2 = vForward - 2 * Vector3.Dot(vForward, Camera.main.transform.right) * Camera.main.transform.right;
            transform.forward = vForward2;
            // Homing is cancelled after a bounce, so the bullet then flies straight along the
            // reflected direction.
            m_target = null;
        }
        else if(pos.y < FIGHT_BULLET_MIN_Z || pos.y > FIGHT_BULLET_MAX_Z)
        {
            transform.position = m_lastPos;
            Vector3 vForward = transform.forward;
            // Same reflection, about the camera's up axis, for the top and bottom edges.
            Vector3 vForward2 = vForward - 2 * Vector3.Dot(vForward, Camera.main.transform.up) * Camera.main.transform.up;
            transform.forward = vForward2;
            m_target = null;
        }
    }

    /** 保证子弹初始化后（包括从对象池重用后）携带的数据要全部初始化 
	 * */
    public void Init(int type, int nHit, float fHitScale, bool self)
    {
        m_type = type;
        m_isSelf = self;
        m_hitID = nHit;
        m_hitScale = fHitScale;

        // The timeout runs from Init, not from StartFly, so any delay before launch counts toward
        // it.
        m_timerOut.Startup(CStageDefine.MAX_BULLET_TIMEOOUT);
    }

    public void CreateBulletModel()
    {
        CBulletVisualUnitConfig bullet = CConfig.BulletVisual.GetData(m_type);
        if (bullet != null)
        {
            m_speed = bullet.nSpeed;
            m_textureID = bullet.nTextureID;
            gameObject.AddComponent<CStageBulletModelLoader>().Create(m_textureID);
            // The config scale is in thousandths: 1000 gives a scale of 1.
            gameObject.transform.localScale = new Vector3(bullet.nScale * 0.001f, bullet.nScale * 0.001f, bullet.nScale * 0.001f);
        }
    }

    public void SetShotID(byte ucPos, ushort usShotID, ushort usBetValue)
    {
        m_ucPos = ucPos;
        m_usShotID = usShotID;
        m_usBetValue = usBetValue;
    }

    public void SetTargetFish(CFightFish fish)
    {
        if(fish == null)
        {
            m_target = null;
            return;
        }
        m_target = fish;
        // The id is cached so the hit event can still send it after m_target is cleared.
        m_nTargetFishID = m_target.id;
        Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
        m_fDistance = pos.z;
    }

    public void BombOutSelfBullet()
    {
        // Reports a hit on the stage's last-hit fish rather than on this bullet's own target.
        EventDispatcher.GameWorld.DispatchEvent("fightDataBulletHitFish", m_ucPos, m_usShotID, m_usBetValue, CFightStage.singleton.GetFishIDLastHit());
    }

    public void Update()
    {
        if(m_isStart && !m_isDead)
        {
            //不放子弹后目标又出去了
            if(m_target != null)
            {
                if(m_target.dead)
                    m_target = null;
            }

            //目标
            if(m_target != null)
            {
                Vector3 pos = Camera.main.WorldToViewportPoint(m_target.transform.position);
                // Keeping the launch depth makes the bullet follow the fish's on-screen position,
                // not its actual distance from the camera.
                pos.z = m_fDistance;
                Vector3 tarpos = Camera.main.ViewportToWorldPoint(pos);
                transform.LookAt(tarpos, transform.up);
                // m_speed is the distance per FIGHT_FRAME_INTERVAL: with speed 10, interval 0.05
                // and deltaTime 0.02, the step is 4 units.
                Vector3 tMove = transform.forward * (m_speed * Time.deltaTime / CStageDefine.FIGHT_FRAME_INTERVAL);
                tMove *= 2.0f;
                // A hit counts once the target point is within twice this frame's step, so a fast
                // bullet cannot skip past it in one frame.
                if(Vector3.Distance(transform.position,tarpos) <= Vector3.Distance(tMove,Vector3.zero))
                {
                    m_target = null;
                    // The target was cleared on the line above, so this event fires once per
                    // target. The bullet keeps flying and is not killed here.
                    EventDispatcher.GameWorld.DispatchEvent("fightDataBulletHitFish", m_ucPos, m_usShotID, m_usBetValue, m_nTargetFishID);
                }
            }
            
            // The order matters: save the position, move, then test the bounds, so CheckOutSide
            // can roll back to the saved position.
            m_lastPos = transform.position;
            transform.position += transform.forward * (m_speed * Time.deltaTime / CStageDefine.FIGHT_FRAME_INTERVAL);
            CheckOutSide();
        }
    }

    //独立于渲染流程的更新函数，需要逻辑判断的使用该函数
    public void UpdateFrame()
    {
        // Only the local player's bullets without a target raycast; bullets with a target report
        // hits from Update.
        if (m_isStart && !m_isDead && isSelf)
        {
            if (m_target == null)
            {
                CheckRaycast();
            }
        }
    }

    public void StartFly()
    {
        m_isStart = true;
        m_isDead = false;
    }

    public bool IsTimeOut()
    {
        return m_timerOut.TimeOver();
    }

    public void Dead()
    {
        // A hit id of 0 means there is no hit effect.
        if (m_hitID != 0)
        {
            CFightStage.singleton.CreateLightingEffect(m_hitID, gameObject.transform.position, CFightStage.singleton.GetCameraRotationWithFront(), 1f, m_hitScale);
        }
        m_isDead = true;
        m_ucPos = 0;
        m_usShotID = 0;
        m_timerOut.Clear();
        // The object is kept and only moved out of view; DestroyBullet is what removes it.
        transform.position = CFightStage.DISAPPEAR_POS;
    }


    public void DestroyBullet()
    {
        GameObject.Destroy(gameObject);
    }

    public byte ucPos
    {
        get { return m_ucPos; }
    }

    public ushort usShotID
    {
        get { return m_usShotID; }
    }

    public int type
    {
        get { return m_type; }
    }

    public bool isSelf
    {
        get { return m_isSelf; }
    }

    public bool isDead
    {
        get { return m_isDead; }
    }
}
