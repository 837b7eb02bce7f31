/*
 * Shows a skill slot made of an icon loaded by skill ID, a lock sprite, and a cost group holding a
 * coin sprite and a number label. SetData reads the consume-item count from the skill config,
 * using 0 when no config exists. It then loads the icon, hides the lock, shows the cost, and
 * shifts the coin left as the number grows longer. IsGray tints the background and icon, isLock
 * toggles the lock sprite, and isEnabled toggles a BoxCollider that is only looked up on the first
 * set.
 */
using UnityEngine;

public class UICommonSkill : MonoBehaviour
{
    private UITexture m_textureSkilIcon;
    private UISprite m_sprLock;
    private GameObject m_goValue;
    private UISprite m_sprCoin;
    private UILabel m_txtValue;
    private UISprite m_sprBg;
    private BoxCollider m_boxCollider;
    [SerializeField]
    private int m_nSkillID;

    private void Awake()
    {
        Utils.AttachComponentByPath<UITexture>(ref this.m_textureSkilIcon, base.transform, "Icon", false, true);
        Utils.AttachComponentByPath<UISprite>(ref this.m_sprLock, base.transform, "SprLock", false, true);
        Utils.AttachGameObjectByPath(ref this.m_goValue, base.transform, "Value", false, true);
        Utils.AttachComponentByPath<UISprite>(ref this.m_sprCoin, base.transform, "Value/SprCoin", false, true);
        Utils.AttachComponentByPath<UILabel>(ref this.m_txtValue, base.transform, "Value/Label", false, true);
        this.m_sprBg = base.transform.GetComponent<UISprite>();
    }

    public bool IsGray
    {
        set
        {
            this.m_sprBg.color = !value ? Color.white : Color.black;
            this.m_textureSkilIcon.color = !value ? Color.white : Color.black;
        }
    }

    public bool isEnabled
    {
        get
        {
            // Reads false until the setter has found a BoxCollider, since the collider is only
            // looked up there.
            return this.m_boxCollider != null && this.m_boxCollider.enabled;
        }
        set
        {
            if (this.m_boxCollider == null)
            {
                this.m_boxCollider = base.GetComponent<BoxCollider>();
            }
            if (this.m_boxCollider != null)
            {
                this.m_boxCollider.enabled = value;
            }
        }
    }

    public bool isLock
    {
        set
        {
            Utils.SetActiveSafety(this.m_sprLock.gameObject, value);
        }
    }

    private void SetSkillIcon(int nIconID)
    {
        if (this.m_textureSkilIcon == null)
        {
            return;
        }
        // Clears the previous texture before the resource manager loads the icon for this skill
        // ID.
        this.m_textureSkilIcon.mainTexture = null;
        CResManager.singleton.LoadSkillUIRes(this.m_textureSkilIcon, nIconID, string.Empty, false, false);
    }

    public void SetData(int nSkillID)
    {
        this.m_nSkillID = nSkillID;
        int num = 0;
        CXMLSkillUnitConfig skillConfigBySkillID = CConfig.XMLSkill.GetSkillConfigBySkillID(this.m_nSkillID);
        if (skillConfigBySkillID != null)
        {
            num = skillConfigBySkillID.nConsumeitemNum;
        }
        this.SetSkillIcon(nSkillID);
        Utils.SetActiveSafety(this.m_sprLock.gameObject, false);
        Utils.SetActiveSafety(this.m_goValue, true);
        this.m_txtValue.text = num.ToString();
        int length = num.ToString().Length;
        // The coin moves 10 units left per extra digit: a cost of 5 has length 1 and gives x 5,
        // while a cost of 120 has length 3 and gives x -15.
        this.m_sprCoin.transform.localPosition = new Vector3(5 - 10 * (length - 1), 0f, 0f);
    }
}
