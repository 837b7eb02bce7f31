/*
 * Displays a speech bubble that follows a target object in the fight scene. Update projects the
 * target through the stage camera into the UI camera each frame. UpdateUI sets the text and
 * resizes the background as the tip does, then stores the target, an offset, the pool and the show
 * timer. The bubble starts transparent and becomes visible once the target is no longer at
 * CFightStage.DISAPPEAR_POS. When the target is gone or the timer runs out, the bubble goes back
 * to the pool, or is destroyed if the pool does not take it.
 */
using UnityEngine;

public class FightHUDMainPanelSubQiPao : MonoBehaviour 
{
    private UILabel m_lblValue;
    private GameObject m_goTarget;              //该气泡指向的目标
    private Camera m_cameraTarget;              //气泡位置所使用的Camera
    private Vector3 m_vPosDiff = Vector3.zero;  //气泡需要偏移的位置
    private UIWidget m_wdgValue;
    private UISprite m_sprBG;
    private int m_nInitWidthValue = 0;
    private int m_nInitWidthBG = 0;

    private CTimer m_timerShowTime = new CTimer();

    /// <summary>
    /// This is set only in UpdateUI and read by Update, so UpdateUI must run before the first
    /// Update.
    /// </summary>
    private CacheObject<FightHUDMainPanelSubQiPao> fightHudQiPaoQueue;

    void Awake()
    {
        m_wdgValue = GetComponent<UIWidget>();
        Utils.AttachComponentByPath(ref m_lblValue, this.transform, "Value");
        Utils.AttachComponentByPath(ref m_sprBG, this.transform, "bg");
        if (null != m_sprBG)
        {
            m_nInitWidthBG = m_sprBG.width;
        }
        if (null != m_lblValue)
        {
            m_nInitWidthValue = m_lblValue.width;
        }
    }

    void Update()
    {
        if (null == m_goTarget || m_timerShowTime.TimeOver())
        {
            // A bubble the pool accepts is just deactivated so it can be reused; otherwise its
            // object is destroyed.
            if (fightHudQiPaoQueue.RecoverSpawn(this))
            {
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        if (null != m_goTarget && null != m_cameraTarget && null != UICamera.mainCamera)
        {
            // The alpha is reset to 0 in UpdateUI, which keeps the bubble hidden while the target
            // sits at the disappear position.
            if (CFightStage.DISAPPEAR_POS != m_goTarget.transform.localPosition && m_wdgValue.alpha == 0)
            {
                m_wdgValue.alpha = 1;
            }
            Vector3 vCannonPos = m_goTarget.transform.position;

            Quaternion quaternion;
            Vector3 vOffset;
            if (m_vPosDiff != Vector3.zero)
            {
                // Only the target's local yaw rotates the offset. For example, a diff of (1,0,0)
                // with a yaw of 180 gives an offset of about (-1,0,0), so the bubble stays on the
                // same side of a turned target.
                quaternion = Quaternion.Euler(0f, m_goTarget.transform.localEulerAngles.y, 0f);
                //算偏移量
                vOffset = quaternion * m_vPosDiff;
                vCannonPos += vOffset;
            }

            // The point goes from world space to the stage camera's viewport, then from the UI
            // camera's viewport back to world space. Setting z to 0 between the two steps places
            // the result in the UI camera's plane.
            Vector3 vPos = m_cameraTarget.WorldToViewportPoint(vCannonPos);
            vPos.z = 0;
            vPos = UICamera.mainCamera.ViewportToWorldPoint(vPos);
            transform.position = vPos;

        }
    }

    public void UpdateUI(string strValue, Vector3 vQiPaoDiff, GameObject goTarget,CacheObject<FightHUDMainPanelSubQiPao> qipaoQueue )
    {
        // The bubble starts invisible and Update sets the alpha to 1 once the target has left the
        // disappear position.
        m_wdgValue.alpha = 0;
        fightHudQiPaoQueue = qipaoQueue;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (null != m_lblValue)
        {
            m_lblValue.text = strValue;
            if (null != m_sprBG)
            {
                // This uses the same widening rule as the match tip: the background grows by the
                // label's growth past its starting width, and never shrinks below its own starting
                // width.
                if (m_lblValue.width > m_nInitWidthValue)
                {
                    m_sprBG.SetDimensions(m_nInitWidthBG + m_lblValue.width - m_nInitWidthValue, m_sprBG.height);
                }
                else
                {
                    m_sprBG.SetDimensions(m_nInitWidthBG, m_sprBG.height);
                }
            }
        }

        m_vPosDiff = vQiPaoDiff;
        m_goTarget = goTarget;
        // The camera is captured at this point and reused each frame until the next UpdateUI.
        m_cameraTarget = CFightStage.singleton.GetCamera();

        m_timerShowTime.Startup(CConfig.Config.GetQiPaoShowTime());
    }
}
