/*
 * Renders one reward slot: amount label, claimed mark, item icon, VIP-double marker and a
 * highlight effect. ShowData hides the effect each time it runs, so the parent panel calls
 * ShowEffect after it for the slot that should glow.
 */
using UnityEngine;

public class ContinuosLoginRewardPanelSubItem : MonoBehaviour
{
    private UITexture m_sprIcon;
    private GameObject m_pack;
    private UILabel m_num;
    private UISprite m_sprVipDouble;//VIP双倍奖励
    private GameObject m_goEffect;//特效

    void Awake()
    {
        m_sprIcon = transform.Find("Texture").GetComponent<UITexture>();
        m_pack = transform.Find("mack1").gameObject;
        m_num = transform.Find("numParent").GetComponent<UILabel>();
        m_sprVipDouble = transform.Find("Sprite").GetComponent<UISprite>();
        Utils.AttachGameObjectByPath(ref m_goEffect, transform, "Effect/UI_LianXuDengLu");
    }

    public void ShowData(CXMLLandUnitConfig data, bool isGetRawrad = false)
    {
        m_num.text = CConfig.CString.FormatStr("ContinuosLoginRewardNum", data.ItemNum);
        Utils.SetActiveSafety(m_goEffect, false);
        m_pack.SetActive(isGetRawrad);
        CResManager.singleton.LoadContinuosLoginItem(m_sprIcon, data.ItemId);
        // Equal normal and VIP amounts mean there is no VIP bonus, so the marker is hidden; this
        // method never turns it back on.
        if (data.ItemNum == data.VipNum)
        {
            m_sprVipDouble.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示特效领取
    /// </summary>
    public void ShowEffect()
    {
        m_goEffect.SetActive(true);
    }
}
