using UnityEngine;
using Network;

/// <summary>
/// One gun bet entry: lock or unlock state, selection highlight, and scaling by distance from the
/// scroll center.
/// </summary>
public class GunUnlockPanelSubItem : MonoBehaviour
{
    private const float MAX_SCALE = 1.2f;
    private const float MIN_SCALE = 1.0f;

    private int m_nGunBet;
    private int m_nNeedEMoney;
    private UISprite m_spriteLock;
    private UISprite m_spriteUnlock;
    private UISprite m_spriteSelect;
    private UILabel m_labelGunBet;
    private UILabel m_labelEMoney;
    private UILabel m_labelMoney;

    private bool m_bSelect;
    private bool bSelect
    {
        get
        {
            return m_bSelect;
        }

        set
        {
            m_bSelect = value;
            if (m_spriteSelect != null)
            {
                m_spriteSelect.alpha = m_bSelect ? 1 : 0;
            }
        }
    }
    public int nGunBet {
        get
        {
            return m_nGunBet;
        }
    }

    void Awake()
    {
        CreateUI();
    }

    void OnDestroy()
    {
    }

    private void CreateUI()
    {
        Utils.AttachComponentByPath(ref m_spriteLock, transform, "SpriteLock");
        Utils.AttachComponentByPath(ref m_spriteUnlock, transform, "SpriteUnlock");
        Utils.AttachComponentByPath(ref m_spriteSelect, transform, "SpriteSelect");
        Utils.AttachComponentByPath(ref m_labelGunBet, transform, "LabelGunBet");
        Utils.AttachComponentByPath(ref m_labelEMoney, transform, "SpriteLock/LabelEMoney");
        Utils.AttachComponentByPath(ref m_labelMoney, transform, "SpriteLock/LabelMoney");

        Utils.UIOnClick(gameObject, OnClickItem);
    }

    public void SetData(CXMLBatteryUpUnitConfig config, int nNeedEMoney)
    {
        // Only SetData fills m_nGunBet; until it runs, nGunBet is 0 and UpdateUI treats the item
        // as unlocked.
        m_nGunBet = config.nBatteryMultiple;
        m_nNeedEMoney = nNeedEMoney;

        m_labelGunBet.text = m_nGunBet.ToString();
        m_labelEMoney.text = m_nNeedEMoney.ToString();
        m_labelMoney.text = config.nRewardNum.ToString();
    }

    public void UpdateUI(bool bSelect = false)
    {
        if (m_nGunBet <= CData.playerInfo.unGunBetValue)
        {
            m_spriteLock.alpha = 0;
            m_spriteUnlock.alpha = 1;
        }
        else
        {
            m_spriteLock.alpha = 1;
            m_spriteUnlock.alpha = 0;
        }

        this.bSelect = bSelect;
    }

    /// <summary>
    /// The input is the distance from the center in item widths, clamped to 0..1. 0 gives MAX_SCALE
    /// 1.2 and 1 gives 1.0, so 0.5 gives 1.1.
    /// </summary>
    public void ScaleMe(float scale)
    {
        if (scale > MIN_SCALE)
        {
            scale = MIN_SCALE;
        }
        if (scale < 0)
        {
            scale = 0;
        }
        float fNum = Mathf.Lerp(MAX_SCALE, MIN_SCALE, scale);
        Vector3 vec3Scale = new Vector3(fNum, fNum, fNum);
        transform.localScale = vec3Scale;
    }

    private void OnClickItem(GameObject go)
    {
        // A purchase needs the item to be both locked and already selected; the first tap on a
        // locked item does not buy it.
        if (m_nGunBet > CData.playerInfo.unGunBetValue && m_bSelect)
        {
            // The server upgrades only to the next bet, so the price checked must be the one shown
            // on the selected next item.
            if (CData.fight.IsConsumeItemEnough((int)ENUM_ITEM_TYPE.ENUM_ITEM_TYPE_EMONEY, m_nNeedEMoney, true))
            {
                CData.fight.QueryUpgradeNextGunBet();
            }
        }
    }
}
