/*
 * Clone turret shown during the clone skill states. Init loads a gun model for the given type
 * under this object, and the loader calls UpdateAnimator back to bind the Animator and muzzle
 * point. RotateCannon turns this object's own transform, using the owning seat's index for the
 * flip. Unlike the main turret it builds no base, muzzle flash or effects.
 */
using System.Collections;
using System.Diagnostics;
using Hashtable = System.Collections.Hashtable;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class CFightCannonFenShen: CStageAnimator
{
    /// <summary>
    /// Owning seat index, used only for the flip in RotateCannon. m_index is the clone slot.
    /// </summary>
    private int m_cannonIndexValue;

    private int m_index;
    private int m_type;
    /// <summary>
    /// Bullet ID captured at creation.
    /// </summary>
    private int m_bulletID;

    protected GameObject m_goCannonAnimator;
    protected Animator m_animator;
    protected Transform m_shootTransform;
    

    /// <summary>
    /// Receives the loaded model, since Init passed this object to LoadCannon.
    /// </summary>
    public override void UpdateAnimator(GameObject animator, Renderer bodyRender = null)
    {
        if (animator != null)
        {
            m_animator = animator.GetComponent<Animator>();
            if (m_animator != null)
            {
                m_animator.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                m_shootTransform = m_animator.gameObject.transform.FindChild("shoot1");
            }

            AnimatorPlay(CStageDefine.ROLE_ANIMATOR_STATUS_STAND);
        }
    }

    /// <summary>
    /// Safe to call again, because the previous model node is destroyed first.
    /// </summary>
    public void Init(int cannonIndexValue, int nIndex, int typeValue, int bulletID)
    {
        if (m_goCannonAnimator != null)
        {
            Destroy(m_goCannonAnimator);
            m_goCannonAnimator = null;
        }

        m_animator = null;
        m_shootTransform = null;
        
        m_cannonIndexValue = cannonIndexValue;
        m_index = nIndex;
        m_type = typeValue;
        m_bulletID = bulletID;

        m_animator = null;
        m_shootTransform = null;

        CCannonVisualUnitConfig dataCannon = CConfig.CannonVisual.GetData(m_type);
        if (dataCannon != null)
        {
            m_goCannonAnimator = new GameObject();
            m_goCannonAnimator.name = "cannon";
            m_goCannonAnimator.transform.parent = this.transform;
            m_goCannonAnimator.transform.localPosition = Vector3.zero;
            m_goCannonAnimator.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            m_goCannonAnimator.transform.localScale = Vector3.one * dataCannon.nScale * 0.001f;
            CModelManager.singleton.LoadCannon(dataCannon.nModelID, m_goCannonAnimator, this);
        }

        RotateCannon(0.0f);
    }

    /// <summary>
    /// Rebuilds the rotation from the camera on every call, so fAngles is absolute, as in the main
    /// turret.
    /// </summary>
    public void RotateCannon(float fAngles)
    {
        this.transform.rotation = CFightStage.singleton.GetCameraRotationWithFront();
        //先进制摄像机的朝向判断
        if (!CData.fight.m_bOpposite)
        {
            if (m_cannonIndexValue >= 2)
            {
                this.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
            }
        }
        else
        {
            if (m_cannonIndexValue < 2)
            {
                this.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
            }
        }
        this.transform.Rotate(new Vector3(0.0f, fAngles, 0.0f));
    }

    public void Shoot(float fAngles)
    {
    }

    /// <summary>
    /// Same rule as the main turret: the muzzle is used only while its viewport y is within 0..1,
    /// otherwise this clone's root.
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

    protected void AnimatorPlay(string stateName)
    {
        if (m_animator != null)
        {
            m_animator.CrossFade(stateName, CStageDefine.CROSS_TIME_WITH_SHOT, CStageDefine.LAYER_ROLE_BODY, 0);
        }
    }

    /// <summary>
    /// Removes the loaded model and leaves the clone object itself in place.
    /// </summary>
    public void DestroyAnimator()
    {
        if (m_animator != null)
        {
            Destroy(m_animator.gameObject);
            m_animator = null;
        }
    }

    public int type
    {
        get
        {
            return m_type;
        }
    }

    public int index
    {
        get
        {
            return m_index;
        }
    }

    public int bulletID
    {
        get
        {
            return m_bulletID;
        }
    }
}
