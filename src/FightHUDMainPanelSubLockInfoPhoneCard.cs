/*
 * Shows a fragment-exchange reminder. ShowData fills a progress bar from the bag count of the item
 * required by a phone card config, and picks one of the two notify texts from the matching notify
 * entry. The hint opens through ShowLockInfo and closes through HideLockInfo or when m_time
 * expires in Update. Clicking it opens the drop info panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片兑换提醒
/// </summary>
public class FightHUDMainPanelSubLockInfoPhoneCard : MonoBehaviour
{
    #region field
    UIProgressBar progressBar;
    UILabel txtProgressValue;
    TweenScale m_ts;
    GameObject m_goEffect;
    UILabel txtLabel1;
    bool m_bOpen;
    bool m_bCanReward;
    /// <summary>
    /// The notify entry matched in ShowData. It keeps its last value when a later call finds no
    /// match.
    /// </summary>
    CPhoneCardNotifyUnitConfig notifyData;
    #endregion
    private CTimer m_time = new CTimer();
    /// <summary>
    /// Read from config when the component is created, before Awake. Changes to that config made
    /// later are not picked up.
    /// </summary>
    List<CPhoneCardNotifyUnitConfig> listPhoneCardNotifyData = CConfig.XMLPhoneCardNotify.GetPhoneCardData();
    #region unity
    void Awake()
    {
        CreateUI();
    }

    void OnDestroy()
    {
    }
    #endregion
    #region inner
    private void CreateUI()
    {
        Utils.AttachComponentByPath<UIProgressBar>(ref progressBar, transform, "Progress", false, true);
        Utils.AttachComponentByPath<UILabel>(ref txtProgressValue, transform, "ProgressValue", false, true);
        Utils.AttachComponentByPath<TweenScale>(ref m_ts, transform, null, false, true);
        Utils.AttachGameObjectByPath(ref m_goEffect, transform, "UI_XingXing", false, true);
        Utils.AttachComponentByPath<UILabel>(ref txtLabel1, transform, "Label1", false, true);

        this.m_ts.enabled = false;
        Utils.UIOnClick(gameObject, OnClickInfo);
    }

    public bool bOpen
    {
        get { return m_bOpen; }
    }
    void Update()
    {
        if (this.m_time.TimeOver())
        {
            this.HideLockInfo();
        }
    }
    /// <summary>
    /// Lets callers decide whether a bag change for an item should pop this hint. The test is
    /// whether the item appears in any notify entry.
    /// </summary>
    public bool NeedPopUpOnItemChange(int itemID)
    {
        for (int i = 0; i < listPhoneCardNotifyData.Count; i++)
        {
            if (itemID == listPhoneCardNotifyData[i].ItemID)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Only resets an idle timer and, on first enter, opens the hint. The content itself comes from
    /// ShowData.
    /// </summary>
    public void UpdateUI(bool bFirstEnter = false)
    {
        if (!this.m_time.IsActive())
        {
            this.m_time.Clear();
        }

        if (bFirstEnter)
        {
            ShowLockInfo();
        }
    }

    public void ShowData(CXMLPhoneCardUnitConfig listData)
    {
        int all = CData.item.GetBagItemNum(listData.Require_itemID);    //item bag.
        int need = listData.Require_itemNum;
        // No break, so with duplicate ItemIDs the last matching notify entry is used.
        for (int i = 0; i < listPhoneCardNotifyData.Count; i++)
        {
            if (listData.Require_itemID == listPhoneCardNotifyData[i].ItemID)
                notifyData = listPhoneCardNotifyData[i];
        }

        // Owned count over required count, for example 3 owned of 10 needed is 0.3. The effect
        // turns on once the ratio reaches 1.
        progressBar.value = (float)all / need;
        Utils.SetActiveSafety(m_goEffect, progressBar.value >= 1.0f);
        txtProgressValue.text = all + "/" + need;
        if (progressBar.value < 1.0f)
        {
            // The below-target text adds the first notify entry's ExchangeAmount in front of the
            // matched entry's NotifyStr1.
            txtLabel1.text = listPhoneCardNotifyData[0].ExchangeAmount + notifyData.NotifyStr1;
        }
        else
        {
            txtLabel1.text = notifyData.NotifyStr2;
        }
    }

    public void HideLockInfo()
    {
        m_bOpen = false;
        this.m_time.Clear();

        // The scale tween plays in reverse and the effect is switched off immediately, not when
        // the tween ends.
        Utils.StartUITween<TweenScale>(this.m_ts, null, true, false, true);
        Utils.SetActiveSafety(this.m_goEffect, false);
    }

    public void ShowLockInfo()
    {
        m_bOpen = true;

        // With m_bCanReward false the hint auto-hides after the configured lock-info time. With it
        // true, the timer is cleared instead.
        if (!this.m_bCanReward)
        {
            if (!this.m_time.IsActive())
            {
                this.m_time.Startup(CConfig.Config.GetLockInfoLimitTime());
            }
        }
        else
        {
            this.m_time.Clear();
        }

        Utils.StartUITween<TweenScale>(this.m_ts, null, true, false, false);

        if (m_bCanReward)
        {
            Utils.SetActiveSafety(m_goEffect, true);
        }
    }
    #endregion
    #region interface
    void OnClickInfo(GameObject go)
    {
        CSoundManager.singleton.PlayEffect("by_com_btn_1");
        CUIPanelContral.ShowDropInfoPanel();
    }
    #endregion
}
